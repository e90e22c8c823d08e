/*
 * A transformed form of a vertically corrugated transverse bulkhead that adds a boolean
 * reference-surface parameter and a reference panel transformation, both created lazily through
 * relational properties. TransformPanel copies a panel through the base class and, when the source
 * is one of the stool or corrugation panels of its parent bulkhead, stores the copy in the
 * matching property here. CreateSlavePanel goes through that path and then marks the copy as using
 * a reference surface. UpdateRelations resolves the reference panel after the base relations are
 * updated.
 */
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;


namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
	public class VerticallyCorrugatedTransverseBulkhead3DTransformed : VerticallyCorrugatedTransverseBulkhead3D, IMultiGeneralPanel3DTransformed
	{

		RelationalProperty<BoolParameter> useReferenceSurface;
		public BoolParameter UseReferenceSurface
		{
			get
			{
				// Built on first read with the class's parameter factory; later reads reuse the
				// same relational property.
				if (useReferenceSurface == null)
					useReferenceSurface = new RelationalProperty<BoolParameter>(this, "UseReferenceSurface", CreateParameter<BoolParameter>);
				return useReferenceSurface.Value;
			}
		}
	
		/// <summary>
		/// Enter a reference to an expression in the view or model browser that defines if the panel acts as a reference surface
		/// </summary>
		public string UseReferenceSurfaceExpression
		{
			get	{ return UseReferenceSurface.Expression;}
			set	{ UseReferenceSurface.Expression = value;}
		}

		RelationalProperty<GeneralMultiPanel3DTransformation> referencePanel;
		public GeneralMultiPanel3DTransformation ReferencePanel
		{
			get
			{
				// Defaults to a new, empty transformation when first read.
				if (referencePanel == null)
					referencePanel = new RelationalProperty<GeneralMultiPanel3DTransformation>(this, "ReferencePanel",
						() => { return new GeneralMultiPanel3DTransformation(); });

				return referencePanel.Value;
			}
		}

		/// <summary>
		/// Enter a reference to an expression in the view or model browser that defines the reference panel
		/// </summary>
		public GeneralMultiPanel3DTransformation ReferencePanelExpression
		{
			// Reading gives the same object as ReferencePanel, and setting passes the value to
			// SetInput instead of replacing that object.
			get => ReferencePanel;
			set => ReferencePanel.SetInput(value);
		}

		/// <summary>
		/// Kept out of XML serialization; reads come from Symmetry and writes go through
		/// SetSymmetry.
		/// </summary>
		[XmlIgnore]
		public override EnumSymmetry SymmetryGUIExpression
		{
			get { return Symmetry.Value; }
			set { this.SetSymmetry(value); }
		}

		public VerticallyCorrugatedTransverseBulkhead3DTransformed(){}
		public VerticallyCorrugatedTransverseBulkhead3DTransformed(CompositeConcept parent, string name) : base(parent, name) { }
		/// <summary>
		/// The override has an empty body and does not call the base, so no undo/redo action is
		/// recorded here on creation.
		/// </summary>
		public override void CreateNewInstanceUndoRedoAction() { }

		#region Methods

		internal GeneralPanel3DBase CreateSlavePanel(GeneralPanel3DBase panel, TransformationInfo transInfo, ICopyMappings mapping)
		{
			var slavePanel = TransformPanel(panel, ScriptableName + "Copy", Name + "Copy", transInfo, mapping);
			using (new InitializationScope())
			{
				// Only copies that implement IGeneralPanel3DTransformed get the flag; other copies
				// are returned unchanged.
				if (slavePanel is IGeneralPanel3DTransformed transformedPanel)
					transformedPanel.UseReferenceSurface.Value = true;
				return slavePanel;
			}
		}

		#endregion

		protected override GeneralPanel3DBase TransformPanel(GeneralPanel3DBase panel,
			string newScriptableName, string newName, TransformationInfo transInfo, ICopyMappings mapping)
		{
			// The base receives the source panel's own names, not the newScriptableName and
			// newName passed in.
			var result = base.TransformPanel(panel, panel.ScriptableName, panel.Name, transInfo, mapping);
			// If the parent is null or not a corrugated bulkhead, every check below yields null,
			// which never equals the non-null panel, so no slot is set.
			var verticallyCorrugatedTransverseBulkhead3D = panel.GetParent() as VerticallyCorrugatedTransverseBulkhead3D;

			// Each check compares with ==, so the copy goes into every slot whose source is this
			// panel; when the copy is not a GeneralLimitPanel3D, the slot is set to null.
			if (verticallyCorrugatedTransverseBulkhead3D?.StoolInnerBottomPanelLeft.Value == panel)
				StoolInnerBottomPanelLeft = result as GeneralLimitPanel3D;

			if (verticallyCorrugatedTransverseBulkhead3D?.StoolInnerBottomPanelTop.Value == panel)
				StoolInnerBottomPanelTop = result as GeneralLimitPanel3D;

			if (verticallyCorrugatedTransverseBulkhead3D?.StoolInnerBottomPanelRight.Value == panel)
				StoolInnerBottomPanelRight = result as GeneralLimitPanel3D;

			if (verticallyCorrugatedTransverseBulkhead3D?.StoolTopPanelLeft.Value == panel)
				StoolTopPanelLeft = result as GeneralLimitPanel3D;

			if (verticallyCorrugatedTransverseBulkhead3D?.StoolTopPanelBottom.Value == panel)
				StoolTopPanelBottom = result as GeneralLimitPanel3D;

			if (verticallyCorrugatedTransverseBulkhead3D?.StoolTopPanelRight.Value == panel)
				StoolTopPanelRight = result as GeneralLimitPanel3D;

			if (verticallyCorrugatedTransverseBulkhead3D?.CorrugationPanel.Value == panel)
				CorrugationPanel = result as GeneralLimitPanel3D;

			return result;
		}


		public override void UpdateRelations()
		{
			base.UpdateRelations();

			// The reference is resolved before its data-flow relations are refreshed, and both run
			// after the base class has updated its own relations.
			ReferencePanel.ResolveReference();
			ReferencePanel.UpdateDataFlowRelations();
		}
	}
}
