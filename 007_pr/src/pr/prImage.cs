using gx;

namespace pr
{
	public class prImage : System.IDisposable
	{
		unsafe private GX_VARIANT* image;

		unsafe internal prImage(GX_VARIANT *src)
		{
			image = null;
			if ((src != null) && (Module.RefVariant(src) == 0))
			{
				throw new gxException ();
			}
			image = src;
		}

		private prImage () {}

		public virtual void Dispose()
		{
			System.GC.SuppressFinalize(this);   // GC should not call the
			Detach ();                          // destructor (FINALIZER) of the object
		}

		unsafe public bool Attach (prImage src)
		{
			if (Module.RefVariant(src.image) == 0)
			{
				throw new gxException ();
			}
			if (image != null)
			{
				if (Module.UnrefVariant(image) == 0)
				{
					Module.PushError();
					Module.UnrefVariant(src.image);
					Module.PopError();
					throw new gxException ();
				}
			}
			image = src.image;
			bool __ret = true;

			return (__ret);
		}

		unsafe public bool Detach ()
		{
			if (image != null)
			{
				if (Module.UnrefVariant(image) == 0)
				{
					throw new gxException ();
				}
				image = null;
			}
			bool __ret = true;

			return (__ret);
		}

		unsafe public bool IsValid() 
		{
			int __ret;
			if (this == null)	// For libraries, unlike scripts it IS possible for this to be true
			{
				__ret = 0;
			}
			else if (image == null)
			{
				__ret = 0;
			}
			else
			{
				__ret = 1;
			}
			return (__ret!=0);
		}

		public void __dtor()
		{
			System.GC.SuppressFinalize(this);   // GC should not call the destructor (FINALIZER) of the object
		}

	}
}
