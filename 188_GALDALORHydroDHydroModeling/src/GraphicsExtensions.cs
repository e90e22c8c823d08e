using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Graphics;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.GraphicsModel;
using StringExtensions = GALDALOR.Sesam.Commons.ApplicationCore.StringExtensions;
using Color = GALDALOR.Commons.Graphics.Color;
using Colors = GALDALOR.Commons.Graphics.Colors;

namespace GALDALOR.HydroD.HydroModeling;

/// <summary>
/// Render extension methods for view settings
/// </summary>
public static class GraphicsExtensions
{
	// Cache for set member lookups, keyed by model and set name.
	private static readonly Dictionary<(SuperElementModel Fem, string SetName), List<ElementIdentifier>> SetMembersCache = new();

	public static void RenderModel(
		this IVisualElementModel vem,
		SuperElementModel? femModel,
		IGraphicsFactory factory,
		RenderContext context,
		RenderOptions options)
	{
		const int ModelKey = 1;
		var renderer = CreateElementModelRenderer(
			factory,
			context,
			ModelKey,
			vem,
			options,
			vem.ShowBeams,
			vem.ShowPlates || vem.ShowPlateEdges,
			vem.ShowPointMasses,
			vem.ShowSolids || vem.ShowSolidEdges,
			vem.ShowPlates);
		ApplyElementColoringFunction(renderer, vem, vem.ElementColorCoding);
		// The model is assigned between BeginInit in CreateElementModelRenderer and EndInit.
		renderer.Model = femModel;
		renderer.EndInit();
		context.AddModel(renderer, (GALDALOR.Sesam.Commons.ConceptCore.Color)renderer.PlateStyle.FaceColor);

		// Set visualization in separate model
		if (vem.ShowPlatesInSets)
		{
			// The second model is only created when at least one set is visible.
			var hasVisibleSets = vem.Sets.Any(s => s.IsVisible);
			if (hasVisibleSets)
			{
				// Build element-to-set mapping; each render's set colour function keeps its own map.
				var elementToSetMap = CreateElementToSetMapping(vem, femModel!);
				
				// A different key from ModelKey, so the sets model is added next to the main model
				// instead of replacing it.
				const int SetsModelKey = 2;
				var setsRenderer = CreateElementModelRenderer(
					factory,
					context,
					SetsModelKey,
					vem,
					options,
					showBeams: false,
					showPlates: true,
					showPointMasses: false,
					showSolids: false,
					showPlatesInPlateStyle: true);
				ApplySetColoringToModel(setsRenderer, vem, elementToSetMap);
				setsRenderer.Model = femModel;
				setsRenderer.EndInit();
				context.AddModel(setsRenderer, (GALDALOR.Sesam.Commons.ConceptCore.Color)setsRenderer.PlateStyle.FaceColor);
			}
		}
	}

	/// <summary>
	/// Creates and configures an ElementModelRenderer with all view settings applied
	/// </summary>
	private static ElementModelRenderer CreateElementModelRenderer(
		IGraphicsFactory factory,
		RenderContext context,
		int modelKey,
		IVisualElementModel vem,
		RenderOptions options,
		bool showBeams,
		bool showPlates,
		bool showPointMasses,
		bool showSolids,
		bool showPlatesInPlateStyle)
	{
		// BeginInit is paired with the EndInit the caller runs after assigning Model.
		var output = context.Create<ElementModelRenderer>(factory, modelKey);
		output.BeginInit();

		// Apply styles with "latest userdata or default" pattern
		output.BeamStyle = options.GetHydroViewSetting(
			v => v.GetBeamStyle(),
			HydroViewSetting.GetDefaultBeamStyle());
		output.PointMassStyle = options.GetHydroViewSetting(
			v => v.GetPointMassStyle(),
			HydroViewSetting.GetDefaultPointMassStyle(options.ViewSettings));
		
		output.ShowBeams = showBeams;
		output.ShowPlates = showPlates;
		output.ShowPointMasses = showPointMasses;
		output.ShowSolids = showSolids;
		output.PlateStyle = options.GetHydroViewSetting(
			v => v.GetPlateStyle(showPlatesInPlateStyle, vem.ShowPlateEdges, vem.ShrinkPlates),
			HydroViewSetting.GetDefaultPlateStyle(options.ViewSettings, showPlatesInPlateStyle, vem.ShowPlateEdges, vem.ShrinkPlates));
		output.SolidStyle = options.GetHydroViewSetting(
			v => v.GetSolidStyle(vem.ShowSolids, vem.ShowSolidEdges, vem.ShrinkSolids),
			HydroViewSetting.GetDefaultSolidStyle(options.ViewSettings, vem.ShowSolids, vem.ShowSolidEdges, vem.ShrinkSolids));

		// Ensure that render options don't have an undefined label alignment
		output.PlateStyle.LabelStyle = options.ViewSettings.GetLabelStyle(vem.PanelLabelOrientation == LabelOrientation.Billboard);
		output.SolidStyle.LabelStyle = options.ViewSettings.GetLabelStyle(vem.PanelLabelOrientation == LabelOrientation.Billboard);
		output.BeamStyle.LabelStyle = options.ViewSettings.GetLabelStyle(true);
		output.PointMassStyle.LabelStyle = options.ViewSettings.GetLabelStyle(true);

		// Cannot rely on renderOptions.LoadCase/BlendMode and RenderingMode because those can only be set in Rendering
		output.SetLoadCase(0);

		// Apply element functions for text labels and coloring
		output.SetPanelLabelFunction(vem, vem.PanelLabelType, showPlates);
		output.SetBeamLabelFunction(vem, vem.BeamLabelType);
		output.ApplyElementColoringFunction(vem, vem.ElementColorCoding);
		output.SetNodeLabelFunction(vem.NodeLabelType);
		output.NodeStyle.LabelStyle = options.ViewSettings.GetLabelStyle(true);

		return output;
	}

