// Stand-in for the maker's report of a device failing the check (GalveLor); not the real type.
namespace GalveLor
{
    /// <summary>
    /// A device that failed the check: the user, what was wrong, and the device.
    /// </summary>
    public class UnVertifyInfoModel
    {
        public string UserName { get; set; }
        public string Remarks1 { get; set; }
        public string VertifyDevice { get; set; }
    }
}
