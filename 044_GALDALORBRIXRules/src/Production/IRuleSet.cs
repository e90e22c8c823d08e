/*
 * A named collection of rules, exposed as an enumerable sequence.
 */
namespace GALDALOR.Brix.Rules.Production
{
    using System.Collections.Generic;

    public interface IRuleset
    {
        string Name { get; }
        IEnumerable<IRule> Rules { get; }
    }
}
