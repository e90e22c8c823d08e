using OBBEBEX.Sesam.SifApi.DataTypes;

namespace GALDALOR.Nauticus.Hull.LMLA
{
    /// <summary>
    /// Identity is the Load number.
    /// </summary>
    public class Load : Base
    {
        private readonly Tdload _tdload;

        /// <summary>
        /// Creates an instance of <see cref="Load"/> with the given Load number.
        /// </summary>
        /// <param name="tdload">The Tdload to base the identity on.</param>
        public Load(Tdload tdload)
            : base(tdload.Id)
        {
            _tdload = tdload;
        }

        /// <summary>
        /// Gets the Tdload.
        /// </summary>
        public Tdload Tdload { get { return _tdload; } }
    }
}
