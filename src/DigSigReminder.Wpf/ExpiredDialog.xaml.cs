using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
namespace DigSigReminder.Wpf;
public partial class ExpiredDialog:Window
{
 readonly MainWindow _main;
 public ExpiredDialog(MainWindow main,List<MainWindow.CertRow> expired)
 {
  InitializeComponent();
  _main=main;
  // DaysOver counts days past expiry and clamps unexpired rows to zero, e.g. DaysLeft -5 gives 5
  // and DaysLeft 3 gives 0.
  ExpiredGrid.ItemsSource=expired.Select(c=>new Row{Id=c.Id,SubjectCn=c.SubjectCn??c.Name,Ca=c.Ca??"",Expires=c.Expires,DaysOver=Math.Abs(Math.Min(0,c.DaysLeft))}).ToList();
 }
 private void Close_Click(object sender,RoutedEventArgs e)=>Close();
 private async void Ack_Click(object sender,RoutedEventArgs e)
 {
  var selected=ExpiredGrid.SelectedItems.Cast<Row>().ToList();
  if(selected.Count==0){MessageBox.Show("Chọn ít nhất 1 chứng thư.");return;}
  // Each selected row is acknowledged one at a time before a single refresh.
  foreach(var r in selected)await _main.AckExpiredAsync(r.Id);
  // refresh list before closing
  await _main.RefreshFromDialogAsync();
  Close();
 }
 class Row
 {
  public int Id{get;set;}
  public string SubjectCn{get;set;}="";
  public string Ca{get;set;}="";
  public string Expires{get;set;}="";
  public int DaysOver{get;set;}
 }
}
