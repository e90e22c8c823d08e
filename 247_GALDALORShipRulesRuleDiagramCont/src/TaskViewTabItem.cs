/*
 * Tab page that carries the diagram, model view, debug control and a list of tree item strings for
 * one task view. When unloaded, it decrements EditScript.WindowCount if its content is a Grid
 * whose first child is a TextEditControl. This balances the increment made when that control loads
 * a task script.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

using Northwoods.GoXam;
using GALDALOR.ShipRules.RuleDiagram.Model;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public class TaskViewTabItem : TabItem
    {
      
      public Diagram TaskDiagram { get; set; }
      public ModelView ModelView { get; set; }
      public DebugRulesControl DebugRulesControl { get; set; }

      public List<string> TaskItemsInTree
      {
          get
          {
              return _taskItems;
          }
          set
          {
              _taskItems = value;
          }
      }

      private List<string> _taskItems = new List<string>();

        public TaskViewTabItem()
            : base()
      {
          this.Unloaded += TaskViewTabItem_Unloaded;
      }

      static private void TaskViewTabItem_Unloaded(object sender, RoutedEventArgs e)
      {
          // Content that is not a Grid is ignored.
          var grid = (sender as TaskViewTabItem).Content as Grid;
          if (grid != null)
          {
              if (grid.Children[0] is TextEditControl)
              {
                  EditScript.WindowCount--;
              }
          }
      }
    }
}
