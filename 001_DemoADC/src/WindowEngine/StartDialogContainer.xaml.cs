namespace Demo_ADC.WindowEngine {
  using System.Windows;

  /// <summary>
  /// Логика взаимодействия для StartDialogContainer.xaml
  /// </summary>
  public partial class StartDialogContainer : Window {
    public StartDialogContainer() {
      InitializeComponent();
    }
  }
}
