/*
 * Rewrites a girder position's XPosition text as the frame name that the model's frame table gives
 * for the same length station. Modify leaves the text alone in several cases: there is no frame
 * table, the string cannot be evaluated, the frame lookup throws a parsing error (logged as a
 * warning) or returns an empty name, or the name already matches exactly. Otherwise it overwrites
 * XPosition in place.
 */
using System;
using System.Reflection;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.Interfaces;
using log4net;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.GirderPositions
{
    public class PositionStringModifier : IGirderPositionModifier
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IGirderPositions _girderPositions;

        /// <summary>
        /// The frame table is read on every Modify call, not captured here, so a table set later on
        /// the model is still used.
        /// </summary>
        public PositionStringModifier(IGirderPositions girderPositions)
        {
            if (girderPositions == null)
            {
                throw new ArgumentNullException("girderPositions");
            }

            _girderPositions = girderPositions;
        }

        public void Modify(IGirderPosition girderPosition)
        {
            if (girderPosition == null)
            {
                throw new ArgumentNullException("girderPosition");
            }

            if (_girderPositions.FrameTable == null)
            {
                return;
            }

            string description;

            double lengthStation;

            string frameExpression;

            // Only the length station is used. The description and frame expression outputs are
            // discarded.
            if (!_girderPositions.FrameTable.TryEvaluateXPosString(girderPosition.XPosition,
                                                                   out description,
                                                                   out lengthStation,
                                                                   out frameExpression))
            {
                return;
            }

            var frameName = string.Empty;

            try
            {
                 frameName = _girderPositions.FrameTable.GetFrameNoAtPos(lengthStation);
            }
            catch (FrameTableParsingException)
            {
                Log.WarnFormat("Frame position cannot be parsed: {0}", girderPosition.XPosition);
            }

            // The comparison is case-sensitive, so a name that differs only in letter case still
            // replaces the current text.
            if (string.IsNullOrEmpty(frameName) || String.Equals(frameName,girderPosition.XPosition,StringComparison.InvariantCulture))
            {
                return;
            }

            girderPosition.XPosition = frameName;
        }
    }
}
