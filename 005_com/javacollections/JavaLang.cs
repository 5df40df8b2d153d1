/*
 * The Java wrapper value types (java.lang) as the AEOS server sends them; each keeps its value in
 * m_value, which the ...Impl classes of java/lang/NumberImpl.cs fill and read.
 */
using System;

namespace java.lang
{
    [Serializable]
    public abstract class Number
    {
    }

    [Serializable]
    public abstract class _Boolean
    {
        protected bool m_value;
    }

    [Serializable]
    public abstract class _Byte : Number
    {
        protected byte m_value;
    }

    [Serializable]
    public abstract class _Short : Number
    {
        protected short m_value;
    }

    [Serializable]
    public abstract class _Long : Number
    {
        protected long m_value;
    }

    [Serializable]
    public abstract class _Integer : Number
    {
        protected int m_value;
    }

    [Serializable]
    public abstract class _Double : Number
    {
        protected double m_value;
    }

    [Serializable]
    public abstract class _Float : Number
    {
        protected float m_value;
    }

    [Serializable]
    public abstract class Character
    {
        protected char m_value;
    }
}
