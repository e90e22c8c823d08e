/*
 * Defines the results tree node and the enums that classify nodes. Nodes form a parent/child
 * hierarchy, hold selection and expansion state, and can be numbered from a start id.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model
{
  /// <summary>
  /// Values combine bitwise, so DefaultResultNode | DefaultScantlingTypeNode is 3, and ResultsNode
  /// (0) has no flag bits set.
  /// </summary>
  [Flags]
  public enum NodeRole : short
  {
    ResultsNode = 0,  
    DefaultResultNode = 1,
    DefaultScantlingTypeNode = 2,
  }

  public enum TreeNodeStatus
  {
    Undefined = 0,
    NotSet = 1,
    Ok = 2,
    NotOk = 3,
    NotComplete = 4,
    Error = 5
  }

  public interface ITreeNode
  {
    string Name { get; }
    uint Id {get; set;}
    string Description { get; }
    IEnumerable<ITreeNode> Children { get; }
    ITreeNode Parent { get; }
    IEnumerable<ITreeNode> Descendants { get; }
    int ChildrenCount { get; }
    void AddNode ( ITreeNode node );

    ICommand OpenCommand { get; }
    bool IsSelected { get; set; }
    bool IsExpanded { get; set; }
    ScantlingNodeDescriptor Descriptor { get; }
    void SetUniqueIds (uint startId);

    bool HasResultTable {get;}
    bool HasResultPlot {get;}
  }
}
