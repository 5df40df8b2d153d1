using gx;

namespace pr
{
	public class	PassportReader : gxHandle, System.IDisposable
	{
		public override void Dispose()
		{
			System.GC.SuppressFinalize(this);   // GC should not call the
			base.Dispose();                     // destructor (FINALIZER) of the object
		}
	}
}
