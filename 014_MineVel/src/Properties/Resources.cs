using System.IO;

namespace MineVel.Properties
{
    /// <summary>The library's resources, embedded in the assembly.</summary>
    class Resources
    {
        /// <summary>The country table: records of Full_Name, ISO_2_Code and ISO_3_Code.</summary>
        public static string CountryCodes
        {
            get
            {
                using (var reader = new StreamReader(typeof(Resources).Assembly.GetManifestResourceStream("MineVel.CountryCodes.xml")))
                    return reader.ReadToEnd();
            }
        }
    }
}
