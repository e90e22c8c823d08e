using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.ModelCore;
using System;

namespace GALDALOR.Commons.SurfaceConcepts
{
	/// <summary>
	/// XmlInclude lets the serializer write and read the transformed subclass wherever this
	/// abstract type is declared.
	/// </summary>
	[XmlInclude(typeof(MultiGeneralPanel3DTransformed))]
	public abstract class MultiGeneralPanel3D : Plugin.Service.Model.CompositeConcept, ICrossSectionPanel
	{
		public abstract void CreateNewInstanceUndoRedoAction();

		private string name;
		private ModelCore.RelationalList<CrossSectionParameterBase> parameters;
		private ModelCore.RelationalList<GeneralPanel3DBase> panels;
		private ModelCore.RelationalProperty<Plugin.Service.Model.EnumParameter<Plugin.Model.EnumSymmetry>> symmetry;

		public ModelCore.RelationalList<CrossSectionParameterBase> Parameters
		{
			// Lists are created on first access, so Parameters and Panels are never null, even for
			// instances built by the serializer.
			get { return parameters ?? (parameters = new ModelCore.RelationalList<CrossSectionParameterBase>(this, "Parameters", true)); }
		}

		/// <summary>
		/// List of the general panels belonging to this panel
		/// </summary>
		public ModelCore.RelationalList<GeneralPanel3DBase> Panels
		{
			get { return panels ?? (panels = new ModelCore.RelationalList<GeneralPanel3DBase>(this, "Panels", true)); }
		}

		public Plugin.Service.Model.EnumParameter<Plugin.Model.EnumSymmetry> Symmetry
		{
			// The symmetry parameter is created lazily on first read, which lets the constructors
			// assign Symmetry.Value before anything else touches it.
			get { return (symmetry ?? (symmetry = new ModelCore.RelationalProperty<Plugin.Service.Model.EnumParameter<Plugin.Model.EnumSymmetry>>(this, "symmetry", CreateParameter<Plugin.Service.Model.EnumParameter<Plugin.Model.EnumSymmetry>>))).Value; }
		}

		/// <summary>
		/// Plain enum mirror of Symmetry, so the parameter wrapper does not have to be serialized
		/// directly.
		/// </summary>
		public Plugin.Model.EnumSymmetry SymmetrySerializationValue
		{
			get { return Symmetry.Value; }
			set { Symmetry.Value = value; }
		}

		/// <summary>
		/// Each call builds a new filtered list, so adding to or removing from the result does not
		/// change Panels.
		/// </summary>
		[XmlIgnore]
		public List<GeneralLimitPanel3D> GeneralLimitPanels
		{
			get { return Panels.OfType<GeneralLimitPanel3D>().ToList(); }
		}

		[XmlIgnore]
		public List<GeneralPanel3D> GeneralPanels
		{
			get { return Panels.OfType<GeneralPanel3D>().ToList(); }
		}

		[XmlIgnore]
		public bool HasParameterDefinition
		{
			get { return Parameters.Count > 0; }
		}

		[XmlIgnore]
		public GeometryPartConceptModel ParentPart
		{
			get { return this.GetAncestor<GeometryPartConceptModel>(); }
		}

		[XmlIgnore]
		public bool CanDeleteSubPanelsOrSegments { get; protected set; } = true;

		/// <summary>
		/// Parameterless constructor for serialization; a loaded file can overwrite the default X
		/// symmetry through SymmetrySerializationValue.
		/// </summary>
		protected MultiGeneralPanel3D()
		{
			// Set symmetry to X

			Symmetry.Value = Plugin.Model.EnumSymmetry.PandS;
		}

		protected MultiGeneralPanel3D(Plugin.Service.Model.CompositeConcept parent, string name)
			: base(parent, name)
		{
			Symmetry.Value = Plugin.Model.EnumSymmetry.PandS;
		}

