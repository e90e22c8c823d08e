/*
 * Stores one range entry of a strength analysis: a position along an axis, plus minimum and
 * maximum shear force and bending moment. The five stored values are plain get/set properties
 * marked DataMember. PositionX, PositionY and PositionZ are derived on each read. They look up the
 * relational parent as a StrengthAnalysis and read its chosen range axis. Position is then placed
 * on that axis, with zero on the other two. These derived values can only be read once the range
 * sits under a StrengthAnalysis.
 */
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using QuantityTypes;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis
{
    public class StrengthAnalysisRange: Sesam.Commons.ConceptCore.WorkspaceObject
    {
        private Length position;
        private Force minShearForce;
        private Force maxShearForce;
        private Torque minBendingMoment;
        private Torque maxBendingMoment;

        /// <summary>
        /// Derived and recomputed on every read, so it is kept out of XML and hidden from property
        /// browsing.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length PositionX
        {
            get
            {
                // The point that lies Position along the owning analysis's range axis.
                var strengthAnalysis = GetStrengthAnalysis();
                // With AxisY and a Position of 5 m, PositionX and PositionZ return 0 m and
                // PositionY returns 5 m. A null parent analysis makes this line throw, so the
                // range must already be attached.
                return strengthAnalysis.StrengthAnalysisRangeAxis == StrengthAnalysisRangeAxis.AxisX ? Position : 0 * Length.Metre;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length PositionY
        {
            get
            {
                // The point that lies Position along the owning analysis's range axis.
                var strengthAnalysis = GetStrengthAnalysis();
                return strengthAnalysis.StrengthAnalysisRangeAxis == StrengthAnalysisRangeAxis.AxisY ? Position : 0 * Length.Metre;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length PositionZ
        {
            get
            {
                // The point that lies Position along the owning analysis's range axis.
                var strengthAnalysis = GetStrengthAnalysis();
                return strengthAnalysis.StrengthAnalysisRangeAxis == StrengthAnalysisRangeAxis.AxisZ ? Position : 0 * Length.Metre;
            }
        }

        /// <summary>
        /// Called afresh by each position getter, so the result always follows the range's current
        /// parent.
        /// </summary>
        private StrengthAnalysis GetStrengthAnalysis()
        {
            // The analysis whose range list holds this range (null outside one).
            return ((IRelationalObject)this).GetParent() as StrengthAnalysis;
        }

        [DataMember]
        [Scriptable(true)]
        public Length Position
        {
            get { return position; }
            set { this.position = value; }
        }

        [DataMember]
        [Scriptable(true)]
        public Force MinShearForce
        {
            get { return this.minShearForce; }
            set { this.minShearForce = value; }
        }

        [DataMember]
        [GreaterThanValueOf(nameof(MinShearForce))]
        [Scriptable(true)]
        public Force MaxShearForce
        {
            get { return this.maxShearForce; }
            set { this.maxShearForce = value; }
        }

        [DataMember]
        [Scriptable(true)]
        public Torque MinBendingMoment
        {
            get { return this.minBendingMoment; }
            set { this.minBendingMoment = value; }
        }

        [GreaterThanValueOf(nameof(MinBendingMoment))]
        [DataMember]
        [Scriptable(true)]
        public Torque MaxBendingMoment
        {
            get { return this.maxBendingMoment; }
            set { this.maxBendingMoment = value; }
        }
    }
}
