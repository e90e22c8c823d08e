/*
 * Dialog contract for a heavy unit load's support points. Call InitialiseDialog with a controller,
 * the load and the condition name before ShowModal. UpdateLoadObject writes into a data set. Extra
 * calls copy supports between load objects and align multi-edited ones.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{
    public interface IHeavyUnitLoadSupportPoints
    {
        bool? ShowModal();
        bool InitialiseDialog(object editCompartmentController, CompAndLoadsDS.CLoadObject originalHeavyUnitLoad, string lcName, bool useSimplifiedEquipmentLoad);

        string GetLinkCellText();

        void UpdateLoadObject(CompAndLoadsDS dataSet);

        void CopySupportsFromOldToNewLoadObject(CompAndLoadsDS dataSet, CompAndLoadsDS.CLoadCondition currentLoadCondition, CompAndLoadsDS.CLoadObject oldLoadObject, CompAndLoadsDS.CLoadObject newLoadObject);

        /// <summary>
        /// newLoadCondition defaults to null, so callers may leave the condition out.
        /// </summary>
        void AlignMultiEditLoadObjects(CompAndLoadsDS dataSet, CompAndLoadsDS.CLoadObject newLoadObject, CompAndLoadsDS.CLoadCondition newLoadCondition = null);
    }
}
