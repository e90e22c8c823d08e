/*
 * Provides a girder/stringer web panel whose surfaces can be rebuilt from another panel through a
 * transformation. The rebuild happens only while UseReferenceSurface is set. With the flag on,
 * GetSources names the referenced panel as the sole source, so dependency ordering puts it first.
 * CreateSurface_TransformedPanel clears this panel's surfaces and recreates the node surface and
 * all split surfaces from the reference, applying its transformation info. Reference links are
 * re-established after deserialization.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
  public sealed class GirderStringerWebPanelTransformed : GirderStringerWebPanel, IGeneralPanel3DTransformed, IRelationalObject
  {
    private RelationalProperty<BoolParameter> useReferenceSurface;

    private RelationalProperty<GeneralPanel3DTransformation> referencePanel;

    /// <summary>
    /// Created lazily as a relational property bound to this web panel, with a new single-panel
    /// transformation as its default.
    /// </summary>
    public GeneralPanel3DTransformation ReferencePanel =>
      (this.referencePanel ?? (this.referencePanel = new RelationalProperty<GeneralPanel3DTransformation>((GALDALOR.Commons.ModelCore.IRelationalObject) this, nameof (ReferencePanel), (Func<GeneralPanel3DTransformation>) (() => new GeneralPanel3DTransformation())))).Value;

    /// <summary>
    /// Created on first use through the workspace parameter factory.
    /// </summary>
    public BoolParameter UseReferenceSurface => (this.useReferenceSurface ?? (this.useReferenceSurface = new RelationalProperty<BoolParameter>((GALDALOR.Commons.ModelCore.IRelationalObject) this, nameof (UseReferenceSurface), (Func<BoolParameter>) WorkspaceObject.CreateParameter<BoolParameter>))).Value;

    public string UseReferenceSurfaceExpression
    {
      get => this.UseReferenceSurface.Expression;
      set => this.UseReferenceSurface.Expression = value;
    }

    public GeneralPanel3DTransformation ReferencePanelExpression
    {
      get => this.ReferencePanel;
      // Passes the value as input to the current reference rather than replacing it.
      set => this.ReferencePanel.SetInput(value);
    }

    public GirderStringerWebPanelTransformed()
    {
    }

    public GirderStringerWebPanelTransformed(CompositeConcept parent, string name)
      : base(parent, name)
    {
    }

    /// <summary>
    /// Not written to XML; it gets the symmetry value and sets it via SetSymmetry.
    /// </summary>
    [XmlIgnore]
    public override EnumSymmetry SymmetryGUIExpression
    {
      get => this.Symmetry.Value;
      set => this.SetSymmetry(value);
    }

    public override IEnumerable<ISortableObject> GetSources()
    {
      // The referenced panel replaces the base sources only when the flag is true and the
      // reference exists.
      return this.UseReferenceSurface.Value && this.ReferencePanel != null ? (IEnumerable<ISortableObject>) new List<ISortableObject>()
      {
        (ISortableObject) this.ReferencePanel.Panel.Value
      } : base.GetSources();
    }

    public override void UpdateDataFlowRelations()
    {
      // The flag is added as a data-flow reference before the base references are added.
      this.AddReference((IDataFlowSource) this.UseReferenceSurface);
      base.UpdateDataFlowRelations();
    }

    protected override void CreateSurface_TransformedPanel()
    {
      // Old surfaces are discarded so the rebuilt set mirrors only the current reference.
      this.Surface.Clear();
      this.SplitSurfaces.Clear();
      this.Surface.Name = this.ScriptableName;
      this.Surface.DisplayName = this.Name;
      // Takes the reference panel's main surface as a connection node surface and copies it under
      // the transformation.
      this.NodeSurface.CopyFrom((object) this.ReferencePanel.Panel.Value.Surface as ConnectionNodeSurface, this.ReferencePanel.BuildTransformationInfo());
      for (int index = 0; index < this.ReferencePanel.Panel.Value.SplitSurfaces.Count; ++index)
      {
        Surface splitSurface = this.ReferencePanel.Panel.Value.SplitSurfaces[index];
        Surface surface = new Surface();
        // Each split surface is copied into a new Surface with the same transformation info.
        surface.CopyFrom((Surface) (splitSurface as ConnectionNodeSurface), this.ReferencePanel.BuildTransformationInfo());
        this.SplitSurfaces.Add(surface);
        // Labels read like "W1 Split0 (" plus the function type plus ")" for a panel named W1 at
        // index 0.
        surface.DisplayName = this.Name + " Split" + (object) index + " (" + (object) surface.FunctionType + ")";
      }
      this.SetGeneralPanelCurves();
    }

    protected override void OnDeserializedTypeSpecific_GeneralPanel()
    {
      // Rebinds the reference to its target panel and then restores its data-flow links, in that
      // order.
      this.ReferencePanel.ResolveReference();
      this.ReferencePanel.UpdateDataFlowRelations();
    }

    /// <summary>
    /// Reports this web panel as transformed only while the reference-surface flag is on.
    /// </summary>
    public override bool IsTransformed() => this.UseReferenceSurface.Value;
  }
}
