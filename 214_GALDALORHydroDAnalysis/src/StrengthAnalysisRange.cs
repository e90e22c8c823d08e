using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using QuantityTypes;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// One longitudinal station with allowed shear force and bending moment limits.
    /// </summary>
    public class StrengthAnalysisRange: Sesam.Commons.ConceptCore.WorkspaceObject
    {
        private Length position;
        private Force minShearForce;
        private Force maxShearForce;
        private Torque minBendingMoment;
        private Torque maxBendingMoment;

        [XmlIgnore]
        [Browsable(false)]
        public Length PositionX
        {
            // Converts the scalar Position into a point using the owning analysis's Y-axis local
            // axis; the Y and Z getters repeat the same steps.
            get
            {
                // Returns null when no rule connection exists, so this getter then fails on the
                // next line.
                var strengthAnalysis = GetStrengthAnalysis();
                var localAxisStrengthAnalysis = strengthAnalysis.YAxisLocalAxis;
                var transformedStrengthAnalysis = localAxisStrengthAnalysis.Transform();
                // Scaling the transformed axis by Position gives the point that lies Position
                // along that axis.
                var denormalizedLocalAxis = Position * transformedStrengthAnalysis;
                return denormalizedLocalAxis.XCoordinate;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length PositionY
        {
            get
            {
                var strengthAnalysis = GetStrengthAnalysis();
                var localAxisStrengthAnalysis = strengthAnalysis.YAxisLocalAxis;
                var transformedStrengthAnalysis = localAxisStrengthAnalysis.Transform();
                var denormalizedLocalAxis = Position * transformedStrengthAnalysis;
                return denormalizedLocalAxis.YCoordinate;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Length PositionZ
        {
            get
            {
                var strengthAnalysis = GetStrengthAnalysis();
                var localAxisStrengthAnalysis = strengthAnalysis.YAxisLocalAxis;
                var transformedStrengthAnalysis = localAxisStrengthAnalysis.Transform();
                var denormalizedLocalAxis = Position * transformedStrengthAnalysis;
                return denormalizedLocalAxis.ZCoordinate;
            }
        }

        /// <summary>
        /// Finds the first connection of the scriptable concept rule type and returns its processed
        /// object if it is a StrengthAnalysis, otherwise null.
        /// </summary>
        private StrengthAnalysis GetStrengthAnalysis()
        {
            // FirstOrDefault yields null when no connection matches; only the first match is used.
            var rules = (from r in ((IUnderlyingObjectHelper)this).Connections where r.Connection.EntityType == TypePool.Model.ConceptRuleScriptable select r.Other).FirstOrDefault();

            var obj = rules == null ? null : rules.ProcessedObject as StrengthAnalysis;
            return obj;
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

        /// <summary>
        /// Validation expects the maximum to exceed MinShearForce, so equal limits are rejected.
        /// </summary>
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

        /// <summary>
        /// Likewise the maximum bending moment must exceed MinBendingMoment.
        /// </summary>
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
