/*
 * Starts the app with startup diagnostics: each stage and any unhandled exception is appended to a
 * temp-folder log and shown in a message box. The main window is built in a deferred dispatcher
 * call, and a two-second timer then exits with code -2 if no main window was set.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Threading;
namespace DigSigReminder.Wpf;
public partial class App:Application
{
 internal static string LogPath
 {
  get
  {
   // The folder is created on every read, so logging works even if it was deleted meanwhile.
   var dir = Path.Combine(Path.GetTempPath(), "DigSigReminder");
   Directory.CreateDirectory(dir);
   return Path.Combine(dir, "wpf-startup.log");
  }
 }
 static void Log(string msg)
 {
  // Write failures are swallowed so logging can never raise an exception of its own.
  try { File.AppendAllText(LogPath, $"[{DateTime.Now:O}] {msg}\r\n"); } catch { }
 }
 public App()
 {
  Log("App.ctor");
  DispatcherUnhandledException += (_,e)=>
  {
   Log("DispatcherUnhandledException: "+e.Exception);
   MessageBox.Show(e.Exception.ToString(),"Unhandled Exception",MessageBoxButton.OK,MessageBoxImage.Error);
   // Marking it handled keeps the app running after the message box.
   e.Handled=true;
  };
  AppDomain.CurrentDomain.UnhandledException += (_,e)=>
  {
   Log("UnhandledException: "+(e.ExceptionObject?.ToString()??"null"));
   MessageBox.Show(e.ExceptionObject?.ToString()??"Unknown fatal error","FATAL",MessageBoxButton.OK,MessageBoxImage.Error);
  };
 }
 protected override void OnStartup(StartupEventArgs e)
 {
  base.OnStartup(e);
  Log("OnStartup");
  ShutdownMode=ShutdownMode.OnExplicitShutdown;
  Dispatcher.InvokeAsync(()=>
  {
   try
   {
    Log("Creating MainWindow");
    var wnd=new MainWindow();
    wnd.WindowStartupLocation=WindowStartupLocation.CenterScreen;
    wnd.ShowInTaskbar=true;
    MainWindow=wnd;
    wnd.Show();
    wnd.Activate();
    Log("MainWindow.Show called");
    ShutdownMode=ShutdownMode.OnMainWindowClose;
   }
   catch(Exception ex)
   {
    Log("Startup exception: "+ex);
    MessageBox.Show(ex.ToString(),"Startup error",MessageBoxButton.OK,MessageBoxImage.Error);
    Shutdown(-1);
   }
  },DispatcherPriority.Background);

  // Diagnostic fallback: if after 2s no window exists, show a message box so the user
  // can see something is wrong instead of "no window at all".
  var t=new DispatcherTimer{Interval=TimeSpan.FromSeconds(2)};
  t.Tick+=(_,__)=>
  {
   t.Stop();
   // MainWindow is assigned only after construction succeeds, so null here means creation failed
   // or has not run.
   if(Current?.MainWindow==null)
   {
    Log("MainWindow is null after timer");
    MessageBox.Show("App chạy nhưng không tạo được cửa sổ.\nLog: "+LogPath,"WPF diagnostic",MessageBoxButton.OK,MessageBoxImage.Warning);
    Shutdown(-2);
   }
  };
  t.Start();
 }
}
