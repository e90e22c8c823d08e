using System.Globalization;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.RuleLibrary;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.CsisModel;
using ShipData = GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData;

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    /// <summary>
    /// The bow impact scan: a grid of ten X positions from X01 to XBow and ten Z levels from Tbal up to the deck
    /// (all in metres), each point with the waterline and impact angles of the hull there and its bow impact pressure.
    /// </summary>
    public class AnglesScanningViewModel
    {
        private const int Positions = 10;

        /// <summary>
        /// A half-breadth outboard of any hull, so that the deck corner found nearest to it is the outer one.
        /// </summary>
        private const double Outboard = 50.0;

        private readonly double[] xPositions = new double[Positions];

        /// <summary>
        /// One Z level of the scan: its points, one for each X position.
        /// </summary>
        public class AngleScanningEntry
        {
            public double Z { get; set; }

            public List<IBowImpactEntry> BiPoints { get; } = new List<IBowImpactEntry>();
        }

        public AnglesScanningViewModel(double x01, double xBow, double tBal, double zDeck)
        {
            var points = new List<IBowImpactEntry>();
            for (int i = 0; i < Positions; i++)
                xPositions[i] = x01 + (xBow - x01) * i / (Positions - 1);
            for (int j = Positions - 1; j >= 0; j--)
            {
                var entry = new AngleScanningEntry { Z = tBal + (zDeck - tBal) * j / (Positions - 1) };
                foreach (var x in xPositions)
                {
                    var point = RuleLibrary.NewBowImpactEntry();
                    point.X = x;
                    point.Z = entry.Z;
                    entry.BiPoints.Add(point);
                }
                points.AddRange(entry.BiPoints);
                ScanningEntries.Add(entry);
            }
            Calculate(points, zDeck, IsOBBEBEXRules);
        }

        public List<AngleScanningEntry> ScanningEntries { get; } = new List<AngleScanningEntry>();

        public string XPos1 => XPos(0);
        public string XPos2 => XPos(1);
        public string XPos3 => XPos(2);
        public string XPos4 => XPos(3);
        public string XPos5 => XPos(4);
        public string XPos6 => XPos(5);
        public string XPos7 => XPos(6);
        public string XPos8 => XPos(7);
        public string XPos9 => XPos(8);
        public string XPos10 => XPos(9);

        private string XPos(int index) => "X=" + ((long)(xPositions[index] * 1000)).ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Puts the point on the clipboard as the Rule Calculator pastes it from the angle tool.
        /// </summary>
        public void CopyBowImpactEntryToRuleCalculator(IBowImpactEntry entry)
        {
            var frameTable = PluginWorkspace.CurrentInstance()?.Children.OfType<GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
            var x = frameTable?.GetFrameNoAtPos(entry.X * 1000) ?? (entry.X * 1000).ToString("0", CultureInfo.InvariantCulture);
            var y = Geometry.GetYFromXZ(entry.X, entry.Z, entry.DeckCornerY) * 1000;
            System.Windows.Clipboard.SetText(RuleCalculatorText(x, y, entry.Z * 1000, entry.waterlineAngle, entry.impactAngle, entry.Pbi));
        }

        /// <summary>
        /// The six values the Rule Calculator's paste from the angle tool takes, in its list separator: X (frame), Y and
        /// Z in mm, the waterline and impact angles in degrees and the pressure.
        /// </summary>
        internal static string RuleCalculatorText(string x, double y, double z, double waterlineAngle, double impactAngle, double pressure)
        {
            var culture = CultureInfo.InvariantCulture;
            return string.Join(culture.TextInfo.ListSeparator, x, y.ToString("0", culture), z.ToString("0", culture),
                waterlineAngle.ToString("0.0", culture), impactAngle.ToString("0.0", culture), pressure.ToString("0.0", culture));
        }

        /// <summary>
        /// Whether the ship's rules are the OBBEBEX rules, whose impact angle is 90 minus the flare angle and whose
        /// pressures come from the governing loading condition.
        /// </summary>
        internal static bool IsOBBEBEXRules =>
            PluginWorkspace.CurrentInstance()?.Children.OfType<ShipData>().FirstOrDefault()?.CsisShipData?.RuleCategoryEnum == RuleCategories.GALRETO;

        internal static IRuleLibrary RuleLibrary =>
            (ServiceContainer.Current.Resolve<IRunAnalysesCommandProvider>() as IRuleCalculationsInprocService)?.RuleLibrary
            ?? throw new InvalidOperationException("Bow impact pressures need the rule calculations service.");

        private static IBowImpactGeometry Geometry => ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>().GetBowImpactGeometry();

        /// <summary>
        /// Fills each point (X and Z in metres) with the deck corner at its X, the waterline and impact angles of the
        /// hull at its height (the impact angle as the rules take it) and, through the rule library, its bow impact pressure. A point off the hull is not valid.
        /// Returns the hull's half-breadths at the points.
        /// </summary>
        internal static double[] Calculate(List<IBowImpactEntry> points, double zDeck, bool isOBBEBEX)
        {
            var geometry = Geometry;
            var y = new double[points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                var point = points[i];
                point.DeckCornerZ = zDeck;
                point.DeckCornerY = geometry.GetYFromXZ(point.X, zDeck, Outboard);
                y[i] = geometry.GetYFromXZ(point.X, point.Z, point.DeckCornerY);
                geometry.GetBowImpactAngles(point.X, y[i], point.Z, out var flareAngle, out var waterlineAngle, out var normal);
                point.IsValidEntry = normal != OBBEBEX.One.Geometry.Vector3D.Null;
                point.waterlineAngle = waterlineAngle;
                point.impactAngle = isOBBEBEX ? 90.0 - flareAngle : flareAngle;
            }

            RuleLibrary.CalculateBowImpactPressures(points, out var errorMessage);
            if (!string.IsNullOrEmpty(errorMessage))
                LogService.ErrorMessage("Bow impact", errorMessage, true);
            return y;
        }
    }
}
