using System.Drawing;

namespace PublicDataActiveX.Properties
{
    /// <summary>The control's resources: "none" is the image shown before a photo is read, a blank placeholder.</summary>
    internal static class Resources
    {
        internal static Bitmap none
        {
            get { return new Bitmap(130, 154); }
        }
    }
}
