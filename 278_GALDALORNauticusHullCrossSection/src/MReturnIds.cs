namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// Return codes of the curve library (MCurLib.curNewPoint and the panel calls over it): 0 is success, any other value
    /// names the failure.
    /// </summary>
    public enum MReturnIds
    {
        S_OK = 0,
    }
}
