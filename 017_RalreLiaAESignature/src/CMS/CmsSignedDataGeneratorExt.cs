/*
 * Queues signers and certificates, then in Generate feeds the raw content to each signer and
 * builds one SignerInfo per signer from the signature it returns; nothing is signed before
 * Generate, so signers must be added first. The result is SignedData of type Data, content inside
 * or detached, wrapped as CmsSignedData.
 */
using System;
using System.Collections;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;

namespace RalreLia.AE.Signature.CMS
{
    /// <summary>
    /// Builds CMS SignedData around a signature the signer already holds (PrecomputedRsaSigner):
    /// the SignerInfo carries what ISigner.GenerateSignature returns, computed over the content
    /// itself, so no signed attributes are added.
    /// </summary>
    public class CmsSignedDataGeneratorExt
    {
        private readonly Asn1EncodableVector certificates = new Asn1EncodableVector();
        private readonly Asn1EncodableVector digestAlgorithms = new Asn1EncodableVector();
        private readonly Asn1EncodableVector signerInfos = new Asn1EncodableVector();
        /// <summary>
        /// Signers queued by AddSignerEx, in the order they were added, which is also the order of
        /// their SignerInfos.
        /// </summary>
        private readonly ArrayList pending = new ArrayList();

        private class PendingSigner
        {
            public ISigner Signer;
            public X509Certificate Certificate;
            public AlgorithmIdentifier EncryptionAlgorithm;
            public AlgorithmIdentifier DigestAlgorithm;
            public CmsAttributeTableGenerator UnsignedAttributes;
        }

        /// <summary>
        /// An OID string that is not valid dotted notation throws here rather than in Generate.
        /// </summary>
        public void AddSignerEx(ISigner signer, X509Certificate cert, string encryptionOid, string digestOid,
                                CmsAttributeTableGenerator signedAttrGen, CmsAttributeTableGenerator unsignedAttrGen)
        {
            pending.Add(new PendingSigner
            {
                Signer = signer,
                Certificate = cert,
                EncryptionAlgorithm = new AlgorithmIdentifier(new DerObjectIdentifier(encryptionOid), DerNull.Instance),
                DigestAlgorithm = new AlgorithmIdentifier(new DerObjectIdentifier(digestOid), DerNull.Instance),
                UnsignedAttributes = unsignedAttrGen
            });
        }

        public void AddCertificates(IX509Store certStore)
        {
            // A null selector matches every certificate in the store; each is re-encoded into its
            // ASN.1 structure.
            foreach (X509Certificate cert in certStore.GetMatches(null))
            {
                certificates.Add(X509CertificateStructure.GetInstance(Asn1Object.FromByteArray(cert.GetEncoded())));
            }
        }

        public CmsSignedData Generate(CmsProcessable content, bool encapsulate)
        {
            // The content must hand back a byte array, else the cast throws.
            byte[] data = (byte[])content.GetContent();
            foreach (PendingSigner p in pending)
            {
                // No key parameters are given; the signer must already hold what it needs to
                // produce the signature.
                p.Signer.Init(true, null);
                p.Signer.BlockUpdate(data, 0, data.Length);
                IssuerAndSerialNumber sid = new IssuerAndSerialNumber(p.Certificate.IssuerDN, p.Certificate.SerialNumber);
                Asn1Set unsigned = p.UnsignedAttributes == null ? null
                    : new DerSet(p.UnsignedAttributes.GetAttributes(new Hashtable()).ToAsn1EncodableVector());
                // With no signed attributes the signature covers the content bytes themselves, as
                // CMS requires when that set is absent.
                signerInfos.Add(new SignerInfo(new SignerIdentifier(sid), p.DigestAlgorithm, (Asn1Set)null,
                                               p.EncryptionAlgorithm, new DerOctetString(p.Signer.GenerateSignature()), unsigned));
                digestAlgorithms.Add(p.DigestAlgorithm);
            }
            // With encapsulate false eContent is absent, giving a detached signature whose content
            // travels separately.
            ContentInfo encapContent = new ContentInfo(CmsObjectIdentifiers.Data, encapsulate ? new BerOctetString(data) : null);
            // An empty certificate set is omitted rather than written empty; no CRLs are included.
            SignedData signedData = new SignedData(new DerSet(digestAlgorithms), encapContent,
                                                   certificates.Count == 0 ? null : new DerSet(certificates), null, new DerSet(signerInfos));
            return new CmsSignedData(content, new ContentInfo(CmsObjectIdentifiers.SignedData, signedData));
        }
    }
}
