#region usings
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel;
using static GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel.New3DBeamProfManInputViewModel;
using static GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS;
using GALDALOR.Nauticus.Hull.RuleCalculator.View;
using log4net;

#endregion

namespace GALDALOR.Nauticus.Hull.RuleCalculator.ViewModel
{
  public class ProfilesListViewModel : ViewModelBase
  {
    #region Private & Internal Fields

    private readonly MainViewModel _mainViewModel;
    private ProfilesListView _profListView;
    private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    private static SynchronizationContext _syncContext;

    #endregion

    #region Constructor
    public ProfilesListViewModel(MainViewModel mainViewModel)
    {
      _mainViewModel = mainViewModel;

      Init();
    }
    #endregion

    #region Init
    private void Init()
    {
      // This will be called at the beginning on the UI thread.
      Log.InfoFormat("Starting: {0}", MethodBase.GetCurrentMethod());
      // Construction must happen on the UI thread or it throws. The field is static, so each new
      // instance overwrites it.
      _syncContext = SynchronizationContext.Current;
      if (_syncContext == null)
      {
        throw new Exception("No SynchronizationContext!");
      }

    }

    #endregion

    #region Public & Internal Methods

    /// <summary> Called when a new file is opened. </summary>
    public void OnOpenFile(ProfilesListView profView)
    {
      if (profView == null)
      {
        return;
      }

      _profListView = profView;
      // Clearing first stops a reopened file from appending to the previous file's profiles.
      profView.profList.ViewModel.ClearAllProfileItems();

      ObservableCollection< ProfileListItem> profileList = profView.profList.ViewModel.ProfileList;
      if (profileList != null)
      {

        // Add profiles read from the database.
        ProfileListDataTable dataTable = _mainViewModel.Dataset.ProfileList;

        if (dataTable != null)
        {
          // Table row order becomes list order, which HasChanges and OnSaveFile rely on.
          foreach (ProfileListRow plr in dataTable.Rows)
          {

            // Copy plr (data table row) to a result profile list item read by getter.
            ProfileListItem profItem = new ProfileListItem()
            {
              Id = plr.TableRowId,
              Name = plr.Name,
              Dim = plr.Dim,
              Parameters = plr.Parameters,
              Description = plr.Description,
              Corrosions = plr.Corrosions
            };

            // Convert number to profile type.
            ProfileType profTypeNo = (ProfileType)plr.ProfileTypeNo;

            // Add profile item and profile type integer to view.
            profView.profList.ViewModel.AddProfileItem(profTypeNo, profItem);
          }
        }

        // Add default item(s) if empty at this point.
        if (profileList.Count == 0)
        {
          // Added only when the table gave no rows. Dim lists outer diameter then thickness, each
          // followed by '/', matching the Parameters text of 100 mm and 10 mm.
          ProfileListItem profItem = new ProfileListItem()
          {
            Id = 1,
            Name = "Default profile",
            Dim = "100.0/10.0/",  // Hard-coded magic string!!! (Based on DefaultProfData2.xml inner text)
            Parameters = "Outer Diameter=100 [mm], Thickness=10 [mm]",  // Hard-coded magic string!!!
            Description = "Circular Tube",  // Hard-coded magic string!!!
            Corrosions = "0 / 0 / Rule0"  // Hard-coded magic string!!!
          };
          const ProfileType profTypeNo = ProfileType.CircularTube;
          profView.profList.ViewModel.AddProfileItem(profTypeNo, profItem);
        }

        // Refresh.
        profView.profList.ViewModel.OnPropertyChanged("ProfileList");
      }
    }