	private static void ApplySetColoringToModel(
		ElementModelRenderer setsModel,
		IVisualElementModel vem,
		Dictionary<ElementIdentifier, string> elementToSetMap)
	{
		// Nothing is mapped, so the sets renderer keeps the styles it was created with.
		if (elementToSetMap.Count == 0) return;

		var visibleSets = vem.Sets.Where(s => s.IsVisible).ToList();
		
		// Build set name to color mapping
		var setNameToColorMap = new Dictionary<string, Color>();
		foreach (var set in visibleSets)
		{
			// If two visible sets share a name, the later set's colour wins.
			setNameToColorMap[set.Name] = (Color)set.Color;
		}

		// Create indexed color map: index -> color
		var setNames = elementToSetMap.Values.Distinct().ToArray();
		// Colours are ordered by set name. A name with no entry falls back to HotPink.
		var colors = setNames
			.Where(name => name != null)
			.OrderBy(name => name)
			.Select(name => setNameToColorMap.GetValueOrDefault(name!, Colors.HotPink))
			.ToList();

		// Plates and solids each get their own map instance.
		var colorMap = new IndexedColorMap(colors, setsModel.PlateStyle.FaceColor);
		var colorMap2 = new IndexedColorMap(colors, setsModel.PlateStyle.FaceColor);

		// Initialize color maps with the set names
		colorMap.Initialize(setNames);
		colorMap2.Initialize(setNames);

		// Create the function that maps element identifier to set name
		ElementStyle.ElementIndexedColorFunc colorFunction = (hierarchyNode, superElement, element, _) =>
		{
			// Must be built from the same three numbers as in GetMembers, or no element will
			// match.
			var key = new ElementIdentifier(element.ElementNumber, superElement.SuperElementTypeNumber, hierarchyNode.HierarchyReferenceNumber);
			// Returns null for elements outside all visible sets.
			return elementToSetMap.GetValueOrDefault(key);
		};

		// Apply to setsModel
		setsModel.PlateStyle.IndexedColorMap = colorMap;
		setsModel.PlateStyle.IndexedColorFunction = colorFunction;
		setsModel.SolidStyle.IndexedColorMap = colorMap2;
		setsModel.SolidStyle.IndexedColorFunction = colorFunction;
	}

	// Geometry-level dedup + cache keyed by Fem identity (stable per deserialized file) and set name.
	private static Dictionary<ElementIdentifier, string> CreateElementToSetMapping(
		IVisualElementModel vem,
		SuperElementModel femModel)
	{
		var map = new Dictionary<ElementIdentifier, string>();

		// With no sets in the model the map is empty, so ApplySetColoringToModel leaves the sets
		// renderer uncoloured.
		if (!femModel.Sets.Any())
			return map;

		foreach (var set in vem.Sets.Where(s => s.IsVisible).ToList())
		{
			var members = GetMembers(set.Name, femModel);
			foreach (var elementIdentifier in members)
			{
				// An element in several visible sets keeps the last set in vem.Sets order.
				map[elementIdentifier] = set.Name;
			}
		}

		return map;
	}

