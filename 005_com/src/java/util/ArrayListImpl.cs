/*
 * Carries a list between .NET and Java, with Serialize and Deserialise reading and writing the
 * fields in the same order. Deserialise fills m_elements from the stream and Serialize writes them
 * back; the list mapper moves data in and out through GetElements and SetElements. m_backArraySize
 * holds the capacity sent to Java, and every path that sets or writes it raises it to at least the
 * element count.
 */
using System;
using java.lang;

namespace java.util
{
  [Serializable()]
  public class ArrayListImpl : java.util.ArrayList
  {
    private System.Object[] m_elements;
    private int m_backArraySize;

    public ArrayListImpl()
        
    {
      m_elements = new System.Object[0];
      m_backArraySize = 0; 
    }

    public override void Deserialise(Corba.DataInputStream arg)
    {
      // Both leading octets are read and discarded, but they must be consumed so that the count is
      // read from the right bytes; Serialize writes matching octets in the same positions.
      arg.read_octet();  //true for LE; false for BE;

      arg.read_octet(); 
                  
      int nbrOfItems = arg.read_long();
      // A negative count is rejected as malformed data, so the loop only ever runs for zero or
      // more real elements.
      if (nbrOfItems < 0)
      {
        throw new System.IO.InvalidDataException("invalid number of list elements: " + nbrOfItems);
      }
      m_backArraySize = arg.read_long(); 
      System.Collections.ArrayList elements = new System.Collections.ArrayList();
      for (int i = 0; i < nbrOfItems; i++)
      {
        System.Object element;
        // For each element a flag picks the encoding: false means a value, and boxed IDL values
        // are unwrapped to their content; true means an object reference.
        bool isObject = arg.read_boolean();
        if (!isObject)
        {
          element = arg.read_Value();
          // test if unboxing is needed
          if (element is Ch.Elca.Iiop.Idl.BoxedValueBase)
          {
            // unbox
            element = ((Ch.Elca.Iiop.Idl.BoxedValueBase)element).Unbox();
          }
        }
        else
        {
          element = arg.read_Object();
        }
        elements.Add(element);
      }
      m_elements = elements.ToArray();
      // Example: a stream with 3 elements and a capacity of 2 leaves Capacity at 3.
      if (m_backArraySize < m_elements.Length)
      {
        m_backArraySize = m_elements.Length;
      }
    }

    public override void Serialize(Corba.DataOutputStream arg)
    {
      arg.write_octet(1); //little endianness

      arg.write_octet(1); //hash code of array list... crude
                  
      int nbrOfItems = m_elements.Length;
      arg.write_long(nbrOfItems);
      if (m_backArraySize < nbrOfItems)
      {
        m_backArraySize = nbrOfItems;
      }
      arg.write_long(m_backArraySize);
      for (int i = 0; i < nbrOfItems; i++)
      {
        // A null element keeps isObject false and is written as a value. Only types that IIOP.NET
        // maps to a concrete interface are sent by reference, and those are cast to
        // MarshalByRefObject.
        bool isObject = false;
        if (m_elements[i] != null)
        {
          isObject = Ch.Elca.Iiop.Idl.ClsToIdlMapper.IsMappedToConcreteInterface(m_elements[i].GetType());
        }
        arg.write_boolean(isObject);
        if (!isObject)
        {
          arg.write_ValueOfActualType(m_elements[i]);
        }
        else
        {
          arg.write_Object((MarshalByRefObject)m_elements[i]);
        }
      }
    }

    public  int Size
    { 
      get
      {
        return m_elements.Length;
      }
    }

    public  int Capacity
    {
      set
      {
        m_backArraySize = value;
        // Example: with 4 elements, setting Capacity to 1 stores 4.
        if (m_backArraySize < m_elements.Length)
        {
          m_backArraySize = m_elements.Length;
        }
      }
      get
      {
        return m_backArraySize;
      }
    }

    public System.Object[] GetElements()
    {
      // Returns the live array, not a copy, so writing into it changes this list.
      return m_elements;
    }

    public void SetElements(System.Object[] arg)
    {
      // Null becomes an empty array, so Size and Serialize never see null. The capacity is not
      // adjusted here; Serialize raises it when it writes the list.
      if (arg != null)
      {
        m_elements = arg; 
      }
      else
      {
        m_elements = new System.Object[0];
      }
    }
  }
}
