namespace GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads
{
    /// <summary>
    /// Position and force components of one hatch cover reaction.
    /// </summary>
    public interface IHatchCoverReactionForce
    {
        double xPosition { get; set; }
        double yPosition { get; set; }
        double zPosition { get; set; }
        double xForce { get; set; }
        double yForce { get; set; }
        double zForce { get; set; }
    }
}
