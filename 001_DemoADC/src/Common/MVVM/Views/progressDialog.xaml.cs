namespace Demo_ADC.Common.MVVM.Views {
  using System.Windows.Controls;
  public partial class progressDialog : UserControl {
    /// <summary>
    /// Hosted in a MsgContainer whose DataContext is a progressVM; it closes through onClose.
    /// </summary>
    public progressDialog() {
      InitializeComponent();
    }
  }
} //namespace
