namespace GALDALOR.ShipRules.RuleDiagram.Controls.Revisions
{
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Globalization;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Data;
  using System.Windows.Input;
  using GALDALOR.ShipRules.Common.Model.Revisions;

  /// <summary>
  /// Interaction logic for RevisionWindow.xaml
  /// </summary>
  public partial class RevisionWindow : Window, INotifyPropertyChanged
  {
    // Filter string
    private string _rulebaseFilter;
    private string _taskModelFilter;

    /// <summary>
    /// The caller reads this after a true DialogResult. In the edit constructor it is the caller's
    /// own object, not a copy.
    /// </summary>
    public RevisionItemView Revision { get; private set; }

    private ObservableCollection<RevisionItemView> RuleRevisionRecords { get; set; }
    private ObservableCollection<RevisionItemView> TaskModelsRevisionRecords { get; set; }
    public ListCollectionView RuleGroupedList { get; private set; }
    public ListCollectionView TaskModelGroupedList { get; private set; }

    /// <summary>
    /// Window to rename revision or edit its properties to a newly set by '+' button on <see cref="RevisionSlider"/> placed in diagramEditor or task model.
    /// </summary>
    /// <param name="ruleRevisions">all loaded rule revisions and if revision is global or not</param>
    /// <param name="taskModelsRevisions">all loaded task model revisions and if revision is global or not</param>
    public RevisionWindow(ObservableCollection<RevisionItemView> ruleRevisions, ObservableCollection<RevisionItemView> taskModelsRevisions)
    {
      Revision = new RevisionItemView
      {
        // set new revision to -1 and increment it from in rule service when set or updated
        Item = { RevisionId = -1 }
      };
      // Id 0 entries start checked in both constructors. The flags are set on the caller's items,
      // so they stay set after the dialog closes.
      foreach (RevisionItemView rule in ruleRevisions.Where(rule => rule.RevisionId == 0))
      {
        rule.IsChecked = true;
      }
      foreach (RevisionItemView task in taskModelsRevisions.Where(task => task.RevisionId == 0))
      {
        task.IsChecked = true;
      }
      InitializeComponent();
      this.RuleRevisionRecords = ruleRevisions;
      this.TaskModelsRevisionRecords = taskModelsRevisions;

      this.GroupAndFilterRulebases(false);
      this.GroupAndFilterTaskModels(false);

      // Assigned last: the grouped views raise no change notification when first built, so
      // bindings must read them after they exist.
      DataContext = this;
    }

