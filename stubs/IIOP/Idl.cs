/*
 * Stand-in for IIOP.NET's Ch.Elca.Iiop.Idl and Corba members that this project calls: the custom
 * mapper registry, the IDL marker and value types, and the CDR stream interfaces.
 */
using System;
using System.Collections.Generic;

namespace Ch.Elca.Iiop.Idl
{
    public interface IIdlEntity
    {
    }

    public interface ICustomMapper
    {
        object CreateClsForIdlInstance(object idlInstance);
        object CreateIdlForClsInstance(object clsInstance);
    }

    /// <summary>Keeps the custom mappings, each .NET type with its IDL type and mapper.</summary>
    public class CustomMapperRegistry
    {
        private static readonly CustomMapperRegistry s_registry = new CustomMapperRegistry();
        private readonly Dictionary<Type, KeyValuePair<Type, ICustomMapper>> m_mappings = new Dictionary<Type, KeyValuePair<Type, ICustomMapper>>();

        public static CustomMapperRegistry GetSingleton()
        {
            return s_registry;
        }

        public void AddMapping(Type clsType, Type idlType, ICustomMapper mapper)
        {
            lock (m_mappings)
                m_mappings[clsType] = new KeyValuePair<Type, ICustomMapper>(idlType, mapper);
        }
    }

    [Serializable]
    public abstract class BoxedValueBase
    {
        public abstract object Unbox();
    }

    public static class ClsToIdlMapper
    {
        /// <summary>Objects passed by reference map to a concrete IDL interface.</summary>
        public static bool IsMappedToConcreteInterface(Type clsType)
        {
            return typeof(MarshalByRefObject).IsAssignableFrom(clsType);
        }
    }
}

namespace Corba
{
    public interface DataInputStream
    {
        byte read_octet();
        int read_long();
        bool read_boolean();
        object read_Value();
        object read_Object();
    }

    public interface DataOutputStream
    {
        void write_octet(byte data);
        void write_long(int data);
        void write_boolean(bool data);
        void write_ValueOfActualType(object val);
        void write_Object(MarshalByRefObject val);
    }
}
