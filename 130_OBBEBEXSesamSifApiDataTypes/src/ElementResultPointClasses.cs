/*
 * Exposes a parsed result point record under descriptive names. The factory forwards the raw array
 * to the Rdpoints base constructor, and the two properties only rename its element number and
 * result point alternative fields. ElementResultPointData and StressResults read Ieltyp, Ijkdim
 * and Nrp from objects built here.
 */
namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System.Diagnostics;

    using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

    public static class ElementResultPointDefinitionFactory
    {
        public static IElementResultPointDefinition Create(double[] data)
        {
            return new ElementResultPointDefinition(data);
        }
    }

    [DebuggerDisplay("Nfield = {Nfield}   ResultPointAlternative = {ResultPointAlternative}   ElementNumber = {ElementNumber}   Icoref = {Icoref}   Ieltyp = {Ieltyp}   Nrp = {Nrp}   Ijkdim = {Ijkdim}")]
    public class ElementResultPointDefinition : Rdpoints, IElementResultPointDefinition
    {
        public ElementResultPointDefinition(double[] data) : base(data)
        {
        }

        public int ElementNumber => Iielno;

        public int ResultPointAlternative => Irpalt;
    }
}
