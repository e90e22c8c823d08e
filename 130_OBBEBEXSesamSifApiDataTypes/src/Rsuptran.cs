namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System;

    /// <summary>
    /// Sesam Result "RSUPTRAN". This data type defines summation load with specified
    /// transformation. It refers to one or more summation loading defined on a
    /// RSUMLOAD card. RSUPTRAN has a multiple occurence. The use of CSUM cards in load
    /// and response combinations will cause summation of data given on RSUM cards.
    /// </summary>
    [Serializable]
    public class Rsuptran : Hsuptran
    {
        /// <inheritdoc/>
        public Rsuptran()
            : base("RSUPTRAN")
        {
        }
    }
}
