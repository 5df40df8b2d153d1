using System;

namespace com.obrovan.aeos.cardprinter {
    /* Container class for transmitting information between client and server */
    [Serializable]//Necessary, because this class is transmitted between two remote dotnet applications
    public class ByteArrayContainerImpl : ByteArrayContainer {
        public ByteArrayContainerImpl() { }
        public ByteArrayContainerImpl(byte[] data) {
            this.m_data = data;
        }

        public byte[] getData() {
            return this.m_data;
        }
    }
}
