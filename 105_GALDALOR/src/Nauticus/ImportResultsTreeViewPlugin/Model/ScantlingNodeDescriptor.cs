/*
 * Pairs a scantling type with the role a tree node plays for it; the role defaults to a results
 * node.
 */
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model;

public struct ScantlingNodeDescriptor
{
  public ScantlingType ScantlingType { get; }
  public NodeRole Role { get; }

  public ScantlingNodeDescriptor(ScantlingType scantlingType, NodeRole role = NodeRole.ResultsNode)
  {
    ScantlingType = scantlingType;
    Role = role;
  }
}
