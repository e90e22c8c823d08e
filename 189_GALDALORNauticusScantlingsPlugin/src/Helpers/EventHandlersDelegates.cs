namespace GALDALOR.Nauticus.Scantlings.Plugin.Helpers
{
    /// <summary>
    /// Context-menu callback carrying an X position and a name.
    /// </summary>
    public delegate void ContextMenuPositionHandler(double xPos, string name);
    public delegate void ContextMenuEndPanelHandler();

}
