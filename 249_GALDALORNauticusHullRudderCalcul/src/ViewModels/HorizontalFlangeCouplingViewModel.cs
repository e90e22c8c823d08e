/*
 * Builds the grouped input and result rows that the view shows for a horizontal flange coupling
 * rudder check, and keeps them in step with the shared RudderData object. DoInit generates the
 * property list before base initialisation runs. GeneratePropertyList lets the base class decide
 * first: if base refuses, only RudderData.ActualItemList is set; otherwise the method adds
 * material, input, results and rule-info groups in that order. DoRefresh asks RudderData to
 * recalculate for the current model, and it notifies the view only when that call returns true.
 * OnInitMaterial sets up three material rows, each bound to four RudderData paths.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Resources;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
  
    using System.Windows.Media.Imaging;

    /// <summary>
    ///   The class acts as a datacontext for the HorizontalFlangeCouplingControl
    ///   and DescriptionTabView. The View calls the properties in the class
    ///   and the properties call and update properties in the HorizontalFlangeCouplingModel
    ///   class.
    /// </summary>
    internal class HorizontalFlangeCouplingViewModel : RudderBaseViewModel<HorizontalFlangeCouplingModel>
    {
        /// <summary>
        ///   Method which is called when a new element is selected in the tree.
        /// </summary>
        /// <param name = "selMessage">Message containing the selected node</param>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            // Selections of any other type are ignored and the current model stays loaded; the
            // type test also guarantees that the `as` cast below is not null.
            if (selMessage.Selected is HorizontalFlangeCouplingModel)
            {
                // initialize only if new model selected
                Init(selMessage.Selected as HorizontalFlangeCouplingModel);
            }
        }

        /// <summary>
        ///   Initializes this instance.
        /// </summary>
        protected override void DoInit()
        {
            // The property list is generated before base.DoInit runs, so this order is kept for
            // every init.
            GeneratePropertyList();
            base.DoInit();
        }

        /// <summary>
        ///   This method is called when a property setter requests notification
        ///   that a property on our view model has changed.
        /// </summary>
        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Not applicable for this viewmodel
        }

        /// <summary>
        /// Builds one DataEntry from a resource key with the given property type and appends it to
        /// the group's ItemsCollection.
        /// </summary>
        public void TestMethod(ResourceManager iResourceManager, string iName, ref ItemGroup uItemGroup, DataEntry.EPropertyType iType)
        {
            DataEntry materialTitle = new DataEntry(iResourceManager, iName) { PropertyType = iType };
            uItemGroup.ItemsCollection.Add(materialTitle);
        }

        /// <summary>
        ///   Generates the property list.
        /// </summary>
        protected override bool GeneratePropertyList()
        {
            // When base returns false, no groups are built here, but the item list is still
            // recorded.
            if (!base.GeneratePropertyList())
            {
                RudderData.ActualItemList = CreateItemList();
                // Appends the K paths of the stock, bolts and flange materials, which are the same
                // K paths bound in OnInitMaterial.
                RudderData.ActualItemList += "StockShaftK;BoltsK;FlangeK;";
                // False tells the caller that this view model added no groups.
                return false;
            }
            //Material
            ItemGroup myItemGroup = new ItemGroup() { GroupHeader = Resources.GH_Material };
            // The group that AddMaterialTable returns is what gets added, so the material table is
            // the first group in PropertyList.
            PropertyList.Add(AddMaterialTable(myItemGroup));
            //Input group
            myItemGroup = new ItemGroup() { GroupHeader = Resources.GH_Input };
            // The right-hand column holds only the picture; its Image string matches the
            // FlangeCouplingImage property defined below.
            myItemGroup.ItemsCollectionRight.Add(new DataEntry { Image = "FlangeCouplingImage" });

            // Each path "RudderData.X" names a property on RudderData. Inputs are Numeric and
            // flagged AutoPropertyChangeRefresh, and the flag values are strings ("true"), not
            // bools.
            DataEntry myItem = new DataEntry(Resources.ResourceManager, "RudderData.FlangeDr") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
            myItemGroup.ItemsCollection.Add(myItem);
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.FlangeD") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
            myItemGroup.ItemsCollection.Add(myItem);
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.FlangeFilletStock") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
            myItemGroup.ItemsCollection.Add(myItem);
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.FlangeFilletRudder") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
            myItemGroup.ItemsCollection.Add(myItem);
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.FlangeN") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
            myItemGroup.ItemsCollection.Add(myItem);

            // The remaining geometry inputs use the same pattern, and their order here is the
            // order in which they are added to the group.
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.FlangeE") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
            myItemGroup.ItemsCollection.Add(myItem);
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.FlangeA") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
            myItemGroup.ItemsCollection.Add(myItem);
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.FlangeMb") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
            myItemGroup.ItemsCollection.Add(myItem);

            myItem = new DataEntry(Resources.ResourceManager, "RudderData.FlangeDs") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
            myItemGroup.ItemsCollection.Add(myItem);
            // The input group is added only after all nine entries are in it.
            PropertyList.Add(myItemGroup);
            //Results
            myItemGroup = new ItemGroup() { GroupHeader = Resources.GH_Results };
            // Result rows are read-only and carry no AutoPropertyChangeRefresh flag; their values
            // come from RudderData, which DoRefresh asks to recalculate.
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.StockFlangeTMin") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            myItemGroup.ItemsCollection.Add(myItem);
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.RudderFlangeTMin") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            myItemGroup.ItemsCollection.Add(myItem);
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.BoltsNMin") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            myItemGroup.ItemsCollection.Add(myItem);
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.BoltsDMin") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            myItemGroup.ItemsCollection.Add(myItem);
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.BoltsOutsideWidthMin") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            myItemGroup.ItemsCollection.Add(myItem);
            // The root thickness and fillet radius minimums follow the same read-only pattern as
            // the thickness and bolt results above.
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.StockFlangeRootTMin") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            myItemGroup.ItemsCollection.Add(myItem);
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.RudderFlangeRootTMin") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            myItemGroup.ItemsCollection.Add(myItem);
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.FilletStockRfMin") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            myItemGroup.ItemsCollection.Add(myItem);
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.FilletRudderRfMin") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
            myItemGroup.ItemsCollection.Add(myItem);

            PropertyList.Add(myItemGroup);

            //RuleInfo
            myItemGroup = new ItemGroup() { GroupHeader = Resources.GH_RuleInfo, Reportable = false, IsVisible = "RudderData.DisplayRuleInfo" };
            // The rule-info group is excluded from reports (Reportable = false), and its
            // visibility is bound to RudderData.DisplayRuleInfo. Its single Notice entry shows
            // RuleMessages.
            myItem = new DataEntry(Resources.ResourceManager, "RudderData.RuleMessages") { PropertyType = DataEntry.EPropertyType.Notice, IsReadOnly = "true" };
            myItemGroup.ItemsCollection.Add(myItem);
            PropertyList.Add(myItemGroup);

            // The item list is recorded only after every group has been added; on this path,
            // unlike the false path, no extra K paths are appended.
            RudderData.ActualItemList = CreateItemList();

            return true;
        }

        /// <summary>
        ///   Does the refresh OOTB Recalculation.
        /// </summary>
        protected override void DoRefresh(string propertyName)
        {
            // Refresh returns a flag. When it is false, nothing is raised and no rule messages are
            // matched.
            if (RudderData.Refresh(thisModel))
            {
                // Raising "PropertyList" makes bindings re-read the whole list, not single rows.
                RaisePropertyChanged("PropertyList");
                //check for rule messages if recalculation was needed
                ErrorMatching(RudderData, propertyName);
            }
        }

        /// <summary>
        ///   The empty constructor is required by Hullpart bideling. Do not remove it!
        /// </summary>
        public HorizontalFlangeCouplingViewModel()
        {
        }

        /// <summary>
        ///   Initializes a new instance of the HorizontalFlangeCouplingViewModel class.
        /// </summary>
        /// <param name = "model">
        ///   the model from which to take the data for the properties grids
        /// </param>
        public HorizontalFlangeCouplingViewModel(HorizontalFlangeCouplingModel model)
        {
            // Both constructors are public; only this one calls Init directly, while the empty one
            // relies on a later selection change.
            Init(model);
        }
        
        #region 'Property Images'

        /// <summary>
        /// Static and readonly, so the image is created once and shared by every instance. The pack
        /// URI loads FlangeCoupling.png as a component resource of the named assembly.
        /// </summary>
        private static readonly BitmapImage BitmapFlangeCoupling = new BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/FlangeCoupling.png"));

        public BitmapImage FlangeCouplingImage
        {
            get
            {
                // Always returns the shared static image.
                return BitmapFlangeCoupling;
            }
            // The setter is private and empty, so any assignment is discarded.
            private set { }
        }

        #endregion

        /// <summary>
        ///   Initializes the material.
        /// </summary>
        protected override void OnInitMaterial()
        {
            // MaterialList is replaced by a new collection on each call, so calling it again does
            // not stack rows from an earlier call.
            MaterialList = new ObservableCollection<RudderMaterial>();
            // The constructor takes the row label, then the option, yield, K and REH paths on
            // RudderData, plus the shared selection list. RudderDataAutoPropertyAdd is called on
            // each row right after it is added.
            RudderMaterial tempMaterial = new RudderMaterial(this, Resources.RH_Stock, "RudderData.StockShaftOption", "RudderData.StockShaftYield", "RudderData.StockShaftK", "RudderData.StockShaftREH", Materials.MaterialSelectionList);
            MaterialList.Add(tempMaterial);
            RudderDataAutoPropertyAdd(tempMaterial);
            // Rudder flange material uses the Flange* paths; its K path is one of those appended
            // on the false path of GeneratePropertyList.
            tempMaterial = new RudderMaterial(this, Resources.RH_RudderFlange, "RudderData.FlangeOption", "RudderData.FlangeYield", "RudderData.FlangeK", "RudderData.FlangeREH",Materials.MaterialSelectionList);
            MaterialList.Add(tempMaterial);
            RudderDataAutoPropertyAdd(tempMaterial);
            // Coupling bolt material is the third and last row.
            tempMaterial = new RudderMaterial(this, Resources.RH_CouplingBolts, "RudderData.BoltsOption", "RudderData.BoltsYield", "RudderData.BoltsK", "RudderData.BoltsREH", Materials.MaterialSelectionList);
            MaterialList.Add(tempMaterial);
            RudderDataAutoPropertyAdd(tempMaterial);
        }
    }
}
