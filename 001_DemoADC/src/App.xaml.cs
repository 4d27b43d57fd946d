/*
 * Stops a second copy through a named mutex, then opens the start dialog for a check view model
 * through the shared window service.
 */
using System;
using System.Threading;
using System.Windows;
using Demo_ADC.Common.MVVM.ViewModels;

namespace Demo_ADC {
  public partial class App : Application {
    WindowEngine.WindowService ws;

    public App() {
      ws = Demo_ADC.WindowEngine.WindowService.getInstance();
    }

    private BaseVM vm;
    private static Mutex mutex;
    private bool InstanceExistst() {
      bool result = false;
      // result is false when a mutex with this name already exists, so a second copy exits with
      // code 0.
      mutex = new Mutex(false, "Demo_ADC", out result);
      return !result;
    }

    protected override void OnStartup(StartupEventArgs e) {
      if(InstanceExistst()){
        Environment.Exit(0);
      }
      vm = new Demo_ADC.Common.MVVM.ViewModels.checkVM();
      ws.ShowStartDialog(vm);
      base.OnStartup(e);
    }
  }
} //namespace
