namespace Demo_ADC.WindowEngine {
  using System.Windows;

  /// <summary>
  /// Логика взаимодействия для MsgContainer.xaml
  /// </summary>
  public partial class MsgContainer : Window {
    public MsgContainer() {
      InitializeComponent();
    }
  }
}
