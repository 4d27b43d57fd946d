/*
 * Code-behind that only loads this user control's markup.
 */
namespace Demo_ADC.SOLMENIX.View.regs {
  using System.Windows.Controls;
  public partial class tinit_view : UserControl {
    public tinit_view() {
      InitializeComponent();
    }
  }
} //namespace
