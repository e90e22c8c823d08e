/*
 * Holds the horn cross-section values: a vertical distance kept as an expression-backed length
 * parameter, and the enclosed area and its centre-of-gravity value kept as plain doubles that
 * raise change notification through SetValue.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;
using System;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
    public class CrossSectionDataHorn : WorkspaceObject
    {
        RelationalProperty<LengthParameter> _vertDistLh;
        /// <summary>
        /// The relational property is created on the first read and reused after that; the
        /// Expression property below reads and writes through it.
        /// </summary>
        public LengthParameter VertDistLh { get { return _vertDistLh?.Value ?? (_vertDistLh = new RelationalProperty<LengthParameter>(this, nameof(VertDistLh), CreateParameterWithoutDataFlow<LengthParameter>)); } }
        public string VertDistLhExpression { get { return VertDistLh.Expression; } set { VertDistLh.Expression = value; } }

        double _enclosedAreaAs;
        double _coGForAs;

        /// <summary>
        /// Assigning the same value returns early, so no change notification is raised.
        /// </summary>
        public double EnclosedAreaAs { get { return _enclosedAreaAs; } set { if (value.Equals(_enclosedAreaAs)) return; SetValue(ref _enclosedAreaAs, value, () => EnclosedAreaAs); } }
        public double CoGForAs { get { return _coGForAs; } set { if (value.Equals(_coGForAs)) return; SetValue(ref _coGForAs, value, () => CoGForAs); } }

    }
}