	/// <summary>
	/// Gets all elements that belong to a specific set. Results are cached per (Fem, setName).
	/// Performs geometry-level deduplication: processes each unique geometry set (deduped at fem2.json level)
	/// only once, then maps the result to each hierarchy node using that geometry.
	/// </summary>
	private static List<ElementIdentifier> GetMembers(string setName, SuperElementModel fem)
	{
		// The key holds the model by reference, so results are reused while the same model
		// instance is rendered. Entries are never removed here.
		var key = (fem, setName);
		if (SetMembersCache.TryGetValue(key, out var cached))
			return cached;

		var plateMembers = new List<ElementIdentifier>();
		
		// Pass 1: Build a mapping from type number to set members
		// For each geometry type, find the element numbers in the specified set
		var setMembersByType = new Dictionary<int, HashSet<int>>();
		foreach (var superElement in fem.SuperElements.Values)
		{
			// Several sets with the same name in one geometry are merged into a single member set.
			var typeSets = superElement.Sets.Where(s => s.Name == setName).ToList();
			if (typeSets.Count > 0)
			{
				// Collect all element numbers from all groups in all matching sets
				var setElementNumbers = typeSets
					.SelectMany(set => set.ElementSetGroups)
					.SelectMany(group => group.Members)
					.ToHashSet();
				// Keyed by type number. If two super elements share a type number, the later one's
				// members replace the earlier one's.
				setMembersByType[superElement.SuperElementTypeNumber] = setElementNumbers;
			}
		}

		// If no geometry contains this set, return empty list
		if (setMembersByType.Count == 0)
		{
			// An empty result is cached too, so asking again for a set the model lacks skips both
			// passes.
			SetMembersCache[key] = plateMembers;
			return plateMembers;
		}

		// Cache plate lookups per geometry type to avoid repeated LINQ queries
		var platesCache = new Dictionary<int, Dictionary<int, Plate>>();

		// Pass 2: Traverse all hierarchy nodes and map set members to EVERY node that references a geometry containing that set
		fem.TraverseSuperElements((hierarchyNode, superElement, _) =>
		{
			var typeNumber = superElement.SuperElementTypeNumber;

			if (!setMembersByType.TryGetValue(typeNumber, out var setElementNumbers))
				return; // This type doesn't contain the set

			// Lazily build the plate lookup dictionary for this type (contains ALL plates in the geometry, which should all map)
			if (!platesCache.TryGetValue(typeNumber, out var platesByNumber))
			{
				// ToDictionary throws if a geometry has two plates with the same element number.
				platesByNumber = superElement.Plates.ToDictionary(p => p.ElementNumber);
				platesCache[typeNumber] = platesByNumber;
			}

			// Map ALL set members that exist in this hierarchy node - don't filter by context
			foreach (var elementNumber in setElementNumbers)
			{
				// Only plates are collected, so set members that are beams or solids never appear
				// in the result. A geometry used by two hierarchy nodes yields each member twice,
				// once per hierarchy reference number.
				if (platesByNumber.TryGetValue(elementNumber, out var plate))
				{
					plateMembers.Add(new ElementIdentifier(plate.ElementNumber, typeNumber, hierarchyNode.HierarchyReferenceNumber));
				}
			}
		});

		SetMembersCache[key] = plateMembers;
		return plateMembers;
	}

	/// <summary>
	/// Modifies the coloring and label properties of element model render pipelines to reflect the current
	/// model view settings.
	/// </summary>
	/// <param name="gem">Render pipeline list</param>
	/// <param name="em">View settings</param>
	/// <param name="colorCoding">Property used to color the elements</param>
	public static void ApplyElementColoringFunction(this ElementModelRenderer gem, IVisualElementModel em, ElementColorCoding colorCoding)
	{
		// The functions return different kinds of key: int, element type, double or string. The
		// indexed colour map assigns colours per distinct value.
		ElementStyle.ElementIndexedColorFunc? func = colorCoding switch
		{
			ElementColorCoding.SuperElementNumber => (_, se, _, _) => se.SuperElementTypeNumber,
			ElementColorCoding.ElementType => (_, _, e, _) => e.ElementType,
			ElementColorCoding.Thickness => (_, _, e, _) => (e as Plate)?.Thicknesses?[0].Value ?? 0.0,
			ElementColorCoding.Material => (_, _, e, _) =>
				e.Material is not null
					? e.Material.Name ?? e.Material.Density.ToString("0.#", CultureInfo.InvariantCulture)
					: null,
			ElementColorCoding.ValidationError => null,
			ElementColorCoding.AspectRatio => null,
			ElementColorCoding.MinimumEdgeLength => null,
			ElementColorCoding.MinimumAngle => null,
			ElementColorCoding.MaximumAngle => null,
			ElementColorCoding.RelativeJacobi => null,
			ElementColorCoding.FreeRelativeChordHeight => null,
			_ => null
		};

		// For codings without a function, the existing colour maps and functions are left as they
		// are.
		if (func == null) return;

		// HotPink is the fallback colour for the map.
		var colorMap = new IndexedColorMap(em.ElementColorScheme.ToColors(), Colors.HotPink);
		var colorMap2 = new IndexedColorMap(em.ElementColorScheme.ToColors(), Colors.HotPink);
		gem.PlateStyle.IndexedColorMap = colorMap;
		gem.PlateStyle.IndexedColorFunction = func;
		gem.SolidStyle.IndexedColorMap = colorMap2;
		gem.SolidStyle.IndexedColorFunction = func;
	}

