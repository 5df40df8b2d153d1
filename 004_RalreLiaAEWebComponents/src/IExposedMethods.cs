/*
 * Declares an IDispatch interface of nine string-returning methods, which DigitalSignatureActiveX
 * names as its COM source interface.
 */
using System.Runtime.InteropServices;

namespace RalreLia.AE.WebComponents
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IExposedMethods
    {
        //Exposed methods       
        string Initialize();
        /// <summary>
        /// Each member matches the control's public method of the same name and signature.
        /// </summary>
        string Disconnect();
        string SignData(string pin, string data);
        string Authenticate(string pin, string data);
        string AuthenticateWithPinCached(string data);
        string ReadSignCertificate();
        string ReadAuthCertificate();
        string PKIResetPIN(string address, string newPIN);
        string PKIChangePIN(string oldPIN, string newPIN);
    }
}
