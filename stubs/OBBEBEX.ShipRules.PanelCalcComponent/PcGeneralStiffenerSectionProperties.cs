// Stand-in for OBBEBEX.ShipRules.PanelCalcComponent (the maker's panel calculation rule library, which no
// part holds): the section properties of a stiffener with its attached plate, worked out from the profile
// library's profile (gross, net of the corrosion additions, or net of 0.5 mm only) and the plate strip
// added to it. Lengths in mm, areas in cm2, inertia in cm4, section moduli in cm3.
using System;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;

namespace OBBEBEX.ShipRules.PanelCalcComponent
{
    public class PcGeneralStiffenerSectionProperties
    {
        private double _corrosionAdditionWeb;
        private double _corrosionAdditionFlange;
        private double _corrosionAdditionPlate;
        private SectionVariableProperties _net;
        private SectionVariableProperties _gross;
        private SectionVariableProperties _tres;

        public MStiffenerProperties StiffenerProperties { get; } = new MStiffenerProperties();

        /// <summary>The library profile the caller keeps for its weight and reports.</summary>
        public StiffenerProfile Prof { get; set; }

        public double WebSlopeAngleInDegrees { get; private set; } = 90;

        public double h => StiffenerProperties.h;
        public double bf => StiffenerProperties.bf;
        public double tw => StiffenerProperties.tw;
        public double tf => StiffenerProperties.tf;

        public double CorrosionAdditionWeb { get => _corrosionAdditionWeb; set { _corrosionAdditionWeb = value; ResetCache(); } }
        public double CorrosionAdditionFlange { get => _corrosionAdditionFlange; set { _corrosionAdditionFlange = value; ResetCache(); } }
        public double CorrosionAdditionPlate { get => _corrosionAdditionPlate; set { _corrosionAdditionPlate = value; ResetCache(); } }

        /// <summary>Web thickness taken off to allow for the lateral deformation of the panel.</summary>
        public double LateralDeformationAdditionWeb { get; set; }

        public SectionVariableProperties NetStiffenerProperties => _net ?? (_net = GetStiffenerProperties(true, false));
        private SectionVariableProperties GrossStiffenerProperties => _gross ?? (_gross = GetStiffenerProperties(false, false));
        private SectionVariableProperties TresStiffenerProperties => _tres ?? (_tres = GetStiffenerProperties(true, true));

        public void SetMStiffenerProperties(int idNo, string russianCode, int stType, double height, double flangeBreadth,
            double webThickness, double flangeThickness, double webSlopeAngleInDegrees)
        {
            StiffenerProperties.IdNo = idNo;
            WebSlopeAngleInDegrees = webSlopeAngleInDegrees;
            ChangeMStiffenerProperties(russianCode, stType, height, flangeBreadth, webThickness, flangeThickness);
        }

        public void ChangeMStiffenerProperties(string russianCode, int stType, double height, double flangeBreadth,
            double webThickness, double flangeThickness)
        {
            StiffenerProperties.RussianCode = russianCode;
            StiffenerProperties.StType = stType;
            StiffenerProperties.h = height;
            StiffenerProperties.bf = flangeBreadth;
            StiffenerProperties.tw = webThickness;
            StiffenerProperties.tf = flangeThickness;
            ResetCache();
        }

        private void ResetCache()
        {
            _net = null;
            _gross = null;
            _tres = null;
        }

        /// <summary>The library profile of the dimensions set, at the web slope angle or at 90 degrees.</summary>
        public StiffenerProfile GetStiffenerProfile(bool forcePerpendicular)
        {
            var id = new IdentificationData(ProfileTypeEnums.GetProfileTypeEnumFromIntegerValue(StiffenerProperties.StType, ProfileType.AllProfiles),
                StiffenerProperties.RussianCode, StiffenerProperties.h, StiffenerProperties.bf, StiffenerProperties.tw, StiffenerProperties.tf);
            var profile = Library.GetProfile(id);
            if (profile != null)
                profile.WebSlopeAngleInDegrees = forcePerpendicular ? 90 : Math.Abs(WebSlopeAngleInDegrees);
            return profile;
        }

