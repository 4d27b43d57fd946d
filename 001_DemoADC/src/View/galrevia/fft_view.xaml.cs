using System.Windows;
using System.Windows.Controls;

namespace Demo_ADC.View.galrevia
{
    /// <summary>
    /// Interaction logic for fft_view.xaml
    /// </summary>
    public partial class fft_view : UserControl
    {
        public fft_view()
        {
            // Loads the XAML layout defined for this control.
            InitializeComponent();
        }
    }
}
