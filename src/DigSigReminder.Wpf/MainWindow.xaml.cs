/*
 * Window shell for the certificate list. When the window loads, it refreshes the rows and opens
 * the expired dialog if any certificate is already past expiry. The menu handlers reopen that
 * dialog or show version and environment details.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
namespace DigSigReminder.Wpf;
public partial class MainWindow:Window
{
 public MainWindow()
 {
  InitializeComponent();
  Loaded+=async (_,__)=>
  {
   await RefreshFromDialogAsync();
   // Only negative values count as expired, so a certificate expiring today does not open the
   // dialog.
   if(Rows.Any(r=>r.DaysLeft<0))ShowExpired();
  };
 }
 partial void ShowRows()=>CertGrid.ItemsSource=Rows;
 void ShowExpired()=>new ExpiredDialog(this,Rows.Where(r=>r.DaysLeft<0).ToList()){Owner=this}.ShowDialog();
 private void Expired_Click(object sender,RoutedEventArgs e)=>ShowExpired();
 private void About_Click(object sender,RoutedEventArgs e)
 {
  var version="DigSigReminder "+Assembly.GetExecutingAssembly().GetName().Version;
  // The text combines the version, OS, runtime, the acknowledgement file path and the log folder.
  var info=string.Join(Environment.NewLine,version,"Hệ điều hành: "+Environment.OSVersion,".NET: "+Environment.Version,"Chứng thư đã xử lý: "+AckedPath,"Log khởi động: "+Path.GetDirectoryName(App.LogPath));
  new AboutDialog(info,version){Owner=this}.ShowDialog();
 }
}
