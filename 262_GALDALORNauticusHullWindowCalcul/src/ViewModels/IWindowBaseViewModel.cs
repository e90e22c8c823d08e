/*
 * Declares a contract for view models that hold a WindowData object which can be read and
 * replaced.
 */
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.ViewModels;

public interface IWindowBaseViewModel
{
    WindowData WindowData { get; set; }
}
