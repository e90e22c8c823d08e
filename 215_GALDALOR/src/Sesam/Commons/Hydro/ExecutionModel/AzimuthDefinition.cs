/*
 * Holds an azimuth in a form XmlSerializer can write: an angle and a list of heeling moment curve
 * points. GetRotationAxis derives an axis from the angle, while the point and curve accessors
 * return null.
 */
#pragma warning disable 1591

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using OBBEBEX.One.Geometry;
    using GALDALOR.Commons.Mathematics;
    using Point = GALDALOR.Commons.Mathematics.Point;
    using QuantityTypes;

    /// <summary>
    /// XmlInclude lets the serializer handle HeelingMomentCurvePoint items in the list.
    /// </summary>
    [Serializable]
    [XmlType]
    [XmlInclude(typeof(HeelingMomentCurvePoint))]
    public class AzimuthDefinition
    {
        private Angle azimuthAngle;
        private List<HeelingMomentCurvePoint> heelingMoments;

        public Angle AzimuthAngle
        {
            get { return azimuthAngle; }
            set { }
        }

        public List<HeelingMomentCurvePoint> HeelingMoments
        {
            get => null;
            set { }
        }

        public Vector3D GetRotationAxis()
        {
            // Reads the AzimuthAngle property rather than the field, so the axis follows that
            // getter.
            return Vector3D.UnitY.RollZ(this.AzimuthAngle);
        }

        public IEnumerable<Point> GetHeelingMomentPoints()
        {
            return null;
        }

        public GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.MomentCurve<HeelingMomentCurvePoint> GetHeelingMomentCurve()
        {
            return null;
        }
    }
}
