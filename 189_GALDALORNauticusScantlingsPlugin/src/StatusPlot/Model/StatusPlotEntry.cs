namespace GALDALOR.Nauticus.Scantlings.Plugin.StatusPlot.Model
{
    /// <summary>
    /// One line of the status plot: a requirement's name, whether it is met, and whether its result is not complete.
    /// </summary>
    public class StatusPlotEntry
    {
        public StatusPlotEntry(string name, bool isOk, bool isNotComplete)
        {
            Name = name;
            IsNotOk = !isOk;
            IsNotComplete = isNotComplete;
        }

        public string Name { get; }

        public bool IsNotOk { get; }

        public bool IsNotComplete { get; }
    }
}
