// Part of the online-services stand-in: the certificate for its two https addresses, trusted by this machine's
// .NET clients through the current user's Root store (one certificate, reused at every start).
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Telbebex.OnlineServices
{
    public static class LocalhostCertificate
    {
        private const string Subject = "CN=localhost, O=Telbebex online services stand-in";

        public static X509Certificate2 GetTrusted()
        {
            using (var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                var existing = store.Certificates.Find(X509FindType.FindBySubjectDistinguishedName, Subject, false)
                    .OfType<X509Certificate2>()
                    .FirstOrDefault(c => c.HasPrivateKey && c.NotAfter > DateTime.Now.AddDays(1));
                if (existing != null)
                {
                    return existing;
                }

                using (var key = RSA.Create(2048))
                {
                    var request = new CertificateRequest(Subject, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                    var names = new SubjectAlternativeNameBuilder();
                    names.AddDnsName("localhost");
                    request.CertificateExtensions.Add(names.Build());
                    request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, true));
                    request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(
                        new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
                    using (var created = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(5)))
                    {
                        var certificate = X509CertificateLoader.LoadPkcs12(created.Export(X509ContentType.Pfx), null,
                            X509KeyStorageFlags.Exportable);
                        store.Add(certificate);
                        return certificate;
                    }
                }
            }
        }
    }
}
