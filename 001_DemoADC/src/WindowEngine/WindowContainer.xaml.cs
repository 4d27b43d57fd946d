/*
 * Window that hosts the device views and can be dragged by pressing the left button anywhere on
 * it.
 */
namespace Demo_ADC.WindowEngine {
  using System.Windows;
  using System.Windows.Input;

  /// <summary>
  /// Логика взаимодействия для WindowContainer.xaml
  /// </summary>
  public partial class WindowContainer : Window {
    public WindowContainer() {
      InitializeComponent();
    }

    private void Window_MouseDown(object sender, MouseButtonEventArgs e) {
      // DragMove may only be called while the left button is down.
      if (e.ChangedButton == MouseButton.Left)
        this.DragMove();
    }
  }
}
