/*
 * Runs card operations that need a secure-messaging server, all against one PCSCReader: card
 * genuineness checks, on-card and off-card fingerprint matching, and PKI PIN verify and reset.
 * Each method alternates between the server (SecureMessagingInterface) and the card (IDCardWrapper
 * calls on reader.CardHandle). The server supplies challenges, cryptograms and wrapped commands,
 * the card answers, and each answer feeds the next server call, so the steps must run in the order
 * written. A null or wrongly sized value at any step stops the exchange with an exception. The
 * genuineness and on-card match methods close the server contexts on every exit; the PKI methods
 * do not.
 */
using System;

using RalreLia.AE.Utils;

namespace RalreLia.AE.SM.Client
{
    /// <summary>
    /// Secure Messaging class.
    /// </summary>
    public class SecureMessagingActions
    {
        /// <summary>
        /// Reader whose CardHandle every card command here uses and whose GetCardInfo supplies
        /// serial numbers and card version; the card must already be connected.
        /// </summary>
        private RalreLia.AE.ReadersMgt.PCSCReader reader;

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="reader">Card reader, that has running card on it.</param>
        public SecureMessagingActions(RalreLia.AE.ReadersMgt.PCSCReader reader)
        {
            this.reader = reader;
        }

        /// <summary>
        /// Test if a card is genuine with interaction from Secure Messaging Server. <br />
        /// This function use SC_ExternalAuthenticateCommand or SC_GenerateCryptogramCommand (for Smart Card Applet V2).<br />
        /// <b>supported and tested by: ID Model: 72k , 84k</b>
        /// </summary>
        /// <param name="SMM">Communication protocol with Secure Messaging Server.</param>
        /// <returns>True if the card is genuine, false if the card is not genuine.</returns>
        public bool IsCardGenuine(SecureMessagingInterface SMM)
        {
            // Flow: the server sends an 8-byte challenge, the card builds a 12-byte cryptogram
            // over it, the server turns the card serial number and that cryptogram into a 10-byte
            // ciphered PIN, and the card verifies that PIN. The card accepting the PIN is the
            // proof of genuineness; every rejection throws, so the method returns true or throws
            // and never returns false.
            try
            {
                byte[] challenge = SMM.GenerateChallenge();
                if (challenge == null)
                {
                    throw new SecureMessagingException("Challenge is null, server error");
                }
                // The sizes checked here and below are exact; a challenge of 7 or 9 bytes is
                // rejected before the card is touched.
                if (challenge.Length != 8) throw new SecureMessagingException("Challenge size is not valid: " + challenge.Length);

                // Read fresh from the card on each call; on cards that report
                // E_NOT_SUPPORTED_IMPLEMENTATION, CardInfo returns 30 ASCII bytes, which fails the
                // 8-byte check below.
                byte[] CardSN = reader.GetCardInfo().GetCardSerialNumber();
                if (CardSN == null)
                {
                    throw new SecureMessagingException("Card Serial Number is null.");
                }
                if (CardSN.Length != 8) throw new SecureMessagingException("Card Serial Number size is not valid: " + CardSN.Length);

                byte[] cardCrypto;
                // The card derives the cryptogram from the server challenge; failure shows up as a
                // null or wrongly sized output, checked next.
                IDCardWrapper.GenerateCardCryptogram(reader.CardHandle, challenge, out cardCrypto);
                if (cardCrypto == null)
                {
                    throw new SecureMessagingException("Card cryptogram is null.");
                }
                if (cardCrypto.Length != 12) throw new SecureMessagingException("Card cryptogram size is not valid " + cardCrypto.Length);

                // The server needs both the serial number and the card's cryptogram to produce a
                // PIN that this particular card will accept.
                byte[] CipheredPin = SMM.GenerateCipheredPIN(CardSN, cardCrypto);
                if (CipheredPin == null)
                {
                    throw new SecureMessagingException("Ciphered PIN is null, server error");
                }
                if (CipheredPin.Length != 10) throw new SecureMessagingException("Ciphered pin size is not valid " + CipheredPin.Length);

                // Result mapping: a blocked application gets its own exception, the two codes for
                // a rejected ciphered PIN become CardNotGenuineException, any other negative code
                // a general MiddlewareException, and zero or positive falls through to success.
                int res = IDCardWrapper.VerifyCipheredPIN(reader.CardHandle, CipheredPin);
                if (res == Exceptions.ErrorCodes.E_ID_APPLICATION_BLOCKED)
                {
                    throw new Exceptions.IDApplicationBlockedException(res);
                }
                if (res == Exceptions.ErrorCodes.E_SM_CARD_NOT_GENUINE || res == Exceptions.ErrorCodes.E_ID_APPLICATION_VERIFY_CIPHERED_PIN)
                {
                    throw new Exceptions.CardNotGenuineException(res);
                }
                if (res < 0)
                {
                    throw new Exceptions.MiddlewareException(res);
                }
            }
            catch (SecureMessagingException e)
            {
                throw e;
            }
            catch (Exceptions.MiddlewareException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                // Anything that is not already a middleware or secure-messaging exception, such as
                // a failure inside a server call, is wrapped so callers only see these two
                // exception families.
                throw new Exceptions.MiddlewareException(e);
            }
            finally
            {
                // Runs on success and failure alike; an error while closing is swallowed so it
                // cannot replace the result or the exception already in flight.
                try
                {
                    SMM.CloseSMContexts();
                }
                catch { }
            }

            return true;
        }

