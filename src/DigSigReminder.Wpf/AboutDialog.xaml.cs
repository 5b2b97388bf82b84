/*
 * Window that shows a version string and copies the support text passed to its constructor to the
 * clipboard.
 */
using System.Windows;
namespace DigSigReminder.Wpf;
public partial class AboutDialog:Window
{
 readonly string _info;
 public AboutDialog(string info,string version){InitializeComponent();_info=info;VersionText.Text=version;}
 private void Copy_Click(object sender,RoutedEventArgs e)
 {
  Clipboard.SetText(_info);
  MessageBox.Show("Đã copy thông tin hỗ trợ.");
 }
 private void Close_Click(object sender,RoutedEventArgs e)=>Close();
}
