/*
 * The Java collection value types (java.util) that DWebChannel maps Hashtable and ArrayList to,
 * and the date value of DateMapper.
 */
using System;
using System.Collections;

namespace java.util
{
    /// <summary>A list written and read field by field; java/util/ArrayListImpl.cs fills it.</summary>
    [Serializable]
    public abstract class ArrayList
    {
        public abstract void Serialize(Corba.DataOutputStream arg);
        public abstract void Deserialise(Corba.DataInputStream arg);
    }

    [Serializable]
    public abstract class HashMap
    {
    }

    /// <summary>A hash map as its entries, with Java's capacity and load factor.</summary>
    [Serializable]
    public class HashMapImpl : HashMap
    {
        private DictionaryEntry[] m_buckets = new DictionaryEntry[0];
        private int m_capacity = 16;
        private float m_loadFactor = 0.75f;

        public int Capacity
        {
            get { return m_capacity; }
            set { m_capacity = value; }
        }

        public float LoadFactor
        {
            get { return m_loadFactor; }
        }

        public DictionaryEntry[] GetBuckets()
        {
            return m_buckets;
        }

        public void SetBuckets(DictionaryEntry[] buckets)
        {
            m_buckets = buckets ?? new DictionaryEntry[0];
        }
    }

    /// <summary>java.util.Date: milliseconds since 1970-01-01 UTC.</summary>
    [Serializable]
    public class _DateImpl
    {
        private long m_offset;

        public long Offset
        {
            get { return m_offset; }
            set { m_offset = value; }
        }
    }
}
