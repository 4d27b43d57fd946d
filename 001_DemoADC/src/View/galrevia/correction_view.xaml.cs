/*
 * Code-behind for a WPF user control, whose constructor just calls InitializeComponent to build
 * the XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace Demo_ADC.View.galrevia
{
    /// <summary>
    /// Interaction logic for correction_view.xaml
    /// </summary>
    public partial class correction_view : UserControl
    {
        public correction_view()
        {
            InitializeComponent();
        }
    }
}
