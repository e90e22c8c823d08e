/*
 * Keeps a stiffener in step with the profile chosen from a dropdown. The dropdown's names come
 * from the profiles marked as selected in the workspace's libraries, sorted, with a "Get more
 * profiles..." entry appended after sorting. Setting SelectedProfile goes through ChangeProfile.
 * It either opens the stiffener library to pick a new profile or takes a listed name, and then
 * copies that profile's web and flange dimensions, type and name into the first property entry of
 * CurrentStiffener. _selectedProfile and _previousProfile are shared by all methods, and the
 * previous name serves as a fallback when the current one does not resolve. When no library
 * profile is selected, the list is rebuilt around a default 100 by 10 millimetre flat bar.
 */
namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Media.Converters;

    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.StructuralModel;
    using GALDALOR.Commons.StructuralModel.Helpers;
    using GALDALOR.Commons.StructuralModel.Model;
    using GALDALOR.Commons.StructuralModelConcept.Commands;
    using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
    using GALDALOR.Nauticus.Hull.ProfileWindows;
    using GALDALOR.Nauticus.Libraries.Plugin.Model;
    using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
    using GALDALOR.Nauticus.Scantlings.Plugin.Views;

    using OBBEBEX.Sigma.ApplicationCore;

    /// <summary>
    /// Abstract base that gives derived classes the profile dropdown, the material and the panel
    /// side used for preview graphics, on top of AddScantlingsObjectsViewModelBase.
    /// </summary>
    public abstract class AddStiffenersViewModelBase : AddScantlingsObjectsViewModelBase
    {
        /// <summary>
        /// Name currently shown in the dropdown. ChangeProfile, UpdateProfileList and
        /// InitDefaultStiffener write it directly rather than only through SelectedProfile, so no
        /// change notification follows those writes unless the caller raises one.
        /// </summary>
        protected string _selectedProfile;
        /// <summary>
        /// Name selected before the current one. SetProfileDimensionFromSelection reads it when
        /// _selectedProfile does not resolve to a library profile, and uses it for ProfileName when
        /// _selectedProfile is empty.
        /// </summary>
        protected string _previousProfile;
        private int _material;

        /// <summary>
        /// Gets the CurrentStiffener.
        /// </summary>
        public Stiffener CurrentStiffener { get; private set; }

        #region Dropdown

        /// <summary>
        /// Gets or sets the selectable profiles.
        /// </summary>
        public string SelectedProfile
        {
            get
            {
                return this._selectedProfile;
            }

            // The value is never stored here: ChangeProfile decides whether _selectedProfile
            // changes, so after a rejected name the notifications below make bindings read back
            // the old one. Both notifications are raised here, which is why ChangeProfile calls
            // UpdateProfileList with false.
            set
            {
                ChangeProfile(value);
                RaisePropertyChanged(nameof(this.ProfileShortList));
                RaisePropertyChanged(nameof(this.SelectedProfile));
            }
        }

        /// <summary>
        /// Gets or sets the profile short list.
        /// </summary>
        public ObservableCollection<string> ProfileShortList { get; set; }

        #endregion Dropdown

        /// <summary>
        /// Gets or sets the material.
        /// </summary>
        public int Material
        {
            get
            {
                return this._material;
            }

            // Raises the notification on every assignment, including when the value is unchanged.
            set
            {
                this._material = value;
                RaisePropertyChanged(nameof(this.Material));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddStiffenersViewModelBase" /> class.
        /// </summary>
        protected AddStiffenersViewModelBase()
        {
            // The stiffener and the empty list must exist before LoadProfiles runs. With adjust
            // set, RetrieveStiffenerProfileSelection writes into CurrentStiffener's first entry
            // and assigns SelectedProfile, and ChangeProfile only takes that name when
            // ProfileShortList is non-null.
            using (new InitializationScope())
            {
                this.CurrentStiffener = StructuralModelCommands.CreateDefaultStiffener();
                this.Material = -1; // Setting default to undefined.
                this.ProfileShortList = new ObservableCollection<string>();
                this.LoadProfiles();
            }
        }

        /// <summary>
        /// Merges the workspace's selected profile names into ProfileShortList without duplicates,
        /// and along the way makes the first selected profile the current one. Any exception is
        /// logged and swallowed, leaving the list as far as it was built.
        /// </summary>
        protected void LoadProfiles()
        {
            try
            {
                var newStiffenerProfiles = this.RetrieveStiffenerProfileSelection(true);
                foreach (var profile in newStiffenerProfiles)
                {
                    if (!ProfileShortList.Contains(profile))
                    {
                        ProfileShortList.Add(profile);
                    }
                }

                // Sorting builds a new collection that replaces the property. The sentinel entry
                // is added afterwards so it stays at the bottom instead of being sorted among the
                // names.
                ProfileShortList = new ObservableCollection<string>(ProfileShortList.OrderBy(i => i));
                if (!ProfileShortList.Contains("Get more profiles..."))
                {
                    ProfileShortList.Add("Get more profiles...");
                }
            }
            catch (Exception e)
            {
                LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), e);
            }
        }

        /// <summary>
        /// Changes the profile. This thing is recursive!
        /// </summary>
        /// <param name="newValue"></param>
        public void ChangeProfile(string newValue)
        {
            // The scope is held until the method returns, so it also covers the nested
            // UpdateProfileList and SetProfileDimensionFromSelection calls.
            using var suppressOnSelectionChange = new InitializationScope();
            // The sentinel entry names no profile; choosing it opens the stiffener library so a
            // profile not yet listed can be picked.
            if (newValue == "Get more profiles...")
            {
                var stiffenerLibrary = new StiffenerLibrary();
                stiffenerLibrary.SelectNewStiffenerFromLibrary();
                // Nothing was picked, so the list is rebuilt without notifications and the current
                // selection is kept. The caller's setter raises the notifications afterwards.
                if (stiffenerLibrary.SelectedStiffener == null)
                {
                    // Just leave.
                    this.UpdateProfileList(false);
                    return;
                }

                // make sure we have an entry
                if (this.CurrentStiffener.ProfilePropertyEntries.Count == 0)
                {
                    this.CurrentStiffener.ProfilePropertyEntries.Add(new ProfilePropertiesEntry());
                }

                var stiffenerProfile = stiffenerLibrary.SelectedStiffenerProfile;
                var stiffenerProfileName = StiffenerProfileUtilities.CreateProfileName(stiffenerProfile);
                var profileProperties = this.CurrentStiffener.ProfilePropertyEntries[0].Properties;

                // The picked profile's dimensions, type and name go into the first property entry.
                // IsTBar is true only for the SymmetricFlatBar category.
                profileProperties.WebHeight.ValueInMillimeter = stiffenerProfile.Dimension.ProfileHeightInMillimeter;
                profileProperties.WebThickness.ValueInMillimeter = stiffenerProfile.Dimension.WebThicknessInMillimeter;
                profileProperties.FlangeBreadth.ValueInMillimeter = stiffenerProfile.Dimension.FlangeWidthInMillimeter;
                profileProperties.FlangeThickness.ValueInMillimeter = stiffenerProfile.Dimension.FlangeThicknessInMillimeter;
                profileProperties.ProfileName = stiffenerProfileName;
                profileProperties.ProfileType = (int)stiffenerProfile.ProfileType;
                profileProperties.IsTBar = stiffenerProfile.Category == ProfileCategory.SymmetricFlatBar;

                // add the new profile to our list if it was not there yet
                if (!StiffenerLibrary.CheckSelectionProfile(stiffenerProfile))
                {
                    stiffenerProfile.Selection = true;
                    StiffenerLibrary.AddNewProfile(stiffenerProfile);
                }

                this._previousProfile = this._selectedProfile;
                this._selectedProfile = stiffenerProfileName;
                // Refreshed without notifications because the SelectedProfile setter raises them
                // after this returns. If the new name is in the list it stays selected; otherwise
                // UpdateProfileList falls back to the first listed profile.
                this.UpdateProfileList(false);
            }
            else
            {
                // A listed name is taken only when the list exists and the workspace has an active
                // profile selection. Otherwise _selectedProfile keeps its old value and the
                // stiffener is not touched.
                if (this.ProfileShortList != null && StiffenerLibrary.WorkspaceHasActiveProfileSelection())
                {
                    this._previousProfile = this._selectedProfile;
                    this._selectedProfile = newValue;
                    SetProfileDimensionFromSelection();
                }
            }
        }

        private void SetProfileDimensionFromSelection()
        {
            // suppressOnSelectionChange will prevent an infinite recursion
            using var suppressOnSelectionChange = new InitializationScope();
            // With no stiffener there is nothing to write to.
            if (this.CurrentStiffener == null)
            {
                return;
            }

            // make sure we have an entry
            if (this.CurrentStiffener.ProfilePropertyEntries.Count == 0)
            {
                this.CurrentStiffener.ProfilePropertyEntries.Add(new ProfilePropertiesEntry());
            }

            // Example: if _selectedProfile no longer resolves but _previousProfile names an
            // existing profile, the dimensions come from the previous profile. The name written is
            // still _selectedProfile unless that is null or empty. If neither name resolves, the
            // entry is left unchanged.
            var stiffenerProfile = StiffenerProfileUtilities.GetStiffenerProfileFromString(this._selectedProfile);
            if (stiffenerProfile == null && !string.IsNullOrEmpty(this._previousProfile))
            {
                stiffenerProfile = StiffenerProfileUtilities.GetStiffenerProfileFromString(this._previousProfile);
            }

            if (stiffenerProfile != null)
            {
                this.CurrentStiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMillimeter = stiffenerProfile.Dimension.ProfileHeightInMillimeter;
                this.CurrentStiffener.ProfilePropertyEntries[0].Properties.WebThickness.ValueInMillimeter = stiffenerProfile.Dimension.WebThicknessInMillimeter;
                this.CurrentStiffener.ProfilePropertyEntries[0].Properties.FlangeBreadth.ValueInMillimeter = stiffenerProfile.Dimension.FlangeWidthInMillimeter;
                this.CurrentStiffener.ProfilePropertyEntries[0].Properties.FlangeThickness.ValueInMillimeter = stiffenerProfile.Dimension.FlangeThicknessInMillimeter;
                this.CurrentStiffener.ProfilePropertyEntries[0].Properties.ProfileType = (int)stiffenerProfile.ProfileType;
                this.CurrentStiffener.ProfilePropertyEntries[0].Properties.ProfileName = string.IsNullOrEmpty(this._selectedProfile) ? this._previousProfile : this._selectedProfile;
                this.CurrentStiffener.ProfilePropertyEntries[0].Properties.IsTBar = stiffenerProfile.Category == ProfileCategory.SymmetricFlatBar;
            }
        }

        /// <summary>
        /// Rebuilds ProfileShortList from the workspace's selected profiles and changes
        /// CurrentStiffener only when the current name is missing from them. Pass false when the
        /// caller raises the notifications itself, as the SelectedProfile setter does after
        /// ChangeProfile.
        /// </summary>
        public void UpdateProfileList(bool raisePropertyChanged = true)
        {
            using var suppressOnSelectionChange = new SuspendDataFlowServiceScope(true);
            // With adjust false, the retrieval only reads names and does not change the current
            // profile.
            var stiffenerProfiles = this.RetrieveStiffenerProfileSelection(false);
            // The current name is saved before Clear and written back only if non-empty, so a null
            // or empty selection stays as it was.
            var selectedProfile = string.Empty;
            if (this.SelectedProfile != null)
            {
                selectedProfile = this._selectedProfile;
            }

            this.ProfileShortList.Clear();
            if (selectedProfile != string.Empty)
            {
                this._selectedProfile = selectedProfile;
            }

            if (stiffenerProfiles != null && stiffenerProfiles.Count > 0)
            {
                bool foundSelectedProfile = false;
                foreach (var stiffenerProfile in stiffenerProfiles)
                {
                    if (!foundSelectedProfile && this.SelectedProfile != null && this.SelectedProfile == stiffenerProfile)
                    {
                        foundSelectedProfile = true;
                    }

                    this.ProfileShortList.Add(stiffenerProfile);
                }

                // Example: with library names ["HP 200x10", "FB 100 x 10.0"] and a current name of
                // "L 150x90", no match is found. The first name in library order, "HP 200x10",
                // becomes both current and previous, and its dimensions are copied into the
                // stiffener. The pick happens before sorting, so it is not necessarily the
                // alphabetically first name.
                if (!foundSelectedProfile)
                {
                    this._selectedProfile = this.ProfileShortList.ElementAt(0);
                    this._previousProfile = this.SelectedProfile;

                    if (this.CurrentStiffener.ProfilePropertyEntries.Count == 0)
                    {
                        this.CurrentStiffener.ProfilePropertyEntries.Add(new ProfilePropertiesEntry());
                    }

                    SetProfileDimensionFromSelection();
                    if (raisePropertyChanged)
                    {
                        RaisePropertyChanged(nameof(this.SelectedProfile));
                    }
                }
            }
            else
            {
                // No profile is selected in the workspace, so the stiffener is reset to the
                // default flat bar, which also puts its name into the list.
                InitDefaultStiffener();
                if (raisePropertyChanged)
                {
                    RaisePropertyChanged(nameof(this.SelectedProfile));
                }
            }

            // As in LoadProfiles, sorting replaces the collection and the sentinel is appended
            // after it.
            this.ProfileShortList = new ObservableCollection<string>(this.ProfileShortList.OrderBy(i => i));

            if (!this.ProfileShortList.Contains("Get more profiles..."))
            {
                this.ProfileShortList.Add("Get more profiles...");
            }

            if (raisePropertyChanged)
            {
                RaisePropertyChanged(nameof(this.ProfileShortList));
                RaisePropertyChanged(nameof(this.SelectedProfile));
            }
        }

        private void InitDefaultStiffener()
        {
            // Called only from UpdateProfileList when no library profile is selected. The old
            // stiffener's entries are emptied before a new default stiffener replaces it.
            this.CurrentStiffener.ProfilePropertyEntries.Clear();
            this.CurrentStiffener = StructuralModelCommands.CreateDefaultStiffener();

            // Hands the library a 100 by 10 millimetre flat bar, flagged as selected, through
            // CheckSelectionProfile.
            StiffenerLibrary.CheckSelectionProfile(new StiffenerProfile(ProfileType.FB)
            {
                Dimension =
                {
                    FlangeWidthInMillimeter = 0.0,
                    FlangeThicknessInMillimeter = 0.0,
                    ProfileHeightInMillimeter = 100.0,
                    WebThicknessInMillimeter = 10.0
                },
                isNeo = true,
                Selection = true
            });

            // Goes through the setter, so ChangeProfile runs and notifications are raised whatever
            // the caller's raisePropertyChanged is. The name is also added to the list directly
            // because UpdateProfileList has just cleared it.
            this.SelectedProfile = "FB 100 x 10.0";
            this._previousProfile = this.SelectedProfile;

            this.ProfileShortList.Add("FB 100 x 10.0");
        }

        private List<string> RetrieveStiffenerProfileSelection(bool adjust = false)
        {
            // Returns the names of profiles whose Selection flag is set, in library order. The
            // list is empty when there is no PluginWorkspace or no profiles are found.
            var newProfiles = new List<string>();
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (!(workspaceService?.CurrentWorkspace is PluginWorkspace workspace))
            {
                return newProfiles;
            }

            // Profiles come from the workspace's first Libraries child; a missing child gives
            // null, which is handled below.
            var allStiffenerProfiles = (workspace.Children.FirstOrDefault(x => x is GALDALOR.Nauticus.Libraries.Plugin.Model.Libraries) as GALDALOR.Nauticus.Libraries.Plugin.Model.Libraries)?.GetAllProfiles();

            if (allStiffenerProfiles == null || allStiffenerProfiles.Count <= 0)
            {
                return newProfiles;
            }

            foreach (StiffenerProfile newProfile in allStiffenerProfiles)
            {
                if (newProfile.Selection)
                {
                    var name = StiffenerProfileUtilities.CreateProfileName(newProfile);

                    // With adjust set, only the first selected profile is copied into the
                    // stiffener and made current. Clearing adjust afterwards means later profiles
                    // only add their names.
                    if (adjust)
                    {
                        // make sure we have an entry
                        if (this.CurrentStiffener.ProfilePropertyEntries.Count == 0)
                        {
                            this.CurrentStiffener.ProfilePropertyEntries.Add(new ProfilePropertiesEntry());
                        }

                        var profileProperties = this.CurrentStiffener.ProfilePropertyEntries[0].Properties;

                        profileProperties.WebHeight.ValueInMillimeter = newProfile.Dimension.ProfileHeightInMillimeter;
                        profileProperties.WebThickness.ValueInMillimeter = newProfile.Dimension.WebThicknessInMillimeter;
                        profileProperties.FlangeBreadth.ValueInMillimeter = newProfile.Dimension.FlangeWidthInMillimeter;
                        profileProperties.FlangeThickness.ValueInMillimeter = newProfile.Dimension.FlangeThicknessInMillimeter;
                        profileProperties.ProfileName = name;
                        profileProperties.ProfileType = (int)newProfile.ProfileType;
                        profileProperties.IsTBar = newProfile.Category == ProfileCategory.SymmetricFlatBar;

                        // Assigning through the setter runs ChangeProfile, which may leave
                        // _selectedProfile unchanged; _previousProfile then takes whatever the
                        // getter returns.
                        SelectedProfile = name;
                        this._previousProfile = this.SelectedProfile;
                        adjust = false;
                    }

                    newProfiles.Add(StiffenerProfileUtilities.CreateProfileName(newProfile));
                }
            }

            return newProfiles;
        }

        /// <summary>
        /// Always reports success and takes the side from CurrentStiffener.PanelSide.
        /// </summary>
        internal override bool TryGetPanelSideForPreviewGraphics(out PanelSides panelSide)
        {
            panelSide = CurrentStiffener.PanelSide.Value;
            return true;
        }

    }
}
