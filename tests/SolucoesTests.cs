/*
 * Checks that SignRPS returns a Base64 SHA-1 RSA signature of the text's ASCII bytes, or an empty
 * string when no usable certificate matches.
 */
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Mono.Security.X509;
using SolucoesClassLibrary;
using Xunit;
using MonoCertificate = Mono.Security.X509.X509Certificate;

public class SolucoesTests
{
    // X509Store.Add keeps no private key under Mono, so the PFX goes into the MY store through Mono.Security.
    static string SignWith(string pfx, string certName, string text)
    {
        PKCS12 p12 = new PKCS12(File.ReadAllBytes(pfx), "teste");
        MonoCertificate cert = p12.Certificates[0];
        // nokey.pfx carries no key, so its certificate is imported without one.
        if (p12.Keys.Count > 0) cert.RSA = (RSA)p12.Keys[0];
        var store = X509StoreManager.CurrentUser.Open("MY", true);
        store.Import(cert);
        // Removing in finally keeps each certificate from lingering in the store for other tests.
        try { return new Solucoes().SignRPS(certName, text); }
        finally { store.Remove(cert); }
    }

    [Fact]
    public void SignsAsciiBytesWithSha1()
    {
        // Encoding.ASCII turns ã into '?', so verification passes only if SignRPS signs those same
        // bytes.
        string text = "RPS São Paulo 00001";
        string signature = SignWith("valid.pfx", "CN=Valido, O=Teste, C=BR", text);
        RSA publicKey = (RSA)new X509Certificate2("valid.pfx", "teste").PublicKey.Key;
        Assert.True(publicKey.VerifyData(Encoding.ASCII.GetBytes(text), System.Convert.FromBase64String(signature),
            HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
    }

    [Fact]
    public void NoValidCertificateGivesEmpty()
    {
        // An expired certificate, an unmatched subject name and a missing private key each yield
        // an empty string.
        Assert.Equal("", SignWith("expired.pfx", "CN=Expirado, O=Teste, C=BR", "RPS"));
        Assert.Equal("", SignWith("valid.pfx", "CN=Ninguem, O=Teste, C=BR", "RPS"));
        Assert.Equal("", SignWith("nokey.pfx", "CN=SemChave, O=Teste, C=BR", "RPS"));
    }
}
