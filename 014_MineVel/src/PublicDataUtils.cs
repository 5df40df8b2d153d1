using System;

namespace MineVel
{
    /// <summary>Turns the codes of the UAE card's public data into text. Codes whose texts are not
    /// known here (marital status, occupation, residency and sponsor type) are returned as they are.</summary>
    class PublicDataUtils
    {
        /// <summary>"A,B,,C" gives "A B C".</summary>
        public static string RemoveCommas(string value)
        {
            if (value == null)
                return null;
            return string.Join(" ", value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)).Trim();
        }

        public static string GetSex(string code)
        {
            switch (code?.Trim())
            {
                case "M": return "Male";
                case "F": return "Female";
                default: return code;
            }
        }

        public static string GetMaritalStatus(string code) { return code; }

        public static string GetOccupation(string code) { return code; }

        public static string GetResidencyType(string code) { return code; }

        public static string GetSponsorType(string code) { return code; }
    }
}