    /// <summary>
    /// Window to rename revision or edit its properties when edit to current is clicked in diagramEditor or task model revision remove button.
    /// </summary>
    /// <param name="revisionItem">the revision to edit from context menu edit to current</param>
    /// <param name="ruleRevisions">all loaded rule revisions and if revision is global or not</param>
    /// <param name="taskModelsRevisions">all loaded task model revisions and if revision is global or not</param>
    public RevisionWindow(RevisionItemView revisionItem, ObservableCollection<RevisionItemView> ruleRevisions, ObservableCollection<RevisionItemView> taskModelsRevisions)
    {
      foreach (RevisionItemView rule in ruleRevisions.Where(rule => rule.RevisionId == 0))
      {
        rule.IsChecked = true;
      }
      foreach (RevisionItemView task in taskModelsRevisions.Where(task => task.RevisionId == 0))
      {
        task.IsChecked = true;
      }

      Revision = revisionItem;
      InitializeComponent();

      this.NameTextBox.Text = Revision.Item.RevisionDescription;

      // From and To are packed as year * 100 + month: 203007 / 100 = 2030, 203007 % 100 = 7, with
      // the day fixed at 1. Only values of six or more digits are shown; a month outside 1 to 12
      // makes DateTime throw.
      if (revisionItem.Item.From != 0 && revisionItem.Item.From.ToString(CultureInfo.InvariantCulture).Count() > 5)
      {
        // Setting SelectedDate fires the change handler, which writes the same packed value back.
        this.FromDatePicker.SelectedDate = new System.DateTime(revisionItem.Item.From / 100, revisionItem.Item.From % 100, 1);
      }
      if (revisionItem.Item.To != 0 && revisionItem.Item.To.ToString(CultureInfo.InvariantCulture).Count() > 5)
      {
        this.ToDatePicker.SelectedDate = new System.DateTime(revisionItem.Item.To / 100, revisionItem.Item.To % 100, 1);
      }

      // An assigned revision ticks a row only when RulebaseName (case-sensitive) and RevisionId
      // both match; a row with a null RulebaseName throws.
      var ruleRevs = revisionItem.Item.GetAssignedRevisionsOfType(RevisionItem.RevisionItemType.Rulebase);
      if (ruleRevs.Count > 0)
      {
        foreach (RevisionItemView rule in ruleRevisions)
        {
          foreach (RevisionItem assRule in ruleRevs)
          {
            if (rule.Item.RulebaseName.Equals(assRule.RulebaseName))
            {
              if (rule.Item.RevisionId == assRule.RevisionId)
              {
                rule.IsChecked = true;
                break;
              }
            }
          }
        }
      }

      var taskModelRevs = revisionItem.Item.GetAssignedRevisionsOfType(RevisionItem.RevisionItemType.TaskModel);
      foreach (RevisionItemView task in taskModelsRevisions)
      {
        foreach (RevisionItem assTask in taskModelRevs)
        {
          if (task.Item.RulebaseName.Equals(assTask.RulebaseName))
          {
            if (task.Item.RevisionId == assTask.RevisionId)
            {
              task.IsChecked = true;
              break;
            }
          }
        }
      }

      RuleRevisionRecords = ruleRevisions;
      TaskModelsRevisionRecords = taskModelsRevisions;

      this.GroupAndFilterRulebases(false);
      this.GroupAndFilterTaskModels(false);

      DataContext = this;
    }

    /// <summary>
    /// Setup the grouping and filtering for the task model list view
    /// </summary>
    /// <param name="applyFilter">True to filter the list view</param>
    public void GroupAndFilterTaskModels(bool applyFilter)
    {
      // A fresh view on every call, so an earlier filter is dropped rather than stacked. Rows
      // group by RulebaseName, one expander each, sorted by id.
      TaskModelGroupedList = new ListCollectionView(TaskModelsRevisionRecords);
      if (TaskModelGroupedList.GroupDescriptions != null)
      {
        TaskModelGroupedList.GroupDescriptions.Add(new PropertyGroupDescription("RulebaseName"));
      }

      TaskModelGroupedList.SortDescriptions.Add(new SortDescription("RevisionId", ListSortDirection.Ascending));


      if (applyFilter)
      {
        TaskModelGroupedList.Filter = this.TaskModelFilter;
      }
    }

    /// <summary>
    /// Setup the grouping and filtering for the rule file list view
    /// </summary>
    /// <param name="applyFilter">True to filter the list view</param>
    public void GroupAndFilterRulebases(bool applyFilter)
    {
      RuleGroupedList = new ListCollectionView(RuleRevisionRecords);
      if (RuleGroupedList.GroupDescriptions != null)
      {
        RuleGroupedList.GroupDescriptions.Add(new PropertyGroupDescription("RulebaseName"));
      }

      RuleGroupedList.SortDescriptions.Add(new SortDescription("RevisionId", ListSortDirection.Ascending));

      if (applyFilter)
      {
        RuleGroupedList.Filter = this.RulebaseFilter;
      }
    }

    /// <summary>
    /// Allow filtering based on Rulebase Name and Revision Description
    /// </summary>
    /// <param name="obj">The object to run the filter over</param>
    /// <returns>True if the filter contains the object</returns>
    private bool RulebaseFilter(object obj)
    {
      var item = obj as RevisionItemView;
      // Case-insensitive substring match on name or description. It is installed only after a
      // non-blank search, so the filter text is set. A null name or description throws.
      return item != null && (item.RulebaseName.ToLower().Contains(_rulebaseFilter.ToLower()) || item.RevisionDescription.ToLower().Contains(_rulebaseFilter.ToLower()));
    }

