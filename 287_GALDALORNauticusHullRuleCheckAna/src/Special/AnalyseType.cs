namespace GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.Special
{
    /// <summary>
    /// How a check analysis is started: each analysis is a file in the workspace's
    /// RuleCheckAnalyses folder, made from the analysis' source, and opened by the program its
    /// type names.
    /// </summary>
    public enum AnalyseType
    {
        /// <summary>A spreadsheet, opened by the program registered for its file type.</summary>
        Spreadsheet,

        /// <summary>
        /// The panel buckling program: its settings file gets the rule version of the ship, and
        /// the ship type and rule version are passed as arguments.
        /// </summary>
        PanelBuckling,

        /// <summary>Any other file, opened by the program registered for its file type.</summary>
        Document
    }
}
