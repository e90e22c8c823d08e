/*
 * Declares two empty marker classes; only their types tell them apart.
 */
namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Messages
{
    public class IterateSaveOpenLeafMessage;

    public class IterateRestoreSavedLeafMessage;
}
