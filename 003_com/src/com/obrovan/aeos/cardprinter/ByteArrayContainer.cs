/*
 * The value type that carries an image's bytes from the AEOS server to the printer service;
 * ByteArrayContainerImpl fills and reads m_data.
 */
using System;

namespace com.obrovan.aeos.cardprinter
{
    [Serializable]
    public abstract class ByteArrayContainer
    {
        protected byte[] m_data;
    }
}
