/*
 * Holds the actual section properties of one stiffener and the stresses and geometry that go with
 * them, as plain settable values with no logic or validation. Callers fill it in and read it back
 * through the IStiffenerActualPropertiesEntry interface. Some quantities come in net, tres and
 * gross forms.
 */
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Commons.Plugin.Interfaces.RuleLibrary;

// ReSharper disable once CheckNamespace
namespace GALDALOR.Nauticus.RuleInprocService.Model
{
    public class StiffenerActualPropertiesEntry : IStiffenerActualPropertiesEntry
    {
        public double h { get; set; }
        public double tw { get; set; }
        public double bf { get; set; }
        public double tf { get; set; }

        /// <summary>
        /// All three section property sets share one type, one for each of the net, tres and gross
        /// forms. Any of them may be left null.
        /// </summary>
        public SectionVariableProperties SectionPropertiesNet { get; set; }
        public SectionVariableProperties SectionPropertiesTres { get; set; }
        public SectionVariableProperties SectionPropertiesGross { get; set; }

        public double NetSectionModulusOfStiffenerPerpendicularToAttachedPlate { get; set; }
        public double TresSectionModulusOfStiffenerPerpendicularToAttachedPlate { get; set; }
        public double GrossSectionModulusOfStiffenerPerpendicularToAttachedPlate { get; set; }

        /// <summary>
        /// These are plain doubles with no relation enforced between them; for example, nothing
        /// keeps Z_net at or below Z_gr.
        /// </summary>
        public double Z_net { get; set; }
        public double Z_tres { get; set; }
        public double Z_gr { get; set; }
        public double Z_pl_net { get; set; }
        public double Z_pl_gr { get; set; }

        public double A_net { get; set; }
        public double A_gr { get; set; }

        public double NetMomentOfInertiaNAParallelToPlateEffectiveWidth { get; set; }
        public double NetMomentOfInertiaOfStiffenerPerpendicularToAttachedPlate { get; set; }
        public double I_act_buc_net { get; set; }

        public double C_x1 { get; set; }
        public double C_x2 { get; set; }

        public double sigma_x { get; set; }
        public double sigma_y { get; set; }
        public double tau { get; set; }
        public double E { get; set; }
        public double p_tot { get; set; }

        public double Z_buc_est { get; set; }
        public double buc_eta_act { get; set; }

        public double Span { get; set; }
        public double Spacing { get; set; }
        public double PlateEffectiveBreadth { get; set; }

        /// <summary>
        /// The names state millimetres. Nothing here converts or checks units, so the caller must
        /// supply values in that unit.
        /// </summary>
        public double PlateTNetInMM { get; set; }
        public double PlateTCorrInMM { get; set; }

        /// <summary>
        /// The name states degrees. The value is stored as given, with no range check.
        /// </summary>
        public double AnglePlateWebInDegrees { get; set; }

        /// <summary>
        /// This property is typed as object, so any value can be stored. Readers must cast it to
        /// the type they expect.
        /// </summary>
        public object PrStiffener {get;set;}
    }
}
