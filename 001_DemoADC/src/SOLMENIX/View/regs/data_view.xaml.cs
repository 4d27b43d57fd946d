/*
 * Code-behind that only loads this user control's markup.
 */
namespace Demo_ADC.SOLMENIX.View.regs {
  using System.Windows.Controls;
  public partial class data_view : UserControl {
    public data_view() {
      InitializeComponent();
    }
  }
} //namespace
