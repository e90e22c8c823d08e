/*
 * Presents a result case reference record under descriptive names. The factory forwards the raw
 * array to the Rdresref base, and each property renames one of its parsed fields.
 */
namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System.Diagnostics;

    public static class ExternalResultCaseFactory
    {
        public static IExternalResultCase Create(double[] data)
        {
            return new ExternalResultCase(data);
        }
    }

    [DebuggerDisplay("InternalResultCaseReferenceNumber = {InternalResultCaseReferenceNumber}   RunNumber = {RunNumber}   ExternalResultCaseIdentificationNumber = {ExternalResultCaseIdentificationNumber}   SesamCalculationTypeNumber = {SesamCalculationTypeNumber}   ComplexResults = {ComplexResults}")]
    public class ExternalResultCase : Rdresref, IExternalResultCase
    {
        public ExternalResultCase(double[] data) : base(data)
        {
        }

        public int InternalResultCaseReferenceNumber => Ires;

        public int RunNumber => Irno;

        public int ExternalResultCaseIdentificationNumber => Ieres;

        public int SesamCalculationTypeNumber => Icalty;

        /// <summary>
        /// Only an Icompl of exactly 1 counts as complex; 0, 2 or any other value gives false.
        /// </summary>
        public bool ComplexResults => Icompl == 1;
    }
}
