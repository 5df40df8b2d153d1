using gx;

namespace pr
{
	public partial class prDoc : gxHandle, System.IDisposable
	{
		unsafe protected GX_VARIANT* doc;

		private prDoc () {}

		public override void Dispose()
		{
			System.GC.SuppressFinalize(this);   // GC should not call the
			Free();                             // destructor (FINALIZER) of the object
			base.Dispose();
		}

		unsafe public bool Free ()
		{
			GX_VARIANT* doc2 = doc;
			if (doc2 != null) 
			{
				if (Module.UnrefVariant(doc2) == 0)
				{
					throw new gxException ();
				}
			doc = null;
			}
		
			bool __ret = true;

			return (__ret);
		}

		unsafe public gxVariant ToVariant () // Ret type is up to us, exported as Variant struct
		{
			gxVariant __ret = null;	

			GX_VARIANT* var = doc;
			if (var != null)
			{
				__ret = new gxVariant();
				var h = new System.IntPtr (var);
				__ret._set_variant (h);

				Module.RefVariant(var); // Set reference
				if (__ret == null)
				{
					gxSystem.SetError (12);
					throw new gxException ();
				}
			}
			else
			{
				// Reset current error
				gxSystem.ClearError ();
				return null;
			}
			return (__ret);
		}

		public gxImage FieldImage (int field_code )
		{
		int image_index = 0;

			// Convert from simplified type code to type code and index
			if (field_code > 0x420000)// Image Types have index above 0x420000 !
			{
				if ((field_code & 0xFFFF) != 0)
				image_index = (field_code & 0xFFFF) - 1;

				field_code = field_code & ~0xFFFF;
			}
			
			gxImage __ret = FieldImage (field_code, image_index);
			return (__ret);
		}

		public string Field (int field_code )
		{
			string __ret = Field (field_code, 0);

			return (__ret);
		}

		public int FieldStatus (int field_code )
		{
		int image_index = 0;
			int __ret = FieldStatus(field_code, image_index);
			
			return (__ret);
		}

		unsafe public bool IsValid() 
		{
			int __ret;
			if ( !base.IsValid() )
			{
				__ret = 0;
			}
			else if (doc == null)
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
			System.GC.SuppressFinalize(this);   // GC should not call the
			typeof(gxHandle).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null); // destructor (FINALIZER) of the object
		}

	}
}
