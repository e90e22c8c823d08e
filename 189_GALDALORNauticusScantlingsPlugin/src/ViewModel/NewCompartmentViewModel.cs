/*
 * Collects the inputs for a new compartment and gates creation through CanCreate. The constructor
 * fills BulkheadPositions once, from the current workspace's GirdersAndBulkheads plugin, sorted by
 * girder position in meters. The list stays empty when no plugin workspace or plugin is found. The
 * name, hold number and bulkhead setters each raise a change for CanCreate.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.Hull.Basis;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class NewCompartmentViewModel : Observable
    {
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("CanCreate");
            }
        }

        private string _name;

        public int HoldNo
        {
            get { return _holdNo; }
            set
            {
                _holdNo = value;
                RaisePropertyChanged("CanCreate");
            }
        }

        private int _holdNo;

        public string BulkheadAft
        {
            get { return _bulkheadAft; }
            set
            {
                _bulkheadAft = value;
                RaisePropertyChanged("CanCreate");
            }
        }

        private string _bulkheadAft;

        public string BulkheadFwd
        {
            get { return _bulkheadFwd; }
            set
            {
                _bulkheadFwd = value;
                RaisePropertyChanged("CanCreate");
            }
        }

        private string _bulkheadFwd;

        public CSRCompartmentTypeEnum Type { get; set; }

        public List<KeyValuePair<CSRCompartmentTypeEnum, string>> TypeList { get; set; }

        public bool Simplified { get; set; }

        public List<string> BulkheadPositions
        {
            get { return _bulkheadPositions; }
        }

        public bool CanCreate
        {
            get
            {
                // Needs a name and a positive hold number, and in simplified mode both bulkheads
                // as well. For example, a name, HoldNo 1 and Simplified false give true, while
                // Simplified true with BulkheadAft empty gives false. Changing Simplified raises
                // no change by itself.
                return (!string.IsNullOrEmpty(Name) && HoldNo > 0 && (!Simplified || (!string.IsNullOrEmpty(BulkheadAft) && !string.IsNullOrEmpty(BulkheadFwd))));
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this service is resolved before
        /// CreateBulkheadPositionsList reads it.
        /// </summary>
        IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        private List<string> _bulkheadPositions;

        public NewCompartmentViewModel()
        {
            CreateBulkheadPositionsList();
        }

        private void CreateBulkheadPositionsList()
        {
            // Initialize
            _bulkheadPositions = new List<string>();

            // Design workspace
            var workspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
            if (workspace == null) return;

            // GirdersAndBulkheads for bulkheads
            var plugin = workspace.Children.OfType<GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().FirstOrDefault();
            if (plugin != null)
            {

                // Copying into a new list lets the sort reorder entries without touching the
                // plugin's LocationList.
                var _girderPositionListOrdered = new List<GirderPosition>();

                _girderPositionListOrdered.AddRange(plugin.GirderPositions.LocationList);
                // Exchange sort, ascending by Meter. For meters 10, 5, 7 the first pass swaps to
                // 5, 10, 7 and the second swaps to 5, 7, 10.
                for (int i = 0; i < _girderPositionListOrdered.Count - 1; i++)
                {
                    for (int j = i + 1; j < _girderPositionListOrdered.Count; j++)
                    {
                        var gp1 = _girderPositionListOrdered[i];
                        var gp2 = _girderPositionListOrdered[j];
                        if (gp2.Meter < gp1.Meter)
                        {
                            _girderPositionListOrdered[i] = gp2;
                            _girderPositionListOrdered[j] = gp1;
                        }
                    }
                }
                // Only each position's XPosition text is kept, in meter order.
                foreach (var item in _girderPositionListOrdered)
                {
                    // Add name to list
                    _bulkheadPositions.Add(item.XPosition);
                }
            }
        }
    }
}