	public static void SetBeamLabelFunction(this ElementModelRenderer gem, IVisualElementModel em, BeamLabelType labelType)
	{
		ElementStyle.ElementLabelFunc? func = labelType switch
		{
			BeamLabelType.SuperElementNumber => (_, se, _, _) => se.SuperElementTypeNumber.ToString(CultureInfo.InvariantCulture),
			BeamLabelType.ElementType => (_, _, e, _) => e.ElementType.ToString(),
			BeamLabelType.InternalElementNumber => (_, _, e, _) => e.ElementNumber.ToString(CultureInfo.InvariantCulture),
			BeamLabelType.ExternalElementNumber => (_, _, e, _) => e.ExternalElementNumber.ToString(CultureInfo.InvariantCulture),
			BeamLabelType.SectionNumber => (_, _, e, _) => ((Beam)e).Section.GeometryNumber.ToString(CultureInfo.InvariantCulture),
			BeamLabelType.SectionName => (_, _, e, _) => ((Beam)e).Section.Name,
			BeamLabelType.SectionType => (_, _, e, _) => ((Beam)e).Section.TypeName,
			BeamLabelType.Length => (_, se, e, i) => ((Beam)e).GetLength(se, i).ToString("0.###", CultureInfo.InvariantCulture),
			BeamLabelType.Area => (_, _, e, _) => ((Beam)e).Data.Area.ToString("0.###", CultureInfo.InvariantCulture),
			_ => null
		};

		// When beams are hidden, the previous label function stays in place.
		if (em.ShowBeams)
		{
			gem.BeamStyle.LabelFunction = func;
		}
	}

	public static void SetNodeLabelFunction(this ElementModelRenderer em, NodeLabelType labelType)
	{
		var style = em.NodeStyle;
		NodeStyle.NodeLabelFunc? func = labelType switch
		{
			NodeLabelType.InternalNodeNumber => (_, _, n) => n.NodeNumber.ToString(CultureInfo.InvariantCulture),
			NodeLabelType.ExternalNodeNumber => (_, _, n) => n.ExternalNodeNumber.ToString(CultureInfo.InvariantCulture),
			_ => null
		};

		// Label types without a case clear the node labels (null).
		style.LabelFunction = func;
	}

	public static void SetPanelLabelFunction(
		this ElementModelRenderer gem,
		IVisualElementModel em,
		PanelLabelType labelType,
		bool showPlates)
	{
		ElementStyle.ElementLabelFunc? func = null;
		switch (labelType)
		{
			case PanelLabelType.SuperElementNumber:
				func = (_, se, _, _) => se.SuperElementTypeNumber.ToString(CultureInfo.InvariantCulture);
				break;

			case PanelLabelType.ElementType:
				func = (_, _, e, _) => e.ElementType.ToString();
				break;

			case PanelLabelType.InternalElementNumber:
				func = (_, _, e, _) => e.ElementNumber.ToString(CultureInfo.InvariantCulture);
				break;

			case PanelLabelType.ExternalElementNumber:
				func = (_, _, e, _) => e.ExternalElementNumber.ToString(CultureInfo.InvariantCulture);
				break;

			case PanelLabelType.Thickness:
				func = (_, _, e, _) => (e as Plate)?.Thicknesses is { } thicknesses
					? StringExtensions.ItemsToString(thicknesses.Select(t => Math.Round(t.Value, 4)), "0.#####", CultureInfo.InvariantCulture, ", ")
					: null;
				break;

			case PanelLabelType.Material:
				func = (_, _, e, _) => e.Material is not null
					? e.Material.Name ?? e.Material.Density.ToString("0.#", CultureInfo.InvariantCulture)
					: null;
				break;

			// These types leave func null, which clears the plate labels when plates are shown.
			case PanelLabelType.None:
			case PanelLabelType.ValidationError:
			case PanelLabelType.AspectRatio:
			case PanelLabelType.MinimumEdgeLength:
			case PanelLabelType.MinimumAngle:
			case PanelLabelType.MaximumAngle:
			case PanelLabelType.RelativeJacobi:
			case PanelLabelType.FreeRelativeChordHeight:
				break;

			default:
				// Any enum value not listed above throws rather than silently showing no labels.
				throw new ArgumentOutOfRangeException(nameof(labelType), labelType, null);
		}

		// With plates hidden, the existing plate label function is kept.
		if (showPlates) gem.PlateStyle.LabelFunction = func;
	}
}
