/*
 * Backs a WPF view of a project's function tree. It builds a FunctionTree from the current
 * project's scope, tracks the selected node and offers commands to add, edit, delete and refresh
 * function nodes. Setting CurrentProject clears the selection and rebuilds the tree. The tree's
 * own selection events feed back into CurrentNode, which raises TreeNodeSelectionChanged and keeps
 * CurrentFunction in step with the node's TreeObject. Add, edit, move and delete change the model
 * objects and the tree nodes together, and edits and successful moves queue a background save.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GALDALOR.NMCP.Explorer.Services;
using static GALDALOR.NMCP.Explorer.Services.Util;
using GALDALOR.NMCP.Explorer.View;
using GALDALOR.NMCP.Explorer.ViewModel.ProjectsAndCalculations.Tree;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.WorkflowManager.Models;
using static GALDALOR.NMCP.WorkflowManager.BL.Utility;

namespace GALDALOR.NMCP.Explorer.ViewModel
{
  public class FunctionsViewModel : NotifyPropertyChangedBase
  {
    public event TreeNodeSelectionChangedEventHandler TreeNodeSelectionChanged;

    private bool _isLayoutSuspended;

    public bool IsLayoutSuspended
    {
      get { return _isLayoutSuspended; }
      set
      {
        if (_isLayoutSuspended == value) return;
        _isLayoutSuspended = value;
        OnPropertyChanged("IsLayoutSuspended", true);
      }
    }

    private FunctionTree _functionTree;
    private TreeNode _currentNode;
    private ILightProjectProxy _currentProject;
    private string _scopeName;

    /// <summary>
    /// In offline mode the constructor returns before subscribing, so icon changes never rebuild
    /// the tree.
    /// </summary>
    public FunctionsViewModel()
    {
      if (OfflineService.IsOffline)
      {
        return;
      }
      // A change to the customized icons rebuilds the whole tree so every node picks up its new
      // icon; this goes through RefreshFunctionView and so is skipped while layout is suspended.
      Util.CustomizedImages.IconChanged += () =>
        {
          RefreshFunctionView();
        };
    }

    private ICommand _addFunctionCommand;
    public ICommand AddFunctionCommand
    {
      // Each command is created on first access and cached; its can-execute lambda reads the
      // private Can property afresh on every query, so it tracks the current project and
      // selection.
      get { return _addFunctionCommand ?? (_addFunctionCommand = new DelegateCommand(AddFunction, () => CanAddFunction)); }
    }

    private ICommand _editFunctionCommand;
    public ICommand EditFunctionCommand
    {
      get { return _editFunctionCommand ?? (_editFunctionCommand = new DelegateCommand(EditFunction, () => CanEditFunction)); }
    }

    private ICommand _deleteFunctionCommand;
    public ICommand DeleteFunctionCommand
    {
      get { return _deleteFunctionCommand ?? (_deleteFunctionCommand = new DelegateCommand(DeleteFunction, () => CanDeleteFunction)); }
    }

    private ICommand _refreshFunctionsCommand;
    public ICommand RefreshFunctionsCommand
    {
      get { return _refreshFunctionsCommand ?? (_refreshFunctionsCommand = new DelegateCommand(RefreshFunctionView, () => CanRefreshFunctions)); }
    }

    public FunctionTree Tree
    {
      get { return _functionTree; }
      set
      {
        _functionTree = value;
        OnPropertyChanged("Tree", true);
      }
    }

    public TreeNode CurrentNode
    {
      get { return _currentNode; }
      // The selection event fires only when the node really changes and carries both the new and
      // the old node, but CurrentFunction is reassigned on every set, so setting the same node
      // again re-syncs CurrentFunction with that node's TreeObject.
      set
      {
        if (_currentNode != value)
        {
          var oldNodeValue = _currentNode;
          _currentNode = value;
          OnPropertyChanged("CurrentNode", true);
          //Must create a new event args for each event.
          TreeNodeSelectionChanged?.Invoke(this, new TreeNodeSelectionChangedEventArgs(_currentNode, oldNodeValue));
        }
        CurrentFunction = _currentNode?.TreeObject;
      }
    }

    /// <summary>
    /// Has no change notification of its own; the CurrentProject setter raises it by hand after the
    /// tree is rebuilt.
    /// </summary>
    public ITreeObject CurrentFunction { get; set; }

    public ILightProjectProxy CurrentProject
    {
      get { return _currentProject; }
      set
      {
        if (_currentProject != value)
        {
          _currentProject = value;
          OnPropertyChanged("CurrentProject", true);

          // Clearing the node first leaves RefreshFunctions with no previous node id, so the new
          // project's first top-level node is selected rather than a node id carried over from the
          // old project.
          CurrentNode = null;
          RefreshFunctions();
          // ScopeName reads from Tree, which RefreshFunctions has just replaced, so it is
          // announced only after the rebuild.
          OnPropertyChanged("ScopeName", true);
          OnPropertyChanged("CurrentFunction", true);
        }
      }
    }
    

    public string ScopeName
    {
      get { return Tree?.ScopeName; }
    }

    private bool CanAddFunction
    {
      get
      {
        // Adding needs an open (not Completed) project and a selected tree object that is not a
        // calculation.
        bool check = CurrentProject != null &&
                     !CurrentProject.Completed &&
                     CurrentFunction != null &&
                     !(CurrentFunction is CalculationNode); // We can't add child items to a calculation
        return check;
      }
    }

    private bool CanEditFunction
    {
      get
      {
        bool check = CurrentProject != null &&
                     !CurrentProject.Completed &&
                     CurrentFunction != null &&
                     CurrentNode is MachineryFunctionNode; // Edit function command only for function nodes
        return check;
      }
    }

    private bool CanDeleteFunction
    {
      get
      {
        bool check = CurrentProject != null &&
                     !CurrentProject.Completed &&
                     CurrentFunction != null &&
                     CurrentNode is MachineryFunctionNode; // Delete function command only for function nodes
        return check;
      }
    }

    private bool CanRefreshFunctions
    {
      get
      {
        // Refreshing needs a tree that has already been built, i.e. a project was set at least
        // once.
        return CurrentProject != null && Tree != null;
      }
    }

    private void AddFunction()
    {
      if (CurrentNode == null||CurrentFunction==null) return;
      IMachineryFunction tmp = null;
      // Under the root a function is created at once with the fixed name "new", an empty short
      // name and the "DefaultFunction" icon key; elsewhere the dialog supplies the values and
      // Cancel leaves everything unchanged.
      if (CurrentNode.IsRoot)
      {
        tmp = CurrentFunction.AddFunction("new", string.Empty, "DefaultFunction");
      }
      else
      {
        var model = new EditFunctionViewModel { Title = "Add function" };
        EditFunctionView view = new EditFunctionView();
        view.DataContext = model;
        if (view.ShowDialog() == true)
        {
          tmp = CurrentFunction.AddFunction(model.LongName, model.ShortName, model.IconKey);

        }
        else
        {
          return;
        }
      }
      // The model function is created first, then the matching tree node is added under the
      // current node.
      CurrentNode.AddFunction(tmp);
      //Find the newly created tree node
      string displayname = (string.IsNullOrEmpty(tmp.ShortName)?"":(tmp.ShortName + " ")) + tmp.DisplayName;

      var newCurrentNode = CurrentNode.Nodes.LastOrDefault(n => n.Title == displayname);
      if (newCurrentNode != null)
      {
        newCurrentNode.IsSelected = true;
        CurrentNode = newCurrentNode;
      }
    }

    private void EditFunction()
    {
      var function = CurrentFunction as IMachineryFunction;
      if (function != null)
      {
        var model = new EditFunctionViewModel { Title = "Modify function" };
        model.CurrentFunction = function;
        EditFunctionView view = new EditFunctionView();
        view.DataContext = model;
        // Only a confirmed dialog writes the three values back to the function and the node; a
        // cancelled one changes nothing and saves nothing.
        if (view.ShowDialog() == true)
        {
          (CurrentFunction as IMachineryFunction).DisplayName = model.LongName;
          (CurrentFunction as IMachineryFunction).ShortName = model.ShortName;
          (CurrentFunction as IMachineryFunction).IconKey = model.IconKey;
          CurrentNode.TreeObject = CurrentFunction;
          // The icon is looked up by key among the customized images and becomes null if no image
          // has that key.
          CurrentNode.Icon = Util.CustomizedImages.FirstOrDefault(i => i.Key == model.IconKey)?.Icon;
          CurrentNode.Title = (string.IsNullOrEmpty(model.ShortName)?"":model.ShortName) + " " + model.LongName;
          BackgroundSaving.Save("FunctionsViewModel - Edit Function");
        }
      }
    }

    #region Move functions

    /// <summary>
    /// Calculations are handed to MoveCalculationNode; functions are moved by their current parent,
    /// and the move is saved even when the moved node cannot be found and the tree is rebuilt
    /// instead.
    /// </summary>
    internal void MoveNode(TreeNode sourceNode, TreeNode targetNode)
    {
      if (sourceNode == null || targetNode == null) return;
      if (sourceNode == targetNode) return; // Same node, nothing to do

      // Cannot move scope node
      if (sourceNode is ScopeNode) return;
      CalculationNode calcNode = sourceNode as CalculationNode;
      if (calcNode != null)
      {
        MoveCalculationNode(calcNode, targetNode);
        return;
      }

      // Get the function being moved
      var sourceFunction = sourceNode.TreeObject as IMachineryFunction;
      if (sourceFunction == null) return;

      // Get source node's parent
      TreeNode originParent = sourceNode.Parent;
      if (originParent == null) return;

      originParent.MoveFunction(sourceFunction, targetNode);

      // Select the moved node, or reload the tree if it is not found
      var newNode = targetNode.Nodes?.FirstOrDefault(n => n.TreeObject?.OID == sourceFunction.OID);
      if (newNode != null)
      {
        CurrentNode = newNode;
      }
      else
      {
        RefreshFunctions();
      }

      BackgroundSaving.Save("FunctionsViewModel - Move Function");
    }

    /// <summary>
    /// Moves a calculation node to a different machinery function node.
    /// </summary>
    private void MoveCalculationNode(CalculationNode calcNode, TreeNode targetNode)
    {
      // A move is refused without a loaded calculation, into a calculation, from a parent with no
      // tree object, to the same parent, or to a target with no tree object.
      if (calcNode?.LightCalculation?.Calculation == null) return;
      if (targetNode == null || targetNode is CalculationNode) return; // Can't move into a calculation

      TreeNode originParent = calcNode.Parent;
      if (originParent == null || originParent.TreeObject == null) 
      {
        return;
      }
      if (originParent == targetNode) 
      {
        return;
      }
      if (targetNode.TreeObject == null)
      {
        return;
      }

      var calculation = calcNode.LightCalculation.Calculation;
      // The model is moved first; tree nodes are only re-parented when that call reports success,
      // and Parent is updated so a later move starts from the new parent.
      if (originParent.TreeObject.MoveCalculationTo(calculation.OID, targetNode.TreeObject))
      {
        // Update the tree: move node under target parent
        originParent.Nodes.Remove(calcNode);
        targetNode.Nodes.Add(calcNode);
        calcNode.Parent = targetNode;

        CurrentNode = calcNode;

        BackgroundSaving.Save("FunctionsViewModel - Move Calculation");
      }
      else
      {
        // Move failed - likely the calculation already exists in target location
        MessageBox.Show(
          $"Failed to move calculation '{calculation.CalculationName}'. The calculation may already exist in the target location or a database error occurred.",
          "Move Calculation Failed",
          MessageBoxButton.OK,
          MessageBoxImage.Warning);
      }
    }

    #endregion

    /// <summary>
    /// Renames only the first scope node among the top-level nodes, and does nothing before a tree
    /// exists.
    /// </summary>
    public void UpdateScopeNode(string scopeName)
    {
      var scopeNode = Tree?.Nodes?.FirstOrDefault(n => n is ScopeNode);
      if (scopeNode != null)
      {
        scopeNode.Title = scopeName;
      }
    }

    public void DeleteCalculationNode(ICalculation calc)
    {
      if (calc==null) return;
      // The calculation is removed only when it is a direct child of the selected node;
      // calculations elsewhere in the tree are left alone.
      if (CurrentNode?.Nodes?.FirstOrDefault(n => (n as CalculationNode)?.LightCalculation?.Calculation?.OID == calc.OID) != null)
      {
        CurrentNode.RemoveCalculation(calc);
      }
    }

    private void DeleteFunction()
    {
      // Deletion happens only after the user answers Yes.
      if (MessageBox.Show("Delete selected function and its child items?", "Delete function", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
      {
        CurrentNode.RemoveAll(); // In order to remove associated project data.
        // The query is deferred, so Count and First evaluate it after RemoveFunction has run,
        // reading the parent's list as it is then; selection moves to the first non-calculation
        // sibling, or to the parent if none is left.
        var otherNodes = CurrentNode.Parent.Nodes.Where(n => !(n is CalculationNode));
        var parentNode = CurrentNode.Parent;
        parentNode.RemoveFunction(CurrentFunction as IMachineryFunction);
        if (otherNodes.Count() > 0)
        {
          CurrentNode = otherNodes.First();
        }
        else
        {
          CurrentNode = parentNode;
        }
        OnPropertyChanged("CurrentNode", true);
        OnPropertyChanged("Tree", true);
      }
    }

    internal void RefreshFunctions()
    {
      if (CurrentProject == null)
      {
        CurrentNode = null;
        return;
      }
      // new Guid() is Guid.Empty, used here to mean no previous selection.
      var oldCurrentId = CurrentNode?.NodeId ?? new Guid();
      EnsureScopeLoaded();
      Tree = new FunctionTree(CurrentProject?.RealLightProject?.Scope, false);
      // Selection changes made inside the tree flow back into CurrentNode and so into this view
      // model's own event.
      Tree.TreeNodeSelectionChanged += (sender, args) =>
      {
        CurrentNode = args.NodeGotFocus;
      };

      if (oldCurrentId != new Guid())
      {
        // FindNode may return null when the old node no longer exists, which leaves nothing
        // selected.
        CurrentNode = Tree.FindNode(oldCurrentId);
          
        if (CurrentNode != null)
        {
          CurrentNode.IsSelected = true;
        }
      }
      else if(CurrentProject != null)
      {
        // With no previous selection the first top-level node is chosen, and calculations that
        // failed to load under it are reported to the user.
        CurrentNode = Tree?.Nodes?.FirstOrDefault();
        if (CurrentNode != null && CurrentNode.FailedCalculations.Any())
        {
          Util.ShowLoadingCalculationsFailureError(CurrentNode.FailedCalculations);
        }
      }      
    }

    private void EnsureScopeLoaded()
    {
      CurrentProject.RefreshDataBase();
    }

    private void RefreshFunctionView()
    {
      // While layout is suspended, command and icon refreshes are dropped, not queued.
      if (IsLayoutSuspended)
      {
        return;
      }
      if (CurrentProject != null)
      {
        CurrentProject.RefreshDataBase();
      }
      RefreshFunctions();
    }
  }
}
