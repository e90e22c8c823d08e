/*
 * Provides a flange panel whose surfaces can be rebuilt as a transformed copy of another panel's
 * surfaces. The copy is made only while UseReferenceSurface is true. While that flag is on,
 * GetSources reports the referenced panel as this panel's only source.
 * CreateSurface_TransformedPanel rebuilds the node surface and each split surface from the
 * reference by applying its transformation info. After deserialization the reference is resolved
 * again and its data-flow links are restored. The flag itself is added as a data-flow reference
 * ahead of the base references.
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
  public sealed class GirderStringerFlangePanelTransformed : 
    GirderStringerFlangePanel,
    IGeneralPanel3DTransformed,
    IRelationalObject
  {
    private RelationalProperty<BoolParameter> useReferenceSurface;

    private RelationalProperty<GeneralPanel3DTransformation> referencePanel;

    /// <summary>
    /// Created on first access as a relational property on this panel, with a fresh single-panel
    /// transformation as its default.
    /// </summary>
    public GeneralPanel3DTransformation ReferencePanel =>
      (this.referencePanel ?? (this.referencePanel = new RelationalProperty<GeneralPanel3DTransformation>((GALDALOR.Commons.ModelCore.IRelationalObject) this, nameof (ReferencePanel), (Func<GeneralPanel3DTransformation>) (() => new GeneralPanel3DTransformation())))).Value;

    public BoolParameter UseReferenceSurface => (this.useReferenceSurface ?? (this.useReferenceSurface = new RelationalProperty<BoolParameter>((GALDALOR.Commons.ModelCore.IRelationalObject) this, nameof (UseReferenceSurface), (Func<BoolParameter>) WorkspaceObject.CreateParameter<BoolParameter>))).Value;

    public string UseReferenceSurfaceExpression
    {
      get => this.UseReferenceSurface.Expression;
      set => this.UseReferenceSurface.Expression = value;
    }

    public GeneralPanel3DTransformation ReferencePanelExpression
    {
      get => this.ReferencePanel;
      // Sets the transformation as input on the existing reference instead of swapping the object.
      set => this.ReferencePanel.SetInput(value);
    }

    public GirderStringerFlangePanelTransformed()
    {
    }

    public GirderStringerFlangePanelTransformed(CompositeConcept parent, string name)
      : base(parent, name)
    {
    }

    /// <summary>
    /// Kept out of XML serialization; it proxies the symmetry value and writes through SetSymmetry.
    /// </summary>
    [XmlIgnore]
    public override EnumSymmetry SymmetryGUIExpression
    {
      get => this.Symmetry.Value;
      set => this.SetSymmetry(value);
    }

    public override IEnumerable<ISortableObject> GetSources()
    {
      // With the flag on and a reference present, the referenced panel is the single source, so it
      // is ordered before this panel. Otherwise the base sources apply.
      return this.UseReferenceSurface.Value && this.ReferencePanel != null ? (IEnumerable<ISortableObject>) new List<ISortableObject>()
      {
        (ISortableObject) this.ReferencePanel.Panel.Value
      } : base.GetSources();
    }

    public override void UpdateDataFlowRelations()
    {
      // Registers the flag as a data-flow source, so a change to it reaches this panel.
      this.AddReference((IDataFlowSource) this.UseReferenceSurface);
      base.UpdateDataFlowRelations();
    }

    protected override void CreateSurface_TransformedPanel()
    {
      // Both surface collections are emptied first, so a rebuild never keeps surfaces from an
      // earlier run.
      this.Surface.Clear();
      this.SplitSurfaces.Clear();
      this.Surface.Name = this.ScriptableName;
      this.Surface.DisplayName = this.Name;
      // The node surface is copied from the reference panel's surface under the reference
      // transformation.
      this.NodeSurface.CopyFrom((object) this.ReferencePanel.Panel.Value.Surface as ConnectionNodeSurface, this.ReferencePanel.BuildTransformationInfo());
      // One new split surface is made per split surface on the reference, in the same order.
      for (int index = 0; index < this.ReferencePanel.Panel.Value.SplitSurfaces.Count; ++index)
      {
        Surface splitSurface = this.ReferencePanel.Panel.Value.SplitSurfaces[index];
        Surface surface = new Surface();
        surface.CopyFrom((Surface) (splitSurface as ConnectionNodeSurface), this.ReferencePanel.BuildTransformationInfo());
        this.SplitSurfaces.Add(surface);
        // For example, a panel named F1 at index 2 gets "F1 Split2 (" plus the copied surface's
        // function type plus ")".
        surface.DisplayName = this.Name + " Split" + (object) index + " (" + (object) surface.FunctionType + ")";
      }
      // Curves are derived only after every surface has been rebuilt.
      this.SetGeneralPanelCurves();
    }

    protected override void OnDeserializedTypeSpecific_GeneralPanel()
    {
      this.ReferencePanel.ResolveReference();
      this.ReferencePanel.UpdateDataFlowRelations();
    }

    /// <summary>
    /// A panel counts as transformed exactly when the reference-surface flag is true.
    /// </summary>
    public override bool IsTransformed() => this.UseReferenceSurface.Value;
  }
}
