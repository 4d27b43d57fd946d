namespace Demo_ADC.Common.MVVM.Views {
  using System.Windows.Controls;
  public partial class checkWnd : UserControl {
    /// <summary>
    /// Hosted in a StartDialogContainer whose DataContext is a checkVM.
    /// </summary>
    public checkWnd() {
      InitializeComponent();
    }
  }
} //namespace