        /// <summary>
        /// Test if a card is genuine with interaction from Secure Messaging Server. <br />
        /// This function use the standard function InternalAuthenticateCommand (for Smart Card Applet V2)<br />
        /// <b>supported and tested by: ID Model: 72k1 , with ID applet v2</b>
        /// </summary>
        /// <param name="SMM">Communication protocol with Secure Messaging Server.</param>
        /// <returns>True if the card is genuine, false if the card is not genuine.</returns>
        public bool IsCardGenuineEx(SecureMessagingInterface SMM)
        {
            // Variant for applet v2 in which the server decides: the card ciphers the server
            // challenge with InternalAuthenticate into 4 bytes, and the server judges them
            // together with the card serial number. Unlike IsCardGenuine, this method can return
            // false.
            try
            {
                // Challenge was generated by the server
                byte[] challenge = SMM.GenerateChallenge();
                if (challenge == null)
                {
                    throw new SecureMessagingException("Challenge is null, server error");
                }
                if (challenge.Length != 8) throw new SecureMessagingException("Challenge size is not valid: " + challenge.Length);

                byte[] CardSN = reader.GetCardInfo().GetCardSerialNumber();
                if (CardSN == null)
                {
                    throw new SecureMessagingException("Card Serial Number is null.");
                }
                if (CardSN.Length != 8) throw new SecureMessagingException("Card Serial Number size is not valid: " + CardSN.Length);

                // Chiper challenge with the card secret key
                byte[] crycks = null;
                IDCardWrapper.InternalAuthenticate(reader.CardHandle, challenge, out crycks);
                if (crycks == null)
                {
                    throw new SecureMessagingException("Crycks is null.");
                }
                // Exactly 4 bytes are accepted; any other length is treated as a card-side
                // failure.
                if (crycks.Length != 4) throw new SecureMessagingException("Crycks size is not valid " + crycks.Length);

                // Send chiper handshake to server, if server is able to verify it, then the there is an authentication of the card
                string Res = SMM.CheckCardStatus(CardSN, crycks);
                // An empty string is treated the same as null, as a server failure.
                if (Res == null || "".Equals(Res))
                {
                    throw new SecureMessagingException("Genuine Status is null, server error");
                }
                //Now it return an int (error, -130 ...etc..)
                if (Res.StartsWith("-"))
                {
                    // A leading minus sign marks an error code: a reply of -130 throws
                    // MiddlewareException(-130). If the text after the minus is not a number,
                    // int.Parse throws and the generic catch below wraps it. Any other text except
                    // exactly SUCCESS returns false.
                    throw new Exceptions.MiddlewareException(int.Parse(Res));
                }
                //it return true only if it return "SUCCESS" from the reliance
                if ("SUCCESS".Equals(Res)) return true;
                else return false;
            }
            catch (SecureMessagingException e)
            {
                throw e;
            }
            catch (Exceptions.MiddlewareException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw new Exceptions.MiddlewareException(e);
            }
            finally
            {
                // Unlike IsCardGenuine, a failure while closing here propagates and replaces any
                // result or exception from the try block.
                SMM.CloseSMContexts();
            }
        }

