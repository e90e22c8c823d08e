using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.ShaftAlignment.Solver;
using GALDALOR.NMCP.ShaftAlignment.SolverCommon;

using MathNet.Numerics.LinearAlgebra.Double;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// The shaft alignment data model: the shaft line (elements laid end to end from position 0),
    /// the bearings on it, the propeller, the operating conditions and the model-wide settings.
    /// It is saved and loaded with the XML serializer; references the serializer cannot keep
    /// (owners, shared operating conditions, the propeller) are rebuilt by
    /// FixCircularReferencesAfterDeSerialize.
    /// </summary>
    public partial class DataModel : IScriptableObject
    {
        private BindingList<Shaft> _elements = new BindingList<Shaft>();
        private BindingList<Bearing> _bearings = new BindingList<Bearing>();
        private List<OperatingCondition> _operatingConditions = new List<OperatingCondition>();
        private readonly List<BearingGroup> _bearingGroups = new List<BearingGroup>();
        private bool _pauseGeometryChanged;

        /// <summary>
        /// The model of the calculation that is open; scripts and element names are bound through it.
        /// </summary>
        public static DataModel Current { get; set; }

        public DataModel()
        {
            ScriptableName = "model";
        }

        #region Events

        public event GeometryChangedEventHandler GeometryChanged;
        public event SuspendLayoutEventHandler SuspendLayout;
        public event ResumeLayoutEventHandler ResumeLayout;
        public event CalculationCompletedEventHandler CalculationCompleted;
        public event CalculationProgressChangedEventHandler CalculationProgressChanged;

        /// <summary>
        /// Tells the listeners that the geometry changed, unless the changes are paused.
        /// </summary>
        public void FireGeometryChange()
        {
            IsChanged = true;
            if (!PauseGeometryChanged)
                GeometryChanged?.Invoke();
        }

        public void FireSuspendLayout()
        {
            SuspendLayout?.Invoke();
        }

        public void FireResumeLayout()
        {
            ResumeLayout?.Invoke();
        }

        public void FireCalculationCompleted(Results results)
        {
            CalculationCompleted?.Invoke(results);
        }

        public void FireCalculationProgressChanged(CalculationProgressChangedEventArgs e)
        {
            CalculationProgressChanged?.Invoke(e);
        }

        #endregion

        #region Stored data

        /// <summary>
        /// The shaft elements in the order of the shaft line.
        /// </summary>
        public BindingList<Shaft> Elements
        {
            get { return _elements; }
            set { _elements = value; }
        }

        public BindingList<Bearing> Bearings
        {
            get { return _bearings; }
            set { _bearings = value; }
        }

        public List<OperatingCondition> OperatingConditions
        {
            get { return _operatingConditions; }
            set { _operatingConditions = value; }
        }

        public Propeller Propeller { get; set; }

        public UnitQuantity UnitQuantity { get; set; } = new UnitQuantity();

        public bool UseShaftCenterAsBearingVerticalOffsetRef { get; set; }

        public bool IncludeHorizontalMagneticForce { get; set; }

        public bool IsCalculateWithRIN { get; set; }

        /// <summary>
        /// Frequency step of the whirling and axial vibration search, in Hz.
        /// </summary>
        public double FrequencyStepWhirlingAndAxial { get; set; } = 0.1;

        public string ScriptableName { get; set; }

        /// <summary>
        /// The program version the model was saved with; the data converters step a file up from it.
        /// </summary>
        public string Version { get; set; } = VersionService.GetVersionInfo();

        #endregion

        #region Run-time state

        [XmlIgnore]
        public IScriptingService ScriptingService { get; set; }

        [XmlIgnore]
        public bool IsChanged { get; set; }

        [XmlIgnore]
        public bool IsSerializing { get; set; }

        [XmlIgnore]
        public bool NotNeedUpdatePropertyGrid { get; set; }

        [XmlIgnore]
        public bool HasOpenShaftConditionCalculationFail { get; set; }

        /// <summary>
        /// While set, FireGeometryChange tells nobody; clearing it reports one change for all.
        /// </summary>
        [XmlIgnore]
        public bool PauseGeometryChanged
        {
            get { return _pauseGeometryChanged; }
            set
            {
                bool resume = _pauseGeometryChanged && !value;
                _pauseGeometryChanged = value;
                if (resume)
                    FireGeometryChange();
            }
        }

        /// <summary>
        /// Reaction influence numbers of the last calculation, with the bearings as they are and
        /// with all bearings contacting.
        /// </summary>
        [XmlIgnore]
        public Matrix RIN { get; set; }

        [XmlIgnore]
        public Matrix RIN_AllContacting { get; set; }

        [XmlIgnore]
        public List<Matrix> SectionDataInfluenceNumber { get; set; }

        #endregion

        #region Derived data

        [XmlIgnore]
        public List<Shaft> ElementsByPosition
        {
            get { return _elements.OrderBy(e => e.Position.Amount).ToList(); }
        }

        /// <summary>
        /// Forward end of the shaft line, in metres.
        /// </summary>
        [XmlIgnore]
        public double TotalLength
        {
            get { return _elements.Count == 0 ? 0.0 : _elements.Max(e => e.PositionFwd.Amount); }
        }

        /// <summary>
        /// The bearing groups (bearings sharing a Group id other than 0) in shaft order. A group
        /// object stays the same for its id while the model lives.
        /// </summary>
        [XmlIgnore]
        public List<BearingGroup> BearingGroups
        {
            get
            {
                var ids = _bearings.Where(b => b.Group != 0).OrderBy(b => b.Position.Amount).Select(b => b.Group).Distinct().ToList();
                var groups = new List<BearingGroup>();
                foreach (var id in ids)
                {
                    var group = _bearingGroups.FirstOrDefault(g => g.Bearings.Count > 0 && g.Bearings[0].Group == id)
                                ?? new BearingGroup(UseShaftCenterAsBearingVerticalOffsetRef);
                    group._verticalOffsetRefToShaftCenter = UseShaftCenterAsBearingVerticalOffsetRef;
                    group.Bearings.Clear();
                    foreach (var b in _bearings.Where(b => b.Group == id).OrderBy(b => b.Position.Amount))
                        group.Bearings.Add(b);
                    groups.Add(group);
                }
                _bearingGroups.Clear();
                _bearingGroups.AddRange(groups);
                return groups;
            }
        }

        /// <summary>
        /// True when a shaft element takes the magnetic pull of a generator into account.
        /// </summary>
        [XmlIgnore]
        public bool ConsiderMagneticForce
        {
            get { return _elements.Any(e => e.ConsiderMagneticForce); }
        }

        /// <summary>
        /// The reference condition of the generator shafts (the first shaft with magnetic force
        /// names it), or null.
        /// </summary>
        [XmlIgnore]
        public OperatingCondition ReferenceCondition
        {
            get
            {
                var shaft = _elements.FirstOrDefault(e => e.ConsiderMagneticForce);
                if (shaft == null)
                    return null;
                return _operatingConditions.FirstOrDefault(oc => oc.Oid == shaft.ReferenceConditionOid)
                       ?? _operatingConditions.FirstOrDefault(oc => oc.IndexAndName == shaft.ReferenceCondition);
            }
        }

        public bool IsReferenceCondition(OperatingCondition oc)
        {
            var reference = ReferenceCondition;
            return reference != null && oc != null && reference.Oid == oc.Oid;
        }

        #endregion

        #region Operating conditions

        /// <summary>
        /// Numbers the conditions 1, 2, ... in list order and returns the list.
        /// </summary>
        public List<OperatingCondition> GetOperatingConditionsWithIndex()
        {
            for (int i = 0; i < _operatingConditions.Count; i++)
                _operatingConditions[i].Index = i + 1;
            return _operatingConditions;
        }

        /// <summary>
        /// Numbers the conditions anew and copies the numbers and names into the condition inputs
        /// of every element and bearing.
        /// </summary>
        public List<OperatingCondition> GetOperatingConditionsWithNewIndex()
        {
            var list = GetOperatingConditionsWithIndex().ToList();
            foreach (var element in AllModelElements())
                element.UpdateConditionDependentInput(this);
            return list;
        }

        public OperatingCondition GetOperatingConditionByIndex(int index)
        {
            return _operatingConditions.FirstOrDefault(oc => oc.Index == index);
        }

        /// <summary>
        /// Adds a condition at the end; every element and bearing gets its input for it.
        /// </summary>
        public OperatingCondition AddOperatingCondition(string name)
        {
            var oc = new OperatingCondition(_operatingConditions.Count + 1, name);
            _operatingConditions.Add(oc);
            foreach (var element in AllModelElements())
                element.UpdateConditionDependentInput(this);
            return oc;
        }

        /// <summary>
        /// Removes a condition and its inputs from every element and bearing, and numbers the rest anew.
        /// </summary>
        public void DeleteOperatingCondition(OperatingCondition oc)
        {
            _operatingConditions.RemoveAll(c => c.Oid == oc.Oid);
            foreach (var element in AllModelElements())
            {
                foreach (var input in element.ConditionInputBase.Where(c => c.OperatingCondition.Oid == oc.Oid).ToList())
                    element.DeleteConditionalInput(input);
            }
            GetOperatingConditionsWithNewIndex();
        }

        /// <summary>
        /// Gives every element and bearing an input for each condition it lacks (simplified
        /// crankshafts are inserted as plain elements and need their inputs too).
        /// </summary>
        public void UpdateConditionDepedentPropertyOfSimplifiedCrankshaft()
        {
            foreach (var element in AllModelElements())
                element.UpdateConditionDependentInput(this);
        }

        private IEnumerable<ModelElementBase> AllModelElements()
        {
            return _elements.Cast<ModelElementBase>().Concat(_bearings).ToList();
        }

        #endregion

        #region Shaft elements

        public void AddShaft(Shaft shaft)
        {
            AddShaft(shaft, false);
        }

        /// <summary>
        /// Appends an element at the forward end of the shaft line. With isConverting the caller
        /// has set its condition inputs and no geometry change is reported.
        /// </summary>
        public void AddShaft(Shaft shaft, bool isConverting)
        {
            shaft.Position = new Length(TotalLength);
            shaft.PositionFwd = new Length(shaft.Position.Amount + shaft.Length.Amount);
            shaft.DataModel = this;
            _elements.Add(shaft);
            if (!isConverting)
            {
                shaft.UpdateConditionDependentInput(this);
                UpdateShaftProperties(true);
            }
        }

        /// <summary>
        /// Inserts an element in front of the element that holds position (at the start when
        /// position is 0 or less); the elements forward of it move forward.
        /// </summary>
        public void AddShaftAfterPosition(Shaft shaft, double position, bool fireGeometryChanged = true)
        {
            var at = FindShaftAtPosition(position);
            int index = at == null ? (position <= 0 ? 0 : _elements.Count) : _elements.IndexOf(at) + 1;
            shaft.DataModel = this;
            _elements.Insert(index, shaft);
            shaft.UpdateConditionDependentInput(this);
            UpdateShaftProperties(fireGeometryChanged);
        }

        public void DeleteShaft(Shaft shaft)
        {
            _elements.Remove(shaft);
            if (shaft.Propeller != null && Propeller == shaft.Propeller)
                Propeller = null;
            UpdateShaftProperties(true);
        }

        /// <summary>
        /// Joins neighbouring elements into the first: it takes their length and the forward
        /// diameters of the last.
        /// </summary>
        public void MergeShafts(List<Shaft> shafts)
        {
            var list = shafts.Where(s => s != null).OrderBy(s => s.Position.Amount).ToList();
            if (list.Count < 2)
                return;
            var first = list[0];
            var last = list[list.Count - 1];
            using (new IsSerializingScope())
            {
                first.Length = new Length(list.Sum(s => s.Length.Amount));
                first.DiameterOuterFwd = new Length(last.DiameterOuterFwd.Amount);
                first.DiameterInnerFwd = new Length(last.DiameterInnerFwd.Amount);
            }
            foreach (var s in list.Skip(1))
            {
                if (s.Propeller != null && first.Propeller == null)
                    first.Propeller = s.Propeller;
                _elements.Remove(s);
            }
            UpdateShaftProperties(true);
        }

        /// <summary>
        /// Splits an element in two halves.
        /// </summary>
        public void SplitShaft(Shaft shaft)
        {
            SplitShaft(shaft, shaft.Length.Amount / 2);
        }

        /// <summary>
        /// Splits the element that holds position there, unless an element boundary is there
        /// already, so that a bearing's reaction point is a node of the shaft line.
        /// </summary>
        private void SplitShaftAtPosition(double position)
        {
            var shaft = FindShaftAtPosition(position);
            if (shaft != null && position - shaft.Position.Amount > 1e-6 && shaft.PositionFwd.Amount - position > 1e-6)
                SplitShaft(shaft, position - shaft.Position.Amount);
        }

        /// <summary>
        /// The element keeps its aft part (and its loads); a copy of its geometry and material takes
        /// the forward part. Diameters at the cut follow the taper.
        /// </summary>
        private void SplitShaft(Shaft shaft, double aftLength)
        {
            var fwd = (Shaft)shaft.Clone();
            double ratio = aftLength / shaft.Length.Amount;
            double outer = shaft.DiameterOuterAft.Amount + ratio * (shaft.DiameterOuterFwd.Amount - shaft.DiameterOuterAft.Amount);
            double inner = shaft.DiameterInner.Amount + ratio * (shaft.DiameterInnerFwd.Amount - shaft.DiameterInner.Amount);
            using (new IsSerializingScope())
            {
                fwd.Length = new Length(shaft.Length.Amount - aftLength);
                fwd.DiameterOuterAft = new Length(outer);
                fwd.DiameterInner = new Length(inner);
                shaft.Length = new Length(aftLength);
                shaft.DiameterOuterFwd = new Length(outer);
                shaft.DiameterInnerFwd = new Length(inner);
            }
            fwd.DataModel = this;
            _elements.Insert(_elements.IndexOf(shaft) + 1, fwd);
            fwd.UpdateConditionDependentInput(this);
            UpdateShaftProperties(true);
        }

        /// <summary>
        /// Lays the elements end to end from 0, numbers elements and bearings, sets the calculated
        /// masses and the owners, and reports a geometry change when asked.
        /// </summary>
        public void UpdateShaftProperties(bool fireGeometryChanged)
        {
            double position = 0.0;
            double totalMass = 0.0;
            for (int i = 0; i < _elements.Count; i++)
            {
                var e = _elements[i];
                e.DataModel = this;
                e.Index = i + 1;
                e.Position = new Length(position);
                position += e.Length.Amount;
                e.PositionFwd = new Length(position);
                e.MassCalculated = new Mass(CalculateMass(e));
                totalMass += e.MassCalculated.Amount;
            }
            foreach (var e in _elements)
                e.MassCalculatedTotal = new Mass(totalMass);

            var sorted = _bearings.OrderBy(b => b.Position.Amount).ToList();
            for (int i = 0; i < sorted.Count; i++)
            {
                if (_bearings[i] != sorted[i])
                    _bearings[i] = sorted[i];
            }
            for (int i = 0; i < _bearings.Count; i++)
            {
                _bearings[i].DataModel = this;
                _bearings[i].Index = i + 1;
            }

            var propellerShaft = GetPropellerShaft();
            if (propellerShaft != null && Propeller != null)
                Propeller.DataModel = this;

            if (fireGeometryChanged)
                FireGeometryChange();
        }

        /// <summary>
        /// Mass of a hollow element: the outer frustum less the bore, times the density. Joints
        /// carry no mass of their own.
        /// </summary>
        private static double CalculateMass(Shaft e)
        {
            if (e is Joint || e.MaterialProperties == null || e.MaterialProperties.Density == null)
                return 0.0;
            double ao = Math.PI / 4 * e.DiameterOuterAft.Amount * e.DiameterOuterAft.Amount;
            double bo = Math.PI / 4 * e.DiameterOuterFwd.Amount * e.DiameterOuterFwd.Amount;
            double ai = Math.PI / 4 * e.DiameterInner.Amount * e.DiameterInner.Amount;
            double bi = Math.PI / 4 * e.DiameterInnerFwd.Amount * e.DiameterInnerFwd.Amount;
            double volume = e.Length.Amount / 3.0 * ((ao + bo + Math.Sqrt(ao * bo)) - (ai + bi + Math.Sqrt(ai * bi)));
            return volume * e.MaterialProperties.Density.Amount;
        }

        public Shaft FindShaft(Guid oid)
        {
            return _elements.FirstOrDefault(e => e.Oid == oid);
        }

        /// <summary>
        /// The element that holds position, its forward end included and its aft end excluded, so
        /// an element's own aft position gives the element aft of it (none for the first).
        /// </summary>
        public Shaft FindShaftAtPosition(double position)
        {
            return ElementsByPosition.FirstOrDefault(s => position > s.Position.Amount + 1e-9 && position <= s.PositionFwd.Amount + 1e-9);
        }

        /// <summary>
        /// The element that starts at position (the one forward of a joint between two elements).
        /// </summary>
        public Shaft FindFwdShaftAtPosition(double position)
        {
            return ElementsByPosition.FirstOrDefault(s => Math.Abs(s.Position.Amount - position) < 1e-9);
        }

        /// <summary>
        /// The first flange that starts at or forward of position.
        /// </summary>
        public Flange FindFlangeAfterPosition(double position)
        {
            return ElementsByPosition.OfType<Flange>().FirstOrDefault(f => f.Position.Amount >= position - 1e-9);
        }

        /// <summary>
        /// The elements that lie, whole or in part, between the two positions.
        /// </summary>
        public List<Shaft> FindShaftsBetweenPositions(double start, double end)
        {
            return ElementsByPosition.Where(s => s.PositionFwd.Amount > start + 1e-9 && s.Position.Amount < end - 1e-9).ToList();
        }

        public List<Shaft> FindShaftsUnderBearing(double start, double end)
        {
            return FindShaftsBetweenPositions(start, end);
        }

        public Shaft GetPropellerShaft()
        {
            return _elements.FirstOrDefault(e => e.Propeller != null);
        }

        public List<ShrinkFit> GetShrinkFits()
        {
            return ElementsByPosition.OfType<ShrinkFit>().ToList();
        }

        public Flange FlangeWithLimits()
        {
            return ElementsByPosition.OfType<Flange>().FirstOrDefault(f => f.SetFlangeLimits);
        }

        #endregion

        #region Bearings

        public void AddBearing(Bearing bearing)
        {
            AddBearing(bearing, false);
        }

        /// <summary>
        /// Adds a bearing at its position. With isConverting the caller has set its condition inputs
        /// and no geometry change is reported.
        /// </summary>
        public void AddBearing(Bearing bearing, bool isConverting)
        {
            bearing.DataModel = this;
            _bearings.Add(bearing);
            if (!isConverting)
                bearing.UpdateConditionDependentInput(this);
            SplitShaftAtPosition(bearing.Position.Amount);
            UpdateShaftProperties(!isConverting);
        }

        public void DeleteBearing(Bearing bearing)
        {
            _bearings.Remove(bearing);
            UpdateShaftProperties(true);
        }

        public Bearing FindBearing(Guid oid)
        {
            return _bearings.FirstOrDefault(b => b.Oid == oid);
        }

        /// <summary>
        /// The group of a grouped bearing, or null for a bearing of its own.
        /// </summary>
        public BearingGroup FindBearingGroup(Bearing bearing)
        {
            if (bearing == null || bearing.Group == 0)
                return null;
            return BearingGroup.FindBearingGroup(BearingGroups, bearing.Group);
        }

        /// <summary>
        /// The bearing numbers in shaft order, as the solver numbers its supports.
        /// </summary>
        public List<int> BearingIndex()
        {
            return _bearings.OrderBy(b => b.Position.Amount).Select(b => b.Index).ToList();
        }

        /// <summary>
        /// Moves a bearing (its reaction point) and numbers the bearings anew in shaft order.
        /// </summary>
        public void ChangeBearingPosition(Bearing bearing, double newPosition)
        {
            bearing.PositionPrevious = bearing.Position.Amount;
            bearing.Position = new Length(newPosition);
            SplitShaftAtPosition(newPosition);
            UpdateShaftProperties(true);
        }

        /// <summary>
        /// Forgets the positions the bearings had before their last move.
        /// </summary>
        public void ClearBearingPositionInfo()
        {
            foreach (var b in _bearings)
                b.PositionPrevious = 0;
        }

        public bool HasBearingOffsetLimits()
        {
            return _bearings.Any(b => b.SetOffsetLimits);
        }

        /// <summary>
        /// The limits the offset optimization works within: bearing offsets, pressures and the
        /// thrust flange diagram.
        /// </summary>
        public StringBuilder GetOptimizationInformation()
        {
            var sb = new StringBuilder();
            sb.AppendLine("Optimization limits");
            foreach (var b in _bearings)
            {
                if (b.SetOffsetLimits)
                    sb.AppendLine(string.Format("{0}: offset from {1} to {2}", b.Description,
                        UnitSettingMgr.GetDisplayNumber(b.MinOffsetVertical, "Length (very small)").Trim(),
                        UnitSettingMgr.GetDisplayNumber(b.MaxOffsetVertical, "Length (very small)").Trim()));
                if (b.SetPressureLimits)
                    sb.AppendLine(string.Format("{0}: pressure from {1} to {2}", b.Description,
                        UnitSettingMgr.GetDisplayNumber(b.MinPressure, "Pressure").Trim(),
                        UnitSettingMgr.GetDisplayNumber(b.MaxPressure, "Pressure").Trim()));
            }
            var flange = FlangeWithLimits();
            if (flange != null)
                sb.AppendLine(string.Format("{0}: thrust flange diagram with {1} points", flange.Description, flange.NumberOfPoints));
            return sb;
        }

        #endregion

        #region Propeller

        /// <summary>
        /// Puts the propeller on a shaft (taken off any other); the propeller keeps its position
        /// (the shaft's forward end, where the solver applies its mass).
        /// </summary>
        public void AssignPropeller(Propeller propeller, Shaft shaft)
        {
            foreach (var e in _elements.Where(e => e.Propeller != null))
                e.Propeller = null;
            propeller.DataModel = this;
            shaft.Propeller = propeller;
            Propeller = propeller;
            FireGeometryChange();
        }

        public void DeletePropeller()
        {
            foreach (var e in _elements.Where(e => e.Propeller != null))
                e.Propeller = null;
            Propeller = null;
            FireGeometryChange();
        }

        #endregion

        #region Calculation

        /// <summary>
        /// Runs the solver for every active condition into the calculation's result folder
        /// (alignment with the alignment licence, whirling and axial vibration with that licence
        /// where the condition asks for it), reports the solver messages and hands the results on
        /// with CalculationCompleted; the layout is suspended meanwhile.
        /// </summary>
        public void Calculate(Guid calculationId, bool hasWhirlingAndAxialLicense, bool hasShaftAlignmentLicense)
        {
            FireSuspendLayout();
            try
            {
                UpdateShaftProperties(false);
                string resultFolder = Path.Combine(Path.GetTempPath(), "ShaftAlignmentSolverBatch", calculationId.ToString("N"));
                if (Directory.Exists(resultFolder))
                    Directory.Delete(resultFolder, true);
                var conditions = GetOperatingConditionsWithIndex().ToList();
                foreach (var oc in conditions.Where(c => c.Active))
                {
                    var solver = new MelvenixSolverWrapper(resultFolder);
                    if (hasShaftAlignmentLicense && solver.IsBasicAlignmentDataCorrect(this, oc))
                    {
                        solver.IsOpenShaftAlignmentDataCorrect(this, oc);
                        solver.CalculateAlignment(this, oc);
                    }
                    if (hasWhirlingAndAxialLicense && oc.WhirlingAndAxialAnalysis)
                        solver.CalculateWhirlingAxialVibration(this, oc);
                    foreach (var message in solver.Logger.LogList())
                    {
                        var type = message.Category == LogCategory.Warning ? ProgressMessageType.Warning
                            : message.Category == LogCategory.Information ? ProgressMessageType.Information : ProgressMessageType.Error;
                        FireCalculationProgressChanged(new CalculationProgressChangedEventArgs(oc.IndexAndName + ": " + message.Log, type));
                    }
                }
                FireCalculationCompleted(new Results(this, conditions, resultFolder, MelvenixSolverWrapper.ResultFolderPrefix, hasShaftAlignmentLicense));
            }
            finally
            {
                FireResumeLayout();
            }
        }

        #endregion

        #region Copy and load

        /// <summary>
        /// A deep copy through the serializer, with its references rebuilt.
        /// </summary>
        public DataModel Clone()
        {
            UpdateShaftProperties(false);
            var clone = ObjectXMLSerializer<DataModel>.Clone(this);
            clone.ScriptingService = ScriptingService;
            clone.FixCircularReferencesAfterDeSerialize();
            return clone;
        }

        /// <summary>
        /// After loading: gives elements, bearings and the propeller their model, points the
        /// condition inputs at the model's own conditions and owners, and the propeller at the one
        /// on its shaft.
        /// </summary>
        public void FixCircularReferencesAfterDeSerialize()
        {
            GetOperatingConditionsWithIndex();
            foreach (var element in AllModelElements())
            {
                element.DataModel = this;
                foreach (var input in element.ConditionInputBase)
                {
                    input.Owner = element;
                    var oc = input.OperatingCondition == null ? null : _operatingConditions.FirstOrDefault(c => c.Oid == input.OperatingCondition.Oid);
                    if (oc != null)
                        input.OperatingCondition = oc;
                }
            }
            var propellerShaft = GetPropellerShaft();
            if (propellerShaft != null)
                Propeller = propellerShaft.Propeller;
            else if (Propeller != null)
            {
                var shaft = ElementsByPosition.FirstOrDefault(s => Math.Abs(s.PositionFwd.Amount - Propeller.Position.Amount) < 1e-6);
                if (shaft != null)
                    shaft.Propeller = Propeller;
            }
            if (Propeller != null)
                Propeller.DataModel = this;
            IsSerializing = false;
            UpdateShaftProperties(false);
        }

        #endregion
    }
}
