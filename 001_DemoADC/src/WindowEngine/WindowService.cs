/*
 * A single process-wide service opens a window for each view model kind. If a window whose data
 * context has the same view model type is already open, that window is reused. Device windows are
 * tracked in opening order, and the earliest one still open is the main window that owns dialogs.
 * Each window's geometry is saved per title, in a file under the user's Documents folder, by the
 * shared Closing handler. Geometry is read back only when a device window opens.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows;
namespace Demo_ADC.WindowEngine {

  using System;
  using Common.MVVM.ViewModels;
  using Common.MVVM.Views;
  using GALREVIA.View;
  using GALREVIA.ViewModel;
  using SOLMENIX.View;
  using SOLMENIX.ViewModel;
  using View;

  public class WindowService : IWindowService {
    private static WindowService instance;
    /// <summary>
    /// Device windows are kept in opening order, and each leaves the list on Closed, so index 0 is
    /// the oldest one still open.
    /// </summary>
    private List<WindowContainer> windowList = new List<WindowContainer>();

    private WindowService() {
    }

    /// <summary>
    /// The first window opened through ShowWindow and not yet closed counts as the main one.
    /// Message and progress dialogs are owned by it.
    /// </summary>
    private Window getMain() {
      if (windowList.Count > 0)
        return windowList[0];
      else
        return null;
    }

    public static WindowService getInstance() {
      if (instance == null)
        instance = new WindowService();
      return instance;
    }

    public void ShowWindow(BaseVM vm) {
      // The lookup matches on the runtime type of the data context. A view model of a type that is
      // already shown activates the existing window instead of opening a second one.
      WindowContainer window = Application.Current.Windows.OfType<WindowContainer>().FirstOrDefault(x => x.DataContext?.GetType() == vm.GetType());

      if (window == null) {
        if (vm is adc045VM)
          window = new WindowContainer() { Content = new adc045Wnd(), Title = "5101НВ045" };

        if (vm is adc035VM)
          window = new WindowContainer() { Content = new adc035Wnd(), Title = "5101НВ035" };

        window.DataContext = vm;

        // Plain assignment replaces any earlier handler. Closing from the view model closes the
        // main window, which is this window only when it is the oldest one open.
        vm.onClose = WindowService_onClose;
        windowList.Add(window);
        // Removing the window on Closed lets the next oldest window become main.
        window.Closed += (s, e) => windowList.Remove((WindowContainer)s);

        window.Top = 0;
        window.Left = 0;
        try {
          string fpath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Demo ADC\\res\\";
          if (!Directory.Exists(fpath))
            Directory.CreateDirectory(fpath);

          // If the file is missing, this throws, and the empty catch keeps the top-left position
          // and the size from markup. Saved values are doubles that Convert.ToInt32 rounds to the
          // nearest whole number, with ties to even, so a Left of 120.5 returns as 120 and 120.6
          // as 121.
          var rs = new ResourceSet(fpath + window.Title + ".resx");
          var ot = rs.GetObject("Top");
          var ol = rs.GetObject("Left");
          var ow = rs.GetObject("Width");
          var oh = rs.GetObject("Height");

          window.Top = Convert.ToInt32(ot);
          window.Left = Convert.ToInt32(ol);
          window.Width = Convert.ToInt32(ow);
          window.Height = Convert.ToInt32(oh);

          rs.Close();
        } catch { }
        window.Show();
      } else
        window.Activate();
      window.Closing += Window_Closing;
    }

    public void ShowStartDialog(BaseVM vm) {
      StartDialogContainer dialog = Application.Current.Windows.OfType<StartDialogContainer>().FirstOrDefault(x => x.DataContext?.GetType() == vm.GetType());

      if (dialog == null) {
        if (vm is checkVM) {
          dialog = new StartDialogContainer() { Content = new checkWnd() };
          dialog.DataContext = vm;
          // Unlike ShowWindow, this adds to any existing onClose handlers instead of replacing
          // them.
          vm.onClose += (() => { dialog.Close(); });
        }

        // No saved geometry is read here, so the start dialog opens centred on the screen.
        dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        dialog.Closing += Window_Closing;
        dialog.Show();
      }
    }

    public void ShowDialog(BaseVM vm) {
      MsgContainer dialog = Application.Current.Windows.OfType<MsgContainer>().FirstOrDefault(x => x.DataContext?.GetType() == vm.GetType());

      if (dialog == null) {
        if (vm is msgVM) {
          dialog = new MsgContainer() { Content = new msgWnd() };
          dialog.DataContext = vm;
          vm.onClose += (() => { dialog.Close(); });
        }

        if (vm is progressVM) {
          dialog = new MsgContainer() { Content = new progressDialog() };
          dialog.DataContext = vm;
          vm.onClose += (() => { dialog.Close(); });
        }

        // With no device window open, the dialog keeps its default placement and size. Otherwise
        // it takes the main window's size, is centred on that window and is owned by it.
        Window win = getMain();
        if (win != null) {
          dialog.Owner = win;
          dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
          dialog.Height = win.Height;
          dialog.Width = win.Width;
        }

        dialog.Closing += Window_Closing;
        dialog.Show();
      }
    }

    public void Show(BaseVM vm) {
      EmptyContainer window = Application.Current.Windows.OfType<EmptyContainer>().FirstOrDefault(x => x.DataContext?.GetType() == vm.GetType());

      if (window == null) {
        if (vm is versionsVM) {
          window = new EmptyContainer() { Content = new versionsWnd() };
          window.DataContext = vm;
          vm.onClose += (() => { window.Close(); });
        }

        window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        window.Closing += Window_Closing;
        window.Show();
      }
    }

    /// <summary>
    /// The handler ignores which view model raised the event, closes whichever device window is
    /// main, and does nothing when none is open.
    /// </summary>
    private void WindowService_onClose() {
      Window window = getMain();
      window?.Close();
    }

    private void Window_Closing(object sender, CancelEventArgs e) {
      var wnd = (Window)sender;
      var fpath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Demo ADC\\res\\"; // Путь к файлу
      if (!Directory.Exists(fpath))
        Directory.CreateDirectory(fpath);

      // The file is recreated on every close and filled when Close runs, so only the latest
      // geometry is kept. Windows with the same title share one file.
      var rw = new ResourceWriter(fpath + wnd.Title + ".resx");
      rw.AddResource("Top", wnd.Top);
      rw.AddResource("Left", wnd.Left);
      rw.AddResource("Width", wnd.Width);
      rw.AddResource("Height", wnd.Height);
      rw.Close();
    }
  }
}
