/*
 * Binds a PULSData model to a generated property editor and manages named data sets stored inside
 * that model. SetThisModel takes PULSData from the supplied model when it is a PULSBaseModel, and
 * DoInit then subscribes to PULSData change events, so PULSData has to be set before init.
 * GeneratePropertyList turns a parameter list into groups of editor rows whose bindings are string
 * paths such as "PULSData.PULS<Name>". Selecting another data set goes through DoRefresh, which
 * saves the current workspace into the old set and deserializes the new set's stored text into the
 * rules data. Toolbar clicks create, delete or sort sets, open a profile dialog whose result is
 * written back to the stiffener fields, or refresh curves.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.GenericDataControl.Interface;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Hull.ProfileWindows;
using System.Windows;
using Microsoft.VisualBasic;


namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.ViewModels
{
  /// <summary>
  /// Derived view models supply VM. Most members here dereference PULSData without a check, so they
  /// need it to be set first.
  /// </summary>
  public abstract class PULSBaseViewModel<VM> : GenericBaseViewModel<VM> , IPULSBaseViewModel
  {
    #region Properties
    /// <summary>
    /// Shared state for the whole class: every binding path built below that starts with
    /// "PULSData." resolves against this object.
    /// </summary>
    public PULSData PULSData { get; set; }

    /// <summary>
    /// Returns null while PULSData is unset, because of the null-conditional access.
    /// </summary>
    [XmlIgnore]
    public ObservableCollection<string> RulesErrorList => PULSData?.RulesErrorList;

    [XmlIgnore]
    public ObservableCollection<GenericDataBaseModel.RulesMissingEntry> RulesMissingEntryList => PULSData?.RulesMissingEntryList;

    #endregion

    #region Constructors
    protected PULSBaseViewModel()
    {
      TopTitle = "PULS calculation according ...";
    }
    #endregion

    #region Methods
    /// <summary>
    /// If the model is not a PULSBaseModel, PULSData keeps whatever value it already had.
    /// </summary>
    protected override void SetThisModel(VM model)
    {
      base.SetThisModel(model);

      PULSBaseModel baseModel = thisModel as PULSBaseModel;
      if (baseModel != null)
      {
        PULSData = baseModel.PULSData;
      }
    }

    /// <summary>
    /// Gives the base class PULSData as its generic data model, or null when there is no model or
    /// it is not a PULSBaseModel.
    /// </summary>
    protected override GenericDataBaseModel GetModel()
    {
      if (thisModel != null)
      {
        PULSBaseModel baseModel = thisModel as PULSBaseModel;

        if (baseModel != null)
        {
          return baseModel.PULSData;
        }
      }

      return null;
    }

    /// <summary>
    /// PULSData must be non-null here, because it is dereferenced directly.
    /// </summary>
    public override void UnsubscribeRulesDataProperyChange()
    {
      PULSData.PropertyChanged -= ModelDataPropertyChanged;
    }

    /// <summary>
    /// Removing the handler before adding it leaves exactly one subscription on repeated init,
    /// since removing a handler that is not attached does nothing. Subscribing before base.DoInit
    /// means changes raised during base initialization already reach ModelDataPropertyChanged.
    /// </summary>
    protected override void DoInit()
    {
      PULSData.PropertyChanged -= ModelDataPropertyChanged;
      PULSData.PropertyChanged += ModelDataPropertyChanged;
      base.DoInit();
      OnInitCompositeMaterial();
      ModelDataAutoPropertyChangedRefresh();
      DoInitPost();
    }

    /// <summary>
    /// Callback for "table" rows. It receives the whole list, the current parameter and the open
    /// group by ref, so it can add rows or replace the group that the loop continues filling.
    /// </summary>
    public delegate void GenerateTablePropertyList(ParameterInfoList iParameterInfoList, ParameterInfo iParameterInfo, ref ItemGroup iItemGroup);

    /// <summary>
    /// Walks the parameters in order. Each "title" closes the open group into PropertyList and
    /// starts a new one, and other types append rows to the open group. For example, title A,
    /// double X, title B, bool Y yields two groups: A holding X, and B holding Y.
    /// </summary>
    public void GeneratePropertyList(
      ParameterInfoList iParameterInfoList, GenerateTablePropertyList iGenerateTablePropertyList = null)
    {
      ItemGroup itemGroup = null;

      foreach (ParameterInfo iParameterInfo in iParameterInfoList)
      {
        // For Name "Length" these give "PULSLength", "PULSLength.LengthList", "PULSLength.Name",
        // "mPULSLength" and "PULSData.PULSLengthIsVisible".
        string itemID = "PULS" + iParameterInfo.Name;
        string tListName = "PULS" + iParameterInfo.Name + "." + iParameterInfo.Name + "List";
        string tName = "PULS" + iParameterInfo.Name + ".Name";
        string tAutoRefresh = "mPULS" + iParameterInfo.Name;
        string sVisibilityName = "PULSData.PULS" + iParameterInfo.Name + "IsVisible";
        string sAutoRefresh = "true";
        string sEnableName = "";
        string sName = "PULS" + iParameterInfo.Name + "IsEnabled";
        // Reflection on PULSData's runtime type decides whether a row gets an IsEnabled binding.
        // Only a property named PULS<Name>IsEnabled produces one; otherwise the empty string makes
        // the rows below skip setting IsEnabled.
        if (PULSData.GetType().GetProperty(sName) != null) {
            sEnableName = "PULSData.PULS" + iParameterInfo.Name + "IsEnabled";
        } else
        {
            sEnableName = "";
        }

        // Non-input parameters get an empty auto-refresh path. The same flag also makes text,
        // numeric and boolean rows read-only further down.
        if (!iParameterInfo.InputParameter) 
        { 
            sAutoRefresh = ""; 
        }

        // A title row adds no entry of its own; it only flushes the previous group and opens a new
        // one whose visibility follows PULS<Name>IsVisible.
        if (iParameterInfo.Type == "title")
        {
          if (itemGroup != null)
          {
            PropertyList.Add(itemGroup);
          }

          itemGroup = new ItemGroup()
          {
            GroupHeader = iParameterInfo.Text, 
            IsVisible = sVisibilityName
          };
        }

        else if (iParameterInfo.Type == "notice")
        {
          // Notices are bound under PULSData and get no read-only or auto-refresh setting.
          DataEntry noticeData = new DataEntry(Properties.Resources.ResourceManager, "PULSData.PULS" + iParameterInfo.Name)
          {
            PropertyType = DataEntry.EPropertyType.Notice                                                
          };
          if (sEnableName != "")
          {
            noticeData.IsEnabled = sEnableName;                                                          
          }
          itemGroup.ItemsCollection.Add(noticeData);
        }

        else if (iParameterInfo.Type == "comment")
        {
          DataEntry commentData = new DataEntry(Properties.Resources.ResourceManager, "PULSData.PULS" + iParameterInfo.Name)
          {
            PropertyType = DataEntry.EPropertyType.Comment
          };

          itemGroup.ItemsCollection.Add(commentData);
        }

        else if (iParameterInfo.Type == "table")
        {
          // Without a callback, "table" parameters produce nothing.
          if (iGenerateTablePropertyList != null)
          {
            iGenerateTablePropertyList.Invoke(iParameterInfoList, iParameterInfo, ref itemGroup);
          }
        }

        else if (iParameterInfo.Type == "string" && iParameterInfo.ItemSource.Length > 0)
        {
          // This branch must stay ahead of the plain "string" branch, because both match Type
          // "string"; a non-empty ItemSource picks the combo box. Its paths lack the "PULSData."
          // prefix, and its auto-refresh path is set whether or not the parameter is an input.
          DataEntry inputData = new DataEntry(Properties.Resources.ResourceManager, itemID)
          {
            PropertyType = DataEntry.EPropertyType.ComboBox,
            ComboBoxItemsSource = tListName,
            ComboBoxSelectedValuePath = "Name",                                                                
            ComboBoxDisplayMemberPath = "Name",
            Tooltip = tName,
            TooltipKind = DataEntry.ETooltipKind.Text,
            AutoPropertyChangeRefresh = tAutoRefresh
          };
          if (sEnableName != "")
          {
            inputData.IsEnabled = sEnableName;
          }
          itemGroup.ItemsCollection.Add(inputData);
        }

        else if (iParameterInfo.Type == "string")
        {
          // Free-text row, editable only for input parameters.
          DataEntry inputData = new DataEntry(Properties.Resources.ResourceManager, "PULSData.PULS" + iParameterInfo.Name)
          {
            PropertyType = DataEntry.EPropertyType.Text,
            IsReadOnly = iParameterInfo.InputParameter ? "false" : "true",                                       
            AutoPropertyChangeRefresh = sAutoRefresh                                                          
          };
          if (sEnableName != "")
          {
            inputData.IsEnabled = sEnableName;                                                                 
          }
          itemGroup.ItemsCollection.Add(inputData);
        }

        else if (iParameterInfo.Type == "separator")
        {
          // A separator carries no resource key or binding.
          DataEntry inputData = new DataEntry()
          {
            PropertyType = DataEntry.EPropertyType.Separator
          };

          itemGroup.ItemsCollection.Add(inputData);
        }

        else if (iParameterInfo.Type == "double")
        {
          // The "double" and "int" branches build identical Numeric rows; only the Type string
          // differs.
          DataEntry inputData = new DataEntry(Properties.Resources.ResourceManager, "PULSData.PULS" + iParameterInfo.Name)
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            IsReadOnly = iParameterInfo.InputParameter ? "false" : "true",
            AutoPropertyChangeRefresh = sAutoRefresh,
            IsVisible = sVisibilityName
          };
          if (sEnableName != "")
          {
            inputData.IsEnabled = sEnableName;
          }
          itemGroup.ItemsCollection.Add(inputData);
        }

        else if (iParameterInfo.Type == "int")
        {
          DataEntry inputData = new DataEntry(Properties.Resources.ResourceManager, "PULSData.PULS" + iParameterInfo.Name)
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            IsReadOnly = iParameterInfo.InputParameter ? "false" : "true",                           
            AutoPropertyChangeRefresh = sAutoRefresh,
            IsVisible = sVisibilityName
          };
          if (sEnableName != "")
          {
            inputData.IsEnabled = sEnableName;
          }
          itemGroup.ItemsCollection.Add(inputData);
        }

        else if (iParameterInfo.Type == "bool")
        {
          // Boolean rows follow the same read-only, refresh, visibility and enable rules as the
          // numeric ones.
          DataEntry inputData = new DataEntry(Properties.Resources.ResourceManager, "PULSData.PULS" + iParameterInfo.Name)
          {
            PropertyType = DataEntry.EPropertyType.Boolean,
            IsReadOnly = iParameterInfo.InputParameter ? "false" : "true",                            
            AutoPropertyChangeRefresh = sAutoRefresh,
            IsVisible = sVisibilityName
          };

          if (sEnableName != "")
          {
            inputData.IsEnabled = sEnableName;
          }
          itemGroup.ItemsCollection.Add(inputData);
        }

        else if (iParameterInfo.Type == "preview-right")
        {
          // Goes into the right-hand collection. It draws from the "DrawingCanvases" path, takes
          // its title from the "GH_DesignOfRudder" resource key, and is excluded from reports.
          DataEntry newItemGroup = new DataEntry(Properties.Resources.ResourceManager, "PULSData.PULS" + iParameterInfo.Name)
          {
            DrawingCanvases = "DrawingCanvases",
            DataTitle = new DataEntry(Properties.Resources.ResourceManager, "GH_DesignOfRudder"),
            Reportable = false
          };
          itemGroup.ItemsCollectionRight.Add(newItemGroup);
        }


        else if (iParameterInfo.Type == "image-right")
        {
          // Same as the preview row, except it shows an image bound to the parameter's own path.
          DataEntry newItemGroup = new DataEntry(Properties.Resources.ResourceManager, "PULSData.PULS" + iParameterInfo.Name)
          {
            Image = "PULSData.PULS" + iParameterInfo.Name,
            DataTitle = new DataEntry(Properties.Resources.ResourceManager, "GH_DesignOfRudder"),
            Reportable = false
          };
          itemGroup.ItemsCollectionRight.Add(newItemGroup);
        }

      }

      // Adds the last open group, which no later title would flush.
      PropertyList.Add(itemGroup);
    }

    protected override void ModelDataAutoPropertyChangedRefresh()
    {
      base.ModelDataAutoPropertyChangedRefresh();
    }

    /// <summary>
    /// A change of the selected data set is sent to Refresh instead of the base handler; DoRefresh
    /// below treats that name specially.
    /// </summary>
    protected override void ModelDataPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "PULSSetEntry")
      {
          Refresh(e.PropertyName);
      }
      else
      {
          base.ModelDataPropertyChanged(sender, e);
      }
    }

    /// <summary>
    /// Prefix used to turn model property names into binding paths under PULSData.
    /// </summary>
    protected override string PropertyName4Transform()
    {
      return "PULSData.";
    }

    /// <summary>
    /// Besides the base notifications, this also notifies the bindings for the data-set selector
    /// and its list.
    /// </summary>
    protected override void OnPropertyChangedAll()
    {
      base.OnPropertyChangedAll();
      RaisePropertyChanged("PULSData");
      RaisePropertyChanged("PULSSetEntry");
      RaisePropertyChanged("RuleSetEntryList");
    }

    protected override void DoRefresh(string propertyName)
    {
      // The set switch runs only when the new entry differs from the recorded old one. For
      // example, going from "Default" to "Rule Set 1" stores the current workspace in Default and
      // loads Rule Set 1's stored text.
      if (propertyName == "PULSSetEntry" && !PULSData.PULSSetEntry.Equals(PULSData.GetOldRuleSetEntry()))
      {
        PULSPart part = (PULSPart)PULSData.GetWorkspace().CurrentItem;
        // If the old entry is not in the list (index -1), nothing is saved or loaded, but the view
        // is still updated below.
        int iOldRuleSetIndex = PULSData.RuleSetEntryList.IndexOf(PULSData.GetOldRuleSetEntry());

        if (iOldRuleSetIndex >= 0)
        {
          // Saves the current workspace before anything is replaced, so edits made under the old
          // set are kept.
          PULSData.RuleSetEntryList.ElementAt(iOldRuleSetIndex).DataSet = part.WorkSpace2DataSetString();
          int iNewRuleSetIndex = PULSData.RuleSetEntryList.IndexOf(PULSData.PULSSetEntry);
          // The stored text is written into a memory stream for the deserializer. Flush pushes the
          // writer's buffered characters into the stream, and Seek rewinds to the start so reading
          // begins at the first character.
          Stream stream = new MemoryStream();
          StreamWriter sw = new StreamWriter(stream);
          sw.Write(PULSData.RuleSetEntryList[iNewRuleSetIndex].DataSet);
          sw.Flush();
          stream.Seek(0, SeekOrigin.Begin);
          PULSPart newPart = (PULSPart)ServiceContainer.Current.Resolve<IConceptCategorySerializationService>().Deserialize(typeof(PULSPart), stream);
          // Copies the stored rules data into PULSData but leaves the three named properties
          // alone, so the current selection and the set list are not overwritten by the copies
          // saved inside the data set.
          PULSData.SetRulesData(newPart.RulesDataChild, new string[] { "PULSSetEntry", "RuleSetEntryList", "ActualItemList" });
          // Clears the combo selection and then sets it again to the newly selected entry.
          PULSData.SetComboRuleSetEntryWithoutRuleSetEntry(null);
          PULSData.SetComboRuleSetEntryWithoutRuleSetEntry(PULSData.PULSSetEntry);
        }

        UpdateModelViewDependingOnData();
        RaisePropertyChanged("PULSData");
      }
      else
      {
        base.DoRefresh(propertyName);
      }
    }

    /// <summary>
    /// The toolbar is built only when the base list generation succeeds.
    /// </summary>
    protected override bool GeneratePropertyList()
    {
      if (!base.GeneratePropertyList())
      {
        return false;
      }

      CreateToolbarList();
      return true;
    }

    /// <summary>
    /// Same base generation, but without adding the toolbar.
    /// </summary>
    protected bool GeneratePropertyListProperties()
    {
      if (!base.GeneratePropertyList())
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Builds one toolbar group with two buttons. Their enabled state is bound to
    /// PULSData.IsProfileLibrary and PULSData.IsRefreshCurves.
    /// </summary>
    private void CreateToolbarList()
    {
      DataEntry toolbarItem = null;
      // Toolbuttons 
      ToolbarItemGroup toolbarItemGroup = new ToolbarItemGroup();

      toolbarItem = new DataEntry(Properties.Resources.ResourceManager, "PULSData.tProfileLibrary")
      {
        PropertyType = DataEntry.EPropertyType.Button,
        Tooltip = "Open profile library",
        IsEnabled = "PULSData.IsProfileLibrary"
      };
      toolbarItemGroup.ItemsCollection.Add(toolbarItem);

      toolbarItem = new DataEntry(Properties.Resources.ResourceManager, "PULSData.tRefreshCurves")
      {
        PropertyType = DataEntry.EPropertyType.Button,
        Tooltip = "Refresh plot of all curves",
        IsEnabled = "PULSData.IsRefreshCurves"
      };
      toolbarItemGroup.ItemsCollection.Add(toolbarItem);

      ToolbarPropertyList.Add(toolbarItemGroup);
    }

    /// <summary>
    /// Writes the rules, warnings and errors in that order, each through its own WriteLine.
    /// </summary>
    public override void DumpIndividualData(StreamWriter iDumpFile)
    {
      iDumpFile.WriteLine(PULSData.RulesListToString());
      iDumpFile.WriteLine(PULSData.RulesWngListToString());
      iDumpFile.WriteLine(PULSData.RulesErrListToString());
    }

    #endregion

    #region Eventhandler
    /// <summary>
    /// Dispatches on the button's Content text. Senders that are not a Button are ignored.
    /// </summary>
    public void ToolbarButton_Click(object sender, RoutedEventArgs e)
    {
      var button = sender as System.Windows.Controls.Button;

      if (button != null)
      {
        string tag = button.Content.ToString();
        PULSPart part = (PULSPart)PULSData.GetWorkspace().CurrentItem;

        if (tag == "Create")
        {
          string newRuleSetName;
          // The workspace is saved into the current set first, so the new set copies the latest
          // edits.
          PULSData.PULSSetEntry.DataSet = part.WorkSpace2DataSetString();
          // Proposes a name from the current count upward until it is unused. With two sets, "Rule
          // Set 2" is proposed, or "Rule Set 3" if that name is taken.
          int iIndex = PULSData.RuleSetEntryList.Count;

          do
          {
            newRuleSetName = "Rule Set " + iIndex.ToString();
            iIndex++;

          } while (PULSData.RuleSetEntryList.Where(item => item.Name == newRuleSetName).Count() > 0);

          // Interaction.InputBox returns an empty string when the user cancels.
          newRuleSetName = Interaction.InputBox("Set data set name", "Set data set name", newRuleSetName);
          bool RuleExist = PULSData.RuleSetEntryList.Where(item => item.Name == newRuleSetName).Count() > 0;
          // A new unique name adds a copy of the current set and selects it. An existing name only
          // selects that set. An empty name changes nothing, though the workspace is still
          // reloaded from the selected set below.
          if (newRuleSetName != "" && !RuleExist)
          {
            PULSData.RuleSetEntryList.Add(new PULSSetEntry() { Name = newRuleSetName, Description = newRuleSetName, DataSet = string.Copy(PULSData.PULSSetEntry.DataSet) });
            PULSData.SetRuleSetEntryWithoutRefresh(PULSData.RuleSetEntryList[PULSData.RuleSetEntryList.Count - 1]);
          }
          else if (newRuleSetName != "")
          {
            foreach (PULSSetEntry ruleSetEntry in PULSData.RuleSetEntryList)
            {
              if (ruleSetEntry.Name == newRuleSetName)
              {
                PULSData.SetRuleSetEntryWithoutRefresh(ruleSetEntry);
              }
            }
          }
          // Reloads the workspace from whichever set is now selected.
          int iSelectedIndex = PULSData.RuleSetEntryList.IndexOf(PULSData.PULSSetEntry);
          part.DataSetString2Workspace(PULSData, iSelectedIndex, false);
          RaisePropertyChanged("PULSData");
        }

        else if (tag == "Delete")
        {
          string deleteRuleSetName = PULSData.PULSSetEntry.Name;
          // The set named "Default" can never be deleted, and the others only after the user
          // confirms with OK.
          if (deleteRuleSetName != "Default" && MessageBox.Show("Delete data set " + deleteRuleSetName + "?", "Delete data set", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
          {
            foreach (PULSSetEntry ruleSetEntry in PULSData.RuleSetEntryList)
            {
              if (ruleSetEntry.Name == deleteRuleSetName)
              {
                // Selection moves to the first entry before removal. The break right after Remove
                // stops the foreach before it touches the modified collection again.
                PULSData.PULSSetEntry = PULSData.RuleSetEntryList[0];
                PULSData.RuleSetEntryList.Remove(ruleSetEntry);
                break;
              }
            }

            part.DataSetString2Workspace(PULSData, 0, false);
            RaisePropertyChanged("PULSData");
          }
        }

        else if (tag == "Sort")
        {
          List<PULSSetEntry> sortedArray = new List<PULSSetEntry>();
          // Saves the workspace into the current set before reordering.
          PULSData.PULSSetEntry.DataSet = part.WorkSpace2DataSetString();
          // Target order keeps the first entry first and sorts the rest by name, with "Default"
          // excluded.
          sortedArray = PULSData.RuleSetEntryList.OrderBy(item => item.Name).Where(n => n.Name != "Default").ToList();
          sortedArray.Insert(0, PULSData.RuleSetEntryList[0]);
          int i = sortedArray.Count() - 1;
          int iIndex = -1;

          // Rearranges in place with Move, working down from the end and rechecking a position
          // until it matches. For example, [Default, C, A, B] becomes [Default, C, B, A], then
          // [Default, A, C, B], then [Default, A, B, C].
          while (i >= 0)
          {
            if (PULSData.RuleSetEntryList[i] != sortedArray[i])
            {
              iIndex = sortedArray.IndexOf(PULSData.RuleSetEntryList[i]);
              PULSData.RuleSetEntryList.Move(i, iIndex);
            }
            else
            {
              i--;
            }
          }

          // After sorting, the first entry is selected and the workspace is reloaded from it.
          PULSData.PULSSetEntry = PULSData.RuleSetEntryList[0];

          part.DataSetString2Workspace(PULSData, 0, false);
          RaisePropertyChanged("PULSData");
        }

        else if (tag == "Profile library")
        {
          // Current stiffener values go out by ref and come back changed only if the dialog
          // returns a profile. Eccentricity is passed by value, used only to choose the starting
          // type, and never written back.
          string stiffTypeText = PULSData.PULSStiffenerType;
          double h = PULSData.PULSStiffenerHeight;
          double tw = PULSData.PULSWebThickness;
          double bf = PULSData.PULSFlangeWidth;
          double tf = PULSData.PULSFlangeThickness;
          double eCC = PULSData.PULSFlangeEccentricity;

          OpenProfileLibrary(ref stiffTypeText, ref h, ref tw, ref bf, ref tf, eCC);

          PULSData.PULSStiffenerType = stiffTypeText;
          PULSData.PULSStiffenerHeight = h;
          PULSData.PULSWebThickness = tw;
          PULSData.PULSFlangeWidth = bf;
          PULSData.PULSFlangeThickness = tf;
          RaisePropertyChanged("PULSData");
          UpdateModelViewDependingOnData();
        }

        else if (tag == "Refresh capacity curves") 
        {
          // "PULS_CapacityCurveType" is not the data-set name, so it takes the base DoRefresh
          // path.
          DoRefresh("PULS_CapacityCurveType");
        }
      }
    }
    #endregion

    #region EventHandler

    /// <summary>
    /// For "User defined", the starting type is guessed from the dimensions. If flange thickness,
    /// flange width and eccentricity are all below 0.1 in magnitude, it is FB; if only eccentricity
    /// is, HP; otherwise Angle. For example, tf=12, bf=100, eCC=0 gives HP. Unrecognized text gets
    /// a default-constructed profile.
    /// </summary>
    private void OpenProfileLibrary(ref string stiffTypeText, ref double h, ref double tw, ref double bf, ref double tf, double eCC)
    {
      StiffenerProfile iStiffenerToOpen;
      if (stiffTypeText == "Flatbar")
      {
        iStiffenerToOpen = new StiffenerProfile(ProfileType.FB);
      }
      else if (stiffTypeText == "T-profile")
      {
        iStiffenerToOpen = new StiffenerProfile(ProfileType.HP);
      }
      else if (stiffTypeText == "Angle")
      {
        iStiffenerToOpen = new StiffenerProfile(ProfileType.Angle);
      }
      else if (stiffTypeText == "User defined")
      {
        if (Math.Abs(tf) < 0.1 && Math.Abs(bf) < 0.1 && Math.Abs(eCC) < 0.1)
        {
          iStiffenerToOpen = new StiffenerProfile(ProfileType.FB);
        }
        else if (Math.Abs(eCC) < 0.1)
        {
          iStiffenerToOpen = new StiffenerProfile(ProfileType.HP);
        }
        else
        {
          iStiffenerToOpen = new StiffenerProfile(ProfileType.Angle);
        }
      }
      else
      {
        iStiffenerToOpen = new StiffenerProfile();
      }
      // Seeds the dialog with the current dimensions in millimetres.
      iStiffenerToOpen.Dimension.ProfileHeightInMillimeter = h;
      iStiffenerToOpen.Dimension.WebThicknessInMillimeter = tw;
      iStiffenerToOpen.Dimension.FlangeWidthInMillimeter = bf;
      iStiffenerToOpen.Dimension.FlangeThicknessInMillimeter = tf;

      // The dialog is modal; its choice is read back from SelectedStiffener once it closes, and
      // null leaves all ref values untouched.
      ProfileSelectionForm selectionForm = new ProfileSelectionForm { SelectedStiffener = iStiffenerToOpen };
      selectionForm.ShowDialog();
      iStiffenerToOpen = selectionForm.SelectedStiffener;

      if (iStiffenerToOpen != null)
      {
        // Values written back come from the equivalent simplified corroded profile, not the
        // selection itself. If that profile is null, nothing is written.
        StiffenerProfile profileUsed = iStiffenerToOpen.ResultsForDisplay.EquivSimplifiedCorrodedProfile;
        if (profileUsed != null)
        {
          if (profileUsed.ProfileType == ProfileType.Angle)
          {
              stiffTypeText = "Angle";
          }
          else if (profileUsed.ProfileType == ProfileType.FB)
          {
              stiffTypeText = "Flatbar";
          }
          else if (profileUsed.ProfileType == ProfileType.HP)
          {
              stiffTypeText = "T-profile";
          }
          else
          {
              stiffTypeText = "User defined";
              // An unmapped profile type falls back to "User defined" and shows a message box.
              MessageBox.Show("Did not recognize stiffener type selected in profile dialog. Setting user defined");
          }
          h = profileUsed.Dimension.ProfileHeightInMillimeter;
          tw = profileUsed.Dimension.WebThicknessInMillimeter;
          // Flange width and thickness are rounded to one decimal with midpoints away from zero,
          // so 12.25 becomes 12.3. Height and web thickness are copied unrounded.
          bf = Math.Round(profileUsed.Dimension.FlangeWidthInMillimeter, 1, MidpointRounding.AwayFromZero);
          tf = Math.Round(profileUsed.Dimension.FlangeThicknessInMillimeter, 1, MidpointRounding.AwayFromZero);
        }

      }
    }
    #endregion

    #region Composite Material

    protected void OnInitCompositeMaterial()
    {
    }

    /// <summary>
    /// Adds a table header with NumberOfChilds 5, followed by exactly five column entries: name,
    /// grade, description, REH and K. The paths here carry no "PULSData." prefix. Name and K are
    /// always read-only, while description and REH are read-only as bound to "FixMaterial".
    /// </summary>
    protected ItemGroup AddMaterialTable(ItemGroup itemGroup)
    {
      DataEntry cell = new DataEntry(Properties.Resources.ResourceManager, "MaterialList")
      {
        NumberOfChilds = 5,
        PropertyType = DataEntry.EPropertyType.Table,
        TableIsInteractive = false,
        IsEnabled = "IsEnabled"
      };

      itemGroup.ItemsCollection.Add(cell);

      cell = new DataEntry(Properties.Resources.ResourceManager, "MaterialName")
      {
        PropertyType = DataEntry.EPropertyType.Text,
        IsReadOnly = "true",
        TableColumnWidth = 120
      };

      itemGroup.ItemsCollection.Add(cell);

      cell = new DataEntry(Properties.Resources.ResourceManager, "MaterialGrade")
      {
        PropertyType = DataEntry.EPropertyType.ComboBox,
        ComboBoxItemsSource = "MaterialGradesList",
        ComboBoxSelectedValue = "MaterialGrade",
        TableColumnWidth = 100
      };

      itemGroup.ItemsCollection.Add(cell);

      cell = new DataEntry(Properties.Resources.ResourceManager, "MaterialDescription")
      {
        PropertyType = DataEntry.EPropertyType.Text,
        IsReadOnly = "FixMaterial",
        TableColumnWidth = 120
      };

      itemGroup.ItemsCollection.Add(cell);

      cell = new DataEntry(Properties.Resources.ResourceManager, "REH")
      {
        PropertyType = DataEntry.EPropertyType.Numeric,
        IsReadOnly = "FixMaterial",
        TableColumnWidth = 60
      };

      itemGroup.ItemsCollection.Add(cell);

      cell = new DataEntry(Properties.Resources.ResourceManager, "K")
      {
        PropertyType = DataEntry.EPropertyType.Numeric,
        IsReadOnly = "true",
        TableColumnWidth = 60
      };

      itemGroup.ItemsCollection.Add(cell);

      return itemGroup;
    }

    #endregion
  }
}
