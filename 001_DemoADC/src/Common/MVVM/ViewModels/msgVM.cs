/*
 * View model for a message box. Its title and text are set in the constructor, and okCmd closes it
 * through onClose when that is set.
 */
namespace Demo_ADC.Common.MVVM.ViewModels
{
    public class msgVM : BaseVM
    {
        string title;
        public string Title
        {
            set
            {
                title = value;
                notify("Title");
            }
            get { return title; }
        }
        string message;
        public string Message
        {
            set
            {
                message = value;
                notify("Message");
            }
            get { return message; }
        }

        public ButtonClickCommand okCmd { get; }

        //======================================================================
        // конструктор
        //======================================================================
        public msgVM(string title, string message)
        {
            // No handler can be attached yet during construction, so PropertyChanged is null and
            // these notify calls do nothing.
            this.Title = title;
            this.Message = message;

            /*Buttons closing*/
            okCmd = new ButtonClickCommand(() => { onClose?.Invoke(); });


        }
    }
}
