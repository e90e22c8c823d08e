namespace GALDALOR.Nauticus.Hull.CsisModel
{
    /// <summary>
    /// How a frame-number grid column stores its value in the data set: as the frame-number
    /// string itself, or as a position in millimetres or metres.
    /// </summary>
    public enum FrameNoDataSetFormat
    {
        dsFrameNo,
        dsmm,
        dsm
    }
}
