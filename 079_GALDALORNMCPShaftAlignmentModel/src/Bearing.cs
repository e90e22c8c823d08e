/*
 * Models one bearing of a shaft line and keeps its inputs consistent with the data model that owns
 * the shafts and the other bearings. A bearing holds its reaction position, its aft and forward
 * extensions, clearance and diameters, and the per-operating-condition entries, together with
 * optimization bounds and lubrication and stiffness inputs. While
 * ObjectXMLSerializerHelper.IsSerializing is false, most setters validate their value and many
 * copy it to the other bearings that share a non-zero Group; some do this only when this bearing
 * is the first member of its BearingGroup. Changing the aft extension of a non-symmetrical bearing
 * merges and resizes shafts in the model and moves the reaction point. The Position setter then
 * recomputes the diameters from the shafts found there. Setting one of several flags to true
 * clears it on every other bearing in the model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.ShaftAlignment.Solver;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.Common.Graphics;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Reaches other objects only through its DataModel: shaft lookups by position, BearingGroups
    /// for group-wide values, and Bearings for model-wide flags. Most setters test
    /// ObjectXMLSerializerHelper.IsSerializing and, while it is set, store the value plainly,
    /// without range checks and without touching other bearings.
    /// </summary>
    [TypeConverter(typeof(BearingTypeConverter))]
    public class Bearing : ModelElementBase, ILubrication
    {
        /// <summary>
        /// Total extension used by the parameterless and four-argument constructors. It is paired
        /// with an aft part of 0.04, exactly half, so a default bearing passes the IsSymmetrical
        /// test: 40 mm against 80 mm / 2.
        /// </summary>
        public const double DefaultExtension = 0.08;

        /// <summary>
        /// Used by Clone and CloneConditionalInput. It sets only the two extension amounts and
        /// assigns no data model, position, diameters or Oid.
        /// </summary>
        public Bearing()
        {
            _extension.Amount = DefaultExtension;
            _aftExtension.Amount = 0.04;
        }

        /// <summary>
        /// Passes the default extension 0.08 and aft part 0.04, so the new bearing starts out
        /// symmetrical.
        /// </summary>
        public Bearing(DataModel model, string description, double reactionpos, double clearance)
            : this (model, description, reactionpos, clearance, DefaultExtension, 0.04)
        {
        }

        /// <summary>
        /// The model must not be null, because the shaft lookups below dereference it.
        /// _positionPrevious starts equal to the reaction position, so PositionPrevious reports
        /// that stored value rather than falling back.
        /// </summary>
        public Bearing(DataModel model, string description, double reactionpos, double clearance, double extension, 
            double aftExtension)
        {
            _extension.Amount = extension;
            _aftExtension.Amount = aftExtension;
            _dataModel = model;
            _description = description;
            _position = new Length(reactionpos);
            _positionPrevious = reactionpos;
            _clearance.Amount = clearance;

            // Set default bearing diameters
            Shaft s = _dataModel.FindShaftAtPosition(reactionpos - 0.001);
            // The probes just below and just above the reaction position find the shaft ending at
            // the bearing and the shaft starting there. When the position falls inside one shaft,
            // both probes can land on that same shaft.
            Shaft n = _dataModel.FindShaftAtPosition(reactionpos + 0.001);

            double diampos = 0;

            if (s != null)
            {
                diampos = s.DiameterOuterFwd.Amount;
            }

            // Takes the larger of the below-side shaft's forward outer diameter and the above-side
            // shaft's aft outer diameter, so the bore fits both. Example: 0.60 below and 0.65
            // above with clearance 0.001 give DiamInner 0.651 and DiamOuter 0.651 × 1.2 = 0.7812.
            // With no shaft on either side, diampos stays 0 and DiamInner equals the clearance.
            if ((n != null) && (n.DiameterOuterAft.Amount > diampos))
            {
                diampos = n.DiameterOuterAft.Amount;
            }

            // Assigned through the DiamInner setter so DiameterInnerFacade follows. The outer
            // diameter is written straight to its field.
            DiamInner = diampos + clearance;
            _diamOuter = _diamInner * 1.2;

            // A fresh identity for every bearing built here; Clone carries the source's identity
            // over instead. AdjustOptimization and AcceptMoveOperation tell this bearing apart
            // from the others by this identity.
            _oid = Guid.NewGuid();
        }

        /// <summary>
        /// Builds a new list on every read, holding the same entry objects in the current order of
        /// conditionalInput. Unlike ConditionalInput, it does not sort first.
        /// </summary>
        [XmlIgnore]
        public override IEnumerable<ConditionDependentProperties> ConditionInputBase
        {
            get { return conditionalInput.Cast<ConditionDependentProperties>().ToList(); }
        }

        /// <summary>
        /// Each read sorts conditionalInput in place by OperatingConditionIndex and returns a new
        /// BindingList with the same entry objects. Adding or removing items on the returned list
        /// does not reach conditionalInput, but edits made to an entry do. Example: backing entries
        /// with indexes 2, 0, 1 are left as 0, 1, 2 just by reading this property.
        /// </summary>
        [XmlIgnore]
        public BindingList<ConditionDependentPropertiesBearing> ConditionalInput
        {
            get
            {
                BindingList<ConditionDependentPropertiesBearing> bindingList = new BindingList<ConditionDependentPropertiesBearing>();
                conditionalInput.Sort((i1, i2) => i1.OperatingConditionIndex.CompareTo(i2.OperatingConditionIndex));

                foreach (ConditionDependentPropertiesBearing conditionDependentPropertiesBearing in conditionalInput)
                {
                    bindingList.Add(conditionDependentPropertiesBearing);
                }
                return bindingList;
            }
        }

        /// <summary>
        /// Public backing list. AddConditionalInput appends unsorted; the list is sorted only when
        /// ConditionalInput is read or UpdateConditionDependentInput runs.
        /// </summary>
        public List<ConditionDependentPropertiesBearing> conditionalInput = new List<ConditionDependentPropertiesBearing>();
        /// <summary>
        /// Keeps only bearing-specific entries: null and any other ConditionDependentProperties
        /// subtype are dropped without an error. Duplicates are not checked.
        /// </summary>
        public override void AddConditionalInput(ConditionDependentProperties cdp)
        {
            ConditionDependentPropertiesBearing cdpb = cdp as ConditionDependentPropertiesBearing;

            if (cdpb != null)
            {
                conditionalInput.Add(cdpb);
            }
        }

        /// <summary>
        /// Scans the whole list and remembers the last index whose Oid matches. With duplicate Oids
        /// only the last copy is removed, and an unknown Oid leaves the list unchanged.
        /// </summary>
        public override void DeleteConditionalInput(ConditionDependentProperties cdp)
        {
            int index = -1;
            for (int i = 0; i < conditionalInput.Count; i++)
            {
                if (conditionalInput[i].Oid == cdp.Oid)
                {
                    index = i;
                }
            }
            if (index >= 0)
            {
                conditionalInput.RemoveAt(index);
            }
        }

        /// <summary>
        /// Stored symmetry choice. IsSymmetrical also requires the two extensions to match. The
        /// Extension and AftExtension setters read this field, not the computed property.
        /// </summary>
        private bool _isSymmetrical = true;
        /// <summary>
        /// Adds an entry for each operating condition that lacks one, but only while there are
        /// fewer entries than conditions. With an equal or larger count, nothing is added. The list
        /// is then sorted by condition index before the base class step runs.
        /// </summary>
        public override void UpdateConditionDependentInput(DataModel model)
        {
            if (ConditionalInput.Count < model.GetOperatingConditionsWithIndex().Count)
            {
                for (int n = 0; n < model.GetOperatingConditionsWithIndex().Count; n++)
                {
                    if (!HasConditionalInput(model.GetOperatingConditionsWithIndex()[n]))
                    {
                        AddConditionalInput(new ConditionDependentPropertiesBearing (model.GetOperatingConditionsWithIndex()[n], this));
                    }
                }
            }

            conditionalInput.Sort((i1, i2) => i1.OperatingConditionIndex.CompareTo(i2.OperatingConditionIndex));
            
            base.UpdateConditionDependentInput(model);
        }

        /// <summary>
        /// Internal, so code elsewhere in the assembly can change the amount without the checks,
        /// shaft reshaping and symmetry update done by the AftExtension and Extension setters.
        /// </summary>
        internal Length _aftExtension = new Length();

        internal Length _extension = new Length();

        /// <summary>
        /// Aft end of the bearing: reaction position minus aft extension, for example 5.00 − 0.04 =
        /// 4.96. A new Length is built on every read. The forward end is Position + FwdExtension.
        /// </summary>
        public Length PositionAft
        {
            get { return new Length(_position.Amount - _aftExtension.Amount); }
        }

        /// <summary>
        /// Zero until assigned; PositionPrevious treats zero or less as unset.
        /// </summary>
        private double _positionPrevious;

        private Length _position = new Length();
        /// <summary>
        /// ReadOnly only affects property grids. Code such as the AftExtension setter still assigns
        /// Position.
        /// </summary>
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (large)")]
        [Description("Position of bearing")]
        [Category("\r\r\r\r\rGeneral")]
        [ReadOnly(true)]
        public override Length Position
        {
            get { return _position; }
            set
            {
                if (value == null)
                {
                    return;
                }
                // Lengths compare by amount. Writing back an equal amount changes nothing and does
                // not rerun the diameter update.
                if (_position == value)
                {
                    return;
                }
                // A new Length is stored, so a Length shared with a clone or an earlier reader
                // keeps its old amount.
                _position = new Length(value.Amount);
                AdjustBearingDiameters();
            }
        }

        [XmlIgnore]
        public double PositionPrevious
        {
            // A stored value of zero or less falls back to the current reaction position. A
            // bearing built by the parameterless constructor therefore reports where it is now.
            get
            {
                if (_positionPrevious <= 0)
                {
                    return _position.Amount;
                }

                return _positionPrevious;
            }

            set
            {
                if (_positionPrevious == value)
                {
                    return;
                }
                _positionPrevious = value;
            }
        }

        /// <summary>
        /// Set to 1.2 times the inner diameter by the constructor and by AdjustBearingDiameters.
        /// The setter stores any value unchecked; HasAcceptableInput reports it when it is below
        /// DiamInner.
        /// </summary>
        private double _diamOuter;
        public double DiamOuter
        {
            get { return _diamOuter; }
            set { _diamOuter = value; }
        }

        private double _diamInner;
        public double DiamInner
        {
            get { return _diamInner; }
            // Mirrors the new inner diameter into DiameterInnerFacade unless SetDiameterInner is
            // true, or unless serialization is running and the facade already holds a positive
            // amount, so that value is kept. The existing facade Length has its amount changed; it
            // is not replaced.
            set
            {
                _diamInner = value;
                if (!(ObjectXMLSerializerHelper.IsSerializing && _diameterInnerFacade.Amount > 0) && !SetDiameterInner)
                {
                    _diameterInnerFacade.Amount = _diamInner;
                }
            }
        }

        /// <summary>
        /// When false, DiameterInnerFacade tracks DiamInner. When true, the facade keeps whatever
        /// positive value was set.
        /// </summary>
        [Description("Indicate if user specify the value of 'DiameterInnerFacader' for calculation of 'projected area'.")]
        [Category("\r\r\r\r\rGeneral")]
        public bool SetDiameterInner
        {
            get;
            set;
        }

        /// <summary>
        /// Used only by AreaProjected.
        /// </summary>
        private Length _diameterInnerFacade = new Length();
        [Description("Set bearing inner diameter which is only used for the 'projected area' calculation.")]
        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(DiameterInnerFacadeTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (very small)")]
        public Length DiameterInnerFacade
        {
            get
            {
                return _diameterInnerFacade;
            }
            // Outside serialization, a value is taken only when SetDiameterInner is true and the
            // amount is positive. Otherwise the assignment becomes a reset of the existing facade
            // to DiamInner. Example: with SetDiameterInner false and DiamInner 0.651, assigning
            // 0.7 leaves 0.651. During serialization any value, zero included, is stored.
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (SetDiameterInner && value.Amount > 0)
                    {
                        _diameterInnerFacade = value;
                    }
                    else
                    {
                        _diameterInnerFacade.Amount = DiamInner;
                    }
                }
                else
                {
                    _diameterInnerFacade = value;
                }
            }
        }

        private Length _clearance = new Length();
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (very small)")]
        [Description("Diametrical clearance of bearing")]
        [Category("\r\r\r\r\rGeneral")]
        public Length Clearance
        {
            get { return _clearance; }
            // Outside serialization, accepts 0 up to 1 metre inclusive; a negative or larger value
            // throws before anything is stored. A new clearance does not recompute DiamInner here;
            // that happens in AdjustBearingDiameters, which the Position setter runs on a real
            // position change.
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (value.Amount < 0)
                    {
                        throw new NmcpException("Clearance should be greater than 0.0.");
                    }
                    if (value > 1 * Length.Meter)
                    {
                        throw new NmcpException("Clearance should be no greater than 1 m.");
                    }
                }
                _clearance = value;
            }
        }

        /// <summary>
        /// Total extension times the facade diameter, for example 0.08 × 0.651 = 0.05208. It uses
        /// the facade, so a user-set facade changes this area while DiamInner stays as it was.
        /// </summary>
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Area")]
        [Description("Area projected")]
        [Category("\r\r\r\r\rGeneral")]
        [ReadOnly(true)]
        public Area AreaProjected
        {
            get
            {
                return new Area(_extension.Amount * DiameterInnerFacade.Amount);
            }
        }

        /// <summary>
        /// Stored as given, with no range check. GetBearingVisualExtensionLines draws with it when
        /// asked for the vertical view.
        /// </summary>
        private Length _offsetVertical = new Length();
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (very small)")]
        [Description("Vertical offset")]
        [Category("\r\r\r\r\rGeneral")]
        public Length OffsetVertical
        {
            get { return _offsetVertical; }
            set { _offsetVertical = value; }
        }

        private Length _offsetHorizontal = new Length();
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (very small)")]
        [Description("Horizontal offset")]
        [Category("\r\r\r\r\rGeneral")]
        public Length OffsetHorizontal
        {
            get { return _offsetHorizontal; }
            set { _offsetHorizontal = value; }
        }

        /// <summary>
        /// Zero means no group: every group-wide setter tests Group != 0 before copying a value.
        /// Members share this number, which is matched against BearingGroup.GroupId.
        /// </summary>
        private int _group;
        [TypeConverter(typeof(BearingGroupTypeConverter))]
        [Description("Group Id of bearings")]
        [Category("\r\r\r\r\rGeneral")]
        public int Group
        {
            get { return _group; }
            set { _group = value; }
        }

        [Description("Indicate whether bearing is symmetrical or not")]
        [Category("\r\r\r\r\rGeneral")]
        public bool IsSymmetrical
        {
            // Both conditions are needed: the stored flag, and a difference under 1e-06 mm once
            // both lengths are in millimetres. Example: extension 80 mm with aft 40 mm gives 0 and
            // true. Aft 39.9 mm gives false even if the flag is set.
            get
            {
                // judge if bearing is symmetrical comparing AftExtension with half of Extension
                return _isSymmetrical && Math.Abs(_aftExtension.ConvertTo(Length.Millimeter) -
                    _extension.ConvertTo(Length.Millimeter) / 2) < 1e-06;
            }
            // Turning symmetry on first assigns half the extension to AftExtension while
            // _isSymmetrical may still be false. That assignment then takes the non-symmetrical
            // path, which moves the reaction point and reshapes shafts; only afterwards is the
            // flag stored. Turning symmetry off changes nothing else.
            set
            {
                if (value)
                {
                    AftExtension = Extension / 2;
                }
                _isSymmetrical = value;
            }
        }

        [Description("Extension of bearing (only used for pressure calculation based on projected area)")]
        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (small)")]        
        public Length Extension
        {
            get { return _extension; }
            // Outside serialization, the new total must be positive and below 1000 m. It must also
            // be no smaller than AftExtension when the bearing is not symmetrical, and must pass
            // the collision check below.
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (value.Amount <= 0)
                    {
                        throw new NmcpException("Extension should be greater than zero.");
                    }
                    if (value >= 1000 * Length.Meter)
                    {
                        throw new NmcpException("Extension should be smaller than 1000 m.");
                    }
                    if (value < AftExtension && !_isSymmetrical)
                    {
                        throw new NmcpException("Extension should be no smaller than AftExtension.");
                    }

                    // Compares against the bearing stored at this bearing's Index in the model's
                    // list. It throws when this aft end plus the new extension would pass that
                    // bearing's aft end while this aft end lies before it. The check is skipped
                    // when Index is outside the list.
                    if (_dataModel != null && Index < _dataModel.Bearings.Count)
                    {
                        Bearing thisBearing = _dataModel.Bearings[Index];
                        if (PositionAft + value > thisBearing.PositionAft && PositionAft < thisBearing.PositionAft)
                        {
                            throw new NmcpException("Extension should not collide with other bearing.");
                        }
                    }
                }
                // The new Length replaces the old object; its amount is not copied into it. A
                // symmetrical bearing then gets half as its aft extension: 0.10 gives AftExtension
                // 0.05 and FwdExtension 0.05. Because _isSymmetrical is true at that point, the
                // AftExtension setter only stores the value and leaves the reaction point where it
                // is.
                _extension = value;
                if (_isSymmetrical && !ObjectXMLSerializerHelper.IsSerializing)
                {
                    AftExtension = value / 2;
                }
            }
        }

        [Description("Aft extension of bearing")]
        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(AftExtensionTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (small)")]   
        public Length AftExtension
        {
            get { return _aftExtension; }
            // Outside serialization, the value must lie between 0 and Extension. A symmetrical
            // bearing just stores it. Otherwise the aft end of the bearing stays where it is and
            // the reaction point moves by the change. Shafts in the data model are reshaped so
            // that a shaft joint still lies at the reaction point.
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (value.Amount < 0)
                    {
                        throw new NmcpException("Aft extension of bearing should be greater than or equal to zero ");
                    }
                    if (value > Extension)
                    {
                        throw new NmcpException("AftExtension should be no larger than Extension.");
                    }
                    if (!_isSymmetrical && value <= Extension)
                    {
                        // Positive when the aft extension shrinks. Example: old 0.04, new 0.03 at
                        // Position 5.00 gives deltaLength 0.01 and startPos 4.99. The aft end then
                        // stays at 4.99 − 0.03 = 4.96, the same as 5.00 − 0.04 before.
                        double deltaLength = _aftExtension.Amount - value.Amount;

                        double startPos = Position.Amount - deltaLength;

                        // Both boundaries are read while _aftExtension still holds the old value,
                        // so they describe the old span. Reading them after the assignment would
                        // merge the wrong ranges.
                        double oldAftBoundary = Position.Amount - AftExtension.Amount;
                        double oldFwdBoundary = Position.Amount + FwdExtension.Amount;

                        _aftExtension = value;

                        if (_dataModel != null)
                        {
                            // Called before any shaft is merged or resized, so the model drops its
                            // bearing position information while the shaft layout changes.
                            _dataModel.ClearBearingPositionInfo();

                            //Merge shafts into one for two situations:
                            //1) Merge shafts between the old aft boundary and the reaction point
                            if (Math.Abs(oldAftBoundary - Position.Amount) > 1e-06)
                            {
                                // The probe ends stay 0.0001 inside the span, so shafts that only
                                // touch a boundary are left out. A merge needs at least two
                                // shafts, and a side of zero length is skipped by the test above.
                                List<Shaft> underBearing = _dataModel.FindShaftsUnderBearing(oldAftBoundary + 0.0001, Position.Amount - 0.0001);
                                if (underBearing.Count >= 2)
                                {
                                    _dataModel.MergeShafts(underBearing);
                                }
                            }
                            
                            //2) Merge shafts between the reaction point and the old fwd boundary
                            if (Math.Abs(oldFwdBoundary - Position.Amount) > 1e-06)
                            {
                                List<Shaft> underBearing = _dataModel.FindShaftsUnderBearing(Position.Amount + 0.0001, oldFwdBoundary - 0.0001);
                                if (underBearing.Count >= 2)
                                {
                                    _dataModel.MergeShafts(underBearing);
                                }
                            }

                            // After merging, finds the shafts just below and just above the
                            // reaction point. The upper probe is skipped when it would fall at or
                            // past the model's total length.
                            Shaft shaftFwdDR = _dataModel.FindShaftAtPosition(Position.Amount - 0.001);
                            Shaft shaftAftDR = Position.Amount + 0.001 < _dataModel.TotalLength ? _dataModel.FindShaftAtPosition(Position.Amount + 0.001) : null;

                            // Acts only when the reaction point sits on a joint between two
                            // different shafts, compared by Index.
                            if (shaftFwdDR != null && shaftAftDR != null && shaftFwdDR.Index != shaftAftDR.Index)
                            {
                                // Normal case, where neither shaft would shrink to zero length:
                                // the joint follows the reaction point. The lower shaft is
                                // shortened by deltaLength, and the upper shaft starts deltaLength
                                // earlier and grows by the same amount. Example with deltaLength
                                // 0.01: lower length 3.00 becomes 2.99; upper start 5.00 and
                                // length 2.00 become 4.99 and 2.01.
                                if (Math.Abs(shaftFwdDR.Length.Amount - deltaLength) > 1e-06
                                    && Math.Abs(shaftAftDR.Length.Amount + deltaLength) > 1e-06)
                                {
                                    shaftFwdDR.Length = new Length(shaftFwdDR.Length.Amount - deltaLength);
                                    shaftAftDR.Position = new Length(shaftAftDR.Position.Amount - deltaLength);
                                    shaftAftDR.Length = new Length(shaftAftDR.Length.Amount + deltaLength);
                                }
                                else if (Math.Abs(shaftAftDR.Length.Amount + deltaLength) < 1e-06)
                                {
                                    // The upper shaft would shrink to nothing, which happens when
                                    // the aft extension grows by exactly its length. The lower
                                    // shaft takes over that span, its forward position is
                                    // refreshed, and the upper shaft is deleted.
                                    shaftFwdDR.Length = new Length(shaftFwdDR.Length.Amount - deltaLength);
                                    shaftFwdDR.PositionFwd = shaftFwdDR.Position + shaftFwdDR.Length;
                                    _dataModel.DeleteShaft(shaftAftDR);
                                }
                                else if (Math.Abs(shaftFwdDR.Length.Amount - deltaLength) < 1e-06)
                                {
                                    // The lower shaft would shrink to nothing. The upper shaft
                                    // absorbs its span and the lower shaft is deleted.
                                    shaftAftDR.Position = new Length(shaftAftDR.Position.Amount - deltaLength);
                                    shaftAftDR.Length = new Length(shaftAftDR.Length.Amount + deltaLength);
                                    _dataModel.DeleteShaft(shaftFwdDR);
                                }
                            }
                            
                            // The model is told the new reaction position before Position itself
                            // changes. The Position assignment that follows also reruns
                            // AdjustBearingDiameters against the reshaped shafts, and it runs even
                            // when no data model is attached.
                            _dataModel.ChangeBearingPosition(this, startPos);
                        }
                        Position = new Length(startPos);
                    }
                    else
                    {
                        _aftExtension = value;
                    }
                }
                else
                {
                    _aftExtension = value;
                }

            }
        }

        [Description("Fwd extension of bearing")]
        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (small)")]  
        [ReadOnly(true)]
        public Length FwdExtension
        {
            // Derived and never stored: Extension − AftExtension, for example 0.08 − 0.03 = 0.05.
            // It is zero when AftExtension equals Extension.
            get { return Extension - AftExtension; }
        }

        private bool _slopeChange;
        [Description("Slope change")]
        [Category("\r\r\r\r\rGeneral")]
        public bool SlopeChange
        {
            get { return _slopeChange; }
            // Setting true clears the flag on every other bearing in the model by writing their
            // field directly, so their setters do not run. Setting false clears only this bearing.
            // During serialization the value is stored as is.
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (_slopeChange != value)
                    {
                        if (value && DataModel != null)
                        {
                            foreach (Bearing bearing in DataModel.Bearings)
                            {
                                if (bearing != this)
                                {
                                    bearing._slopeChange = false;
                                }
                            }
                        }
                        _slopeChange = value;
                    }
                }
                else
                {
                    _slopeChange = value;
                }
            }
        }

        public bool IsMultipleSupport { get; set; }

        private double _kinematicViscosity;
        [Description("Minimum kinematic viscosity [cSt] of the lubricant at 40 [degC] bearing temperature")]
        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(BearingKinematicViscosityTypeConverter))]
        [Browsable(true)]
        public double KinematicViscosity
        {
            get { return _kinematicViscosity; }
            // Outside serialization a negative value throws; zero is accepted. The value is copied
            // to the rest of the group only when this bearing is the first member of its
            // BearingGroup; set on any other member, it changes just that bearing. When several
            // groups carry the same id, the loop keeps the last match.
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (value < 0)
                    {
                        throw new NmcpException("Kinematic viscosity should be greater than 0.0.");
                    }
                    if (DataModel != null && Group != 0)
                    {
                        BearingGroup bg = null;
                        foreach (BearingGroup group in DataModel.BearingGroups)
                        {
                            if (group.GroupId == Group)
                            {
                                bg = group;
                            }
                        }
                        if (bg != null)
                        {
                            if (Index == bg.Bearings[0].Index)
                            {
                                foreach (Bearing bg_bearing in bg.Bearings)
                                {
                                    if (bg_bearing != this && bg_bearing.Group == Group)
                                    {
                                        bg_bearing._kinematicViscosity = value;
                                    }
                                }
                            }
                        }
                    }
                }
                _kinematicViscosity = value;


            }
        }

        private bool _bearingsOnLine;
        [Description("Keep all bearings forward (right) of selected bearing on a straight line (used in optimization routine)")]
        [Category("\r\rOptimization data")]
        public bool BearingsOnLine
        {
            get { return _bearingsOnLine; }
            // Setting true clears BearingsOnLine and AllowInclination on every other bearing in
            // the model, through direct field writes. Setting false touches only this bearing.
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (_bearingsOnLine != value)
                    {
                        if (value && DataModel != null)
                        {
                            foreach (Bearing bearing in DataModel.Bearings)
                            {
                                if (bearing != this)
                                {
                                    bearing._bearingsOnLine = false;
                                    bearing._allowInclination = false;
                                }
                            }
                        }
                        _bearingsOnLine = value;
                    }
                }
                else
                {
                    _bearingsOnLine = value;
                }
            }
        }

        private bool _allowInclination;
        [Description("Allow engine bearings to be inclined or not (used in combination with 'BearingsOnLine' property for optimization")]
        [Category("\r\rOptimization data")]
        [TypeConverter(typeof(OptimizationAllowInclinationTypeConverter))]
        public bool AllowInclination
        {
            get { return _allowInclination; }
            // Outside serialization, a change is taken only while this bearing's BearingsOnLine is
            // true; otherwise the assignment is dropped without an error. Turning BearingsOnLine
            // off does not reset this flag.
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (_allowInclination != value && _bearingsOnLine)
                    {
                        _allowInclination = value;
                    }
                }
                else  // if serializing
                {
                    _allowInclination = value;
                }
            }
        }
        
        [Description("Offsets")]
        [Category("\r\r\r\rCondition dependent")]
        [Editor(typeof(BearingOffsetsEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlIgnore]
        public string Offsets
        {
            // Summary text for the property grid. It starts as the first entry of
            // ConditionDependentState and switches to the second as soon as any condition has a
            // non-zero value in wear, hull deflection, reaction point correction, either thermal
            // expansion or vertical offset correction. The null test reads ConditionalInput, which
            // sorts the backing list as a side effect.
            get
            {
                string displayedValue = SaUtilities.ConditionDependentState[0];
                if (ConditionalInput != null)
                {
                    if(conditionalInput.Any(cdpb => !DoubleHelper.AreEqual(cdpb.Wear.Amount, 0) ||
                                                     !DoubleHelper.AreEqual(cdpb.HullDeflection.Amount, 0) ||
                                                     !DoubleHelper.AreEqual(cdpb.PositionReactionPointCorrection.Amount, 0) ||
                                                     !DoubleHelper.AreEqual(cdpb.ThermalExpansionHorizontal.Amount, 0) ||
                                                     !DoubleHelper.AreEqual(cdpb.ThermalExpansionVertical.Amount, 0) ||
                                                     !DoubleHelper.AreEqual(cdpb.VerticalOffsetCorrection.Amount, 0)))
                    {
                        displayedValue = SaUtilities.ConditionDependentState[1];
                    }
                }
                return displayedValue;
            }
        }

        /// <summary>
        /// Starts at 1.0. The OilType setter overwrites it whenever the oil type is set outside
        /// serialization.
        /// </summary>
        private double _viscosityParameter = 1.0;
        [Category("\r\r\r\r\rGeneral")]
        [Description("The viscosity parameter is based on findings in tests with biodegradable lubricants and mineral oils performed by MELVENIX. It is used to differentiate between mineral oil and EAL’s in the calculation of minimum required shaft rotational speed. (mineral oil = 1.0 / EAL = 0.75)")]
        [TypeConverter(typeof(ViscosityParameterTypeConverter))]
        [Browsable(true)]
        public double ViscosityParameter
        {
            get { return _viscosityParameter; }
            // Range (0, 1] outside serialization: 0 and anything above 1 throw, while 0.75 and 1
            // pass. The group copy runs before this bearing stores its value and goes through each
            // member's own setter, which validates again.
            set 
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if(value <=0 || value >1)
                        throw new NmcpException($"ViscosityParameter = {value} [-], it is out of range (0, 1]");

                    if(DataModel != null && Group !=0)
                    {
                        SetPropertyValueInSameGroup<double>(nameof(ViscosityParameter), value);
                    }

                    _viscosityParameter = value;
                } 
                else
                {
                    _viscosityParameter = value;
                }
            
            }
        }

        /// <summary>
        /// Copies a value by calling the named public setter on each other member of the group
        /// found by Group id. Only the first member of the group copies; on the other members the
        /// same test fails, so their setters do not call back. An unknown property name does
        /// nothing, because GetProperty then returns null.
        /// </summary>
        private void SetPropertyValueInSameGroup<T>(string propertyName, T value)
        {
            BearingGroup bg = DataModel.BearingGroups.FirstOrDefault(group => group.GroupId == Group);
            if (bg != null && Index == bg.Bearings[0].Index)
            {
                foreach (Bearing bg_bearing in bg.Bearings)
                {
                    if (bg_bearing != this && bg_bearing.Group == Group)
                    {
                        typeof(Bearing).GetProperty(propertyName)?.SetValue(bg_bearing, value);
                    }
                }
            }
        }

        /// <summary>
        /// Not used by the alignment calculation here. The setter requires a non-negative value,
        /// zero included, and copies it to the group in the same way as ViscosityParameter.
        /// </summary>
        private Length _chamferingLength = new Length();
        [TypeConverter(typeof(ChamferingTypeConverter))]
        [Category("\r\r\r\r\rGeneral")]
        [Description("The chamfering length at bearing each end.\n\rThis parameter has no influence to the alignment calculation, just to show the vertical offset of the fwd end and aft end of the after stern tube bearing with considering of chamfering length.")]
        [SaDisplayFormat(UnitName = "Length (small)")]
        [Browsable(false)]
        public Length ChamferingLength
        {
            get { return _chamferingLength; }
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (value.Amount < 0)
                    {
                        throw new NmcpException("Chamfering length should be greater than 0.0.");
                    }

                    if (DataModel != null && Group != 0)
                    {
                        SetPropertyValueInSameGroup<Length>(nameof(ChamferingLength), value);
                    }

                    _chamferingLength = value;
                }
                else
                {
                    _chamferingLength = value;
                }
            }
        }

        [TypeConverter(typeof(SetOffsetLimitsTypeConverter))]
        [Description("Set offset limitations")]
        [Category("\r\rOptimization data")]
        public bool SetOffsetLimits { get; set; }
        private Length _minOffsetVertical = new Length(0);
        [Description("Offset bound for optimization routine")]
        [Category("\r\rOptimization data")]
        [TypeConverter(typeof(OptimizationOffsetTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (very small)")]
        public Length MinOffsetVertical
        {
            get { return _minOffsetVertical; }
            // Stores a value only when it differs from the current one and the current field is
            // not null. Once null has been stored, every later assignment is ignored.
            set { if (_minOffsetVertical != null && _minOffsetVertical != value) _minOffsetVertical = value; }
        }
        private Length _maxOffsetVertical = new Length(0);
        [Description("Offset bound for optimization routine")]
        [Category("\r\rOptimization data")]
        [TypeConverter(typeof(OptimizationOffsetTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (very small)")]
        public Length MaxOffsetVertical
        {
            get { return _maxOffsetVertical; }
            set { if (_maxOffsetVertical != null && _maxOffsetVertical != value) _maxOffsetVertical = value; }
        }

        [Description("Set pressure limitations")]
        [Category("\r\rOptimization data")]
        public bool SetPressureLimits { get; set; }
        /// <summary>
        /// Copies both pressure bounds from this bearing to every other bearing with the same
        /// non-zero Group, told apart by Oid. Fields are written directly, so no setter runs and
        /// nothing is copied onward. Unlike SetPropertyValueInSameGroup, any member can start this.
        /// </summary>
        private void AdjustOptimization()
        {
            if (Group != 0 && DataModel != null)
            {
                foreach (Bearing bearing in DataModel.Bearings)
                {
                    if (bearing.Group == Group && bearing.Oid != Oid)
                    {
                        bearing._maxPressure = MaxPressure;
                        bearing._minPressure = MinPressure;
                    }
                }
            }
        }
        private Pressure _minPressure = new Pressure(0);
        [Description("Minimum projected bearing pressure for use in optimization routine")]
        [Category("\r\rOptimization data")]
        [TypeConverter(typeof(OptimizationPressureTypeConverter))]
        [SaDisplayFormat(UnitName = "Pressure")]
        public Pressure MinPressure
        {
            get { return _minPressure; }
            set
            {
                // Acts only on a different value. It then copies both bounds, not just the
                // minimum, to the group; MaxPressure behaves the same way.
                if (_minPressure != value)
                {
                    _minPressure = value;
                    AdjustOptimization();
                }
            }
        }
        private Pressure _maxPressure = new Pressure(0);
        [Description("Maximum projected bearing pressure for use in optimization routine")]
        [Category("\r\rOptimization data")]
        [TypeConverter(typeof(OptimizationPressureTypeConverter))]
        [SaDisplayFormat(UnitName = "Pressure")]
        public Pressure MaxPressure
        {
            get { return _maxPressure; }
            set
            {
                if (_maxPressure != value)
                {
                    _maxPressure = value;
                    AdjustOptimization();
                }
            }
        }

        /// <summary>
        /// Appended to the descriptions of all eight oilway angle properties.
        /// </summary>
        private const string _oilGrooveAngleDefination = @" Looks from propeller side, bearing top is 0 degree and bearing bottom is 180 deg. 90 deg at starboard and 270 deg at port side.";
        
        private bool _lubricationAnalysis;
        [Description("Set as 'true' if conduct the oil film analysis.")]
        [Category("\rLubrication data")]
        [TypeConverter(typeof(BearingIsStemTubeTypeConverter))]
        public bool LubricationAnalysis
        {
            get { return _lubricationAnalysis; }
            // Same rule as SlopeChange: setting true clears the analysis flag on every other
            // bearing in the model, so the setter leaves at most one bearing with it switched on.
            set 
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (_lubricationAnalysis != value)
                    {
                        if (value && DataModel != null)
                        {
                            foreach (Bearing bearing in DataModel.Bearings)
                            {
                                if (bearing != this)
                                {
                                    bearing._lubricationAnalysis = false;
                                }
                            }
                        }

                        _lubricationAnalysis = value;
                    }
                }
                else
                {
                    _lubricationAnalysis = value;
                }
            }
        }

        private bool _defineSlope;
        [Description("Set as 'true' if using self-defined slope.")]
        [Category("\rLubrication data")]
        [TypeConverter(typeof(DefineSlopeConverter))]
        public bool DefineSlope
        {
            // Returns the stored flag only when the static user check is true; in every other case
            // the getter yields true, whatever was set. The setter still stores the flag and
            // copies it to the group.
            get 
            {
                return PrivanixFunctions.IsCaldeLioUser ? _defineSlope : true;
            }
            // Copies to every other bearing in the model with the same non-zero Group by scanning
            // Bearings. Any member can start it, not only the first of a BearingGroup.
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (_defineSlope != value)
                    {
                        if (DataModel != null && Group != 0)
                        {
                            foreach (Bearing bg_bearing in DataModel.Bearings)
                            {
                                if (bg_bearing != this && bg_bearing.Group == Group)
                                {
                                    bg_bearing._defineSlope = value;
                                }
                            }
                        }
                        _defineSlope = value;
                    }
                }
                else
                {
                    _defineSlope = value;
                }
            }
        }

        private double _bearingDeformRatio = 0.5;
        [Description("The ratio of the bearing’s deformation under load. This parameter defines how much of the bearing’s deformation should be used when calculating the bearing slope.")]
        [Category("\rLubrication data")]
        [TypeConverter(typeof(BearingDeformRatioConverter))]
        public double BearingDeformRatio
        {
            get { return _bearingDeformRatio; }
            // No range check; the default is 0.5. An unchanged value is ignored, and a new one is
            // copied to the group the same way as DefineSlope.
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (_bearingDeformRatio != value)
                    {
                        if (DataModel != null && Group != 0)
                        {
                            foreach (Bearing bg_bearing in DataModel.Bearings)
                            {
                                if (bg_bearing != this && bg_bearing.Group == Group)
                                {
                                    bg_bearing._bearingDeformRatio = value;
                                }
                            }
                        }
                        _bearingDeformRatio = value;
                    }
                }
                else
                {
                    _bearingDeformRatio = value;
                }
            }
        }

        private string _shaftSlopeDefinition = EnumHelper.Description(ShaftSlopeDefinitionEnum.NominalShaftSlope);
        [Description("Nominal shaft slope: Use the nominal shaft slope over each bearing segment together with bearing slope to calculate the relative slope.\n\r\n\rTangential shaft slope: Use the tangential shaft slope at the aft most reaction point of the ASTB together with bearing slope to calculate the relative slope.")]
        [Category("\rLubrication data")]
        [TypeConverter(typeof(ShaftSlopeDefinitionConverter))]
        public string ShaftSlopeDefinition
        {
            get { return _shaftSlopeDefinition; }
            // Validation runs before the serialization test, so an invalid string throws even
            // while a file is being read. The default is the description text of
            // NominalShaftSlope.
            set
            {
                if (ShaftSlopeDefinitionConverter.ValidateValue(value))
                {
                    if (!ObjectXMLSerializerHelper.IsSerializing)
                    {
                        if (_shaftSlopeDefinition != value)
                        {
                            if (DataModel != null && Group != 0)
                            {
                                foreach (Bearing bg_bearing in DataModel.Bearings)
                                {
                                    if (bg_bearing != this && bg_bearing.Group == Group)
                                    {
                                        bg_bearing._shaftSlopeDefinition = value;
                                    }
                                }
                            }
                            _shaftSlopeDefinition = value;
                        }
                    }
                    else
                    {
                        _shaftSlopeDefinition = value;
                    }
                }
                else
                {
                    throw new NmcpException("Not valid shaft slope definition value");
                }
            }
        }

        private string _bearingSlopeDefinition = EnumHelper.Description(BearingSlopeDefinitionEnum.UndeformedBearingSlope);
        [Description("Undeformed bearing slope: Undeformed bearing slope does not take the deformation due to gravity and external loads into account.\n\r\n\rDeformed bearing slope: Deformed bearing slope takes the condition dependent factors such as deformation due to gravity and external loads, thermal expansion, hull deflection and so on into account.")]
        [Category("\rLubrication data")]
        [TypeConverter(typeof(BearingSlopeDefinitionConverter))]
        public string BearingSlopeDefinition
        {
            get { return _bearingSlopeDefinition; }
            // Follows the same order as ShaftSlopeDefinition: validate first, including during
            // serialization, then copy to same-group bearings from any member.
            set
            {
                if (BearingSlopeDefinitionConverter.ValidateValue(value))
                {
                    if (!ObjectXMLSerializerHelper.IsSerializing)
                    {
                        if (_bearingSlopeDefinition != value)
                        {
                            if (DataModel != null && Group != 0)
                            {
                                foreach (Bearing bg_bearing in DataModel.Bearings)
                                {
                                    if (bg_bearing != this && bg_bearing.Group == Group)
                                    {
                                        bg_bearing._bearingSlopeDefinition = value;
                                    }
                                }
                            }
                            _bearingSlopeDefinition = value;
                        }
                    }
                    else
                    {
                        _bearingSlopeDefinition = value;
                    }
                }
                else
                {
                    throw new NmcpException("Not valid bearing slope definition value");
                }
            }
        }

        private string _viscosityGrade = OilFilmAnalysis.ViscosityGrade[0];
        [Description("Viscosity grade")]
        [Category("\rLubrication data")]
        [TypeConverter(typeof(ViscosityGradeConverter))]
        public string ViscosityGrade
        {
            get { return _viscosityGrade; }
            // There is no serialization branch. Every assignment, including one made while
            // loading, is validated and copied to same-group bearings.
            set
            {
                if (ViscosityGradeConverter.ValidateValue(value))
                {
                    if (_viscosityGrade != value)
                    {
                        if (DataModel != null && Group != 0)
                        {
                            foreach (Bearing bg_bearing in DataModel.Bearings)
                            {
                                if (bg_bearing != this && bg_bearing.Group == Group)
                                {
                                    bg_bearing._viscosityGrade = value;
                                }
                            }
                        }
                        _viscosityGrade = value;
                    }
                }
                else
                {
                    throw new NmcpException("Not valid viscosity grade value");
                }
            }
        }

        private string _oilType = GALDALOR.NMCP.ShaftAlignment.Solver.LubricationAnalysis.OilType[0];
        [Description("Oil type")]
        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(OilTypeTypeConverter))]
        [Browsable(true)]
        public string OilType
        {
            get { return _oilType; }
            // Outside serialization, after storing the type, ViscosityParameter is reset through
            // its setter: 0.75 when the type equals the second entry of the solver's OilType list,
            // and 1 for any other type. A value set earlier by hand is overwritten. During
            // serialization the parameter keeps whatever was loaded.
            set
            {
                if (OilTypeTypeConverter.ValidateValue(value))
                {
                    if (!ObjectXMLSerializerHelper.IsSerializing)
                    {
                        if (DataModel != null && Group != 0)
                        {
                            SetPropertyValueInSameGroup(nameof(OilType), value);
                        }
                        _oilType = value;
                        ViscosityParameter = _oilType == GALDALOR.NMCP.ShaftAlignment.Solver.LubricationAnalysis.OilType[1] ? 0.75 : 1;
                    }
                    else
                    {
                        _oilType = value;
                    }
                }
                else
                {
                    throw new NmcpException("Not valid oil type value");
                }
            }
        }

        private Temperature _oilTemperatureInlet = new Temperature (40);
        [Description("Inlet Oil temperature")]
        [Category("\rLubrication data")]
        [TypeConverter(typeof(LubricationTypeConverter))]
        public Temperature OilTemperatureInlet
        {
            get { return _oilTemperatureInlet; }
            // Outside serialization, a new inlet temperature must be at least 0 °C and strictly
            // below MaxOilfilmTemperature; an unchanged value skips the check. Example with inlet
            // 40 and maximum 120: setting inlet 125 throws, but setting the maximum to 130 first
            // and then the inlet to 125 succeeds.
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (_oilTemperatureInlet != value)
                    {
                        if (value.ConvertTo(Temperature.DegreeCelsius) >= 0 && value < _maxOilfilmTemperature)
                        {
                            if (DataModel != null && Group != 0)
                            {
                                foreach (Bearing bg_bearing in DataModel.Bearings)
                                {
                                    if (bg_bearing != this && bg_bearing.Group == Group)
                                    {
                                        bg_bearing._oilTemperatureInlet = value;
                                    }
                                }
                            }
                            _oilTemperatureInlet = value;
                        }
                        else
                        {
                            throw new NmcpException("OilTemperatureInlet should be greater than zero, and less than MaxOilfilmTemperature.");
                        }
                    }
                }
                else
                {
                    _oilTemperatureInlet = value;
                }
            }
        }

        private Temperature _maxOilfilmTemperature = new Temperature(120);
        [Description("Max oil film temperature")]
        [Category("\rLubrication data")]
        [TypeConverter(typeof(LubricationTypeConverter))]
        public Temperature MaxOilfilmTemperature
        {
            get { return _maxOilfilmTemperature; }
            // Must be at least the inlet temperature and at most 130 °C, ends included, whereas
            // the inlet itself must stay strictly below this value.
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (_maxOilfilmTemperature != value)
                    {
                        if (value >= _oilTemperatureInlet && value <= 130 * Temperature.DegreeCelsius)
                        {
                            if (DataModel != null && Group != 0)
                            {
                                foreach (Bearing bg_bearing in DataModel.Bearings)
                                {
                                    if (bg_bearing != this && bg_bearing.Group == Group)
                                    {
                                        bg_bearing._maxOilfilmTemperature = value;
                                    }
                                }
                            }
                            _maxOilfilmTemperature = value;
                        }
                        else
                        {
                            throw new NmcpException("MaxOilfilmTemperature should be greater than OilTemperatureInlet, and less than 130 deg C.");
                        }
                    }
                }
                else
                {
                    _maxOilfilmTemperature = value;
                }
            }
        }

        private Pressure _oilHeadPressure = new Pressure(0);
        [Description("Oil head pressure")]
        [Category("\rLubrication data")]
        [SaDisplayFormat(UnitName = "Pressure")]
        [TypeConverter(typeof(LubricationTypeConverter))]
        public Pressure OilHeadPressure
        {
            get { return _oilHeadPressure; }
            // Checked in bar, and zero is allowed. An unchanged value is ignored; a new one is
            // copied to the group.
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (_oilHeadPressure != value)
                    {
                        if (value.ConvertTo(Pressure.Bar) >= 0)
                        {
                            if (DataModel != null && Group != 0)
                            {
                                foreach (Bearing bg_bearing in DataModel.Bearings)
                                {
                                    if (bg_bearing != this && bg_bearing.Group == Group)
                                    {
                                        bg_bearing._oilHeadPressure = value;
                                    }
                                }
                            }
                            _oilHeadPressure = value;
                        }
                        else
                        {
                            throw new NmcpException("OilHeadPressure should be no less than zero.");
                        }
                    }
                }
                else
                {
                    _oilHeadPressure = value;
                }
            }
        }

        private int _numberOfOilGrooves = 1;
        [Description("Number of oilways")]
        [Category("\rLubrication data")]
        [TypeConverter(typeof(LubricationTypeConverter))]
        public int NumberOfOilGrooves
        {
            get { return _numberOfOilGrooves; }
            // The range 1 to 4 inclusive is enforced even during serialization, because there is
            // no serialization branch: 4 passes and 5 throws. Only the count is copied to the
            // group; the angles are copied by their own setters.
            set
            {
                if (value <= 0)
                {
                    throw new NmcpException("NumberOfOilGrooves should be greater than zero");
                }
                if (value > 4)
                {
                    throw new NmcpException("NumberOfOilGrooves should be smaller than 4");
                }
                if (_numberOfOilGrooves != value)
                {
                    if (DataModel != null && Group != 0)
                    {
                        foreach (Bearing bg_bearing in DataModel.Bearings)
                        {
                            if (bg_bearing != this && bg_bearing.Group == Group)
                            {
                                bg_bearing._numberOfOilGrooves = value;
                            }
                        }
                    }
                    _numberOfOilGrooves = value;
                }
            }
        }

        /// <summary>
        /// Like the other seven oilway angles, this has no range check and no serialization branch.
        /// Any member copies it by direct field write to all other same-group bearings.
        /// </summary>
        private Angle _startPosOilGroove1 = new Angle (0);
        [Description(@"Start position of oilway 1." + _oilGrooveAngleDefination)]
        [Category("\rLubrication data")]
        [TypeConverter(typeof(StartPosOilGrooveTypeConverter))]
        public Angle StartPosOilGroove1
        {
            get { return _startPosOilGroove1; }
            set
            {
                if (_startPosOilGroove1 != value)
                {
                    if (DataModel != null && Group != 0)
                    {
                        foreach (Bearing bg_bearing in DataModel.Bearings)
                        {
                            if (bg_bearing != this && bg_bearing.Group == Group)
                            {
                                bg_bearing._startPosOilGroove1 = value;
                            }
                        }
                    }
                    _startPosOilGroove1 = value;
                }
            }
        }

        private Angle _endPosOilGroove1 = new Angle (0);
        [Description(@"End position of oilway 1." + _oilGrooveAngleDefination)]
        [Category("\rLubrication data")]
        [TypeConverter(typeof(StartPosOilGrooveTypeConverter))]
        public Angle EndPosOilGroove1
        {
            get { return _endPosOilGroove1; }
            set
            {
                if (_endPosOilGroove1 != value)
                {
                    if (DataModel != null && Group != 0)
                    {
                        foreach (Bearing bg_bearing in DataModel.Bearings)
                        {
                            if (bg_bearing != this && bg_bearing.Group == Group)
                            {
                                bg_bearing._endPosOilGroove1 = value;
                            }
                        }
                    }
                    _endPosOilGroove1 = value;
                }
            }
        }

        /// <summary>
        /// Angles for every oilway are stored regardless of NumberOfOilGrooves; a count of 1 does
        /// not clear oilways 2 to 4.
        /// </summary>
        private Angle _startPosOilGroove2 = new Angle (0);
        [Description(@"Start position of oilway 2." + _oilGrooveAngleDefination)]
        [Category("\rLubrication data")]
        [TypeConverter(typeof(StartPosOilGrooveTypeConverter))]
        public Angle StartPosOilGroove2
        {
            get { return _startPosOilGroove2; }
            set
            {
                if (_startPosOilGroove2 != value)
                {
                    if (DataModel != null && Group != 0)
                    {
                        foreach (Bearing bg_bearing in DataModel.Bearings)
                        {
                            if (bg_bearing != this && bg_bearing.Group == Group)
                            {
                                bg_bearing._startPosOilGroove2 = value;
                            }
                        }
                    }
                    _startPosOilGroove2 = value;
                }
            }
        }

        private Angle _endPosOilGroove2 = new Angle (0);
        [Description(@"End position of oilway 2." + _oilGrooveAngleDefination)]
        [Category("\rLubrication data")]
        [TypeConverter(typeof(StartPosOilGrooveTypeConverter))]
        public Angle EndPosOilGroove2
        {
            get { return _endPosOilGroove2; }
            set
            {
                if (_endPosOilGroove2 != value)
                {
                    if (DataModel != null && Group != 0)
                    {
                        foreach (Bearing bg_bearing in DataModel.Bearings)
                        {
                            if (bg_bearing != this && bg_bearing.Group == Group)
                            {
                                bg_bearing._endPosOilGroove2 = value;
                            }
                        }
                    }
                    _endPosOilGroove2 = value;
                }
            }
        }

        private Angle _startPosOilGroove3 = new Angle (0);
        [Description(@"Start position of oilway 3." + _oilGrooveAngleDefination)]
        [Category("\rLubrication data")]
        [TypeConverter(typeof(StartPosOilGrooveTypeConverter))]
        public Angle StartPosOilGroove3
        {
            get { return _startPosOilGroove3; }
            set
            {
                if (_startPosOilGroove3 != value)
                {
                    if (DataModel != null && Group != 0)
                    {
                        foreach (Bearing bg_bearing in DataModel.Bearings)
                        {
                            if (bg_bearing != this && bg_bearing.Group == Group)
                            {
                                bg_bearing._startPosOilGroove3 = value;
                            }
                        }
                    }
                    _startPosOilGroove3 = value;
                }
            }
        }

        private Angle _endPosOilGroove3 = new Angle (0);
        [Description(@"End position of oilway 3." + _oilGrooveAngleDefination)]
        [Category("\rLubrication data")]
        [TypeConverter(typeof(StartPosOilGrooveTypeConverter))]
        public Angle EndPosOilGroove3
        {
            get { return _endPosOilGroove3; }
            set
            {
                if (_endPosOilGroove3 != value)
                {
                    if (DataModel != null && Group != 0)
                    {
                        foreach (Bearing bg_bearing in DataModel.Bearings)
                        {
                            if (bg_bearing != this && bg_bearing.Group == Group)
                            {
                                bg_bearing._endPosOilGroove3 = value;
                            }
                        }
                    }
                    _endPosOilGroove3 = value;
                }
            }
        }

        private Angle _startPosOilGroove4 = new Angle(0);
        [Description(@"Start position of oilway 4." + _oilGrooveAngleDefination)]
        [Category("\rLubrication data")]
        [TypeConverter(typeof(StartPosOilGrooveTypeConverter))]
        public Angle StartPosOilGroove4
        {
            get { return _startPosOilGroove4; }
            set
            {
                if (_startPosOilGroove4 != value)
                {
                    if (DataModel != null && Group != 0)
                    {
                        foreach (Bearing bg_bearing in DataModel.Bearings)
                        {
                            if (bg_bearing != this && bg_bearing.Group == Group)
                            {
                                bg_bearing._startPosOilGroove4 = value;
                            }
                        }
                    }
                    _startPosOilGroove4 = value;
                }
            }
        }

        private Angle _endPosOilGroove4 = new Angle (0);
        [Description(@"End position of oilway 4." + _oilGrooveAngleDefination)]
        [Category("\rLubrication data")]
        [TypeConverter(typeof(StartPosOilGrooveTypeConverter))]
        public Angle EndPosOilGroove4
        {
            get { return _endPosOilGroove4; }
            set
            {
                if (_endPosOilGroove4 != value)
                {
                    if (DataModel != null && Group != 0)
                    {
                        foreach (Bearing bg_bearing in DataModel.Bearings)
                        {
                            if (bg_bearing != this && bg_bearing.Group == Group)
                            {
                                bg_bearing._endPosOilGroove4 = value;
                            }
                        }
                    }
                    _endPosOilGroove4 = value;
                }
            }
        }

        private TranslationalStiffness _stiffnessStructuralStiffnessVertical = new TranslationalStiffness ();
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Stiffness (pedestal)")]
        [Description("Vertical structural stiffness")]
        [Category("\r\r\r\r\rStiffness data")]
        public TranslationalStiffness StiffnessStructuralVertical
        {
            get { return _stiffnessStructuralStiffnessVertical; }
            // Outside serialization a negative amount throws and zero passes. This value is not
            // copied to the group, unlike the whirling and axial stiffness.
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (value.Amount >= 0)
                    {
                        _stiffnessStructuralStiffnessVertical = value;
                    }
                    else
                    {
                        throw new NmcpException("StiffnessStructuralVertical should be no less than 0.0.");
                    }
                }
                else
                {
                    _stiffnessStructuralStiffnessVertical = value;
                }
            }
        }

        private TranslationalStiffness _stiffnessStructuralStiffnessHorizontal = new TranslationalStiffness();
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Stiffness (pedestal)")]
        [Description("Horizontal structural stiffness")]
        [Category("\r\r\r\r\rStiffness data")]
        public TranslationalStiffness StiffnessStructuralHorizontal
        {
            get { return _stiffnessStructuralStiffnessHorizontal; }
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (value.Amount >= 0)
                    {
                        _stiffnessStructuralStiffnessHorizontal = value;
                    }
                    else
                    {
                        throw new NmcpException("StiffnessStructuralHorizontal should be no less than 0.0.");
                    }
                }
                else
                {
                    _stiffnessStructuralStiffnessHorizontal = value;
                }
            }
        }

        private bool _seperateWhirlingStiffness;
        [Description("If it is true user can set a separate stiffness(WhirlingStiffness) and support position(SupportPosition) for the whirling calculation and the StiffnessLubricantFilm and StiffnessStructuralVertical in this bearing group will be neglected.")]
        [Category("\r\r\rAxial and whirling data")]
        [TypeConverter(typeof(SeprateWhirlingStiffness))]
        [SaDisplayFormat(UnitName = "Stiffness (pedestal)")]
        [Browsable(true)]
        public bool SeprateWhirlingStiffness
        {
            // Kept per bearing and not copied to the group. StiffnessAxial reads this bearing's
            // flag to decide whether to copy its value.
            get { return _seperateWhirlingStiffness; }
            set 
            {
                _seperateWhirlingStiffness = value;
            }
        }


        private TranslationalStiffness _stiffnessWhirling = new TranslationalStiffness();
        [Description("Total stiffness of the bearing group for whirling calculation.")]
        [Category("\r\r\rAxial and whirling data")]
        [TypeConverter(typeof(WhirlingTypeConvert))]
        [SaDisplayFormat(UnitName = "Stiffness (pedestal)")]

        [Browsable(true)]
        public TranslationalStiffness StiffnessWhirling
        {
            get { return _stiffnessWhirling; }
            // A negative amount throws before anything is stored. Otherwise the value is stored
            // first and then copied, but only when this bearing is the first member of its
            // BearingGroup.
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (value.Amount >= 0)
                    {                        
                        _stiffnessWhirling = value;
                        if (Group != 0 && DataModel != null)
                        {
                            BearingGroup bg = DataModel.BearingGroups.FirstOrDefault(group => group.GroupId == Group);
                            if (bg != null)
                            {
                                if (Index == bg.Bearings[0].Index)
                                {
                                    foreach (Bearing bg_bearing in bg.Bearings)
                                    {
                                        if (bg_bearing != this && bg_bearing.Group == Group)
                                        {
                                            bg_bearing._stiffnessWhirling = value;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        throw new NmcpException("StiffnessWhirling should be no less than 0.0.");
                    }
                }
                else
                {
                    _stiffnessWhirling = value;
                }
            }
        }

        private Length _supportPosition = new Length ();
        [Description("The support position of the bearing group for whirling calculation.")]
        [Category("\r\r\rAxial and whirling data")]
        [TypeConverter(typeof(WhirlingTypeConvert))]
        [SaDisplayFormat(UnitName = "Length (large)")]
        [Browsable(true)]
        public Length SupportPosition
        {
            get { return _supportPosition; }
            // For a grouped bearing, the value must lie within the group span from its Position to
            // Position + Extension, ends included. Example: a group at 10.00 with extension 1.20
            // accepts 10.00 to 11.20 and rejects 11.25. A bearing with Group 0 accepts any value.
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    Length BearingGroupStartPos = new Length();
                    Length BearingGroupEndPos = new Length();
                    if (Group != 0 && DataModel != null)
                    {
                        BearingGroup bg = null;
                        foreach (BearingGroup group in DataModel.BearingGroups)
                        {
                            if (group.GroupId == Group)
                            {
                                bg = group;
                                BearingGroupStartPos = group.Position;
                                BearingGroupEndPos = group.Position + group.Extension;
                                break;
                            }
                        }
                        if (value.Amount < BearingGroupStartPos.Amount || value.Amount > BearingGroupEndPos.Amount)
                        {
                            throw new NmcpException("SupportPosition should be in the range of bearing extension.");
                        }
                        if (bg != null)
                        {
                            if (Index == bg.Bearings[0].Index)
                            {
                                foreach (Bearing bg_bearing in bg.Bearings)
                                {
                                    if (bg_bearing != this && bg_bearing.Group == Group)
                                    {
                                        bg_bearing._supportPosition = value;
                                    }
                                }
                            }
                        }
                    }
                    _supportPosition = value;
                }
                else
                {
                    _supportPosition = value;
                }
            }
        }

        private TranslationalStiffness _stiffnessAxial = new TranslationalStiffness();
        [Description("Axial stiffness")]
        [Category("\r\r\rAxial and whirling data")]
        [TypeConverter(typeof(AxialStiffnessTypeConvert))]
        [SaDisplayFormat(UnitName = "Stiffness (pedestal)")]
        public TranslationalStiffness StiffnessAxial
        {
            get { return _stiffnessAxial; }
            // Copies only when this bearing's SeprateWhirlingStiffness is true and it is the first
            // member of its group. The copy goes through each member's public setter; their Index
            // differs from the first member's, so they do not copy it again.
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (value.Amount >= 0)
                    {                       
                        _stiffnessAxial = value;
                        if (SeprateWhirlingStiffness)
                        {
                            if (Group != 0 && DataModel != null)
                            {
                                BearingGroup bg = DataModel.BearingGroups.FirstOrDefault(group => group.GroupId == Group);
                                if (bg != null)
                                {
                                    if (Index == bg.Bearings[0].Index)
                                    {
                                        foreach (Bearing bg_bearing in bg.Bearings)
                                        {
                                            if (bg_bearing != this && bg_bearing.Group == Group)
                                            {
                                                bg_bearing.StiffnessAxial = value;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        throw new NmcpException("StiffnessAxial should be no less than 0.0.");
                    }
                }
                else
                {
                    _stiffnessAxial = value;
                }
            }
        }

        private TranslationalStiffness _stiffnessOilFilm = new TranslationalStiffness();
        [Description("Lubricant film stiffness")]
        [Category("\r\r\rAxial and whirling data")]
        [TypeConverter(typeof(OilFilmTypeConvert))]
        [SaDisplayFormat(UnitName = "Stiffness (pedestal)")]
        [DisplayName("StiffnessLubricantFilm")]
        public TranslationalStiffness StiffnessOilFilm
        {
            get { return _stiffnessOilFilm; }
            // Shown in the grid as StiffnessLubricantFilm. The setter requires a non-negative
            // amount and does not copy to the group.
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (value.Amount >= 0)
                    {
                        _stiffnessOilFilm = value;
                    }
                    else
                    {
                        throw new NmcpException("StiffnessOilFilm should be no less than 0.0.");
                    }
                }
                else
                {
                    _stiffnessOilFilm = value;
                }
            }
        }

        /// <summary>
        /// Assigns the listed fields directly, including the Oid, so no setter, validation,
        /// diameter update or group copy runs. The remaining fields are not assigned here and keep
        /// what the parameterless constructor and field initializers give, among them offsets,
        /// diameters, stiffness, optimization bounds, oil type, chamfering and conditional input.
        /// </summary>
        public override ModelElementBase Clone()
        {
            Bearing clone = new Bearing ();
            clone._oid = _oid;
            clone._description = _description;
            clone._position = _position;
            clone._isSymmetrical = _isSymmetrical;
            clone._clearance = _clearance;
            clone._extension = _extension;
            clone._viscosityParameter = _viscosityParameter;
            clone._aftExtension = _aftExtension;
            clone._slopeChange = _slopeChange;
            clone._group = _group;
            clone._lubricationAnalysis = _lubricationAnalysis;
            clone._defineSlope = _defineSlope;
            clone._bearingDeformRatio = _bearingDeformRatio;
            clone._shaftSlopeDefinition = _shaftSlopeDefinition;
            clone._bearingSlopeDefinition = _bearingSlopeDefinition;
            clone._viscosityGrade = _viscosityGrade;
            clone._maxOilfilmTemperature = _maxOilfilmTemperature;
            clone._oilTemperatureInlet = _oilTemperatureInlet;
            clone._oilHeadPressure = _oilHeadPressure;
            clone._numberOfOilGrooves = _numberOfOilGrooves;
            clone._startPosOilGroove1 = _startPosOilGroove1;
            clone._startPosOilGroove2 = _startPosOilGroove2;
            clone._startPosOilGroove3 = _startPosOilGroove3;
            clone._startPosOilGroove4 = _startPosOilGroove4;
            clone._endPosOilGroove1 = _endPosOilGroove1;
            clone._endPosOilGroove2 = _endPosOilGroove2;
            clone._endPosOilGroove3 = _endPosOilGroove3;
            clone._endPosOilGroove4 = _endPosOilGroove4;
            return clone;
        }

        /// <summary>
        /// Returns a new bearing holding only clones of the conditional entries. Each entry is
        /// cloned with its own operating condition and its current Owner, so the cloned entries
        /// still name the source bearing. Every other field comes from the parameterless
        /// constructor.
        /// </summary>
        public ModelElementBase CloneConditionalInput()
        {
            Bearing clone = new Bearing();
            clone.conditionalInput = conditionalInput.Select(x => (ConditionDependentPropertiesBearing) x.Clone(x.OperatingCondition, x.Owner)).Cast<ConditionDependentPropertiesBearing>().ToList();
            return clone;
        }

        /// <summary>
        /// Vertical view.
        /// </summary>
        public void GetBearingVisualExtensionLines(double thermalV, out double[] x, out double[] y)
        {
            GetBearingVisualExtensionLines(thermalV, out x, out y, true);
        }

        /// <summary>
        /// Produces three display points along the bearing: the aft end, the reaction point and the
        /// forward end. Each y value is the chosen offset in display units plus thermalV, lowered
        /// by half the clearance; thermalV is added unconverted, so it must already be in the
        /// 'Length (very small)' display unit. Both offset variables hold the same Length, so all
        /// three y values are equal. Example: offset 0.20, thermalV 0.05 and clearance 0.80 give
        /// 0.20 + 0.05 − 0.40 = −0.15.
        /// </summary>
        public void GetBearingVisualExtensionLines(double thermalV, out double[] x, out double[] y, bool vertical)
        {
            x = new double[3];
            y = new double[3];
            Length offset = vertical ? OffsetVertical : OffsetHorizontal, offse1t = offset;
            var clearanceInDisplayUnit = UnitSettingMgr.GetDisplayAmount(Clearance, "Length (very small)");
            x[0] = UnitSettingMgr.GetDisplayAmount(Position - AftExtension, "Length (large)");
            y[0] = UnitSettingMgr.GetDisplayAmount(offset, "Length (very small)") + thermalV;
            x[1] = UnitSettingMgr.GetDisplayAmount(Position, "Length (large)");
            y[1] = UnitSettingMgr.GetDisplayAmount(0.5 * (offset + offse1t), "Length (very small)") + thermalV;
            x[2] = UnitSettingMgr.GetDisplayAmount(Position + FwdExtension, "Length (large)");
            y[2] = UnitSettingMgr.GetDisplayAmount(offse1t, "Length (very small)") + thermalV;

            // acount for clearance
            y[0] -= clearanceInDisplayUnit / 2;
            y[1] -= clearanceInDisplayUnit / 2;
            y[2] -= clearanceInDisplayUnit / 2;
        }

        /// <summary>
        /// False when the outer diameter is below the inner one or the reaction position is
        /// negative; equal diameters and a position of 0 pass.
        /// </summary>
        public bool HasAcceptableInput()
        {
            bool acceptable = true;
            if (_diamOuter < _diamInner)
            {
                acceptable = false;
            }
            if (_position.Amount < 0)
            {
                acceptable = false;
            }
            return acceptable;
        }


        /// <summary>
        /// Recomputes both diameters from the shaft at the reaction point and the shaft just below
        /// it. It needs a data model and both shafts, and leaves the diameters unchanged when
        /// either shaft is tapered, meaning its aft and forward outer diameters differ. Example:
        /// aft diameters 0.50 and 0.52 with clearance 0.0008 give inner 0.5208 and outer 0.62496.
        /// </summary>
        public void AdjustBearingDiameters()
        {
            if (_dataModel == null)
            {
                return;
            }
            Shaft s = _dataModel.FindShaftAtPosition(Position.Amount);
            Shaft sm = _dataModel.FindShaftAtPosition(Position.Amount - 0.001);            

            if (s == null || sm == null)
            {
                return;
            }

            if (!DoubleHelper.AreEqual(s.DiameterOuterAft.Amount, s.DiameterOuterFwd.Amount) ||
                !DoubleHelper.AreEqual(sm.DiameterOuterAft.Amount, sm.DiameterOuterFwd.Amount))
            {
                return;
            }

            double maxDiaPos = Math.Max(s.DiameterOuterAft.Amount, sm.DiameterOuterAft.Amount) + _clearance.Amount;

            DiamInner = maxDiaPos;
            _diamOuter = maxDiaPos * 1.2;
        }

        /// <summary>
        /// Builds a multi-line, tab-aligned text of type, index, description, position, extension
        /// and clearance, with each length formatted in its display unit.
        /// </summary>
        public override string GetToolTipText(ShaftObjectType type)
        {
            StringBuilder s = new StringBuilder();
            s.Append(type.ToString() + "\n");
            s.Append("\n");
            s.Append("Index:\t\t");
            s.Append(_index.ToString());
            s.Append("\n");
            s.Append("Description:\t");
            s.Append(_description);
            s.Append("\n");
            s.Append("Position:\t\t");
            s.Append(UnitSettingMgr.GetDisplayString(_position, "Length (large)", true, false));
            s.Append("\n");
            s.Append("Extension:\t");
            s.Append(UnitSettingMgr.GetDisplayString(_extension, "Length (small)", true, false));
            s.Append("\n");
            s.Append("Clearance:\t");
            s.Append(UnitSettingMgr.GetDisplayString(_clearance, "Length (very small)", true, false));
            s.Append("\n");
            return s.ToString();
        }

        /// <summary>
        /// Checks a candidate position without moving anything and needs a data model. The span
        /// checked runs from newPosition forward by the full extension. The move is rejected when
        /// the span covers more than one shaft or a tapered shaft, or when either end has no shaft.
        /// It is also rejected when the end shafts differ in aft outer or inner diameter, another
        /// bearing has that exact position, or the span would not end before the total length.
        /// </summary>
        public bool AcceptMoveOperation(double newPosition)
        {
            bool acceptable = true;
            List<Shaft> shaftList = _dataModel.FindShaftsBetweenPositions(newPosition,
                newPosition + _extension.Amount);
            foreach (Shaft shaft in shaftList)
            {
                if (!DoubleHelper.AreEqual(shaft.DiameterOuterAft.Amount, shaft.DiameterOuterFwd.Amount))
                {
                    acceptable = false;
                }
            }
            if (shaftList.Count > 1)
            {
                acceptable = false;
            }

            Shaft s = _dataModel.FindShaftAtPosition(newPosition);
            Shaft sm = _dataModel.FindShaftAtPosition(newPosition + _extension.Amount);
            if (s == null || sm == null)
            {
                acceptable = false;
            }
            else if (s.DiameterOuterAft != sm.DiameterOuterAft || s.DiameterInner != sm.DiameterInner)
            {
                acceptable = false;
            }

            // This rejects the move when another bearing already sits at the requested position.
            foreach (Bearing bearing in _dataModel.Bearings)
            {
                if (bearing._oid != _oid && DoubleHelper.AreEqual(bearing.Position.Amount, newPosition))
                {
                    acceptable = false;
                }
            }
            // this should never occur
            if (newPosition < 0 || newPosition >= _dataModel.TotalLength - _extension.Amount)
            {
                // Example: a total length of 20.00 and an extension of 0.08 accept positions from
                // 0 up to just below 19.92.
                acceptable = false;
            }
            return acceptable;
        }
    }
}