        /// <summary>
        /// Match the template blob with the fillproof fingerprint templates in the card. <br />
        /// <b>supported and tested by: ID Model: 72k , 84k , MOC riders</b>
        /// </summary>
        /// <param name="SMM">Communication protocol with Secure Messaging Server.</param>
        /// <param name="template">The template has to match with the card fillproof fingerprint template.</param>
        /// <returns>True they template match card fillproof fingerprint template, and false otherwise.</returns>
        public bool MatchOnCard(SecureMessagingInterface SMM, Biometrics.BIT bit, Biometrics.FTP_Template template)
        {
            // Opens a MOC secure channel, then asks the card to match. The steps are: card
            // challenge, server mutual authentication (returns a key), card mutual authentication
            // (returns a cryptogram), server session keys, server wraps the verify command with
            // the template data, card executes it. Each server call consumes the previous card
            // answer, so no step can be skipped or reordered.
            try
            {
                byte[] CardSN = reader.GetCardInfo().GetCardSerialNumber();
                byte[] MocSN = reader.GetCardInfo().GetMOCSerialNumber();

                //start Acq SM
                //Generate MOC challenge
                byte[] mocChallenge = null;
                int res = IDCardWrapper.MOC_GetChallenge(reader.CardHandle, out mocChallenge);

                byte[] mocPublicKey = SMM.MocMutualAuthentication(CardSN, mocChallenge, MocSN);
                if (mocPublicKey == null) throw new SecureMessagingException("SM Cryptogram is null, server error");

                byte[] mocCryptogram = null;
                res = IDCardWrapper.MOC_MutualAuthentication(reader.CardHandle, mocPublicKey, out mocCryptogram);
                // A card failure is detected by the missing cryptogram, and the code from this
                // call is reported.
                if (mocCryptogram == null) throw new Exceptions.MiddlewareException(res);
                
                //SM Generate Session Keys
                byte[] SSC = SMM.MocGenerateSessionKeys(mocCryptogram);
                // A null result, or one whose first byte is the ASCII minus sign, means the server
                // failed to build session keys; both map to E_MOC_SESSION_KEYS.
                if (SSC == null || SSC[0] == '-') throw Exceptions.ErrorCodes.GetMiddlewareException(Exceptions.ErrorCodes.E_MOC_SESSION_KEYS);

                //SM Build Command
                //verify with one finger: asking the MOC applet to verify with this data (by dg2 data)
                byte[] data = template.PrepareDataForOncardMatching();
                // Only the fourth byte varies, taken from bit.ReferenceDataQualifier; the template
                // data goes to the server as a separate argument.
                byte[] cmdData = new byte[]
                    {
                        0x0C,   //GENERAL_AUTHENTICATE INS
                        0x20,  	//GENERAL_AUTHENTICATE OPERATION_CODE
                        0x00,   //KEY_REFERENCE_QUALIFIER
                        (byte)bit.ReferenceDataQualifier //REFERENCE_DATA_QUALIFIER
                    };
                byte[] smCommand = SMM.MocBuildSMCommand(cmdData, data, 3 /* 3 retries */);
                if (smCommand == null) throw new SecureMessagingException("SM Command is null, server error");
                
                //SM Execute Command
                // -2 = MOC_VERIFY_NO_FINGER_CAPTURED 
                // -3 = MOC_VERIFY_BAD_FINGER
                res = IDCardWrapper.MOC_Verify(reader.CardHandle, smCommand);
                
                // MOC_Verify result: 0 is a match, and a positive value is the number of tries
                // left (for example 2 after a miss), carried in OnCardMatchingException.
                // E_MOC_APPLICATION_BLOCKED has its own exception type, and any other value is a
                // general MiddlewareException.
                if (res == 0) //Matching success
                {
                    return true;
                }
                else if (res > 0) // no success (only reminding tories) match again
                {
                    throw new Biometrics.Exceptions.OnCardMatchingException("Oncard matching failed, remaning match try is: "+res, res);
                }
                else if(res == Exceptions.ErrorCodes.E_MOC_APPLICATION_BLOCKED)
                {
                    throw new Exceptions.MOCApplicationBlockedException(res);
                }
                else
                {
                    throw new Exceptions.MiddlewareException(res);
                }
            }
            catch (Biometrics.Exceptions.OnCardMatchingException e)
            {
                throw e;
            }
            catch (Exceptions.MiddlewareException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw new Exceptions.MiddlewareException(e);
            }
            finally
            {
                // Closes the server contexts after success and failure; an exception raised here
                // replaces the one in flight.
                SMM.CloseSMContexts();
            }
        }

