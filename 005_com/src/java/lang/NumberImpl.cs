/*
 * Gives concrete, serializable classes for the abstract Java wrapper types, so booleans, bytes,
 * shorts, longs, ints, doubles, floats and chars can travel as Java values. Each class copies its
 * constructor argument into the inherited m_value field. A Java-style accessor then hands it back
 * unchanged, so a value read on one side matches the value written on the other. The parameterless
 * constructors let an instance be created empty and filled in afterwards.
 */
using System;

namespace java.lang
{
    /// <summary>
    /// Abstract, so it is never created directly; it adds nothing to java.lang.Number except being
    /// marked serializable.
    /// </summary>
    [Serializable()]
    public abstract class NumberImpl : java.lang.Number
    {
        public NumberImpl()
			        
        {
        }

    }

    [Serializable()]
    public class _BooleanImpl : java.lang._Boolean
    {
        /// <summary>
        /// Sets nothing itself, so m_value keeps whatever the base type gives it until it is filled
        /// in.
        /// </summary>
        public _BooleanImpl()
			        
        {
        }

        /// <summary>
        /// Example: new _BooleanImpl(true).booleanValue() returns true; every other wrapper in this
        /// file follows the same store-and-return pattern.
        /// </summary>
        public _BooleanImpl(bool val)
        {
            m_value = val;
        }

        public bool booleanValue()
        {
            return m_value;
        }
    }

    [Serializable()]
    public class _ByteImpl : java.lang._Byte
    {
        public _ByteImpl()
			        
        {
        }

        public _ByteImpl(byte val)
        {
            m_value = val;
        }

        public byte byteValue()
        {
            return m_value;
        }
    }

    [Serializable()]
    public class _ShortImpl : java.lang._Short
    {
        public _ShortImpl()
			        
        {
        }

        public _ShortImpl(short val)
        {
            m_value = val;
        }

        public short shortValue()
        {
            return m_value;
        }
    }

    [Serializable()]    
    public class _LongImpl : java.lang._Long
    {
        public _LongImpl()
				    
        {
        }

        public _LongImpl(long val)
        {
            m_value = val;
        }

        public long longValue()
        {
            return m_value;
        }
    }

    [Serializable()]
    public class _IntegerImpl : java.lang._Integer
    {
        public _IntegerImpl()
			        
        {
        }

        public _IntegerImpl(int val)
        {
            m_value = val;
        }

        public int intValue()
        {
            return m_value;
        }
    }

    [Serializable()]
    public class _DoubleImpl : java.lang._Double
    {
        public _DoubleImpl()
			        
        {
        }

        public _DoubleImpl(double val)
        {
            m_value = val;
        }

        public double doubleValue()
        {
            return m_value;
        }
    }

    [Serializable()]
    public class _FloatImpl : java.lang._Float
    {
        public _FloatImpl()
			        
        {
        }

        public _FloatImpl(float val)
        {
            m_value = val;
        }

        public float floatValue()
        {
            return m_value;
        }
    }

    [Serializable()]
    public class CharacterImpl : java.lang.Character
    {
        public CharacterImpl()
			        
        {
        }

        public CharacterImpl(char val)
        {
            m_value = val;
        }

        public char charValue()
        {
            return m_value;
        } 
    }
}
