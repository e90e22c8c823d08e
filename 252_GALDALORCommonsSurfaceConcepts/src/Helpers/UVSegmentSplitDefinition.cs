/*
 * Describes one way to split a UV segment: at its midpoint, at a U or V coordinate, where another
 * segment or panel crosses it, or against a temporary segment snapshot. Each static Create method
 * sets the private type tag and only the fields that kind needs, and the other fields keep their
 * defaults. Callers read a definition through the Is...Type methods. These return whether the tag
 * matches and hand out the stored fields through out parameters even when it does not, so the out
 * values mean something only when the result is true.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using System;

namespace GALDALOR.Commons.SurfaceConcepts.Helpers
{
    internal class UVSegmentSplitDefinition
    {
        /// <summary>
        /// MidPoint is the first member, with value 0, so an instance whose _type was never set
        /// reads as a midpoint split.
        /// </summary>
        private enum EnumUVSegmentSplitType
        {
            MidPoint,
            UAxis,
            VAxis,
            Segment,
            Panel,
            TempSegment,
        }

        private EnumUVSegmentSplitType _type;
        /// <summary>
        /// Shared by the U and V kinds; the tag decides which axis the length applies to.
        /// </summary>
        private LengthParameter _value;
        private TempUVSegment _tempSegment;
        private UVSegment _segment;
        /// <summary>
        /// The position of the splitting segment in its own parent panel's segment list, taken at
        /// creation; it stays 0 for every other kind.
        /// </summary>
        private int _segmentIndex;
        private GeneralPanel3DBase _panel;
        private bool _snapToIntersectingPanel;

        internal static UVSegmentSplitDefinition CreateMidPointSplit()
        {
            return new UVSegmentSplitDefinition()
            {
                _type = EnumUVSegmentSplitType.MidPoint
            };
        }

        internal static UVSegmentSplitDefinition CreateUAxisSplit(LengthParameter value)
        {
            return new UVSegmentSplitDefinition()
            {
                _type = EnumUVSegmentSplitType.UAxis,
                _value = value
            };
        }

        internal static UVSegmentSplitDefinition CreateVAxisSplit(LengthParameter value)
        {
            return new UVSegmentSplitDefinition()
            {
                _type = EnumUVSegmentSplitType.VAxis,
                _value = value
            };
        }

        /// <summary>
        /// Reads segment.ParentPanel at once, so a null segment or a segment without a parent panel
        /// throws here; a segment missing from the list gets index -1. Snapping defaults to true.
        /// </summary>
        internal static UVSegmentSplitDefinition CreateSegmentSplit(UVSegment segment, bool snap = true)
        {
            return new UVSegmentSplitDefinition()
            {
                _type = EnumUVSegmentSplitType.Segment,
                _segment = segment,
                _segmentIndex = segment.ParentPanel.UVSegments.IndexOf(segment),
                _snapToIntersectingPanel = snap
            };
        }

        internal static UVSegmentSplitDefinition CreatePanelSplit(GeneralPanel3DBase panel, bool snap = true)
        {
            return new UVSegmentSplitDefinition()
            {
                _type = EnumUVSegmentSplitType.Panel,
                _panel = panel,
                _snapToIntersectingPanel = snap
            };
        }

        /// <summary>
        /// Builds a snapshot that includes neighbours from the live segment and keeps the segment
        /// as well.
        /// </summary>
        internal static UVSegmentSplitDefinition CreateTempSegmentSplit(UVSegment segment)
        {
            return new UVSegmentSplitDefinition()
            {
                _type = EnumUVSegmentSplitType.TempSegment,
                _tempSegment = new TempUVSegment(segment, true),
                _segment = segment
            };
        }

        /// <summary>
        /// Keeps only the given snapshot, so _segment stays null for this kind.
        /// </summary>
        internal static UVSegmentSplitDefinition CreateTempSegmentSplit(TempUVSegment segment)
        {
            return new UVSegmentSplitDefinition()
            {
                _type = EnumUVSegmentSplitType.TempSegment,
                _tempSegment = segment
            };
        }

        /// <summary>
        /// Return value if type is a UAxis split
        /// </summary>
        /// <param name="value"> out, LengthParameter type of a value in the <see cref="_value">_value </see> field </param>
        internal bool IsUAxisType(out LengthParameter value)
        {
            // The value is returned even for other kinds, where it is null unless set.
            value = _value;
            return _type == EnumUVSegmentSplitType.UAxis;
        }

        /// <summary>
        /// Return value if type is a VAxis split
        /// </summary>
        /// <param name="value"> out, LengthParameter type of a value in the <see cref="_value">_value </see> field </param>
        internal bool IsVAxisType(out LengthParameter value)
        {
            value = _value;
            return _type == EnumUVSegmentSplitType.VAxis;
        }

        internal bool IsMidpointType()
        {
            return _type == EnumUVSegmentSplitType.MidPoint;
        }

        /// <summary>
        /// The IsSegmentType overloads differ only in which extra fields they return, and all of
        /// them test the same Segment tag.
        /// </summary>
        internal bool IsSegmentType(out UVSegment segment)
        {
            segment = _segment;
            return _type == EnumUVSegmentSplitType.Segment;
        }

        internal bool IsSegmentType(out UVSegment segment, out bool snap)
        {
            segment = _segment;
            snap = _snapToIntersectingPanel;
            return _type == EnumUVSegmentSplitType.Segment;
        }

        internal bool IsSegmentType(out UVSegment segment, out int segmentIndex)
        {
            segment = _segment;
            segmentIndex = _segmentIndex;
            return _type == EnumUVSegmentSplitType.Segment;
        }

        internal bool IsSegmentType(out UVSegment segment, out int segmentIndex, out bool snap)
        {
            segment = _segment;
            segmentIndex = _segmentIndex;
            snap = _snapToIntersectingPanel;
            return _type == EnumUVSegmentSplitType.Segment;
        }

        /// <summary>
        /// Snap is false for every kind except Segment and Panel, whose Create methods default it
        /// to true.
        /// </summary>
        internal bool IsPanelType(out GeneralPanel3DBase panel)
        {
            panel = _panel;
            return _type == EnumUVSegmentSplitType.Panel;
        }

        internal bool IsPanelType(out GeneralPanel3DBase panel, out bool snap)
        {
            panel = _panel;
            snap = _snapToIntersectingPanel;
            return _type == EnumUVSegmentSplitType.Panel;
        }

        /// <summary>
        /// Both temporary-segment Create methods set this tag, but only the one taking a live
        /// segment also fills _segment.
        /// </summary>
        internal bool IsTempSegmentType(out TempUVSegment tempSeg)
        {
            tempSeg = _tempSegment;
            return _type == EnumUVSegmentSplitType.TempSegment;
        }
    }
}
