/*
 * Declares a contract that requires page view models to expose a read-only name.
 */
namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.ViewModels;

public interface IPageViewModel
{
    string Name { get; }
}
