/*
 * Declares the client side of secure messaging with the card and with a verification server, to be
 * implemented in native or managed code. One group works with the card: it generates challenges,
 * derives session keys from a card cryptogram, runs mutual authentication with the CSN and card
 * values, builds secure-messaging commands, verifies the MAC on their responses and ciphers PINs.
 * The Moc and Pki methods form two parallel sets of these card operations. Another group returns
 * server answers as strings: completing authentication from a card signature and certificate,
 * matching fingerprints on the server and checking card status. CloseSMContexts clears the session
 * state.
 */
using RalreLia.AE.Biometrics;
namespace RalreLia.AE.SM.Client
{

    /// <summary>
    /// This interface defines SM auxiliary methods for a Client, those methods are implemented using native code but
    /// they can also be implemented in Java or .NET.
    /// </summary>
    public interface SecureMessagingInterface
    {
        /// <summary>
        /// verifies a MAC in a response from a SM command
        /// </summary>
        /// <param name="CardResponse"></param>
        /// <returns>the remaining data</returns>
        byte[] VerifyMac(byte[] CardResponse);

        /// <summary>
        /// generates the session keys from the card cryptogram, this method implements the SecureMessaging Protocol
        /// </summary>
        /// <param name="CardCryptogram"></param>
        /// <returns>(RND_ifd) that identifies the host, the client will retrieve RND_ifd from the response of this
        /// method</returns>
        byte[] MocGenerateSessionKeys(byte[] CardCryptogram);
        /// <summary>
        /// builds an SM command
        /// </summary>
        /// <param name="APDU_Command"></param>
        /// <param name="APDU_Data"></param>
        /// <param name="SM_Command_Case"></param>
        /// <returns>the APDU builded according to the protocol</returns>
        byte[] MocBuildSMCommand(byte[] APDU_Command, byte[] APDU_Data, int SM_Command_Case);
        /// <summary>
        /// perform the second step of the Cleartext PIN Transport Protocol -Mutual Authentication-
        /// </summary>
        /// <param name="CSN"></param>
        /// <param name="RNDICC"></param>
        /// <param name="SNICC"></param>
        /// <returns>the ICC Authentication Cryptogram</returns>
        byte[] MocMutualAuthentication(byte[] CSN, byte[] RNDICC, byte[] SNICC);
        /// <summary>
        /// generates a challenge to be sent to the ICC, this is an internally generated random number
        /// </summary>
        /// <returns>the generated challenge</returns>
        byte[] GenerateChallenge();
        /// <summary>
        /// generates the Host Authentication Cryptogram RND_IFD, the final step of CTPT
        /// </summary>
        /// <param name="CSN"></param>
        /// <param name="CardCryptogram"></param>
        /// <returns>the ciphered PIN according to CTPT protocol</returns>
        byte[] GenerateCipheredPIN(byte[] CSN, byte[] CardCryptogram);
        /// <summary>
        /// cleans the SM Contexts
        /// </summary>
        /// <returns>SM_SUCCESS if the operation succeeds</returns>
        long CloseSMContexts();
        /// <summary>
        /// verifies the card signature and parses the certificate send from the card during key
        /// establishment to retrieve the card's public key, this method is typicallycalled after returning from
        /// native.
        /// </summary>
        /// <param name="signature">the signature of the command to be verified</param>
        /// <param name="certificate">the certificate that will be parsed to retrieve the PK</param>
        /// <returns>the information returned by server, this should contain birth date and Birth Date Verification
        /// flag</returns>
        string CompleteAuthentication(byte[] signature, byte[] certificate); 

        /// <summary>
        /// verifies the card signature and parses the certificate send from the card during key 
        /// establishment to retrieve the card's public key, this method is typically called 
        /// after returning from native.
        /// additionally the method sends back to the client the SP challenge sent during authentication
        /// </summary>
        /// <param name="signature">the signature of the command to be verified</param>
        /// <param name="certificate">the certificate that will be parsed to retrieve the PK</param>
        /// <param name="spChallenge">the SP Challenge sent during authentication</param>
        /// <returns>the information returned by the server that should contain birth date and BDV flag</returns>
        string CompleteAuthenticationWithSPChallenge(byte[] signature, byte[] certificate, byte[] spChallenge);   
        /// <summary>
        /// Sends Fingerprint information and the obtained ID image from the ID card for server side ID Authentication
        /// </summary>
        /// <param name="fingerprintsBinaryData">Fingerprint information from the ID card</param>
        /// <param name="capturedImage">Obtained ID image from the ID card</param>
        /// <returns>Card Holder Verified Flag - Y or N </returns>
        string MatchOnServer(byte[] fingerprintsBinaryData, FTP_Image capturedImage);

        /// <summary>
        /// asks the server if the card is still valid
        /// </summary>
        /// <param name="CSN">the CSN read from the ID Card</param>
        /// <param name="Crycks">the cryptogram sent by the card</param>
        /// <returns>"valid" if the current card is verified by the server as valid and unexpired otherwise it returns 
        /// a string that describes the card status</returns>
        string CheckCardStatus(byte[] CSN, byte[] Crycks);

        //Health insurance: added generation of session keys
        byte[] PkiGenerateSessionKeys(byte[] CardCryptogram);

        //Health insurance: added building of SM commands
        byte[] PkiBuildSMCommand(byte[] APDU_Command);

        // reseting the PIN from the ID card
        byte[] PkiBuildSMResetCommand(byte[] APDU_Command, byte[] NewPIN);

        /// <summary>
        /// Takes the same CSN, RNDICC and SNICC inputs as MocMutualAuthentication and returns a
        /// byte array, serving the Pki set alongside PkiGenerateSessionKeys, PkiBuildSMCommand and
        /// PkiBuildSMResetCommand.
        /// </summary>
        byte[] PkiMutualAuthentication(byte[] CSN, byte[] RNDICC, byte[] SNICC);

        /// <summary>
        /// Has the same inputs as GenerateCipheredPIN, a CSN and a card cryptogram, and returns
        /// bytes, as a member separate from GenerateCipheredPIN for the family book.
        /// </summary>
        byte[] GenerateFamilyBookCipheredPIN(byte[] CSN, byte[] CardCryptogram);
    }
}
