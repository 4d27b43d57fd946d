using System.Windows;
using System.Windows.Controls;

namespace Demo_ADC.View.galrevia
{
    /// <summary>
    /// Interaction logic for clk_ctrl_view.xaml
    /// </summary>
    public partial class clk_ctrl_view : UserControl
    {
        public clk_ctrl_view()
        {
            // Loads the XAML layout defined for this control.
            InitializeComponent();
        }
    }
}
