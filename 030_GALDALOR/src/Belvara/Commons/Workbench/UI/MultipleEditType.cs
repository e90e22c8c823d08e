/*
 * Lists the two ways a multiple edit can be applied: selected items or group.
 */
namespace GALDALOR.Belvara.Commons.Workbench.UI
{
    public enum MultipleEditType
    {
        EditBySelected,
        EditByGroup
    }
}
