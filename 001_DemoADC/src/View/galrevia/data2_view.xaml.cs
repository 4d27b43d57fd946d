using System.Windows;
using System.Windows.Controls;

namespace Demo_ADC.View.galrevia
{
    /// <summary>
    /// Interaction logic for data2_view.xaml
    /// </summary>
    public partial class data2_view : UserControl
    {
        public data2_view()
        {
            // Loads the XAML layout defined for this control.
            InitializeComponent();
        }
    }
}
