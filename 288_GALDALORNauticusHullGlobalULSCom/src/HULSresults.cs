/*
 * Groups computed section results as settable doubles, with parallel sets of sagging and hogging
 * values, a usage factor for each case, and shear entries. Each value starts at zero, and nothing
 * here computes or checks them.
 */
namespace GALDALOR.Nauticus.Hull.GlobalULSComponent;

public class HULSresults
{
    public double AreaBott { get; set; }
    public double AreaDeck { get; set; }

    public double SigfMeanBott { get; set; }
    public double SigfMeanInnerBott { get; set; }
    public double SigfMeanDeck { get; set; }

    // Sagging bending capacity
    public double AreaEffSagPuls { get; set; }
    public double AreaDeckEffSagPuls { get; set; }
    public double IEffSagPuls { get; set; }
    public double ZbEffSagPuls { get; set; }
    public double ZibEffSagPuls { get; set; }
    public double ZdEffSagPuls { get; set; }
    /// <summary>
    /// znEffSagPuls and znEffHogPuls start with a lowercase z, unlike the other Z properties, so
    /// any lookup by name must match that case exactly.
    /// </summary>
    public double znEffSagPuls { get; set; }
    public double MuDeckSagPuls { get; set; }
    public double MuBottSagPuls { get; set; }
    public double MuInnerBottSagPuls { get; set; }
    public double MuSagPuls { get; set; }

    // Hogging bending capacity
    public double AreaEffHogPuls { get; set; }
    public double AreaBottEffHogPuls { get; set; }
    public double IEffHogPuls { get; set; }
    public double ZbEffHogPuls { get; set; }
    public double ZibEffHogPuls { get; set; }
    public double ZdEffHogPuls { get; set; }
    public double znEffHogPuls { get; set; }
    public double MuDeckHogPuls { get; set; }
    public double MuBottHogPuls { get; set; }
    public double MuInnerBottHogPuls { get; set; }
    public double MuHogPuls { get; set; }

    /// <summary>
    /// The usage factors are stored independently of the capacities above, and nothing here keeps
    /// them consistent when a capacity changes.
    /// </summary>
    public double UsageFactor_hog { get; set; }
    public double UsageFactor_sag { get; set; }

    // Shear capacity
    public double Qu { get; set; }
    public double UsageFactor_shear { get; set; }
}
