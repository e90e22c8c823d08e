namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// An opening through which a compartment may flood.
    /// </summary>
    public class Opening
    {
        public string Name { get; set; }

        public override string ToString() => Name ?? string.Empty;
    }

    /// <summary>
    /// The state of an opening in the results of a compartment.
    /// </summary>
    public class OpeningResult
    {
        public string Name { get; set; }

        public override string ToString() => Name ?? string.Empty;
    }
}
