namespace Demo_ADC.WindowEngine {
  using System.Windows;

  /// <summary>
  /// Логика взаимодействия для EmptyContainer.xaml
  /// </summary>
  public partial class EmptyContainer : Window {
    public EmptyContainer() {
      InitializeComponent();
    }
  }
}
