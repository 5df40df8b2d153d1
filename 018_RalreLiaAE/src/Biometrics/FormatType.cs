/*
 * Wraps an integer template format code, with two shared instances whose Format value
 * CaptureAndConvert copies into each template.
 */
namespace RalreLia.AE.Biometrics
{
    public class FormatType
    {
        public static FormatType ISO_19794_CS = new FormatType(0);
        public static FormatType DINV_66400 = new FormatType(1);
        private int format;

        public int Format
        {
            get { return format; }
            set { format = value; }
        }
        public FormatType(int format)
        {
            this.format = format;
        }

    }
}