		/// <summary>
		/// This property is used from the GUI to change the symmetry expression, and when this happens a set of
		/// updates of the subpanels is happening.
		/// </summary>
		[XmlIgnore]
		public virtual Plugin.Model.EnumSymmetry SymmetryGUIExpression
		{
			get { return Symmetry.Value; }
			set
			{
				// The own value is set outside the undo scope, so only the changes to the
				// sub-panels are recorded in the transaction.
				Symmetry.Value = value;

				// Data flow stays suspended while every sub-panel changes, so dependants recompute
				// once rather than once per child.
				using (new Plugin.Service.Model.SuspendDataFlowServiceScope())
				using (var undoTransactionScope = this.BeginUndoScope())
				{
					foreach (var child in Panels)
					{
						child.Symmetry.Value = value;

						// ParentPart can be null when this panel is not under a geometry part;
						// then only the child symmetry changes.
						var transChild = ParentPart?.FindTransformedSurface(child) as Interfaces.IGeneralPanel3DTransformed;

						// XYZ turns off the reference surface on the transformed copy and X turns
						// it on; any other value leaves it as it is.
						if (transChild != null && value == Plugin.Model.EnumSymmetry.P)
						{
							transChild.UseReferenceSurface.Value = false;
						}

						if (transChild != null && value == Plugin.Model.EnumSymmetry.PandS)
						{
							transChild.UseReferenceSurface.Value = true;
						}
					}

					// Without Complete, disposing the scope does not commit the recorded child
					// changes as one transaction.
					undoTransactionScope.Complete();
				}
			}
		}

		/// <summary>
		/// Method that determines how to add children of this concept.
		/// </summary>
		protected override void AddChild(Plugin.Service.Model.Concept concept)
		{
			// A concept that is neither a panel nor a parameter set is dropped silently.
			var panel = concept as GeneralPanel3DBase;
			if (panel != null)
				Panels.Add(panel);

			var parameters = concept as CrossSectionParameterBase;
			if (parameters != null)
				Parameters.Add(parameters);
		}

		/// <summary>
		/// Add a GeneralPanel3D to this panel, normally this is a new panel.
		/// </summary>
		/// <param name="suggestedScriptableName">Suggested scriptable name for the panel, this should be
		/// unique for each new panel.
		/// </param>
		protected GeneralPanel3D CreateGeneralPanel(string suggestedScriptableName)
		{
			// The child scriptable name is prefixed with the owner's, for example owner "Hull" and
			// suggestion "P1" give "Hull_P1".
			var panel = CreateChild<GeneralPanel3D>(ScriptableName + "_" + suggestedScriptableName, "Geometry");

			// Panels.Count - 1 is taken as the new panel's index, which assumes CreateChild has
			// already appended it through AddChild.
			GetUndoRedoService()?.AddUndoRedoAction(new ModelCore.NewInstanceUndoRedoAction(this, Panels, panel, Panels.Count - 1, suggestedScriptableName, string.Empty));

			return panel;
		}

		/// <summary>
		/// Add a GeneralLimitPanel3D to the cross section panel.
		/// </summary>
		/// <param name="suggestedScriptableName">Suggested scriptable name for the panel, this should be unique for each new panel.</param>
		protected GeneralLimitPanel3D CreateGeneralLimitPanel(string suggestedScriptableName)
		{
			var panel = CreateChild<GeneralLimitPanel3D>(ScriptableName + "_" + suggestedScriptableName, "Geometry");

			GetUndoRedoService()?.AddUndoRedoAction(new ModelCore.NewInstanceUndoRedoAction(this, Panels, panel, Panels.Count - 1, suggestedScriptableName, string.Empty));

			return panel;
		}


		/// <summary>
		/// Remove the supplied panel from the collection of panels in this geometry definition
		/// </summary>
		/// <param name="panel">the panel to delete</param>
		/// <returns>true (false) if the remove succeeded (failed)</returns>
		public virtual bool DeleteSubPanel(GeneralPanel3DBase panel)
		{
			// note: remove is not recordable, since we do not know if the panel object will still be there when we perform undo
			return Panels.Remove(panel);
		}

