/*
 * Holds the program version string and a list of board description lines for the versions window.
 * closeCmd closes the window through onClose and does nothing while onClose is unset.
 */
using System.Collections.Generic;

namespace Demo_ADC.Common.MVVM.ViewModels
{
    public class versionsVM : BaseVM
    {
        string mainVersion;

        public string MainVersion
        {
            set
            {
                mainVersion = value;
                notify("MainVersion");
            }
            get { return mainVersion; }
        }

        List<string> dataList;

        public List<string> DataList
        {
            set
            {
                dataList = value;
                notify("DataList");
            }
            get { return dataList; }
        }

        public ButtonClickCommand closeCmd { get; }

        //======================================================================
        // конструктор
        //======================================================================
        public versionsVM()
        {
            // DataList starts empty so callers can Add lines straight away, as checkVM.init does.
            DataList = new List<string>();

            /*Buttons closing*/
            closeCmd = new ButtonClickCommand(() => { onClose?.Invoke(); });


        }
    }
}
