/*
 * View model that carries only a title, which can be replaced later with a change notification.
 */
namespace Demo_ADC.Common.MVVM.ViewModels
{
    public class progressVM : BaseVM
    {
        public string title;
        public string Title { set { title = value; notify("Title"); } get { return title; } }

        public progressVM(string title) { this.Title = title; }
    }
}
