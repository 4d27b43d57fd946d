/*
 * Code-behind for a WPF user control whose constructor only builds the XAML-defined visual tree
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Demo_ADC.Common.MVVM.ViewModels;
using Demo_ADC.GALREVIA.ViewModel;

namespace Demo_ADC.GALREVIA.View
{
    /// <summary>
    /// Логика взаимодействия для adc045Wnd.xaml
    /// </summary>
    public partial class adc045Wnd : UserControl
    {
      
        public adc045Wnd()
        {
            InitializeComponent();
        }
    }
}
