using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using System.IO;


namespace RalreLia.AE.Signature.XML
{
    /// <summary>
    /// This class is to compute XMLDSig without calling the C# SignedXml.ComputeSignature method. 
    /// DigestValue is now filled-in but not the SignatureValue. 
    /// http://stackoverflow.com/questions/8966030/compute-digest-value-of-xml-node-with-signedxml
    /// http://social.msdn.microsoft.com/Forums/vstudio/en-US/3dc7becb-4436-4adb-98c0-1ec51cd8eb88/how-to-add-signing-information-to-an-xml-file
    /// </summary>
    public class XMLSignatureUpgrade
    {
        private XmlDocument doc; // The entire signedXml 
        private SignedXml signer; // This contains only the signature element. 

        public Byte[] InitSign(Byte[] data, X509Certificate2 cert)
        {
            // Be noted it is important to have PreserveWhitespace flat to true. The data input should not change due to whitespaces setting. 
            
            doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.PreserveWhitespace = true;
            doc.LoadXml(System.Text.Encoding.UTF8.GetString(data));

            //Computer Signature (DigestValue only, SignatureValue remains NULL => To Be Upgraded!)
            signer = new SignedXml(doc);
            signer.KeyInfo = new KeyInfo();
            signer.KeyInfo.AddClause(new KeyInfoX509Data(cert));
           
            
            // Set the RSA key. This is required in order to get SignatureValue. 
            signer.SigningKey = RSA.Create();
            // The card signs with SHA-1, so the SignedInfo has to name RSA-SHA1.
            signer.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA1Url;
            
            // Set up the reference for signing
            Reference reference = new Reference("");
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform(true));
            signer.AddReference(reference);
            
            
            //Compute the signature
            //  http://stackoverflow.com/questions/10921911/why-am-i-getting-the-method-or-operation-is-not-implemented-when-canonicalizing
            signer.ComputeSignature();


            // Canonicalization.... 
            // Get the XML representation of the signature and save
            XmlElement xmlDigitalSignature = signer.Signature.SignedInfo.GetXml();

            //Canonicalize before computing the hash value
            MemoryStream stream = new MemoryStream();
            XmlWriter writer = System.Xml.XmlWriter.Create(stream);
            xmlDigitalSignature.WriteTo(writer);
            writer.Flush();
            stream.Position = 0;

            //Canonicalization using System.Security.Cryptography.Xml
            XmlDsigC14NTransform xmldsig14NTran = new XmlDsigC14NTransform();
            xmldsig14NTran.LoadInput(stream);
            MemoryStream cannstream = (MemoryStream)xmldsig14NTran.GetOutput(typeof(Stream));
            return cannstream.ToArray();
        }

        // This method is to insert signature back into the XMLDsig
        public Byte[] UpgradeSignature(Byte[] pkcs1)
        {
            // Convert pkcs1 back to Base64 representation
            // Ref: http://stackoverflow.com/questions/8432980/convert-signature-from-xmldsig-to-pkcs7-formats
            String signature = Convert.ToBase64String(pkcs1);

            XmlElement el = signer.GetXml();
            //This is to address the issue when creating the signature is signed, I encounter: An unhandled exception of type 'System.Xml.XmlException' occurred in System.Xml.dll. 
            //Additional information: Data at the root level is invalid. Line 1, position 1

            //we do not need to create a new XmlSignature object here, get the old one from InitSign as modification of XmlDocument is already defined. 

            // Supply Signature value Only. 

            el.SelectSingleNode("/*[2]").InnerText = signature; // we plan to auto-generate the signature; but this is enough for our purpose. 
            
            // Since safenet SafeSign does not provide IXMLDSigSignature interface, we create XmlElement and append it. 
            // Ideally we should be able to insert it here. 
            doc.DocumentElement.AppendChild(doc.ImportNode(el, true));

            return System.Text.Encoding.UTF8.GetBytes(doc.OuterXml);
        }

        public Boolean VerifyXmlDSig(Byte[] xmldsig)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.PreserveWhitespace = true;
            doc.LoadXml(System.Text.Encoding.UTF8.GetString(xmldsig));

            SignedXml signedXml = new SignedXml(doc);

            // Find signature node and load it into the signed xml object.
            XmlNodeList nodes = doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
            if (nodes.Count == 0)
            {
                return false;
            }
            signedXml.LoadXml((XmlElement)nodes[0]);

            AsymmetricAlgorithm key;
            return signedXml.CheckSignatureReturningKey(out key);
        }
    }
}
