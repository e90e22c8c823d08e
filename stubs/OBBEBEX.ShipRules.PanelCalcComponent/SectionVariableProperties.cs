// Stand-in for OBBEBEX.ShipRules.PanelCalcComponent (the maker's panel calculation rule library, which no
// part holds): the section properties of a stiffener with its attached plate, in mm, mm2 (cm2 for web
// areas), mm3 and mm4.
namespace OBBEBEX.ShipRules.PanelCalcComponent
{
    public class SectionVariableProperties
    {
        public double WebHeightNet { get; set; }
        public double WebThicknessNet { get; set; }
        public double FlangeBreadthNet { get; set; }
        public double FlangeThicknessNet { get; set; }
        public double PlateNettoThickness { get; set; }
        public double PlateEffectiveWidth { get; set; }
        public double NetArea { get; set; }
        public double NetAreaWithPlate { get; set; }
        public double NetWebArea { get; set; }
        public double NetNeutralAxisPlateEffectiveWidth { get; set; }
        public double NetMomentOfInertiaNAParallelToPlateEffectiveWidth { get; set; }
        public double NetSectionModulusTopOfStiffenerPlateEffectiveWidth { get; set; }
        public double NetSectionModulusBottomOfStiffenerPlateEffectiveWidth { get; set; }
    }
}
