namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels;

/// <summary>
/// base interface for VMs used in the View
/// </summary>
public interface IPageViewModel
{
    /// <summary>
    /// Display name of the page, as shown in the user interface.
    /// </summary>
    string Name { get; }
}