		/// <summary>
		/// Gets a new BoundingBox for the multi panel function
		/// </summary>
		/// <param name="type">The function type (geometry or definition)</param>
		/// <returns>A BoundingBox</returns>
		public Commons.SurfaceGeometry.BoundingBox GetBoundingBox(Commons.SurfaceGeometry.EnumSurfaceFunctionType type = Commons.SurfaceGeometry.EnumSurfaceFunctionType.UNDEFINED)
		{
			// Reset puts the box into its empty state before it grows; with no sub-panels the
			// reset box is returned.
			Commons.SurfaceGeometry.BoundingBox innerBoundingBox = new Commons.SurfaceGeometry.BoundingBox();
			innerBoundingBox.Reset();
			foreach (var subPanel in Panels)
			{
				innerBoundingBox.Update(subPanel.GetBoundingBox(type));
			}
			return innerBoundingBox;
		}

		/// <summary>
		/// Check if any of my panels are in centre line, partly or completely on starboard side
		/// </summary>
		public bool IsInCentreLineOrPartlyOrCompletelyOnStarboardSide(double? tolerance = null)
		{
			return this.Panels.Any(p => p.IsInCentreLineOrPartlyOrCompletelyOnStarboardSide(tolerance));
		}

		/// <summary>
		/// Build graphic mesh
		/// </summary>
		/// <param name="meshGenerator">The mesh generator.</param>
		/// <param name="options">The options used when creating geometry</param>
		public virtual void BuildGeometry(Commons.SurfaceGeometry.Interfaces.IGraphicsMeshGenerator meshGenerator,
										  Commons.SurfaceGeometry.Model.BuildGeometryOptions options = null)
		{
			foreach (var child in Panels)
				child.BuildGeometry(meshGenerator, options);
		}

		/// <summary>
		/// Create a new concept of parameters given type.
		/// </summary>
		public T CreateParameterSet<T>() where T : CrossSectionParameterBase
		{
			// The name given here is a scriptable name; the display Name is set separately just
			// below.
			T parameters = CreateChild<T>(ScriptableName + "_Parameters", "Geometry");

			// Try to set a default name with a number at the end
			if (Parameters.Count == 0)
				parameters.Name = "Parameters";
			else
			{
				// When a second set is added, the first is renamed "Parameters0" and the new one
				// gets the count. With one existing set the new one is "Parameters1", which
				// assumes the new child is not yet counted in Parameters.
				Parameters[0].Name = "Parameters0";
				parameters.Name = "Parameters" + Parameters.Count;
			}
			return parameters;
		}

		public CrossSectionParameterBase CreateParameterSet()
		{
			// This overload adds the current count to the scriptable name, for example
			// "Hull_ParameterSet2" when two sets exist.
			var parameters = CreateChild<CrossSectionParameterBase>(ScriptableName + "_ParameterSet" + Parameters.Count, "Geometry");
			if (Parameters.Count == 0)
				parameters.Name = "Parameters";
			else
			{
				Parameters[0].Name = "Parameters0";
				parameters.Name = "Parameters" + Parameters.Count;
			}
			return parameters;
		}

		/// <summary>
		/// Called from the transformation service when the panel has been mirrored, and before we create mirrored copies of the non-centre line panels.
		/// Regenerate the centre line panel parameters, so they match the first mirrored parameter set.
		/// </summary>
		public virtual void CreateParametersCopiesTo(MultiGeneralPanel3D panelToCopyTo, Commons.SurfaceGeometry.TransformationInfo transInfo = null)
		{
		}

		/// <summary>
		/// Parameter sets are resolved before the panels, so panels that read parameters see them
		/// already resolved.
		/// </summary>
		public virtual void UpdateRelations()
		{
			foreach (var param in Parameters)
			{
				param.UpdateRelations();
			}
			foreach (var child in Panels)
			{
				child.UpdateRelations();
			}
		}

