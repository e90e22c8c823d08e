/*
 * Backs a property panel for a CalcModel. A selection message carrying a CalcModel starts Init,
 * and DoInit rebuilds PropertyList as two item groups. The first group pairs read-only values
 * taken from WindowData.ShipData with editable WindowData values beside them, next to a sketch
 * image. The second group is an interactive table bound to WindowData.WindowCalcDataList, with one
 * entry per column. Model changes to five named properties go to Refresh, and DoRefresh
 * re-notifies the view only when WindowData.Refresh reports a change.
 */
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.ModelCore;
using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Properties;
using GALDALOR.Nauticus.Commons.PresentationCore;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.ViewModels
{
	/// <summary>
	/// Used to open tables.
	/// </summary>
	public class CalcViewModel : WindowBaseViewModel<CalcModel>
		{
		/// <summary>
		/// Overrides the method used to calculate values when some parameters are changed.
		/// </summary>
		protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
			{
			}

		/// <summary>
		/// Runs for a named property and does its work only when WindowData.Refresh, given
		/// thisModel and that name, returns true. On false nothing is raised and error matching is
		/// skipped, so the view keeps what it shows.
		/// </summary>
		protected override void DoRefresh(string propertyName)
			{
			if (WindowData.Refresh(thisModel, propertyName))
				{
				// Raises the notification for the whole PropertyList rather than for the single
				// property, so views bound to the list re-read it.
				RaisePropertyChanged(() => PropertyList);
				// Error matching comes after the list notification and gets the same property name
				// that triggered the refresh.
				ErrorMatching(WindowData, propertyName);
				}
			}
		protected override void ModelDataPropertyChanged(object sender, PropertyChangedEventArgs e)
			{
			// Matching is by exact, case-sensitive string. A renamed model property would no
			// longer equal any of these five names and would fall through to the base handler
			// instead of Refresh.
			if (e.PropertyName == "RudderId" || e.PropertyName == "ProfileType" || e.PropertyName == "RudderArrang" || e.PropertyName == "RudderType" || e.PropertyName == "GeometryRudderList")
				Refresh(e.PropertyName);
			else
				base.ModelDataPropertyChanged(sender, e);
			}

		/// <summary>
		/// This method updates the view model when selection of another model is changed.
		/// </summary>
		protected override void DoSelectionChanged(SelectionChanged selMessage)
			{
			// The type test guards the cast. A null selection or any other selected type leaves
			// this view model as it is, and after a passing test the 'as' cast cannot yield null.
			if (selMessage.Selected is CalcModel)
				Init(selMessage.Selected as CalcModel);
			}

		/// <summary>
		/// Get the image stored in the Class
		/// </summary>
		private static readonly BitmapImage BitmapSketch = new BitmapImage(new Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.WindowCalculationsPlugin;component/Resources/Images/Sketch.png"));

		/// <summary>
		/// Gets the image.
		/// </summary>
		public BitmapImage Sketch { get { return BitmapSketch; } private set { } }
		/// <summary>
		/// This method creates the tables of attributes that are prompted when selecting a node
		/// </summary> 
		protected override bool GeneratePropertyList()
			{
			// The base list step must succeed first. On false no groups are added here and false
			// is passed on to the caller.
			if (!base.GeneratePropertyList()) return false;

			// Column widths for the window table. width1 (40) is used by 12 columns such as
			// WindowId and the coordinates, width2 (60) by 10 columns such as X, XLC and the
			// pressure values, and width3 (100) by the three combo boxes and Remarks. That makes
			// 26 columns in all.
			int width1 = 40, width2 = 60, width3 = 100;



			// First group: ship data, with a two-column body on the left and the sketch on the
			// right.
			ItemGroup group = new ItemGroup
				{
				GroupHeader = Resources.GH_ShipData
				};
			// The Image value "Sketch" is the name of this view model's Sketch property. That
			// property always returns the same static BitmapImage.
			group.ItemsCollectionRight.Add(new DataEntry { Image = "Sketch" });
			// Opens a two-column block that the EndDataColumns entry at the end of the group
			// closes. Every entry in between picks a side with DataColumn 0 or 1.
			DataEntry dataEntry = new DataEntry
				{
				PropertyType = DataEntry.EPropertyType.Separator,
				NumberOfDataColumns = 2	
				};
			group.ItemsCollection.Add(dataEntry);

			// Column headers come from resource keys. CH_Proposed heads column 0 and CH_Override
			// heads column 1, matching the read-only and editable sides below.
			dataEntry = new DataEntry(Resources.ResourceManager, "CH_Proposed", null)
				{
				PropertyType = DataEntry.EPropertyType.Notice,
				DataColumn = 0,
				};
			group.ItemsCollection.Add(dataEntry);
			dataEntry = new DataEntry(Resources.ResourceManager, "CH_Override", null)
				{
				PropertyType = DataEntry.EPropertyType.Notice,
				DataColumn = 1
				};
			group.ItemsCollection.Add(dataEntry);

		


			// Entries here mostly come in pairs: a read-only ShipData value in column 0, then the
			// WindowData property in column 1 that can hold a different value. IsReadOnly and
			// AutoPropertyChangeRefresh are set as the string "true", not as bools.
			dataEntry = new DataEntry(Resources.ResourceManager, "WindowData.ShipData.MainDimensions.Lll", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				DataColumn = 0, 
				IsReadOnly = "true"
				};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, "WindowData.Lll", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				DataColumn = 1, 
				AutoPropertyChangeRefresh = "true"
				};
			group.ItemsCollection.Add(dataEntry);

			// Cbll has no column-0 partner, so it occupies column 1 alone.
			dataEntry = new DataEntry(Resources.ResourceManager, "WindowData.Cbll", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				DataColumn = 1,
				AutoPropertyChangeRefresh = "true"
				};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, "WindowData.ShipData.MainDimensions.L", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				DataColumn = 0,
				IsReadOnly = "true"
				};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, "WindowData.ScantLen", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				DataColumn = 1,
				AutoPropertyChangeRefresh = "true"
				};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, "WindowData.ShipData.MainDimensions.Cb", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				DataColumn = 0,
				IsReadOnly = "true"
				};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, "WindowData.Cb", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				DataColumn = 1,
				AutoPropertyChangeRefresh = "true",
				};
			group.ItemsCollection.Add(dataEntry);


			// HN is the only numeric column-1 entry in this group without
			// AutoPropertyChangeRefresh, and like Cbll it has no column-0 partner.
			dataEntry = new DataEntry(Resources.ResourceManager, "WindowData.HN", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				DataColumn = 1,
				};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, "WindowData.ShipData.ApplicableRules.ServiceCode", null)
				{
				PropertyType = DataEntry.EPropertyType.Text,
				DataColumn = 0,
				IsReadOnly = "true"
				};
			group.ItemsCollection.Add(dataEntry);
			// The combo box list comes from the ServiceCode value itself
			// (ServiceCode.ServiceCodeList). Items show their Name, the selection binds to
			// ServiceCode, and the tooltip binds to Name as text.
			dataEntry = new DataEntry(Resources.ResourceManager, "WindowData.ServiceCode", null)
				{
				PropertyType = DataEntry.EPropertyType.ComboBox,
				ComboBoxItemsSource = "WindowData.ServiceCode.ServiceCodeList",
				ComboBoxSelectedValue = "ServiceCode",
				ComboBoxDisplayMemberPath = "Name",
				Tooltip = "Name",
				TooltipKind = DataEntry.ETooltipKind.TextBinding,
				DataColumn = 1,
				};
			group.ItemsCollection.Add(dataEntry);
			dataEntry = new DataEntry(Resources.ResourceManager, "WindowData.ShipData.MainDimensions.B", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				DataColumn = 0,
				IsReadOnly = "true"
				};
			group.ItemsCollection.Add(dataEntry);
			dataEntry = new DataEntry(Resources.ResourceManager, "WindowData.B", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				DataColumn = 1,
				AutoPropertyChangeRefresh = "true"
				};
			group.ItemsCollection.Add(dataEntry);
			dataEntry = new DataEntry(Resources.ResourceManager, "WindowData.ShipData.MainDimensions.D", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				DataColumn = 0,
				IsReadOnly = "true"
				};
			group.ItemsCollection.Add(dataEntry);
			dataEntry = new DataEntry(Resources.ResourceManager, "WindowData.D", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				DataColumn = 1,
				AutoPropertyChangeRefresh = "true"
				};
			group.ItemsCollection.Add(dataEntry);
			dataEntry = new DataEntry(Resources.ResourceManager, "WindowData.ShipData.MainDimensions.T", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				DataColumn = 0,
				IsReadOnly = "true"
				};
			group.ItemsCollection.Add(dataEntry);
			dataEntry = new DataEntry(Resources.ResourceManager, "WindowData.T", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				DataColumn = 1,
				AutoPropertyChangeRefresh = "true"
				};
			group.ItemsCollection.Add(dataEntry);
			// Unlike the other column-0 values, this read-only entry is read from
			// WindowData.VesselTypeShip rather than from WindowData.ShipData.
			dataEntry = new DataEntry(Resources.ResourceManager, "WindowData.VesselTypeShip", null)
				{
				PropertyType = DataEntry.EPropertyType.Text,
				DataColumn = 0,
				IsReadOnly = "true"
				};
			group.ItemsCollection.Add(dataEntry);
			// Built the same way as the service code box: the list hangs off the VesselType value,
			// and Name is used for display and tooltip.
			dataEntry = new DataEntry(Resources.ResourceManager, "WindowData.VesselType", null)
				{
				PropertyType = DataEntry.EPropertyType.ComboBox,
				ComboBoxItemsSource = "WindowData.VesselType.VesselTypeList",
				ComboBoxSelectedValue = "VesselType",
				ComboBoxDisplayMemberPath = "Name",
				Tooltip = "Name",
				TooltipKind = DataEntry.ETooltipKind.TextBinding,
				DataColumn = 1,
				};
			group.ItemsCollection.Add(dataEntry);
			// Closes the two-column block opened by the separator. Entries added after it in this
			// group would not be placed in either data column.
			dataEntry = new DataEntry
				{
				PropertyType = DataEntry.EPropertyType.EndDataColumns,
				};
			group.ItemsCollection.Add(dataEntry);
			// Groups are shown in the order they are added, so ship data comes before the window
			// table.
			PropertyList.Add(group);


			group = new ItemGroup
				{
				GroupHeader = Resources.GH_WindowData,
				};

			// NumberOfChilds is 26, the same as the number of column entries added after this one
			// (12 + 10 + 4 by width). Adding or removing a column means keeping that count in
			// step. TableIsInteractive is a real bool here, not a string.
			dataEntry = new DataEntry(Resources.ResourceManager, "WindowData.WindowCalcDataList", null)
				{
				PropertyType = DataEntry.EPropertyType.Table,
				NumberOfChilds = 26,
				TableIsInteractive = true,
				};
			group.ItemsCollection.Add(dataEntry);
			// Column paths from here on have no WindowData prefix. They name members of each entry
			// in WindowCalcDataList.
			dataEntry = new DataEntry(Resources.ResourceManager, "WindowId", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				TableColumnWidth = width1,		
				};
			group.ItemsCollection.Add(dataEntry);
			// In-table combo boxes take their list from the row's own value (Tier.TierList),
			// select Tier and show Tier.Name as the tooltip. Position and WindowType follow the
			// same pattern.
			dataEntry = new DataEntry(Resources.ResourceManager, "Tier", null)
				{
				PropertyType = DataEntry.EPropertyType.ComboBox,
				ComboBoxItemsSource = "Tier.TierList",
				ComboBoxSelectedValue = "Tier",
				ComboBoxDisplayMemberPath = "Name",
				Tooltip = "Tier.Name",
				TooltipKind = DataEntry.ETooltipKind.TextBinding,
				TableColumnWidth = width3,		
				};
			group.ItemsCollection.Add(dataEntry);
			dataEntry = new DataEntry(Resources.ResourceManager, "Position", null)
				{
				PropertyType = DataEntry.EPropertyType.ComboBox,
				ComboBoxItemsSource = "Position.PositionList",
				ComboBoxSelectedValue = "Position",
				ComboBoxDisplayMemberPath = "Name",
				Tooltip = "Position.Name",
				TooltipKind = DataEntry.ETooltipKind.TextBinding,
				TableColumnWidth = width3,		
				};
			group.ItemsCollection.Add(dataEntry);
			dataEntry = new DataEntry(Resources.ResourceManager, "WindowType", null)
				{
				PropertyType = DataEntry.EPropertyType.ComboBox,
				ComboBoxItemsSource = "WindowType.WindowTypeList",
				ComboBoxSelectedValue = "WindowType",
				ComboBoxDisplayMemberPath = "Name",
				Tooltip = "WindowType.Name",
				TooltipKind = DataEntry.ETooltipKind.TextBinding,
				TableColumnWidth = width3,	

				};
			group.ItemsCollection.Add(dataEntry);
			// X and XLC get the middle width, while XL and the other coordinates use the narrow
			// one.
			dataEntry = new DataEntry(Resources.ResourceManager, "X", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				TableColumnWidth = width2,		
				};
			group.ItemsCollection.Add(dataEntry);
			dataEntry = new DataEntry(Resources.ResourceManager, "XLC", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				TableColumnWidth = width2,		
				};
			group.ItemsCollection.Add(dataEntry);
			dataEntry = new DataEntry(Resources.ResourceManager, "XL", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				TableColumnWidth = width1,		
				};
			group.ItemsCollection.Add(dataEntry);
			dataEntry = new DataEntry(Resources.ResourceManager, "Y", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				TableColumnWidth = width1,		
				};
			group.ItemsCollection.Add(dataEntry);
			dataEntry = new DataEntry(Resources.ResourceManager, "Z", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				TableColumnWidth = width1,		
				};
			group.ItemsCollection.Add(dataEntry);
			dataEntry = new DataEntry(Resources.ResourceManager, "Bb", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				TableColumnWidth = width1,		
				};
			group.ItemsCollection.Add(dataEntry);
			dataEntry = new DataEntry(Resources.ResourceManager, "BB_", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				TableColumnWidth = width1,		
				};
			group.ItemsCollection.Add(dataEntry);
			dataEntry = new DataEntry(Resources.ResourceManager, "X1", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				TableColumnWidth = width1,		
				};
			group.ItemsCollection.Add(dataEntry);
			dataEntry = new DataEntry(Resources.ResourceManager, "X2", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				TableColumnWidth = width1,		
				};
			group.ItemsCollection.Add(dataEntry);
			dataEntry = new DataEntry(Resources.ResourceManager, "Y1", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				TableColumnWidth = width1,		
				};
			group.ItemsCollection.Add(dataEntry);
			dataEntry = new DataEntry(Resources.ResourceManager, "Y2", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				TableColumnWidth = width1,		
				};
			group.ItemsCollection.Add(dataEntry);
			// X0 and Y0 are read-only, while X1, X2, Y1 and Y2 just above them can be edited.
			dataEntry = new DataEntry(Resources.ResourceManager, "X0", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				TableColumnWidth = width1,
				IsReadOnly = "true"
				};
			group.ItemsCollection.Add(dataEntry);
			dataEntry = new DataEntry(Resources.ResourceManager, "Y0", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				TableColumnWidth = width1,
				IsReadOnly = "true"
				};
			group.ItemsCollection.Add(dataEntry);
			// TExist can be edited. The three ISO 21005 thickness columns after it are read-only.
			dataEntry = new DataEntry(Resources.ResourceManager, "TExist", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				TableColumnWidth = width2,		
				};
			group.ItemsCollection.Add(dataEntry);
			dataEntry = new DataEntry(Resources.ResourceManager, "TMinIso21005", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				TableColumnWidth = width2,
				IsReadOnly = "true"
				};
			group.ItemsCollection.Add(dataEntry);
			dataEntry = new DataEntry(Resources.ResourceManager, "TManuelIso21005", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				TableColumnWidth = width2,
				IsReadOnly = "true"
				};
			group.ItemsCollection.Add(dataEntry);
			dataEntry = new DataEntry(Resources.ResourceManager, "TOptionsIso21005", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				TableColumnWidth = width2,
				IsReadOnly = "true"
				};
			group.ItemsCollection.Add(dataEntry);
		
			// PA, PAMin and PIso5779 are read-only, and only PManual in this run of pressure
			// columns accepts input.
			dataEntry = new DataEntry(Resources.ResourceManager, "PA", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				TableColumnWidth = width2,
				IsReadOnly = "true"
				};
			group.ItemsCollection.Add(dataEntry);
			
			dataEntry = new DataEntry(Resources.ResourceManager, "PAMin", null)
			{
				PropertyType = DataEntry.EPropertyType.Numeric,
				TableColumnWidth = width2,
				IsReadOnly = "true"
			};
			group.ItemsCollection.Add(dataEntry);

			dataEntry = new DataEntry(Resources.ResourceManager, "PIso5779", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				TableColumnWidth = width2,
				IsReadOnly = "true"
				};
			group.ItemsCollection.Add(dataEntry);
			
			dataEntry = new DataEntry(Resources.ResourceManager, "PManual", null)
				{
				PropertyType = DataEntry.EPropertyType.Numeric,
				TableColumnWidth = width2,
				};
			group.ItemsCollection.Add(dataEntry);

			// Remarks is the only text column in the table and gets the wide width.
			dataEntry = new DataEntry(Resources.ResourceManager, "Remarks", null)
				{
				PropertyType = DataEntry.EPropertyType.Text,
				TableColumnWidth = width3,
				};
			group.ItemsCollection.Add(dataEntry);
			//Set the group into the list
			PropertyList.Add(group);
			// True tells callers that both groups were added after the base step succeeded.
			return true;
			}
		/// <summary>
		/// Used to recreate the tables.
		/// </summary>
		protected override void DoInit()
			{
			// Order matters here: the data-dependent update runs before the list is rebuilt, and
			// base.DoInit runs last. The bool from GeneratePropertyList is not checked, so a false
			// from the base step only means no groups were added before base.DoInit.
			UpdateModelViewDependingOnData();
			GeneratePropertyList();

			base.DoInit();
			}
		}
	}
