/*
 * Three severity levels, Information, Error and Warning, for progress messages.
 */
namespace GALDALOR.NMCP.Common.Win
{
    public enum ProgressMessageType
    {
        Information,
        Error,
        Warning
    }
}
