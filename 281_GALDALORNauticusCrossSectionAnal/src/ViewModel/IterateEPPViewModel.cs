/*
 * Holds the panel, plate and stiffener values for an iteration view and keeps a sorted list of
 * stiffener profile names to choose from. UpdateProfileList builds that list from the profiles
 * marked as selected in the workspace's Libraries child, or uses a single flat bar when there are
 * none, and adds a "Get more profiles..." entry after sorting. Setting SelectedProfile goes
 * through ChangeProfile, which either opens the stiffener library for that extra entry and
 * rebuilds the list, or stores a listed name. Both methods write the backing fields directly and
 * mostly leave change notification to their callers, so the list and the selection are announced
 * together.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;

using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Helpers;

using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
using GALDALOR.Nauticus.RuleCalculations;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel
{
    public class IterateEPPViewModel : Observable, IDisposable
    {
        private bool _isEPP;
        private bool _isStiffener;
        private string _panelId;
        private string _panelScriptId;
        private string _plateId;
        private string _eppId;
        private string _stiffenerScriptId;
        private double _yieldStress;
        private double _shortSide;
        private double _longSide;
        private string _stiffenerType;
        private string _stiffenerDimension;
        private double _bendingSpan;
        private double _shearSpan;
        /// <summary>
        /// Replaced by a new sorted instance on each rebuild, so views have to re-read it after the
        /// "ProfileShortList" notification rather than keep the old collection.
        /// </summary>
        private ObservableCollection<string> _profileShortList = new ObservableCollection<string>();
        private string _selectedProfile;
        /// <summary>
        /// Records the selection held before each change made by ChangeProfile or by a fallback
        /// choice in UpdateProfileList.
        /// </summary>
        private string _previousProfile;

        /// <summary>
        /// Builds the list at once, so SelectedProfile already holds a listed name or the flat bar
        /// before any view binds to it.
        /// </summary>
        public IterateEPPViewModel()
        {
            ProfileShortList = new ObservableCollection<string>();

            UpdateProfileList(true);

            RaisePropertyChanged("ProfileShortList");
            RaisePropertyChanged("SelectedProfile");
        }

        /// <summary>
        /// Rebuilds the profile list from the library selection, keeping the current choice when it
        /// is still listed and otherwise picking one. Pass false when the caller raises the
        /// notifications itself, as ChangeProfile does before the SelectedProfile setter raises
        /// them.
        /// </summary>
        public void UpdateProfileList(bool raisePropertyChanged = true)
        {
            using(new SuspendDataFlowServiceScope(true, false))
            {
                var collection = RetrieveStiffenerProfileSelection();
                var current = "";
                if (SelectedProfile != null)
                    current = _selectedProfile;
                _profileShortList.Clear();
                if (current != "")
                    _selectedProfile = current;

                if (collection != null && collection.Count > 0)
                {
                    var foundSelection = false;
                    foreach (var item in collection)
                    {
                        // Marks whether the current choice is still among the library's selected
                        // profiles; only then is it kept.
                        if (!foundSelection && SelectedProfile != null && SelectedProfile == item)
                            foundSelection = true;

                     ProfileShortList.Add(item);
                    }

                    if (!foundSelection)
                    {
                        // The first name in library order is picked, not the first after sorting.
                        // Example: the library gives "L 200" then "FB 100" and the old choice "HP
                        // 300" is gone, so "L 200" becomes selected while the list reads FB 100, L
                        // 200, Get more profiles...
                        _selectedProfile = ProfileShortList.ElementAt(0);
                        _previousProfile = SelectedProfile;

                        if (raisePropertyChanged)
                        {
                            RaisePropertyChanged("SelectedProfile");
                        }
                    }
                }
                else
                {
                    // With no profiles selected in any library, a flat bar of 100 x 10.0 is used
                    // as the only choice. The backing field is set directly, so ChangeProfile does
                    // not run here.
                    _selectedProfile = "FB 100 x 10.0";
                    _previousProfile = SelectedProfile;

                    ProfileShortList.Add("FB 100 x 10.0");
                    if (raisePropertyChanged)
                    {
                        RaisePropertyChanged("SelectedProfile");
                    }
                }

                // Sorting makes a new collection and replaces the field; the selection has already
                // been chosen by this point.
                ProfileShortList = new ObservableCollection<string>(ProfileShortList.OrderBy(i => i));
                // Appended after sorting so it sits at the end; the Contains check keeps it from
                // being added twice.
                if (!ProfileShortList.Contains("Get more profiles..."))
                {
                    ProfileShortList.Add("Get more profiles...");
                }

                if (raisePropertyChanged)
                {
                    RaisePropertyChanged("ProfileShortList");
                    RaisePropertyChanged("SelectedProfile");
                }
            }
        }

        /// <summary>
        /// Returns the display names of profiles whose Selection flag is set, in library order.
        /// Gives an empty list when there is no workspace service or plugin workspace, no Libraries
        /// child, or no profiles, which makes UpdateProfileList use the flat bar.
        /// </summary>
        private List<string> RetrieveStiffenerProfileSelection()
        {
            var profileList = new List<string>();
            // The null-conditional covers an unresolved service, and the cast gives null for any
            // workspace that is not a PluginWorkspace.
            var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>()
                ?.CurrentWorkspace as PluginWorkspace;
            if (workspace == null)
            {
                return profileList;
            }

            var libs = workspace.Children.FirstOrDefault(x => x is GALDALOR.Nauticus.Libraries.Plugin.Model.Libraries) as GALDALOR.Nauticus.Libraries.Plugin.Model.Libraries;
            var StiffenersGlobalObservableCollectionSource = libs?.GetAllProfiles();

            if (StiffenersGlobalObservableCollectionSource == null || StiffenersGlobalObservableCollectionSource.Count <= 0)
            {
                return profileList;
            }

            foreach (var profile in StiffenersGlobalObservableCollectionSource)
            {
                if (profile.Selection)
                    profileList.Add(StiffenerProfileUtilities.CreateProfileName(profile));
            }

            return profileList;
        }

        #region Public Properties
        public bool IsEPP
        {
            get { return _isEPP; }
            set
            {
                // Each setter returns before SetField when the new value equals the stored one;
                // the same pattern repeats in the properties below.
                if (value.Equals(_isEPP)) return;
                SetField(ref _isEPP, value, "IsEPP");
            }
        }

        public bool IsStiffener
        {
            get { return _isStiffener; }
            set
            {
                if (value.Equals(_isStiffener)) return;
                SetField(ref _isStiffener, value, "IsStiffener");
            }
        }

        /// <summary>
        /// Plain auto-property, so changing it raises no notification, unlike the flags above.
        /// </summary>
        public bool IsTrvStiffener { get; set; }

        public string PanelId
        {
            get { return _panelId; }
            set
            {
                if (value.Equals(_panelId)) return;
                SetField(ref _panelId, value, "PanelId");
            }
        }

        public string PanelScriptId
        {
            get { return _panelScriptId; }
            set
            {
                if (value.Equals(_panelScriptId)) return;
                SetField(ref _panelScriptId, value, "PanelScriptId");
            }
        }

        public string PlateId
        {
            get { return _plateId; }
            set
            {
                if (value.Equals(_plateId)) return;
                SetField(ref _plateId, value, "PlateId");
            }
        }

        public string EPPId
        {
            get { return _eppId; }
            set
            {
                if (value.Equals(_eppId)) return;
                SetField(ref _eppId, value, "EPPId");
            }
        }

        public string StiffenerScriptId
        {
            get { return _stiffenerScriptId; }
            set
            {
                if (value.Equals(_stiffenerScriptId)) return;
                SetField(ref _stiffenerScriptId, value, "StiffenerScriptId");
            }
        }

        public double YieldStress
        {
            get { return _yieldStress; }
            set
            {
                if (value.Equals(_yieldStress)) return;
                SetField(ref _yieldStress, value, "YieldStress");
            }
        }

        public double ShortSide
        {
            get { return _shortSide; }
            set
            {
                if (value.Equals(_shortSide)) return;
                SetField(ref _shortSide, value, "ShortSide");
            }
        }

        public double LongSide
        {
            get { return _longSide; }
            set
            {
                if (value.Equals(_longSide)) return;
                SetField(ref _longSide, value, "LongSide");
            }
        }

        public string StiffenerType
        {
            get { return _stiffenerType; }
            set
            {
                if (value.Equals(_stiffenerType)) return;
                SetField(ref _stiffenerType, value, "StiffenerType");
            }
        }

        public string StiffenerDimension
        {
            get { return _stiffenerDimension; }
            set
            {
                if (value.Equals(_stiffenerDimension)) return;
                SetField(ref _stiffenerDimension, value, "StiffenerDimension");
            }
        }

        public double BendingSpan
        {
            get { return _bendingSpan; }
            set
            {
                if (value.Equals(_bendingSpan)) return;
                SetField(ref _bendingSpan, value, "BendingSpan");
            }
        }

        public double ShearSpan
        {
            get { return _shearSpan; }
            set
            {
                if (value.Equals(_shearSpan)) return;
                SetField(ref _shearSpan, value, "ShearSpan");
            }
        }

        /// <summary>
        /// The setter raises no notification; UpdateProfileList and the SelectedProfile setter
        /// raise "ProfileShortList" after replacing or changing the list.
        /// </summary>
        public ObservableCollection<string> ProfileShortList
        {
            get { return _profileShortList; }
            set { _profileShortList = value; }
        }

        /// <summary>
        /// Applies a choice from the list. The "Get more profiles..." entry is never stored as the
        /// selection: it opens the stiffener library seeded with the current profile, and a picked
        /// profile becomes current. Any other name is stored only when the list exists and the
        /// library reports an active profile selection; otherwise the old choice stays.
        /// </summary>
        public void ChangeProfile(string newValue)
        {
            using(new InitializationScope(false, false))
            {
                if (newValue == "Get more profiles...")
                {
                    var newStiffnerFromLibrary = new StiffenerLibrary
                    {SelectedStiffenerProfile = StiffenerProfileUtilities.GetStiffenerProfileFromString(_selectedProfile)};
                    newStiffnerFromLibrary.SelectNewStiffenerFromLibrary();

                    // A null SelectedStiffener is treated as no pick, so the list is rebuilt
                    // around the unchanged selection.
                    if (newStiffnerFromLibrary.SelectedStiffener == null)
                    {
                        UpdateProfileList(false);
                        return;
                    }

                    var stiffenerProfile = newStiffnerFromLibrary.SelectedStiffenerProfile;
                    var profileName = StiffenerProfileUtilities.CreateProfileName(stiffenerProfile);

                    // A profile not yet flagged as selected is flagged and added, so
                    // RetrieveStiffenerProfileSelection returns it and the rebuild below lists the
                    // new name.
                    if (StiffenerLibrary.CheckSelectionProfile(stiffenerProfile) == false)
                    {
                        stiffenerProfile.Selection = true;
                        StiffenerLibrary.AddNewProfile(stiffenerProfile);
                    }

                    _previousProfile = _selectedProfile;
                    _selectedProfile = profileName;

                    // Raises no notifications here; the SelectedProfile setter raises them once
                    // ChangeProfile returns.
                    UpdateProfileList(false);
                }
                else
                {
                    if (ProfileShortList != null && StiffenerLibrary.WorkspaceHasActiveProfileSelection())
                    {
                        _previousProfile = _selectedProfile;
                        _selectedProfile = newValue;
                    }
                }
            }
        }

        /// <summary>
        /// Setting runs ChangeProfile and then raises both notifications even when the choice was
        /// refused, so a bound view re-reads the stored selection and the rebuilt list.
        /// </summary>
        public string SelectedProfile
        {
            get { return _selectedProfile; }
            set
            {
                ChangeProfile(value);

                RaisePropertyChanged("ProfileShortList");
                RaisePropertyChanged("SelectedProfile");
            }
        }

        public RuleCalculationsInprocService RuleCalculationsInprocService { get; set; }

        #endregion Public Properties

        /// <summary>
        /// Releases nothing; the class holds no resources of its own.
        /// </summary>
        public void Dispose()
        {
        }

    }
}
