using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System;
using System.Runtime.InteropServices;

namespace SolucoesClassLibrary
{
    /// <summary>
    /// With no class interface generated, COM clients reach this class only through ISolucoes.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("3A8B6B96-4F23-4EB5-B4B1-243BFBC41A39")]
    public class Solucoes : ISolucoes
    {
        public Solucoes() { }

        /*
         * Metodo para realizar a assinatura da string
         * parâmetros:  certName = nome do certificado
         *              sAssinatura = String para assinar
         */
        public string SignRPS(string certName, string sAssinatura)
        {
            X509Certificate2 certificate = GetCertificateFromStore(certName);
            if (certificate != null && certificate.HasPrivateKey)
            {
                ASCIIEncoding Encoder = new ASCIIEncoding();
                RSA objPrivateKey = certificate.GetRSAPrivateKey();

                // ASCIIEncoding turns characters outside 7-bit ASCII into '?', so accented text is
                // signed as those substituted bytes.
                Byte[] signatureBytes = Encoder.GetBytes(sAssinatura);
                RSAPKCS1SignatureFormatter RSAFormatter = new RSAPKCS1SignatureFormatter(objPrivateKey);
                SHA1CryptoServiceProvider SHhash = new SHA1CryptoServiceProvider();
                Byte[] SHsignatureBytes = SHhash.ComputeHash(signatureBytes);
                // The name must match the hash computed above, because it selects the algorithm
                // identifier placed in the PKCS#1 padding.
                RSAFormatter.SetHashAlgorithm("SHA1");
                signatureBytes = RSAFormatter.CreateSignature(SHsignatureBytes);
                return Convert.ToBase64String(signatureBytes);
            }

            // An empty string, not null, tells the COM caller that no valid certificate with a private key matched.
            return "";
        }

        
        /// <summary>
        /// Seleciona o certificado pelo SubjectDistinguishedName no Store Local do Usuario.
        /// Parametros de origem: Certname
        /// </summary>
        /// <param name="certName"></param>
        /// <returns></returns>
        private static X509Certificate2 GetCertificateFromStore(string certName)
        {
            X509Store store = new X509Store(StoreLocation.CurrentUser);

            try
            {
                store.Open(OpenFlags.ReadOnly);

                X509Certificate2Collection certCollection = store.Certificates;

                // Filtering by validity first keeps expired certificates with the same subject
                // from being picked.
                X509Certificate2Collection currentCerts = certCollection.Find(X509FindType.FindByTimeValid, DateTime.Now, false);

                // The false argument lets certificates whose chain does not validate still match.
                X509Certificate2Collection signingCert = currentCerts.Find(X509FindType.FindBySubjectDistinguishedName, certName, false);

                if (signingCert.Count == 0)
                {
                    return null;
                }
                
                // If several certificates match, the first in store order is used.
                return signingCert[0];
            }
            finally
            {
                // Runs on both returns and on exceptions.
                store.Close();
            }
        }
        
    }
}
