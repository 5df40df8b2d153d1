using System;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;

namespace RalreLia.AE.Signature.CMS
{
    /// <summary>
    /// This module is to illustrate how Microsoft CAPI architecture can be used together with the existing 
    /// Bouncy Castle to allow insertion of pre-computed pcks#1 signature into a pcks#7 envolvlope. 
    /// 
    /// When the pkcs7 signature is set to Detached the Microsoft CAPI will not work properly (ECC2-343922)
    /// </summary>
    public class PrecomputedRsaSigner : ISigner
    {
        private Byte[] pkcs1; 
        public PrecomputedRsaSigner(Byte[] pkcs1)
        {
            this.pkcs1 = pkcs1; 
        }

        public Byte[] GenerateSignature()
        {
            return pkcs1; 
        }

        public string AlgorithmName
        {
            // Although for our implementation only SHA-1 with RSA is used, additional algorithms can be supported as follows:
            //  MD5   withRSA       "1.2.840.113549.1.1.4"
            //  SHA-1 withRSA       "1.2.840.113549.1.1.5"
            // You may refer org.bouncycastle.asn1.pkcs.PKCSObjectIdentifiers.java of bouncycastle framework

            get
            {
                return "SHA-1withRSA"; // This is untested for other hash value. Use SHA-1withRSA or NONEwithRSA 
            }
        }

        public void Init(bool forSigning, ICipherParameters parameters)
        {
            //Not used in this implementation
            return; //This is intentional! Not to get a Argument Exception
        }

        public void Update(byte input)
        {
            //Not used in this implementation
        }

        public void BlockUpdate(byte[] input, int inOff, int length)
        {
            //Not used in this implementation
        }

        public bool VerifySignature(byte[] signature)
        {
            //Not used in this implementation
            return true; //This is intentional! Not to get a Argument Exception
        }

        public void Reset()
        {
            //Not used in this implementation
        }

    }
}
