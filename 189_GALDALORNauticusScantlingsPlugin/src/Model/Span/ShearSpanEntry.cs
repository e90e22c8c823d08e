/*
 * Holds the shear-span override for selected stiffeners, stored in each stiffener's
 * UserSpanOverrides as a millimetre value. Setting a value creates that object if needed and then
 * runs CheckUserSpanValues on it.
 */
using System;
using System.Collections.Generic;

using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Model.Span
{
    /// <summary>
    /// Span entry as shear span and calculated span value entiy
    /// </summary>
    public class ShearSpanEntry : SpanEntryBase
    {
        public override string RuleValueDescription { get; } = "Calculated rule value of effective shear span";
        public override string UserValueDescription { get; } = "User override value of effective shear span";

        public ShearSpanEntry(IEnumerable<Stiffener> selectedStiffeners) : base(selectedStiffeners)
        {
        }

        public override string GetUserSpanValue(Stiffener stiffener)
        {
            // With no override object the result is an empty string, not null. A present object
            // without a shear span gives null through GetSpanExpression.
            if (stiffener.UserSpanOverrides == null)
            {
                return string.Empty;
            }

            return GetSpanExpression(stiffener.UserSpanOverrides.HasShearSpan, stiffener.UserSpanOverrides.ShearSpan);
        }

        public override void SetUserSpanValue(Stiffener stiffener, string expression)
        {
            if (stiffener.UserSpanOverrides == null)
            {
                // Created on first write, so reading a stiffener before any override still goes
                // through the empty-string branch above.
                stiffener.UserSpanOverrides = new SpanValues();
            }

            stiffener.UserSpanOverrides.ShearSpan = GetSpanInmmFromExpression(expression);
            // Runs on the whole override object after the write, with the flags true and false.
            CheckUserSpanValues(stiffener.UserSpanOverrides, true, false);
        }
    }
}
