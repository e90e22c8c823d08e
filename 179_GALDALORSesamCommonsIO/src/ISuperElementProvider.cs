/*
 * Exposes super elements by number: each can be opened as a stream or given a location string, and
 * one number is the top level.
 */
using System.IO;

namespace GALDALOR.Sesam.Commons.IO
{
    public interface ISuperElementProvider
    {
        int TopLevelSuperElementNumber { get; }

        Stream OpenElement(int superElementNumber);

        string GetLocation(int superElementNumber);
    }
}
