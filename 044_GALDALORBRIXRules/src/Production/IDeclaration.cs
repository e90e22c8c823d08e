/*
 * A rule part that exposes its expression as text.
 */
namespace GALDALOR.Brix.Rules.Production
{
    using GALDALOR.BRIX.Rules.CodeGen;

    public interface IDeclaration
    {
        string Expression { get; }
    }
}
