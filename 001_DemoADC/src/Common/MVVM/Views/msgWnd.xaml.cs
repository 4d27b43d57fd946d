namespace Demo_ADC.Common.MVVM.Views {
  using System.Windows.Controls;
  public partial class msgWnd : UserControl {
    /// <summary>
    /// Hosted in a MsgContainer whose DataContext is a msgVM.
    /// </summary>
    public msgWnd() {
      InitializeComponent();
    }
  }
} //namespace
