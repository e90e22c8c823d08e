/*
 * Writes the values chosen in a segment editor onto a UV segment inside one undo scope, with data
 * flow suspended while the properties change. When the parent panel is a master/slave panel, the
 * same values go to every segment in OtherSegments as well, so the linked segments match. The undo
 * scope is completed only after every write succeeds. The model-modified notice is published after
 * both scopes close.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using Constants = GALDALOR.Commons.Plugin.Service.Model.Constants;

namespace GALDALOR.Commons.SurfaceConcepts.GeneralPanels
{
    public class UVSegmentInputData
    {
        public static void Update(UVSegment currentUVSegment, EnumSurfaceFunctionType selectedFunctionType,
            EnumSurfaceFunctionTypeLevel2 selectedFunctionTypeLevel2, bool isWaterTightGUIExpression,
            bool isStraightGUIExpression, string radiusGUIExpression, bool isCircleArcDirectionClockwiseGUIExpression)
        {
            using (var undoScope = currentUVSegment.BeginUndoScope())
            {
                using (new SuspendDataFlowServiceScope())
                {
                    currentUVSegment.IsStraight.Value = isStraightGUIExpression;
                    currentUVSegment.IsWaterTight.Value = isWaterTightGUIExpression;
                    // The stored flag is the inverse of the GUI flag: a clockwise arc sets
                    // UseAlternativeRoundCentre to false, and a counter-clockwise arc sets it to
                    // true.
                    currentUVSegment.UseAlternativeRoundCentre.Value = !isCircleArcDirectionClockwiseGUIExpression;
                    currentUVSegment.FunctionType.Value = selectedFunctionType;
                    currentUVSegment.FunctionTypeLevel2.Value = selectedFunctionTypeLevel2;
                    // Radius takes the GUI text as its expression rather than as a numeric value.
                    currentUVSegment.Radius.Expression = radiusGUIExpression;
                    if (currentUVSegment.ParentPanel.IsMasterSlavePanels)
                    {
                        foreach (var otherSegment in currentUVSegment.OtherSegments)
                        {
                            otherSegment.IsStraight.Value = isStraightGUIExpression;
                            otherSegment.IsWaterTight.Value = isWaterTightGUIExpression;
                            otherSegment.UseAlternativeRoundCentre.Value = !isCircleArcDirectionClockwiseGUIExpression;
                            otherSegment.FunctionType.Value = selectedFunctionType;
                            otherSegment.FunctionTypeLevel2.Value = selectedFunctionTypeLevel2;
                            otherSegment.Radius.Expression = radiusGUIExpression;
                        }
                    }
                }
                undoScope.Complete();
            }
            currentUVSegment.PublishModelModified();
        }
    }
}
