using System.Collections.Generic;
using System.Linq;
using DynamicGeometry;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.HullGeometry.Figures;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// Copying (or moving) the scantlings selected in the 2D view by a vector picked with two clicks in the drawing: the
    /// first click gives the start, the pointer's moves and the second click the end. The copy/move dialog shows the
    /// vector's Y and Z parts and the number of copies.
    /// </summary>
    public class CopyTrvStiffenerViewModel : Observable
    {
        private Projection2D _projection;
        private ClickData _startPoint;
        private double _deltaYInMeter;
        private double _deltaZInMeter;
        private bool _canOK;

        public CopyTrvStiffenerBehavior CopyTrvStiffenersBehavior { get; set; }

        /// <summary>The scantlings to copy: those selected when the dialog opened.</summary>
        public List<IScantlingsObjectWithPathDefinition> ScantlingsObjectList { get; } = new List<IScantlingsObjectWithPathDefinition>();

        /// <summary>True copies the scantlings, false moves them.</summary>
        public bool CopyTranslate { get; set; } = true;

        public int Copies { get; set; } = 1;

        public bool CanOK
        {
            get => _canOK;
            set
            {
                _canOK = value;
                RaisePropertyChanged(nameof(CanOK));
            }
        }

        public double DeltaYInMeter
        {
            get => _deltaYInMeter;
            set
            {
                _deltaYInMeter = value;
                RaisePropertyChanged(nameof(DeltaYInMeter));
            }
        }

        public double DeltaZInMeter
        {
            get => _deltaZInMeter;
            set
            {
                _deltaZInMeter = value;
                RaisePropertyChanged(nameof(DeltaZInMeter));
            }
        }

        /// <summary>Starts a new copy in the given 2D view, over the scantlings selected in the workspace.</summary>
        public void Initialize(Projection2D projection)
        {
            _projection = projection;
            _startPoint = null;
            DeltaYInMeter = 0;
            DeltaZInMeter = 0;
            ScantlingsObjectList.Clear();
            var selected = PluginWorkspace.CurrentInstance()?.SelectionContext.SelectedObjects;
            if (selected != null)
            {
                ScantlingsObjectList.AddRange(selected.OfType<IScantlingsObjectWithPathDefinition>());
            }
            CanOK = false;
        }

        /// <summary>
        /// A click in the drawing: the first sets the start of the vector, the second its end, which makes the copy
        /// ready. Returns the point the next click gives.
        /// </summary>
        public InputState SetSelection(ClickData point, GrUVNode grNode, IFigure anyOtherFigure, bool resolve)
        {
            if (_startPoint == null)
            {
                _startPoint = point;
                return InputState.InputSecondPoint;
            }

            SetMoving(point, grNode);
            _startPoint = null;
            CanOK = ScantlingsObjectList.Count > 0 && (DeltaYInMeter != 0 || DeltaZInMeter != 0);
            return InputState.InputFirstPoint;
        }

        /// <summary>The pointer moved after the first click: the vector runs from the start to the pointer.</summary>
        public void SetMoving(ClickData point, GrUVNode grNode)
        {
            if (_startPoint == null || point == null) return;
            DeltaYInMeter = point.Y - _startPoint.Y;
            DeltaZInMeter = point.Z - _startPoint.Z;
        }

        public double GetDeltaYInMeter() => DeltaYInMeter;

        public double GetDeltaZInMeter() => DeltaZInMeter;
    }
}
