using System.Windows;
using System.Windows.Controls;

namespace Demo_ADC.View.galrevia
{
    /// <summary>
    /// Interaction logic for data1_view.xaml
    /// </summary>
    public partial class data1_view : UserControl
    {
        public data1_view()
        {
            // Loads the XAML layout defined for this control.
            InitializeComponent();
        }
    }
}
