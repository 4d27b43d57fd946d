namespace Demo_ADC.Common.MVVM.Views {
  using System.Windows.Controls;
  public partial class versionsWnd : UserControl {
    /// <summary>
    /// Hosted in an EmptyContainer whose DataContext is a versionsVM.
    /// </summary>
    public versionsWnd() {
      InitializeComponent();
    }
  }
} //namespace
