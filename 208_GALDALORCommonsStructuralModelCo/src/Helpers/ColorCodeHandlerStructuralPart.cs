/*
 * Builds the per-element color coding for structural parts in the 3D view. It picks the attribute
 * to show (surface position code, panel or plate effectiveness, watertightness, names, material,
 * lock state, thickness, steel type, stiffener profile, connection details, web angles, weld gaps
 * and leg sizes), writes one value per visible element and chooses the legend. GetPlotTargets
 * first flattens the model tree into plot targets. SetColorPlotDataAndLegend then stores
 * formatting settings and the transverse-bulkhead filter in static fields and sends the targets to
 * one Set…ColorPlotData method. Most of those methods hand a per-element string getter to the
 * shared SetStringColorPlotData. The rest fill colorPlot.Data themselves with numbers or legend
 * indices. The legend is built from that data last.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Graphics.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Helper;
using GALDALOR.Commons.Plugin;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Obrezo.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Commons.StructuralModel.Graphics;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using System.Windows.Documents;
using System.ComponentModel.Design;
using System.Threading;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using GALDALOR.Commons.SurfaceGeometry.Commands;
using OBBEBEX.One.Graphics;

namespace GALDALOR.Commons.StructuralModelConcept.Helpers
{
	/// <summary>  
	/// Color code structural part primitives based on 
	/// the calculated effectiveness or other attributes available
	/// </summary>
	public class ColorCodeHandlerStructuralPart : ColorCodeHandlerBase, IColorCodeHandler
	{
		/// <summary>
		/// One color table per verification case. Each is an instance field, so the color
		/// assignments kept in it stay with this handler between calls, while different handlers
		/// keep separate tables.
		/// </summary>
		private readonly ColorTable _positionCodeColorTable = new ColorTable(ColorTableStyle.Regular);
		private readonly ColorTable _bendingEffectivenessColorTable = new ColorTable(ColorTableStyle.Regular);
		private readonly ColorTable _shearEffectivenessColorTable = new ColorTable(ColorTableStyle.Regular);
		private readonly ColorTable _watertightColorTable = new ColorTable(ColorTableStyle.Regular);
		private readonly ColorTable _panelNameColorTable = new ColorTable(ColorTableStyle.Regular);
		private readonly ColorTable _materialColorTable = new ColorTable(ColorTableStyle.Regular);
		private readonly ColorTable _lockColorTable = new ColorTable(ColorTableStyle.Regular);
		private readonly ColorTable _plateNameColorTable = new ColorTable(ColorTableStyle.Regular);
		private readonly ColorTable _thicknessColorTable = new ColorTable(ColorTableStyle.Regular);
		/// <summary>
		/// Steel type is the only case whose table is created with the Steeltype style instead of
		/// Regular.
		/// </summary>
		private readonly ColorTable _steelTypeColorTable = new ColorTable(ColorTableStyle.Steeltype);
		private readonly ColorTable _geometrySideColorTable = new ColorTable(ColorTableStyle.Regular);
		private readonly ColorTable _profileColorTable = new ColorTable(ColorTableStyle.Regular);
		private readonly ColorTable _stiffenerConnectionColorTable = new ColorTable(ColorTableStyle.Regular);
		private readonly ColorTable _webAngleColorTable = new ColorTable(ColorTableStyle.Regular);
		private readonly ColorTable _endConnectionsColorTable = new ColorTable(ColorTableStyle.Regular);
		private readonly ColorTable _shearConnectionsColorTable = new ColorTable(ColorTableStyle.Regular);
		private readonly ColorTable _psmWebAngleColorTable = new ColorTable(ColorTableStyle.Regular);
		private readonly ColorTable _constructionTypeColorTable = new ColorTable(ColorTableStyle.Regular);
		private readonly ColorTable _weldTgapColorTable = new ColorTable(ColorTableStyle.Regular);
		private readonly ColorTable _weldLengthColorTable = new ColorTable(ColorTableStyle.Regular);
		/// <summary>
		/// Shared by both combined cases, ThicknessAndMaterial and ProfileAndMaterial.
		/// </summary>
		private readonly ColorTable _combinedColorTable = new ColorTable(ColorTableStyle.Regular);
		/// <summary>
		/// When set, the CanAssignColorTo… checks let through only elements that belong to a
		/// transverse bulkhead panel. SetColorPlotDataAndLegend sets it at the start of each call,
		/// and the static getters below read it.
		/// </summary>
		private static bool _transvereBulkheadOnly;
		/// <summary>
		/// Number format taken from the thickness case for the requested decimal count. Web angle,
		/// PSM web angle and thickness-and-material strings all use it, whatever case is active.
		/// </summary>
		private static string _displayFormat;
		/// <summary>
		/// Decimal count passed to the span web-angle rounding, so the same angle always falls into
		/// the same legend entry.
		/// </summary>
		private static int _numberOfDecimals;

        /// <summary>
        /// Walks the model tree depth-first and appends to plotTargets every node that can take a
        /// color, each paired with its reference id.
        /// </summary>
        protected override void GetPlotTargets(Model model, List<ColorPlotTarget> plotTargets)
        {
            // A node that takes a color is added as it is, and its children are not visited even
            // if it is also a composite.
            if (model is IColorCodeToApply m)
            {
	            plotTargets.Add(new ColorPlotTarget(m.GetReference(), m));
            }
            else if (model is CompositeModel compositeModel)
            {
	            // A composite that takes no color itself only passes the walk on to its children.
	            // Any other model type adds nothing.
	            foreach (var child in compositeModel.Children)
	            {
		            GetPlotTargets(child, plotTargets);
	            }
            }
        }

        /// <summary>
        /// Fills colorPlot.Data and colorPlot.LegendEntries for the requested case, returns through
        /// actualColorTable the table the view should paint with, and rebuilds colorcodeLegend. The
        /// static fields are written first because the data methods called later read them.
        /// </summary>
        protected override void SetColorPlotDataAndLegend(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets, out ColorTable actualColorTable, List<ColorCodeLegendEntry> colorcodeLegend)
        {
	        // Default table. The DiscreteResults case keeps it, and so does a
	        // VerificationColorCase with no branch below.
	        actualColorTable = new ColorTable(ColorTableStyle.Discrete);
            colorcodeLegend.Clear();
            CanHighlight = true;
            // The format is always taken from the thickness case, so every numeric string in this
            // handler uses the same pattern for a given decimal count.
            _displayFormat = VerificationColorCase.Thickness.DisplayFormat(colorPlot.LegendNumberOfDecimals);
            _numberOfDecimals = colorPlot.LegendNumberOfDecimals;
            // Stored as a static so that the static getters and filters can read it without
            // parameters.
            _transvereBulkheadOnly = (colorPlot.StructuralPartMode == ColorCodeStructuralPartMode.TransverseBulkheadOnly);
            switch (colorPlot.ElementColorCase)
            {
				// The results-column cases below use tables inherited from the base class instead
				// of the per-case fields above.
				case ElementColorCase.DiscreteResults: 
					CreateLegendEntriesDiscreteResults(actualColorTable, colorcodeLegend);
					break;

				case ElementColorCase.SpecialResultColumn:
					actualColorTable = _resultsColumnColorTable;
					CreateLegendEntriesResultsColumn(colorPlot, actualColorTable, colorcodeLegend);
					break;

				case ElementColorCase.SpecialResultColumnYesNo:
					actualColorTable = _resultsColumnYesNoColorTable;
					CreateLegendEntriesResultsColumn(colorPlot, actualColorTable, colorcodeLegend);
					break;

				case ElementColorCase.SpecialResultColumnRootNoRoot:
					actualColorTable = _resultsColumnRootNoRootColorTable;
					CreateLegendEntriesResultsColumn(colorPlot, actualColorTable, colorcodeLegend);
					break;

				// Only when no element result is selected does the verification case decide what
				// to plot.
				case ElementColorCase.None: 

					// Data and legend are cleared first. A data method that returns without
					// writing, such as the stiffener connection method for a case it doesn't
					// handle, leaves both null instead of stale values from the last plot.
					colorPlot.LegendEntries = null;
					colorPlot.Data = null;

					switch (colorPlot.VerificationColorCase)
					{
						case VerificationColorCase.PositionCode:
						{
							SetPositionCodeColorPlotData(colorPlot, plotTargets);
							actualColorTable = _positionCodeColorTable;
							CreateLegendEntriesFromColorPlotDataChanged(colorPlot, actualColorTable, colorcodeLegend);
						}
							break;

						// All four effectiveness cases share one data method. That method reads
						// the panel values for the first two cases and the plate values for the
						// last two.
						case VerificationColorCase.BendingEffectiveness:
						case VerificationColorCase.ShearEffectiveness:
						case VerificationColorCase.PlateBendingEffectiveness:
						case VerificationColorCase.PlateShearEffectiveness:
						{
							SetEffectivenessColorPlotData(colorPlot, plotTargets);
							// Only BendingEffectiveness gets the bending table. The other three
							// cases in this group paint with the shear table.
							actualColorTable = (colorPlot.VerificationColorCase == VerificationColorCase.BendingEffectiveness) ? _bendingEffectivenessColorTable : _shearEffectivenessColorTable;
							CreateLegendEntriesFromColorPlotDataChanged(colorPlot, actualColorTable, colorcodeLegend);
						}
							break;

						case VerificationColorCase.Watertight:
						case VerificationColorCase.PlateWatertight:
						{
							SetWatertightColorPlotData(colorPlot, plotTargets);
							actualColorTable = _watertightColorTable;
							CreateLegendEntriesFromColorPlotDataChanged(colorPlot, actualColorTable, colorcodeLegend);
						}
							break;

						case VerificationColorCase.PanelName:
						{
							SetPanelNameColorPlotData(colorPlot, plotTargets);
							actualColorTable = _panelNameColorTable;
							CreateLegendEntriesFromColorPlotDataChanged(colorPlot, actualColorTable, colorcodeLegend);
						}
							break;

						// Material is the only case with its own legend builder. It names each
						// legend entry after the material instead of the plotted value.
						case VerificationColorCase.Material:
						{
							SetMaterialColorPlotData(colorPlot, plotTargets);
							actualColorTable = _materialColorTable;
							CreateLegendEntriesMaterial(colorPlot, actualColorTable, colorcodeLegend);
						}
							break;

						case VerificationColorCase.Lock:
						{
							SetLockColorPlotData(colorPlot, plotTargets);
							actualColorTable = _lockColorTable;
							CreateLegendEntriesFromColorPlotDataChanged(colorPlot, actualColorTable, colorcodeLegend);
						}
							break;

						case VerificationColorCase.PlateName:
						{
							SetPlateNameColorPlotData(colorPlot, plotTargets);
							actualColorTable = _plateNameColorTable;
							CreateLegendEntriesFromColorPlotDataChanged(colorPlot, actualColorTable, colorcodeLegend);
						}
							break;

						// Thickness stores plain millimeter values instead of category indices, so
						// its legend is built with the millimeter-value builder.
						case VerificationColorCase.Thickness:
						{
							SetThicknessColorPlotData(colorPlot, plotTargets);
							actualColorTable = _thicknessColorTable;
							CreateLegendEntriesValueInMillimeter(colorPlot, actualColorTable, colorcodeLegend);
						}
							break;

						case VerificationColorCase.SteelType:
						{
							SetSteelTypeColorPlotData(colorPlot, plotTargets);
							actualColorTable = _steelTypeColorTable;
							CreateLegendEntriesFromColorPlotDataChanged(colorPlot, actualColorTable, colorcodeLegend);
						}
							break;

						case VerificationColorCase.GeometrySide:
						{
							SetGeometrySideColorPlotData(colorPlot, plotTargets);
							actualColorTable = _geometrySideColorTable;
							CreateLegendEntriesFromColorPlotDataChanged(colorPlot, actualColorTable, colorcodeLegend);
						}
							break;

						case VerificationColorCase.Profile:
						{
							SetProfileColorPlotData(colorPlot, plotTargets);
							actualColorTable = _profileColorTable;
							CreateLegendEntriesFromColorPlotDataChanged(colorPlot, actualColorTable, colorcodeLegend);
						}
							break;

						case VerificationColorCase.WebAngle:
						{
							SetWebAngleColorPlotData(colorPlot, plotTargets);
							actualColorTable = _webAngleColorTable;
							CreateLegendEntriesFromColorPlotDataChanged(colorPlot, actualColorTable, colorcodeLegend);
						}
							break;

						// The three stiffener connection cases share one table, and the data
						// method chooses the string getter by case.
						case VerificationColorCase.StiffenerPenetrationSlotAndLug:
						case VerificationColorCase.StiffenerConnectionDetail:
						case VerificationColorCase.StiffenerConnectionBackingBracket:
						{
							SetStiffenerConnectionColorPlotData(colorPlot, plotTargets);
							actualColorTable = _stiffenerConnectionColorTable;
							CreateLegendEntriesFromColorPlotDataChanged(colorPlot, actualColorTable, colorcodeLegend);
						}
							break;

						case VerificationColorCase.EndConnections:
						{
							SetEndConnectionsColorPlotData(colorPlot, plotTargets);
							actualColorTable = _endConnectionsColorTable;
							CreateLegendEntriesFromColorPlotDataChanged(colorPlot, actualColorTable, colorcodeLegend);
						}
							break;

						case VerificationColorCase.ShearConnections:
						{
							SetShearConnectionsColorPlotData(colorPlot, plotTargets);
							actualColorTable = _shearConnectionsColorTable;
							CreateLegendEntriesFromColorPlotDataChanged(colorPlot, actualColorTable, colorcodeLegend);
						}
							break;

						case VerificationColorCase.PSMWebAngle:
						{
							SetPSMWebAngleColorPlotData(colorPlot, plotTargets);
							actualColorTable = _psmWebAngleColorTable;
							CreateLegendEntriesFromColorPlotDataChanged(colorPlot, actualColorTable, colorcodeLegend);
						}
							break;

						case VerificationColorCase.ConstructionType:
						{
							SetConstructionTypeColorPlotData(colorPlot, plotTargets);
							actualColorTable = _constructionTypeColorTable;
							CreateLegendEntriesFromColorPlotDataChanged(colorPlot, actualColorTable, colorcodeLegend);
						}
							break;

						// Like thickness, weld gap data holds millimeter values and uses the
						// millimeter legend.
						case VerificationColorCase.WeldTgap:
						{
							SetWeldTgapColorPlotData(colorPlot, plotTargets);
							actualColorTable = _weldTgapColorTable;
							CreateLegendEntriesValueInMillimeter(colorPlot, actualColorTable, colorcodeLegend);
						}
							break;

						// All four leg-size cases store indices into legend entries made from
						// weld-length pairs.
						case VerificationColorCase.AftDirectConnectionLegSize:
						case VerificationColorCase.AftShearConnectionLegSize:
						case VerificationColorCase.FwdDirectConnectionLegSize:
						case VerificationColorCase.FwdShearConnectionLegSize:
						{
							SetWeldLengthColorPlotData(colorPlot, plotTargets);
							actualColorTable = _weldLengthColorTable;
							CreateLegendEntriesFromColorPlotDataChanged(colorPlot, actualColorTable, colorcodeLegend);
						}
							break;

						// Both combined cases share a table, and the data method chooses the plate
						// or the stiffener string by case.
						case VerificationColorCase.ThicknessAndMaterial:
						case VerificationColorCase.ProfileAndMaterial:
						{
							SetCombinedColorPlotData(colorPlot, plotTargets);
							actualColorTable = _combinedColorTable;
							CreateLegendEntriesFromColorPlotDataChanged(colorPlot, actualColorTable, colorcodeLegend);
						}
							break;
					}
					break;
            }
        }

        /// <summary>
        /// The text shown when nothing can be plotted comes from the 3D view.
        /// </summary>
        protected override string NoResultsText => View3D.NoResultsText;

        /// <summary>
        /// Passes every surface concept while the transverse-bulkhead filter is off. With the
        /// filter on, passes only a SurfaceConceptBase whose parent part is a transverse bulkhead
        /// part and whose scantlings panel that part recognizes. A null concept or any other type
        /// fails.
        /// </summary>
        private static bool CanAssignColorToSurfaceConcept(ISurfaceConcept surfaceConcept)
        {
	        // Only transverse bulkhead
	        if (!_transvereBulkheadOnly)
	        {
		        return true;
	        }

	        // This null check only matters when the filter is on. With the filter off, even null
	        // passes.
	        if (surfaceConcept == null)
	        {
		        return false;
	        }

	        // GetScantlingsPanelThisOrTarget supplies the panel that the bulkhead check is asked
	        // about.
	        if (surfaceConcept is SurfaceConceptBase surfaceConceptBase)
	        {
		        if (surfaceConceptBase.ParentPart is ITransverseBulkheadPart transverseBulkheadPart)
		        {
			        var panel = surfaceConceptBase.GetScantlingsPanelThisOrTarget();
			        return transverseBulkheadPart.IsTransversBulkheadPanel(panel);
		        }
	        }

	        return false;
        }

        /// <summary>
        /// The same filter for plates. With the filter on, the plate's parent part must be a
        /// transverse bulkhead part that recognizes the panel of the plate's parent group.
        /// </summary>
        private static bool CanAssignColorToPlate(Plate plate)
        {
	        // Only transverse bulkhead
	        if (!_transvereBulkheadOnly)
	        {
		        return true;
	        }

	        if (plate == null)
	        {
		        return false;
	        }

	        if (plate.ParentPart is ITransverseBulkheadPart transverseBulkheadPart)
	        {
		        // A plate with no parent group passes a null panel on to the bulkhead check.
		        return transverseBulkheadPart.IsTransversBulkheadPanel(plate.ParentGroup?.ParentPanel);
	        }

	        return false;
        }

        /// <summary>
        /// The same filter for stiffeners, checked against the panel of the stiffener's parent
        /// group.
        /// </summary>
        private static bool CanAssignColorToStiffener(Stiffener stiffener)
        {
	        // Only transverse bulkhead
	        if (!_transvereBulkheadOnly)
	        {
		        return true;
	        }

	        if (stiffener == null)
	        {
		        return false;
	        }

	        if (stiffener.ParentPart is ITransverseBulkheadPart transverseBulkheadPart)
	        {
		        return transverseBulkheadPart.IsTransversBulkheadPanel(stiffener.ParentGroup?.ParentPanel);
	        }

	        return false;
        }

        #region PositionCode

        /// <summary>
        /// Only surfaces give a position code, and the transverse-bulkhead filter is not applied to
        /// them here. Every other primitive gives an empty string.
        /// </summary>
        private static string GetPositionCodeString(IColorCodeToApply primitive3d)
        {
	        if (primitive3d is GSurface gSurface)
	        {
		        var surface = gSurface.GetSurface();
		        var positionCode = surface.FunctionType.ToName();
		        // When the second-level function type is defined, it is joined to the first-level
		        // name with "/", so two surfaces that differ only in level 2 get separate legend
		        // entries.
		        if (surface.FunctionTypeLevel2 != EnumSurfaceFunctionTypeLevel2.UNDEFINED)
		        {
			        positionCode = positionCode + "/" + surface.FunctionTypeLevel2.ToName();
		        }
		        return positionCode;
	        }
	        return string.Empty;
        }

        /// <summary>
        /// The string getter goes to the shared string helper, which builds both data and legend
        /// from the strings it returns.
        /// </summary>
        private static void SetPositionCodeColorPlotData(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets)
        {
            SetStringColorPlotData(colorPlot, plotTargets, GetPositionCodeString);
		}

        #endregion

        #region Structural effectiveness

        /// <summary>
        /// Reads bending or shear efficiency from the surface's scantlings panel. Returns -1.0 when
        /// the concept isn't a SurfaceConceptBase, has no panel, or the case is neither
        /// BendingEffectiveness nor ShearEffectiveness.
        /// </summary>
        private static double GetGeometryEffectivenessColorCode(ISurfaceConcept surfaceConcept, VerificationColorCase verificationColorCase)
        {
	        var surfaceConceptBase = surfaceConcept as SurfaceConceptBase;
	        if (surfaceConceptBase != null)
	        {
		        var panel = surfaceConceptBase.GetScantlingsPanelThisOrTarget();
		        if (panel != null)
		        {
			        switch (verificationColorCase)
			        {
				        case VerificationColorCase.BendingEffectiveness:
					        return panel.BendingEfficiency;

				        case VerificationColorCase.ShearEffectiveness:
					        return panel.ShearEfficiency;
			        }
		        }
	        }

	        // Any negative return tells SetEffectivenessColorPlotData to skip the element.
	        return -1.0;
        }

        /// <summary>
        /// The plate cases read the plate's own effectiveness. Any other case returns -1.0, so
        /// plates are left uncolored in the panel-level cases.
        /// </summary>
        private static double GetPlateEffectivenessColorCode(Plate plate, VerificationColorCase verificationColorCase)
        {
	        switch (verificationColorCase)
	        {
		        case VerificationColorCase.PlateBendingEffectiveness:
			        return plate.BendingEffectiveness;

		        case VerificationColorCase.PlateShearEffectiveness:
			        return plate.ShearEffectiveness;
		        default:
			        return -1.0;
	        }
        }

        /// <summary>
        /// Dispatches on the primitive type. Surfaces give panel values and plates give plate
        /// values. Other primitives give -1.0 and are skipped.
        /// </summary>
        private static double GetEffectiveness(IColorCodeToApply primitive3D, VerificationColorCase verificationColorCase)
        {
	        switch (primitive3D)
	        {
		        case GSurface gPanel:
			        return GetGeometryEffectivenessColorCode(gPanel.SurfaceConcept, verificationColorCase);

		        case GrPlate gPlate:
			        return GetPlateEffectivenessColorCode(gPlate.Plate, verificationColorCase);
	        }

	        return -1.0;
        }

        /// <summary>
        /// Builds a discrete legend of the distinct effectiveness values and stores for each
        /// element the index of its legend entry. For example, values 0.5, 1.0 and 0.5 give entries
        /// "0.5" and "1", and the data 0, 1, 0.
        /// </summary>
        private static void SetEffectivenessColorPlotData(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets)
        {
	        // Collect the effectivenesses
	        var effectivenesses = new SortedSet<double>();
	        // First pass: gather the distinct non-negative values of visible targets. The
	        // SortedSet removes duplicates and puts the legend entries in ascending order.
	        foreach (var plotTarget in plotTargets)
	        {
		        var referenceGuid = GetReferenceIfVisible(plotTarget);
		        if (referenceGuid == Guid.Empty) continue;

		        // Get the panel effectiveness
                var effectiveness = GetEffectiveness(plotTarget.Primitive3d, colorPlot.VerificationColorCase);
                // A negative value means the element has no effectiveness for this case, so it
                // gets neither a legend entry nor a color.
                if (effectiveness < 0.0) continue;
		        effectivenesses.Add(effectiveness);
	        }

	        // The legend entries
	        colorPlot.LegendEntries = new List<string>();
	        // Values become invariant-culture strings, so the lookup in the second pass finds a
	        // match whatever the UI culture's decimal separator is.
	        foreach (var effectiveness in effectivenesses.ToList())
	        {
		        colorPlot.LegendEntries.Add(effectiveness.ToString(CultureInfo.InvariantCulture));
	        }

	        // The data record
	        colorPlot.Data = new Dictionary<Guid, double>();
	        foreach (var plotTarget in plotTargets)
	        {
		        var referenceGuid = GetReferenceIfVisible(plotTarget);
		        if (referenceGuid == Guid.Empty) continue;

		        // Get the panel effectiveness
                var effectiveness = GetEffectiveness(plotTarget.Primitive3d, colorPlot.VerificationColorCase);
                if (effectiveness < 0.0) continue;

		        // Save effectiveness category index
		        var entryValue = effectiveness.ToString(CultureInfo.InvariantCulture);
		        // Second pass: the same value formats to the same string, so every element stored
		        // here finds its entry from the first pass, and the stored number is the entry's
		        // position.
		        var index = colorPlot.LegendEntries.FindIndex(s => s == entryValue);
		        colorPlot.Data.Add(referenceGuid, index);
	        }
        }

        #endregion

        #region Watertight

        /// <summary>
        /// Surfaces report their own watertight flag without the transverse-bulkhead filter. Plates
        /// report the result of the shared watertight utility and are filtered.
        /// </summary>
        private static string GetWatertightString(IColorCodeToApply primitive3d)
        {
	        if (primitive3d is GSurface gSurface)
	        {
		        var surface = gSurface.GetSurface();
		        return ColorCodeHelper.ConvertWatertightBoolToString(surface.IsWaterTight);
	        }

	        // Plates that fail the filter fall through to the empty string.
	        if (primitive3d is GrPlate gPlate && CanAssignColorToPlate(gPlate.Plate))
            {
                var plate = gPlate.Plate;
				return ColorCodeHelper.ConvertWatertightBoolToString(StructuralModel.Helpers.Utilities.GetWatertight(plate));
	        }

	        return string.Empty;
        }

        private static void SetWatertightColorPlotData(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets)
        {
            SetStringColorPlotData(colorPlot, plotTargets, GetWatertightString);
		}

        #endregion

        #region Panel and Plate name, Material, Lock

        /// <summary>
        /// The panel name comes from the surface concept and is offered only for surfaces that pass
        /// the filter.
        /// </summary>
        private static string GetPanelNameString(IColorCodeToApply primitive3d)
        {
	        if (primitive3d is GSurface gSurface && CanAssignColorToSurfaceConcept(gSurface.SurfaceConcept))
	        {
		        return gSurface.SurfaceConcept.Name;
	        }

	        return string.Empty;
        }

        private static void SetPanelNameColorPlotData(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets)
        {
            SetStringColorPlotData(colorPlot, plotTargets, GetPanelNameString);
		}

        /// <summary>
        /// Stores the raw material id of each visible plate and stiffener.
        /// CreateLegendEntriesMaterial later turns the ids into named legend entries.
        /// </summary>
        private static void SetMaterialColorPlotData(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets)
        {
	        colorPlot.Data = new Dictionary<Guid, double>();
            foreach (var plotTarget in plotTargets)
            {
	            var referenceGuid = GetReferenceIfVisible(plotTarget);
	            if (referenceGuid == Guid.Empty) continue;
	            switch (plotTarget.Primitive3d)
	            {
		            case GrPlate gPlate:
		            {
			            // continue skips to the next target, so a filtered element gets no entry.
			            if (!CanAssignColorToPlate(gPlate.Plate)) continue;
			            colorPlot.Data.Add(gPlate.GetReference(), gPlate.Plate.MaterialId);
			            break;
		            }

		            case GrStiffener gStiffener:
		            {
			            if (!CanAssignColorToStiffener(gStiffener.Stiffener)) continue;

			            // The stiffener branch adds a reference only once, because Dictionary.Add
			            // throws on a duplicate key.
			            if (!colorPlot.Data.ContainsKey(gStiffener.GetReference()))
			            {
				            colorPlot.Data.Add(gStiffener.GetReference(), gStiffener.Stiffener.MaterialId);
			            }

			            break;
		            }
	            }
            }
		}

        /// <summary>
        /// Refills the material color mapper with every material in the selection list, used or
        /// not. The legend then lists only materials that occur in colorPlot.Data.
        /// </summary>
        private static void CreateLegendEntriesMaterial(ColorPlotDataChanged colorPlot, ColorTable materialColorTable, List<ColorCodeLegendEntry> colorcodeLegend)
        {
	        // Reset color table
	        materialColorTable.ColorMapper.Clear();
	        // Each key is registered as both a value and a used value.
	        foreach (var materialItem in Materials.MaterialSelectionList)
	        {
		        materialColorTable.ColorMapper.AddValue(materialItem.Key);
		        materialColorTable.ColorMapper.AddUsedValue(materialItem.Key);
	        }

	        // Distinct material ids present in the plotted data. Because the ids are stored as
	        // doubles, the lookup below compares them with the list keys as doubles.
	        var usedMaterials = new SortedSet<double>();
	        foreach (var item in colorPlot.Data)
	        {
		        usedMaterials.Add(item.Value);
	        }

	        // Legend entries follow the order of the selection list, not the order of the ids, and
	        // the material name is used for both text fields.
	        foreach (var materialItem in Materials.MaterialSelectionList)
	        {
		        if (!usedMaterials.Contains(materialItem.Key)) continue;
		        colorcodeLegend.Add(new ColorCodeLegendEntry(MapColor(materialColorTable, materialItem.Key), materialItem.Value, materialItem.Value));
	        }
        }

        /// <summary>
        /// Lock state is read from plates first and then from stiffeners. Both pass through the
        /// same filter and the same bool-to-string conversion.
        /// </summary>
        private static string GetLockString(IColorCodeToApply primitive3d)
        {
	        if (primitive3d is GrPlate gPlate && CanAssignColorToPlate(gPlate.Plate))
	        {
		        var p = gPlate.Plate;
				return ColorCodeHelper.ConvertLockBoolToString(p.IsLockedForRecalculationsValue);
            }

	        if (primitive3d is GrStiffener gStiffener && CanAssignColorToStiffener(gStiffener.Stiffener))
	        {
		        var s = gStiffener.Stiffener;
				return ColorCodeHelper.ConvertLockBoolToString(s.IsLockedForRecalculationsValue);
	        }

	        return string.Empty;
        }

        private static void SetLockColorPlotData(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets)
        {
            SetStringColorPlotData(colorPlot, plotTargets, GetLockString);
		}

        /// <summary>
        /// The plate label joins panel and plate names with "/".
        /// </summary>
        private static string GetPlateNameString(IColorCodeToApply primitive3d)
        {
	        if (primitive3d is GrPlate gPlate && CanAssignColorToPlate(gPlate.Plate))
	        {
		        return gPlate.Plate.GetPanelAndPlateName("/");
	        }

	        return string.Empty;
        }

        private static void SetPlateNameColorPlotData(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets)
        {
            SetStringColorPlotData(colorPlot, plotTargets, GetPlateNameString);
		}

        #endregion

        #region Thickness, SteelType and GeometrySide

        /// <summary>
        /// Stores each visible, filtered plate's thickness in millimeters as the plotted value.
        /// Stiffeners and surfaces get no value.
        /// </summary>
        private static void SetThicknessColorPlotData(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets)
        {
	        colorPlot.Data = new Dictionary<Guid, double>();

	        foreach (var plotTarget in plotTargets)
	        {
		        var referenceGuid = GetReferenceIfVisible(plotTarget);
		        if (referenceGuid == Guid.Empty) continue;
		        // The key is the plate's own reference and not referenceGuid, though both come
		        // from the same primitive.
		        if (plotTarget.Primitive3d is GrPlate grPlate && CanAssignColorToPlate(grPlate.Plate))
		        {
			        colorPlot.Data.Add(grPlate.GetReference(), grPlate.Plate.T.ValueInMillimeter);
		        }
	        }
        }

        /// <summary>
        /// Looks up the display name of the plate's steel type id in the material type list.
        /// </summary>
        private static string GetSteelTypeString(IColorCodeToApply primitive3d)
        {
	        if (primitive3d is GrPlate grPlate && CanAssignColorToPlate(grPlate.Plate))
	        {
		        return Materials.MaterialTypeSelectionList.Find(e => e.Key == grPlate.Plate.SteelTypeId).Value;
	        }

	        return string.Empty;
        }

        private static void SetSteelTypeColorPlotData(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets)
        {
            SetStringColorPlotData(colorPlot, plotTargets, GetSteelTypeString);
		}

        /// <summary>
        /// Plates are labeled with the name of their material side.
        /// </summary>
        private static string GetGeometrySideString(IColorCodeToApply primitive3d)
        {
	        if (primitive3d is GrPlate grPlate && CanAssignColorToPlate(grPlate.Plate))
	        {
		        return grPlate.Plate.MaterialSide.ToName();
	        }

	        return string.Empty;

        }

        private static void SetGeometrySideColorPlotData(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets)
        {
            SetStringColorPlotData(colorPlot, plotTargets, GetGeometrySideString);
		}

        #endregion

        #region Profile

        /// <summary>
        /// Stiffeners whose purpose is Floor all share the label "Floor". Any other stiffener is
        /// labeled with the profile name of its first profile property entry, so it needs at least
        /// one entry.
        /// </summary>
        private static string GetProfileString(IColorCodeToApply primitive3d)
        {
	        if (primitive3d is GrStiffener grStiffener && CanAssignColorToStiffener(grStiffener.Stiffener))
	        {
		        // GetProfileAndMaterialString reuses this label and adds the material to it.
		        return grStiffener.Stiffener.Purpose == StiffenerPurpose.Floor ? "Floor" : grStiffener.Stiffener.ProfilePropertyEntries[0].Properties.ProfileName;
	        }

	        return string.Empty;
        }

        private static void SetProfileColorPlotData(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets)
        {
            SetStringColorPlotData(colorPlot, plotTargets, GetProfileString);
		}

        #endregion

        #region StiffenerConnection

        /// <summary>
        /// Longitudinal stiffeners get their connection summary joined with " / ". Other stiffeners
        /// get an empty string. Connection primitives are labeled from their own connection concept
        /// and skip the transverse-bulkhead filter.
        /// </summary>
        private static string GetStiffenerPenetrationSlotAndLug(IColorCodeToApply primitive3d)
        {
	        if (primitive3d is GrStiffener grStiffener && CanAssignColorToStiffener(grStiffener.Stiffener))
	        {
		        // A stiffener that fails the filter falls through to the connection check below,
		        // which it does not match, so it ends up empty.
		        return grStiffener.Stiffener.Type != StiffenerType.Longitudinal ? string.Empty : grStiffener.Stiffener.GetStiffenerConnectionStringForStiffener(VerificationColorCase.StiffenerPenetrationSlotAndLug, " / ");
	        }

	        if (primitive3d is GrConnectionPrimitive3D grConnectionPrimitive3D)
	        {
		        return grConnectionPrimitive3D.StiffenerConnectionConcept.GetStiffenerConnectionString(VerificationColorCase.StiffenerPenetrationSlotAndLug);
	        }

	        return string.Empty;
        }

        /// <summary>
        /// Same shape as the slot-and-lug getter, but asks for the connection detail string.
        /// </summary>
        private static string GetStiffenerConnectionDetail(IColorCodeToApply primitive3d)
        {
	        if (primitive3d is GrStiffener grStiffener && CanAssignColorToStiffener(grStiffener.Stiffener))
	        {
		        return grStiffener.Stiffener.Type != StiffenerType.Longitudinal ? string.Empty : grStiffener.Stiffener.GetStiffenerConnectionStringForStiffener(VerificationColorCase.StiffenerConnectionDetail, " / ");
	        }

	        if (primitive3d is GrConnectionPrimitive3D grConnectionPrimitive3D)
	        {
		        return grConnectionPrimitive3D.StiffenerConnectionConcept.GetStiffenerConnectionString(VerificationColorCase.StiffenerConnectionDetail);
	        }

	        return string.Empty;
        }

        /// <summary>
        /// Here the longitudinal check is part of the stiffener condition. Non-longitudinal
        /// stiffeners fall through and get an empty string.
        /// </summary>
        private static string GetStiffenerConnectionBackingBracket(IColorCodeToApply primitive3d)
        {
	        if (primitive3d is GrStiffener grStiffener && CanAssignColorToStiffener(grStiffener.Stiffener) &&
	            grStiffener.Stiffener.Type == StiffenerType.Longitudinal)
	        {
		        return grStiffener.Stiffener.GetStiffenerConnectionStringForStiffener(VerificationColorCase.StiffenerConnectionBackingBracket, " / ");
	        }

	        if (primitive3d is GrConnectionPrimitive3D grConnectionPrimitive3D)
	        {
		        return grConnectionPrimitive3D.StiffenerConnectionConcept.GetStiffenerConnectionString(VerificationColorCase.StiffenerConnectionBackingBracket);
	        }

	        return string.Empty;
        }

        /// <summary>
        /// Picks the getter that matches the stiffener connection case.
        /// </summary>
        private static void SetStiffenerConnectionColorPlotData(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets)
        {
	        switch (colorPlot.VerificationColorCase)
	        {
		        // A case outside the three connection cases writes nothing, so colorPlot keeps the
		        // null data set by the caller.
		        default:
			        return;

		        case VerificationColorCase.StiffenerPenetrationSlotAndLug:
			        SetStringColorPlotData(colorPlot, plotTargets, GetStiffenerPenetrationSlotAndLug);
			        break;

		        case VerificationColorCase.StiffenerConnectionDetail:
			        SetStringColorPlotData(colorPlot, plotTargets, GetStiffenerConnectionDetail);
			        break;

		        case VerificationColorCase.StiffenerConnectionBackingBracket:
			        SetStringColorPlotData(colorPlot, plotTargets, GetStiffenerConnectionBackingBracket);
			        break;
	        }
        }

		#endregion

		#region Calculated data

		/// <summary>
		/// Builds a web-angle label for a stiffener that passes the filter. The sources are checked
		/// in this order: transverse with no spans gives empty, then the span angles, then the web
		/// angle plate, then an angle computed from the stiffener's normals.
		/// </summary>
		private static string GetWebAngleString(IColorCodeToApply primitive3d)
		{
			if (primitive3d is GrStiffener grStiffener && CanAssignColorToStiffener(grStiffener.Stiffener))
			{
				// Transverse stiffeners without spans get no color.
				if (grStiffener.Stiffener.IsTransverse() && !grStiffener.Stiffener.Spans.Any())
				{
					return string.Empty;
				}

				// Each span's rounded angle goes into a SortedSet, so the label lists distinct
				// angles in ascending order, joined with ", ".
				if (grStiffener.Stiffener.Spans.Any())
				{
					SortedSet<double> webAngles = new SortedSet<double>();
					foreach (var item in grStiffener.Stiffener.Spans)
					{
						webAngles.Add(item.GetWebAngleRounded(_numberOfDecimals));
					}

					return ColorCodeHelper.SortedSetDoubleToString(webAngles, _displayFormat, ", ");
				}

				// Used only when there are no spans.
				if (grStiffener.Stiffener.HasWebAnglePlate)
				{
					return LegendHelper.DisplayString(_displayFormat, grStiffener.Stiffener.WebAnglePlateInDegrees);
				}

				// The last option works out the angle from the lower and upper normals.
				Vector3D normal;
				Vector3D normalUpper;
				grStiffener.Stiffener.GetNormalUpperLowerFromStiffener(out normal, out normalUpper);
				return LegendHelper.DisplayString(_displayFormat, grStiffener.Stiffener.GetWebAngleInDegree(normal, normalUpper));
			}

			return string.Empty;
		}

		private static void SetWebAngleColorPlotData(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets)
		{
			SetStringColorPlotData(colorPlot, plotTargets, GetWebAngleString);
		}

		/// <summary>
		/// The end-connection summary of each filtered stiffener, joined with "/".
		/// </summary>
		private static string GetEndConnectionsString(IColorCodeToApply primitive3d)
		{
			if (primitive3d is GrStiffener grStiffener && CanAssignColorToStiffener(grStiffener.Stiffener))
			{
				return grStiffener.Stiffener.GetEndConnectionString("/");
			}

			return string.Empty;
		}

		private static void SetEndConnectionsColorPlotData(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets)
		{
			SetStringColorPlotData(colorPlot, plotTargets, GetEndConnectionsString);
		}

		/// <summary>
		/// The shear-connection summary of each filtered stiffener, joined with "/".
		/// </summary>
		private static string GetShearConnectionsString(IColorCodeToApply primitive3d)
		{
			if (primitive3d is GrStiffener grStiffener && CanAssignColorToStiffener(grStiffener.Stiffener))
			{
				return grStiffener.Stiffener.GetShearConnectionString("/");
			}

			return string.Empty;
		}

		private static void SetShearConnectionsColorPlotData(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets)
		{
			SetStringColorPlotData(colorPlot, plotTargets, GetShearConnectionsString);
		}

		/// <summary>
		/// Only longitudinal stiffeners get a PSM web angle label. It uses the shared display
		/// format, and multiple parts are joined with " / ".
		/// </summary>
		private static string GetPSMWebAngleString(IColorCodeToApply primitive3d)
		{
			if (primitive3d is GrStiffener grStiffener && CanAssignColorToStiffener(grStiffener.Stiffener))
			{
				// Non-longitudinal stiffeners give an empty string, the same as filtered-out
				// elements.
				if (grStiffener.Stiffener.Type != StiffenerType.Longitudinal) { return string.Empty; }
				return grStiffener.Stiffener.GetPSMWebAngleString(_displayFormat, " / ");
			}

			return string.Empty;
		}

		private static void SetPSMWebAngleColorPlotData(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets)
		{
			SetStringColorPlotData(colorPlot, plotTargets, GetPSMWebAngleString);
		}

		/// <summary>
		/// Construction type label of each filtered stiffener, joined with " / ".
		/// </summary>
		private static string GetConstructionTypeString(IColorCodeToApply primitive3d)
		{
			if (primitive3d is GrStiffener grStiffener && CanAssignColorToStiffener(grStiffener.Stiffener))
			{
				return grStiffener.Stiffener.GetContructionTypeString(" / ");
			}

			return string.Empty;
		}

		private static void SetConstructionTypeColorPlotData(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets)
		{
			SetStringColorPlotData(colorPlot, plotTargets, GetConstructionTypeString);
		}

		/// <summary>
		/// Stores the welding gap set by the user for each visible, filtered stiffener as a plotted
		/// millimeter value.
		/// </summary>
		private static void SetWeldTgapColorPlotData(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets)
		{
			colorPlot.Data = new Dictionary<Guid, double>();

			foreach (var plotTarget in plotTargets)
			{
				var referenceGuid = GetReferenceIfVisible(plotTarget);
				if (referenceGuid == Guid.Empty) continue;
				if (plotTarget.Primitive3d is GrStiffener grStiffener && CanAssignColorToStiffener(grStiffener.Stiffener))
				{
					// Only gaps above zero are recorded. Stiffeners with zero or negative values
					// stay uncolored.
					double tgap = grStiffener.Stiffener.Connections.Value.GetWeldingUserOverriddenTgap();
					if (tgap > 0)
					{
						colorPlot.Data.Add(grStiffener.GetReference(), tgap);
					}
				}
			}
		}

		/// <summary>
		/// Returns the aft and forward leg-length pair that the case asks for, or null when there
		/// is none. The aft cases read the stiffener itself. The forward cases read its
		/// generation-2 connection span.
		/// </summary>
		private static Tuple<double, double> GetWeldLengthTuple(IColorCodeToApply primitive3d, VerificationColorCase verificationColorCase)
		{
			if (primitive3d is GrStiffener grStiffener)
			{
				var stiffener = grStiffener.Stiffener;
				// Read before the switch, though only the forward cases use it.
				var spanForGeneration2Connections = stiffener.GetStiffenerSpanForGeneration2Connections();
				switch (verificationColorCase)
				{
					case VerificationColorCase.AftDirectConnectionLegSize:
						{
							// A null distribution string marks the stiffener as having no
							// direct-connection leg data. It then gets null and stays uncolored.
							if (stiffener.Connections.Value.WeldingLegLengthDirectConnDistributionString == null)
							{
								return null;
							}

							return stiffener.GetAftLegLengthDirect().GetWeldLengthFromDouble(stiffener.GetFwdLegLengthDirect());
						}

					case VerificationColorCase.AftShearConnectionLegSize:
						{
							if (stiffener.Connections.Value.WeldingLegLengthShearConnDistributionString == null)
							{
								return null;
							}
							return stiffener.GetAftLegLengthShear().GetWeldLengthFromDouble(stiffener.GetFwdLegLengthShear());
						}

					// The forward cases take both aft and forward legs from the generation-2 span.
					// A stiffener without such a span returns null.
					case VerificationColorCase.FwdDirectConnectionLegSize:
						{
							if (spanForGeneration2Connections is null)
							{
								return null;
							}
							return spanForGeneration2Connections.GetAftLegLengthDirect().GetWeldLengthFromDouble(spanForGeneration2Connections.GetFwdLegLengthDirect());
						}
					case VerificationColorCase.FwdShearConnectionLegSize:
						{
							if (spanForGeneration2Connections is null)
							{
								return null;
							}
							return spanForGeneration2Connections.GetAftLegLengthShear().GetWeldLengthFromDouble(spanForGeneration2Connections.GetFwdLegLengthShear());
						}
				}
			}

			return null;
		}

		/// <summary>
		/// Same two passes as the effectiveness data, but keyed on leg-length pairs. Distinct pairs
		/// set the legend order, and each element stores the index of the string made from its
		/// pair.
		/// </summary>
		private static void SetWeldLengthColorPlotData(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets)
		{
			// Collect the tuple values
			var lengths = new SortedSet<Tuple<double, double>>();
			// Tuple compares by its first item and then its second, so the legend is sorted by aft
			// length and then forward length.
			foreach (var plotTarget in plotTargets)
			{
				var referenceGuid = GetReferenceIfVisible(plotTarget);
				if (referenceGuid == Guid.Empty) continue;

				var length = GetWeldLengthTuple(plotTarget.Primitive3d, colorPlot.VerificationColorCase);
				if (length is null) continue;
				lengths.Add(length);
			}

			// The legend entries
			colorPlot.LegendEntries = new List<string>();
			// Each pair is turned into its legend text by the shared weld-length formatter.
			foreach (var length in lengths.ToList())
			{
				colorPlot.LegendEntries.Add(ColorCodeHelper.GetWeldLengthString(length));
			}

			// The data record
			colorPlot.Data = new Dictionary<Guid, double>();
			foreach (var plotTarget in plotTargets)
			{
				var referenceGuid = GetReferenceIfVisible(plotTarget);
				if (referenceGuid == Guid.Empty) continue;

				// Get the values
				var values = GetWeldLengthTuple(plotTarget.Primitive3d, colorPlot.VerificationColorCase);
				if (values is null) continue;

				// Save weld length category index
				var entryValue = ColorCodeHelper.GetWeldLengthString(values);
				// FindIndex returns the first matching entry, so pairs that format to the same
				// text share the lower index.
				var index = colorPlot.LegendEntries.FindIndex(s => s == entryValue);
				colorPlot.Data.Add(referenceGuid, index);
			}
		}

		/// <summary>
		/// Plate label made of the formatted thickness in millimeters and the material name,
		/// separated by ", ".
		/// </summary>
		private static string GetThicknessAndMaterialString(IColorCodeToApply primitive3d)
		{
			if (primitive3d is GrPlate grPlate && CanAssignColorToPlate(grPlate.Plate))
			{
				return LegendHelper.DisplayString(_displayFormat, grPlate.Plate.T.ValueInMillimeter) + ", " + Materials.GetNameFromId(grPlate.Plate.MaterialId);
			}

			return string.Empty;
		}

		/// <summary>
		/// Stiffener label made of the profile label (or "Floor") and the material name, separated
		/// by ", ".
		/// </summary>
		private static string GetProfileAndMaterialString(IColorCodeToApply primitive3d)
		{
			if (primitive3d is GrStiffener grStiffener && CanAssignColorToStiffener(grStiffener.Stiffener))
			{
				return GetProfileString(primitive3d) + ", " + Materials.GetNameFromId(grStiffener.Stiffener.MaterialId);
			}

			return string.Empty;
		}

		/// <summary>
		/// The two checks can't both hold, since the case is a single value. Any other case leaves
		/// the data null.
		/// </summary>
		private static void SetCombinedColorPlotData(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets)
		{
			if (colorPlot.VerificationColorCase == VerificationColorCase.ThicknessAndMaterial)
			{
				SetStringColorPlotData(colorPlot, plotTargets, GetThicknessAndMaterialString);
			}

			if (colorPlot.VerificationColorCase == VerificationColorCase.ProfileAndMaterial)
			{
				SetStringColorPlotData(colorPlot, plotTargets, GetProfileAndMaterialString);
			}
		}

		#endregion
    }
}
