/*
 * A modal window that lists the current workspace's cross-section parts and, for the chosen part,
 * lists its panels as SelectedElement rows with a selection flag and from/to extents preset to the
 * part's XStart and XEnd. The window is its own DataContext; its property setters do not notify,
 * so CSPart and GroupedList changes are announced by explicit NotifyPropertyChanged calls.
 * Changing the combo selection rebuilds GroupedList and switches the "all" check box off and on,
 * and its handlers set IsSelected on every row. Add and Cancel only set DialogResult, leaving the
 * choices in the bound properties.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using CheckBox = System.Windows.Controls.CheckBox;
using Window = System.Windows.Window;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for CreateStructureFromCrossSectionDlg.xaml
    /// </summary>
    public partial class CreateStructureFromCrossSectionDlg : Window, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Resolved when the instance is created, before either constructor body runs; if it is
        /// null, the constructors return with Parts empty.
        /// </summary>
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        private ObservableCollection<CrossSectionPart> _parts = new ObservableCollection<CrossSectionPart>();
        private CrossSectionPart _cspart;
        private LengthParameter _extent = new LengthParameter();
        private ObservableCollection<SelectedElement> _groupedList = new ObservableCollection<SelectedElement>();
        public CreateStructureFromCrossSectionDlg()
        {
            InitializeComponent();
            DataContext = this;
            if (_workspaceService == null) return;
            // The direct cast throws InvalidCastException if CurrentWorkspace is not a
            // PluginWorkspace.
            foreach( var cspart in ((PluginWorkspace)_workspaceService.CurrentWorkspace).Children.OfType<CrossSectionPart>().Select(cspart => cspart))
            {
                 _parts.Add(cspart);
            }
        }

        /// <summary>
        /// Fills Parts the same way, then preselects csPart; the early return on a null service
        /// also skips that preselection.
        /// </summary>
        public CreateStructureFromCrossSectionDlg(CrossSectionPart csPart)
        {
            InitializeComponent();
            DataContext = this;
            if (_workspaceService == null) return;
            foreach (var cspart in ((PluginWorkspace)_workspaceService.CurrentWorkspace).Children.OfType<CrossSectionPart>().Select(cspart => cspart))
            {
                _parts.Add(cspart);
            }

            // The change notification updates the combo box. GroupedList is filled only once the
            // combo box raises SelectionChanged.
            _cspart = csPart;
            NotifyPropertyChanged("CSPart");
        }

        /// <summary>
        /// These setters raise no PropertyChanged, so replacing a collection after binding does not
        /// reach the view unless NotifyPropertyChanged is called for it.
        /// </summary>
        public ObservableCollection<CrossSectionPart> Parts
        {
            get { return _parts; }
            set { _parts = value; }
        }

        public CrossSectionPart CSPart
        {
            get { return _cspart; }
            set { _cspart = value; }
        }

        public int Index { get; set; }

        /// <summary>
        /// A single extent for the whole dialog, separate from the per-row ExtentFrom and ExtentTo.
        /// </summary>
        public LengthParameter Extent
        {
            get
            {
                return _extent;
            }
            set
            { 
                _extent = value;
            }
        }
        public ObservableCollection<SelectedElement> GroupedList
        {
            get
            {
                return _groupedList;
            }
            set
            {
                _groupedList = value;
            }
        }

        /// <summary>
        /// Rows are rebuilt in the order PanelsToSortedList returns, keeping only
        /// GeneralPanel3DBase panels. Setting ChkAll to false first makes the later true a real
        /// change, so Checked fires and every new row ends up selected even if the box was already
        /// checked.
        /// </summary>
        private void CmbCrossSections_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The part is read from CSPart, not from the event args.
            if (CSPart == null) return;

            _groupedList.Clear();
            ChkAll.IsChecked = false;
            foreach (var elements in CSPart.PanelsToSortedList().OfType<GeneralPanel3DBase>())
            {
                var selected = new SelectedElement()
                {
                    Name = elements.Name,
                    GeneralPanel3DBase = elements,
                    ExtentFrom = new LengthParameter(CSPart.XStart.ValueInMeter),
                    ExtentTo = new LengthParameter(CSPart.XEnd.ValueInMeter)
                };
                _groupedList.Add(selected);
            }
            // The collection instance is unchanged; this re-announces the property itself to
            // bindings.
            NotifyPropertyChanged("GroupedList");
            ChkAll.IsChecked = true;

        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
        }


        /// <summary>
        /// Handles the tunneling preview event, so it runs before the cell handles the click
        /// itself.
        /// </summary>
        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GridColumnFastEdit(sender as DataGridCell, e);
        }

        /// <summary>
        /// Null, editing, read-only or unfocusable cells are skipped, and every other cell gets
        /// focus. Only check-box cells are also selected: the cell itself when the grid selects by
        /// cell, the containing row when SelectionUnit is FullRow. The event args are not used.
        /// </summary>
        private static void GridColumnFastEdit(DataGridCell cell, RoutedEventArgs e)
        {
            if (cell == null || cell.IsEditing || cell.IsReadOnly || !cell.Focusable)
                return;

            // Find the DataGrid that this cell is part of
            var dataGrid = FindVisualParent<System.Windows.Controls.DataGrid>(cell);

            if (dataGrid == null)
                return;

            // If the selected cell is of our interest (i.e. has check box), then 
            // ensure that it is focused and selected (in case of single cell or row
            // selection unit).
            if (!cell.IsFocused)
                cell.Focus();

            if (cell.Content is CheckBox)
            {
                if (dataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
                {
                    if (cell.IsSelected == false)
                        cell.IsSelected = true;
                }
                else
                {
                    var row = FindVisualParent<DataGridRow>(cell);
                    if (row != null && row.IsSelected == false)
                    {
                        row.IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Search up the visual tree to find the first parent that is of the correct type.
        /// </summary>
        private static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            // The walk starts with the element itself, so an element that is already a T is
            // returned as is.
            UIElement parent = element;
            while (parent != null)
            {
                var correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                // A parent that is not a UIElement ends the walk with null, even if a matching
                // ancestor lies above it.
                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }
            return null;
        }

        private static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = null;

            var numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (var cnt = 0; cnt < numVisuals; cnt++)
            {
                var v = (Visual) VisualTreeHelper.GetChild(parent, cnt);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                    break;
            }
            return child;
        }


        private void BtnAdd_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog; WPF throws
            // InvalidOperationException if the window was shown with Show.
            DialogResult = true;
        }

        private void BtnCancel_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Only rows currently in GroupedList are changed; rows added later start unselected until
        /// the box is checked again.
        /// </summary>
        private void ChkAll_OnChecked(object sender, RoutedEventArgs e)
        {
            foreach (var element in GroupedList)
            {
                element.IsSelected = true;
            }
        }

        private void ChkAll_OnUnchecked(object sender, RoutedEventArgs e)
        {
            foreach (var element in GroupedList)
            {
                element.IsSelected = false;
            }
        }
    }

    /// <summary>
    /// Row model for the panel grid: IsSelected and the two extents raise change notifications,
    /// while Name and GeneralPanel3DBase are plain properties that do not.
    /// </summary>
    public class SelectedElement : GALDALOR.Commons.ModelCore.Observable
    {
        private bool _isselected;
        private LengthParameter _extentFrom;
        private LengthParameter _extentTo;

        public string Name { get; set; }

        /// <summary>
        /// Typed as ICrossSectionPanel, though it is filled with GeneralPanel3DBase instances.
        /// </summary>
        public ICrossSectionPanel GeneralPanel3DBase { get; set; }

        public bool IsSelected
        {
            get
            {
                return _isselected;
            }
            set
            {
                // Notification is raised even when the value does not change.
                _isselected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        public LengthParameter ExtentFrom
        {
            get
            {
                return _extentFrom;
            }
            set
            {
                _extentFrom = value;
                RaisePropertyChanged("ExtentFrom");
            }
        }

        public LengthParameter ExtentTo
        {
            get
            {
                return _extentTo;
            }
            set
            {
                _extentTo = value;
                RaisePropertyChanged("ExtentTo");
            }
        }
    }
}
