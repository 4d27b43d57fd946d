/*
 * Window and dialog presenter that receives a BaseVM view model on every call.
 */
using Demo_ADC.Common.MVVM.ViewModels;

namespace Demo_ADC.WindowEngine
{
	public interface IWindowService
	{
		void ShowWindow(BaseVM wndvm);
		void ShowStartDialog(BaseVM dlgvm);
		void ShowDialog(BaseVM msgvm);
	}
}
