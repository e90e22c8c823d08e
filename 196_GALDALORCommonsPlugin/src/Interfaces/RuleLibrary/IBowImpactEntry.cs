/*
 * Declares one bow impact entry: a validity flag, X and Z, deck corner Z and Y, two angles and
 * B_Waterline. It also has the values Pbi, C_f, C and h_0 and a loading condition name. Every
 * member is settable, so one entry carries both what IRuleLibrary reads and what it may set.
 */
namespace GALDALOR.Commons.Plugin.Interfaces.RuleLibrary
{
    public interface IBowImpactEntry
    {
        bool IsValidEntry { get; set; }
        double X { get; set; }
        double Z { get; set; }
        double DeckCornerZ { get; set; }
        double DeckCornerY { get; set; }
        double waterlineAngle { get; set; }
        double impactAngle { get; set; }
        double B_Waterline { get; set; }
        double Pbi { get; set; }
        double C_f { get; set; }
        double C { get; set; }
        double h_0 { get; set; }
        string LoadingConditionName { get; set; }
    }
}
