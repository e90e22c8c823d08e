using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;

using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core.Interface;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Shared helpers of the shaft alignment model: names, display texts, list values of the
    /// property grid and the bearing slope and offset rules.
    /// </summary>
    public static class SaUtilities
    {
        /// <summary>
        /// What a condition-dependent summary cell shows: nothing set, or values set in some condition.
        /// </summary>
        public static readonly string[] ConditionDependentState = { "None", "Defined" };

        /// <summary>
        /// The point counts a thrust flange diagram can have.
        /// </summary>
        public static readonly string[] NumberOfPoints = { "4", "5" };

        private static readonly Regex GuidPattern = new Regex(@"[\{\(_\-\s]*[0-9a-fA-F]{8}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{12}[\}\)]?");

        /// <summary>
        /// A script name must be non-empty, have no blanks, not start with a digit and not be taken
        /// by another object of the current model; keeping the current name is always allowed.
        /// </summary>
        public static bool IsValidName(string name, string currentName)
        {
            if (name == currentName)
                return true;
            if (string.IsNullOrEmpty(name) || name.Any(char.IsWhiteSpace) || char.IsDigit(name[0]))
                return false;
            var model = DataModel.Current;
            if (model == null)
                return true;
            var names = model.Elements.Cast<IScriptableObject>().Concat(model.Bearings)
                .Select(o => o.ScriptableName).ToList();
            names.Add(model.ScriptableName);
            if (model.Propeller != null)
                names.Add(model.Propeller.ScriptableName);
            return !names.Contains(name);
        }

        /// <summary>
        /// A description as written by the solver, without the element id it may carry.
        /// </summary>
        public static string RemoveGuidString(string description)
        {
            return description == null ? null : GuidPattern.Replace(description, string.Empty).Trim();
        }

        /// <summary>
        /// The text cut to fit a column of the given width with one blank after it.
        /// </summary>
        public static string FormattedString(string text, int width)
        {
            if (text == null)
                return string.Empty;
            return text.Length < width ? text : text.Substring(0, Math.Max(0, width - 1));
        }

        public static bool IsValueEqual(double a, double b, double tolerance)
        {
            return Math.Abs(a - b) <= tolerance;
        }

        public static double MaxInArray(IEnumerable<double> values)
        {
            return values.Max();
        }

        public static double MinInArray(IEnumerable<double> values)
        {
            return values.Min();
        }

        /// <summary>
        /// A property value as the property grid shows it: in the display unit its
        /// SaDisplayFormat names, else as text.
        /// </summary>
        public static string GetDisplayText(Type componentType, string propertyName, object value)
        {
            if (value == null)
                return string.Empty;
            var property = componentType.GetProperty(propertyName);
            var attribute = property == null ? null
                : property.GetCustomAttributes(typeof(SaDisplayFormatAttribute), true).OfType<SaDisplayFormatAttribute>().FirstOrDefault();
            return attribute != null ? attribute.GetDisplayString(value) : value.ToString();
        }

        /// <summary>
        /// A lubrication value of a single bearing is editable when the bearing takes part in the
        /// lubrication analysis and is not a later member of a group (the first member holds the
        /// group's values).
        /// </summary>
        public static bool CheckSingleBearingTypeConverter(ITypeDescriptorContext context)
        {
            return context != null && IsLubricationValueEditable(context.Instance as Bearing);
        }

        /// <summary>
        /// The same rule for a selection: every selected object must be such a bearing.
        /// </summary>
        public static bool CheckBearingGroupTypeConverter(ITypeDescriptorContext context)
        {
            if (context == null)
                return false;
            if (context.Instance is Array items)
                return items.Length > 0 && items.Cast<object>().All(o => IsLubricationValueEditable(o as Bearing));
            return IsLubricationValueEditable(context.Instance as Bearing);
        }

        private static bool IsLubricationValueEditable(Bearing bearing)
        {
            if (bearing == null || !bearing.LubricationAnalysis)
                return false;
            var group = bearing.DataModel == null ? null : bearing.DataModel.FindBearingGroup(bearing);
            return group == null || group.Bearings.Count == 0 || group.Bearings[0] == bearing;
        }

        /// <summary>
        /// The bearing of a group where the slope changes, or null.
        /// </summary>
        public static Bearing SlopeChangeBearing(IList<Bearing> bearings)
        {
            return bearings.FirstOrDefault(b => b.SlopeChange);
        }

        /// <summary>
        /// The position of the slope change bearing in the list, or -1.
        /// </summary>
        public static int SlopeChangeBearingIndex(IList<Bearing> bearings)
        {
            for (int i = 0; i < bearings.Count; i++)
            {
                if (bearings[i].SlopeChange)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Slope in mm/m of the line through two bearings in a condition: vertical offset with its
        /// condition correction, thermal rise and hull deflection, less half the clearance unless
        /// offsets refer to the shaft centre, less the bearing's compression under its reaction
        /// (reactions in N; zero reactions give the undeformed slope).
        /// </summary>
        public static double GetBearingSlope(Bearing aftBearing, Bearing fwdBearing, double aftReaction, double fwdReaction,
            OperatingCondition oc, bool offsetRefToShaftCenter)
        {
            double distance = fwdBearing.Position.Amount - aftBearing.Position.Amount;
            if (distance <= 0 || ReferenceEquals(aftBearing, fwdBearing))
                return 0;
            double aft = BearingLevel(aftBearing, aftReaction, oc, offsetRefToShaftCenter);
            double fwd = BearingLevel(fwdBearing, fwdReaction, oc, offsetRefToShaftCenter);
            return (fwd - aft) / distance * 1000;
        }

        private static double BearingLevel(Bearing bearing, double reaction, OperatingCondition oc, bool offsetRefToShaftCenter)
        {
            double level = bearing.OffsetVertical.Amount;
            if (!offsetRefToShaftCenter)
                level -= 0.5 * bearing.Clearance.Amount;
            if (oc != null && bearing.HasConditionalInput(oc))
            {
                var input = (ConditionDependentPropertiesBearing)bearing.GetConditionalInput(oc);
                level += input.VerticalOffsetCorrection.Amount + input.ThermalExpansionVertical.Amount + input.HullDeflection.Amount;
            }
            double stiffness = bearing.StiffnessStructuralVertical.Amount;
            if (stiffness > 0)
                level -= reaction / stiffness;
            return level;
        }

        /// <summary>
        /// Moves the vertical offsets to another reference (toBearingCenter: from the shaft centre
        /// to the bearing bottom, adding half the clearance; else back, subtracting it) and then by
        /// adjust.
        /// </summary>
        public static void TransformBearingVerticalOffsets(IList<Bearing> bearings, Length adjust, bool toBearingCenter)
        {
            foreach (var bearing in bearings)
            {
                double halfClearance = 0.5 * bearing.Clearance.Amount;
                double offset = bearing.OffsetVertical.Amount + (toBearingCenter ? halfClearance : -halfClearance);
                bearing.OffsetVertical = new Length(offset + (adjust == null ? 0.0 : adjust.Amount));
            }
        }

        /// <summary>
        /// A buoyancy given as text (name, with or without blanks, or number); unknown text is in air.
        /// </summary>
        public static MaterialProperties.BuoyancyEnum ParseBuoyancy(string text)
        {
            var value = (text ?? string.Empty).Replace(" ", string.Empty).Trim();
            if (int.TryParse(value, out int number) && Enum.IsDefined(typeof(MaterialProperties.BuoyancyEnum), number))
                return (MaterialProperties.BuoyancyEnum)number;
            foreach (MaterialProperties.BuoyancyEnum b in Enum.GetValues(typeof(MaterialProperties.BuoyancyEnum)))
            {
                if (string.Equals(b.ToString(), value, StringComparison.OrdinalIgnoreCase))
                    return b;
            }
            return MaterialProperties.BuoyancyEnum.InAir;
        }
    }
}
