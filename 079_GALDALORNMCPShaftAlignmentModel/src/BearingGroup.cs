/*
 * Builds a bearing group from an ordered list of Bearing objects and derives every group-level
 * value from the current list on each read, with nothing cached. Geometry treats Bearings[0] as
 * the aft end and the last entry as the forward end, so Position, Extension and AreaProjected
 * depend on that order. Pressure, slope-definition, oil and groove settings come from the first
 * bearing alone, with fixed defaults for an empty group. GetSlope turns two bearings' vertical
 * offsets into a slope, and FirstSlope, SecondSlope, IsDoubleSlope and
 * GetChamferingPointVerticalOffset build on it. GetUndeformedVerticalOffset interpolates linearly
 * between bearing offsets, splitting at the slope-change bearing for groups that are not
 * single-slope.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.ShaftAlignment.Solver;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Oil, groove and pressure properties here read the first bearing only, so a group reports the
    /// first bearing's settings even when later bearings differ.
    /// </summary>
    public class BearingGroup : ILubrication
    {
        #region Data Members
        /// <summary>
        /// Each new group gets its own Guid, and the Oid setter can overwrite it.
        /// </summary>
        private Guid _oid = Guid.NewGuid();
        /// <summary>
        /// Set per group by the constructor, and by DataModel.BearingGroups from its model's
        /// setting; used by GetSlope.
        /// </summary>
        internal bool _verticalOffsetRefToShaftCenter;
        /// <summary>
        /// The list reference never changes, but Bearings hands it out unwrapped, so callers fill
        /// and reorder it directly and every derived property reflects the current contents.
        /// </summary>
        private readonly IList<Bearing> _bearings = new List<Bearing>();
        #endregion

        #region Constructor
        /// <summary>
        /// Only records the offset-reference flag; the group starts empty and bearings are added
        /// through Bearings afterwards.
        /// </summary>
        public BearingGroup(bool verticalOffsetRefToShaftCenter)
        {
            _verticalOffsetRefToShaftCenter = verticalOffsetRefToShaftCenter;
        }
        #endregion

        #region Public Properties

        #region Bearings

        public IList<Bearing> Bearings
        {
            get { return _bearings; }
        }
        #endregion

        #region GroupId

        public int GroupId
        {
            // The group number is read from the first bearing, so an empty group reports 0 and the
            // Group values of later bearings are not checked.
            get
            {
                int groupId = 0;
                if (Bearings.Count > 0)
                {
                    groupId = Bearings[0].Group;
                }
                return groupId;
            }
        }

        /// <summary>
        /// Returns the first group in list order whose GroupId matches, or null; because empty
        /// groups report 0, asking for 0 can return an empty group.
        /// </summary>
        public static BearingGroup FindBearingGroup(IList<BearingGroup> list, int groupId)
        {
            return list.FirstOrDefault(bg => bg.GroupId == groupId);
        }
        #endregion

        #region Position

        public Length Position
        {
            // Aft end of the group: a first bearing at 1000 mm with a 200 mm aft extension gives
            // 800 mm; an empty group gives a default Length.
            get
            {
                if (Bearings.Count == 0)
                {
                    return new Length();
                }

                return Bearings[0].Position - Bearings[0].AftExtension;
            }
        }

        #endregion

        #region Extension

        public Length Extension
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    return new Length();
                }

                // Span from the aft end of the first bearing to the forward end of the last: first
                // at 1000 mm with a 200 mm aft extension and last at 2500 mm with a 300 mm forward
                // extension give 2800 - 800 = 2000 mm.
                Length t = Position;
                return (Bearings[Bearings.Count - 1].Position + Bearings[Bearings.Count - 1].FwdExtension) - t;
            }
        }
        #endregion

        #region DiameterOuter

        public Length DiameterOuter
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    return new Length();
                }
                // Largest DiamOuter among the bearings, wrapped with the Length(double)
                // constructor; the appended 0 keeps the result at 0 or above.
                return new Length((Bearings.Select(b => b.DiamOuter).Concat(new double[] { 0 }).Max()));
            }
        }
        #endregion

        #region DiameterInner

        public Length DiameterInner
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    return new Length();
                }
                // Same maximum rule as DiameterOuter, applied to DiamInner.
                return new Length((Bearings.Select(b => b.DiamInner).Concat(new double[] { 0 }).Max()));
            }
        }
        #endregion

        #region Oid 

        public Guid Oid
        {
            get
            {
                return _oid;
            }
            set
            {
                _oid = value;
            }
        }

        #endregion

        #region MinPressure

        public Pressure MinPressure
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    return new Pressure();
                }
                // Pressure limits come from the first bearing; an empty group yields default
                // Pressure values.
                return Bearings[0].MinPressure;
            }
        }

        #endregion

        #region  MaxPressure

        public Pressure MaxPressure
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    return new Pressure();
                }
                return Bearings[0].MaxPressure;
            }
        }

        #endregion

        #region SetPressureLimits

        public bool SetPressureLimits
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    return false;
                }
                // Taken from the first bearing, and false for an empty group.
                return Bearings[0].SetPressureLimits;
            }
        }

        #endregion

        #region AreaProjected

        public Area AreaProjected
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    return new Area();
                }
                // Overall span times the largest inner diameter, not the sum of per-bearing areas.
                return Extension * DiameterInner;
            }
        }

        #endregion

        #region FirstSlope

        public double FirstSlope
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    return 0;
                }

                // A non-null result from SaUtilities.SlopeChangeBearing ends the first slope at
                // that bearing. Otherwise the slope runs from the first to the second bearing,
                // which then needs at least two bearings. If the returned bearing is the first
                // one, GetSlope sees zero distance and yields 0.
                Bearing slopeBearing = SaUtilities.SlopeChangeBearing(Bearings);
                return slopeBearing != null ? GetSlope(Bearings[0], slopeBearing) : GetSlope(Bearings[0], Bearings[1]);
            }
        }

        #endregion

        #region SecondSlope

        public double SecondSlope
        {
            get
            {
                if (Bearings.Count == 0 || IsSingleSlope)
                {
                    return 0;
                }
                Bearing slopeBearing = SaUtilities.SlopeChangeBearing(Bearings);
                // Runs from the slope-change bearing to the last bearing. Without such a bearing
                // the result is 0, and two-bearing groups return 0 before any lookup.
                return slopeBearing != null ? GetSlope(slopeBearing, Bearings[Bearings.Count - 1]) : 0;
            }
        }

        #endregion

        #region IsSingleSlope

        public bool IsSingleSlope
        {
            get
            {
                // Decided by count alone: exactly two bearings.
                return Bearings.Count == 2;
            }
        }

        #endregion

        #region IsDoubleSlope

        public bool IsDoubleSlope
        {
            get
            {
                // Needs exactly three bearings whose two slopes DoubleHelper.AreEqual reports as
                // different. Three bearings with equal slopes, or any other count, give false.
                return Bearings.Count == 3 && !DoubleHelper.AreEqual(FirstSlope, SecondSlope);
            }
        }

        #endregion

        #region IsMultiple

        public bool IsMultiple
        {
            get
            {
                // Unlike its neighbours, this getter has no empty-group default, so the group must
                // hold at least one bearing.
                return Bearings[0].IsMultipleSupport;
            }
        }

        #endregion

        #region WithDifferentClearances

        public bool WithDifferentClearances
        {
            get
            {
                // Compares each clearance in millimetres with the first bearing's using exact
                // double inequality. An empty group gives false because Any never evaluates the
                // lambda.
                return Bearings.Any(bearing => bearing.Clearance.ConvertTo(Length.Millimeter) != Bearings[0].Clearance.ConvertTo(Length.Millimeter));
            }
        }

        #endregion

        #region DefineSlope

        public bool DefineSlope
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    return false;
                }
                return Bearings[0].DefineSlope;
            }
        }

        #endregion

        #region BearingDeformRatio

        public double BearingDeformRatio
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    // An empty group reports 0.5 rather than 0.
                    return 0.5;
                }
                return Bearings[0].BearingDeformRatio;
            }
        }

        #endregion

        #region ShaftSlopeDefinition

        public string ShaftSlopeDefinition
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    // Empty groups fall back to the EnumHelper.Description text of
                    // TangentialShaftSlope here and of DeformedBearingSlope in
                    // BearingSlopeDefinition.
                    return EnumHelper.Description(ShaftSlopeDefinitionEnum.TangentialShaftSlope);
                }
                return Bearings[0].ShaftSlopeDefinition;
            }
        }

        #endregion

        #region BearingSlopeDefinition

        public string BearingSlopeDefinition
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    return EnumHelper.Description(BearingSlopeDefinitionEnum.DeformedBearingSlope);
                }
                return Bearings[0].BearingSlopeDefinition;
            }
        }

        #endregion

        #region ViscosityGrade

        public string ViscosityGrade
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    // Empty groups fall back to the first entry of OilFilmAnalysis.ViscosityGrade.
                    return OilFilmAnalysis.ViscosityGrade[0];
                }
                return Bearings[0].ViscosityGrade;
            }
        }

        #endregion

        #region OilTemperatureInlet

        public Temperature OilTemperatureInlet
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    return new Temperature();
                }
                // Oil temperatures and head pressure follow the same first-bearing rule, with
                // default values when the group is empty.
                return Bearings[0].OilTemperatureInlet;
            }
        }

        #endregion

        #region MaxOilfilmTemperature

        public Temperature MaxOilfilmTemperature
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    return new Temperature();
                }
                return Bearings[0].MaxOilfilmTemperature;
            }
        }

        #endregion

        #region OilHeadPressure

        public Pressure OilHeadPressure
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    return new Pressure();
                }
                return Bearings[0].OilHeadPressure;
            }
        }

        #endregion

        #region  NumberOfOilgrooves

        public int NumberOfOilGrooves
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    // An empty group reports one oil groove rather than zero.
                    return 1;
                }
                return Bearings[0].NumberOfOilGrooves;
            }
        }

        #endregion

        #region StartPosOilGroove1

        public Angle StartPosOilGroove1
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    return new Angle();
                }
                // All eight groove start and end angles read the first bearing's values and return
                // a default Angle when the group is empty.
                return Bearings[0].StartPosOilGroove1;
            }
        }

        #endregion

        #region EndPosOilGroove1

        public Angle EndPosOilGroove1
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    return new Angle();
                }
                return Bearings[0].EndPosOilGroove1;
            }
        }

        #endregion

        #region StartPosOilGroove2 

        public Angle StartPosOilGroove2
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    return new Angle();
                }
                return Bearings[0].StartPosOilGroove2;
            }
        }

        #endregion

        #region EndPosOilGroove2

        public Angle EndPosOilGroove2
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    return new Angle();
                }
                return Bearings[0].EndPosOilGroove2;
            }
        }

        #endregion

        #region StartPosOilGroove3

        public Angle StartPosOilGroove3
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    return new Angle();
                }
                return Bearings[0].StartPosOilGroove3;
            }
        }

        #endregion

        #region EndPosOilGroove3

        public Angle EndPosOilGroove3
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    return new Angle();
                }
                return Bearings[0].EndPosOilGroove3;
            }
        }

        #endregion

        #region StartPosOilGroove4

        public Angle StartPosOilGroove4
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    return new Angle();
                }
                return Bearings[0].StartPosOilGroove4;
            }
        }

        #endregion

        #region EndPosOilGroove4

        public Angle EndPosOilGroove4
        {
            get
            {
                if (Bearings.Count == 0)
                {
                    return new Angle();
                }
                return Bearings[0].EndPosOilGroove4;
            }
        }

        #endregion

        #region LubricationAnalysis

        /// <summary>
        ///  Check if any bearing in the group requires lubrication analysis  
        /// </summary>
        public bool LubricationAnalysis
        {
            get
            {
                // True when any bearing asks for lubrication analysis, not just the first one; an
                // empty group gives false.
                return Bearings.Count != 0 && Bearings.Any(bearing => bearing.LubricationAnalysis);
            }
        }
        #endregion
        #region SlopeChangeIndex

        /// <summary>
        ///  Return the  index of slope change bearing, -1 if not found
        /// </summary>  
        public int SlopeChangeIndex
        {
            get
            {
                int slopeChangeIndex = -1;
                // Scans in list order and stops at the first flagged bearing, so with several
                // flagged bearings only the earliest counts; flags false, true, true give 1.
                for (int i = 0; i < Bearings.Count; i++)
                {
                    if (!Bearings[i].SlopeChange)
                    {
                        continue;
                    }
                    slopeChangeIndex = i;
                    break;
                }
                return slopeChangeIndex;
            }
        }
        #endregion

        #region SlopeChangeBearing

        /// <summary>
        /// Return the bearing object where slope change is true
        /// </summary>
        public Bearing SlopeChangeBearing
        {
            get
            {
                // Uses the same first-flagged rule as SlopeChangeIndex, returning the bearing
                // itself or null. GetUndeformedVerticalOffset depends on it being non-null for
                // groups that are not single-slope.
                return Bearings.FirstOrDefault(b => b.SlopeChange);
            }
        }

        #endregion

        #region WithChamfering

        public bool WithChamfering
        {
            get
            {
                // Judged from the first bearing's ChamferingLength only; any positive amount
                // counts as chamfered.
                if (Bearings != null && Bearings.Count > 0 && Bearings[0].ChamferingLength.Amount > 0)
                {
                    return true;
                }
                return false;
            }
        }

        #endregion

        #region GetChamferingPointVerticalOffset

        /// <summary>
        /// Gives the vertical offset of a chamfering point beyond one end of the group by extending
        /// that end's slope outwards. GetSlope returns millimetres per metre, so a slope times a
        /// distance in metres gives millimetres, which Length.Millimeter turns back into a Length.
        /// Both branches use the first bearing's ChamferingLength and need at least two bearings.
        /// </summary>
        public Length GetChamferingPointVerticalOffset(bool isAftEdn)
        {
            Length result = new Length(0);
            if (isAftEdn)
            {
                // measurement is from fwd to aft, so point to left of Aft extension is 
                // SG0 * chamfering + OffsetVertical from first bearing in group
                double sg0 = GetSlope(Bearings[0], Bearings[1]);
                // At the aft end the first slope is subtracted over the chamfer plus the aft
                // extension. An offset of 1.0 mm, a slope of 0.2 mm/m, a chamfer of 0.05 m and an
                // aft extension of 0.2 m give 1.0 - 0.2 * 0.25 = 0.95 mm.
                result = Bearings[0].OffsetVertical - (sg0 * (Bearings[0].ChamferingLength.ConvertTo(Length.Meter) + Bearings[0].AftExtension.ConvertTo(Length.Meter)) * Length.Millimeter);
            }
            else
            {
                //SGX * chamfering + OffsetVertical from last bearing in group
                int lastIndex = Bearings.Count();
                // The forward end uses the slope between the last two bearings and adds it over
                // the chamfer plus the last bearing's forward extension.
                double sgx = GetSlope(Bearings[lastIndex - 2], Bearings[lastIndex - 1]);
                result = Bearings[lastIndex - 1].OffsetVertical + (sgx * (Bearings[0].ChamferingLength.ConvertTo(Length.Meter) + Bearings[lastIndex - 1].FwdExtension.ConvertTo(Length.Meter)) * Length.Millimeter);
            }

            return result;
        }

        #endregion

        #region GetSlope
        /// <summary>
        /// Returns the slope in millimetres per metre between two bearings: ((fwd offset - half fwd
        /// clearance) - (aft offset - half aft clearance)) / axial distance in mm * 1000. An aft
        /// offset of 0.5 mm with 0.4 mm clearance gives 0.3, and a fwd offset of 1.5 mm with 0.6 mm
        /// clearance gives 1.2. At 3000 mm apart the slope is 0.9 / 3000 * 1000 = 0.3.
        /// </summary>
        public double GetSlope(Bearing aftBearing, Bearing fwdBearing)
        {
            double bearingsZDistance = fwdBearing.Position.ConvertTo(Length.Millimeter) - aftBearing.Position.ConvertTo(Length.Millimeter);

            // Bearings at the same position, or passed in fwd-before-aft order, give 0 instead of
            // dividing by zero or returning a reversed slope.
            if (bearingsZDistance <= 0)
            {
                return 0;
            }
            double aftOffsetVertical = aftBearing.OffsetVertical.ConvertTo(Length.Millimeter);
            double fwdOffsetVertical = fwdBearing.OffsetVertical.ConvertTo(Length.Millimeter);
            double aftBearingHalfClearance = 0.5 * aftBearing.Clearance.ConvertTo(Length.Millimeter);
            double fwdBearingHalfClearance = 0.5 * fwdBearing.Clearance.ConvertTo(Length.Millimeter);

            // When offsets are referred to the shaft centre, clearances are not subtracted and the
            // slope comes from the raw offsets.
            if (_verticalOffsetRefToShaftCenter)
            {
                aftBearingHalfClearance = 0;
                fwdBearingHalfClearance = 0;
            }
            // Passing the same bearing as both arguments also yields 0.
            return (!ReferenceEquals(fwdBearing, aftBearing)) ? (fwdOffsetVertical - fwdBearingHalfClearance - (aftOffsetVertical - aftBearingHalfClearance)) / bearingsZDistance * 1000 : 0;
        }
        #endregion

        #region GetUndeformedVerticalOffset

        /// <summary>
        /// Returns the vertical offset in millimetres at a point given in millimetres from the
        /// group's aft end (Position). It interpolates linearly between bearing offsets, without
        /// clearances or deformation, and points at or beyond either end take the end bearing's
        /// offset.
        /// </summary>
        public double GetUndeformedVerticalOffset(double position)
        {
            double result = 0;
            // if the point is outside the group return the VerticalOffset of the sub bearing 
            if (position <= 0)
            {
                result = Bearings[0].OffsetVertical.ConvertTo(Length.Millimeter);
            }
            else if (position >= Extension.ConvertTo(Length.Millimeter))
            {
                result = Bearings[Bearings.Count - 1].OffsetVertical.ConvertTo(Length.Millimeter);
            }
            else if (IsSingleSlope)
            {
                // aft is the VerticalOffset of the first and fwd is the VerticalOffset of the last (two bearing are only defined)
                double aft = Bearings[0].OffsetVertical.ConvertTo(Length.Millimeter);
                // Single-slope groups interpolate across the whole Extension, from group start to
                // group end rather than between bearing centres. Aft 1.0 mm, fwd 2.0 mm, an
                // Extension of 2000 mm and position 500 give 1.0 + 500 * 1.0 / 2000 = 1.25 mm.
                double fwd = Bearings[Bearings.Count - 1].OffsetVertical.ConvertTo(Length.Millimeter);
                //assuming the slope is from aft to fwd of the beraing group, offset value of the requested position will be between aft and fwd offsets
                result = aft + position * (fwd - aft) / Extension.ConvertTo(Length.Millimeter);
            }
            else
            {
                // if not a single group, there should be two slopes and a slope change bearing
                double slopeChangePosition = SlopeChangeBearing.Position.ConvertTo(Length.Millimeter);
                // The split point is the slope-change bearing's position relative to the group
                // start: with Position 800 mm and that bearing at 1800 mm, the split is at 1000
                // mm. Groups reaching this branch must have a flagged bearing, otherwise
                // SlopeChangeBearing is null.
                if (position <= (slopeChangePosition - Position.ConvertTo(Length.Millimeter)))
                {
                    // called if 'position' is between first bearing and bearing where slope change is true
                    // aft is the VerticalOffset of the first and fwd is the VerticalOffset of the slope change bearing
                    double aft = Bearings[0].OffsetVertical.ConvertTo(Length.Millimeter);
                    double fwd = SlopeChangeBearing.OffsetVertical.ConvertTo(Length.Millimeter);
                    //assuming the slope is from aft to fwd of the beraing group, offset value of the requested position will be between aft and fwd offsets
                    result = aft + position * (fwd - aft) / (slopeChangePosition - Position.ConvertTo(Length.Millimeter));
                }
                else
                {
                    // called if 'position' is between bearing where slope change is true and last bearing in the group
                    // aft is the VerticalOffset of Slope change bearing and fwd is the VerticalOffset of the last bearing
                    double aft = SlopeChangeBearing.OffsetVertical.ConvertTo(Length.Millimeter);
                    // The second segment runs from the split to Extension, and its length is the
                    // divisor Extension + Position - slopeChangePosition (2000 + 800 - 1800 =
                    // 1000). With offsets of 2.0 mm at the split and 4.0 mm at the last bearing,
                    // position 1500 gives 2.0 + 500 * 2.0 / 1000 = 3.0 mm.
                    double fwd = Bearings[Bearings.Count - 1].OffsetVertical.ConvertTo(Length.Millimeter);
                    //assuming the slope is from aft to fwd of the beraing group, offset value of the requested position will be between aft and fwd offsets
                    result = aft + (position - (slopeChangePosition - Position.ConvertTo(Length.Millimeter))) * (fwd - aft) / (Extension.ConvertTo(Length.Millimeter) + Position.ConvertTo(Length.Millimeter) - slopeChangePosition);
                }
            }
            return result;
        }
        #endregion

        #endregion
    }
}
