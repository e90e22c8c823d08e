/*
 * Gathers its child model-transformation entries into a list of models paired with their
 * transforms, and drops any entry whose model resolves to null. Its static constructor registers
 * the export-to-FEM action for the type once, using ExportToFEM and CanExportToFEM. Renaming the
 * concept also renames its physical folder.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.HydroD.HydroModeling;

[RequiredParent(typeof(ModelsFolder))]
[ConceptIndex(3)]
public class CombinedElementModel : CombinedElementModelBase
{
    static CombinedElementModel()
    {
        ConceptAction.Register<CombinedElementModel>(LocalizationKeys.ExportToFEM,
            x => { x.ExportToFEM(); }, x => x.CanExportToFEM(), true, null, true);
    }

    public CombinedElementModel()
    {
        
    }

    public CombinedElementModel(CompositeConcept parent, string name) : base(parent, name)
    {
        
    }

    /// <summary>
    /// Every child is cast to ModelTransformation, so a child of any other type throws. With no
    /// children, All returns true.
    /// </summary>
    internal bool AreAllChildrenLoaded => GetChildren().Cast<ModelTransformation>().ToList()
        .All(mt => mt.ElementModel.Value.IsLoaded());

    protected override IEnumerable<ModelAndTransformation>? GetChildModels()
    {
        var modelTransformations = GetChildren().Cast<ModelTransformation>().ToList();
        // With no children this returns an empty array, not null, even though the return type
        // allows null.
        if (modelTransformations.Count == 0)
            return Array.Empty<ModelAndTransformation>();

        return modelTransformations
            .Select(mt => new ModelAndTransformation
            {
                Model = mt.GetModel(),
                Transformation = mt.GetTransform()
            })
            .Where(m => m.Model is not null)
            .ToList();
    }

    protected override void OnNameChanged(string oldName, string newName)
    {
        base.RenamePhysicalFolder(oldName, newName, false);
    }
}
