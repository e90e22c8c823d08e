/*
 * Wraps a RevisionItem for binding: RevisionId, RulebaseName and RevisionDescription read and
 * write straight through to Item and raise PropertyChanged on set, while IsChecked lives on the
 * wrapper and raises nothing.
 */
namespace GALDALOR.ShipRules.RuleDiagram.Controls.Revisions
{
  using System.ComponentModel;
  using System.Windows;
  using GALDALOR.ShipRules.Common.Model.Revisions;

  public class RevisionItemView : INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    public RevisionItem Item { get; set; }

    public bool IsChecked { get; set; }

    public int RevisionId
    {
      get => Item.RevisionId;
      set
      {
        Item.RevisionId = value;
        OnPropertyChanged("RevisionId");
      }
    }

    public string RulebaseName
    {
      get => Item.RulebaseName;
      set
      {
        Item.RulebaseName = value;
        OnPropertyChanged("RulebaseName");
      }
    }

    public string RevisionDescription
    {
      get => Item.RevisionDescription;
      set
      {
        Item.RevisionDescription = value;
        OnPropertyChanged("RevisionDescription");
      }
    }

    /// <summary>
    /// Recomputed from Item on each read: id 0 gives Hidden, any other id Visible, e.g. 3 gives
    /// Visible.
    /// </summary>
    public Visibility VisibleMode
    {
      get
      {
        if (Item.RevisionId == 0)
        {
          return Visibility.Hidden;
        }
        return Visibility.Visible;
      }
    }

    /// <summary>
    /// Starts with a fresh RevisionItem so the pass-through properties have a non-null Item to
    /// read.
    /// </summary>
    public RevisionItemView()
    {
      Item = new RevisionItem();
    }

    protected virtual void OnPropertyChanged(string propertyName)
    {
      var h = PropertyChanged;
      if (h != null)
      {
        h(this, new PropertyChangedEventArgs(propertyName));
      }
    }
  }
}
