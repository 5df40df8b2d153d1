/*
 * Wraps a byte array in a serializable capture-document value by keeping the given array reference
 * in the inherited m_data field.
 */
using System;

namespace com.obrovan.aeos.capturedocument
{
    [Serializable()]
    public class ByteArrayContainerImpl : com.obrovan.aeos.capturedocument.ByteArrayContainer
    {
        public ByteArrayContainerImpl()
            
        {
        }

        public ByteArrayContainerImpl(byte[] data)
        {
            m_data = data;
        }
    }
}
