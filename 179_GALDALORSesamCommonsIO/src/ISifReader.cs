/*
 * Declares a contract whose single method, ReadCard, returns a SifCard from some source.
 */
using GALDALOR.Sesam.Commons.IO.SIF;

namespace GALDALOR.Sesam.Commons.IO
{
    public interface ISifReader
    {
        SifCard ReadCard();
    }
}
