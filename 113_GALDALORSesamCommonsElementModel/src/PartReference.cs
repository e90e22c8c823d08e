namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// Points at one element of a super element model: its element number, the super element it is in and the
    /// assembly (hierarchy) index of that super element's instance.
    /// </summary>
    public class PartReference
    {
        public int ElementNumber { get; set; }

        public int SuperElementNumber { get; set; }

        public int AssemblyIndexNumber { get; set; }
    }
}