		protected override void OnDeserialized()
		{
			// Relations are rebuilt after loading because relational references are not restored
			// by the serializer.
			UpdateRelations();	
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();

			// Reentrant issue - need to remove event on panels before model, otherwise it will fail in the distance after detach
			foreach (var child in Panels)
			{
				// The panels' graphic models are cleared after the base detach, so panels keep no
				// link to the detached model.
				child.GraphicModel = null;
			}
		}

		/// <summary>
		/// To be able to map flow values in grid and editor
		/// </summary>
		public override void UpdateDataFlowRelations()
		{
			(this.GetParent() as Commons.DataFlow.IDataFlowTarget)?.AddReference(this);
		}
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				// Avoid set name recursive
				if (name == value)
				{
					return;
				}
				// Do not modify child panels upon reading or loading
				if (!string.IsNullOrWhiteSpace(name))
				{
					foreach (GeneralPanel3DBase panel in Panels)
					{
						// Replace changes every occurrence of the old name. Renaming "Deck" to
						// "Hull" turns "Deck Deck1" into "Hull Hull1".
						panel.Name = panel.Name.Replace(name, value);
					}
				}

				name = value;
			}
		}


		public void UpdateCompartmentTopologyNames()
		{
			foreach (GeneralPanel3DBase panel in Panels)
			{
				panel.UpdateCompartmentTopologyNames();
			}
		}

		public override void PerformAction(Commons.DataFlow.IDataFlowSource[] sourceArray)
		{
		}

		/// <summary>
		/// Create a general panel for the transformed cross section panel.
		/// </summary>
		protected virtual GeneralPanel3DTransformed CreateGeneralPanelTransformed(GeneralPanel3D origPanel, string newScriptableName, string newName, Commons.SurfaceGeometry.TransformationInfo transInfo, ICopyMappings mapping)
		{
			// Avoid bizarre created name "GeneralPanelTransformed_GeneralPanelTransformed_GeneralPanelTransformed_GeneralPanelTransformed1" in code for mirroring
			GeneralPanel3DTransformed panel = CreateChild<GeneralPanel3DTransformed>(origPanel.ScriptableName + "S", "Geometry", forceSuggestedName: false);
			// The requested newName is not used; the display name is always the original name plus
			// " Starboard".
			panel.Name = origPanel.Name + " Starboard";
			panel.CopyFrom(origPanel, transInfo, mapping);

			return panel;
		}

		/// <summary>
		/// Create a general limit panel for the transformed cross section panel.
		/// </summary>
		protected virtual GeneralLimitPanel3DTransformed CreateGeneralLimitPanelTransformed(GeneralLimitPanel3D origPanel, string newScriptableName, string newName, Commons.SurfaceGeometry.TransformationInfo transInfo, ICopyMappings mapping)
		{
			// Avoid bizarre created name "GeneralPanelTransformed_GeneralPanelTransformed_GeneralPanelTransformed_GeneralPanelTransformed1" in code for mirroring
			GeneralLimitPanel3DTransformed panel = CreateChild<GeneralLimitPanel3DTransformed>(origPanel.ScriptableName + "S", "Geometry", forceSuggestedName: false);
			panel.Name = origPanel.Name + " Starboard";
			panel.CopyFrom(origPanel, transInfo, mapping);

			return panel;
		}

		/// <summary>
		/// Transform one general panel to the cross section panel.
		/// </summary>
		protected virtual GeneralPanel3DBase TransformPanel(GeneralPanel3DBase panel, string newScriptableName, string newName, Commons.SurfaceGeometry.TransformationInfo transInfo, ICopyMappings mapping)
		{
			// Panel creation runs inside an initialization scope, and the mapping links each
			// original to its copy for later reference fixing.
			using (new Plugin.Service.Model.InitializationScope())
			{
				if (panel is GeneralPanel3D)
				{
					var senPanel = CreateGeneralPanelTransformed(panel as GeneralPanel3D, newScriptableName, newName, transInfo, mapping);
					mapping?.AddNewMapping(panel, senPanel);
					return senPanel;
				}
				if (panel is GeneralLimitPanel3D)
				{
					var senPanel = CreateGeneralLimitPanelTransformed(panel as GeneralLimitPanel3D, newScriptableName, newName, transInfo, mapping);
					mapping?.AddNewMapping(panel, senPanel);
					return senPanel;
				}
			}
			// Any panel type other than the two handled here returns null and gets no mapping.
			return null;
		}

		/// <summary>
		/// Transform all original general panels to the cross section panel.
		/// </summary>
		public void TransformPanels(MultiGeneralPanel3D originalMultiPanel, Commons.SurfaceGeometry.TransformationInfo transInfo, ICopyMappings mapping)
		{
			foreach (var panel in originalMultiPanel.Panels)
			{
				TransformPanel(panel, panel.ScriptableName, panel.Name, transInfo, mapping);
			}
		}

		/// <summary>
		/// Mirror a general panel into cross section panel.
		/// </summary>
		public GeneralPanel3DBase MirrorPanel(GeneralPanel3DBase panel, ICopyMappings mapping)
		{
			// Mirroring is always about the centre line, whatever symmetry this panel currently
			// has.
			GeneralPanel3DBase senPanel = TransformPanel(panel, panel.ScriptableName + "S", panel.Name + " Starboard", Commons.SurfaceGeometry.TransformationInfo.CreateMirrorAboutCentreLineInfo(), mapping);

			using (new Plugin.Service.Model.InitializationScope())
			{
				// After mirroring, the original gets XYZ and the copy gets Y, which shows that
				// each side is now an explicit panel.
				panel.Symmetry.Value = Plugin.Model.EnumSymmetry.P;
				senPanel.Symmetry.Value = Plugin.Model.EnumSymmetry.S;
			}

			return senPanel;
		}

		/// <summary>
		/// Called after the initial mirroring is done, as well as after a symmetry change.
		/// In the initial mirroring case we have all the time a transformed panel i.e. mapping != null.
		/// In the symmetry change case we normally have a transformed panel as well, but it may missing, so then mapping == null
		/// </summary>
		public virtual void UpdateAfterMirroringIfInCentreLine(ICopyMappings mapping)
		{
		}

		/// <summary>
		/// Called after (not immediately, as it may be overwritten) the non-centre line panel has been deleted in centre line case, that is, after symmetry change or in context of deleting component or subcomponent
		/// </summary>
		public virtual void UpdateAfterUnMirroringIfInCentreLine()
		{
		}

		/// <summary>
		/// checks whether all the panel limit expressions and operator inputs are unchanged
		/// </summary>
		protected bool AreLimitsUnchanged()
		{
			foreach (var panel in Panels)
			{
				foreach (var generalPanel in panel.GeneralPanels)
				{
					foreach (var uvNode in generalPanel.UVNodes)
					{
						var transPanel = uvNode.FindConnectedTransformedPanel();
						// A single connected transformed panel that does not use its reference
						// surface is enough to count the limits as changed.
						if (transPanel != null && !transPanel.UseReferenceSurface.Value)
						{
							return false;
						}
					}
				}
			}
			return true;
		}

		public virtual string GetDeleteSegmentText()
		{
			return "Delete segment";
		}

		public virtual string GetDeleteSegmentsText()
		{
			return "Delete segments";
		}

		public bool IsValid()
		{
			// Only invalid if ALL panels are invalid and CanDeleteSubPanelsOrSegments == true, meaning sidecaps won't be attached, and distorting is impossible
			if (CanDeleteSubPanelsOrSegments && Panels.All(p => p.IsValid() == false))
				return false;

			// Valid if ALL panels are valid
			return Panels.All(p => p.IsValid());
		}

		/// <summary>
		/// Explicit interface property that reads and writes the base scriptable name.
		/// </summary>
		string ICrossSectionPanel.ScriptableName
		{
			get { return base.ScriptableName; }
			set { base.ScriptableName = value; }
		}
	}
}
