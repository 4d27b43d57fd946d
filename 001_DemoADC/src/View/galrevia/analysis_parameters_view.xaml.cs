/*
 * Code-behind for a WPF user control, whose constructor only loads the content defined in its XAML
 * file.
 */
using System.Windows;
using System.Windows.Controls;

namespace Demo_ADC.View.galrevia
{
    /// <summary>
    /// Interaction logic for analysis_parameters_view.xaml
    /// </summary>
    public partial class analysis_parameters_view : UserControl
    {
        public analysis_parameters_view()
        {
            InitializeComponent();
        }
    }
}
