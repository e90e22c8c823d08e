using GALDALOR.Obrezo.Hull.WindowCalculationsPlugin.Model;

namespace GALDALOR.Obrezo.Hull.WindowCalculationsPlugin.ViewModels;

/// <summary>
/// Contract for window view models; WindowData is settable so the window data being calculated can
/// be replaced.
/// </summary>
public interface IWindowBaseViewModel
{
    WindowData WindowData { get; set; }
}
