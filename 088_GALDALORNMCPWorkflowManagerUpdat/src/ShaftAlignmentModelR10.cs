using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.NMCP.Common.Graphics;
using GALDALOR.NMCP.ShaftAlignment.Model;

namespace GALDALOR.NMCP.WorkflowManager.Update
{
    // The shaft alignment data model of release 10, as the legacy converter writes it (lengths in mm,
    // plain numbers): only read, so that DataConvertService10to11 can carry it over to the current model.
    // Bearing and the condition inputs of this model stand in Bearing.cs and DataConvertService12.cs.

    /// <summary>
    /// Common part of the release 10 shaft elements and bearings.
    /// </summary>
    public abstract class ModelElementBase
    {
        protected DataModel _dataModel;
        protected string _description = "";
        protected Guid _oid;

        public int Index { get; set; }

        public Guid Oid
        {
            get { return _oid; }
            set { _oid = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public abstract double Position { get; set; }

        [XmlIgnore]
        public virtual IEnumerable<ConditionDependentProperties> ConditionInputBase
        {
            get { return Enumerable.Empty<ConditionDependentProperties>(); }
        }

        public virtual void AddConditionalInput(ConditionDependentProperties cdp)
        {
        }

        public virtual void DeleteConditionalInput(ConditionDependentProperties cdp)
        {
        }

        public virtual ModelElementBase Clone()
        {
            return null;
        }

        public virtual void UpdateConditionDependentInput(DataModel model)
        {
        }

        public bool HasConditionalInput(OperatingCondition oc)
        {
            return ConditionInputBase.Any(c => c.OperatingCondition != null && c.OperatingCondition.Index == oc.Index);
        }

        [XmlIgnore]
        public DataModel DataModel
        {
            get { return _dataModel; }
            set { _dataModel = value; }
        }
    }

    /// <summary>
    /// A release 10 operating condition; conditions are told apart by their index.
    /// </summary>
    public class OperatingCondition
    {
        public Guid Oid { get; set; }
        public int Index { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public bool Active { get; set; } = true;
        public bool OptimizeOffsets { get; set; }
        public string Submersion { get; set; } = "0 %";
        public double AmbientTemperature { get; set; } = 20;
        public double OperationSpeed { get; set; }
        public double WhirlingVibrationOrder { get; set; } = 1;
        public bool WhirlingAndAxialAnalysis { get; set; }
        public int NumberOfFrequencies { get; set; } = 3;
    }

    public class MaterialProperties
    {
        public string Type { get; set; }
        public double Density { get; set; }
        public double ElasticModulus { get; set; }
        public double ShearModulus { get; set; }

        /// <summary>
        /// 1 in air, 2 semisubmersible, 3 submersible.
        /// </summary>
        public int Buoyancy { get; set; } = 1;
    }

    /// <summary>
    /// A release 10 shaft element; Flange, Joint, ShrinkFit and Spacerring derive from it.
    /// </summary>
    [XmlInclude(typeof(Flange))]
    [XmlInclude(typeof(Joint))]
    [XmlInclude(typeof(ShrinkFit))]
    [XmlInclude(typeof(Spacerring))]
    public class Shaft : ModelElementBase
    {
        public List<ConditionDependentPropertiesShaft> conditionalInput = new List<ConditionDependentPropertiesShaft>();

        public string Type { get; set; }
        public double Length { get; set; }
        public double DiamInner { get; set; }
        public double DiamOuterAft { get; set; }
        public double DiamOuterFwd { get; set; }
        public override double Position { get; set; }
        public double PositionFwd { get; set; }
        public double Mass { get; set; }
        public double MassConcentrated { get; set; }
        public double MassPolarInertia { get; set; }
        public double MassDiametralInertia { get; set; }
        public MaterialProperties MaterialProperties { get; set; }
        public LegacyPropeller Propeller { get; set; }

        [XmlIgnore]
        public List<ConditionDependentPropertiesShaft> ConditionalInput
        {
            get { return conditionalInput; }
        }

        [XmlIgnore]
        public override IEnumerable<ConditionDependentProperties> ConditionInputBase
        {
            get { return conditionalInput.Cast<ConditionDependentProperties>().ToList(); }
        }
    }

    public class Flange : Shaft
    {
    }

    public class Joint : Shaft
    {
        public double BendingStiffness { get; set; }
        public double ShearStiffness { get; set; }
        public double AxialStiffness { get; set; }
    }

    public class ShrinkFit : Shaft
    {
        public double AftLength { get; set; }
        public double ForwardLength { get; set; }
        public double Shift { get; set; }
    }

    public class Spacerring : Shaft
    {
    }

    /// <summary>
    /// The release 10 propeller: masses in kg, diameters in mm, one value a condition in the lists.
    /// </summary>
    public class LegacyPropeller
    {
        public bool Enabled { get; set; } = true;
        public double XPosition { get; set; }
        public int BladeCount { get; set; }
        public double Power { get; set; }
        public double MassInAir { get; set; }
        public double HubDiameter { get; set; }
        public double PropellerDiameter { get; set; }
        public PropellerSkew Skew { get; set; }
        public double PolarMassInAir { get; set; }
        public double DiametralMassInAir { get; set; }
        public double MassEntrainedWater { get; set; }
        public double PolarMassEntrainedWater { get; set; }
        public double DiametralMassEntrainedWater { get; set; }
        public List<double> MassInWater { get; set; } = new List<double>();
        public List<double> ThrustMomentVertical { get; set; } = new List<double>();
        public List<double> ThrustMomentHorizontal { get; set; } = new List<double>();
    }

    /// <summary>
    /// The release 10 model: conditions, the shaft line (positions in mm) and the bearings.
    /// </summary>
    public class DataModel
    {
        public List<OperatingCondition> OperatingConditions { get; set; } = new List<OperatingCondition>();
        public List<Shaft> Elements { get; set; } = new List<Shaft>();
        public List<Bearing> Bearings { get; set; } = new List<Bearing>();
        public LegacyPropeller Propeller { get; set; }
        public UnitQuantity UnitQuantity { get; set; } = new UnitQuantity();

        [XmlIgnore]
        public double TotalLength
        {
            get { return Elements.Count == 0 ? 0 : Elements.Max(e => e.PositionFwd); }
        }

        public List<OperatingCondition> GetOperatingConditionsWithIndex()
        {
            return OperatingConditions;
        }

        /// <summary>
        /// The element that holds the position (aft end included).
        /// </summary>
        public Shaft FindShaftAtPosition(double position)
        {
            return Elements.FirstOrDefault(s => position >= s.Position && position < s.PositionFwd)
                   ?? Elements.LastOrDefault(s => Math.Abs(position - s.PositionFwd) < 1e-9);
        }

        public List<Shaft> FindShaftsBetweenPositions(double start, double end)
        {
            return Elements.Where(s => s.PositionFwd > start && s.Position < end).ToList();
        }

        /// <summary>
        /// Lays the elements end to end from 0 in list order and numbers them; the owners of
        /// elements and bearings are set. The flag is kept for the callers and not read.
        /// </summary>
        public void UpdateShaftProperties(bool fireGeometryChanged)
        {
            double position = 0;
            for (int i = 0; i < Elements.Count; i++)
            {
                var e = Elements[i];
                e.DataModel = this;
                e.Index = i + 1;
                e.Position = position;
                position += e.Length;
                e.PositionFwd = position;
            }
            foreach (var b in Bearings)
                b.DataModel = this;
        }
    }
}
