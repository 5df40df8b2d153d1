/*
 * Converts between the Java hash-map value and a .NET Hashtable; DWebChannel.Init registers it. In
 * both directions, keys and values pass through the base class's boxing helpers, and the entries
 * travel as a flat DictionaryEntry array.
 */
using System;
using System.Collections;
using java.util;

namespace Ch.Elca.Iiop.JavaCollectionMappers
{

  /// <summary>
  /// A Mapper, which is responsable for mapping a java.util.HashMap to a System.Collections.HashTable.
  /// </summary>
  public class HashMapMapper : CollectionMapperBase, Ch.Elca.Iiop.Idl.ICustomMapper
  {
    /// <summary>
    /// Creates the corresponding cls instance for a idl instance.
    /// </summary>
    public Object CreateClsForIdlInstance(Object idlInstance)
    {
      HashMapImpl javaHashMap = (HashMapImpl) idlInstance;
      Hashtable clsHashTable = new Hashtable();
      DictionaryEntry[] entries = javaHashMap.GetBuckets();
      for(int i = 0; i < entries.Length; i++)
      {
        Object key = UnboxJavaInstanceIfNeeded(entries[i].Key);
        Object value = UnboxJavaInstanceIfNeeded(entries[i].Value);
        // Hashtable.Add throws on a null key, or when two keys are equal after unboxing, so such a
        // map fails to convert instead of losing an entry.
        clsHashTable.Add(key, value);
      }
      return clsHashTable;
    }

    /// <summary>
    /// Creates the corresponding idl instance for a cls instance.
    /// </summary>
    public Object CreateIdlForClsInstance(Object clsInstance)
    {
      HashMapImpl javaHashMap = new HashMapImpl();
      Hashtable clsHashTable = (Hashtable)clsInstance;
      // Java dynamically adjusts the size of the hash-map, this is not possible here. So the so called load-factor must be considered:
      javaHashMap.Capacity = (int)((clsHashTable.Count + 1) / (javaHashMap.LoadFactor)) + 1; // choose capacity such that later load-factor is smaller then given one.
      DictionaryEntry[] entries = new DictionaryEntry[clsHashTable.Count];
      int i = 0;
      // Entries are copied in the Hashtable's enumeration order, which is not the order they were
      // inserted.
      foreach(DictionaryEntry entry in clsHashTable)
      {
        Object key = BoxClsInstanceIfNeeded(entry.Key);
        Object value = BoxClsInstanceIfNeeded(entry.Value);
        entries[i] = new DictionaryEntry(key, value);
        i = i + 1;
      }
      javaHashMap.SetBuckets(entries);
      return javaHashMap;
    }
  }

}