        /// <summary>The profile alone (no plate), perpendicular; net of the corrosion additions or of 0.5 mm (tres).</summary>
        private SectionVariableProperties GetStiffenerProperties(bool subtractCorrosion, bool useOnlytres)
        {
            var libProf = GetStiffenerProfile(true);
            if (subtractCorrosion)
            {
                libProf.CorrosionAdditionFlangeInMilliMeter = useOnlytres ? 0.5 : CorrosionAdditionFlange;
                libProf.CorrosionAdditionWebInMilliMeter = useOnlytres ? 0.5 : CorrosionAdditionWeb;
            }
            else
            {
                libProf.CorrosionAdditionFlangeInMilliMeter = 0;
                libProf.CorrosionAdditionWebInMilliMeter = 0;
                libProf.CorrosionAdditionPlateInMilliMeter = 0;
            }
            libProf.UseSimplifiedSectionModulusCalculation = true;

            var section = libProf.ResultsFromCalculation;
            bool bulb = libProf.Category == ProfileCategory.BulbsCategory;
            double flangeWidth = bulb ? section.EquivFlangeWidthInMillimeter : libProf.NetFlangeWidthInMilliMeter;
            double flangeThickness = bulb ? section.EquivFlangeThickInMillimeter : libProf.NetFlangeThicknessInMilliMeter;
            double webHeight = bulb ? libProf.NetWebHeightInMilliMeter - flangeThickness : libProf.NetWebHeightInMilliMeter;
            double area = section.CrossSectionAreaInSquareMeter * 10000;
            return new SectionVariableProperties
            {
                WebHeightNet = libProf.NetWebHeightInMilliMeter,
                WebThicknessNet = libProf.NetWebThicknessInMilliMeter,
                FlangeBreadthNet = flangeWidth,
                FlangeThicknessNet = flangeThickness,
                NetArea = area,
                NetAreaWithPlate = area,
                NetWebArea = webHeight * libProf.NetWebThicknessInMilliMeter / 100,
                NetNeutralAxisPlateEffectiveWidth = section.GravityCentreZInMillimeter + (subtractCorrosion ? CorrosionAdditionPlate / 2 : 0),
                NetMomentOfInertiaNAParallelToPlateEffectiveWidth = section.IyyInMeter4 * 100000000,
                NetSectionModulusTopOfStiffenerPlateEffectiveWidth = section.WyTopInMeter3 * 1000000,
                NetSectionModulusBottomOfStiffenerPlateEffectiveWidth = section.WyBotInMeter3 * 1000000
            };
        }

        public SectionVariableProperties GetGrossPropertiesWithPlate(double newPlateThickness, double newEffectiveWidth, double angleBetweenWebAndPlate) =>
            GetPropertiesWithPlate(GrossStiffenerProperties, newPlateThickness, newEffectiveWidth, angleBetweenWebAndPlate, false);

        public SectionVariableProperties GetNetPropertiesWithPlate(double newPlateThickness, double newEffectiveWidth, double angleBetweenWebAndPlate,
            bool useOnlytres = false) =>
            GetPropertiesWithPlate(useOnlytres ? TresStiffenerProperties : NetStiffenerProperties, newPlateThickness, newEffectiveWidth,
                angleBetweenWebAndPlate, true);

        /// <summary>
        /// The profile with the plate strip (width x thickness) below it: the web less its lateral deformation addition, the
        /// moduli at the profile top and at the plate's lower face; a web sloped outside 74..106 degrees reduces
        /// inertia, moduli and neutral axis by the sine of its angle.
        /// </summary>
        private SectionVariableProperties GetPropertiesWithPlate(SectionVariableProperties pr, double plateThickness, double effectiveWidth,
            double angleBetweenWebAndPlate, bool subtractCorrosion)
        {
            double area = pr.NetAreaWithPlate;
            double zna = pr.NetNeutralAxisPlateEffectiveWidth;
            double inertia = pr.NetMomentOfInertiaNAParallelToPlateEffectiveWidth;
            double webThickness = pr.WebThicknessNet;
            double webArea = pr.NetWebArea;
            double lateral = LateralDeformationAdditionWeb;
            if (lateral > 0)
            {
                AddPlate(lateral, pr.WebHeightNet, pr.WebHeightNet / 2, ref area, ref zna, ref inertia, true);
                webThickness -= lateral;
                webArea -= lateral * pr.WebHeightNet / 100;
            }
            AddPlate(effectiveWidth, plateThickness, -0.5 * plateThickness, ref area, ref zna, ref inertia);

            double height = StiffenerProperties.h + (subtractCorrosion ? CorrosionAdditionPlate / 2 - CorrosionAdditionFlange / 2 : 0);
            double top = inertia / (Math.Abs(height - zna) / 10);
            double bottom = inertia / (Math.Abs(zna + plateThickness) / 10);
            double sine = SlopeReduction(angleBetweenWebAndPlate);
            return new SectionVariableProperties
            {
                WebHeightNet = pr.WebHeightNet,
                WebThicknessNet = webThickness,
                FlangeBreadthNet = pr.FlangeBreadthNet,
                FlangeThicknessNet = pr.FlangeThicknessNet,
                PlateNettoThickness = plateThickness,
                PlateEffectiveWidth = effectiveWidth,
                NetArea = area - plateThickness * effectiveWidth / 100,
                NetAreaWithPlate = area,
                NetWebArea = webArea,
                NetMomentOfInertiaNAParallelToPlateEffectiveWidth = inertia * sine,
                NetNeutralAxisPlateEffectiveWidth = zna * sine,
                NetSectionModulusTopOfStiffenerPlateEffectiveWidth = top * sine,
                NetSectionModulusBottomOfStiffenerPlateEffectiveWidth = bottom * sine
            };
        }

