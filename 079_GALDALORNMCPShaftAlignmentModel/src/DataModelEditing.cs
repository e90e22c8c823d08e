using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// The edits the shaft alignment window makes on the model (elements by kind, bearing groups
    /// with several reaction points, jacks and temporary supports, inserted part models) and the
    /// settings it keeps in the model.
    /// </summary>
    public partial class DataModel
    {
        #region Stored window settings

        /// <summary>
        /// Interval of the shaft line division, 50 mm unless set.
        /// </summary>
        public Length ShaftIneteval { get; set; } = new Length(0.05);

        /// <summary>
        /// The selection filter of the graphic view, by its menu text.
        /// </summary>
        public string SelectFilter { get; set; } = "Everything";

        public bool IsResultSortByCondition { get; set; }

        public string OutputResultSequence { get; set; } = OutputResultSequenceConstants.InConditionSequence;

        public bool OutputTextResultsInTableFormat { get; set; }

        /// <summary>
        /// The frequency step of the whirling and axial search as the window edits it, in Hz.
        /// </summary>
        [XmlIgnore]
        public double FrequencyStepWhirlingAndAxialUI
        {
            get { return FrequencyStepWhirlingAndAxial; }
            set { FrequencyStepWhirlingAndAxial = value; }
        }

        #endregion

        #region Derived data

        /// <summary>
        /// The largest outer diameter of the shaft line, in metres.
        /// </summary>
        [XmlIgnore]
        public double MaxShaftDiameter
        {
            get { return _elements.Count == 0 ? 0.0 : _elements.Max(e => Math.Max(e.DiameterOuterAft.Amount, e.DiameterOuterFwd.Amount)); }
        }

        /// <summary>
        /// Elements, bearings and the propeller that scripts can name.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<IScriptableObject> ScriptableObjects
        {
            get
            {
                var objects = _elements.Cast<IScriptableObject>().Concat(_bearings).ToList();
                if (Propeller != null)
                    objects.Add(Propeller);
                return objects.Where(o => !string.IsNullOrEmpty(o.ScriptableName)).ToList();
            }
        }

        /// <summary>
        /// True when position lies inside the extension of a bearing (its ends excluded).
        /// </summary>
        public bool IsUnderBearing(double position)
        {
            return _bearings.Any(b => position > b.PositionAft.Amount + 1e-6 && position < b.PositionAft.Amount + b.Extension.Amount - 1e-6);
        }

        public bool HasOpenFlange(int operatingConditionIndex)
        {
            return ModelUtilities.HasOpenFlange(this, operatingConditionIndex);
        }

        /// <summary>
        /// True when at least count elements are parts of a simplified crankshaft (crank pins, crank
        /// webs and pin holes).
        /// </summary>
        public bool HasSimplifiedCrankshaft(int count)
        {
            return _elements.Count(e => e.Type == "CrankPin" || e.Type == "CrankWeb" || e.Type == "PinHole") >= count;
        }

        /// <summary>
        /// Where the shaft line is cut in the condition: for each open element (by index) the end of
        /// the section aft of it, as the open shaft calculation divides the line. Open shrink fits
        /// are listed in filtered, with their shift in endMinusOffsetPairs.
        /// </summary>
        public Dictionary<int, double> GetShaftSectionPositions(OperatingCondition oc, Dictionary<int, int> filtered, Dictionary<int, double> endMinusOffsetPairs)
        {
            filtered?.Clear();
            endMinusOffsetPairs?.Clear();
            var positions = new Dictionary<int, double>();
            var elements = ElementsByPosition;
            foreach (var element in elements.Where(e => e.IsOpenInCondition(oc)))
            {
                var shrinkFit = element as ShrinkFit;
                if (shrinkFit != null)
                {
                    positions[element.Index] = shrinkFit.Position.Amount + shrinkFit.AftLength.Amount;
                    if (filtered != null)
                        filtered[element.Index] = element.Index;
                    if (endMinusOffsetPairs != null)
                        endMinusOffsetPairs[element.Index] = shrinkFit.Shift.Amount;
                    continue;
                }
                double end = element.PositionFwd.Amount;
                if (element is Flange)
                {
                    var flangeFwd = elements.OfType<Flange>().FirstOrDefault(f => f.Position > element.Position);
                    var ring = flangeFwd == null ? null : elements.OfType<Spacerring>().FirstOrDefault(s => s.Position > element.Position && s.Position < flangeFwd.Position);
                    if (ring != null)
                        end = ring.Position.Amount;
                }
                positions[element.Index] = end;
            }
            return positions;
        }

        /// <summary>
        /// True (with the reason in message) when an element of the kind cannot be placed at
        /// position: outside the shaft line, or for a bearing inside another bearing.
        /// </summary>
        public bool CanNotAddIntersection(double position, out string message, ElementType mode)
        {
            message = string.Empty;
            if (position < 0 || position > TotalLength + 1e-9)
            {
                message = "The position is outside the shaft line.";
                return true;
            }
            if (mode == ElementType.Bearing || mode == ElementType.bearing)
            {
                // A bearing being moved (its position differs from the one before the move) is not
                // in the way of itself.
                var bearing = _bearings.FirstOrDefault(b => Math.Abs(b.Position.Amount - b.PositionPrevious) < 1e-9
                                                            && position >= b.PositionAft.Amount - 1e-9 && position <= b.PositionAft.Amount + b.Extension.Amount + 1e-9);
                if (bearing != null)
                {
                    message = "The position is inside " + bearing.Description + ".";
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the part model's conditions differ from this model's in number or names.
        /// </summary>
        public bool HasDifferentCondition(DataModel part)
        {
            return part.OperatingConditions.Count != _operatingConditions.Count
                   || part.OperatingConditions.Where((oc, i) => oc.Name != _operatingConditions[i].Name).Any();
        }

        /// <summary>
        /// Adds a copy of the condition ("Copy of ...") at the end; every element and bearing gets
        /// a copy of its input for it.
        /// </summary>
        public OperatingCondition CopyOperatingCondition(OperatingCondition oc)
        {
            var copy = ObjectXMLSerializer<OperatingCondition>.Clone(oc);
            copy.Oid = Guid.NewGuid();
            copy.Name = "Copy of " + oc.Name;
            copy.Index = _operatingConditions.Count + 1;
            _operatingConditions.Add(copy);
            foreach (var element in AllModelElements())
            {
                var input = element.ConditionInputBase.FirstOrDefault(c => c.OperatingCondition.Oid == oc.Oid);
                if (input != null)
                    element.AddConditionalInput(input.Clone(copy, element));
                element.UpdateConditionDependentInput(this);
            }
            return copy;
        }

        #endregion

        #region Elements by kind

        public void AddFlange(Flange flange)
        {
            AddShaft(flange);
        }

        public void AddJoint(Joint joint)
        {
            AddShaft(joint);
        }

        public void AddShrinkFit(ShrinkFit shrinkFit)
        {
            AddShaft(shrinkFit);
        }

        public void AddSpacerring(Spacerring spacerring)
        {
            AddShaft(spacerring);
        }

        /// <summary>
        /// Exchanges two elements in the shaft line; the line is laid out anew.
        /// </summary>
        public void SwapShafts(Shaft first, Shaft second)
        {
            int i = _elements.IndexOf(first), j = _elements.IndexOf(second);
            if (i < 0 || j < 0)
                return;
            _elements[i] = second;
            _elements[j] = first;
            UpdateShaftProperties(true);
        }

        /// <summary>
        /// Puts the propeller at the forward end of the shaft.
        /// </summary>
        public void AddPropeller(Propeller propeller, Shaft shaft)
        {
            propeller.Position = new Length(shaft.PositionFwd.Amount);
            AssignPropeller(propeller, shaft);
        }

        /// <summary>
        /// Moves the propeller to newPosition: the element there is split so that a shaft ends at
        /// the propeller, and that shaft carries it.
        /// </summary>
        public void ChangePropellerPosition(Propeller propeller, double newPosition)
        {
            SplitShaftAtPosition(newPosition);
            var shaft = FindShaftAtPosition(newPosition) ?? ElementsByPosition.FirstOrDefault();
            if (shaft == null)
                return;
            propeller.PositionPrevious = propeller.Position.Amount;
            AddPropeller(propeller, shaft);
        }

        /// <summary>
        /// Removes the hydraulic jack at the forward end of the shaft in every condition.
        /// </summary>
        public void DeleteJack(Guid shaftOid)
        {
            var shaft = FindShaft(shaftOid);
            if (shaft == null)
                return;
            foreach (var input in shaft.conditionalInput)
                input.Jack = false;
            FireGeometryChange();
        }

        /// <summary>
        /// Removes the temporary support at the forward end of the shaft in every condition.
        /// </summary>
        public void DeleteTemporarySupport(Guid shaftOid)
        {
            var shaft = FindShaft(shaftOid);
            if (shaft == null)
                return;
            foreach (var input in shaft.conditionalInput)
                input.TemporarySupport = false;
            FireGeometryChange();
        }

        /// <summary>
        /// Inserts the elements and bearings of a part model (a crankshaft from the engine library)
        /// with its aft end at position. Its condition inputs are matched to this model's conditions
        /// by index when matchByIndex, else by name; inputs without a match are dropped and the
        /// missing ones get defaults. Every inserted object gets a new identity, and bearing groups
        /// new group numbers.
        /// </summary>
        public void InsertPartModel(DataModel part, double position, bool matchByIndex)
        {
            part.FixCircularReferencesAfterDeSerialize();
            var conditions = GetOperatingConditionsWithIndex();
            var partConditions = part.GetOperatingConditionsWithIndex();
            Func<OperatingCondition, OperatingCondition> match = oc =>
            {
                int i = partConditions.IndexOf(oc);
                return matchByIndex ? (i >= 0 && i < conditions.Count ? conditions[i] : null) : conditions.FirstOrDefault(c => c.Name == oc.Name);
            };
            int groupOffset = _bearings.Count == 0 ? 0 : _bearings.Max(b => b.Group);
            using (new PauseGeometryChangedScope(this))
            {
                double at = position;
                foreach (var element in part.ElementsByPosition)
                {
                    element.Oid = Guid.NewGuid();
                    MoveConditionInputs(element, match);
                    element.DataModel = this;
                    var aft = FindShaftAtPosition(at);
                    _elements.Insert(aft == null ? (at <= 0 ? 0 : _elements.Count) : _elements.IndexOf(aft) + 1, element);
                    element.UpdateConditionDependentInput(this);
                    UpdateShaftProperties(false);
                    at += element.Length.Amount;
                }
                foreach (var bearing in part.Bearings.ToList())
                {
                    bearing.Oid = Guid.NewGuid();
                    MoveConditionInputs(bearing, match);
                    if (bearing.Group != 0)
                        bearing.Group += groupOffset;
                    bearing.DataModel = this;
                    bearing.Position = new Length(bearing.Position.Amount + position);
                    _bearings.Add(bearing);
                    bearing.UpdateConditionDependentInput(this);
                }
                UpdateShaftProperties(false);
            }
        }

        private static void MoveConditionInputs(ModelElementBase element, Func<OperatingCondition, OperatingCondition> match)
        {
            foreach (var input in element.ConditionInputBase)
            {
                var oc = match(input.OperatingCondition);
                if (oc == null)
                    element.DeleteConditionalInput(input);
                else
                    input.OperatingCondition = oc;
            }
        }

        #endregion

        #region Bearing groups

        /// <summary>
        /// Joins the bearings of the target's group into its first bearing, which then spans
        /// totalExtension from startPosition with its reaction point in the middle; the others are
        /// removed. The joined bearing is returned.
        /// </summary>
        public Bearing MergedBearing(Bearing targetBearing, double totalExtension, double startPosition)
        {
            var group = targetBearing.Group == 0
                ? new List<Bearing> { targetBearing }
                : _bearings.Where(b => b.Group == targetBearing.Group).OrderBy(b => b.Position.Amount).ToList();
            var merged = group[0];
            foreach (var b in group.Skip(1))
                _bearings.Remove(b);
            merged.SlopeChange = false;
            merged.IsMultipleSupport = false;
            merged.IsSymmetrical = false;
            merged._extension = new Length(totalExtension);
            merged._aftExtension = new Length(totalExtension / 2);
            merged.Position = new Length(startPosition + totalExtension / 2);
            merged.Group = 0;
            SplitShaftAtPosition(merged.Position.Amount);
            UpdateShaftProperties(false);
            return merged;
        }

        /// <summary>
        /// Replaces a bearing by a group of reaction points over totalExtension from its aft end:
        /// with no slope change (0) pointsAft points evenly spaced (a single slope); else pointsAft
        /// points up to the slope change and pointsFwd from there on, the point at the change shared
        /// and marked as slope change (a double slope). The bearing stays as the first point, the
        /// others are copies of it; each point covers half the distance to its neighbours. The
        /// group's bearings are given in shaft order.
        /// </summary>
        public void SplitBearing(Bearing bearing, double slopeChangePosition, double totalExtension, int pointsAft, int pointsFwd, out List<Bearing> bearings)
        {
            double start = bearing.PositionAft.Amount;
            var positions = new List<double>();
            if (slopeChangePosition <= 0)
            {
                int n = Math.Max(2, pointsAft);
                for (int i = 0; i < n; i++)
                    positions.Add(start + totalExtension * i / (n - 1));
            }
            else
            {
                int na = Math.Max(2, pointsAft), nf = Math.Max(2, pointsFwd);
                for (int i = 0; i < na; i++)
                    positions.Add(start + slopeChangePosition * i / (na - 1));
                for (int i = 1; i < nf; i++)
                    positions.Add(start + slopeChangePosition + (totalExtension - slopeChangePosition) * i / (nf - 1));
            }

            int group = bearing.Group != 0 ? bearing.Group : (_bearings.Count == 0 ? 1 : _bearings.Max(b => b.Group) + 1);
            string description = bearing.Description;
            bearings = new List<Bearing> { bearing };
            for (int i = 1; i < positions.Count; i++)
            {
                var copy = ObjectXMLSerializer<Bearing>.Clone(bearing);
                copy.Oid = Guid.NewGuid();
                copy.ScriptableName = null;
                copy.DataModel = this;
                foreach (var input in copy.ConditionInputBase)
                {
                    input.Owner = copy;
                    input.OperatingCondition = _operatingConditions.FirstOrDefault(c => c.Oid == input.OperatingCondition.Oid) ?? input.OperatingCondition;
                }
                bearings.Add(copy);
                _bearings.Add(copy);
            }
            for (int i = 0; i < bearings.Count; i++)
            {
                var b = bearings[i];
                double aft = i == 0 ? 0 : (positions[i] - positions[i - 1]) / 2;
                double fwd = i == positions.Count - 1 ? 0 : (positions[i + 1] - positions[i]) / 2;
                b.IsSymmetrical = false;
                b._extension = new Length(aft + fwd);
                b._aftExtension = new Length(aft);
                b.Position = new Length(positions[i]);
                b.Group = group;
                b.Description = positions.Count > 1 ? description + "." + (i + 1) : description;
                b.SlopeChange = false;
            }
            if (slopeChangePosition > 0)
                bearings[Math.Max(2, pointsAft) - 1].SlopeChange = true;
            foreach (var p in positions)
                SplitShaftAtPosition(p);
            UpdateShaftProperties(false);
        }

        #endregion

        #region Picture

        /// <summary>
        /// A side view of the shaft line at the given size (length to width, diameters to height),
        /// with the bearings below it, highlighted when asked, and in the open shaft results the
        /// elements open in the condition marked; for the printer in black and grey.
        /// </summary>
        public Image GetShaft2DImage(int width, int height, bool isHilightBearings, bool openShaftResult, OperatingCondition oc, bool toPrinter)
        {
            if (_elements.Count == 0 || TotalLength <= 0 || MaxShaftDiameter <= 0)
                return null;
            var bitmap = new Bitmap(width, height);
            using (var g = Graphics.FromImage(bitmap))
            {
                double sx = width / TotalLength, sy = height * 0.7 / MaxShaftDiameter;
                float mid = height * 0.35f;
                var shaftBrush = toPrinter ? Brushes.LightGray : Brushes.SteelBlue;
                foreach (var e in ElementsByPosition)
                {
                    var brush = openShaftResult && oc != null && e.IsOpenInCondition(oc) ? (toPrinter ? Brushes.Black : Brushes.Red) : shaftBrush;
                    float x0 = (float)(e.Position.Amount * sx), x1 = (float)(e.PositionFwd.Amount * sx);
                    float ra = (float)(e.DiameterOuterAft.Amount * sy / 2), rf = (float)(e.DiameterOuterFwd.Amount * sy / 2);
                    var outline = new[] { new PointF(x0, mid - ra), new PointF(x1, mid - rf), new PointF(x1, mid + rf), new PointF(x0, mid + ra) };
                    g.FillPolygon(brush, outline);
                    g.DrawPolygon(Pens.Black, outline);
                }
                var bearingBrush = isHilightBearings ? (toPrinter ? Brushes.Black : Brushes.OrangeRed) : Brushes.DarkGray;
                foreach (var b in _bearings)
                {
                    float x = (float)(b.PositionAft.Amount * sx), w = Math.Max(2f, (float)(b.Extension.Amount * sx));
                    float top = mid + (float)(b.DiamInner * sy / 2);
                    g.FillRectangle(bearingBrush, x, top, w, Math.Max(2f, height - top - 1));
                }
            }
            return bitmap;
        }

        #endregion
    }
}
