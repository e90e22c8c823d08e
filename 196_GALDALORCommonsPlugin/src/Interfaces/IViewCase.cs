/*
 * Declares a view case with name, display name, category, default flag and index, plus a category
 * comparison.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IViewCase
    {
        string Name { get; set; }
        string DisplayName { get; set; }
        string Category { get; set; }
        bool IsDefault { get; set; }
        int Index { get; set; }
        bool CategoryEquals(string category);
    }
}