        /// <summary>
        /// The section moduli (top, bottom) with the flange breadth changed to newFlangeBreadthGross less the web corrosion
        /// addition, with the given net plate attached.
        /// </summary>
        public SectionVariableProperties GetNetPropertiesForNewFlange(double newFlangeBreadthGross, double plateNetThickness,
            double plateEffectiveWidth, bool useOnlytres = false)
        {
            var pr = useOnlytres ? TresStiffenerProperties : NetStiffenerProperties;
            double newFlangeBreadth = newFlangeBreadthGross - CorrosionAdditionWeb;
            double zna = pr.NetNeutralAxisPlateEffectiveWidth;
            double area = pr.NetArea;
            double inertia = pr.NetMomentOfInertiaNAParallelToPlateEffectiveWidth;

            double flangeTop = pr.WebHeightNet + pr.FlangeThicknessNet;
            double flangeCentre = pr.WebHeightNet + pr.FlangeThicknessNet * 0.5;
            if (PcUtils.GetStiffenerType(StiffenerProperties.StType) == StiffenerTypeEnum.FlatBar)
            {
                // a flat bar's new flange sits on top of the bar
                flangeCentre -= 12;
                flangeTop += 12;
            }
            AddPlate(Math.Abs(newFlangeBreadth - pr.FlangeBreadthNet), pr.FlangeThicknessNet, flangeCentre, ref area, ref zna, ref inertia,
                newFlangeBreadth < pr.FlangeBreadthNet);
            if (plateNetThickness * plateEffectiveWidth > 0)
                AddPlate(plateEffectiveWidth, plateNetThickness, -0.5 * plateNetThickness, ref area, ref zna, ref inertia);

            double sine = SlopeReduction(WebSlopeAngleInDegrees);
            return new SectionVariableProperties
            {
                NetSectionModulusTopOfStiffenerPlateEffectiveWidth = inertia / (Math.Abs(flangeTop - zna) / 10) * sine,
                NetSectionModulusBottomOfStiffenerPlateEffectiveWidth = inertia / (Math.Abs(zna + plateNetThickness) / 10) * sine
            };
        }

        /// <summary>1 for a web near perpendicular (74..106 degrees, or lying flat), else the sine of its angle.</summary>
        private static double SlopeReduction(double angleInDegrees)
        {
            double slope = Math.Abs(angleInDegrees);
            return slope > 0.9 && slope < 179.1 && (slope < 74.1 || slope > 105.9) ? Math.Sin(slope * Math.PI / 180) : 1;
        }

        /// <summary>
        /// Adds (or takes away) a strip b x t [mm] centred at height zDist: area in cm2, the neutral axis moved to the
        /// new centre of area, the inertia by the parallel-axis terms (taken about the old axis when removing).
        /// </summary>
        private static void AddPlate(double b, double t, double zDist, ref double area, ref double zna, ref double inertia, bool subtract = false)
        {
            double sign = subtract ? -1 : 1;
            double strip = b * t / 100;
            double oldArea = area;
            double oldZna = zna;
            area = oldArea + strip * sign;
            zna = (oldArea * oldZna + strip * zDist * sign) / area;
            double shift = (zna - oldZna) * (zna - oldZna);
            inertia += 0.01 * sign * (subtract
                ? area * shift + strip * t * t / 12 + strip * (oldZna - zDist) * (oldZna - zDist)
                : oldArea * shift + strip * t * t / 12 + strip * (zna - zDist) * (zna - zDist));
        }
    }
}
