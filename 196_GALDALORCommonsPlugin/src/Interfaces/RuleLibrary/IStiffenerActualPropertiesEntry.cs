/*
 * Declares one stiffener entry for IRuleLibrary's property calculations: profile dimensions h, tw,
 * bf and tf, plus section properties, moduli, areas and inertias. It also holds buckling values,
 * stresses, pressure and E, and span, spacing and plate effective breadth. Plate thicknesses, the
 * plate-web angle and the PrStiffener object complete it. Every member is settable, so a caller
 * fills inputs and the same entry can take calculated values.
 */
using OBBEBEX.ShipRules.PanelCalcComponent;

namespace GALDALOR.Commons.Plugin.Interfaces.RuleLibrary
{
    public interface IStiffenerActualPropertiesEntry
    {
        double h { get; set; }
        double tw { get; set; }
        double bf { get; set; }
        double tf { get; set; }

        /// <summary>
        /// Net, tres and gross variants repeat through this block: as section properties, as moduli
        /// perpendicular to the attached plate, and as the Z values below.
        /// </summary>
        SectionVariableProperties SectionPropertiesNet { get; set; }
        SectionVariableProperties SectionPropertiesTres { get; set; }
        SectionVariableProperties SectionPropertiesGross { get; set; }
        double NetSectionModulusOfStiffenerPerpendicularToAttachedPlate { get; set; }
        double TresSectionModulusOfStiffenerPerpendicularToAttachedPlate { get; set; }
        double GrossSectionModulusOfStiffenerPerpendicularToAttachedPlate { get; set; }

        double Z_net { get; set; }
        double Z_tres { get; set; }
        double Z_gr { get; set; }
        double Z_pl_net { get; set; }
        double Z_pl_gr { get; set; }
        double A_net { get; set; }
        double A_gr { get; set; }
        double NetMomentOfInertiaNAParallelToPlateEffectiveWidth { get; set; }
        double NetMomentOfInertiaOfStiffenerPerpendicularToAttachedPlate { get; set; }

        double I_act_buc_net { get; set; }

        /// <summary>
        /// The coefficients, stresses, tau, E and p_tot sit in the same entry as the section values
        /// rather than in a separate load object.
        /// </summary>
        double C_x1 { get; set; }
        double C_x2 { get; set; }

        double sigma_x     { get; set; } 
        double sigma_y     { get; set; } 
        double tau         { get; set; }
        double E { get; set; }
        double p_tot { get; set; }

        double Z_buc_est { get; set; }
        double buc_eta_act { get; set; }

        /// <summary>
        /// Span and Spacing carry no unit suffix, unlike the plate thicknesses below.
        /// </summary>
        double Span { get; set; }
        double Spacing { get; set; }

        double PlateEffectiveBreadth { get; set; }

        /// <summary>
        /// Thicknesses are in millimetres as named, and the web angle below is in degrees.
        /// </summary>
        double PlateTNetInMM { get; set; }
        double PlateTCorrInMM { get; set; }

        double AnglePlateWebInDegrees { get; set; }

        object PrStiffener { get; set; }
    }
}
