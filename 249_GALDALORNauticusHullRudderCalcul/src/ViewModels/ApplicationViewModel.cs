/*
 * Builds the application's navigation menu as a tree of MenuItem nodes and tracks which node is
 * the current page. The constructor fills the tree once and selects its first top-level item,
 * Input, as the start page. After that, ChangePageCommand moves the selection to whatever MenuItem
 * the view passes in. In this tree only the Input and Design Loads nodes carry a view model; the
 * others hold a title and, in most cases, a help context. A RudderDataViewModel is also exposed
 * and is created on first access.
 */
using System.Windows.Input;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
    public class ApplicationViewModel : Observable, IPageViewModel
    {
        /// <summary>
        /// Created by ChangePageCommand on its first read and reused on later reads.
        /// </summary>
        private ICommand _changePageCommand;
        /// <summary>
        /// Stays null until the first read of ApplicationViewModelRudderViewModel.
        /// </summary>
        private RudderDataViewModel _rudderViewModel;
        /// <summary>
        /// Node currently shown; change it through CurrentPageViewModel so that PropertyChanged is
        /// raised.
        /// </summary>
        private MenuItem _currentPageViewModel;
        /// <summary>
        /// Root of the menu tree, assigned at the end of FillPageViewModels.
        /// </summary>
        private MenuItem _pageViewModels;

        public ApplicationViewModel()
        {
            // The tree must exist before the next line indexes into it. Items[0] is the Input node
            // because it is the first child added to the root.
            FillPageViewModels();
            // Startup Page      
            CurrentPageViewModel = PageViewModels.Items[0];
        }

        public string Name => "Application";

        #region Commands

        /// <summary>
        /// The predicate returns false for null or any non-MenuItem parameter, and that is what
        /// guards the cast inside the action.
        /// </summary>
        public ICommand ChangePageCommand =>
            _changePageCommand ?? (_changePageCommand = new RelayCommand((p) =>
            {
                ChangeViewModel((MenuItem)p);
            }, (p) => p is MenuItem));

        #endregion Commands

        public MenuItem PageViewModels
        {
            get
            {
                // The constructor already fills the tree, so this guard matters only if
                // _pageViewModels is null at a later read.
                if (_pageViewModels == null)
                {
                    FillPageViewModels();
                }
                return _pageViewModels;
            }
        }

        public MenuItem CurrentPageViewModel
        {
            get { return _currentPageViewModel; }
            set
            {
                // This is a reference comparison, so reselecting the same node raises no
                // PropertyChanged.
                if (_currentPageViewModel == value)
                {
                    return;
                }
                _currentPageViewModel = value;
                RaisePropertyChanged(nameof(CurrentPageViewModel));
            }
        }

        public RudderDataViewModel ApplicationViewModelRudderViewModel
        {
            get
            {
                // The instance is created on the first read, and every later read returns that
                // same instance.
                if (_rudderViewModel == null)
                {
                    _rudderViewModel = new RudderDataViewModel();
                }

                return _rudderViewModel;
            }
        }

        private void ChangeViewModel(MenuItem viewModel)
        {
            CurrentPageViewModel = viewModel;
        }

        private void FillPageViewModels()
        {
            // The root is only a container; its Items become the top-level menu entries.
            MenuItem root = new MenuItem { Title = "Menu" };

            // The brace blocks below only limit the scope of the child variables. Nesting in the
            // menu comes from the Items.Add calls.
            MenuItem MenuItemInput = new MenuItem { Title = "Input", HelpContext = "3.3", ViewModel = new DataDictViewModel() };
            {
                MenuItem MenuItemGeomParam = new MenuItem { Title = "Rudder Attachments", HelpContext = "3.3.2" };
                MenuItemInput.Items.Add(MenuItemGeomParam);
                MenuItem MenuItemGeomRud = new MenuItem { Title = "Rudder Geometry", HelpContext = "3.3.3" };
                MenuItemInput.Items.Add(MenuItemGeomRud);
            }
            root.Items.Add(MenuItemInput);


            // Analyses has no view model of its own. It groups eleven child pages, listed in the
            // order they are added.
            MenuItem MenuItemAnalysis = new MenuItem { Title = "Analyses" };
            {
                // This is the only Analyses entry with a view model: the design-load list filtered
                // from the data dictionary.
                MenuItem MenuItemDesignLoads = new MenuItem { Title = "Design Loads", HelpContext = "3.4", ViewModel = new AnalysesDesignLoadsViewModel() };
                MenuItemAnalysis.Items.Add(MenuItemDesignLoads);

                MenuItem MenuItemSolePiece = new MenuItem { Title = "Sole Piece", HelpContext = "3.5" };
                {
                    MenuItem MenuItemSolePieceMaterial = new MenuItem { Title = "Material Data" };
                    MenuItemSolePiece.Items.Add(MenuItemSolePieceMaterial);
                    MenuItem MenuItemSolePieceRequirementTable = new MenuItem { Title = "Requirement Table" };
                    MenuItemSolePiece.Items.Add(MenuItemSolePieceRequirementTable);
                    MenuItem MenuItemSolePiecePlot = new MenuItem { Title = "Requirement Plot" };
                    MenuItemSolePiece.Items.Add(MenuItemSolePiecePlot);
                }
                MenuItemAnalysis.Items.Add(MenuItemSolePiece);

                MenuItem MenuItemRudderHorn = new MenuItem { Title = "Rudder Horn", HelpContext = "3.6" };
                {
                    MenuItem MenuItemRudderHornInput = new MenuItem { Title = "Input" };
                    MenuItemRudderHorn.Items.Add(MenuItemRudderHornInput);
                    MenuItem MenuItemRudderHornTable = new MenuItem { Title = "Results: Tabular" };
                    MenuItemRudderHorn.Items.Add(MenuItemRudderHornTable);
                    MenuItem MenuItemRudderHornPlot = new MenuItem { Title = "Results: Plot" };
                    MenuItemRudderHorn.Items.Add(MenuItemRudderHornPlot);
                }
                MenuItemAnalysis.Items.Add(MenuItemRudderHorn);

                MenuItem MenuItemRudderPlating = new MenuItem { Title = "Rudder Plating", HelpContext = "3.7" };
                MenuItemAnalysis.Items.Add(MenuItemRudderPlating);

                MenuItem MenuItemMomentsForces = new MenuItem { Title = "Moments and forces", HelpContext = "3.8" };
                {
                    MenuItem MenuItemMaxMomentResults = new MenuItem { Title = "Maximum Moment" };
                    MenuItemMomentsForces.Items.Add(MenuItemMaxMomentResults);
                    MenuItem MenuItemMomentsTabularResults = new MenuItem { Title = "Moments: Tabular" };
                    MenuItemMomentsForces.Items.Add(MenuItemMomentsTabularResults);
                    MenuItem MenuItemMomentsPlotResults = new MenuItem { Title = "Moments: Plot" };
                    MenuItemMomentsForces.Items.Add(MenuItemMomentsPlotResults);
                }
                MenuItemAnalysis.Items.Add(MenuItemMomentsForces);

                // Menu order follows the order of the Add calls, not HelpContext. So this 3.10
                // entry appears before Rudder Stock, which is 3.9.
                MenuItem MenuItemConnectionsWithSolidParts = new MenuItem { Title = "Connections with solid parts", HelpContext = "3.10" };
                {
                    MenuItem MenuItemConnectionsWithSolidPartsInput = new MenuItem { Title = "Input" };
                    MenuItemConnectionsWithSolidParts.Items.Add(MenuItemConnectionsWithSolidPartsInput);
                    MenuItem MenuItemConnectionsWithSolidPartsTabularResults = new MenuItem { Title = "Results: Tabular" };
                    MenuItemConnectionsWithSolidParts.Items.Add(MenuItemConnectionsWithSolidPartsTabularResults);
                    MenuItem MenuItemConnectionsWithSolidPartsPlotResults = new MenuItem { Title = "Results: Plot" };
                    MenuItemConnectionsWithSolidParts.Items.Add(MenuItemConnectionsWithSolidPartsPlotResults);
                }
                MenuItemAnalysis.Items.Add(MenuItemConnectionsWithSolidParts);

                MenuItem MenuItemRudderStock = new MenuItem { Title = "Rudder Stock", HelpContext = "3.9" };
                {
                    MenuItem MenuItemRudderStockMatData = new MenuItem { Title = "Material Data" };
                    MenuItemRudderStock.Items.Add(MenuItemRudderStockMatData);
                    MenuItem MenuItemRudderStockTabularResults = new MenuItem { Title = "Results: Tabular" };
                    MenuItemRudderStock.Items.Add(MenuItemRudderStockTabularResults);
                    MenuItem MenuItemRudderStockPlotResults = new MenuItem { Title = "Results: Plot" };
                    MenuItemRudderStock.Items.Add(MenuItemRudderStockPlotResults);
                }
                MenuItemAnalysis.Items.Add(MenuItemRudderStock);

                MenuItem MenuItemConeCouplings = new MenuItem { Title = "Cone Couplings", HelpContext = "3.11" };
                {
                    MenuItem MenuItemConeCouplingMatProps = new MenuItem { Title = "Material properties" };
                    MenuItemConeCouplings.Items.Add(MenuItemConeCouplingMatProps);
                    MenuItem MenuItemConeGeomLoads = new MenuItem { Title = "Geometry and Loads" };
                    MenuItemConeCouplings.Items.Add(MenuItemConeGeomLoads);
                    MenuItem MenuItemConeReqs = new MenuItem { Title = "Requirements" };
                    MenuItemConeCouplings.Items.Add(MenuItemConeReqs);
                }
                MenuItemAnalysis.Items.Add(MenuItemConeCouplings);

                MenuItem MenuItemFlangeCouplings = new MenuItem { Title = "Flange Couplings", HelpContext = "3.12" };
                {
                    MenuItem MenuItemFlangeMatProps = new MenuItem { Title = "Material properties" };
                    MenuItemFlangeCouplings.Items.Add(MenuItemFlangeMatProps);
                    MenuItem MenuItemFlangeGeomLoads = new MenuItem { Title = "Geometry and Loads" };
                    MenuItemFlangeCouplings.Items.Add(MenuItemFlangeGeomLoads);
                    MenuItem MenuItemFlangeReqs = new MenuItem { Title = "Requirements" };
                    MenuItemFlangeCouplings.Items.Add(MenuItemFlangeReqs);
                }
                MenuItemAnalysis.Items.Add(MenuItemFlangeCouplings);

                MenuItem MenuItemRudderShaft = new MenuItem { Title = "Rudder Shaft", HelpContext = "3.13" };
                MenuItemAnalysis.Items.Add(MenuItemRudderShaft);

                MenuItem MenuItemBearingsAndPintles = new MenuItem { Title = "Bearings and Pintles", HelpContext = "3.14" };
                MenuItemAnalysis.Items.Add(MenuItemBearingsAndPintles);
            }
            root.Items.Add(MenuItemAnalysis);

            // Assigned only after every node is attached, so PageViewModels hands out the complete
            // tree.
            _pageViewModels = root;
        }
    }
}
