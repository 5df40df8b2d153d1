namespace RalreLia.AE.Biometrics
{
    // Defines the available FTP options.
    public class FTP_TemplateType
    {
        public static int ISO_19794 = 0;
        public static int DINV_66400 = 1;

        /// <summary>
        /// Access FTP template types
        /// </summary>
        public FTP_TemplateType() { }
    };
}