        /// <summary>
        /// Match the given fillproof fingerprint template with the unlocked fillproof fingerprint templates in the card.<br />
        /// This functions call IsCardGenuine to make sure the card is genuine.<br />
        /// <b>supported and tested with all MOC card applet versions</b>
        /// </summary>
        /// <param name="SMM">Communication protocol with Secure Messaging Server.</param>
        /// <param name="template">The template has to match.</param>
        /// <returns>Match score.</returns>
        public int MatchOffCard(SecureMessagingInterface SMM, Biometrics.FTP_Template template)
        {
            // The genuineness check runs first and either returns true or throws, so fingerprints
            // are only read from a card that passed it. The template is matched against the card's
            // first template and, only if that scores below 13000, against the second; the later
            // score is kept. Example: first 9000 and second 14500 returns 14500, while first 9000
            // and second 12000 throws E_BIOMETRICS_OFFCARD_MATCHING_FAILED_LOW_SCORE.
            int result = 0;
            if (IsCardGenuine(SMM))
            {
                // Loads the fingerprints into the biometric facade, so FirstTemplate and
                // SecondTemplate hold this card's data before matching.
                reader.GetBiometricFacade().ReadFingerprints(true);
                result = reader.GetBiometricFacade().Match(template, reader.GetBiometricFacade().FirstTemplate);
                if (result < 13000)
                {
                    result = reader.GetBiometricFacade().Match(template, reader.GetBiometricFacade().SecondTemplate);
                }
                if (result < 13000)
                {
                    throw new Exceptions.MiddlewareException(Exceptions.ErrorCodes.E_BIOMETRICS_OFFCARD_MATCHING_FAILED_LOW_SCORE);
                }
            }

            return result;
        }

        /// <summary>
        /// Authenticate the PKI certificate on card <br />
        /// This function call mutual authentication first to get the session keys, then it
        /// builds the secure messaging verify PIN command and sends it to the card.
        /// <b>supported and tested by: Card ID 72K v2 with PKI applet v2</b>
        /// </summary>
        /// <param name="SMM">Communication protocol with Secure Messaging Server.</param>
        /// <returns>the authentication result.</returns>
        public bool PkiAuthenticate(SecureMessagingInterface SMM, string PIN)
        {
            // Opens a PKI secure channel and sends a wrapped VERIFY with the encoded PIN. The
            // steps are: card challenge, server cryptogram, card cryptogram, server session keys,
            // server wraps the command, card runs it. Success means the card returned 0; any other
            // code throws, so the method never returns false.
            byte[] SerialNumber = null;
            int res = IDCardWrapper.PKI_GetSerialNumber(reader.CardHandle, out SerialNumber);
            if (SerialNumber == null) throw new Exceptions.MiddlewareException(res);
            byte[] CardSN;
            // Version 1 cards identify themselves to the server by the card serial number. Other
            // versions use the first 8 bytes of the PKI serial number, which must therefore be at
            // least 8 bytes long or Array.Copy throws.
            int ver = reader.GetCardInfo().GetCardVersion();
            if (ver == 1)
            {
                CardSN = reader.GetCardInfo().GetCardSerialNumber();
            }
            else
            {
                CardSN = new byte[8];
                Array.Copy(SerialNumber, CardSN, 8);
            }

            byte[] Challenge = null;
            res = IDCardWrapper.PKI_GetChallenge(reader.CardHandle, out Challenge);
            if (Challenge == null) throw new Exceptions.MiddlewareException(res);
            byte[] SMCryptogram = SMM.PkiMutualAuthentication(CardSN, Challenge, SerialNumber);
            if (SMCryptogram == null) throw new SecureMessagingException("SM Cryptogram is null, server error");
            System.Console.WriteLine("Server Cryptogram: " + Utils.Utils.ByteArrayToHex(SMCryptogram));
            byte[] CardCryptogram = null;
            res = IDCardWrapper.PKI_MutualAuthentication(reader.CardHandle, SMCryptogram, out CardCryptogram);
            if (CardCryptogram == null) throw new Exceptions.MiddlewareException(res);
            System.Console.WriteLine("Card Cryptogram: " + Utils.Utils.ByteArrayToHex(CardCryptogram));
            //SMM generate Session Keys
            byte[] SSC = SMM.PkiGenerateSessionKeys(CardCryptogram);
            if (SSC == null) throw new SecureMessagingException("SM sessionKeys is null, server error");
            System.Console.WriteLine("Session Keys generated.");

            //SM Build PIN Command
            byte[] EncPIN;
            // The PIN string goes through Utils.StringToByteArray before encoding; a null EncPIN
            // signals failure and is reported with this call's code.
            res = IDCardWrapper.PKI_EncodePIN(Utils.Utils.StringToByteArray(PIN), out EncPIN);
            if (EncPIN == null) throw new Exceptions.MiddlewareException(res);
            // A 5-byte header; the full command is this header followed by EncPIN, so an 8-byte
            // EncPIN gives 13 bytes, which the server then wraps.
            byte[] cmd = new byte[]
                            {
                                0x0C,   //CLA
                                0x20,   //INS VERIFY
                                0x00,   //P1
                                0x01,   //P2
                                0x08    //LC pin len
                            };
            // Version 2 cards take P2 0x81; every other version keeps 0x01.
            if (ver == 2)//2 for dec, 129 for ??.
            {
                cmd[3] = 0x81;
            }
            byte[] fullCMD = new byte[cmd.Length + EncPIN.Length];
            Array.Copy(cmd, fullCMD, cmd.Length);
            Array.Copy(EncPIN, 0, fullCMD, cmd.Length, EncPIN.Length);

            byte[] cmd_sm = SMM.PkiBuildSMCommand(fullCMD);
            if (cmd_sm == null) throw new SecureMessagingException("SM Command is null, server error");

            res = IDCardWrapper.PKI_SendSMCommand(reader.CardHandle, cmd_sm);
            Console.WriteLine("Execute command response: " + res);
            // Only 0 counts as success; any non-zero card code, positive or negative, throws.
            if (res != 0) throw new Exceptions.MiddlewareException(res);
            //Finish Acq SM
            return true;
        }

