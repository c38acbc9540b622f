/*
 * Entry point: creates the WPF application, sets MainWindow.xaml as its startup window and runs
 * its message loop on a single-threaded apartment thread.
 */
using System;

namespace RALBERIX
{
  public class App : System.Windows.Application
  {
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void InitializeComponent()
    {
      this.StartupUri = new System.Uri("MainWindow.xaml", System.UriKind.Relative);
    }

    /// <summary>Application Entry Point.</summary>
    [System.STAThreadAttribute()]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static void Main()
    {
      App app = new App();
      app.InitializeComponent();
      app.Run();
    }
  }
}
