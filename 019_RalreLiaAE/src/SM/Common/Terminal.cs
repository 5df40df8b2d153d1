/*
 * Holds five byte arrays named for terminal randoms, daughter keys and a cryptogram, with an empty
 * constructor and plain properties.
 */
namespace RalreLia.AE.SM.Common
{
    public class Terminal
    {
        private byte[] terminalRandom32Bytes;
        private byte[] terminalRandom8Bytes;
        private byte[] daughterKeyAuth;
        private byte[] daughterKeyMac;
        private byte[] smCryptogram;

        public Terminal()
        {
        }
        /// <summary>
        /// Setters keep the caller's array without copying it or checking its length. The sizes in
        /// TerminalRandom32Bytes and TerminalRandom8Bytes are therefore not enforced, and changes
        /// made through a getter's result alter the stored data.
        /// </summary>
        public byte[] TerminalRandom32Bytes
        {
            get { return terminalRandom32Bytes; }
            set { terminalRandom32Bytes = value; }
        }
        public byte[] TerminalRandom8Bytes
        {
            get { return terminalRandom8Bytes; }
            set { terminalRandom8Bytes = value; }
        }
        public byte[] DaughterKeyAuth
        {
            get { return daughterKeyAuth; }
            set { daughterKeyAuth = value; }
        }
        public byte[] DaughterKeyMac
        {
            get { return daughterKeyMac; }
            set { daughterKeyMac = value; }
        }
        public byte[] SmCryptogram
        {
            get { return smCryptogram; }
            set { smCryptogram = value; }
        }
    }
}
