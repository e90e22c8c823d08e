namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// The data context of the scantlings ribbon and of the add/copy dialogs it opens: the editor's commands.
    /// </summary>
    public class ScantlingsRibbonViewModel
    {
        public ScantlingsRibbonViewModel(Commands commands)
        {
            ScantlingsRibbonCommands = commands;
            commands.ScantlingsViewModel = this;
        }

        public Commands ScantlingsRibbonCommands { get; }
    }
}
