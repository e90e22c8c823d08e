/*
 * Adds to the partial cross-section part class an enum of three cross-section kinds and a private
 * delegate type for callbacks that take a part and return nothing.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    public partial class CrossSectionPart : StructuralPartModel, IParametricWorkspaceItem, IWorkspaceItem, IRelationalObject, IConceptCategory, IHasChanged, IModel3DFacade, IViewStateProvider, ICrossSectionPart, IGeometryPart, IScriptableObject, IDataFlowObject, ISupportLocalCacheJson, ISupportLocalCache, ICopyPasteable, IOpenable, IHasUserNotes
    {
        /// <summary>
        /// Members start at 1, so default(CrossSectionType), which is zero, matches none of the
        /// named kinds.
        /// </summary>
        public enum CrossSectionType
        {
            CrossSectionType_Normal = 1,
            CrossSectionType_General = 2,
            CrossSectionType_Transverse = 3,
        }

        /// <summary>
        /// Being private, only code inside CrossSectionPart can use this delegate type.
        /// </summary>
        private delegate void UpdateLibrariesGUIDelegate(CrossSectionPart csPart);
    }
}
