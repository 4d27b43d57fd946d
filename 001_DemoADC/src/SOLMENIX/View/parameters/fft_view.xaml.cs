/*
 * Code-behind that only loads this user control's markup.
 */
namespace Demo_ADC.SOLMENIX.View.parameters {
  using System.Windows.Controls;
  public partial class fft_view : UserControl {
    public fft_view() {
      InitializeComponent();
    }
  }
} //namespace
