/*
 * Checks a signature by trying each .cer certificate in a configured directory. A certificate
 * passes when its public key verifies the signature under SHA-1 or SHA-256 and, if rootCertificate
 * is set, its chain ends at that certificate; the issuer check applies only after rootCertificate
 * is assigned.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace RalreLia.AE.PublicData
{
	internal class PKCS1SignatureValidator
	{
        private String signingCertificatesPath;
        /// <summary>
        /// The issuing authority's certificate, once the parser has read it; the signing
        /// certificates must then be issued by it.
        /// </summary>
        internal X509Certificate2 rootCertificate;

		public PKCS1SignatureValidator(String signingCertificatesPath)
		{
            this.signingCertificatesPath = signingCertificatesPath;
		}

		public static bool validateSignature(X509Certificate2 cert, byte[] data, byte[] signature)
		{
			bool result = false;
			// The cast expects an RSA key and sits outside the try blocks, so a certificate with
			// another key type throws rather than yielding false.
			System.Security.Cryptography.RSACryptoServiceProvider rsaCsp = (System.Security.Cryptography.RSACryptoServiceProvider)cert.PublicKey.Key;
			try
			{
				result = rsaCsp.VerifyData(data, "SHA1", signature);
			}
			catch (Exception)
			{
			}
			if (result)
				return true;

            //Fallback in case the data was hashed using SHA 256
			try
			{
				result = rsaCsp.VerifyData(data, "SHA256", signature);
			}
			catch (Exception)
			{
			}
			return result;
		}

		public bool validateSignature(byte[] signedData, byte[] signature)
		{
			DirectoryInfo di = new DirectoryInfo(this.signingCertificatesPath);
			FileInfo[] fileInfo = di.GetFiles();
			for (int i = 0; i < fileInfo.Length; i++)
			{
				// Extensions are compared case-insensitively, and the first certificate that
				// passes both checks ends the search.
				if (fileInfo[i].Extension.ToLower().EndsWith(".cer"))
				{
					using (X509Certificate2 cert = new X509Certificate2(fileInfo[i].FullName))
					{
						if (validateSignature(cert, signedData, signature) && isIssuedByRoot(cert))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		private bool isIssuedByRoot(X509Certificate2 cert)
		{
			// With no root set, any certificate whose key verifies the signature is accepted.
			if (rootCertificate == null)
				return true;
			using (X509Chain chain = new X509Chain())
			{
				chain.ChainPolicy.ExtraStore.Add(rootCertificate);
				chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
				// Unknown roots and certificates outside their validity period are tolerated, so
				// acceptance rests on the last chain element matching rootCertificate by
				// thumbprint.
				chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority | X509VerificationFlags.IgnoreNotTimeValid;
				return chain.Build(cert) && chain.ChainElements[chain.ChainElements.Count - 1].Certificate.Thumbprint == rootCertificate.Thumbprint;
			}
		}
	}
}
