/*
 * Code-behind that only loads this user control's markup.
 */
namespace Demo_ADC.SOLMENIX.View.parameters {
  using System.Windows.Controls;
  public partial class store_view : UserControl {
    public store_view() {
      InitializeComponent();
    }
  }
} //namespace
