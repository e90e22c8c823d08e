/*
 * Holds three public numeric fields and a rule category, with no behaviour.
 */
using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.Nauticus.Hull.GlobalULSComponent
{
	public class INSHIPGEN
	{
		public double B;
		public double E;
		public double D;
		public MEnumRuleCategories RuleCategory;
	}
}
