/*
 * Carries one entry as a mutable object implementing IBowImpactEntry: a validity flag, eleven
 * double values and a loading condition name, with no logic of its own.
 */
using GALDALOR.Commons.Plugin.Interfaces.RuleLibrary;

namespace GALDALOR.Nauticus.RuleInprocService.Model
{
    public class BowImpactEntry : IBowImpactEntry
    {
        /// <summary>
        /// Defaults to false when the object is created, so callers must set it explicitly.
        /// </summary>
        public bool IsValidEntry { get; set; }

        public double X { get; set; }

        public double Z { get; set; }

        public double DeckCornerY { get; set; }

        public double DeckCornerZ { get; set; }

        public double B_Waterline { get; set; }

        public double impactAngle { get; set; }

        public double waterlineAngle { get; set; }

        public double Pbi { get; set; }

        public double C_f { get; set; }

        public double C { get; set; }

        public double h_0 { get; set; }

        public string LoadingConditionName { get; set; }
    }
}
