/*
 * Adds two self-signed certificates with a unique CN to the user's personal store. It checks that
 * they come back ordered by expiry with the issuer shown, and that acknowledging the expired one
 * drops it on the next refresh.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using DigSigReminder.Wpf;
using Xunit;
namespace DigSigReminder.Tests;
public class CertListTests
{
 static X509Certificate2 Make(string cn,int daysFromNow)
 {
  using var key=RSA.Create(2048);
  var req=new CertificateRequest("CN="+cn,key,HashAlgorithmName.SHA256,RSASignaturePadding.Pkcs1);
  // The certificate is valid for a year and ends daysFromNow days from now, so -3 gives one that
  // expired three days ago.
  return req.CreateSelfSigned(DateTimeOffset.Now.AddDays(daysFromNow-365),DateTimeOffset.Now.AddDays(daysFromNow));
 }
 [Fact]
 public async Task ListsCertificatesAndDropsHandledExpiredOne()
 {
  // The GUID keeps other certificates in the store from matching.
  var cn="DigSigReminder test "+Guid.NewGuid();
  using var valid=Make(cn,30);
  using var expired=Make(cn,-3);
  using var store=new X509Store(StoreName.My,StoreLocation.CurrentUser);
  store.Open(OpenFlags.ReadWrite);
  store.Add(valid);store.Add(expired);
  try
  {
   var main=new MainWindow();
   await main.RefreshFromDialogAsync();
   var mine=main.Rows.Where(r=>r.SubjectCn==cn).ToList();
   // Sorting by NotAfter puts the expired certificate first.
   Assert.Equal(new[]{-3,30},mine.Select(r=>r.DaysLeft));
   // The certificates are self-signed, so the issuer CN equals the subject CN.
   Assert.All(mine,r=>Assert.Equal(cn,r.Ca));
   await main.AckExpiredAsync(mine[0].Id);
   await main.RefreshFromDialogAsync();
   Assert.Equal(new[]{30},main.Rows.Where(r=>r.SubjectCn==cn).Select(r=>r.DaysLeft));
  }
  finally{store.Remove(valid);store.Remove(expired);}
 }
}
