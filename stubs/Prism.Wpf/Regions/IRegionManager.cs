// Stand-in for Prism's IRegionManager (Prism.Regions); not the real library.
namespace Prism.Regions
{
    /// <summary>
    /// Manages the regions of a view. The program imports Prism.Regions but calls none of its
    /// members, so this stand-in declares none.
    /// </summary>
    public interface IRegionManager
    {
    }
}
