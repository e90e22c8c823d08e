using System.Globalization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces.RuleLibrary;

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    /// <summary>
    /// One row of the angles and pressures window: a point given by its frame (X) and height in mm (Z), with the hull's
    /// half-breadth there (Y, mm), its waterline, flare and impact angles (degrees), its bow impact pressure and, for
    /// the OBBEBEX rules, the loading condition that gives it.
    /// </summary>
    public class AnglePressureEntry : Observable
    {
        private string xVal;
        private string zVal;

        public string XVal
        {
            get => xVal;
            set { xVal = value; RaisePropertyChanged(); }
        }

        public string ZVal
        {
            get => zVal;
            set { zVal = value; RaisePropertyChanged(); }
        }

        public string YVal { get; private set; }

        public string WaterlineAngle { get; private set; }

        public string FlareAngle { get; private set; }

        public string ImpactAngle { get; private set; }

        public string P { get; private set; }

        public string LCName { get; private set; }

        /// <summary>
        /// The values the Rule Calculator pastes from the angle tool (X, Y, Z, waterline angle, impact angle, pressure).
        /// </summary>
        public string RuleCalculatorText { get; private set; }

        /// <summary>
        /// Works out the row from its X and Z: nothing while one of them is empty or not a frame or a number; the
        /// results are cleared for a point off the hull.
        /// </summary>
        public void Calculate(GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable frameTable, double zDeckInMm, bool isOBBEBEX)
        {
            if (string.IsNullOrEmpty(XVal) || !frameTable.GetPosOfFrameNo(XVal, out var x, out _) ||
                !double.TryParse(ZVal, NumberStyles.Float, CultureInfo.InvariantCulture, out var z))
                return;

            var point = AnglesScanningViewModel.RuleLibrary.NewBowImpactEntry();
            point.X = x / 1000;
            point.Z = z / 1000;
            var y = AnglesScanningViewModel.Calculate(new List<IBowImpactEntry> { point }, zDeckInMm / 1000, isOBBEBEX)[0] * 1000;
            var culture = CultureInfo.InvariantCulture;
            bool valid = point.IsValidEntry;
            YVal = valid ? y.ToString("0", culture) : null;
            WaterlineAngle = valid ? point.waterlineAngle.ToString("0.0", culture) : null;
            FlareAngle = valid && isOBBEBEX ? (90.0 - point.impactAngle).ToString("0.0", culture) : null;
            ImpactAngle = valid ? point.impactAngle.ToString("0.0", culture) : null;
            P = valid ? point.Pbi.ToString("0.0", culture) : null;
            LCName = valid ? point.LoadingConditionName : null;
            RuleCalculatorText = valid ? AnglesScanningViewModel.RuleCalculatorText(XVal, y, z, point.waterlineAngle, point.impactAngle, point.Pbi) : null;
            foreach (var name in new[] { nameof(YVal), nameof(WaterlineAngle), nameof(FlareAngle), nameof(ImpactAngle), nameof(P), nameof(LCName) })
                RaisePropertyChanged(name);
        }
    }
}
