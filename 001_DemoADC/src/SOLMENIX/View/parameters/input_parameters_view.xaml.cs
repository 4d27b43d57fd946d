/*
 * Code-behind that only loads this user control's markup.
 */
namespace Demo_ADC.SOLMENIX.View.parameters {
  using System.Windows.Controls;
  public partial class input_parameters_view : UserControl {
    public input_parameters_view() {
      InitializeComponent();
    }
  }
} //namespace
