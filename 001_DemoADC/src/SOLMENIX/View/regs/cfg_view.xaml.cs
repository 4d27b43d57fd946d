/*
 * Code-behind that only loads this user control's markup.
 */
namespace Demo_ADC.SOLMENIX.View.regs {
  using System.Windows.Controls;
  public partial class cfg_view : UserControl {
    public cfg_view() {
      InitializeComponent();
    }
  }
} //namespace
