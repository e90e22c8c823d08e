using System.Linq;
using System.Text;

using GALDALOR.NMCP.Common.Graphics;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Questions about the model that the solver wrapper, the results and the screens share.
    /// </summary>
    public static partial class ModelUtilities
    {
        /// <summary>
        /// True when a flange or shrink fit is open (gap and sag) in the condition.
        /// </summary>
        public static bool HasOpenFlange(DataModel model, OperatingCondition oc)
        {
            return model != null && oc != null && model.Elements.Any(e => e.IsOpenInCondition(oc));
        }

        /// <summary>
        /// The same for the condition with the given index.
        /// </summary>
        public static bool HasOpenFlange(DataModel model, int operatingConditionIndex)
        {
            return model != null && HasOpenFlange(model, model.GetOperatingConditionByIndex(operatingConditionIndex));
        }

        public static bool IsOpenShaftResults(string resultType)
        {
            return resultType != null && resultType.ToLowerInvariant().Contains("open shaft");
        }

        /// <summary>
        /// True for the objects that are elements of the shaft line.
        /// </summary>
        public static bool IsShaftRelatedType(ShaftObjectType type)
        {
            return type == ShaftObjectType.Shaft || type == ShaftObjectType.Flange || type == ShaftObjectType.ShrinkFit
                   || type == ShaftObjectType.Joint || type == ShaftObjectType.Spacerring;
        }

        /// <summary>
        /// True for a bearing whose group uses one separate whirling support (set on the group's
        /// first bearing).
        /// </summary>
        public static bool WithSeparateWhirlingSet(Bearing bearing)
        {
            var group = bearing.DataModel == null ? null : bearing.DataModel.FindBearingGroup(bearing);
            return group != null && group.Bearings.Count > 0 && group.Bearings[0].SeprateWhirlingStiffness;
        }

        /// <summary>
        /// The materials of the elements: one line per element with its density and moduli.
        /// </summary>
        public static string GetMaterialList(DataModel model)
        {
            var sb = new StringBuilder();
            sb.AppendLine("Index".PadRight(6) + "Description".PadRight(16) + "Material".PadRight(16)
                          + "Density".PadLeft(14) + "E-modulus".PadLeft(14) + "G-modulus".PadLeft(14));
            sb.AppendLine("[-]".PadRight(6) + "[-]".PadRight(16) + "[-]".PadRight(16)
                          + UnitSettingMgr.GetUnitHeaderName("Density").Trim().PadLeft(14)
                          + UnitSettingMgr.GetUnitHeaderName("Elastic and shear modulus").Trim().PadLeft(14)
                          + UnitSettingMgr.GetUnitHeaderName("Elastic and shear modulus").Trim().PadLeft(14));
            foreach (var e in model.ElementsByPosition.Where(e => e.MaterialProperties != null))
            {
                var m = e.MaterialProperties;
                sb.AppendLine(e.Index.ToString().PadRight(6) + SaUtilities.FormattedString(e.Description, 16).PadRight(16)
                              + SaUtilities.FormattedString(m.Type, 16).PadRight(16)
                              + UnitSettingMgr.GetDisplayNumber(m.Density, "Density").Trim().PadLeft(14)
                              + UnitSettingMgr.GetDisplayNumber(m.ElasticModulus, "Elastic and shear modulus").Trim().PadLeft(14)
                              + UnitSettingMgr.GetDisplayNumber(m.ShearModulus, "Elastic and shear modulus").Trim().PadLeft(14));
            }
            return sb.ToString();
        }
    }
}
