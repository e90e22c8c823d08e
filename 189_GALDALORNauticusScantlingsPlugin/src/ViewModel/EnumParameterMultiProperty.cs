/*
 * Presents one enum value for a group of EnumParameter<T> listeners and pushes a chosen value to
 * those that differ. Initialize stores the parent grid, the source and the listeners. GetEnum
 * yields the source value when all listeners agree, and a boxed -1 cast to T when the listeners
 * are unset or disagree. SetEnum skips listeners that already hold the value. It starts a
 * "Geometry" multi-source update with a callback that notifies each affected panel, notifies the
 * parent, then begins the update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class EnumParameterMultiProperty<T> : IDisposable
    {

        #region FIELDS

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        private IObservableGrid _parent;

        private List<EnumParameter<T>> _listeners;

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        private EnumParameter<T> _source { get; set; } 


        #endregion

        #region METHODS

        public void Initialize(IObservableGrid parent, EnumParameter<T> source, List<EnumParameter<T>> listeners)
        {
            _source = source;
            _parent = parent;
            _listeners = listeners;
        }

        public T GetEnum()
        {
            if (_listeners == null) return (T)(object)-1;

            if (_listeners.All(s => AreEnumsSimilar(s.Value, _source.Value))) return _source.Value;

            return (T)(object)-1;
        }

        public Dictionary<EnumParameter<T>, T> GetValidDictionaryToUpdate(T value)
        {
            return _listeners?.Where(listener => !AreEnumsSimilar(listener.Value, value)).ToDictionary(listener => listener,
                listener => value);
        }

        public void SetEnum(T value)
        {
            if (_listeners == null) return;

            var dictionary = _listeners.Where(listener => !AreEnumsSimilar(listener.Value, value))
                .ToDictionary(listener => listener,
                    listener => value);

            if (dictionary.Any())
            {
                // The HashSet keeps each ancestor Panel once, so listeners that share a panel lead
                // to a single NotifyUpdatedWithoutBuildingTopology call for it.
                var panels = new HashSet<Panel>(_listeners.Select(l => l.GetAncestor<Panel>()));
                EnumParameter<T>.StartDataFlowUpdateMultiSource(dictionary, "Geometry", () =>
                {
                    foreach (var panel in panels)
                    {
                            panel.NotifyUpdatedWithoutBuildingTopology();
                    }
                });
                _parent.RaisePropertyChange();

                DataFlowService.Service.BeginUpdate("Geometry");
            }
        }

        /// <summary>
        /// Equal enum values give equal hash codes, so they count as similar. A null second
        /// argument is never similar.
        /// </summary>
        private static bool AreEnumsSimilar(T enumOne, T enumTwo)
        {
            if (enumTwo == null) return false;

            if (enumOne.GetHashCode() == enumTwo.GetHashCode()) return true;

            return false;
        }

        public void Dispose() => _listeners?.Clear();

        #endregion
    }
}
