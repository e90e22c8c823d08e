/*
 * Holds a girder/stringer assembly whose panels can be made as transformed copies of other panels,
 * and which can follow a multi-panel reference transformation. TransformPanel, an override of the
 * base class, passes each source panel to a helper that creates a web or flange transformed child
 * and copies the source into it. When a mapping is given, TransformPanel also records the
 * source-to-copy pair. The reference panel and the use-reference flag are relational properties
 * created on first access. BuildGeometry leaves geometry to the individual panels unless the
 * reference is in use, valid and has unchanged limits.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
  public sealed class GirderStringer3DTransformed : GirderStringer3D, IMultiGeneralPanel3DTransformed
  {
    /// <summary>
    /// Backing field for UseReferenceSurface; it stays null until the property is first read.
    /// </summary>
    private RelationalProperty<BoolParameter> useReferenceSurface;

    private RelationalProperty<GeneralMultiPanel3DTransformation> referencePanel;

    /// <summary>
    /// On first access, binds a relational property to this object under the property's name, with
    /// a factory that yields a fresh multi-panel transformation.
    /// </summary>
    public GeneralMultiPanel3DTransformation ReferencePanel =>
      (this.referencePanel ?? (this.referencePanel = new RelationalProperty<GeneralMultiPanel3DTransformation>((GALDALOR.Commons.ModelCore.IRelationalObject) this, nameof (ReferencePanel), (Func<GeneralMultiPanel3DTransformation>) (() => new GeneralMultiPanel3DTransformation())))).Value;

    /// <summary>
    /// Lazily created like ReferencePanel, but its default comes from the workspace parameter
    /// factory.
    /// </summary>
    public BoolParameter UseReferenceSurface => (this.useReferenceSurface ?? (this.useReferenceSurface = new RelationalProperty<BoolParameter>((GALDALOR.Commons.ModelCore.IRelationalObject) this, nameof (UseReferenceSurface), (Func<BoolParameter>) WorkspaceObject.CreateParameter<BoolParameter>))).Value;

    /// <summary>
    /// Exposes the flag as its textual expression, so setting it changes the expression rather than
    /// the parameter object.
    /// </summary>
    public string UseReferenceSurfaceExpression
    {
      get => this.UseReferenceSurface.Expression;
      set => this.UseReferenceSurface.Expression = value;
    }

    public GeneralMultiPanel3DTransformation ReferencePanelExpression
    {
      get => this.ReferencePanel;
      // Feeds the given transformation into the existing reference as input instead of replacing
      // the property's object.
      set => this.ReferencePanel.SetInput(value);
    }

    public GirderStringer3DTransformed()
    {
    }

    public GirderStringer3DTransformed(CompositeConcept parent, string name)
      : base(parent, name)
    {
    }

    /// <summary>
    /// Kept out of XML serialization; it reads the symmetry value and writes it through
    /// SetSymmetry.
    /// </summary>
    [XmlIgnore]
    public override EnumSymmetry SymmetryGUIExpression
    {
      get => this.Symmetry.Value;
      set => this.SetSymmetry(value);
    }

    /// <summary>
    /// Empty override, so no undo/redo action is created for a new instance of this assembly.
    /// </summary>
    public override void CreateNewInstanceUndoRedoAction()
    {
    }

    public override void BuildGeometry(
      GALDALOR.Commons.SurfaceGeometry.Interfaces.IGraphicsMeshGenerator meshGenerator,
      GALDALOR.Commons.SurfaceGeometry.Model.BuildGeometryOptions options = null)
    {
      // Nothing is built here only when the reference surface is used, the reference panel is
      // valid and the limits are unchanged. In every other case each panel builds its own
      // geometry.
      if (!this.UseReferenceSurface.Value || !this.IsReferencePanelValid() || !this.AreLimitsUnchanged())
      {
        if (this.UseReferenceSurface.Value && this.IsReferencePanelValid() && !this.AreLimitsUnchanged())
        {
          foreach (GeneralPanel3DBase panel in (Collection<GeneralPanel3DBase>) this.Panels)
            panel.BuildGeometry(meshGenerator, options);
        }
        else
        {
          foreach (GeneralPanel3DBase panel in (Collection<GeneralPanel3DBase>) this.Panels)
            panel.BuildGeometry(meshGenerator, options);
        }
      }
    }

    private IGeneralPanel3DTransformed CreateGeneralPanelTransformedOnSingleSkinGirder(
      GeneralPanel3D origPanel,
      string newScriptableName,
      string newName,
      GALDALOR.Commons.SurfaceGeometry.TransformationInfo transInfo,
      ICopyMappings mapping = null)
    {
      IGeneralPanel3DTransformed child;
      // Web panels become web transformed children, and any other GeneralPanel3D becomes a flange
      // transformed child.
      if (origPanel is GirderStringerWebPanel)
        child = (IGeneralPanel3DTransformed) this.CreateChild<GirderStringerWebPanelTransformed>(newScriptableName, "Geometry", true);
      else
        child = (IGeneralPanel3DTransformed) this.CreateChild<GirderStringerFlangePanelTransformed>(newScriptableName, "Geometry", true);
      // The display name is set before CopyFrom, which copies the source panel's data under the
      // given transformation and mapping.
      child.Name = newName;
      child.CopyFrom((GeneralPanel3DBase) origPanel, transInfo, mapping);
      return child;
    }

    protected override GeneralPanel3DBase TransformPanel(
      GeneralPanel3DBase panel,
      string newScriptableName,
      string newName,
      GALDALOR.Commons.SurfaceGeometry.TransformationInfo transInfo,
      ICopyMappings mapping)
    {
      // Creation and copying run inside an initialization scope opened with both flags false.
      using (new InitializationScope(false, false))
      {
        // Only GeneralPanel3D instances are transformed; any other panel type falls through and
        // yields null.
        if (panel is GeneralPanel3D origPanel)
        {
          IGeneralPanel3DTransformed transformedOnSingleSkinGirder = this.CreateGeneralPanelTransformedOnSingleSkinGirder(origPanel, newScriptableName, newName, transInfo, mapping);
          if (mapping != null)
            mapping.AddNewMapping<GeneralPanel3DBase>((GeneralPanel3DBase) origPanel, transformedOnSingleSkinGirder as GeneralPanel3DBase);
          return transformedOnSingleSkinGirder as GeneralPanel3DBase;
        }
      }
      return (GeneralPanel3DBase) null;
    }

    public override void UpdateRelations()
    {
      // Base relations are updated first. The reference is then resolved before its data-flow
      // relations are rebuilt.
      base.UpdateRelations();
      this.ReferencePanel.ResolveReference();
      this.ReferencePanel.UpdateDataFlowRelations();
    }
  }
}
