/*
 * Exposes an object's Relation and ReferentialRelation, both read-only.
 */
namespace GALDALOR.Commons.ObservableModel
{
    public interface IRelationalObject
    {
        Relation Relation { get; }
        ReferentialRelation ReferentialRelation { get; }
    }
}