    /// <summary> Called when the edit view is opened. </summary>
    public void OnEditFile(PSMEdit editView)
    {
      if (editView == null)
      {
        return;
      }

      if (_profListView != null)
      {
        if (editView.profList.ViewModel != null)
        {
          // Cleared so repeated edits do not duplicate entries.
          editView.profList.ViewModel.ClearAllProfileItems();

          // 1) Copy current local profile list item and (numbered) type for each list entry to edit view.
          for (int i = 0; i < _profListView.profList.ViewModel.ProfileList.Count; i++)
          {
            ProfileListItem localProfItem = _profListView.profList.ViewModel.ProfileList[i];
            // The type is looked up by index, so list positions must line up with the stored
            // types.
            ProfileType profTypeNo = _profListView.profList.ViewModel.ProfileTypeNumberForListItem(i);

            // 2) Add profile list item to edit view.
            editView.profList.ViewModel.AddProfileItem(profTypeNo, localProfItem);
          }

          // 4) Refresh.
          editView.profList.ViewModel.OnPropertyChanged("ProfileList");
          // Tells the delete command to re-evaluate after the list was replaced.
          editView.profList.ViewModel.OnPropertyChanged("CanDelete");

        }
      }
    }

    /// <summary> Determine if the list of profiles differ from that in the data set. </summary> 
    /// <returns> true if changed </returns>
    public bool HasChanges()
    {
      // If OnOpenFile has not run, _profListView is null; the exception lands in the catch and no
      // changes are reported.
      try
      {
        ProfileListDataTable profDataTable = _mainViewModel.Dataset.ProfileList;
        if (profDataTable != null)
        {
          // A count mismatch returns before the row loop, so indexing ProfileList by rowNo below
          // stays in range. On a new project the default profile gives this mismatch (table 0
          // rows, list 1), so changes are reported.
          if (profDataTable.Count != _profListView.profList.ViewModel.ProfileList.Count)
          {
            return true;
          }
          else
          {
            int rowNo = 0;
            foreach (ProfileListRow plr in profDataTable.Rows)
            {
              ProfileListItem pli = _profListView.profList.ViewModel.ProfileList[rowNo];
              // Rows are matched by position, so the same profiles in a different order count as a
              // change.
              if ((pli.Id != plr.TableRowId) ||
                  (pli.Name != plr.Name) ||
                  (pli.Dim != plr.Dim) ||
                  (pli.Parameters != plr.Parameters) ||
                  (pli.Description != plr.Description) ||
                  (pli.Corrosions != plr.Corrosions))
              {
                return true;
              }
              rowNo++;
            }
          }
        }
      }
      catch (Exception)
      {
        return false;
      }
      return false;
    }

    /// <summary> Called when a file is saved. </summary> 
    public void OnSaveFile()
    {
      if (_profListView == null)
      {
        return;
      }

      ObservableCollection<ProfileListItem> profileList = _profListView.profList.ViewModel.ProfileList;

      // 3) Add all profiles in the view to a temporary data table for serialization with the pressure project.
      ProfileListDataTable dataTable = _mainViewModel.Dataset.ProfileList;

      // Without a data table nothing is written.
      if (dataTable != null)
      {
        // The table is rebuilt in view order with the items' own Ids, so a following HasChanges
        // finds no difference.
        dataTable.Clear();

        for (int i = 0; i < profileList.Count; i++)
        {
          ProfileListItem profItem = profileList[i];
          ProfileType profTypeNo = _profListView.profList.ViewModel.ProfileTypeNumberForListItem(i);

          // Copy profile list item to profile list DTable.
          dataTable.AddProfileListRow((int)profTypeNo, profItem.Id, profItem.Name, profItem.Dim, profItem.Parameters, profItem.Description, profItem.Corrosions);
        }
      }
    }
    #endregion
    #region Public Properties

    internal MainViewModel mainViewModel
    {
      get { return _mainViewModel; }
    }


    /// <summary> Determines if the profile list is visible or not. Visible only for RV5 and HSLC. </summary>
    public Visibility DisplayProfileList
    {
      get { return _mainViewModel.IsRV5 || _mainViewModel.IsHSLC ? Visibility.Visible : Visibility.Collapsed; }
    }
    #endregion
  }
}
