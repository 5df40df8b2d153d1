using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace RalreLia.AE.PublicData
{
	internal class PKCS1SignatureValidator
	{
        private String signingCertificatesPath;

		public PKCS1SignatureValidator(String signingCertificatesPath)
		{
            this.signingCertificatesPath = signingCertificatesPath;
		}

		public static bool validateSignature(X509Certificate2 cert, byte[] data, byte[] signature)
		{
			bool result = false;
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
				if (fileInfo[i].Extension.ToLower().EndsWith(".cer"))
				{
					using (X509Certificate2 cert = new X509Certificate2(fileInfo[i].FullName))
					{
						if (validateSignature(cert, signedData, signature))
						{
							return true;
						}
					}
				}
			}
			return false;
		}
	}
}
