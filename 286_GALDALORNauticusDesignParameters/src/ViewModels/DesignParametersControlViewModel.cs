/*
 * Keeps the grid's collection view in step with the DesignParameters object currently selected in
 * the edit view. When a different object is selected, SelectionChanged builds a flat
 * ParameterEntryCollection with one ParameterGridEntry per parameter, a group facade, and a
 * ParameterCollectionBindingHandler that ties the two together. It then sets that collection as
 * the view's source, grouped and sorted by GroupName. ParameterEntryCollection raises
 * ElementChanged whenever an entry's name, expression or group changes, and passes the group the
 * entry had before the change.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Xml.Serialization;
using ActiproSoftware.Windows.Extensions;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.DesignParameters.Plugin.Model;
using UsedImplicitlyAttribute = GALDALOR.Nauticus.DesignParameters.Plugin.Properties.UsedImplicitlyAttribute;

namespace GALDALOR.Nauticus.DesignParameters.Plugin.ViewModels
{
    public class DesignParametersControlViewModel : Observable, IEditSelectedViewModel
    {
        private readonly CollectionViewSource _parameterSource;
        private DesignParameterGroupFacade _designParameterGroupFacade;
        private DesignParameters.Plugin.Model.DesignParameters _designParameters;
        /// <summary>
        /// Held in a field so the handler built for the current selection stays referenced while
        /// that selection is shown.
        /// </summary>
        [UsedImplicitly] private ParameterCollectionBindingHandler _parameterCollectionBindingHandler;
        private ObservableCollection<ParameterGridEntry> _parameters;

        public DesignParametersControlViewModel()
        {
            _parameterSource = new CollectionViewSource();
            // The grouping and sorting are set once here and stay with the view when the source is
            // swapped later.
            _parameterSource.GroupDescriptions.Add(new PropertyGroupDescription("GroupName"));
            _parameterSource.SortDescriptions.Add(new SortDescription("GroupName", ListSortDirection.Ascending));
        }

        public ParameterGridEntry SelectedRow { get; set; }

        [XmlIgnore]
        public ICollectionView ParameterSource
        {
            get { return _parameterSource.View; }
            private set
            {
                _parameterSource.Source = value;
                RaisePropertyChanged(nameof(ParameterSource));
            }
        }

        [XmlIgnore]
        public DesignParameters.Plugin.Model.DesignParameters DesignParameters
        {
            get { return _designParameters; }
            set { _designParameters = value; }
        }

        public void SelectionChanged(SelectionChanged selectionChanged)
        {
            var designParameters = selectionChanged.Selected as DesignParameters.Plugin.Model.DesignParameters;
            if (designParameters == null)
                return;

            // Selecting the same object again keeps the existing entries and handler. Only a
            // different instance rebuilds them, and the old collection is replaced without being
            // disposed here.
            if (designParameters != _designParameters)
            {
                _parameters = new ParameterEntryCollection(designParameters);
                _designParameterGroupFacade = new DesignParameterGroupFacade(designParameters);
                _parameterCollectionBindingHandler = new ParameterCollectionBindingHandler(_parameters as ParameterEntryCollection, 
                    _designParameterGroupFacade);
                _parameterSource.Source = _parameters;
            }
            _designParameters = designParameters;

            // The change is raised even when the same object was reselected, so the grid refreshes
            // in either case.
            RaisePropertyChanged(nameof(ParameterSource));
        }

        public object NewParameterGroupEntry()
        {
            // With no selected row, the group is empty, which fails GroupName's Required rule, so
            // the new row starts out with a validation error.
            var groupName = SelectedRow != null ? SelectedRow.GroupName : string.Empty;
            return new ParameterGridEntry(_parameters as ParameterEntryCollection, groupName);
        }
    }

    /// <summary>
    /// The parameterless constructor leaves DesignParameters null and the collection empty.
    /// </summary>
    public class ParameterEntryCollection : ObservableCollection<ParameterGridEntry>, IDisposable
    {
        private readonly DesignParameters.Plugin.Model.DesignParameters _designParameters;
        private bool _disposed = false;

        public ParameterEntryCollection()
        {
        }

        public ParameterEntryCollection(DesignParameters.Plugin.Model.DesignParameters designParameters)
        {
            _designParameters = designParameters;

            InitializeParameterCollection();
        }

        public DesignParameters.Plugin.Model.DesignParameters DesignParameters { get { return _designParameters; }}

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Builds a ParameterGridEntry for each existing DesignParameter and adds them to this collection
        /// </summary>
        private void InitializeParameterCollection()
        {
            // Groups are flattened, so the grid sees one entry per parameter, with each entry's
            // group name read from the parameter's parent.
            Clear();
            foreach (var designParameterGroup in _designParameters.Children)
            {
                foreach (var designParameter in designParameterGroup.Children)
                {
                    AddParameter(designParameter);
                }
            }
        }

        public delegate void ElementChangedEventHandler(object sender, ParameterGridEntry parameterGridEntry, string previousGroup);
        public event ElementChangedEventHandler ElementChanged;

        public ParameterGridEntry AddParameter(DesignParameter parameter)
        {
            // The entry starts with its group taken from parameter.Parent.Name, so every parameter
            // added here must already have a parent.
            var designParameterFacade = new ParameterGridEntry(this, parameter.Parent.Name, parameter);
            Add(designParameterFacade);
            return designParameterFacade;
        }

        /// <summary>
        /// Passes the entry's group from before the change. For example, moving an entry from
        /// "Hull" to "Deck" reports previousGroup "Hull", so listeners can find where the entry
        /// was.
        /// </summary>
        public void NotifyElementChanged(ParameterGridEntry parameterGridEntry, string previousGroup)
        {
            if (ElementChanged != null)
                ElementChanged(this, parameterGridEntry, previousGroup);
        }

        public void RemoveParameter(DesignParameter parameterToRemove)
        {
            // Removes every entry whose group and name match the parameter, and it matches by name
            // rather than by reference.
            this.RemoveAll(x => x.Compare(parameterToRemove));
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed) return;
            if (disposing)
            {
                // Dropping the subscribers stops disposed collections from notifying listeners.
                ElementChanged = null;
            }
            _disposed = true;
        }
    }
}
