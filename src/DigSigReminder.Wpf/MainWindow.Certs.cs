/*
 * Lists the current user's personal certificates, leaving out any whose thumbprint appears in a
 * local file, sorted by expiry and exposed as Rows. A refresh loads the list on a worker thread
 * and then calls ShowRows. Acknowledging a row appends its thumbprint to the file, so the next
 * refresh leaves that certificate out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
namespace DigSigReminder.Wpf;
public partial class MainWindow
{
 public class CertRow
 {
  public int Id{get;set;}
  public string Name{get;set;}="";
  public string? SubjectCn{get;set;}
  public string? Ca{get;set;}
  public string Expires{get;set;}="";
  public int DaysLeft{get;set;}
  public string Thumbprint{get;set;}="";
 }
 /// <summary>
 /// The file holds one thumbprint per line. The folder is only created when the first
 /// acknowledgement is written.
 /// </summary>
 internal static string AckedPath=>Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),"DigSigReminder","acked.txt");
 public List<CertRow> Rows{get;private set;}=new();
 partial void ShowRows();
 public async Task RefreshFromDialogAsync()
 {
  // LoadRows runs on the thread pool. After the await, ShowRows runs back on the caller's context.
  Rows=await Task.Run(LoadRows);
  ShowRows();
 }
 static List<CertRow> LoadRows()
 {
  // Without the file, nothing is filtered. Duplicate lines collapse in the set.
  var acked=File.Exists(AckedPath)?new HashSet<string>(File.ReadAllLines(AckedPath)):new HashSet<string>();
  using var store=new X509Store(StoreName.My,StoreLocation.CurrentUser);
  store.Open(OpenFlags.ReadOnly);
  // Id is the position after filtering and sorting, so it is only valid against the current Rows.
  // Passing true to GetNameInfo reads the issuer name into Ca. DaysLeft counts calendar days: a
  // certificate that expired three days ago gives -3, and one expiring today gives 0.
  return store.Certificates.Where(c=>!acked.Contains(c.Thumbprint)).OrderBy(c=>c.NotAfter).Select((c,i)=>new CertRow
  {
   Id=i,
   Name=c.Subject,
   SubjectCn=c.GetNameInfo(X509NameType.SimpleName,false),
   Ca=c.GetNameInfo(X509NameType.SimpleName,true),
   Expires=c.NotAfter.ToString("dd/MM/yyyy"),
   DaysLeft=(c.NotAfter.Date-DateTime.Today).Days,
   Thumbprint=c.Thumbprint
  }).ToList();
 }
 public async Task AckExpiredAsync(int id)
 {
  Directory.CreateDirectory(Path.GetDirectoryName(AckedPath)!);
  // First throws if no row has this Id. A thumbprint that is already in the file is simply
  // appended again.
  await File.AppendAllTextAsync(AckedPath,Rows.First(r=>r.Id==id).Thumbprint+Environment.NewLine);
 }
}
