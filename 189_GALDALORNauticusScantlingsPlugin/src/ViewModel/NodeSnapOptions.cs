using GALDALOR.Commons.Plugin.Messages;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>How a new node treats an existing node it lands on: it becomes that node's master.</summary>
    public enum NodeSnapOptions
    {
        SetAsMaster
    }

    /// <summary>How a new node treats a segment it lands on.</summary>
    public enum SegmentSnapOptions
    {
        SnapOnly,
        InsertCommonNode,
        KeepOriginalSegment,
        SnapAccordingToSnappingSetting
    }

    /// <summary>Outcome of a node snap attempt.</summary>
    public enum NodeSnapResultStates
    {
        NotFound,
        FoundAndValid,
        FoundAndError
    }

    /// <summary>Hands a multi-user request (check-out, selection) from the editor to the workspace.</summary>
    public delegate void MultiuserChanged(MultiUserMessage message);
}
