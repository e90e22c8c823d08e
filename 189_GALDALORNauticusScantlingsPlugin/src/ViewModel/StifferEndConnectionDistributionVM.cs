/*
 * Keeps an editable list of end-connection positions along a stiffener in two synchronized forms:
 * a distribution string, parsed and generated by EndConnectionDistribution, and a BindingList of
 * posEntry rows holding millimetre positions and the span to the next row. Setting
 * DistributionString rebuilds the rows, and editing the rows regenerates the string. A position
 * edit re-sorts the rows and recomputes the spans, while a span edit moves the following row or
 * inserts a new one. Guard flags stop the ListChanged handler from reacting to its own changes. A
 * BindingList sort extension and an IEnumerable ForEach helper sit alongside.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Libraries.Plugin.UserControls;
using GALDALOR.Nauticus.Libraries.Plugin.Utils;
using GALDALOR.Nauticus.Libraries.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using DynamicGeometry;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class StiffenerEndConnectionDistributionVM : Observable
    {
        /// <summary>
        /// Each guard flag is set only while a step that itself changes Positions is running, so
        /// Positions_ListChanged can ignore the events that step raises instead of recursing.
        /// </summary>
        private bool _isParsing = false;
        private bool _isSorting;
        private bool _updatingSpans;
        private bool _updatingPos;

        /// <summary>
        /// When the service container is available, the constructor takes the first ShipData and
        /// the first GirdersAndBulkheads child of the current workspace; without ShipData,
        /// CanAddNewEndConnection stays false.
        /// </summary>
        public StiffenerEndConnectionDistributionVM(BoundingBox bb = null, double spanOverrideMM = 0)
        {
            if (ServiceContainer.Current != null)
            {
                var wsService = ServiceContainer.Current.Resolve<IWorkspaceService>();
                if (wsService != null)
                {
                    _shipDataPlugin = ((PluginWorkspace)wsService.CurrentWorkspace).Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                    _gb = ((PluginWorkspace)wsService.CurrentWorkspace).Children
                        .OfType<GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().FirstOrDefault();
                }
            }


            // With no bounding box given, a default box is used whose X range runs from -100 to
            // 1000; only the X range feeds EndConnectionDistribution, MinX and MaxX.
            if(bb == null)
                this.StiffenerBounding = new BoundingBox {MinPoint = new Point3D(-100, -100, -100), MaxPoint = new Point3D(1000, 100, 100)};
            else
                this.StiffenerBounding = bb;

            IsSpanOverride = spanOverrideMM > 0.0001;

            EndConList = new List<KeyValuePair<int, string>>();

            // The distribution object is built from the box's X range and the span override, and
            // its AvailableEndConnections fill EndConList with id and label pairs, for example 3
            // and "3: " followed by the end connection's name.
            _ecDistribution = new EndConnectionDistribution(StiffenerBounding.MinPoint.X, StiffenerBounding.MaxPoint.X, spanOverrideMM); 
            foreach (ShipDataDS.CEndConnectionsRow ec in _ecDistribution.AvailableEndConnections)
            {
                EndConList.Add(new KeyValuePair<int, string>(ec.mId, ec.mId + ": " + ec.mName));
            }
            Positions = new BindingList<posEntry>();
            Positions.AddingNew +=new AddingNewEventHandler(Positions_AddingNew);
            Positions.ListChanged+=new ListChangedEventHandler(Positions_ListChanged);

            AddNewEndConnectionCommand = new DelegateCommand(AddNewEndConnection, CanAddNewEndConnection);
            ResetToDefaultCommand = new DelegateCommand(ResetToDefault, CanResetToDefault);
        }

        public bool IsSpanOverride { get; private set; }
        public bool IsNotSpanOverride { get { return !IsSpanOverride; } }
        public double MinX { get { return StiffenerBounding.MinPoint.X; } }
        public double MaxX { get { return StiffenerBounding.MaxPoint.X; } }

        /// <summary>
        /// Events are ignored entirely while parsing or sorting. A PosMM edit re-sorts the rows and
        /// recomputes every span, and a Span edit is passed to UpdatePosFromSpan. Each added row
        /// with a nonzero PosMM, and each deletion, also leads to a span recompute. Every path
        /// except an added row at PosMM 0 then regenerates the string.
        /// </summary>
        private void Positions_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (!_isParsing && !_isSorting)
            {
                if (e.ListChangedType == ListChangedType.ItemChanged)
                {
                    if (!_updatingPos && e.PropertyDescriptor.DisplayName == "PosMM")
                    {
                        // The reset raised by the sort and the span writes would otherwise come
                        // back into this handler while it is still running.
                        _isSorting = true;

                        Positions.SortAscending(p => p.PosMM);
                        UpdateSpanFromPos();
                        _isSorting = false;
                    }
                    else if (!_updatingSpans && e.PropertyDescriptor.DisplayName == "Span")
                    {
                        UpdatePosFromSpan(e.NewIndex);
                    }
                }
                else if(e.ListChangedType == ListChangedType.ItemAdded)
                {
                    // A row added at PosMM 0 stays where it is, unsorted and not yet in the
                    // string, until its position is edited.
                    if (Positions[e.NewIndex].PosMM != 0)
                    {
                        Positions.SortAscending(p => p.PosMM);
                        UpdateSpanFromPos();
                    }
                    else
                    {
                        return;
                    }
                }
                else if(e.ListChangedType == ListChangedType.ItemDeleted)
                {
                    UpdateSpanFromPos();
                }
                GenerateDistributionString();
            }

        }

        private void Positions_AddingNew(object sender, AddingNewEventArgs e)
        {
        }


        /// <summary>
        /// Sets each row's Span to the gap to the next row: positions 0, 500 and 1200 give spans of
        /// 500 and 700. The last row's span is left as it is, and a zero or negative gap, from
        /// duplicate or unsorted positions, also keeps the old span. _updatingSpans stops the
        /// handler from treating these writes as span edits by the user.
        /// </summary>
        private void UpdateSpanFromPos()
        {
            _updatingSpans = true;
            for (int i = Positions.Count - 1, j = 0; j < i; j++)
            {
                int s = Positions[j + 1].PosMM - Positions[j].PosMM;
                if (s > 0)
                    Positions[j].Span = s;
            }
            _updatingSpans = false;
        }

        /// <summary>
        /// Applies an edited span to the row after it, for any row except the last. With PosMM 500
        /// and a span of 300 the target is 800: if the next row is at 700 it moves to 800 and the
        /// list is re-sorted, and if the next row is at 1000 a new row is inserted at 800 with the
        /// same end connection and a span of 200. An equal position or a null span changes nothing.
        /// </summary>
        private void UpdatePosFromSpan(int index)
        {
            // While _updatingPos is set, the handler skips its own re-sort for the PosMM write
            // below, because this method sorts and recomputes the spans itself.
            _updatingPos = true;
            if (index >= 0 && index < Positions.Count - 1)
            {
                if (Positions[index].Span != null)
                {
                    int nPos = Positions[index].PosMM +  Positions[index].Span.Value;
                    if (nPos > Positions[index+1].PosMM)
                    {
                        Positions[index+1].PosMM = nPos;
                        Positions.SortAscending(p => p.PosMM);
                        UpdateSpanFromPos();
                    }
                    else if(nPos < Positions[index+1].PosMM)
                    {
                        Positions.Insert(index + 1, new posEntry() { PosMM = nPos, EndConnectionId = Positions[index].EndConnectionId, Span = Positions[index + 1].PosMM - nPos });
                    }
                }
            }
            _updatingPos = false;
        }


        private string _frameDistributionString;
        public string FrameDistributionString
        {
            get { return _frameDistributionString; }
            set
            {
                if (_frameDistributionString != value)
                {
                    _frameDistributionString = value;
                    RaisePropertyChanged("FrameDistributionString");
                }
            }
        }

        private string _distributionString;

        public string DistributionString
        {
            get { return _distributionString; }
            set
            {
                // The setter also reparses when there are no rows, so an unchanged value, such as
                // ResetToDefault's empty string, still fills an empty list.
                if (_distributionString != value || this.Positions.Count == 0)
                {
                    _distributionString = value;
                    ParseDistributionString();
                    RaisePropertyChanged("DistributionString");
                }
            }
        }

        public System.Windows.Input.ICommand AddNewEndConnectionCommand { get; set; }

        /// <summary>
        /// Reads ShipData and GirdersAndBulkheads from the current workspace again and shows the
        /// end-connection wizard as a modal dialog over the main window. Only when the dialog
        /// returns OK does it turn the template into a model and add that model to ShipData's
        /// end-connection list, if ShipData exists. It then refills EndConList from
        /// AvailableEndConnections and raises a change for it.
        /// </summary>
        void AddNewEndConnection()
        {
            var prof = new EndConnectionViewModel { };

            var tempEndConn = new TemplateEndConnectionViewModel { };
            var wsService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (wsService != null)
            {
                _shipDataPlugin = ((PluginWorkspace)wsService.CurrentWorkspace).Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                _gb = ((PluginWorkspace)wsService.CurrentWorkspace).Children
                    .OfType<GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().FirstOrDefault();
            }

            
            var wnd = new EndConnectionsWizard(tempEndConn) {Title = "Add End Connection", Owner = Application.Current.MainWindow};

            var res = wnd.ShowDialog();
            if (res == true)
            {
                var model = EndConnectionOperations.InitTemplateEndConnection(tempEndConn);
                if (_shipDataPlugin != null)
                    _shipDataPlugin.EndConnections.EndConnectionList.Add(model);
                EndConList.Clear();
                foreach (ShipDataDS.CEndConnectionsRow ec in _ecDistribution.AvailableEndConnections)
                {
                    EndConList.Add(new KeyValuePair<int, string>(ec.mId, ec.mId + ": " + ec.mName));
                }
                RaisePropertyChanged(() => EndConList);
            }
        }


        private bool CanAddNewEndConnection()
        {
            return _shipDataPlugin != null;
        }

        public System.Windows.Input.ICommand ResetToDefaultCommand { get; set; }
        /// <summary>
        /// Assigning an empty string makes EndConnectionDistribution parse an empty distribution,
        /// and its result replaces all rows.
        /// </summary>
        void ResetToDefault()
        {
            DistributionString = string.Empty;
        }

        private bool CanResetToDefault()
        {
            return _ecDistribution != null;
        }

        GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads _gb;
        EndConnectionDistribution _ecDistribution;

        private RelayCommand _insertCommand;
        public ICommand InsertCommand
        {
            get
            {
                if (_insertCommand == null)
                {
                    _insertCommand = new RelayCommand((a) => this.Insert(a), (a) => this.CanInsert(a));
                }

                return _insertCommand;
            }
        }
        /// <summary>
        /// Inserts count evenly spaced rows between the selected row and the next one, with count
        /// parsed from the string argument; text that is not a number does nothing. With rows at 0
        /// and 1000 and a count of 3, delta is 1000 / 4 = 250 by integer division, so rows at 250,
        /// 500 and 750 are added, each copying the selected row's end connection. The selected row
        /// must not be the last.
        /// </summary>
        private void Insert(object arg)
        {
            if (arg is string && SelectedItem is posEntry)
            {
                int count;
                var item = SelectedItem as posEntry;
                var ind = Positions.IndexOf(item);
                if (ind >= 0 && ind < Positions.Count - 1)
                {
                    if (Int32.TryParse((string)arg, out count))
                    {
                        try
                        {
                            // A count of zero or less adds no rows, and a count of -1 makes the
                            // divisor zero, which ends in the catch below and is logged.
                            var delta = (Positions[ind + 1].PosMM - item.PosMM) / (count + 1);
                            var sp = item.PosMM;
                            while (count-- > 0)
                            {
                                sp += delta;
                                posEntry entry = new posEntry() { PosMM = sp, EndConnectionId = item.EndConnectionId };
                                // Each new row goes in directly after the selected one, so later,
                                // larger positions land ahead of earlier ones; the ItemAdded
                                // branch of Positions_ListChanged re-sorts after each nonzero
                                // insert.
                                Positions.Insert(ind + 1, entry);
                            }
                        }
                        catch (Exception e)
                        {
                            LogService.Error("Can't insert. " + e.Message, e, true, false);
                        }
                        UpdateSpanFromPos();
                    }
                }
                
            }
        }


        /// <summary>
        /// Needs at least two rows and a posEntry selection; Insert additionally requires that the
        /// selected row is not the last.
        /// </summary>
        bool CanInsert(object arg)
        {
            return Positions.Count >= 2 && SelectedItem is posEntry;
        }


        GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData _shipDataPlugin;

        public BindingList<posEntry> Positions { get; private set; }
        public List<KeyValuePair<int, string>> EndConList { get; private set; }

        public BoundingBox StiffenerBounding { get; set; }

        void pos_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EndConnectionId" && !_isParsing)
            {
                GenerateDistributionString();
            }
        }


        /// <summary>
        /// Writes the backing field rather than the property, so the generated string is not parsed
        /// back into rows, and then announces the change.
        /// </summary>
        private void GenerateDistributionString()
        {
            _distributionString = _ecDistribution.GenerateDistributionString(this.Positions);
            RaisePropertyChanged("DistributionString");
        }

        /// <summary>
        /// Replaces all rows with the positions and end connections parsed from DistributionString
        /// and then fills in the spans; _isParsing keeps the Clear and the Adds from triggering
        /// sorting or string regeneration in the handler.
        /// </summary>
        private void ParseDistributionString()
        {
            _isParsing = true;
            var list = _ecDistribution.ParseDistributionString(this.DistributionString);

            this.Positions.Clear();
            foreach (var p in list)
            {
                posEntry pe = new posEntry()
                {
                    PosMM = p.PosMM,
                    EndConnectionId = p.EndConnectionId
                };
                this.Positions.Add(pe);
                
            }
            UpdateSpanFromPos();
            _isParsing = false;
        }

        private object _selectedItem;
        public object SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (value != _selectedItem)
                {
                    _selectedItem = value;
                    RaisePropertyChanged("SelectedItem");
                }
            }
        }

    }



    /// <summary>
    /// Holds one row of the distribution: a position in whole millimetres, an end-connection id
    /// that starts at 1, and an optional span to the next row. Each of these raises a change only
    /// when its value actually differs.
    /// </summary>
    public class posEntry : Observable, EndConnectionDistribution.IEndConnPos
    {
        private int _endConnectionId = 1;
        int _position;

        public int EndConnectionId
        {
            get { return _endConnectionId; }
            set
            {
                if (value != _endConnectionId)
                {
                    _endConnectionId = value;
                    RaisePropertyChanged("EndConnectionId");
                }
            }
        }
        public int PosMM
        {
            get { return _position; }
            set
            {
                if (value == _position)
                    return;
                _position = value;
                RaisePropertyChanged("PosMM");
            }
        }

        private int? _span;

        public int? Span
        {
            get { return _span; }
            set
            {
                if (value == _span)
                    return;
                _span = value;
                RaisePropertyChanged("Span");
            }
        }

        public override string ToString()
        {
             return "posEntry " + PosMM.ToString() + ":" + _endConnectionId.ToString();
        }
    }

    public static class BindingListExtensions
    {

        #region Sort Method

        public static void SortAscending<T, P>(this BindingList<T> bindingList, Func<T, P> sortProperty)
        {
            // Each key is cast to IComparable<P> at comparison time, so a key type that does not
            // implement it throws when sorted.
            Sort(bindingList, null, (a, b) => ((IComparable<P>)sortProperty(a)).CompareTo(sortProperty(b)));
        }

        public static void SortDescending<T, P>(this BindingList<T> bindingList, Func<T, P> sortProperty)
        {
            Sort(bindingList, null, (a, b) => ((IComparable<P>)sortProperty(b)).CompareTo(sortProperty(a)));
        }

        public static void Sort<T>(this BindingList<T> bindingList)
        {
            Sort<T>(bindingList, null, null);
        }

        public static void Sort<T>(this BindingList<T> bindingList, IComparer<T> comparer)
        {
            Sort<T>(bindingList, comparer, null);
        }

        public static void Sort<T>(this BindingList<T> bindingList, Comparison<T> comparison)
        {
            Sort<T>(bindingList, null, comparison);
        }

        /// <summary>
        /// Copies the items out and sorts the copy, using the comparison when one is given and
        /// otherwise the comparer, where null means the default comparer. The list is then refilled
        /// with change events switched off, so a single reset is raised in the finally block
        /// instead of one event per item. The previous event setting is restored even if refilling
        /// throws.
        /// </summary>
        private static void Sort<T>(this BindingList<T> bindingList, IComparer<T> p_Comparer, Comparison<T> p_Comparison)
        {
            List<T> sortList = new List<T>();
            bindingList.ForEach(item => sortList.Add(item));

            if (p_Comparison == null)
                sortList.Sort(p_Comparer);
            else
                sortList.Sort(p_Comparison);

            bool oldRaise = bindingList.RaiseListChangedEvents;
            bindingList.RaiseListChangedEvents = false;

            try
            {
                bindingList.Clear();
                sortList.ForEach(item => bindingList.Add(item));
            }
            finally
            {
                bindingList.RaiseListChangedEvents = oldRaise;
                bindingList.ResetBindings();
            }
        }

        #endregion
        #region ForEach method

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (action == null) throw new ArgumentNullException("action");

            foreach (T element in source)
                action(element);
        }

        #endregion
    }
}
