/*
 * Reads one element's stress result record with the help of its result point definition,
 * coordinates and stress component definition. The factory forwards all inputs to StressResults.
 * Its constructor gives the RvElementResults base the complex flag, the number of result points
 * from rdpoints and the number of stress components from rdstress, tagged with the record name
 * RVSTRESS, and then keeps the three definition objects so callers can interpret the values.
 */
namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System.Diagnostics;

    public static class ElementStressResultsFactory
    {
        public static IElementStressResult Create(bool complex, double[] data,
            IElementResultPointDefinition rdpoints,
            IElementResultPointCoordinates rdielcor,
            IStressComponentDefinition rdstress)
        {
            return new StressResults(complex, data, rdpoints, rdielcor, rdstress);
        }
    }

    [DebuggerDisplay(
        "Nfield = {Nfield}   ResultCaseNumber = {ResultCaseNumber}   ElementNumber = {ElementNumber}   Irpalt = {Irpalt}   Idresult = {Idresult}   Icompl = {Icompl}   Nsp = {Nsp}   Lenrec = {Lenrec}")]
    public class StressResults : RvElementResults, IElementStressResult
    {
        public StressResults(bool complex, double[] data, IElementResultPointDefinition rdpoints,
            IElementResultPointCoordinates rdielcor, IStressComponentDefinition rdstress)
            : base(complex, rdpoints.Nrp, rdstress.NumberOfStressComponents, data, "RVSTRESS")
        {
            Complex = complex;
            ElementResultPointDefinition = rdpoints;
            ElementResultPointCoordinates = rdielcor;
            StressComponentDefinition = rdstress;
        }

        /// <inheritdoc />
        public int ElementNumber => Iielno;

        /// <inheritdoc />
        public int ResultCaseNumber => Ires;

        /// <inheritdoc />
        public bool Complex { get; }

        /// <inheritdoc />
        public IElementResultPointDefinition ElementResultPointDefinition { get; }

        /// <inheritdoc />
        public IElementResultPointCoordinates ElementResultPointCoordinates { get; }
        
        /// <inheritdoc />
        public IStressComponentDefinition StressComponentDefinition { get; }
    }
}
