using System;
using System.Windows.Input;

namespace Demo_ADC.Common.MVVM.ViewModels
{
    /// <summary>
    /// Button command: Execute runs the action, whatever the parameter; it can always execute.
    /// </summary>
    public class ButtonClickCommand : ICommand
    {
        private Action action;

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public ButtonClickCommand(Action action)
        {
            this.action = action;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            action();
        }
    }
}
