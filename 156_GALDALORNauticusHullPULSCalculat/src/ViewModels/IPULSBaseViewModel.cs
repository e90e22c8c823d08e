/*
 * Declares the contract for view models that expose a settable PULSData.
 */
namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.ViewModels;

public interface IPULSBaseViewModel
{
    GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model.PULSData PULSData { get; set; }
}
