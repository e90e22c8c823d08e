/*
 * Builds hover tooltip text for hull-geometry figures in a WPF view and tracks which figures are
 * highlighted while a tooltip is shown. Each Create…Tooltip method checks the figure's runtime
 * type and appends lines to a caller-owned StringBuilder, usually calling SetHighlighted first.
 * SetHighlighted always starts with ResetHighlighted, so only one hover set is highlighted at a
 * time. Shared static helpers format UV coordinates in millimetres or frame text, panel names and
 * bending/shear effectiveness. A separate group of members creates the tooltip control on the
 * hovered element, places it near the mouse, and opens and closes it with two DispatcherTimers
 * shared across calls.
 */
#region [Using directives]

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using DynamicGeometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using Graphics = System.Drawing.Graphics;
using Panel = GALDALOR.Commons.StructuralModel.Model.Panel;

#endregion
namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    /// <summary>
    /// Keeps per-instance highlight lists and timers, so one instance should serve one view;
    /// methods that take a StringBuilder mostly append and leave clearing to the caller, except
    /// CreateNodeTooltip and the GrTrvEppPlateIntersection branch.
    /// </summary>
    class TooltipCreationHelper
    {
        /// <summary>
        /// Figures whose hover style was switched on by SetHighlighted; ResetHighlighted switches
        /// each one off again and empties the list.
        /// </summary>
        private readonly List<IHoverDisplay> _highlightedFigures = new List<IHoverDisplay>();
        /// <summary>
        /// Nodes filled red by CreateNodeTooltip; their fill is restored in ResetHighlighted
        /// instead of through AssignHoverStyle.
        /// </summary>
        private readonly List<GrUVNode> _highlightedGruvNode = new List<GrUVNode>();

        /// <summary>
        /// Created lazily on the first InitTooltip call and reused afterwards; it opens the tooltip
        /// after the open delay.
        /// </summary>
        private DispatcherTimer TooltipDelayPopupTimer = null;
        /// <summary>
        /// Only created when InitTooltip is first called with a positive vanishTime; while null,
        /// tooltips stay open until the show duration or the caller closes them.
        /// </summary>
        private DispatcherTimer TooltipVanishTimer = null;

        internal TooltipCreationHelper()
        {
            // A Graphics for the desktop window handle is used only to read DpiY in
            // AdjustToolTipForDisplay; if it can't be created the field stays null and that method
            // uses a fallback value.
            try
            {
                _graphics = Graphics.FromHwnd(IntPtr.Zero);
            }
            catch (Exception)
            {
                _graphics = null;
            }
        }

        #region [Private protocol]

        /// <summary>
        /// Formats one node as "U = …, V = …" using the axis names stored on the node; returns an
        /// empty string when the node has no model node.
        /// </summary>
        private static string GetUVCoordinateString(GrUVNode grNode)
        {
            GALDALOR.Commons.SurfaceConcepts.UVNode node = grNode.Node;
            // U may be shown as frame text through GetCoordinateValueText, while V is always
            // metres times 1000 with up to two decimals in invariant culture, e.g. Y = 1.23456
            // gives "1234.56" and Y = 0.5 gives "500".
            return node != null ? GetCoordinateValueText(node.X, node.UAxisName) + ", " + node.VAxisName + " = " + (node.Y * 1000).ToString("0.##", CultureInfo.InvariantCulture) : "";
        }

        /// <summary>
        /// Picks axis names from the context object: a GeneralPanel, or the parent panel of a UV
        /// segment, comes first; then a trackable curve segment; otherwise both values are printed
        /// without names.
        /// </summary>
        private static string GetUVCoordinateString(object parent, double u, double v)
        {
            // The null-conditional chain yields null when parent is neither a GeneralPanel nor a
            // UV segment with a segment and parent panel, which moves on to the next case.
            var panel = parent as GeneralPanel ?? (parent as IGrUVSegment)?.Segment?.ParentPanel;
            if (panel != null)
            {
                return GetCoordinateValueText(u, panel.UAxisName) + ", " + panel.VAxisName + " = " + (v * 1000).ToString("0.##", CultureInfo.InvariantCulture);
            }
            // The curve-segment case uses its UAxis and VAxis strings directly as names.
            if (parent is IGrGraphicsTrackableCurveSegment xSegment)
            {
                return GetCoordinateValueText(u, xSegment.UAxis) + ", " + xSegment.VAxis + " = " + (v * 1000).ToString("0.##", CultureInfo.InvariantCulture);
            }
            // Fallback with no axis names, e.g. u = 2, v = 0.125 gives "2000, 125".
            return (u * 1000).ToString("0.##", CultureInfo.InvariantCulture) + ", " + (v * 1000).ToString("0.##", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns "name = value", where the value is the frame text from Utilities when it returns
        /// a non-empty string for this axis, else the metre value times 1000 formatted "0.##".
        /// </summary>
        private static string GetCoordinateValueText(double uValueInMeter, string uName)
        {
            string frameValText = Utilities.GetCoordinateValueFrameText(uValueInMeter, uName);
            if (!string.IsNullOrEmpty(frameValText))
            {
                return uName + " = " + frameValText;
            }
            else
            {
                return uName + " = " + (uValueInMeter * 1000).ToString("0.##", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Returns a line that starts with a newline so it can be appended after existing tooltip
        /// text; F1 uses the current culture, unlike the coordinate helpers.
        /// </summary>
        public static string GetLengthTooltip(IScantlingsObjectWithPathDefinition obj)
        {
            double length = obj.Path.GetLengthInMillimeter();
            return "\nLength=" + length.ToString("F1") + " mm";
        }

        /// <summary>
        /// Projects the path's start and end points to 2D with the given projection and prints both
        /// as "Node 0" and "Node 1" lines, each starting with a newline.
        /// </summary>
        public static string GetStartAndEndNodeTooltip(IScantlingsObjectWithPathDefinition obj, Projection2D proj)
        {
            string uAxisName = proj.GetUAxisName();
            string vAxisName = proj.GetVAxisName();
            // Point.X is treated as U and Point.Y as V; both go through GetCoordinateValueText, so
            // the V value can also become frame text.
            Point startPnt = TrvBulkHelper.ConvertTo2D(obj.Path.StartPoint, proj);
            Point endPnt = TrvBulkHelper.ConvertTo2D(obj.Path.EndPoint, proj);
            var startPntUStr = GetCoordinateValueText(startPnt.X, uAxisName);
            var endPntUStr = GetCoordinateValueText(endPnt.X, uAxisName);
            var startPntVStr = GetCoordinateValueText(startPnt.Y, vAxisName);
            var endPntVStr = GetCoordinateValueText(endPnt.Y, vAxisName);

            return "\nNode 0: " + startPntUStr + ", " + startPntVStr +
                   "\nNode 1: " + endPntUStr + ", " + endPntVStr;
        }

        #endregion [Private protocol]

        #region [Public Methods]

        /// <summary>
        /// Clears the builder, then writes the node coordinates with an optional "Node label:"
        /// prefix and an extra line for knuckle points.
        /// </summary>
        public void CreateNodeTooltip(GrUVNode node, StringBuilder tooltipContent, bool xMakeHighlighting = true)
        {
            // Removes earlier highlights first, so the red fill below is the only highlight while
            // the node tooltip is shown.
            ResetHighlighted();
            if (xMakeHighlighting)
            {
                node.Shape.Fill = Brushes.Red;
                _highlightedGruvNode.Add(node);
            }

            // Unlike most Create methods this one replaces any text already in the builder.
            tooltipContent.Clear();
            if (node.NodeLabel != null && !node.NodeLabel.Text.IsEmpty())
            {
                tooltipContent.Append("Node " + node.NodeLabel.Text + ": " + GetUVCoordinateString(node));
            }
            else
            {
                tooltipContent.Append(GetUVCoordinateString(node));
            }

            // The line is added only when the model node exists and its IsKnuckle value is true; a
            // null node counts as not a knuckle.
            if (node.Node?.IsKnuckle.Value ?? false)
                tooltipContent.Append("\nKnuckle point");
        }

        /// <summary>
        /// Handles transverse-bulkhead plates and EPP plate intersections; iObject must implement
        /// IHoverDisplay or the cast below throws.
        /// </summary>
        public void CreateTrvBulkTooltip(IFigure iObject, StringBuilder tooltipContent)
        {
            if (iObject is GrTrvPlate grTrvPlate)
            {
                tooltipContent.Append(grTrvPlate.GetTooltip());
                if (grTrvPlate.TrvPlate.Plate.ParentPart.IsGlobalModel)
                    tooltipContent.Append("\n" + GetEffectivenessTooltip(grTrvPlate.TrvPlate.Plate.BendingEffectiveness, grTrvPlate.TrvPlate.Plate.ShearEffectiveness));
            }
            // For an EPP intersection the builder is cleared first, so any text added before this
            // call is dropped and only the default tooltip remains.
            if (iObject is GrTrvEppPlateIntersection grEppPlate)
            {
                tooltipContent.Clear();
                tooltipContent.Append(grEppPlate.GetDefaultTooltip());
            }
            // Highlighting happens after the text is built, and result text from IResultDisplay is
            // appended last for any figure type.
            SetHighlighted((IHoverDisplay)iObject);

            // Result text is appended on its own line after the figure's tooltip for any figure
            // that implements IResultDisplay and has ToolTipInfo set.
            if (iObject is IResultDisplay resultDisplay && resultDisplay.ToolTipInfo != null)
            {
                tooltipContent.Append("\n" + resultDisplay.ToolTipInfo);
            }

        }

        /// <summary>
        /// Appends the tooltip of each plate seam in the sequence plus any result text, then
        /// highlights all of them together.
        /// </summary>
        internal void CreatePlateSeamTooltip(IEnumerable<IFigure> iObjects,StringBuilder tooltipContent)
        {
            var seamObjects = iObjects.ToList();
            foreach (var obj in seamObjects)
            {
                if (obj is GrPlateSeam grPlateSeam)
                {
                    tooltipContent.Append(grPlateSeam.GetTooltip());
                }
               

                if (obj is IResultDisplay resultDisplay && resultDisplay.ToolTipInfo != null)
                {
                    tooltipContent.Append("\n" + resultDisplay.ToolTipInfo);
                }
            }
           
            // Every item is cast to IHoverDisplay inside SetHighlighted, so every item in the list
            // must implement that interface.
            SetHighlighted(seamObjects);
        }
        /// <summary>
        /// Same pattern as the plate-seam method: each connection's tooltip and result text, then
        /// one highlight pass over the whole list.
        /// </summary>
        public void CreateConnectionTooltip(IEnumerable<GrConnection> iObjects, StringBuilder toolTipContent)
        {
            var connectionList = iObjects.ToList();
            foreach (var connection in connectionList)
            {
                if (connection is GrConnection grConnection)
                {
                    toolTipContent.Append(grConnection.GetTooltip());
                }
                if (connection is IResultDisplay resultDisplay && resultDisplay.ToolTipInfo != null)
                {
                    toolTipContent.Append("\n" + resultDisplay.ToolTipInfo);
                }
            }
            SetHighlighted(connectionList);
        }
        /// <summary>
        /// Appends text for each transverse plate stiffener, stiffener span or span-plate
        /// intersection in the list, with result text after each item.
        /// </summary>
        public void CreateTrvBulkStiffenerTooltip(
            IEnumerable<IFigure> iObjects, StringBuilder tooltipContent)
        {
            var intersectionsList = iObjects.ToList();
            for (int i = 0; i < intersectionsList.Count; i++)
            {
                var fig = intersectionsList[i];
                GrTrvPlateStiffener xGrTPlateStiff = fig as GrTrvPlateStiffener;
                GrTrvPlateStiffenerSpan xGrTStiffSpan = fig as GrTrvPlateStiffenerSpan;
                GrTrvPlateStiffenerSpanPlateIntersection xGrTStiffSpanPlateInter = fig as GrTrvPlateStiffenerSpanPlateIntersection;
                if (xGrTPlateStiff != null)
                {
                    tooltipContent.Append(xGrTPlateStiff.GetTooltip());
                }
                else if (xGrTStiffSpan != null)
                {
                    tooltipContent.Append(xGrTStiffSpan.GetTooltip());
                }
                else if (xGrTStiffSpanPlateInter != null)
                {
                    tooltipContent.Append(xGrTStiffSpanPlateInter.GetTooltip());
                }
                if (fig is IResultDisplay resultDisplay && resultDisplay.ToolTipInfo != null)
                {
                    tooltipContent.Append("\n" + resultDisplay.ToolTipInfo);
                }
                // A line break goes between items but not after the last one, e.g. three figures
                // give two separators.
                if (i < intersectionsList.Count - 1)
                {
                    tooltipContent.AppendLine();
                }

            }
            SetHighlighted(intersectionsList);
        }
        /// <summary>
        /// Adds the surface's default tooltip and, for a global model, its panel effectiveness; the
        /// figure is highlighted whether or not it is a GrTrvSurface.
        /// </summary>
        public void CreateTrvSurfaceTooltip(IFigure iObject, StringBuilder tooltipContent)
        {
            if (iObject is GrTrvSurface tSurface)
            {
                tooltipContent.Append(tSurface.GetDefaultTooltip());
                AddPanelEffectivenessTooltip(tSurface, tooltipContent);
            }

            SetHighlighted((IHoverDisplay)iObject);

            if (iObject is IResultDisplay resultDisplay && resultDisplay.ToolTipInfo != null)
            {
                tooltipContent.Append("\n" + resultDisplay.ToolTipInfo);
            }

        }

        /// <summary>
        /// Highlights every figure in the list but builds text only from the first one, which must
        /// be a GrTrvSurface to contribute its tooltip.
        /// </summary>
        public void CreateTrvSurfaceTooltip(IEnumerable<IFigure> iObjects, StringBuilder tooltipContent)
        {
            var figures = iObjects.ToList();
            // An empty list gives null here, so nothing is appended and only the earlier
            // highlights are cleared.
            var tSurface = figures.FirstOrDefault() as GrTrvSurface;
            if (tSurface != null)
            {
                tooltipContent.Append(tSurface.GetDefaultTooltip());
                AddPanelEffectivenessTooltip(tSurface, tooltipContent);
            }

            SetHighlighted(figures);

            if (figures.FirstOrDefault() is IResultDisplay selection
                && selection.ToolTipInfo != null)
            {
                tooltipContent.Append("\n" + selection.ToolTipInfo);
            }
        }

        /// <summary>
        /// Returns the model stiffener behind a 2D longitudinal stiffener figure or a transverse
        /// stiffener figure, and hands back the typed figure through the out parameter that
        /// matches; both out values are null for any other figure.
        /// </summary>
        private static Stiffener GetStiffener(IFigure iStiffener, out GrStiffener2D lStiff, out GrTrvStiffener tStiff)
        {
            lStiff = iStiffener as GrStiffener2D;
            tStiff = iStiffener as GrTrvStiffener;
            if (lStiff != null)
            {
               return lStiff.Stiffener.Stiffener;
            }
            if (tStiff != null)
            {
                return tStiff.Stiffener.Stiffener;
            }
            return null;
        }

        /// <summary>
        /// Builds profile, material and, outside global models, connection, weld, insert point or
        /// spacing lines; other figure types leave the builder and highlights untouched.
        /// </summary>
        public void CreateStiffenerTooltip(IFigure iStiffener, StringBuilder tooltipContent)
        {
            var stiff = GetStiffener(iStiffener, out var lStiff, out var tStiff);
            if (stiff == null)
                return;

            SetHighlighted((IHoverDisplay)iStiffener);

            // A stiffener that is virtual in both Type and Purpose shows "N/A"; otherwise the
            // first profile entry is read, so at least one entry must exist.
            var type = stiff.Type == StiffenerType.Virtual
                       && stiff.Purpose == StiffenerPurpose.Virtual
                ? "N/A"
                : stiff.ProfilePropertyEntries[0].Properties.ProfileName;

            var currentMaterial = stiff.Type == StiffenerType.Virtual
                                  && stiff.Purpose == StiffenerPurpose.Virtual
                ? "N/A"
                : Materials.MaterialSelectionList
                    .FirstOrDefault(m => m.Key == stiff.MaterialId).Value;

            tooltipContent.Append("Profile: " + type);
            // On a general cross-section part only the profile line is written, and result text is
            // skipped by the early return.
            var crossSectionPart = stiff.ParentPart as ICrossSectionPart;
            if (crossSectionPart != null && crossSectionPart.IsGeneralCrossSection)
            {
                return;
            }

            tooltipContent.Append("\nMaterial: " + currentMaterial);
            // The connection and insert-point lines only apply to 2D stiffeners and the spacing
            // line only to transverse ones, and none of them appear for global models.
            if (!stiff.ParentPart.IsGlobalModel)
            {
                if (lStiff != null)
                {
                    // The first and last ids of the distribution are looked up as the two ends,
                    // e.g. ids [3, 5, 3] print the names for 3 and 3; an empty list prints "-/-".
                    List<int> endConList = EndConnectionDistribution.GetEndConIdArray(stiff.Connections.Value.EndConnectionDistributionString);
                    var endConn = endConList.Any()
                        ? "End connections: " + EndConnections.EndConnectionSelectionList
                                                  .FirstOrDefault(e => e.Key == endConList.First()).Value +
                          "/" + EndConnections.EndConnectionSelectionList
                              .FirstOrDefault(e => e.Key == endConList.Last()).Value
                        : "End connections: -/- ";
                    tooltipContent.Append("\n" + endConn);
                }
                if (lStiff != null)
                {
                    // Space-separated leg lengths are shown with slashes, e.g. "6 7" becomes
                    // "6/7"; a blank string prints "-/-".
                    var weldLegLengthEndCon = "Weld leg length, end con.: " +
                                              (string.IsNullOrWhiteSpace(stiff.Connections.Value.WeldingLegLengthDirectConnDistributionString)
                                                  ? "-/-"
                                                  : stiff.Connections.Value.WeldingLegLengthDirectConnDistributionString
                                                      ?.Replace(' ', '/'));
                    tooltipContent.Append("\n" + weldLegLengthEndCon);
                }
                if (lStiff != null)
                {
                    List<int> slotsList = EndConnectionDistribution.GetEndConIdArray(stiff.Connections.Value.SlotsAndLugsDistributionString);
                    var slotsAndLugs = slotsList.Any()
                        ? "Shear connections: " + Slots.SlotsSelectionList.FirstOrDefault(e => e.Key == slotsList.First()).Value +
                          "/" + Slots.SlotsSelectionList.FirstOrDefault(e => e.Key == slotsList.Last()).Value
                        : "Shear connections: -/- ";
                    tooltipContent.Append("\n" + slotsAndLugs);
                }
                if (lStiff != null)
                {
                    var weldLegLengthShear = "Weld leg length, shear con.: " +
                                             (string.IsNullOrWhiteSpace(stiff.Connections.Value.WeldingLegLengthShearConnDistributionString)
                                                 ? "-/-"
                                                 : stiff.Connections.Value.WeldingLegLengthShearConnDistributionString
                                                     ?.Replace(' ', '/'));
                    tooltipContent.Append("\n" + weldLegLengthShear);
                }
                if (lStiff != null)
                {
                    // Uses the path's start Y and Z, times 1000 and rounded to whole numbers.
                    string insertPoint = "Insert point: " +
                                      Math.Round(stiff.Path.StartPoint.Y * 1000).ToString() +
                                      ", " +
                                      Math.Round(stiff.Path.StartPoint.Z * 1000).ToString();
                    tooltipContent.Append("\n" + insertPoint);
                }
                if (tStiff != null)
                {
                    string spacing = "Spacing: ";
                    // Spacing comes from the start position when the path is a PathPositions,
                    // otherwise from the stiffener's Spacing, printed with no decimals.
                    if (stiff.Path is PathPositions pathPos)
                    {
                       spacing += $"{pathPos.StartPosition.DistanceValue.ValueInMillimeter:0}";
                    }
                    else
                    {
                        spacing += $"{stiff.Spacing.ValueInMillimeter:0}";
                    }
                    tooltipContent.Append("\n" + spacing);
                }
                
            }

            // Result text is added for both stiffener kinds and whether or not the part is a
            // global model.
            if (iStiffener is IResultDisplay resultDisplay && resultDisplay.ToolTipInfo != null)
            {
                tooltipContent.Append("\n" + resultDisplay.ToolTipInfo);
            }
        }

        /// <summary>
        /// Only transverse stiffener spans get a tooltip; for any other figure the method returns
        /// before highlighting.
        /// </summary>
        public void CreateStiffenerSpanTooltip(IFigure iStiffenerSpan, StringBuilder tooltipContent)
        {
            if (!(iStiffenerSpan is GrTrvStiffenerSpan grStiffenerSpan))
                return;

            SetHighlighted((IHoverDisplay)iStiffenerSpan);
            tooltipContent.Append(grStiffenerSpan.GetTooltip());
            // The span figure must also implement IResultDisplay, as this cast has no type check.
            var resultDisplay = ((IResultDisplay)iStiffenerSpan); 
            if (resultDisplay.ToolTipInfo != null)
            {
                tooltipContent.Append("\n" + resultDisplay.ToolTipInfo);
            }
        }

        /// <summary>
        /// Same pattern for a stiffener span-plate intersection, which is used as both
        /// IHoverDisplay and IResultDisplay.
        /// </summary>
        public void CreateStiffenerSpanResultTooltip(IFigure iStiffenerSpanResult, StringBuilder tooltipContent)
        {
            if (!(iStiffenerSpanResult is GrTrvStiffenerSpanPlateIntersection grStiffenerSpanResult))
                return;

            SetHighlighted((IHoverDisplay)grStiffenerSpanResult);
            tooltipContent.Append(grStiffenerSpanResult.GetTooltip());
            IResultDisplay resultDisplay = grStiffenerSpanResult;
            if (resultDisplay.ToolTipInfo != null)
            {
                tooltipContent.Append("\n" + resultDisplay.ToolTipInfo);
            }
        }

        /// <summary>
        /// Short stiffener text used while snapping: panel and stiffener names, profile, material
        /// and, for 2D stiffeners, the insert point; it neither highlights nor adds result text.
        /// </summary>
        public void CreateStiffenerTooltipForSnapping(IFigure iStiffener, StringBuilder tooltipContent)
        {
            GrStiffener2D lStiff;
            GrTrvStiffener tStiff;
            var stiff = GetStiffener(iStiffener, out lStiff, out tStiff);
            if (stiff == null)
                return;

            // Header line in the form "panel name / stiffener name"; the stiffener's Panel must be
            // set.
            var panelName = stiff.Panel.Name + " / " + stiff.Name;

            var type = stiff.Type == StiffenerType.Virtual
                       && stiff.Purpose == StiffenerPurpose.Virtual
                ? "N/A"
                : stiff.ProfilePropertyEntries[0].Properties.ProfileName;

            var currentMaterial = stiff.Type == StiffenerType.Virtual
                && stiff.Purpose == StiffenerPurpose.Virtual
                ? "N/A"
                : Materials.MaterialSelectionList
                .FirstOrDefault(m => m.Key == stiff.MaterialId).Value;

            string insertPoint;
            if (lStiff != null)
            {
                insertPoint = "Insert point: " +
                                  Math.Round(stiff.Path.StartPoint.Y * 1000).ToString() +
                                  ", " +
                                  Math.Round(stiff.Path.StartPoint.Z * 1000).ToString();
            }
            else
            {
                insertPoint = string.Empty;
            }

            // Profile and material use the same "N/A" rule as CreateStiffenerTooltip.
            tooltipContent.Append(panelName +
                                  "\nProfile: " + type +
                                  "\nMaterial: " + currentMaterial);

            if (!string.IsNullOrEmpty(insertPoint))
            {
                tooltipContent.Append("\n" + insertPoint);
            }

        }

        /// <summary>
        /// Writes width, thickness and, when the plate is not on a general cross section, material
        /// and bending/shear effectiveness.
        /// </summary>
        public void CreatePlateTooltip(
            GrPlateProfile grPlate, StringBuilder tooltipContent)
        {
            SetHighlighted((IHoverDisplay)grPlate);
            // The variable named width holds the plate thickness T in millimetres; the plate width
            // is read separately as w.
            var width = grPlate.Plate.Plate.T.ValueInMillimeter;
            var plateMaterial = Materials.MaterialSelectionList
                .FirstOrDefault(m => m.Key == grPlate.Plate.Plate.MaterialId).Value;
            var w = grPlate.Plate.Width.ValueInMillimeter;
            // The width line is written only for a positive width, e.g. w = 0 gives just
            // "Thickness: 12.0".
            var tooltip = w > 0 ? $"Width: {w:0.0}" + "\n" : "";
            tooltip += $"Thickness: {width:0.0}";
            // General cross-section plates show only width and thickness.
            if (!grPlate.Plate.Plate.IsOnGeneralCrossSection)
                tooltip +=
                    "\nMaterial: " + plateMaterial
                    + "\n" + GetEffectivenessTooltip(grPlate.Plate.BendingEffectiveness, grPlate.Plate.ShearEffectiveness);

            tooltipContent.Append(tooltip);
        }

        public void CreateEppTooltip(GrEppPlateIntersection2D grEpp,StringBuilder tooltipContent)
        {
            SetHighlighted((IHoverDisplay)grEpp);

            tooltipContent.Append(grEpp.GetDefaultTooltip());
        }

        /// <summary>
        /// Simplified cutouts show their breadth and a watertight line; general cutouts write their
        /// own text for the figure's projection; other cutout kinds add nothing, though the figure
        /// is still highlighted.
        /// </summary>
        public void CreateCutoutTooltip(
            GrCutOut2D grCutout, StringBuilder tooltipContent)
        {
            SetHighlighted((IHoverDisplay)grCutout);
            if (grCutout.CutOut.CutOut is SimplifiedCutout xSimplifiedCutOut)
            {
                var breadthMm = xSimplifiedCutOut.Breadth.ValueInMillimeter;
                if (xSimplifiedCutOut.IsWaterTight)
                {
                    // This branch separates lines with "\r\n" where the rest of the class uses
                    // "\n".
                    tooltipContent.Append(
                        $"Breadth: {breadthMm:0.0}\r\n" +
                        $"Watertight");
                }
                else
                {
                    tooltipContent.Append($"Breadth: {breadthMm:0.0}");
                }
            }
            else if (grCutout.CutOut.CutOut is GALDALOR.Commons.StructuralModel.Model.GeneralCutOut cutOut)
            {
                cutOut.GetTooltipContent(tooltipContent, grCutout.CutOut.Projection);
            }
        }

        /// <summary>
        /// Clears any highlight and shows the rectangle's own ToolTipInfo as the text.
        /// </summary>
        public void CreateProfilePlotFigureToolTip(
            GrProfilePlotRectangle figure, StringBuilder tooltipContent)
        {
            ResetHighlighted();
            tooltipContent.Append(figure.ToolTipInfo);
        }


        /// <summary>
        /// Create Segment tooltip
        /// </summary>
        /// <param name="segment">The segment.</param>
        /// <param name="tooltipContent">Content of the tooltip.</param>
        /// <param name="currentItem">The current item.</param>
        /// <returns>true if have to prevent the behavior iteration through the parents</returns>
        public bool CreateSegmentTooltip(IGrUVSegment segment, StringBuilder tooltipContent, IWorkspaceItem currentItem)
        {
            // A polyline on a transverse bulkhead takes the bulkhead overload with continuity and
            // watertight lines; other polylines take the general overload.
            if (currentItem is ITransverseBulkheadPart xTBulkhead
                && segment is GrUVSegmentPolyline lineSegment)
            {
                return CreatePolylineTooltip(lineSegment, tooltipContent, xTBulkhead);
            }
            else if (segment is GrUVSegmentPolyline grUVSegmentPolyline)
            {
                return CreatePolylineTooltip(grUVSegmentPolyline, tooltipContent, currentItem);
            }
            else
            {
                // Any segment that is not a polyline is cast to Bezier here, so other segment
                // types throw InvalidCastException.
                return CreateBezierTooltip((Bezier)segment, tooltipContent, currentItem);
            }
        }


        /// <summary>
        /// Create the tooltip for bezier
        /// </summary>
        /// <param name="bezier">The bezier.</param>
        /// <param name="tooltipContent">Content of the tooltip.</param>
        /// <param name="currentItem">The current item.</param>
        /// <returns>true if have to prevent the behavior iteration through the parents</returns>
        public bool CreateBezierTooltip(Bezier bezier, StringBuilder tooltipContent, IWorkspaceItem currentItem)
        {
            bool xPreventBehaviourIterationThroughParents = false;
            var info = bezier.Info;
            // With fewer than two points no text is written and the method returns true.
            if (info.Points.Length >= 2)
            {
                var first = info.Points.First();
                var last = info.Points.Last();
                // End nodes are found among the curve's GrUVNode dependencies by matching their
                // Center to the first and last point exactly.
                GrUVNode uNode1 = bezier.Dependencies.OfType<GrUVNode>().FirstOrDefault(n => n.Center == first);
                GrUVNode uNode2 = bezier.Dependencies.OfType<GrUVNode>().FirstOrDefault(n => n.Center == last);
                var uvSegment1 = string.Empty;
                var uvSegment2 = string.Empty;

                // Node labels are used only when both end nodes are found; otherwise both stay
                // empty and plain coordinates are printed below.
                if (uNode1 is GrUVNode && uNode2 is GrUVNode)
                {
                    uvSegment1 = (uNode1 as GrUVNode).NodeLabel?.Text ?? string.Empty;
                    uvSegment2 = (uNode2 as GrUVNode).NodeLabel?.Text ?? string.Empty;
                }

                double length = 0;

                // Length is the sum of the straight distances between consecutive points, e.g.
                // (0,0), (0.3,0.4), (0.3,1.4) gives 0.5 + 1.0 = 1.5, printed as "Length=1500".
                for (int i = 0; i < info.Points.Length - 1; i++)
                {
                    Point currentPoint = info.Points.ElementAt(i);
                    Point nextPoint = info.Points.ElementAt(i + 1);
                    length += Math.Sqrt(Math.Pow(currentPoint.X - nextPoint.X, 2) + Math.Pow(currentPoint.Y - nextPoint.Y, 2));
                }

                // A zero length gives no text and returns true, as with too few points.
                if (length > 0.0)
                {
                    object xDrawingTagObject = bezier.Tag;
                    var UVsegment = bezier as IGrUVSegment;
                    if (UVsegment is GrUVSegmentBezier)
                    {
                        // For a UV Bezier segment the panel info is looked up from its model
                        // segment, with the drawing tag as the fallback.
                        xDrawingTagObject = (UVsegment as GrUVSegmentBezier).Segment ?? bezier.Tag;
                    }


                    var panelInfo = GeneratePanelInfo(xDrawingTagObject);

                    SetHighlighted((IHoverDisplay)UVsegment);

                    // Panel lines are skipped for general cross sections, so the text then starts
                    // with the length.
                    if (!IsGeneralCrossSection(currentItem))
                    {
                        tooltipContent.Append(panelInfo.IsEmpty() ? "UNKNOWN PANEL" : panelInfo);
                        tooltipContent.AppendLine();
                    }

                    // The length is scaled by 1000 and truncated by the int cast, e.g. 1.2347
                    // gives 1234.
                    tooltipContent.Append($"Length={(int)(length * 1000)}");

                    // A positive radius on a UV Bezier segment is printed as such; otherwise bilge
                    // segments whose panel can be modelled with a radius show the suggested value.
                    var radius = UVsegment?.Radius ?? 0;
                    if (UVsegment is GrUVSegmentBezier && radius > 0)
                    {
                        tooltipContent.Append($"\nRadius={(int)(radius * 1000)}");
                    }
                    else if (UVsegment is GrUVSegmentBezier
                        && UVsegment.Segment?.FunctionType.Value == EnumSurfaceFunctionType.BILGE
                        && UVsegment.Segment.ParentPanel.CanModelBilgeWithRadius(out _, out _, out var xSuggestedRadius))
                    {
                        tooltipContent.Append($"\nSuggested bilge radius={xSuggestedRadius.ValueInMillimeter.ToString("0.##")}");
                    }

                    // Labels are printed only when both ends have non-empty labels; otherwise both
                    // ends are shown as bare coordinate lines.
                    if (uvSegment1.IsEmpty() || uvSegment2.IsEmpty())
                    {
                        tooltipContent.Append($"\n{GetUVCoordinateString(bezier, first.X, first.Y)}");
                        tooltipContent.Append($"\n{GetUVCoordinateString(bezier, last.X, last.Y)}");
                    }
                    else
                    {
                        tooltipContent.Append("\nNode " + uvSegment1 + ": " + GetUVCoordinateString(bezier, first.X, first.Y));
                        tooltipContent.Append("\nNode " + uvSegment2 + ": " + GetUVCoordinateString(bezier, last.X, last.Y));
                    }

                }
                else
                {
                    xPreventBehaviourIterationThroughParents = true;
                }
            }
            else
            {
                xPreventBehaviourIterationThroughParents = true;
            }
            return xPreventBehaviourIterationThroughParents;
        }

        /// <summary>
        /// Create the tooltip for polyline
        /// </summary>
        /// <param name="polyline">The polyline.</param>
        /// <param name="tooltipContent">Content of the tooltip.</param>
        /// <param name="currentItem">The current item.</param>
        /// <returns>true if have to prevent the behavior iteration through the parents</returns>
        public bool CreatePolylineTooltip(Polyline polyline, StringBuilder tooltipContent, IWorkspaceItem currentItem)
        {
            bool flag = false;
            // A polyline without a Tag writes no text, changes no highlight and returns true.
            if (polyline.Tag == null)
            {
                return true;
            }

            object xDrawingTagObject = polyline.Tag;
            var UVsegment = polyline as IGrUVSegment;
            if (UVsegment != null)
            {
                // For UV segments the model segment is used for the panel lookup, falling back to
                // the tag.
                xDrawingTagObject = UVsegment.Segment ?? polyline.Tag;

            }

            var panelInfo = GeneratePanelInfo(xDrawingTagObject);

            SetHighlighted((IHoverDisplay)UVsegment);

            // As in the Bezier case, general cross sections omit the panel lines.
            if (!IsGeneralCrossSection(currentItem))
            {

                tooltipContent.Append(panelInfo.IsEmpty() ? "UNKNOWN PANEL" : panelInfo);
                tooltipContent.AppendLine();
            }
            // Only vertices that are GrUVNode count as nodes, both for the length and for the
            // coordinate lines.
            var nodes = polyline.Vertices.OfType<GrUVNode>().ToList();
            // With exactly two nodes the length is their straight distance, e.g. (0,0) to (3,4)
            // metres gives "Length=5000".
            if (nodes.Count == 2)
            {
                double length = Math.Sqrt(Math.Pow(nodes.ElementAt(0).Coordinates.X - nodes.ElementAt(1).Coordinates.X, 2)
                                        + Math.Pow(nodes.ElementAt(0).Coordinates.Y - nodes.ElementAt(1).Coordinates.Y, 2));
                tooltipContent.Append("Length=" + ((int)(length * 1000)).ToString());
            }
            else
            {
                // Otherwise the polyline's Length property is used, halved and scaled by 1000,
                // then truncated.
                tooltipContent.Append("Length=" + ((int)(polyline.Length / 2.0 * 1000.0)));
            }

            // Each node is written with its label when it has a non-empty one, using the polyline
            // as the axis-name context.
            foreach (var node in nodes)
            {
                if (node.NodeLabel != null && !node.NodeLabel.Text.IsEmpty())
                {
                    tooltipContent.Append("\nNode " + node.NodeLabel.Text + ": " + GetUVCoordinateString(polyline, node.Coordinates.X, node.Coordinates.Y));
                }
                else
                {
                    tooltipContent.Append(GetUVCoordinateString(polyline, node.Coordinates.X, node.Coordinates.Y));
                }
            }

            flag = false;
            return flag;
        }

        /// <summary>
        /// Returns true only for a cross-section part marked as general; any other workspace item,
        /// or null, returns false.
        /// </summary>
        private static bool IsGeneralCrossSection(IWorkspaceItem currentItem)
        {
            if (currentItem is ICrossSectionPart crossSectionPart)
            {
                return crossSectionPart.IsGeneralCrossSection;
            }
            return false; 
        }

        /// <summary>
        /// Create the tooltip for polyline
        /// </summary>
        /// <param name="polyline">The polyline.</param>
        /// <param name="tooltipContent">Content of the tooltip.</param>
        /// <param name="transverseBulkhead">The transverse bulkhead.</param>
        /// <returns>true if have to prevent the behavior iteration through the parents</returns>
        private bool CreatePolylineTooltip(Polyline polyline, StringBuilder tooltipContent, ITransverseBulkheadPart transverseBulkhead)
        {
            bool flag = false;

            if (polyline.Tag == null)
            {
                return true;
            }

            object xDrawingTagObject = polyline.Tag;
            var UVsegment = polyline as IGrUVSegment;
            if (UVsegment != null)
            {
                xDrawingTagObject = UVsegment.Segment ?? polyline.Tag;
            }

            var panelInfo = GeneratePanelInfo(xDrawingTagObject);
            // The panel text is reworked only when the polyline is a UV segment with a model
            // segment.
            if (UVsegment?.Segment != null)
            {
                //Don't show stiffener information when on transverse bulkhead
                var panelInfos = panelInfo.Split('\n');
                panelInfo = "";
                foreach (var info in panelInfos)
                {
                    if (!info.Contains("Bending"))
                    {
                        if (!string.IsNullOrEmpty(panelInfo))
                        {
                            panelInfo += "\n";
                        }
                        panelInfo += info;
                    }
                }
                // The segment must have a ParentPanel3D for the continuity lookup, and
                // IsWaterTight must be set, as Value is read directly.
                panelInfo += "\nContinuity: " + transverseBulkhead.GetContinuity(UVsegment.Segment.ParentPanel3D);
                panelInfo += "\nWatertight: " + UVsegment.Segment.IsWaterTight.Value.ToString();
            }

            SetHighlighted((IHoverDisplay)UVsegment);
            // Unlike the general overload, this text is never skipped for general cross sections,
            // and later lines all start with their own newline.
            tooltipContent.Append(panelInfo.IsEmpty() ? "UNKNOWN PANEL" : panelInfo);
            var nodes = polyline.Vertices.OfType<GrUVNode>().ToList();
            if (nodes.Count == 2)
            {
                double length = Math.Sqrt(Math.Pow(nodes.ElementAt(0).Coordinates.X - nodes.ElementAt(1).Coordinates.X, 2) + Math.Pow(nodes.ElementAt(0).Coordinates.Y - nodes.ElementAt(1).Coordinates.Y, 2));
                // Same length rules as the general overload: straight distance between exactly two
                // nodes, otherwise half the polyline Length, both times 1000 and truncated.
                tooltipContent.Append("\nLength=" + ((int)(length * 1000)).ToString());
            }
            else
            {
                tooltipContent.Append("\nLength=" + ((int)(polyline.Length / 2.0 * 1000.0)).ToString());
            }

            foreach (var node in nodes)
            {
                if (node.NodeLabel != null && !node.NodeLabel.Text.IsEmpty())
                {
                    tooltipContent.Append("\nNode " + node.NodeLabel.Text + ": " + GetUVCoordinateString(polyline, node.Coordinates.X, node.Coordinates.Y));
                }
                else
                {
                    // Unlabelled nodes still start a new line here, so every node has its own
                    // line.
                    tooltipContent.Append("\n" + GetUVCoordinateString(polyline, node.Coordinates.X, node.Coordinates.Y));
                }
            }

            flag = false;
            return flag;
        }

        /// <summary>
        /// Builds text for a plane grid line in the form "label\naxis=position, prev/next"; returns
        /// true when nothing more needs showing and false only after the full plane text is built.
        /// </summary>
        public bool CreateGridLineTooltip(RectangularGridLinesCollection.GridLineInfo gridLineInfo, StringBuilder tooltipContent)
        {
            // double.MaxValue in a position or distance field means no value; a missing label, a
            // missing position or a waterline gives no text and returns true.
            if (gridLineInfo.gridLabel == null || !(Math.Abs(gridLineInfo.gridPositionInMillimeter - double.MaxValue) > 0.0) || gridLineInfo.gridType == RectangularGridLinesCollection.GridLineType.Waterline)
            {
                return true;
            }

            ResetHighlighted();

            tooltipContent.Append(GetGridLineContent(gridLineInfo));
            // Non-plane lines keep just the label text from GetGridLineContent and return true.
            if (gridLineInfo.gridType != RectangularGridLinesCollection.GridLineType.Plane && gridLineInfo.gridType != RectangularGridLinesCollection.GridLineType.PlaneRelevant)
            {
                return true;
            }

            // Convert.ToInt32 rounds to the nearest whole number, with ties going to the even
            // number, e.g. 12000.5 gives 12000.
            tooltipContent.Append(Convert.ToInt32(gridLineInfo.gridPositionInMillimeter).ToString());
            // Missing neighbour distances print "-", e.g. position 12000, previous 800 and no next
            // gives "12000, 800/-".
            if (Math.Abs(gridLineInfo.gridDistInMillimeterToPrev - double.MaxValue) > 0.0)
            {
                tooltipContent.Append(", " + Convert.ToInt32(gridLineInfo.gridDistInMillimeterToPrev).ToString());
            }
            else
            {
                tooltipContent.Append(", -");
            }

            if (Math.Abs(gridLineInfo.gridDistInMillimeterToNext - double.MaxValue) > 0.0)
            {
                tooltipContent.Append("/" + Convert.ToInt32(gridLineInfo.gridDistInMillimeterToNext).ToString());
            }
            else
            {
                tooltipContent.Append("/-");
            }

            // False means the tooltip holds the complete plane text.
            return false;
        }

        /// <summary>
        /// Builds the heading: a girder position from the label, a label starting with '#', or the
        /// plain label; the first two always end with "axis=", the plain label only for plane
        /// types.
        /// </summary>
        private string GetGridLineContent(RectangularGridLinesCollection.GridLineInfo gridLineInfo)
        {
            string combined;
            // The label is run through the scripting service, and a GirderPosition result adds its
            // value and the bulkhead and webframe flags.
            var girderPosition = GetGirderPosition(gridLineInfo.gridLabel);

            if (girderPosition != null)
            {
                combined = string.Format("POS {0}", girderPosition.DynamicValue);
                if (girderPosition.HasBulkhead)
                {
                    combined += " bulkhead";
                }
                if (girderPosition.HasWebframe)
                {
                    combined += " webframe";
                }
                combined += "\n" + gridLineInfo.axisLabel + "=";
            }
            else if (gridLineInfo.gridLabel.Length > 0 && gridLineInfo.gridLabel[0] == '#')
            {
                // A label starting with '#' gets a "POS" heading without being run as a script.
                combined = "POS " + gridLineInfo.gridLabel + "\n" + gridLineInfo.axisLabel + "=";
            }
            else
            {
                combined = gridLineInfo.gridLabel;
                // Other grid types keep the bare label with nothing after it.
                switch (gridLineInfo.gridType)
                {
                    case RectangularGridLinesCollection.GridLineType.Plane:
                    case RectangularGridLinesCollection.GridLineType.PlaneRelevant:
                        combined += string.Format("\n{0}=", gridLineInfo.axisLabel);
                        break;
                }
            }

            return combined;
        }

        /// <summary>
        /// Runs the label as a script and returns the result when it is a GirderPosition; a missing
        /// service, a service of another type, a failed run or another result type gives null.
        /// </summary>
        private static GirderPosition GetGirderPosition(string gridLabel)
        {
            object result;
            // The resolved service must be the concrete ScriptingService, because TryExecute is
            // called on that type.
            if ((ServiceContainer.Current?.Resolve<GALDALOR.Commons.ModelCore.IScriptingService>() as ScriptingService)
                   ?.TryExecute(gridLabel, out result) ?? false)
                return result as GirderPosition;
            return null;
        }

        #region [Static Methods]

        /// <summary>
        /// Generates the tool tip info.
        /// </summary>
        /// <param name="drawingTagObject">The drawing tag object.</param>
        /// <returns></returns>
        private static string GeneratePanelInfo(object drawingTagObject)
        {
            // An empty string is returned for a null tag, and also when none of the lookups below
            // find anything; callers then show "UNKNOWN PANEL".
            var xPanelInfoStr = string.Empty;

            if (drawingTagObject == null)
                return xPanelInfoStr;

            // Each lookup searches the tag for an object of one type; the results are then tried
            // in order: segment panel or general panel, surface concept, then WPF panel.
            var xSegment = SelectionHelper.GetObjectOfTypeInSelection<UVSegment>(drawingTagObject);
            var xGeneralPanel = SelectionHelper.GetObjectOfTypeInSelection<GeneralPanel>(drawingTagObject);
            var xSurface = SelectionHelper.GetObjectOfTypeInSelection<SurfaceConceptBase>(drawingTagObject);
            var xPanel = SelectionHelper.GetObjectOfTypeInSelection<System.Windows.Controls.Panel>(drawingTagObject);

            // A segment's parent panel replaces any general panel found directly, so the segment's
            // own panel is described.
            if (xSegment != null)
            {
                xGeneralPanel = xSegment.ParentPanel;
            }

            // The 3D surface behind the panel is tried first; when it has none, names come from
            // the ancestor scantlings object.
            if (xGeneralPanel != null)
            {
                var found = TryGetPanelInfoFromGeneralPanel3D(xGeneralPanel, xSegment, out xPanelInfoStr);
                if (found)
                {
                    if (xPanelInfoStr.IsEmpty())
                    {
                        xPanelInfoStr = "Unknown panel name";
                    }
                }
                else
                {
                    // This helper never returns an empty string, so the "Unknown name" default
                    // below only applies if it ever does.
                    xPanelInfoStr = TryGetPanelInfoFromScantlingsObject(xGeneralPanel);
                    if (xPanelInfoStr.IsEmpty())
                    {
                        xPanelInfoStr = "Unknown name";
                    }
                }
            }
            else if (xSurface != null)
            {
                // Surface concepts and WPF panels give only a name, with a default when it is
                // empty.
                xPanelInfoStr = xSurface.Name;
                if (xPanelInfoStr.IsEmpty())
                {
                    xPanelInfoStr = "Unknown panel name";
                }
            }
            else if (xPanel != null)
            {
                xPanelInfoStr = xPanel.Name;
                if (xPanelInfoStr.IsEmpty())
                {
                    xPanelInfoStr = "Unknown panel name";
                }
            }

            return xPanelInfoStr;
        }

        /// <summary>
        /// Returns false, with an empty string, only when the panel has no NodeSurface; otherwise
        /// it builds name, location, position and optional effectiveness lines and returns true.
        /// </summary>
        private static bool TryGetPanelInfoFromGeneralPanel3D(GeneralPanel xGeneralPanel, UVSegment xSegment, out string xPanelInfoStr)
        {
            xPanelInfoStr = "";
            // The 3D node surface supplies the displayed name, function type and scantlings panel.
            var xObj3D = xGeneralPanel?.NodeSurface;
            if (xObj3D == null)
                return false;

            xPanelInfoStr = xObj3D.Name;
            if (xPanelInfoStr.IsEmpty())
            {
                xPanelInfoStr = "Unknown panel name";
            }

            // A location suffix is added only when both the panel name and its location-plane
            // expression are non-empty.
            if (!xGeneralPanel.Name.IsEmpty()
                && !xGeneralPanel.LocationPlaneValueExpression.IsEmpty())
            {
                // With a frame table in the current workspace the location is shown as a frame
                // number at the plane's position in millimetres; without one the raw name and
                // expression are shown.
                var frameTable = PluginWorkspace.CurrentInstance()?.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
                if (frameTable == null)
                {
                    xPanelInfoStr += $" ({xGeneralPanel.Name} / {xGeneralPanel.LocationPlaneValueExpression})";
                }
                else
                {

                    // Only the first frame table among the workspace children is used.
                    xPanelInfoStr += $" (Frame {frameTable.GetFrameNoAtPos(xGeneralPanel.LocationPlaneValue.ValueInMillimeter)})";
                }


            }
            // The position line prefers the segment's GUI function-type text, falling back to the
            // surface's enum name when there is no segment.
            xPanelInfoStr += "\nPosition: ";
            if (xSegment != null)
            {
                xPanelInfoStr += xSegment.FunctionTypeGUIExpression.ToName();
            }
            else
            {
                xPanelInfoStr += xObj3D.FunctionType.ToString();
            }
            // The level-2 function type is appended after a slash unless it is UNDEFINED, from the
            // same source as the level-1 type.
            if (xObj3D.FunctionTypeLevel2 != EnumSurfaceFunctionTypeLevel2.UNDEFINED)
            {
                xPanelInfoStr += "/";
                if (xSegment != null)
                {
                    xPanelInfoStr += xSegment.FunctionTypeLevel2GUIExpression.ToName();
                }
                else
                {
                    xPanelInfoStr += xObj3D.FunctionTypeLevel2.ToString();
                }
            }

            // The effectiveness line is added only when the surface has a scantlings panel; the
            // transverse-bulkhead overload later removes this line by its "Bending" text.
            var scantlingsPanel = xObj3D.GetScantlingsPanel();
            if (scantlingsPanel != null)
            {
                xPanelInfoStr += "\n" + GetEffectivenessTooltip(scantlingsPanel.BendingEfficiency,
                                                                scantlingsPanel.ShearEfficiency);
            }
            return true;
        }

        /// <summary>
        /// Names a panel from its nearest ScantlingsObjectBase ancestor: the scriptable name inside
        /// a StructuralPart, otherwise the object name plus its ancestor Panel name on a second
        /// line.
        /// </summary>
        private static string TryGetPanelInfoFromScantlingsObject(IRelationalObject xGeneralPanel)
        {
            // Being under a StructuralPart is what counts as "on a cross section" here.
            var xIsOnCrossSection = xGeneralPanel?.GetAncestor<StructuralPart>() != null;
            var xSObj = xGeneralPanel?.GetAncestor<ScantlingsObjectBase>();
            if (xSObj != null)
            {
                // Outside a structural part the object must have a Panel ancestor, because
                // GetAncestorPanelName reads its Name without a null check.
                var xPanelName = xIsOnCrossSection ? xSObj.ScriptableName : xSObj.Name + "\n" + GetAncestorPanelName(xSObj);
                return xPanelName;
            }
            else
            {
                return "Unknown name";
            }
        }

        /// <summary>
        /// Returns the name of the nearest Panel ancestor, or a default text when the name is blank
        /// or whitespace.
        /// </summary>
        private static string GetAncestorPanelName(IRelationalObject scantlingsObject)
        {
            var panel = scantlingsObject.GetAncestor<Panel>();
            if (!string.IsNullOrWhiteSpace(panel.Name))
            {
                return
                     panel.Name;
            }
            return "Unknown panel name";
        }

        /// <summary>
        /// Formats percentages with the current culture's default double text, e.g. 80 and 100 give
        /// "Bending/shear: 80%/100%".
        /// </summary>
        private static string GetEffectivenessTooltip(double bendingEfficiency, double shearEfficiency)
        {
            return "Bending/shear: " + bendingEfficiency + "%" + "/" + shearEfficiency + "%";
        }



        #endregion [Static Methods]


        #endregion [Public Methods]

        /// <summary>
        /// Replaces the current highlight with one figure; a null figure just clears the old
        /// highlights.
        /// </summary>
        private void SetHighlighted(IHoverDisplay hoverDisplayFigure)
        {
            ResetHighlighted();

            // A failed "as" cast at the call site passes null, which ends up as clear-only.
            if (hoverDisplayFigure == null) return;
            hoverDisplayFigure.AssignHoverStyle(true);
            _highlightedFigures.Add(hoverDisplayFigure);
        }
        /// <summary>
        /// Replaces the current highlight with every figure in the sequence; null entries are
        /// skipped.
        /// </summary>
        private void SetHighlighted(IEnumerable<IFigure> figures)
        {
            ResetHighlighted();
            foreach (var figure in figures)
            {
                // The cast runs before the null check, which is fine for null entries, but a
                // non-null figure that isn't an IHoverDisplay throws here.
                var iHover = (IHoverDisplay)figure;
                if (figure == null) continue;
                iHover.AssignHoverStyle(true);
                _highlightedFigures.Add(iHover);
            }
        }

        /// <summary>
        /// Undoes both kinds of highlight: hover style off for figures, and restored fill plus a
        /// redraw for nodes; both lists end empty.
        /// </summary>
        public void ResetHighlighted()
        {
            if (_highlightedFigures != null && _highlightedFigures.Count > 0)
            {
                foreach (var item in _highlightedFigures)
                {
                    if (item != null)
                    {
                        var item2 = item;
                        item2.AssignHoverStyle(false);
                    }
                }
                _highlightedFigures.Clear();
            }
            // The node fill is restored and the visual updated so the red from CreateNodeTooltip
            // disappears right away.
            if (_highlightedGruvNode != null)
            {
                foreach (var grUvNode in _highlightedGruvNode)
                {
                    grUvNode.ResetShapeFill();
                    grUvNode.UpdateVisual();
                }
                _highlightedGruvNode.Clear();
            }
        }

        /// <summary>
        /// Adds the surface's bending/shear line only when its parent part is a StructuralPartModel
        /// in the global model; ParentSurface.ScantlingsPanel must then be set.
        /// </summary>
        private static void AddPanelEffectivenessTooltip(GrTrvSurface tSurface, StringBuilder tooltipContent)
        {
            if (tSurface.ParentSurface.ParentPart is StructuralPartModel xStructuralPartModel
                               && xStructuralPartModel.IsGlobalModel)
            {
                tooltipContent.Append("\n" +
                                      GetEffectivenessTooltip(tSurface.ParentSurface.ScantlingsPanel.BendingEfficiency,
                                          tSurface.ParentSurface.ScantlingsPanel.ShearEfficiency));
            }
        }
		#region handle tooltips on pickup(IHoverDisplay)
		/// <summary>
		/// Screen Graphics from the constructor, or null; read only for its vertical DPI.
		/// </summary>
		private Graphics _graphics;

        /// <summary>
        /// Gives the sender a tooltip control on first use, sets up the shared timers and restarts
        /// the open delay; throws InvalidCastException if the sender is not a FrameworkElement or
        /// already has a tooltip that isn't a ToolTip control.
        /// </summary>
        public ToolTip InitTooltip(object sender, double openDelay = 200, double vanishTime = 0)
        {
            var senderFramework = sender as FrameworkElement;
            if (senderFramework == null)
            {
                throw new InvalidCastException();
            }
            // The DesiredSizeToolTip is created once per element and kept; later calls reuse it,
            // and the show duration is set to 5000 ms only at that point.
            if (senderFramework.ToolTip == null)
            {
                senderFramework.ToolTip = new DesiredSizeToolTip
                {
                    Placement = PlacementMode.RelativePoint,
                    HorizontalOffset = 0,
                    VerticalOffset = 0,
                    IsOpen = false
                };
                ToolTipService.SetShowDuration(senderFramework, 5000);
            }

            var senderTooltipObj = senderFramework.ToolTip;
            // A ToolTip property holding plain content, such as a string, fails this cast.
            var senderTooltip = senderTooltipObj as ToolTip;
            if (senderTooltip == null)
            {
                throw new InvalidCastException();
            }

            // handle vanishing delayed
            if (TooltipVanishTimer == null && vanishTime > 0)
            {
                // Built once; a vanishTime passed on later calls is ignored, and the interval from
                // the first call stays.
                TooltipVanishTimer = new DispatcherTimer(DispatcherPriority.Normal)
                {
                    Interval = TimeSpan.FromMilliseconds(vanishTime)
                };
                // The handler is attached only when the timer is created, so it closes the tooltip
                // captured in that first call and then stops both timers.
                TooltipVanishTimer.Tick += (obj, en) =>
                {
                    senderTooltip.IsOpen = false;
                    StopTooltipAndVanishDelayTimer();
                };
            }

            // handle opening delayed
            if (TooltipDelayPopupTimer != null)
            {
                // On later calls both timers are stopped, so the open delay below starts again
                // from zero.
                StopTooltipAndVanishDelayTimer();
            }
            else
            {
                // The open delay from the first call fixes the interval; later openDelay values
                // are not applied.
                TooltipDelayPopupTimer = new DispatcherTimer(DispatcherPriority.Normal)
                {
                    Interval = TimeSpan.FromMilliseconds(openDelay)
                };
                // When the delay expires the captured tooltip is opened and the vanish countdown,
                // if any, is started.
                TooltipDelayPopupTimer.Tick += (obj, en) =>
                {
                    senderTooltip.IsOpen = true;
                    StartVanishDelayTimer();
                };
            }

            // An already open tooltip does not restart the open delay.
            if (!senderTooltip.IsOpen)
            {
                StartTooltipDelayTimer();
            }

            
            // The placement target is set on every call so later offsets are measured from this
            // element.
            senderTooltip.PlacementTarget = senderFramework;

            return senderTooltip;
        }

        /// <summary>
        /// Does nothing until InitTooltip has created the timer.
        /// </summary>
        private void StartTooltipDelayTimer()
        {
            if (TooltipDelayPopupTimer != null)
            {
                TooltipDelayPopupTimer.Start();
            }
        }

        /// <summary>
        /// Public so callers can cancel a pending open, for example when the mouse leaves; safe to
        /// call before any timer exists.
        /// </summary>
        public void StopTooltipDelayTimer()
        {
            if (TooltipDelayPopupTimer != null)
            {
                TooltipDelayPopupTimer.Stop();
            }
        }

        /// <summary>
        /// Does nothing when no vanish timer was created, i.e. when no positive vanishTime has been
        /// passed.
        /// </summary>
        private void StartVanishDelayTimer()
        {
            if (TooltipVanishTimer != null)
            {
                TooltipVanishTimer.Start();
            }
        }

        /// <summary>
        /// Stops the vanish countdown if one exists.
        /// </summary>
        private void StopVanishDelayTimer()
        {
            if (TooltipVanishTimer != null)
            {
                TooltipVanishTimer.Stop();
            }
        }

        /// <summary>
        /// Stops both the pending open and the vanish countdown; the vanish timer's handler calls
        /// this after closing the tooltip.
        /// </summary>
        public void StopTooltipAndVanishDelayTimer()
        {
            StopTooltipDelayTimer();
            StopVanishDelayTimer();
        }

        /// <summary>
        /// Places the tooltip relative to the sender at the mouse position, moved down by a
        /// cursor-size offset, makes it visible and sets its text.
        /// </summary>
        public void AdjustToolTipForDisplay(ToolTip tooltip, object sender, MouseEventArgs e, StringBuilder tooltipContent)
        {
            // The sender must implement IInputElement, because the mouse position is taken
            // relative to it.
            var pos = e.GetPosition((IInputElement)sender);

            tooltip.Placement = PlacementMode.RelativePoint;
            tooltip.HorizontalOffset = (pos.X);
            // The offset is CursorWidth × 72 / DpiY, e.g. 32 × 72 / 96 = 24 with a 96 DPI screen
            // Graphics; without a Graphics 24 is used as the divisor.
            tooltip.VerticalOffset = (pos.Y + ((SystemParameters.CursorWidth * 72) / (_graphics?.DpiY ?? 24)));

            tooltip.Visibility = Visibility.Visible;

            // An empty builder leaves the previous content in place instead of showing an empty
            // tooltip.
            if (tooltipContent.Length > 0)
            {
                tooltip.Content = tooltipContent.ToString();
            }
        }

		/// <summary>
		/// Highlights the result figure, which must also implement IHoverDisplay, and appends its
		/// element info followed directly by its ToolTipInfo.
		/// </summary>
		public void CreateResultDisplayFigureTooltip(IResultDisplay resultDisplayFigure, StringBuilder tooltipContent)
		{
            SetHighlighted((IHoverDisplay)resultDisplayFigure);

            // No separator is added between the two parts, so any line break has to come from
            // GetElementInfo or ToolTipInfo.
            tooltipContent.Append(resultDisplayFigure.GetElementInfo() + resultDisplayFigure.ToolTipInfo);
		}

		#endregion handle tooltips on pickup(IHoverDisplay)
	}

}
