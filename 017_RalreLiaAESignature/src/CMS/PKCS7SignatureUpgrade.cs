using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.X509.Store;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Asn1.Oiw;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Utilities;
using System.IO;
using Org.BouncyCastle.Asn1;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;



namespace RalreLia.AE.Signature.CMS
{
    // 
    //  The following algorthim implements the idea that a signature can be split into pkcs-1 signature and into pkcs-7 signature. 
    //  that is to generate a pkcs-7 signature based on a pkcs-1 signautre. 
    // 
    //  Reference from MS CAPI implementation 
    //  http://msdn.microsoft.com/en-us/library/system.security.cryptography.pkcs.signedcms.aspx
    //  http://msdn.microsoft.com/en-us/library/system.security.cryptography.pkcs.signedcms.computesignature.aspx
    //  http://msdn.microsoft.com/en-us/library/system.security.cryptography.cmsignercollection.aspx#Y437
    //  http://msdn.microsoft.com/en-us/library/system.security.cryptography.csp.rsacryptoserviceprovider.signdata.aspx
    //  http://msdn.microsoft.com/en-us/library/system.security.cryptography.pkcs.signedcms.aspx
    //  http://msdn.microsoft.com/en-us/library/system.security.cryptography.pkcs.signedcms.checkhash.aspx
    //  http://support.microsoft.com/kb/323608 (Verify a PKCS #7 signature)
    //  http://social.msdn.microsoft.com/Forums/en-US/1ec4f746-fe3f-4fa1-abb0-aaec80e83d21/net-codeauthenticodeform-uses-the-bouncy-castle-asn1derfactory-to-create-a-certificate-where-the
    //  http://stackoverflow.com/questions/14776640/chilkatcrypt2-verify-p7s-detached-signature
    //  http://stackoverflow.com/questions/12282646/how-to-calculate-the-cms-detached-content-digest
    //  http://stackoverflow.com/questions/12130572/cms-digest-calculation
    //  http://stackoverflow.com/questions/17148375/asn-1-figuring-out-der-encoding (if needed SHA-1 to RSA hash encoding) 
    //  
    //  Since Microsoft CAPI could no provide such support, I used BouncyCastle instead. //  
    //  Please reference BouncyCastle.Crypto reference from Document Management Project. 
    //  This functionality will be required in the Internal Intermediate CA. 
    public class PKCS7SignatureUpgrade
    {
        //Please be noted we are using CMS encoding Signed Data for our pcks1 signature. 
        //References:
        //    PKCS #1 signature can be signed using BouncyCastle.Crypto, but not Microsoft CAPI: https://www.bouncycastle.org/csharplist_archive/bc-csharp2012/2687
        //  http://social.msdn.microsoft.com/Forums/en-US/30b312b4-9a85-40da-889b-495d5d36e3cc/x509certificate2-create-cms-attached-data (BouncyCastle, not MS CAPI, does that)
        //  http://stackoverflow.com/questions/16012506/how-to-verify-signature-with-rsawithsha1-algorithm-using-pkcs-7-detached
        //  Microsoft CAPI supports the "detached" purpose, but only the BouncyCastle.Crypto could make Verification exceptions
        //    References: http://bouncy-castle.1462172.n4.nabble.com/AWT-How-to-verify-a-signature-that-was-signed-by-SignedXml-API-in-Windows-td1472877.html
        //  http://social.msdn.microsoft.com/Forums/en-US/60a5fc89-8e06-47ea-b6e6-49f61d2ccdf1/rsaoaepdecrypt?forum=netfxsecurity
        public byte[] UpgradeSignature(byte[] pkcs1, X509Certificate2 signerCert, byte[] originalData, Boolean detached)
        {
            List<X509Certificate> certList = new List<X509Certificate>();
            CmsProcessableByteArray data = new CmsProcessableByteArray(originalData);
            PrecomputedRsaSigner signer = new PrecomputedRsaSigner(pkcs1);
            CmsSignedDataGeneratorExt gen = new CmsSignedDataGeneratorExt();
            string oid = PkcsObjectIdentifiers.RsaEncryption.Id; //This is PKCS #1 RSA encryption, which is equivalent to "NONEwithRSA"
            string msOID = OiwObjectIdentifiers.IdSha1.Id; //This is the Microsoft currently using for "SHA1withRSA"
            X509CertificateParser certParser = new X509CertificateParser();
            X509Certificate dotNetCert = certParser.ReadCertificate(signerCert.GetRawCertData());
            certList.Add(dotNetCert);
            gen.AddSignerEx(signer, dotNetCert, oid, msOID, null, null);   // Although MS is using SHA1, it's possible to use mostly any oid here.   
            IX509Store certs = X509StoreFactory.Create("Certificate/Collection", new X509CollectionStoreParameters(certList));
            gen.AddCertificates(certs);
            CmsSignedData newSignedData = gen.Generate(data, !detached);
            MemoryStream strm = new MemoryStream();
            Org.BouncyCastle.Asn1.DerOutputStream dos = new Org.BouncyCastle.Asn1.DerOutputStream(strm);
            dos.WriteObject(Org.BouncyCastle.Asn1.Asn1Object.FromByteArray(newSignedData.GetEncoded()));
            byte[] output = strm.ToArray();
            strm.Close();
            return output;
        }

        public Boolean verifyPKCS7(byte[] pkcs7)
        {
            CmsSignedData signed = new CmsSignedData(pkcs7);
            IX509Store x509Certs = signed.GetCertificates("Collection");
            SignerInformationStore signers = signed.GetSignerInfos();
            ICollection c = signers.GetSigners();
            if (c.Count == 0) return false;
            System.Collections.IEnumerator it = c.GetEnumerator();
            while (it.MoveNext())
            {
                SignerInformation signer = (SignerInformation)it.Current;
                ICollection certCollection = x509Certs.GetMatches(signer.SignerID);
                System.Collections.IEnumerator certIt = certCollection.GetEnumerator();
                if (!certIt.MoveNext()) return false;
                X509Certificate cert = (X509Certificate)certIt.Current;
                if (signer.Verify(cert.GetPublicKey()) == false)
                {
                    return false;
                }

            }
            return true;
        }

        public Boolean verifyPKCS7(byte[] data, byte[] pkcs7)
        {
            CmsProcessableByteArray procData = new CmsProcessableByteArray(data);
            CmsSignedData signed = new CmsSignedData(procData, pkcs7);
            IX509Store x509Certs = signed.GetCertificates("Collection");
            SignerInformationStore signers = signed.GetSignerInfos();
            ICollection c = signers.GetSigners();
            if (c.Count == 0) return false;
            System.Collections.IEnumerator it = c.GetEnumerator();
            while (it.MoveNext())
            {
                SignerInformation signer = (SignerInformation)it.Current;
                ICollection certCollection = x509Certs.GetMatches(signer.SignerID);
                System.Collections.IEnumerator certIt = certCollection.GetEnumerator();
                if (!certIt.MoveNext()) return false;
                X509Certificate cert = (X509Certificate)certIt.Current;
                if (signer.Verify(cert.GetPublicKey()) == false)
                {
                    return false;
                }

            }
            return true;
        }



    }
}
