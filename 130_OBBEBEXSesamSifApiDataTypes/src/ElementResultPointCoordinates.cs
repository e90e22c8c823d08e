/*
 * Wraps a result point coordinate record whose parsing depends on an element type and a dimension
 * value. These come from the matching result point definition, as ElementResultPointData shows by
 * building the definition first and reading both from it. The properties rename the base's
 * extrapolation and interpolation members, and each matrix property calls a base method on every
 * read rather than holding a stored array.
 */
namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System.Diagnostics;

    using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;


    public static class ElementResultPointCoordinatesFactory
    {
        /// <summary>
        /// ieltyp and ijkdim must match the record in data; both reach the Rdielcor base unchanged.
        /// </summary>
        public static IElementResultPointCoordinates Create(double[] data, SesamFiniteElementType ieltyp, int ijkdim)
        {
            return new ElementResultPointCoordinates(data, ieltyp, ijkdim);
        }
    }

    [DebuggerDisplay("Nfield = {Nfield}   Icoref = {Icoref}   Igrid = {Igrid}   Ieltyp = {Ieltyp}   Ijkdim = {Ijkdim}   Nok = {Nok}   Noj = {Noj}   Noi = {Noi}   Nlay = {Nlay}")]
    public class ElementResultPointCoordinates : Rdielcor, IElementResultPointCoordinates
    {
        public ElementResultPointCoordinates(double[] data, SesamFiniteElementType ieltyp, int ijkdim) : base(data, ieltyp, ijkdim)
        {
        }

        /// <inhritdoc />
        public int ExtrapolationMatrixOrder => TexOrder;

        /// <inhritdoc />
        public double[] ExtrapolationMatrixToCornerNodes => Tex();

        /// <inhritdoc />
        public double[] ExtrapolationMatrixToMidSideNodes => TexMidSide();

        /// <inhritdoc />
        public double[] ExtrapolationMatrixToSurface => TexMex();

        /// <inhritdoc />
        public double[] InterpolationMatrixToCentroid => TIntCentroid();
    }
}
