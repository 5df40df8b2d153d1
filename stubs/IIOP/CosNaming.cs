/*
 * Stand-in for IIOP.NET's omg.org.CosNaming: the naming context interface with the calls this
 * project makes, its name component and the NotFound exception.
 */
using System;
using System.Runtime.Serialization;

namespace omg.org.CosNaming
{
    [Serializable]
    public class NameComponent
    {
        public string id;
        public string kind;

        public NameComponent(string id, string kind)
        {
            this.id = id;
            this.kind = kind;
        }
    }

    public interface NamingContext
    {
        object resolve(NameComponent[] n);
        void rebind(NameComponent[] n, object obj);
        void unbind(NameComponent[] n);
    }
}

namespace omg.org.CosNaming.NamingContext_package
{
    [Serializable]
    public class NotFound : Exception
    {
        public NotFound(string name) : base("not found: " + name)
        {
        }

        protected NotFound(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
