/*
 * Converts between the Java list value read off the wire and a .NET ArrayList; DWebChannel.Init
 * registers it for that pair of types. Both directions carry the capacity across, keep the order
 * of the elements and pass each element through the base class's boxing helpers.
 */
using System;
using System.Collections;
using java.util;
using ArrayList = System.Collections.ArrayList;

namespace Ch.Elca.Iiop.JavaCollectionMappers
{

  /// <summary>
  /// A Mapper, which is responsable for mapping a java.util.ArrayList to a System.Collections.ArrayList.
  /// </summary>
  public class ArrayListMapper : CollectionMapperBase, Ch.Elca.Iiop.Idl.ICustomMapper
  {

    /// <summary>
    /// Creates the corresponding cls instance for a idl instance.
    /// </summary>
    public Object CreateClsForIdlInstance(Object idlInstance)
    {
      ArrayListImpl javaHashMap = (ArrayListImpl) idlInstance;
      ArrayList clsArrayList = new ArrayList();
      clsArrayList.Capacity = javaHashMap.Capacity;

      Object[] objects = javaHashMap.GetElements();
      // unbox java instances
      for(int i = 0; i < objects.Length; i++)
      {
        // The unboxed value is written back into the array returned by GetElements, which is the
        // incoming list's own array.
        objects[i] = UnboxJavaInstanceIfNeeded(objects[i]);
      }
      clsArrayList.AddRange(objects);
      return clsArrayList;
    }

    /// <summary>
    /// Creates the corresponding idl instance for a cls instance.
    /// </summary>
    public Object CreateIdlForClsInstance(Object clsInstance)
    {
      ArrayListImpl javaArrayList = new ArrayListImpl();
      ArrayList clsArrayList = (ArrayList) clsInstance;
      // An ArrayList's capacity is never below its Count, so the Java capacity starts at least as
      // large as the element count.
      javaArrayList.Capacity = clsArrayList.Capacity;

      Object[] objects = clsArrayList.ToArray();
      // box cls instances
      for (int i = 0; i < objects.Length; i++)
      {
        objects[i] = BoxClsInstanceIfNeeded(objects[i]);
      }
      javaArrayList.SetElements(objects);
      return javaArrayList;
    }

  }

}
