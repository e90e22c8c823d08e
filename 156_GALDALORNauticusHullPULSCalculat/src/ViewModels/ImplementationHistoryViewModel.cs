/*
 * Drives the property view for a PULSImplementationHistoryModel. A selection message carrying that
 * model type re-initialises the view model with it, and DoInit then builds two groups: a read-only
 * history text and a JSON import section with an editable text entry and a button. Refreshes go to
 * the shared PULSData, and the property list is re-announced, and errors matched when validation
 * is on, only when PULSData reports a change. The canvas collection is created in both
 * constructors, and the checkbox handler relies on it when it clears the drawing.
 */
using System.Collections.ObjectModel;
using System.Text;
using System.Windows.Controls;

using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Properties;

using static GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model.PULSData;


using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.ViewModels
{
    internal class ImplementationHistoryViewModel : PULSBaseViewModel<PULSImplementationHistoryModel>
    {

        #region Private Functions

        /// <summary>
        /// Unchecks a box that was checked, so it acts like a push button, then clears the drawing
        /// and refreshes "SelectedGeoEntry".
        /// </summary>
        public override void OnCheckBox_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            CheckBox? checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                if (checkBox.IsChecked == true)
                {
                    checkBox.IsChecked = false;
                }
            }

            // Runs even when the sender is not a CheckBox, so any sender clears the canvases.
            CreateNewDrawing();

            Refresh("SelectedGeoEntry");

        }

        #endregion


        #region Protected Functions

        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            // Selections of any other model type are ignored and leave the current model in place.
            if (selMessage.Selected is PULSImplementationHistoryModel)
                Init(selMessage.Selected as PULSImplementationHistoryModel);
        }

        protected override void DoInit()
        {
            // The empty data hook runs first, then the list is built, and base.DoInit runs last,
            // after the groups exist.
            UpdateModelViewDependingOnData();
            GeneratePropertyList();
            base.DoInit();
        }

        protected override void UpdateModelViewDependingOnData()
        {
        }

        protected override void OnPropertyChangedAll()
        {
            base.OnPropertyChangedAll();
        }

        protected override void DoPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        protected override void DoRefresh(string propertyName)
        {
            base.DoRefresh(propertyName);
            // PULSData.Refresh returns whether the property was handled, and the property list and
            // validation are touched only when it returns true.
            if (PULSData.Refresh(thisModel, propertyName))
            {
                RaisePropertyChanged("PropertyList");
                if (PULSData.IsPerformValidation)
                    ErrorMatching(PULSData, propertyName);
            }
        }

        protected override bool GeneratePropertyList()
        {
            bool bRet;
            // bRet gets the base result. When the base returns false, no groups are added, but the
            // item list is still rebuilt from the current PropertyList.
            if (!(bRet = base.GeneratePropertyList()))
                PULSData.ActualItemList = CreateItemList();
            else
            {
                ItemGroup? grp = null;

                // Implementation History
                grp = new ItemGroup() { GroupHeader = GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Properties.Resources.ResourceManager.GetString("GH_ImplementationHistory") };
                // The history is shown as read-only text without wrapping. The string gives the
                // binding path that DataEntry reads together with the resource manager.
                DataEntry de = new DataEntry(Resources.ResourceManager, $"PULSData.ImplementationHistory") { PropertyType = DataEntry.EPropertyType.Text, IsReadOnly = "true", NoticeNoWrap = true };
                grp.ItemsCollection.Add(de);
                PropertyList.Add(grp);

                // JSON Import
                grp = new ItemGroup() { GroupHeader = GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Properties.Resources.ResourceManager.GetString("GH_JSONImport") };
                de = new DataEntry(Resources.ResourceManager, $"PULSData.PULSJSONImport") { PropertyType = DataEntry.EPropertyType.Text, IsReadOnly = "false" };
                grp.ItemsCollection.Add(de);
                // The import button sets AutoPropertyChangeRefresh, so a press goes through the
                // property-change refresh path.
                de = new DataEntry(Resources.ResourceManager, $"PULSData.PULSJSONStartImport") { PropertyType = DataEntry.EPropertyType.Button, AutoPropertyChangeRefresh = "true", IsReadOnly = "false" };
                grp.ItemsCollection.Add(de);
                PropertyList.Add(grp);


                // Rebuilt after both groups are added, so the item list includes them.
                PULSData.ActualItemList = CreateItemList();
            }
            return bRet;
        }
        #endregion

        #region Public Constructor
        public ImplementationHistoryViewModel() : base()
        {
            // Created before any use, because CreateNewDrawing calls Clear on this collection
            // without a null check.
            DrawingCanvases = new ObservableCollection<Canvas>();
        }
        public ImplementationHistoryViewModel(PULSImplementationHistoryModel model) : base()
        {
            DrawingCanvases = new ObservableCollection<Canvas>();
            Init(model);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Reads and writes PULSData directly, so the view model holds no copy of the messages.
        /// </summary>
        public string RuleMessages { get { return PULSData.RuleMessages; } set { PULSData.RuleMessages = value; } }
        public ObservableCollection<Canvas>? DrawingCanvases { get; set; }
        /// <summary>
        /// The viewport size is fixed at 300 in both directions.
        /// </summary>
        public double SizeXViewport { get { return 300; } }
        public double SizeYViewport { get { return 300; } }
        
        #endregion

        #region Private Functions

        private void CreateNewDrawing()
        {
            DrawingCanvases.Clear();
        }
        #endregion
    }
}
