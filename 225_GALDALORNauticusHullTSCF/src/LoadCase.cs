/*
 * Turns a Tdload card into a load case, passing the card's Iref to the base class and keeping the
 * card for later use.
 */
using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Loads;

namespace GALDALOR.Nauticus.Hull.TSCF
{
    public class LoadCase : Base
    {
        private readonly Tdload _tdload;

        public LoadCase(Tdload tdload) : base(tdload.Iref)
        {
            _tdload = tdload;
        }

        public Tdload Tdload
        {
            get { return _tdload; }
        }
    }
}
