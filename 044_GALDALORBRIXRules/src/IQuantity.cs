using GALDALOR.BRIX.Rules.Expressions;
using System.Collections.Generic;

namespace GALDALOR.BRIX.Rules
{
    /// <summary>
    /// Implemented by value generating nodes for rule trees.
    /// </summary>
    public interface IQuantity
    {
        string Name { get; set; }

        string Description { get; set; }

        string Type { get; set; }

        object Evaluate(IContext context);
    }
}
