/*
 * Code-behind that only loads this user control's markup.
 */
namespace Demo_ADC.SOLMENIX.View {
  using System.Windows.Controls;
  public partial class adc035Wnd : UserControl {
    public adc035Wnd() {
      InitializeComponent();
    }
  }
} //namespace
