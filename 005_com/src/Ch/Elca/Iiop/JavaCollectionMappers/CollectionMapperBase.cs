/*
 * Shared by the collection mappers: .NET primitive values travel in Java's wrapper value types
 * (java/lang/NumberImpl.cs), so elements, keys and values are boxed on the way out and unboxed on
 * the way in; anything else passes unchanged.
 */
using java.lang;

namespace Ch.Elca.Iiop.JavaCollectionMappers
{
    public abstract class CollectionMapperBase
    {
        protected object BoxClsInstanceIfNeeded(object clsInstance)
        {
            switch (clsInstance)
            {
                case bool v: return new _BooleanImpl(v);
                case byte v: return new _ByteImpl(v);
                case short v: return new _ShortImpl(v);
                case long v: return new _LongImpl(v);
                case int v: return new _IntegerImpl(v);
                case double v: return new _DoubleImpl(v);
                case float v: return new _FloatImpl(v);
                case char v: return new CharacterImpl(v);
                default: return clsInstance;
            }
        }

        protected object UnboxJavaInstanceIfNeeded(object javaInstance)
        {
            switch (javaInstance)
            {
                case _BooleanImpl v: return v.booleanValue();
                case _ByteImpl v: return v.byteValue();
                case _ShortImpl v: return v.shortValue();
                case _LongImpl v: return v.longValue();
                case _IntegerImpl v: return v.intValue();
                case _DoubleImpl v: return v.doubleValue();
                case _FloatImpl v: return v.floatValue();
                case CharacterImpl v: return v.charValue();
                default: return javaInstance;
            }
        }
    }
}
