using System.Security.Cryptography;
using System.Security.Cryptography.Xml;

namespace RalreLia.AE.Signature.CMS
{
         // A class provided for implementing Upgrade XML DSig -> PKCS#7, or PKCS#7 -> PKCS#7 (but with different PKCS#1+Cert) based on PrecomputedRsaSigner.cs. 
         public class ConsoleEntry
        {
            static void Main()
            {
            }
        }   
}
