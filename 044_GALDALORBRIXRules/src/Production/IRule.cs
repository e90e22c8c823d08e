/*
 * A named rule that can be switched on or off and run against an object, with its premise and
 * actions exposed as declarations.
 */
namespace GALDALOR.Brix.Rules.Production
{
    using System.Collections.Generic;
    using GALDALOR.BRIX.Rules.CodeGen;

    public interface IRule
    {
        string Name { get; }
        bool IsActive { get; set; }

        bool Execute(object o);

        IDeclaration RulePremise { get; }
        IEnumerable<IDeclaration> Actions { get; }
    }
}
