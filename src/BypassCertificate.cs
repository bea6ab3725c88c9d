/*
 * Two Unity web-request certificate handlers decide whether a server certificate is accepted. One
 * accepts a certificate only when its RSA public key, exported as SubjectPublicKeyInfo and
 * Base64-encoded, equals the stored string. The other accepts it when an X509Chain can be built
 * for it.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

internal class AcceptAllCertificatesSignedWithASpecificPublicKey : CertificateHandler
{
        private static string PUB_KEY = "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAir8EkBNaOmV+3ia8RGqKwtn9yMQu5FZXYtuZfIldV/QyeoM+2w7kyoWDl/kbjZVO1xd1Pnyf55GOyDMc70dxgp3tyd1pQogRB0WdvnAK9O+AQntS4JYFB7fo8C5UGqhkjw9DNYwXKWTR5/SMLykWlnXTYGqWDZ59ZE/xVSs6jH/hlbd4Rbb2c/1sM+1q9V1nxKSR6YJFaRTnk1ZAFYmyqDjwtr25gUr3/NFsg2AYWiS04ItnffegwO57APepFs8tMV/ZP+za6KYAsUcVJ+NItM1askvqvM9VQX2h5LyDLZRHbkYrm8/3FvoSKDSZbuH3Morang4CT/CFQ1FYTXshfwIDAQAB";
    protected override bool ValidateCertificate(byte[] certificateData)
	{
		var certificate = new X509Certificate2(certificateData);
        var rsa = certificate.GetRSAPublicKey();
        // A certificate without an RSA key gets an empty string here, so it fails the comparison
        // below.
        var pk = rsa == null ? "" : System.Convert.ToBase64String(rsa.ExportSubjectPublicKeyInfo());

		if (pk.Equals(PUB_KEY))
			return true;

		return false;
	}


}

public class BypassCertificate : CertificateHandler
{
    protected override bool ValidateCertificate(byte[] certificateData)
    {
        var certificate = new X509Certificate2(certificateData);
        var chain = new X509Chain();
        return chain.Build(certificate);
    }
}
