/*
 * Keeps one length value and the girder positions still free for it, hiding any girder position
 * already occupied by another Position in a shared collection. UpdatePositions must be called with
 * that collection to refresh the filtered list. The IsValid setter also refreshes the displayed
 * text.
 */
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class Position : Observable
    {
        private readonly LengthParameter _position;
        private readonly List<GirderPosition> _originalList;
        private bool _isValid;

        public LengthParameter PositionValue { get { return _position; } }

        /// <summary>
        /// Invalid entries show empty text even when the parameter holds an expression.
        /// </summary>
        public string PositionValueString { get { return IsValid ? _position.Expression : string.Empty; } }

        public List<GirderPosition> GirderPosListFiltered { get; private set; }

        public bool IsValid
        {
            get { return _isValid; }
            set
            {
                _isValid = value;
                RaisePropertyChanged("IsValid");
                RaisePropertyChanged("PositionValueString");
            }
        }

        public Position(List<GirderPosition> girdPosList)
        {
            _position = new LengthParameter();
            _originalList = girdPosList;
            // Until the first UpdatePositions call, the filtered list is the same instance as the
            // original list.
            GirderPosListFiltered = _originalList;
            IsValid = false;
        }

        public void UpdatePositions(ObservableCollection<Position> positions)
        {
            // A new list is built rather than clearing the old one, because clearing the shared
            // instance would also empty _originalList.
            GirderPosListFiltered = new List<GirderPosition>();
            foreach (GirderPosition pos in _originalList)
            {
                // Excludes itself so its own value never hides a girder. Example: if another entry
                // holds 2.0 m and a girder sits at 2.0 m, within Tolerance.Snap, that girder is
                // dropped.
                if (positions.FirstOrDefault(position => (position != this) && Math.Abs(position.PositionValue.ValueInMeter - pos.Meter) < Tolerance.Snap) == null)
                    GirderPosListFiltered.Add(pos);
            }
            RaisePropertyChanged("GirderPosListFiltered");
        }
    }
}
