/*
 * Backs the board selection window. The constructor runs init, which fills BoardsList, the ICList
 * of chip names and the versions view model. It then builds three commands. nextCmd opens the view
 * model chosen by SelectedIndex through WindowService and then closes this window through onClose.
 * aboutCmd shows the versions view model. cancelCmd only closes.
 */
using Demo_ADC.Common.Loggers;
using Demo_ADC.GALREVIA.ViewModel;
using Demo_ADC.SOLMENIX.ViewModel;
using Demo_ADC.WindowEngine;
using System.Collections.Generic;

namespace Demo_ADC.Common.MVVM.ViewModels
{
    public class checkVM : BaseVM
    {
        /*Log*/
        ILog log;
        /*Versions*/
        versionsVM versions;
        /*Board IC NAME*/
        string title;
        public string Title { get { return title; } set { title = value; notify("Title"); } }

        /*Board version*/
        string message;
        public string Message { get { return message; } set { message = value; notify("Message"); } }

        int ind;
        public int SelectedIndex { get { return ind; } set { ind = value; notify("SelectedIndex"); } }

        List<evoBoard> boardsList;
        public List<evoBoard> BoardsList { get => boardsList; set { boardsList = value; notify("BoardsList"); } }
        List<string> icList;
        public List<string> ICList { get => icList; set { icList = value; notify("ICList"); } }

        public ButtonClickCommand cancelCmd { get; }
        public ButtonClickCommand nextCmd { get; }
        public ButtonClickCommand aboutCmd { get; }

        public checkVM()
        {
            log = new ConsoleLogger();

            Title = "Выберете отладочный комплект:";
            this.SelectedIndex = 0;

            // init creates the versions object that aboutCmd shows, so it has to run before that
            // command can be used.
            init();
            cancelCmd = new ButtonClickCommand(() => { onClose?.Invoke(); });
            nextCmd = new ButtonClickCommand(() =>
            {
                BaseVM page = null;

                // Index 0 opens adc045VM and index 1 opens adc035VM. This matches the order of
                // BoardsList in init (5101НВ045 first, then 5101НВ035), so reordering that list
                // means changing these cases too.
                switch (SelectedIndex)
                {
                    case 0:
                        page = new adc045VM();
                        break;
                    case 1:

                        page = new adc035VM();
                        break;
                    default:
                        break;
                }

                /** Открываем окно в соответствии с требоанием**/
                WindowService.getInstance().ShowWindow(page);

                /**закрываем это окно **/
                onClose?.Invoke();
            });
            /*Buttons about*/
            aboutCmd = new ButtonClickCommand(() =>
            {
                WindowService.getInstance().Show(versions);
            });

        }
        /// <summary>
        /// For each board, adds its IC to ICList and adds the line "IC Version Date" to
        /// versions.DataList, for example "5101НВ045 1.1 29.12.2021". The lists are filled with Add
        /// after they are assigned, so their notify fires only once, on the empty list.
        /// </summary>
        private void init()
        {
            ICList = new List<string>();
            string val="";
            versions = new versionsVM();
            versions.MainVersion = "Demo ADC 1.2.1";
            BoardsList = new List<evoBoard>() { new evoBoard() { IC = "5101НВ045", Version="1.1", Date = "29.12.2021" }, new evoBoard() { IC = "5101НВ035", Version="1.2", Date = "10.02.2021" } };
            foreach (evoBoard board in BoardsList)
            {
                ICList.Add(board.IC);
                val = string.Format("{0} {1} {2}",board.IC, board.Version, board.Date);
                versions.DataList.Add(val);
            }
        }
    }
    public class evoBoard
    {
        public string IC { get; set; }
        public string Version { get; set; }
        public string Date { get; set; }
    }
}
