using System;
using System.Collections.Generic;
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
            /// <summary>
        /// True when the result types hold open shaft results.
        /// </summary>
        public static bool HasOpenShaftResults(this List<string> resultTypes)
        {
            return resultTypes != null && resultTypes.Any(IsOpenShaftResults);
        }

        public static double MaxInList(this List<double> values)
        {
            return values == null || values.Count == 0 ? 0.0 : values.Max();
        }

        /// <summary>
        /// The last index from start on whose x lies closer than distance to the x before it, so
        /// the labels from start to it are drawn as one.
        /// </summary>
        public static int GetMergedEndIndex(this List<double> xValues, IList<Bearing> bearings, int start, double distance)
        {
            int end = start;
            while (end + 1 < xValues.Count && Math.Abs(xValues[end + 1] - xValues[end]) < distance)
                end++;
            return end;
        }

        public static bool IsShaft(DataModel model, Guid oid, out Shaft shaft)
        {
            shaft = model.FindShaft(oid);
            return shaft != null;
        }

        public static bool IsBearing(DataModel model, Guid oid, out Bearing bearing)
        {
            bearing = model.FindBearing(oid);
            return bearing != null;
        }

        /// <summary>
        /// Names the elements by kind and number in shaft order ("Shaft 1", "Flange 1", ...).
        /// </summary>
        public static void RenameShaftElements(DataModel model)
        {
            var counts = new Dictionary<string, int>();
            foreach (var element in model.ElementsByPosition)
            {
                counts.TryGetValue(element.Type, out int n);
                counts[element.Type] = ++n;
                element.Description = element.Type + " " + n;
            }
            model.FireGeometryChange();
        }

        /// <summary>
        /// Names the bearings "Bearing 1", "Bearing 2", ... in shaft order.
        /// </summary>
        public static void RenameBearings(DataModel model)
        {
            int n = 0;
            foreach (var bearing in model.Bearings.OrderBy(b => b.Position.Amount))
                bearing.Description = "Bearing " + ++n;
            model.FireGeometryChange();
        }

        /// <summary>
        /// Draws the model in the graphic control: the elements end to end (shrink fits over the
        /// line, jacks and temporary supports at their shafts' forward ends, external loads when
        /// showLoads), the bearings and bearing groups and the propeller (hidden unless
        /// showPropeller). With reset the drawing starts anew.
        /// </summary>
        public static void BuildModel(GraphicControlBase graphic, DataModel model, bool reset, bool fitInWindow, bool showPropeller, bool showLoads)
        {
            if (graphic == null || model == null)
                return;
            graphic.Pause = true;
            if (reset)
                graphic.Reset();
            var conditions = model.OperatingConditions;
            Shaft previous = null;
            foreach (var e in model.ElementsByPosition)
            {
                bool isOpen = conditions.Any(e.IsOpenInCondition);
                bool withMass = e.MassConcentrated != null && e.MassConcentrated.Amount > 0;
                double length = e.Length.Amount, outer = e.DiameterOuterAft.Amount, inner = e.DiameterInner.Amount;
                if (e is ShrinkFit shrinkFit)
                    graphic.AddShrinkFit(e.Position.Amount, outer, inner, length, shrinkFit.AftLength.Amount, shrinkFit.ForwardLength.Amount,
                        previous == null ? outer : previous.DiameterOuterFwd.Amount, isOpen, e.Oid);
                else if (e is Flange)
                    graphic.AddFlange(length, outer, inner, e.Oid, withMass, isOpen);
                else if (e is Joint)
                    graphic.AddJoint(length, outer, e.Oid);
                else if (e is Spacerring)
                    graphic.AddSpacerring(length, outer, inner, e.Oid);
                else
                    graphic.AddShaft(length, outer, inner, e.DiameterOuterFwd.Amount, e.DiameterInnerFwd.Amount, e.Oid, withMass,
                        e.BuoyancyCorrection == MaterialProperties.BuoyancyEnum.InWater, e.BuoyancyCorrection == MaterialProperties.BuoyancyEnum.InOil, e.ConsiderMagneticForce);

                e.HasJackOrTemporarySupport(out bool hasJack, out bool hasSupport);
                if (hasJack)
                    graphic.AddJack(e.PositionFwd.Amount, e.DiameterOuterFwd.Amount / 2, e.Oid);
                if (hasSupport)
                    graphic.AddSupport(e.PositionFwd.Amount, e.DiameterOuterFwd.Amount / 2, e.Oid);
                if (showLoads)
                {
                    e.HasExternalLoads(out bool vl, out bool hl, out bool vm, out bool hm, out bool dl, out int[] directions);
                    if (vl) graphic.SetVerticalPointLoad(e.Oid, directions[0]);
                    if (hl) graphic.SetHorizontalPointLoad(e.Oid, directions[1]);
                    if (vm) graphic.SetVerticalBendingMoment(e.Oid, directions[2]);
                    if (hm) graphic.SetHorizontalBendingMoment(e.Oid, directions[3]);
                    if (dl) graphic.SetDistributedLoad(e.Oid, directions[4]);
                }
                previous = e;
            }
            foreach (var group in model.BearingGroups)
                graphic.AddBearingGroup(group.Position.Amount, group.Extension.Amount, group.DiameterOuter.Amount, group.DiameterInner.Amount, group.Oid);
            foreach (var b in model.Bearings)
                graphic.AddBearing(b.PositionAft.Amount, b.Extension.Amount, b.DiamOuter, b.DiamInner, b.Oid, b.AftExtension.Amount, 0.01);
            var propeller = model.Propeller;
            if (propeller != null)
                graphic.CreatePropeller(propeller.Position.Amount, propeller.DiameterBlade.Amount, propeller.DiameterHub.Amount,
                    propeller.NumberOfBlades, propeller.SkewType, propeller.Oid, showPropeller);
            graphic.Pause = false;
            if (fitInWindow)
                graphic.FitInWindow();
        }
    }
}