    /// <summary>
    /// Allow filtering based on Rulebase Name and Revision Description
    /// </summary>
    /// <param name="obj">The object to run the filter over</param>
    /// <returns>True if the filter contains the object</returns>
    private bool TaskModelFilter(object obj)
    {
      var item = obj as RevisionItemView;
      return item != null && (item.RulebaseName.ToLower().Contains(_taskModelFilter.ToLower()) || item.RevisionDescription.ToLower().Contains(_taskModelFilter.ToLower()));
    }

    private void ButtonApplyClick(object sender, RoutedEventArgs e)
    {
      // An empty name leaves the dialog open with nothing changed; whitespace alone passes.
      if (NameTextBox.Text != string.Empty)
      {
        Revision.Item.RevisionDescription = NameTextBox.Text;
        // Rebuilt from every checked record, including rows hidden by the search filter.
        Revision.Item.AssignedRevisions.Clear();
        foreach (RevisionItemView item in RuleRevisionRecords)
        {
          if (item.IsChecked)
          {
            Revision.Item.AddRevision(item.Item);
          }
        }
        foreach (RevisionItemView item in TaskModelsRevisionRecords)
        {
          if (item.IsChecked)
          {
            Revision.Item.AddRevision(item.Item);
          }
        }

        // Setting DialogResult closes a window opened with ShowDialog.
        DialogResult = true;
      }
    }

    private void ButtonCancelClick(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
      Close();
    }

    private void CloudCheckboxClick(object sender, RoutedEventArgs e)
    {
      if (sender is CheckBox ckb && ckb.Tag is RevisionItemView revItem)
      {
        // The checkbox binds OneWay, so the row's flag changes only here; Tag carries the row
        // item.
        revItem.IsChecked = ckb.IsChecked ?? false;
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(string propertyName)
    {
      var handler = PropertyChanged;
      if (handler != null)
        handler(this, new PropertyChangedEventArgs(propertyName));
    }

    private void SearchRulebaseTextBox_OnKeyUp(object sender, KeyEventArgs e)
    {
      if (!string.IsNullOrWhiteSpace(this.SearchRulebaseTextBox.Text))
      {
        _rulebaseFilter = this.SearchRulebaseTextBox.Text;
        this.GroupAndFilterRulebases(true);
      }
      else
      {
        this.GroupAndFilterRulebases(false);
      }

      RuleGroupedList.Refresh();
      // The view object was replaced, so the grid sees it only through this notification.
      OnPropertyChanged("RuleGroupedList");
    }

    private void SearchTaskModelTextBox_OnKeyUp(object sender, KeyEventArgs e)
    {
      if (!string.IsNullOrWhiteSpace(this.SearchTaskModelTextBox.Text))
      {
        _taskModelFilter = this.SearchTaskModelTextBox.Text;
        this.GroupAndFilterTaskModels(true);
      }
      else
      {
        this.GroupAndFilterTaskModels(false);
      }

      TaskModelGroupedList.Refresh();
      OnPropertyChanged("TaskModelGroupedList");
    }

    private void FromDatePicker_OnSelectedDateChanged(object sender, SelectionChangedEventArgs e)
    {
      if (this.FromDatePicker.SelectedDate.HasValue)
      {
        // Writes straight into Revision.Item, so a cancelled edit keeps the new date. Clearing the
        // picker leaves the previous value.
        this.Revision.Item.From = this.FromDatePicker.SelectedDate.Value.Year * 100 + this.FromDatePicker.SelectedDate.Value.Month;
      }
    }

    private void ToDatePicker_OnSelectedDateChanged(object sender, SelectionChangedEventArgs e)
    {
      if (this.ToDatePicker.SelectedDate.HasValue)
      {
        this.Revision.Item.To = this.ToDatePicker.SelectedDate.Value.Year * 100 + this.ToDatePicker.SelectedDate.Value.Month;
      }
    }
  }
}
