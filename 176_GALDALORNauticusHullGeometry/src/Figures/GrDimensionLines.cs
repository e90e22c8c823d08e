/*
 * Builds the dimension overlay of a cross-section drawing: labelled horizontal water lines for
 * main dimensions, drafts, ice water lines and ice-belt extensions, and, for polar ice classes,
 * ice-region bands. SetStandardLines and SetStandardRegions read the first ShipData in the current
 * plugin workspace and fill the public source lists. PrepareWaterLines and PrepareIceRegionLines
 * then turn the selected sources into GrWaterLine and GrIceRegion child figures, merging water
 * lines that round to the same millimetre and moving crowded labels down. The visibility flags are
 * pushed onto the figure lists, and UpdateMixedWaterlines rebuilds merged captions from the
 * sources whose category is currently shown. Ice limits come from IceClassRulesRegionBorders and
 * from the region borders cut at the section's x position, while the polar bottom-region width is
 * measured on the drawing's UV segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DynamicGeometry;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels;
using GALDALOR.ShipRules.Common;
using BoundingBox = GALDALOR.Commons.SurfaceGeometry.BoundingBox;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    using ShipData = GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData;

    /// <summary>
    /// Composite figure that owns the water-line and ice-region child figures; the public source
    /// lists describe what may be drawn, and the private lists hold the figures built from them.
    /// </summary>
    public class GrDimensionLines
        : CompositeFigure
    {
        /// <summary>
        /// Seven degrees in radians, about 0.1222; GetPolarClassBottomRegionOuterY treats a hull
        /// segment whose orientation exceeds it as having left the flat bottom.
        /// </summary>
        private const double BottomRegionAngle = 7 * Math.PI / 180;

        /// <summary>
        /// Stored flag for non-ice water lines; GetMixedCaption also reads it to decide whether
        /// general captions count.
        /// </summary>
        private bool _generalVisible;

        /// <summary>
        /// Ice-region figures built by PrepareIceRegionLines; created empty in the constructor and
        /// set to null by Remove.
        /// </summary>
        private List<GrIceRegion> _iceRegions;
        private bool _iceRegionsVisible;

        /// <summary>
        /// Stored flag for ice water lines; GetMixedCaption also reads it.
        /// </summary>
        private bool _iceVisible;

        /// <summary>
        /// Water-line figures built by PrepareWaterLines, one per distinct rounded height; null
        /// after Remove.
        /// </summary>
        private List<GrWaterLine> _waterLines;

        public GrDimensionLines()
        {
            _waterLines = new List<GrWaterLine>();
            _iceRegions = new List<GrIceRegion>();
        }

        /// <summary>
        /// Setting it changes only the non-ice figures already in _waterLines; figures added
        /// afterwards are not touched by this setter.
        /// </summary>
        public bool GeneralVisible
        {
            get { return _generalVisible; }
            set
            {
                _generalVisible = value;
                foreach (var waterLine in _waterLines.Where(item => !item.IsIce))
                    waterLine.Visible = value;
            }
        }

        /// <summary>
        /// Null until the first AddIceRegionSource call or an explicit assignment;
        /// PrepareIceRegionLines does nothing while it is null.
        /// </summary>
        public List<IceRegion> IceRegionSources { get; set; }

        public bool IceRegionsVisible
        {
            get { return _iceRegionsVisible; }
            set
            {
                _iceRegionsVisible = value;
                foreach (var iceRegion in _iceRegions)
                    iceRegion.Visible = value;
            }
        }

        /// <summary>
        /// Same pattern as GeneralVisible, but for the figures whose IsIce is set.
        /// </summary>
        public bool IceVisible
        {
            get { return _iceVisible; }
            set
            {
                _iceVisible = value;
                foreach (var waterLine in _waterLines.Where(item => item.IsIce))
                    waterLine.Visible = value;
            }
        }

        /// <summary>
        /// Null until the first AddWaterLineSource call; PrepareWaterLines sorts this list in
        /// place, so its order changes after preparation.
        /// </summary>
        public List<WaterLineSource> WaterLineSources { get; set; }

        /// <summary>
        /// Creates the list on first use, so callers can add without assigning it first.
        /// </summary>
        public void AddIceRegionSource(LengthParameter start, LengthParameter end, bool isHorizontal, string caption, bool isSelected)
        {
            if (IceRegionSources == null)
                IceRegionSources = new List<IceRegion>();

            IceRegionSources.Add(new IceRegion
            {
                Start = start,
                End = end,
                IsHorizontal = isHorizontal,
                Caption = caption,
                IsSelected = isSelected
            });
        }

        /// <summary>
        /// isIce decides whether IceVisible or GeneralVisible later governs the figure built from
        /// this source.
        /// </summary>
        public void AddWaterLineSource(LengthParameter waterLine, string caption, bool isSelected, bool isIce = false)
        {
            if (WaterLineSources == null)
                WaterLineSources = new List<WaterLineSource>();

            WaterLineSources.Add(new WaterLineSource
            {
                WaterLine = waterLine,
                Caption = caption,
                IsSelected = isSelected,
                IsIce = isIce
            });
        }

        /// <summary>
        /// Fills the ice water lines at xPos: UIWL and LIWL drafts from the rules helper, then the
        /// belt extension lines from the polar borders and, for non-polar classes, from the
        /// non-polar borders as well.
        /// </summary>
        public void GetIceWaterLines(ShipData shipData, double xPos, out IceWaterLines iceWaterLines)
        {
            iceWaterLines = new IceWaterLines();

            var UIWL = IceClassRulesRegionBorders.GetUpperIceWaterLineDraftForThisCrossSection(xPos, shipData.CsisShipData);
            var LIWL = IceClassRulesRegionBorders.GetLowerIceWaterLineDraftForThisCrossSection(xPos, shipData.CsisShipData);

            iceWaterLines.UIWL.ValueInMeter = UIWL;
            iceWaterLines.LIWL.ValueInMeter = LIWL;

            // Ice types ordered at or above Ip count as polar; this switches both the region set
            // and the caption style in GetIceBeltWaterLines.
            var isPolar = (shipData.ApplicableRules.Ice >= IceType.Ip);

            var polarWaterLines = GetIceBeltWaterLines(shipData.CsisShipData, xPos, UIWL, LIWL, isPolar, IceClassStructureType.Polar);
            // The default empty list is replaced only when polar lines exist; otherwise the
            // non-polar lines below are appended to that default list.
            if (polarWaterLines.Any())
                iceWaterLines.IceBeltWaterLines = polarWaterLines;

            if (!isPolar)
            {
                var nonPolarWaterLines = GetIceBeltWaterLines(shipData.CsisShipData, xPos, UIWL, LIWL, isPolar, IceClassStructureType.NonPolar);

                if (nonPolarWaterLines.Any())
                {
                    iceWaterLines.IceBeltWaterLines.AddRange(nonPolarWaterLines);
                }
            }
        }

        /// <summary>
        /// Highest LineMaxX over the prepared water lines; LINQ Max throws on an empty sequence, so
        /// at least one water line must have been prepared.
        /// </summary>
        public double GetWaterLinesMaxX()
        {
            return _waterLines.Max(b => (double)b.LineMaxX);
        }

        /// <summary>
        /// Builds one GrIceRegion per selected source, with start and end in metres; the drawing
        /// argument only supplies the visibility flag, and each figure is attached to this
        /// composite's own Drawing.
        /// </summary>
        public void PrepareIceRegionLines(HashSet<Panel> panelsInView, BoundingBox boundingBox, Projection2D projection2D, Drawing? drawing)
        {
            if (IceRegionSources == null)
                return;

            if (drawing == null)
                return;

            // Set before the new figures exist, so the setter reaches only regions already in the
            // list.
            IceRegionsVisible = drawing.IceRegionsVisible;
            foreach (var iceRegion in IceRegionSources.Where(source => source.IsSelected))
            {
                var gr = new GrIceRegion(this, (double)iceRegion.Start.ValueInMeter, (double)iceRegion.End.ValueInMeter, iceRegion.IsHorizontal, iceRegion.Caption, iceRegion.IsSelected)
                {
                    Drawing = Drawing
                };
                gr.Prepare(panelsInView, boundingBox, projection2D);
                _iceRegions.Add(gr);
            }
        }

        /// <summary>
        /// Merges selected sources that round to the same millimetre into one line, decides which
        /// labels sit below their line, then creates and prepares one GrWaterLine per kept height
        /// and refreshes mixed captions.
        /// </summary>
        public void PrepareWaterLines(HashSet<Panel> panelsInView, BoundingBox boundingBox, Projection2D projection2D, Drawing? drawing)
        {
            // Positions are whole millimetres; for the first kept line both are negative infinity,
            // their difference is NaN and the label-down comparison on it is false, so no earlier
            // line is touched.
            var lastWaterLinePosition = double.NegativeInfinity;
            var secondLastWaterLinePosition = double.NegativeInfinity;
            var simplifiedModifiedWaterLineSources = new List<WaterLineSource>();

            if (WaterLineSources == null)
                return;

            if (drawing == null)
                return;

            // Stored before the figures are built; GetMixedCaption, called through
            // UpdateMixedWaterlines at the end, depends on these values.
            IceVisible = drawing.IceWaterLinesVisible;
            GeneralVisible = drawing.WaterLinesVisible;

            // Sorts ascending by millimetres; equal heights end up adjacent, which the merge
            // branch below relies on.
            WaterLineSources.Sort((w1, w2) => w1.WaterLine.ValueInMillimeter < w2.WaterLine.ValueInMillimeter ? -1 : 1);
            foreach (var waterLineSource in WaterLineSources.Where(source => source.IsSelected))
            {
                // Rounded half away from zero, e.g. 8250.5 mm becomes 8251, so sources within a
                // millimetre merge.
                var newWaterLinePosition = Math.Round(waterLineSource.WaterLine.ValueInMillimeter, 0, MidpointRounding.AwayFromZero);
                // Works on a copy so appended captions and LabelDown changes leave the caller's
                // sources unchanged; the WaterLine parameter object itself is shared.
                var newWaterlineSource = new WaterLineSource
                {
                    Caption = waterLineSource.Caption,
                    IsIce = waterLineSource.IsIce,
                    IsMixed = waterLineSource.IsMixed,
                    IsSelected = waterLineSource.IsSelected,
                    LabelDown = waterLineSource.LabelDown,
                    WaterLine = waterLineSource.WaterLine
                };
                // A strictly higher position starts a new figure; otherwise, because of the sort,
                // it equals the last kept height and the source is merged into that line.
                if (newWaterLinePosition > lastWaterLinePosition)
                {
                    // The millimetre gap is converted to metres and passed through ToPhysical;
                    // below 20 the two labels count as crowded.
                    if (ToPhysical((newWaterLinePosition - lastWaterLinePosition) / 1000) < 20d)
                    {
                        // The closer pair decides: if the gap below the last kept line is larger
                        // than the new gap, that line moves its label down. Suppose gaps A–B and
                        // B–C map to 30 and 10: at C, B goes down, and A follows because 30 is
                        // under 40 and A is not yet down.
                        if (lastWaterLinePosition - secondLastWaterLinePosition > newWaterLinePosition - lastWaterLinePosition)
                        {
                            simplifiedModifiedWaterLineSources[simplifiedModifiedWaterLineSources.Count - 1].LabelDown = true;
                            // Walks downward, stopping at a line already labelled down or at a
                            // physical gap of 40 or more, so only a cluster of close lines flips.
                            for (var i = simplifiedModifiedWaterLineSources.Count - 2; i >= 0; i--)
                            {
                                if (simplifiedModifiedWaterLineSources[i].LabelDown)
                                    break;
                                // This check uses the unrounded metre values, not the rounded
                                // millimetre positions.
                                if (ToPhysical(simplifiedModifiedWaterLineSources[i + 1].WaterLine.ValueInMeter - simplifiedModifiedWaterLineSources[i].WaterLine.ValueInMeter) >= 40d)
                                    break;

                                simplifiedModifiedWaterLineSources[i].LabelDown = true;
                            }
                        }
                    }
                    // Positions shift only when a line is kept, so merged duplicates never change
                    // the gaps.
                    simplifiedModifiedWaterLineSources.Add(newWaterlineSource);
                    secondLastWaterLinePosition = lastWaterLinePosition;
                    lastWaterLinePosition = newWaterLinePosition;
                }
                else if (simplifiedModifiedWaterLineSources.Count > 0)
                {
                    // Same rounded height: the caption is appended after a comma, e.g. "D,
                    // Freeboard"; a merged line whose sources differ in IsIce becomes mixed but
                    // keeps the IsIce of its first source.
                    simplifiedModifiedWaterLineSources[simplifiedModifiedWaterLineSources.Count - 1].Caption += ", " + newWaterlineSource.Caption;
                    if (!simplifiedModifiedWaterLineSources[simplifiedModifiedWaterLineSources.Count - 1].IsMixed &&
                        simplifiedModifiedWaterLineSources[simplifiedModifiedWaterLineSources.Count - 1].IsIce != newWaterlineSource.IsIce)
                    {
                        simplifiedModifiedWaterLineSources[simplifiedModifiedWaterLineSources.Count - 1].IsMixed = true;
                    }
                }
            }

            // One figure per kept height, carrying the copy's caption, label side, ice and mixed
            // flags.
            foreach (var waterLineSource in simplifiedModifiedWaterLineSources)
            {
                var gr = new GrWaterLine(waterLineSource.WaterLine.ValueInMeter, waterLineSource.Caption, waterLineSource.IsSelected, waterLineSource.LabelDown, waterLineSource.IsIce, waterLineSource.IsMixed)
                {
                    Drawing = Drawing
                };
                gr.Prepare(panelsInView, boundingBox, projection2D);
                _waterLines.Add(gr);
            }

            // Rebuilds mixed captions at once, so a merged line shows only the captions whose
            // category is visible.
            UpdateMixedWaterlines();
        }

        /// <summary>
        /// Detaches all child figures from the drawing and drops both lists; UpdateVisuals,
        /// GetWaterLinesMaxX, the visibility setters and the Prepare methods all use these lists,
        /// so Remove ends the object's use.
        /// </summary>
        public void Remove()
        {
            if (_waterLines != null)
                Actions.RemoveMany(Drawing, _waterLines);
            _waterLines = null;

            if (_iceRegions != null)
                Actions.RemoveMany(Drawing, _iceRegions);
            _iceRegions = null;
        }

        /// <summary>
        /// Adds water-line sources for the main dimensions and drafts of the first ShipData in the
        /// workspace, in a fixed order; GeneralShipDataStateProvider decides whether each quantity
        /// is offered (Visible) and whether it starts selected (Enabled). Returns without adding
        /// anything when there is no workspace or no ship data.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Major Bug", "S1871:Two branches in a conditional structure should not have exactly the same implementation", Justification = "<pending>")]
        public void SetStandardLines(BoundingBox boundingBox)
        {
            var dir = PluginWorkspace.CurrentInstance();
            if (dir == null)
                return;

            var shipData = dir.Children.OfType<ShipData>().FirstOrDefault();
            if (shipData == null)
                return;

            var vm = new GeneralShipDataStateProvider();
            vm.ApplySelection(shipData.ApplicableRules, shipData.GeneralShipData);

            // Where a symbol label exists it replaces the fixed caption; the fallback captions use
            // the same <l .../> markup that GetIceBeltRegionShortName_Converted produces.
            if (vm.Depth.Visible)
                AddWaterLineSource(shipData.MainDimensions.D, vm.DepthSymbol.Label ?? "D", vm.Depth.Enabled);

            if (vm.FreeboardDimensions.Visible)
                AddWaterLineSource(shipData.MainDimensions.Dll, "Freeboard", vm.FreeboardDimensions.Enabled);

            if (vm.ZBulkheadDeck.Visible)
                AddWaterLineSource(shipData.GeneralShipData.ZBulkheadDeck, "Bulkhead deck", vm.ZBulkheadDeck.Enabled);

            if (vm.Tsc.Visible)
                AddWaterLineSource(shipData.MainDimensions.T, vm.TscSymbol.Label ?? "T<l SC/>", vm.Tsc.Enabled);

            if (vm.Td.Visible)
                AddWaterLineSource(shipData.GeneralShipData.Td, "T<l Design/>", vm.Td.Enabled);

            if (vm.Tma.Visible)
                AddWaterLineSource(shipData.GeneralShipData.Tma, vm.TmaSymbol.Label ?? "T<l BAL/>", vm.Tma.Enabled);

            if (vm.Tnba.Visible)
                AddWaterLineSource(shipData.GeneralShipData.Tnba, "T<l BA/>", vm.Tnba.Enabled);

            if (vm.Thba.Visible)
                AddWaterLineSource(shipData.GeneralShipData.Thba, vm.ThbaSymbol.Label ?? "T<l BAL-H/>", vm.Thba.Enabled);

            if (vm.Tfe.Visible)
                AddWaterLineSource(shipData.GeneralShipData.TFe, "T<l F-e/>", vm.Tfe.Enabled);

            if (vm.Tff.Visible)
                AddWaterLineSource(shipData.GeneralShipData.TFf, "T<l F-f/>", vm.Tff.Enabled);

            // Ice lines are added for any ice class unless IsObbeBexHSLC is set; they are always
            // selected and are taken at the bounding box's minimum X.
            if ((shipData.ApplicableRules.Ice > IceType.None) && !shipData.ApplicableRules.IsObbeBexHSLC)
            {
                GetIceWaterLines(shipData, (double)boundingBox.MinPoint.X, out var iceWaterLines);

                AddWaterLineSource(iceWaterLines.UIWL, "UIWL", true, isIce: true);
                AddWaterLineSource(iceWaterLines.LIWL, "LIWL", true, isIce: true);
                foreach (var b in iceWaterLines.IceBeltWaterLines)
                   AddWaterLineSource(b.Z, b.Caption, true, isIce: true);
            }
        }

        /// <summary>
        /// Adds ice-region sources, all selected, only for polar classes (Ice at or above Ip) and
        /// only when IsObbeBexHSLC is not set.
        /// </summary>
        public void SetStandardRegions(BoundingBox boundingBox)
        {
            var dir = PluginWorkspace.CurrentInstance();
            if (dir == null)
                return;

            var shipData = dir.Children.OfType<ShipData>().FirstOrDefault();
            if (shipData == null)
                return;

            if (shipData.ApplicableRules.Ice >= IceType.Ip && !shipData.ApplicableRules.IsObbeBexHSLC)
            {
                var iceRegions = GetIceRegions(shipData.CsisShipData, (double)boundingBox.MinPoint.X);
                foreach (var b in iceRegions)
                    AddIceRegionSource(b.Start, b.End, b.IsHorizontal, b.Caption, true);
            }
        }

        /// <summary>
        /// For each mixed line, the caption is rebuilt from the current sources at the same rounded
        /// height, and the line is hidden when no visible category contributes. Example: a line
        /// merging a draft and UIWL shows only the draft caption while IceVisible is false, and
        /// disappears once GeneralVisible is false too.
        /// </summary>
        public void UpdateMixedWaterlines()
        {
            foreach (var waterLine in _waterLines.Where(item => item.IsMixed))
            {
                waterLine.Caption = GetMixedCaption(waterLine.Height);
                waterLine.UpdateLabel();
                waterLine.Visible = (waterLine.Caption != string.Empty);
            }
        }

        /// <summary>
        /// Refreshes every child figure; both lists must still exist, so this cannot follow Remove.
        /// </summary>
        public void UpdateVisuals()
        {
            foreach (var waterLine in _waterLines)
                waterLine.UpdateVisual();
            foreach (var region in _iceRegions)
                region.UpdateVisual();
        }

        /// <summary>
        /// Long caption: the rule description, then " region, ", then the short name with its
        /// suffix kept in markup.
        /// </summary>
        private string GetIceBeltRegionLongDescription(IceBeltRegion region)
        {
            return IceClassRulesRegionBorders.GetIceBeltRegionDescription((int)region) + " region, " + GetIceBeltRegionShortName_Converted(region, false);
        }

        /// <summary>
        /// Splits the short name at its first underscore, e.g. "AB_c" becomes "AB" when shorten is
        /// set and "AB&lt;l c/&gt;" otherwise; a name with no underscore, or one starting with it,
        /// is returned unchanged.
        /// </summary>
        private string GetIceBeltRegionShortName_Converted(IceBeltRegion region, bool shorten)
        {
            var result = IceClassRulesRegionBorders.GetIceBeltRegionShortName((int)region);
            var underscoreIndex = result.IndexOf('_');
            if (underscoreIndex > 0)
            {
                if (shorten)
                    result = result.Substring(0, underscoreIndex);
                else
                    result = result.Substring(0, underscoreIndex) + "<l " + result.Substring(underscoreIndex + 1) + "/>";
            }

            return result;
        }


        /// <summary>
        /// Returns extension water lines for one structure type. For each border of a relevant
        /// region that is cut at xPos by segments lying wholly above UIWL or wholly below LIWL, it
        /// adds a line at the lowest cut when that is below LIWL and one at the highest cut when
        /// that is above UIWL.
        /// </summary>
        private List<IceBeltWaterLine> GetIceBeltWaterLines(CsisShipData csisShipData, double xPos, double UIWL, double LIWL, bool isPolar, IceClassStructureType iceClassStructureType)
        {
            var resultWaterLines = new List<IceBeltWaterLine>();

            var borders = IceClassRulesIsPointInsideIceRegion.GetAllIceRegionBorders(csisShipData, iceClassStructureType, 0, 0);

            GetPolarClassBottomRegionOuterY();

            // BottomStem, BottomCives and BottomFlat are always considered; polar classes add
            // StemBow and BottomStiff.
            var regions = new List<IceBeltRegion> { IceBeltRegion.BottomStem, IceBeltRegion.BottomCives, IceBeltRegion.BottomFlat };
            if (isPolar)
            {
                regions.Add(IceBeltRegion.StemBow);
                regions.Add(IceBeltRegion.BottomStiff);
            }

            foreach (var border in borders)
            {
                if (!regions.Contains(border.Region))
                    continue;

                // onlyExtensions is true, so only border segments outside the UIWL–LIWL band at
                // both ends count; borders not cut at xPos are skipped.
                if (!GetRegionLimits(xPos, border, csisShipData, true, out var start, out var end))
                    continue;

                var regionCaption = GetIceBeltRegionShortName_Converted(border.Region, true);

                if (start < LIWL)
                {
                    // Polar classes get no lower extension line for BottomStem.
                    if ((!isPolar || border.Region != IceBeltRegion.BottomStem))
                    {
                        var waterline = new IceBeltWaterLine();
                        waterline.Z.ValueInMeter = start;
                        waterline.Caption = "LIWL - extension " + regionCaption;
                        // Non-polar captions end with the structure type, e.g. " nonpolar" from
                        // NonPolar.ToString().ToLower().
                        if (!isPolar)
                            waterline.Caption += " " + iceClassStructureType.ToString().ToLower();
                        resultWaterLines.Add(waterline);
                    }
                }

                // One border can yield both a lower and an upper extension line.
                if (end > UIWL)
                {
                    var waterline = new IceBeltWaterLine();
                    waterline.Z.ValueInMeter = end;
                    waterline.Caption = "UIWL + extension " + regionCaption;
                    if (!isPolar)
                        waterline.Caption += " " + iceClassStructureType.ToString().ToLower();
                    resultWaterLines.Add(waterline);
                }
            }

            return resultWaterLines;
        }


        /// <summary>
        /// Builds polar ice-region sources at xPos: bottom regions become horizontal bands from 0
        /// to the bottom-region width in millimetres, and the others become vertical bands between
        /// the lowest and highest cuts of the border.
        /// </summary>
        private List<IceRegion> GetIceRegions(CsisShipData csisShipData, double xPos)
        {
            var resultIceRegions = new List<IceRegion>();

            var borders = IceClassRulesIsPointInsideIceRegion.GetAllIceRegionBorders(csisShipData, IceClassStructureType.Polar, 0, 0);

            foreach (var border in borders)
            {
                // onlyExtensions is false, so every border segment counts; a border not cut at
                // xPos yields no region, bottom regions included.
                if (!GetRegionLimits(xPos, border, csisShipData, false, out var lowerLimit, out var uppperLimit))
                    continue;

                // Chosen by the enum name containing "Bottom"; for these bands the cut limits are
                // not used.
                if (border.Region.ToString().Contains("Bottom"))
                {
                    PluginWorkspace.CurrentInstance()?.CurrentItemIsCrossSectionCalculation(out ICrossSectionPart currentItemIsCrossSectionCalculation);

                    var iceRegion = new IceRegion();
                    iceRegion.Caption = GetIceBeltRegionLongDescription(border.Region);
                    iceRegion.Start.ValueInMeter = 0;
                    // Set in millimetres because GetPolarClassBottomRegionOuterY scales node
                    // coordinates by 1000.
                    iceRegion.End.ValueInMillimeter = GetPolarClassBottomRegionOuterY();
                    iceRegion.IsHorizontal = true;
                    resultIceRegions.Add(iceRegion);
                }
                else
                {
                    var iceRegion = new IceRegion();
                    iceRegion.Caption = GetIceBeltRegionLongDescription(border.Region);
                    iceRegion.Start.ValueInMeter = lowerLimit;
                    iceRegion.End.ValueInMeter = uppperLimit;
                    iceRegion.IsHorizontal = false;

                    resultIceRegions.Add(iceRegion);
                }
            }

            return resultIceRegions;
        }

        /// <summary>
        /// Joins, in the sorted source order and comma-separated, the captions of every selected
        /// source whose rounded height equals the line's and whose category is visible; returns the
        /// empty string when none qualifies.
        /// </summary>
        private string GetMixedCaption(double height)
        {
            // Metres to whole millimetres with the same rounding as PrepareWaterLines, e.g. 8.25 m
            // gives 8250, which matches a source of 8250.4 mm.
            var heightInMm = Math.Round(height * 1000, 0, MidpointRounding.AwayFromZero);

            string OutCaption = string.Empty;
            foreach (var waterlineSource in WaterLineSources)
            {
                if ((Math.Round(waterlineSource.WaterLine.ValueInMillimeter, 0, MidpointRounding.AwayFromZero) == heightInMm) && waterlineSource.IsSelected)
                {
                    if ((!waterlineSource.IsIce && GeneralVisible) || (waterlineSource.IsIce && IceVisible))
                    {
                        if (OutCaption == string.Empty)
                            OutCaption = waterlineSource.Caption;
                        else
                            OutCaption += ", " + waterlineSource.Caption;
                    }
                }
            }

            return OutCaption;
        }

        /// <summary>
        /// Finds, in millimetres, where the section leaves the flat bottom. Among the transition
        /// segments on the X ≥ 0 side, ordered by start Y then start X, the first whose orientation
        /// exceeds 7° at one or both ends decides the result. The result is clamped to at least 0,
        /// and is 0 when no segment qualifies or Drawing is null.
        /// </summary>
        private double GetPolarClassBottomRegionOuterY()
        {
            double outerYCoord = 0;
            double result = 0;
            // Only UV segments whose function type is one of the three transitions and whose
            // level-2 type is UNDEFINED are considered.
            var uv = Drawing?.Figures.Where(b => b is IGrUVSegment).Select(b => (b as IGrUVSegment).Segment).Where(b => (b.FunctionTypeExpression == EnumSurfaceFunctionType.BottomShellTransition || b.FunctionTypeExpression == EnumSurfaceFunctionType.SheerStrakeTransition || b.FunctionTypeExpression == EnumSurfaceFunctionType.TopSideTransitionLevel2Stiffeners) && b.FunctionTypeLevel2Expression == EnumSurfaceFunctionTypeLevel2.UNDEFINED);

            // Segments with either node at negative X are dropped, so only one side of the section
            // is measured.
            var sorted = uv?.Where(b => b.StartNode.Value.X >= 0 && b.EndNode.Value.X >= 0).OrderBy(b => b.StartNode.Value.Y).ThenBy(b => b.StartNode.Value.X);

            if (sorted != null)
            {
                foreach (var uvSegment in sorted)
                {
                    var segm = new MSegment();

                    // A positive radius gives an arc through both nodes, counter-clockwise when it
                    // runs toward larger X and clockwise otherwise; any other radius gives a
                    // straight segment. All coordinates go from metres to millimetres.
                    if (uvSegment.Radius.ValueInMeter > 0)
                    {
                        if (uvSegment.StartNode.Value.X <= uvSegment.EndNode.Value.X)
                            segm.cir2Points(new MNode(uvSegment.StartNode.Value.X * 1000, uvSegment.StartNode.Value.Y * 1000), new MNode(uvSegment.EndNode.Value.X * 1000, uvSegment.EndNode.Value.Y * 1000),
                                uvSegment.Radius.ValueInMillimeter, MEnumRotationDirection.CounterClockwise);
                        else
                            segm.cir2Points(new MNode(uvSegment.StartNode.Value.X * 1000, uvSegment.StartNode.Value.Y * 1000), new MNode(uvSegment.EndNode.Value.X * 1000, uvSegment.EndNode.Value.Y * 1000),
                                uvSegment.Radius.ValueInMillimeter, MEnumRotationDirection.Clockwise);
                    }
                    else
                    {
                        segm.StartNode = new MNode(uvSegment.StartNode.Value.X * 1000, uvSegment.StartNode.Value.Y * 1000);
                        segm.EndNode = new MNode(uvSegment.EndNode.Value.X * 1000, uvSegment.EndNode.Value.Y * 1000);
                    }

                    double startOrientation = segm.OrientationAtStart();
                    double endOrientation = segm.OrientationAtEnd();

                    // Both ends steeper than 7° means the segment already lies beyond the bottom,
                    // so its lower node's Y is used.
                    if (startOrientation > BottomRegionAngle && endOrientation > BottomRegionAngle)
                    {
                        outerYCoord = Math.Min(segm.StartNode.Y, segm.EndNode.Y);
                        return Math.Max(result, outerYCoord);
                    }
                    else if (startOrientation <= BottomRegionAngle && endOrientation > BottomRegionAngle)
                    {
                        // The arc passes 7° inside itself: the remaining angle theta is added from
                        // the start as radius·sin(theta). Example: start orientation 0 and radius
                        // 1000 mm give theta ≈ 0.1222 and Y ≈ start Y + 121.9 mm.
                        var radius = segm.Radius;
                        var theta = BottomRegionAngle - startOrientation;
                        outerYCoord = segm.StartNode.Y + radius * Math.Sin(theta);
                        return Math.Max(result, outerYCoord);
                    }
                    else if (endOrientation <= BottomRegionAngle && startOrientation > BottomRegionAngle)
                    {
                        // Mirror case, measured from the end node when only the start is steeper
                        // than 7°.
                        var radius = segm.Radius;
                        var theta = BottomRegionAngle - endOrientation;
                        outerYCoord = segm.EndNode.Y + radius * Math.Sin(theta);
                        return Math.Max(result, outerYCoord);
                    }
                }
            }

            return Math.Max(result, outerYCoord);
        }

        /// <summary>
        /// Cuts the border polyline, X and Z in metres, with the vertical line at xPos and returns
        /// the lowest and highest cut heights; returns false with both limits 0 when nothing is
        /// cut, which includes borders of fewer than two points.
        /// </summary>
        private bool GetRegionLimits(double xPos, IceRegionBorder border, CsisShipData csisShipData, bool onlyExtensions, out double lowerLimit, out double upperLimit)
        {
            bool intersects = false;
            lowerLimit = double.PositiveInfinity;
            upperLimit = double.NegativeInfinity;
            IPoint2D inters = null;
            for (int i = 0; i < border.BorderPoints.Count - 1; i++)
            {
                var point1 = new Point2D(border.BorderPoints[i].XposInMeter, border.BorderPoints[i].ZposInMeter);
                var point2 = new Point2D(border.BorderPoints[i + 1].XposInMeter, border.BorderPoints[i + 1].ZposInMeter);

                // The ice drafts are taken at each endpoint's own X, since the helper takes an X
                // position.
                var UIWL = IceClassRulesRegionBorders.GetUpperIceWaterLineDraftForThisCrossSection(point1.X, csisShipData);
                var LIWL = IceClassRulesRegionBorders.GetLowerIceWaterLineDraftForThisCrossSection(point1.X, csisShipData);

                var UIWL2 = IceClassRulesRegionBorders.GetUpperIceWaterLineDraftForThisCrossSection(point2.X, csisShipData);
                var LIWL2 = IceClassRulesRegionBorders.GetLowerIceWaterLineDraftForThisCrossSection(point2.X, csisShipData);


                // With onlyExtensions, a segment counts only if both endpoints are above their
                // UIWL or both are below their LIWL.
                if (!onlyExtensions || (onlyExtensions && ((point1.Y > UIWL && point2.Y > UIWL2) || (point1.Y < LIWL && point2.Y < LIWL2))))
                {
                    // A start point within Tolerance.Intersect of xPos is taken as the cut, and
                    // the segment is not intersected; otherwise the segment is intersected with a
                    // vertical line spanning ±Tolerance.MaxSize. Example: points (10, 2) and (20,
                    // 4) with xPos 15 cut at Z 3, giving limits 3 and 3 when no other segment is
                    // cut.
                    if (Math.Abs(point1.X - xPos) < Tolerance.Intersect)
                    {
                        intersects = true;
                        if (lowerLimit > point1.Y)
                            lowerLimit = point1.Y;
                        if (upperLimit < point1.Y)
                            upperLimit = point1.Y;
                    }
                    else if (Point2D.IntersectTwoLineSegments(point1, point2, new Point2D(xPos, -Tolerance.MaxSize), new Point2D(xPos, Tolerance.MaxSize), out inters))
                    {
                        intersects = true;
                        if (lowerLimit > inters.Y)
                            lowerLimit = inters.Y;
                        if (upperLimit < inters.Y)
                            upperLimit = inters.Y;
                    }
                }
            }

            if (!intersects)
            {
                lowerLimit = 0;
                upperLimit = 0;
            }

            return intersects;
        }

        #region Nested type: IceBeltWaterLine

        /// <summary>
        /// Extension water line: a caption plus a height; Z is created with the object and set
        /// through its ValueInMeter.
        /// </summary>
        public class IceBeltWaterLine
        {
            public string Caption { get; set; }

            public LengthParameter Z { get; } = new LengthParameter();
        }

        #endregion

        #region Nested type: IceRegion

        /// <summary>
        /// Ice-region band; Start and End exist from construction so GetIceRegions can set their
        /// values directly, and IsHorizontal marks a bottom band rather than a vertical one.
        /// </summary>
        public class IceRegion
        {
            public string Caption { get; set; }

            public LengthParameter End { get; set; } = new LengthParameter();

            public bool IsHorizontal { get; set; }

            public bool IsSelected { get; set; }

            public LengthParameter Start { get; set; } = new LengthParameter();
        }

        #endregion

        #region Nested type: IceWaterLines

        /// <summary>
        /// Result of GetIceWaterLines; the belt list starts empty and may be replaced there.
        /// </summary>
        public class IceWaterLines
        {
            public List<IceBeltWaterLine> IceBeltWaterLines { get; set; } = new List<IceBeltWaterLine>();

            public LengthParameter LIWL { get; } = new LengthParameter();

            public LengthParameter UIWL { get; } = new LengthParameter();
        }

        #endregion

        #region Nested type: WaterLineSource

        /// <summary>
        /// One candidate water line; PrepareWaterLines merges copies of it, while GetMixedCaption
        /// reads the originals.
        /// </summary>
        public class WaterLineSource
        {
            public string Caption { get; set; }

            public bool IsIce { get; set; }

            public bool IsMixed { get; set; }

            public bool IsSelected { get; set; }

            public bool LabelDown { get; set; }

            /// <summary>
            /// Not initialised here; every source needs one, because PrepareWaterLines and
            /// GetMixedCaption read its millimetre value.
            /// </summary>
            public LengthParameter WaterLine { get; set; }
        }

        #endregion

    }
}
