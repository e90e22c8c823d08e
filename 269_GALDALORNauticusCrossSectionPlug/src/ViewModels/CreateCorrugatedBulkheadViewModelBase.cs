using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    /// <summary>
    /// Input of the corrugated bulkhead dialogs: the part they create in and the panels that bound the corrugation below and above.
    /// </summary>
    public abstract class CreateCorrugatedBulkheadViewModelBase : Observable
    {
        private CrossSectionPart _part;
        private ObservableCollection<SnapPanelComboBoxItem> _intersectionPanels = new ObservableCollection<SnapPanelComboBoxItem>();
        private SnapPanelComboBoxItem _intersectPanelBottom;
        private SnapPanelComboBoxItem _intersectPanelTop;

        protected CrossSectionPart Part => _part;

        /// <summary>
        /// The panels the bulkhead may end on, as the part held them at the last UpdateIntersectionPanels.
        /// </summary>
        public ObservableCollection<SnapPanelComboBoxItem> IntersectionPanels
        {
            get { return _intersectionPanels; }
            private set
            {
                _intersectionPanels = value;
                RaisePropertyChanged(nameof(IntersectionPanels));
            }
        }

        public SnapPanelComboBoxItem IntersectPanelBottom
        {
            get { return _intersectPanelBottom; }
            set
            {
                _intersectPanelBottom = value;
                RaisePropertyChanged(nameof(IntersectPanelBottom));
            }
        }

        public SnapPanelComboBoxItem IntersectPanelTop
        {
            get { return _intersectPanelTop; }
            set
            {
                _intersectPanelTop = value;
                RaisePropertyChanged(nameof(IntersectPanelTop));
            }
        }

        /// <summary>
        /// Reads the possible intersection panels of the part again; a chosen panel that is no longer among them is cleared.
        /// </summary>
        public void UpdateIntersectionPanels(CrossSectionPart part)
        {
            _part = part;
            var panels = part == null ? new List<SurfaceConceptBase>() : GetPossibleIntersectionPanels(part);
            IntersectionPanels = new ObservableCollection<SnapPanelComboBoxItem>(panels.Select(p => new SnapPanelComboBoxItem(p)));
            if (_intersectPanelBottom != null && !panels.Contains(_intersectPanelBottom.SnapObject as SurfaceConceptBase))
                IntersectPanelBottom = null;
            if (_intersectPanelTop != null && !panels.Contains(_intersectPanelTop.SnapObject as SurfaceConceptBase))
                IntersectPanelTop = null;
        }

        protected abstract List<SurfaceConceptBase> GetPossibleIntersectionPanels(CrossSectionPart part);
    }
}
