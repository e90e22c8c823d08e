/*
 * Creates cross sections and runs mirror-style edits on the active cross section. A cross section
 * is either a calculation part inside the current 3D global model or a standalone workspace part.
 * For global-model parts, the entry points first reuse an existing part at the given position,
 * activating and refreshing it. Only when no part exists is a new one built by the preview path,
 * which the non-preview path then commits. Standalone parts get a unique name, extents, materials
 * and reference surfaces, and are removed again if validation or outer shell creation fails.
 * Mirror, UnMirror and DeleteStarboard publish CrossSectionChanged after editing the part returned
 * by GetCrossSectionPart.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ActiproSoftware.Windows.Extensions;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Utils;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GeometryPartConceptModel = GALDALOR.Commons.SurfaceConcepts.GeometryPartConceptModel;

namespace GALDALOR.Nauticus.CrossSection.Plugin
{
	public partial class CrossSectionCommands : Observable
	{
		/// <summary>
		/// Returns null when the current 3D model is not a StructuralPart. Otherwise it returns the
		/// existing part at pos (activated, updated, selected, with spans and connections rebuilt),
		/// or else a new part that is not committed to the global model.
		/// </summary>
		public static CrossSectionCalculationPart PreviewNewOrExistingCalculationCrossSectionFromGlobalModel(string pos)
        {
			StructuralPart globalModel = PluginWorkspace.CurrentInstance().Current3DModel as StructuralPart;

			if (globalModel is null)
			{
				return null;
			}

			CrossSectionCalculationPart crossSectionCalculationPart = GetExistingCrossSectionCalculationPart(globalModel, pos);

			if (crossSectionCalculationPart is not null)
			{
				// Spans and connections are rebuilt only for a reused part; a newly previewed part
				// goes through the panel intersection in the preview builder instead.
				CreateCrossSectionFrom3DModelCommand.CreateSpansAndConnectionsGlobalModel(crossSectionCalculationPart);
			}

			return crossSectionCalculationPart ?? PreviewNewCrossSectionCalculationPartOnGlobalModel(pos);
		}

		/// <summary>
		/// Same lookup as the preview method; the only difference is that a newly built part is
		/// committed through NewCrossSectionCalculationPartOnGlobalModel.
		/// </summary>
		public static CrossSectionCalculationPart NewOrExistingCrossSectionCalculationPartOnGlobalModel(string pos)
		{
			StructuralPart globalModel = PluginWorkspace.CurrentInstance().Current3DModel as StructuralPart;

			if (globalModel is null)
			{
				return null;
			}

			CrossSectionCalculationPart crossSectionCalculationPart = GetExistingCrossSectionCalculationPart(globalModel, pos);

			if (crossSectionCalculationPart is not null)
			{
				CreateCrossSectionFrom3DModelCommand.CreateSpansAndConnectionsGlobalModel(crossSectionCalculationPart);
			}

			return crossSectionCalculationPart ?? NewCrossSectionCalculationPartOnGlobalModel(pos);
		}

		/// <summary>
		/// The pos string is the lookup key for GetCalculationPart. The as-cast yields null both
		/// when nothing is found and when a calculation part of another type sits at that key. A
		/// found part is made active, refreshed with its Update result discarded, and selected.
		/// </summary>
		private static CrossSectionCalculationPart GetExistingCrossSectionCalculationPart(StructuralPart globalModel, string pos)
		{
			CrossSectionCalculationPart result = globalModel.GetCalculationPart(pos) as CrossSectionCalculationPart;

			if (result is not null)
			{
				globalModel.ActivateCalculationPart(result);
				result.Update(out _);
				PluginWorkspace.CurrentInstance()?.SelectionContext.SetSelected(result);
			}
			return result;
		}

		public static CrossSectionCalculationPart PreviewNewCrossSectionCalculationPartOnGlobalModel(string pos)
		{
			MouseCursor.SetBusyState();
			// Every step of the build runs inside this scope, including the early null return and
			// any exception from SetCrossSectionExtent.
			using (new InitializationScope(true, false))
			{
				StructuralPart globalModel = PluginWorkspace.CurrentInstance().Current3DModel as StructuralPart;
				CrossSectionCalculationPart crossSectionCalculationPart = globalModel?.CreateCalculationPart<CrossSectionCalculationPart>(pos);

				if (crossSectionCalculationPart is null)
				{
					return null;
				}

				// Position must be set first: SetCrossSectionExtent reads
				// Position.ValueInMillimeter, and the panel intersection below cuts at Position.
				crossSectionCalculationPart.Position.Expression = FrameExpression.ConvertFrToHash(pos);
				SetCrossSectionExtent(crossSectionCalculationPart);

				// Fixed defaults for a new global-model part; the standard span is stored but
				// marked as not applied.
				crossSectionCalculationPart.StandardSpan.Expression = "800m";
				crossSectionCalculationPart.IsStandardSpanApplied = false;
				crossSectionCalculationPart.StandardSpacing.Expression = "800mm";
				crossSectionCalculationPart.IsWithinCylindricalExtentOfShip = false;
				crossSectionCalculationPart.IcreasedPermHGStressOutsideMidshipRegion = false;
				crossSectionCalculationPart.EnumCacheState = EnumCacheState.All;

				var shipData = StructuralPartModel.GetShipData(true);

				crossSectionCalculationPart.SetDefaultMaterialsIfNotAlreadySet(shipData);
				crossSectionCalculationPart.SetDefaultMaterialHeights(shipData);
				crossSectionCalculationPart.UseDefaultMaterialForHGStrengthCalc.Expression = "false";
				crossSectionCalculationPart.HTSteelZoneLetProgramDetect.Expression = "true";
				crossSectionCalculationPart.ContStrengthMembAboveDeckLetProgramDetect.Expression = "true";
				// Only for container carriers is the continuous-strength-above-deck flag forced
				// on; for other ships only the auto-detect flag is set.
				if (shipData?.ApplicableRules != null && shipData.ApplicableRules.IsContainerCarrier)
				{
					crossSectionCalculationPart.ContStrengthMembAboveDeck.Expression = "true";
				}

				CrossSectionStructuralObjectBuilder.BuildAndAddTo(crossSectionCalculationPart);

				// The intersections produced here are handed to the stiffener copy step, so both
				// steps work from the same intersection result.
				CreateCrossSectionFrom3DModelCommand.CreateIntersectingPanels(crossSectionCalculationPart,
					globalModel, crossSectionCalculationPart.Position, out var intersections, out _, false, IntersectMode.Panel);
				CreatePanelsAsStiffenersFrom3DModelCommands.CopyPanelsToBeUsedAsStiffenersOnCS(crossSectionCalculationPart,
					globalModel,
					crossSectionCalculationPart.Position,
					intersections);

				// Runs after panels are created, so the nodes of the intersected panels are also
				// made invisible to editing.
				SetNodesNonEditable(crossSectionCalculationPart);

				crossSectionCalculationPart.LastModified = DateTime.Now;
				PluginWorkspace.CurrentInstance()?.SelectionContext.SetSelected(crossSectionCalculationPart);

				return crossSectionCalculationPart;
			}
		}

		/// <summary>
		/// Builds the preview and then commits it, so the part becomes a permanent member of the
		/// global model.
		/// </summary>
		public static CrossSectionCalculationPart NewCrossSectionCalculationPartOnGlobalModel(string pos)
		{
			var part = PreviewNewCrossSectionCalculationPartOnGlobalModel(pos);
			part.CommitToGlobalModel();
			return part;
		}

		/// <summary>
		/// Walks every general panel descendant and every UV node of each, setting all of them to
		/// Invisible edit mode.
		/// </summary>
		private static void SetNodesNonEditable(CrossSectionPart part)
		{
			foreach (UVNode node in part.GetDescendantsOfTypeGeneralPanel().SelectMany(gp => gp.UVNodes))
			{
				node.EditableMode = EditModeEnum.Invisible;
			}
		}

		private static void SetCrossSectionExtent(CrossSectionPart part)
		{
			// Checked before any expression is written, so a missing frame table leaves the
			// extents untouched and aborts creation with an exception.
			if (FrameTable.Plugin.Model.FrameTable.CurrentInstance() == null)
			{
				throw new Exception("Cannot create cross section. No frame table defined.");
			}

			// The inner extent is ±1000 mm around the position and the second extent ±2000 mm.
			// Example: position 50000 gives XStart 49000, XEnd 51000, SecondXStart 48000 and
			// SecondXEnd 52000, each converted to a frame expression.
			var pos = part.Position.ValueInMillimeter;

			part.XStart.Expression = ConvertToFrameExpression(pos - 1000);
			part.XEnd.Expression = ConvertToFrameExpression(pos + 1000);
			part.SecondXStart.Expression = ConvertToFrameExpression(pos - 2000);
			part.SecondXEnd.Expression = ConvertToFrameExpression(pos + 2000);
		}

		private static string ConvertToFrameExpression(double valueInMillimeter)
		{
			FrameTable.Plugin.Model.FrameTable instance = FrameTable.Plugin.Model.FrameTable.CurrentInstance();
			// The cast truncates toward zero, so 49000.7 mm is passed as "49000". The frame table
			// result is prefixed with "#".
			string frameString = "#" + instance.Convert_PosToFrame(((int)valueInMillimeter).ToString(CultureInfo.InvariantCulture));

			// A sign after index 1 marks an offset from a frame, which gets "mm" appended: a
			// result like "#12+300" becomes "#12+300mm". A sign at index 1, as in "#-5", is left
			// as is.
			if (frameString.LastIndexOf('+') > 1 ||
				frameString.LastIndexOf('-') > 1)
			{
				frameString += "mm";
			}

			return frameString;
		}
		/// <summary>
		/// Builds a standalone cross section part from user-entered expressions. Optional deck and
		/// bottom-side surface names are resolved against the workspace. On success, it records an
		/// undo/redo action holding the equivalent script command.
		/// </summary>
		public static CrossSectionPart NewCrossSection(string csName, string pos, string aft, string fwd,
		                                               string secondAft, string secondFwd,
		                                               bool intersect3D, bool isStdSpan, string stdSpan, string stdSpacing,
		                                               bool isWithinCylindricalExtentOfShip, bool increasedPermHGStressOutsideMidshipRegion, List<string> selectedBottomDecks = null, List<string> selectedBottomSides = null)
		{
			IWorkspaceService workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

			CrossSectionPart crossSectionPart;

			using (new InitializationScope(false, false))
			{
				// Assumes the current workspace is a PluginWorkspace. Names are collected from
				// every CrossSectionPart descendant for the uniqueness check.
				var crossSectionsNames = new HashSet<string>((workspaceService.CurrentWorkspace as PluginWorkspace).GetDescendants<CrossSectionPart>().Select(c => c.Name));

				// Appends a counter until the name is free: with "CS" and "CS1" taken, "CS"
				// becomes "CS2". The counter is appended to the base name, not to the previous
				// attempt.
				var i = 1;
				var newCsName = csName;
				while (crossSectionsNames.Contains(newCsName))
				{
					newCsName = csName + i;
					i++;
				}

				csName = newCsName;
				crossSectionPart = workspaceService.CreateConcept<CrossSectionPart>(workspaceService.CurrentWorkspace, csName);

				crossSectionPart.CurrentXmlVersion = ModelVersion.NewestXmlVersion;
				crossSectionPart.Name = csName;
				crossSectionPart.FileName = Workspace.SuggestFileName(csName) + ".cspart";

				// Falls back to the part itself when CreateConcept left no workspace item.
				if (crossSectionPart.WorkspaceItem == null)
				{
					// the item is its own workspace entry (the workspace writes its name, file and type when it saves)
					crossSectionPart.WorkspaceItem = crossSectionPart;
				}

				crossSectionPart.XStart.Expression = aft;
				crossSectionPart.StandardSpan.Expression = stdSpan;
				crossSectionPart.IsStandardSpanApplied = isStdSpan;
				crossSectionPart.XEnd.Expression = fwd;
				crossSectionPart.SecondXStart.Expression = secondAft;
				crossSectionPart.SecondXEnd.Expression = secondFwd;
				// Only the position goes through ConvertFrToHash; the extent, span and spacing
				// expressions are stored exactly as given.
				crossSectionPart.Position.Expression = FrameExpression.ConvertFrToHash(pos);
				crossSectionPart.StandardSpacing.Expression = stdSpacing;
				crossSectionPart.IsWithinCylindricalExtentOfShip = isWithinCylindricalExtentOfShip;
				crossSectionPart.IcreasedPermHGStressOutsideMidshipRegion = increasedPermHGStressOutsideMidshipRegion;
				crossSectionPart.EnumCacheState = EnumCacheState.All;

				var shipData = StructuralPartModel.GetShipData(true);

				crossSectionPart.SetDefaultMaterialsIfNotAlreadySet(shipData);
				crossSectionPart.SetDefaultMaterialHeights(shipData);
				crossSectionPart.UseDefaultMaterialForHGStrengthCalc.Expression = "false";
				crossSectionPart.HTSteelZoneLetProgramDetect.Expression = "true";
				crossSectionPart.ContStrengthMembAboveDeckLetProgramDetect.Expression = "true";

				if (shipData?.ApplicableRules != null && shipData.ApplicableRules.IsContainerCarrier)
				{
					crossSectionPart.ContStrengthMembAboveDeck.Expression = "true";
				}

				// Each name is matched by ordinal, case-sensitive comparison against
				// ScriptableName, and the first match is added. Names with no matching surface are
				// skipped without error.
				if (selectedBottomDecks != null)
				{
					foreach (string sbd in selectedBottomDecks)
					{
						var surfaceToAdd = (workspaceService.CurrentWorkspace as CompositeConcept).GetDescendants<SurfaceConceptBase>().FirstOrDefault(x => x.ScriptableName.Equals(sbd));
						if (surfaceToAdd != null)
						{
							crossSectionPart.DeckReferences.Add(surfaceToAdd);
						}
					}
				}

				if (selectedBottomSides != null)
				{
					foreach (string sbs in selectedBottomSides)
					{
						var surfaceToAdd = (workspaceService.CurrentWorkspace as CompositeConcept).GetDescendants<SurfaceConceptBase>().FirstOrDefault(x => x.ScriptableName.Equals(sbs));
						if (surfaceToAdd != null)
						{
							crossSectionPart.BottomSideReferences.Add(surfaceToAdd);
						}
					}

				}

				// Reset, then Update with each surface box, so the box becomes the union of all
				// referenced bottom-side surfaces.
				BoundingBox bottomSideBoundingBox = new BoundingBox();

				bottomSideBoundingBox.Reset();
				foreach (var surf in crossSectionPart.BottomSideReferences)
				{
					bottomSideBoundingBox.Update(surf.Value.Surface.GetBoundingBox());
				}

				BoundingBox deckBoundingBox = new BoundingBox();

				deckBoundingBox.Reset();
				foreach (var surf in crossSectionPart.DeckReferences)
				{
					deckBoundingBox.Update(surf.Value.Surface.GetBoundingBox());
				}

				// Each list is checked only when non-empty, so an unused empty box is never
				// compared. Example: bottom sides spanning x 10 to 60 with XStart at 8 fail the
				// check. The comparison uses the extents in meters.
				if ((crossSectionPart.BottomSideReferences.Count > 0 && (crossSectionPart.XStart.ValueInMeter < bottomSideBoundingBox.MinPoint.X ||
				     crossSectionPart.XEnd.ValueInMeter > bottomSideBoundingBox.MaxPoint.X)) ||
				    (crossSectionPart.DeckReferences.Count > 0 && (crossSectionPart.XStart.ValueInMeter < deckBoundingBox.MinPoint.X ||
				     crossSectionPart.XEnd.ValueInMeter > deckBoundingBox.MaxPoint.X)))
				{
					// The part is already registered by CreateConcept, so it is unbound and
					// unregistered before throwing; otherwise a half-built part would stay in the
					// workspace.
					RemoveFailedCrossSectionPart(crossSectionPart);
					throw new Exception("CrossSectionPart not created. Selected x boundaries do not intersect the reference surfaces");
				}

				CrossSectionStructuralObjectBuilder.BuildAndAddTo(crossSectionPart);

				// Outer shell creation needs bottom-side references. On failure, the part is
				// removed and the error is rethrown as a new Exception carrying only the original
				// message.
				if (crossSectionPart.BottomSideReferences.Count > 0)
				{
					try
					{
						Commands.CreateOuterShellCommand.CreateOuterShell(crossSectionPart);
					}
					catch (Exception ex)
					{
						RemoveFailedCrossSectionPart(crossSectionPart);
						throw new Exception(ex.Message);
					}
				}

				if (intersect3D)
				{
					CreateCrossSectionFromGlobalModel(crossSectionPart);
				}
			}

			// Runs after the initialization scope closes and uses the part's final values,
			// including the de-duplicated name, to build the script command for undo/redo.
			var commandExpression = GeometryScriptCommandsBase.GetScriptCommand("CreateCrossSectionPart", null,
					crossSectionPart.Name,
					crossSectionPart.Position,
					crossSectionPart.XStart,
					crossSectionPart.XEnd,
					crossSectionPart.SecondXStart,
					crossSectionPart.SecondXEnd,
					intersect3D,
					crossSectionPart.IsStandardSpanApplied,
					crossSectionPart.StandardSpan,
					crossSectionPart.StandardSpacing,
					crossSectionPart.IsWithinCylindricalExtentOfShip,
					crossSectionPart.IcreasedPermHGStressOutsideMidshipRegion
		);

			crossSectionPart.CreateNewInstanceUndoRedoAction(crossSectionPart.ScriptableName + " = " + commandExpression);

			return crossSectionPart;
		}

		/// <summary>
		/// This method removes the bloated concept from the repository and data flow
		/// </summary>
		/// <param name="part">The CrossSectionPart we failed to create</param>
		private static void RemoveFailedCrossSectionPart(CrossSectionPart part)
		{
			// Reverses the registrations made when the part was created: the script variable
			// binding, the data flow registration and the workspace child entry. The child entry
			// is removed only when the workspace is a PluginWorkspace.
			ServiceContainer.Current.Resolve<IScriptingService>().UnbindVariable(part.ScriptableName);
			(DataFlowService.Service as DataFlowService)?.UnRegister(part);

			PluginWorkspace workspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
			if (workspace == null)
				return;
			workspace.Children.RemoveAll(x => x == part);
		}

		public bool CanNewCrossSection()
		{
			// Requires ship data, a frame table and girders and bulkheads together; these checks
			// are not wrapped in a try block.
			return HasShipData() && HasFrameTable() && HasGirdersAndBulkheads();
		}

		public void Mirror()
		{
            // Any exception from mirroring or publishing is logged as a warning instead of
            // reaching the caller.
            try
            {
				MouseCursor.SetBusyState();
				GetCrossSectionPart().Mirror();
				// GetCrossSectionPart is called again here, so the event carries whatever part it
				// returns after the mirror.
				eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Changed, CrossSectionChangeMode.Other, GetCrossSectionPart()));
			}
			catch (Exception e)
			{
				LogService.Warning(Constants.LogServiceModellingCategory, "An unexpected error occured. Could not mirror the cross section.", e, true);
			}
		}

		public bool CanMirror()
		{
			// A missing part or any exception from the lookup or check disables the command; the
			// exception is logged as an error.
			try
			{
				CrossSectionPart crossSectionPart = GetCrossSectionPart();
				return crossSectionPart != null && crossSectionPart.CanMirror();
			}
			catch (Exception e)
			{
				LogService.Error(e);
				return false;
			}
		}

		public void UnMirror()
		{
			// Unlike Mirror, exceptions are not caught here and reach the caller.
			MouseCursor.SetBusyState();
			GetCrossSectionPart().UnMirror();
			eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Changed, CrossSectionChangeMode.Other, GetCrossSectionPart()));
		}

		public bool CanUnMirror()
		{
			try
			{
				CrossSectionPart crossSectionPart = GetCrossSectionPart();
				return crossSectionPart != null && crossSectionPart.CanUnMirror();
			}
			catch (Exception e)
			{
				LogService.Error(e);
				return false;
			}
		}

		public void DeleteStarboard()
		{
			// Exceptions reach the caller, as in UnMirror.
			MouseCursor.SetBusyState();
			GetCrossSectionPart().DeleteStarboard();
			eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Changed, CrossSectionChangeMode.Other, GetCrossSectionPart()));
		}

		public bool CanDeleteStarboard()
		{
			// False when there is no cross section part or the check throws.
			try
			{
				CrossSectionPart crossSectionPart = GetCrossSectionPart();
				return crossSectionPart != null && crossSectionPart.CanDeleteStarboard();
			}
			catch (Exception e)
			{
				LogService.Error(e);
				return false;
			}
		}

		public void MirrorPanel()
		{
			MouseCursor.SetBusyState();
			// Collects surface concepts by two routes. Selections inside a 3D general panel
			// contribute that panel directly. Selections inside a 2D Panel are mapped to their
			// surface concept through the current cross section part.
			List<SurfaceConceptBase> selectedPanelSurfaceConcepts = new List<SurfaceConceptBase>();
			selectedPanelSurfaceConcepts.AddRange(Workspace.SelectionContext.SelectedObjects.OfType<IRelationalObject>()
				.Select(ir => ir.GetAncestor<GeneralPanel3DBase>())
					.Where(gp => gp != null));
			selectedPanelSurfaceConcepts.AddRange(Workspace.SelectionContext.SelectedObjects.OfType<IRelationalObject>()
				.Select(ir => ir.GetAncestor<Panel>())
					.Where(p => p != null)
					.Select(panel => GetCrossSectionPart().FindSurfaceConceptFromPanel(panel)));

			SurfaceConceptHelper.Mirror(selectedPanelSurfaceConcepts);
		}

		public bool CanMirrorPanel()
		{
			// Enabled when a cross section part exists and any selected relational object lies
			// under either panel type that MirrorPanel collects.
			if (GetCrossSectionPart() != null)
			{
				return Workspace.SelectionContext.SelectedObjects.OfType<IRelationalObject>().Any(ir => ir.GetAncestor<GeneralPanel3DBase>() != null || ir.GetAncestor<Panel>() != null);
			}

			return false;
		}
	}
}
