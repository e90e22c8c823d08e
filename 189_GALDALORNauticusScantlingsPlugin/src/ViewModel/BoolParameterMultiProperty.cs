/*
 * Shows one boolean for a group of BoolParameter listeners measured against a source parameter,
 * and writes a new value to all of them in one batch. Initialize must run first to store the
 * parent grid, the source and the list. GetValue compares expressions with spaces removed.
 * SetValue starts a multi-source "Geometry" data flow update, notifies the parent and then begins
 * the update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class BoolParameterMultiProperty : IDisposable
    {
        #region FIELDS

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        private IObservableGrid _parent;

        private List<BoolParameter> _listeners;

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        private BoolParameter _source { get; set; }

        #endregion

        #region METHODS

        public void Initialize(IObservableGrid parent, BoolParameter source, List<BoolParameter> listeners)
        {
            _source = source;
            _parent = parent;
            _listeners = listeners;
        }

        /// <summary>
        /// Returns the source value when every listener's expression matches the source's ignoring
        /// spaces, which includes an empty list. Otherwise it returns true only if every listener's
        /// Value equals a source value of true, so a mixed group reads as false.
        /// </summary>
        public bool GetValue()
        {
            if (_listeners.All(s => AreExpressionsSimilar(s.Expression, _source.Expression)))
                return _source.Value;

            if (_listeners.Any(s => !AreExpressionsSimilar(s.Expression, _source.Expression)) &&
                _listeners.All(s => s.Value == _source.Value) && _source.Value) return _source.Value;

            return false;
        }

        public void SetValue(bool value)
        {
            if (_listeners == null) return;

            var listenersDictionary = new Dictionary<ParameterWithScriptingExpression, string>();
            foreach (var listener in _listeners)
            {
                listenersDictionary.Add(listener, BoolParameter.ConvertToExpression(value));
            }

            if (listenersDictionary.Any())
            {
                ParameterWithScriptingExpression.StartDataFlowUpdateMultiSource(listenersDictionary, "Geometry");
                _parent.RaisePropertyChange();

                DataFlowService.Service.BeginUpdate("Geometry");
            }
        }

        private static bool AreExpressionsSimilar(string exp1, string exp2)
            => exp1.Trim().Replace(" ", string.Empty).Equals(exp2.Trim().Replace(" ", string.Empty));

        #endregion

        /// <summary>
        /// This empties the caller's own list, since Initialize keeps the same reference.
        /// </summary>
        public void Dispose() => _listeners?.Clear();
    }
}
