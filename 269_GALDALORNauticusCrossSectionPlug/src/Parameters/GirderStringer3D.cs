/*
 * Builds and maintains a single-skin girder or stringer as a composite panel made of one web panel
 * and one flange panel, both driven by a single GirderStringer parameter set. Create methods add
 * the two child panels and can ask the parent cross-section part for general panels at their start
 * and end. RegenerateFromParameters reads the first node of the web to find the panel it snaps to,
 * then rebuilds the girder inside an undoable geometry transaction.
 * CreateNewInstanceUndoRedoAction turns the current state into a script command that recreates the
 * girder. Function types are taken from the web's snap reference or snap panel and copied onto the
 * web and flange segments.
 */
using System;
using GALDALOR.Commons.Plugin.Service.Model;
using System.Linq;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
using System.Xml.Serialization;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using System.Collections.Generic;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.DataFlow;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
	public class GirderStringer3D : MultiGeneralParametersPanel3D
    {
        #region Constructors

        public GirderStringer3D()
        {
            // Sub-panels and segments of a girder cannot be deleted one at a time; the same flag
            // is set in both constructors.
            CanDeleteSubPanelsOrSegments = false;
        }

        public GirderStringer3D(CompositeConcept parent, string name) : base(parent, name)
        {
            CanDeleteSubPanelsOrSegments = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Null when the parent part is not a CrossSectionPart, so the create methods below then
        /// need createGeneralPanelAtStartAndEnd set to false.
        /// </summary>
        [XmlIgnore]
        private CrossSectionPart ParentCrossSectionPart
        {
            get
            {
                return ParentPart as CrossSectionPart;
            }
        }

		/// <summary>
		/// First() throws when no GirderStringer parameter set exists, so every caller needs one to
		/// have been created.
		/// </summary>
		[XmlIgnore]
		public GirderStringer GirderStringerParameters
		{
			get
			{
				return Parameters.OfType<GirderStringer>().First();
			}
		}

		/// <summary>
		/// Null until CreateWebPanel has added a web child.
		/// </summary>
		[XmlIgnore]
		public GirderStringerWebPanel WebPanel
        {
            get
            {
                return GeneralPanels.OfType<GirderStringerWebPanel>().FirstOrDefault();
            }
        }

		[XmlIgnore]
		public GirderStringerFlangePanel FlangePanel
        {
            get
            {
                return GeneralPanels.OfType<GirderStringerFlangePanel>().FirstOrDefault();
            }
        }

		#endregion

		#region Methods

		public GirderStringerWebPanel CreateWebPanel(bool createGeneralPanelAtStartAndEnd = true)
		{
			// The scriptable name gets the suffix "_Web" and the display name gets " Web", so a
			// girder named "Girder 1" has a web named "Girder 1 Web".
			GirderStringerWebPanel webPanel = CreateChild<GirderStringerWebPanel>(this.ScriptableName + "_Web", "Geometry", false);
			webPanel.Name = Name + " Web";
			if (createGeneralPanelAtStartAndEnd == true)
			{
				ParentCrossSectionPart.CreateGeneralPanelStart(webPanel);
				ParentCrossSectionPart.CreateGeneralPanelEnd(webPanel);
			}
			return webPanel;
		}

		public GirderStringerFlangePanel CreateFlangePanel(bool createGeneralPanelAtStartAndEnd = true)
		{

			// Same pattern as the web: the suffixes "_Flange" and " Flange", with optional start
			// and end general panels from the parent part.
			GirderStringerFlangePanel FlangePanel = CreateChild<GirderStringerFlangePanel>(this.ScriptableName + "_Flange", "Geometry", false);
			FlangePanel.Name = Name + " Flange";

			if (createGeneralPanelAtStartAndEnd == true)
			{
				ParentCrossSectionPart.CreateGeneralPanelStart(FlangePanel);
				ParentCrossSectionPart.CreateGeneralPanelEnd(FlangePanel);
			}
			return FlangePanel;
		}

        public void RegenerateFromParameters()
        {
            try
            {
				// All geometry changes go through this scope; the early returns below leave it
				// without calling Complete.
				using (GeometryUndoTransactionScope scope = new GeometryUndoTransactionScope(ParentPart, Panels, GeometryScriptCommandsBase.GetScriptCommand(ScriptableName + ".RegenerateFromParameters", null)))
                {
                    // Regeneration needs the web's first node, which carries the snap panel and
                    // the position expressions.
                    if (WebPanel == null || WebPanel.GeneralPanels.Count == 0 || WebPanel.GeneralPanels[0].UVNodes.Count == 0) return;

					UVNode webUVNode = WebPanel.GeneralPanels[0].UVNodes[0];
                    
                    // A node snapped in U is placed by its V coordinate, and a node snapped in V
                    // by its U coordinate; the enum passed in each branch reflects this.
                    if (webUVNode.SnapPanelUDefined())
                    {
						var snapPanel = webUVNode.ParentPanel3D.ParentPart.FindSurfaceConcept(webUVNode.SnapPanelU) as SurfaceConceptBase;
						if (snapPanel == null)
						{
							return;
						}
						
                        UVSegment snapSegment = null;
						(webUVNode.ParentPanel3D.ParentPart.FindSurfaceConcept(webUVNode.SnapPanelU) as GeneralPanel3DBase)?.GeneralPanels[0].IsPointOnGeneralPanelCurve(webUVNode.CurvePoint, out snapSegment);
						CreateGirderStringerCommand.RegenerateFromParameters(this, snapPanel, snapSegment, EnumCoordinate.V, webUVNode.UPos.Expression, webUVNode.VPos.Expression);
                    }
                    else if (webUVNode.SnapPanelVDefined())
                    {
                        var snapPanel = webUVNode.ParentPanel3D.ParentPart.FindSurfaceConcept(webUVNode.SnapPanelV) as SurfaceConceptBase;
						if (snapPanel == null)
						{
							return;
						}

						UVSegment snapSegment = null;
						(webUVNode.ParentPanel3D.ParentPart.FindSurfaceConcept(webUVNode.SnapPanelV) as GeneralPanel3DBase)?.GeneralPanels[0].IsPointOnGeneralPanelCurve(webUVNode.CurvePoint, out snapSegment);
						CreateGirderStringerCommand.RegenerateFromParameters(this, snapPanel, snapSegment, EnumCoordinate.U, webUVNode.UPos.Expression, webUVNode.VPos.Expression);
					}


                    scope.Complete();
                }
            }
            catch(Exception ex)
            {
                // The exception is not rethrown: a Geometry data-flow update is started and the
                // message is logged as a modelling warning.
                DataFlowService.Service.BeginUpdate("Geometry");
                LogService.Warning(Constants.LogServiceModellingCategory, ex.Message, ex);
            }
        }

		/// <summary>
		/// Builds the script text that recreates this girder. The arguments are the parent part,
		/// the name, the snap target (the stored segment reference if set, otherwise the snap
		/// panel), the position coordinate, the four dimensions, the T-bar flag, the three
		/// orientation and side values as unquoted enum tokens, and the material.
		/// </summary>
		public override void CreateNewInstanceUndoRedoAction()
		{
			List<object> parameterList =
			[
				ParentCrossSectionPart,
				Name
			];
			if (WebPanel.SnapSegmentReference.HasValue)
			{
				parameterList.Add(WebPanel.SnapSegmentReference.Value);
			}
			else
			{
				parameterList.Add(WebPanel.GeneralPanels[0].UVNodes[0].GetSnapPanel());
			}

			// The position argument follows the snap direction: VPos when snapped in U, UPos
			// otherwise, matching the AtZ and AtY command choice below.
			if (WebPanel.GeneralPanels[0].UVNodes[0].SnapPanelUDefined())
			{
				parameterList.Add(WebPanel.GeneralPanels[0].UVNodes[0].VPos);
			}
			else
			{
				parameterList.Add(WebPanel.GeneralPanels[0].UVNodes[0].UPos);
			}

			parameterList.Add(GirderStringerParameters.WebHeight);
			parameterList.Add(GirderStringerParameters.FlangeBreadth);
			parameterList.Add(GirderStringerParameters.WebThickness);
			parameterList.Add(GirderStringerParameters.FlangeThickness);
			parameterList.Add(GirderStringerParameters.IsTBar);
			// Written without quotes so the script sees an enum member, for example
			// WebOrientations. followed by the value name.
			parameterList.Add(new ScriptStringWithoutQuotationsMarks("WebOrientations." + GirderStringerParameters.WebOrientationValue.ToString()));
			parameterList.Add(new ScriptStringWithoutQuotationsMarks("FlangeOrientations." + GirderStringerParameters.FlangeOrientationValue.ToString()));			
			parameterList.Add(new ScriptStringWithoutQuotationsMarks("PanelSides." + GirderStringerParameters.PanelSideValue.ToString()));
			parameterList.Add(GirderStringerParameters.MaterialID);

			string s;
			if (WebPanel.GeneralPanels[0].UVNodes[0].SnapPanelUDefined())
			{
				s = nameof(CrossSectionScriptCommands.CreateSingleSkinGirderAtZ);
			}
			else
			{
				s = nameof(CrossSectionScriptCommands.CreateSingleSkinGirderAtY);
			}

			// The command assigns the result to the girder's scriptable name, so for "G1" the text
			// starts with "G1 = " followed by the command.
			string scriptCommand = ScriptableName + " = ";
			scriptCommand += GeometryScriptCommandsBase.GetScriptCommand($"{s}", null, parameterList.ToArray());			

			// The action is recorded at the last index of the combined panels.
			GetUndoRedoService().AddUndoRedoAction(new NewMultiGeneralScantlingsPanel3DUndoRedoAction(CrossSectionPart, CrossSectionPart.LongitudinalStructure, this, CrossSectionPart.CombinedPanels.Count - 1, ScriptableName, scriptCommand, null));
		}

		public void UpdateSnapSegmentReference()
		{
			// The snap reference must be refreshed first, because the function types are derived
			// from it.
			WebPanel.UpdateSnapSegmentReference();
			UpdateFunctionTypes();
		}

		/// <summary>
		/// Level 1 comes from the web's snap segment reference or, failing that, from the snap
		/// panel; if neither is available both outputs keep their defaults. Level 2 depends on the
		/// web root node's snap direction, and when both directions are defined the V check runs
		/// last and wins.
		/// </summary>
		public void GetFunctionTypes(out EnumSurfaceFunctionType functionType1, out EnumSurfaceFunctionTypeLevel2 functionType2)
		{
			functionType1 = default;
			functionType2 = default;

			var snap = WebPanel?.SnapSegmentReference.Value;
			if (snap != null) functionType1 = snap.FunctionType.Value;
			else
			{
				var snapPanel = GetSnapPanel();
				if (snapPanel == null)
				{
					return;
				}
				functionType1 = snapPanel.FunctionType;
			}
			if (WebPanel?.GetRootNode()?.SnapPanelUDefined() == true)
			{
				functionType2 = EnumSurfaceFunctionTypeLevel2.TransverseBulkheadPanel3D;
			}
			if (WebPanel?.GetRootNode()?.SnapPanelVDefined() == true)
			{
				functionType2 = EnumSurfaceFunctionTypeLevel2.TransverseBulkheadPanel2D;
			}
		}

		internal void UpdateFunctionTypes()
		{
			GetFunctionTypes(out var functionType1, out var functionType2);
			if (WebPanel != null)
			{
				// Web segments get both levels, while flange segments below get only level 1.
				foreach (var seg in WebPanel.GeneralPanels.SelectMany(gp => gp.UVSegments))
				{
					seg.FunctionType.Value = functionType1;
                    seg.FunctionTypeLevel2.Value = functionType2;
				}
			}
			if (FlangePanel != null)
			{
				foreach (var seg in FlangePanel.GeneralPanels.SelectMany(gp => gp.UVSegments))
				{
					seg.FunctionType.Value = functionType1;
				}
			}
		}

		internal SurfaceConceptBase GetSnapPanel()
		{
			return WebPanel?.GetSnapPanel();
		}

		public override void CreateParametersCopiesTo(MultiGeneralPanel3D panelToCopyTo, TransformationInfo transInfo = null)
		{
			// Each parameter gets its own new GirderStringer set on the target panel, copied with
			// the given transformation.
			foreach (CrossSectionParameterBase param in this.Parameters)
			{
				panelToCopyTo.CreateParameterSet<GirderStringer>().CopyFrom(param, transInfo, null);
            }
		}

		public override string GetDeleteSegmentText()
		{
			return "Delete single-skin girder";
		}

		public override string GetDeleteSegmentsText()
		{
			return "Delete single-skin girders";
		}

		#endregion
	}
}