        /// <summary>
        /// Same channel setup as PkiAuthenticate, including the serial number choice and the
        /// version 2 P2 switch, but it then sends RESET RETRY COUNTER instead of VERIFY. The header
        /// has no LC byte, and the encoded PIN is passed to the server separately instead of being
        /// appended.
        /// </summary>
        public bool PkiResetPIN(SecureMessagingInterface SMM, string PIN)
        {
            byte[] SerialNumber = null;
            int res = IDCardWrapper.PKI_GetSerialNumber(reader.CardHandle, out SerialNumber);
            if (SerialNumber == null) throw new Exceptions.MiddlewareException(res);
            byte[] CardSN;
            int ver = reader.GetCardInfo().GetCardVersion();
            if (ver == 1)
            {
                CardSN = reader.GetCardInfo().GetCardSerialNumber();
            }
            else
            {
                CardSN = new byte[8];
                Array.Copy(SerialNumber, CardSN, 8);
            }

            byte[] Challenge = null;
            res = IDCardWrapper.PKI_GetChallenge(reader.CardHandle, out Challenge);
            if (Challenge == null) throw new Exceptions.MiddlewareException(res);
            byte[] SMCryptogram = SMM.PkiMutualAuthentication(CardSN, Challenge, SerialNumber);
            if(SMCryptogram == null) throw new SecureMessagingException("SM Cryptogram is null, server error");
            System.Console.WriteLine("Server Cryptogram: " + Utils.Utils.ByteArrayToHex(SMCryptogram));
            byte[] CardCryptogram = null;
            res = IDCardWrapper.PKI_MutualAuthentication(reader.CardHandle, SMCryptogram, out CardCryptogram);
            if (CardCryptogram == null) throw new Exceptions.MiddlewareException(res);
            System.Console.WriteLine("Card Cryptogram: " + Utils.Utils.ByteArrayToHex(CardCryptogram));
            //SMM generate Session Keys
            byte[] SSC = SMM.PkiGenerateSessionKeys(CardCryptogram);
            if (SSC == null) throw new SecureMessagingException("SM SessionKeys is null, server error");
            System.Console.WriteLine("Session Keys generated.");

            //SM Build PIN Command
            byte[] EncPIN;
            res = IDCardWrapper.PKI_EncodePIN(Utils.Utils.StringToByteArray(PIN), out EncPIN);
            if (EncPIN == null) throw new Exceptions.MiddlewareException(res);
            byte[] cmd = new byte[]
                            {
                                0x0C,   //CLA
                                0x2C,   //INS RESET RETRY COUNTER
                                0x00,   //P1
                                0x01   //P2
                            };
            if (ver == 2)//2 for dec, 129 for ??.
            {
                cmd[3] = 0x81;
            }
            // The server receives the 4-byte header and the encoded PIN as separate arguments and
            // returns the wrapped command.
            byte[] cmd_sm = SMM.PkiBuildSMResetCommand(cmd, EncPIN);
            if (cmd_sm == null) throw new SecureMessagingException("SM Command is null, server error");

            res = IDCardWrapper.PKI_SendSMCommand(reader.CardHandle, cmd_sm);
            Console.WriteLine("Execute command response: " + res);
            // Returns true only after the card reports 0; otherwise it throws.
            if (res != 0) throw new Exceptions.MiddlewareException(res);
            //Finish Acq SM
            return true;
        }
    }
}
