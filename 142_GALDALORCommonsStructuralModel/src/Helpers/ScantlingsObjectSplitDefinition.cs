/*
 * Describes one way of splitting a scantlings object as a tagged value: a private kind plus
 * whichever payload that kind needs, either a length or click data with a click point. Callers
 * build instances through the static factory methods and read them back by testing the Is methods
 * in turn. Each Is method returns true only for its own kind and hands out the payload through out
 * parameters. The shown code never changes an instance after it is created.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    internal class ScantlingsObjectSplitDefinition
    {
        /// <summary>
        /// The first enum member, MidPoint, has the value 0, so an instance made with new and no
        /// initializer reads as a midpoint split.
        /// </summary>
        private EnumSplitTypes _type;
        /// <summary>
        /// Only the click-point factory sets this field and the next one, so for every other kind
        /// both stay at their defaults.
        /// </summary>
        private ClickData _clickData;
        private GALDALOR.Commons.StructuralModel.Model.ClickPoint _clickPoint;
        /// <summary>
        /// Only the Y, Z and curve-distance factories set this field, so for midpoint and
        /// click-point splits it stays at its default.
        /// </summary>
        private LengthParameter _value;

        enum EnumSplitTypes
        {
            MidPoint,
            Y,
            Z,
            CurveDist,
            ClickPoint
        }

        internal static ScantlingsObjectSplitDefinition CreateMidPointSplit()
        {
            return new ScantlingsObjectSplitDefinition()
            {
                _type = EnumSplitTypes.MidPoint
            };
        }
        internal static ScantlingsObjectSplitDefinition CreateYSplit(LengthParameter value)
        {
            return new ScantlingsObjectSplitDefinition()
            {
                _type = EnumSplitTypes.Y,
                _value = value
            };
        }
        internal static ScantlingsObjectSplitDefinition CreateZSplit(LengthParameter value)
        {
            return new ScantlingsObjectSplitDefinition()
            {
                _type = EnumSplitTypes.Z,
                _value = value
            };
        }
        internal static ScantlingsObjectSplitDefinition CreateCurveDistSplit(LengthParameter value)
        {
            return new ScantlingsObjectSplitDefinition()
            {
                _type = EnumSplitTypes.CurveDist,
                _value = value
            };
        }
        internal static ScantlingsObjectSplitDefinition CreateClickPointSplit(ClickData data, GALDALOR.Commons.StructuralModel.Model.ClickPoint point)
        {
            return new ScantlingsObjectSplitDefinition()
            {
                _type = EnumSplitTypes.ClickPoint,
                _clickData = data,
                _clickPoint = point
            };
        }

        /// <summary>
        /// The out value is assigned whatever the kind, so callers should use it only when the
        /// method returns true. This holds for all three length-reading methods.
        /// </summary>
        internal bool IsYType(out LengthParameter value)
        {
            value = _value;
            return _type == EnumSplitTypes.Y;
        }
        internal bool IsZType(out LengthParameter value)
        {
            value = _value;
            return _type == EnumSplitTypes.Z;
        }
        internal bool IsCurveDistType(out LengthParameter value)
        {
            value = _value;
            return _type == EnumSplitTypes.CurveDist;
        }
        internal bool IsMidpointType()
        {
            return _type == EnumSplitTypes.MidPoint;
        }
        /// <summary>
        /// Both out values are filled regardless of kind and carry the click payload only when this
        /// returns true.
        /// </summary>
        internal bool IsClickPointType(out ClickData data, out GALDALOR.Commons.StructuralModel.Model.ClickPoint point)
        {
            data = _clickData;
            point = _clickPoint;
            return _type == EnumSplitTypes.ClickPoint;
        }
    }
}
