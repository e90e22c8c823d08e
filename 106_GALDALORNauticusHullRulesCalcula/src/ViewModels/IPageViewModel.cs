/*
 * Defines a view model contract that exposes a read-only name.
 */
namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels;
public interface IPageViewModel
{
    string Name { get; }
}
