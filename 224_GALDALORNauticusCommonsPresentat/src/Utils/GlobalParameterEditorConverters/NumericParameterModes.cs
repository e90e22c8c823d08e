namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
    /// <summary>Whether a numeric converter takes real numbers or integers.</summary>
    public enum ValueKind
    {
        Real,
        Integer
    }

    /// <summary>How a numeric converter cuts a value to its decimal places.</summary>
    public enum RoundingMode
    {
        Round,
        Truncate
    }

    /// <summary>The form in which FrameParameterConverter stores a frame position in its backend field.</summary>
    public enum BackendFieldMode
    {
        QuantityString,
        PureNumber,
        FramePlusOffsetOnly,
        FramePlusOffsetOrSlicing
    }

    /// <summary>Whether FrameParameterConverter shows frame numbers or only the length.</summary>
    public enum FrameDisplayMode
    {
        Frame,
        LengthOnly
    }
}
