/*
 * Holds a grid of LongGirder parameter sets, one per transverse position, and hands its rebuild
 * work to CreateDoubleBottomGirdersCommand. Creating the panel records an undo/redo action that
 * carries a CreateGirder script line built from the first girder's expressions. Copying the panel
 * rebuilds each parameter set on the target panel and can record the old-to-new pairs in a copy
 * mapping.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
    /// <summary>
    /// A datagrid for making a plane longitudinal girder.
    /// </summary>
    /// <seealso cref="GeneralParameterPanel3D" />
    public class LongGirder3D : GeneralParameterPanel3D
    {
        #region constructor ----------------------------------

        /// <summary>
        /// Default constructor.
        /// </summary>
        public LongGirder3D()
        { }

        /// <summary>
        /// Constructor with parent and name.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        public LongGirder3D(CompositeConcept parent, string name)
            : base(parent, name)
        { }

        #endregion

        #region Properties ----------------------------------
        /// <summary>
        /// Gets the <see cref="LongGirder"/>s.
        /// </summary>
        [XmlIgnore]
        public List<LongGirder> GirderParameters => Parameters.OfType<LongGirder>().ToList();
        #endregion

        #region methods -------------------------------------

        /// <summary>
        /// Update girder(s) if any parameters have changed.
        /// </summary>
        protected override void RegenerateFromParametersTypeSpecific()
        {
            // Every girder in this panel is rebuilt by the shared command, which reads the panel's
            // parameter sets.
            CreateDoubleBottomGirdersCommand.RegenerateFromParameters(this);
        }

        /// <summary>
        /// Creates the new instance undo redo action.
        /// </summary>
        public override void CreateNewInstanceUndoRedoAction()
        {
            // Only GirderParameters[0] feeds the script, so an empty list makes the index throw.
            // FunctionType is written as its enum member name through ToString, while YPosition
            // and WaterTight are written as their expression scripts.
            GetUndoRedoService().AddUndoRedoAction(
                new NewGeneralScantlingsPanel3DUndoRedoAction(
                    CrossSectionPart, CrossSectionPart.LongitudinalStructure, this, CrossSectionPart.Surfaces.Count - 1,
                    ScriptableName,
                    $"{ScriptableName} = CreateGirder({CrossSectionPart.ScriptableName}, \"{Name}\", {GirderParameters[0].YPosition.GetExpressionScript()}, {GirderParameters[0].WaterTight.GetExpressionScript()}, {GirderParameters[0].FunctionType.ToString()});"
                , null));
        }

        /// <summary>
        /// Gives the target panel one new LongGirder set for each set held here, in the same order.
        /// </summary>
        protected override void CreateParametersCopiesTo(GeneralPanel3DBase panelToCopyTo, TransformationInfo transInfo = null, ICopyMappings mapping = null)
        {
            foreach (var parametersBase in Parameters)
            {
                var newParameterSet = panelToCopyTo.CreateParameterSet<LongGirder>();
                // LongGirder.CopyFrom transforms YPosition along Y and copies FunctionType and
                // WaterTight. If the source is not a LongGirder it returns early, and the new set
                // keeps its defaults.
                newParameterSet.CopyFrom(parametersBase, transInfo);
                // The mapping is not passed to CopyFrom; the pair is recorded here only when a
                // mapping is supplied.
                if (mapping != null)
                {
                    mapping.AddNewMapping(parametersBase, newParameterSet);
                }
            }
        }

        #endregion
    }
}
