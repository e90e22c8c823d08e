namespace GALDALOR.Nauticus.Scantlings.Plugin.Helpers
{
    /// <summary>
    /// Context-menu callback carrying an X position and a name.
    /// </summary>
    public delegate void ContextMenuPositionHandler(double xPos, string name);
    public delegate void ContextMenuEndPanelHandler();

    /// <summary>
    /// The 2D editor's redraw of regenerated compartments and of surface primitives, handed to the UI dispatcher.
    /// </summary>
    public delegate void CompartmentsRegeneratedDelegate(GALDALOR.Commons.Plugin.Messages.CompartmentsRegenerated message);
    public delegate void GeneratePrimitivesDelegate(System.Collections.Generic.List<GALDALOR.Commons.SurfaceConcepts.SurfaceConceptBase> surfaces);

}
