/*
 * The value type that carries an image's bytes from the capture service to the AEOS server;
 * ByteArrayContainerImpl fills m_data.
 */
using System;

namespace com.obrovan.aeos.capturedocument
{
    [Serializable]
    public abstract class ByteArrayContainer
    {
        protected byte[] m_data;
    }
}
