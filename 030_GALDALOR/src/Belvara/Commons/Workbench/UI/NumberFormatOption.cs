/*
 * Number formatting choice: no formatting, or a customized format.
 */
namespace GALDALOR.Belvara.Commons.Workbench.UI
{
    public enum NumberFormatOption
    {
        None,
        Customized
    }
}
