/*
 * Extends IRule with an editable description and execution against typed data.
 */
namespace GALDALOR.Brix.Rules.Production {

    public interface IRule<TData>: IRule {
        string Description { get; set; }

        bool Execute(TData data);
    }
}
