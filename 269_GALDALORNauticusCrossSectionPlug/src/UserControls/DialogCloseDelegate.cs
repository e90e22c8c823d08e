namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// delegate for dialog window closure
    /// </summary>
    public delegate void DialogCloseDelegate();
}
