namespace RalreLia.AE.Containers
{
    /// <summary>
    /// F = false       T = True
    /// PL (Protection Level) = F/T/T
    /// KF (Key File) = F/T
    /// PN (PinNumber) = F/T/T/T
    /// </summary>
    public class FAC
    {
        public byte ProtectionLevel;
        public byte KeyFile;
        public byte PinNumber;
	}
}
