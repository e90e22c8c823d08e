/*
 * Maps internal node and element ids to their external ids.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran;

public interface IExtToIntNodesTransformer
{
    int GetExternalNodeId(int internalNodeId);

    int GetExternalElementId(int internalElementId);
}
