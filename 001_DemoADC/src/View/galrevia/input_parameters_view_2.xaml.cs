using System.Windows;
using System.Windows.Controls;

namespace Demo_ADC.View.galrevia
{
    /// <summary>
    /// Interaction logic for input_parameters_view_2.xaml
    /// </summary>
    public partial class input_parameters_view_2 : UserControl
    {
        public input_parameters_view_2()
        {
            // Loads the XAML layout defined for this control.
            InitializeComponent();
        }
    }
}
