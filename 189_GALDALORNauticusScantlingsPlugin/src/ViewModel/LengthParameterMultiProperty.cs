/*
 * Presents one length expression for a group of LengthParameter listeners against a source
 * parameter, and rewrites listeners whose text differs. Initialize stores the parent grid, the
 * source and the list. GetExpression returns the shared source expression, or null for a mixed or
 * unset group. SetExpression starts a "Geometry" multi-source update, notifies the parent and then
 * begins the update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class LengthParameterMultiProperty : IDisposable
    {
        #region FIELDS

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        private IObservableGrid _parent;

        private List<LengthParameter> _listeners;

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        private LengthParameter _source { get; set; } 

        #endregion

        #region METHODS

        public void Initialize(IObservableGrid parent, LengthParameter source, List<LengthParameter> listeners)
        {
            _source = source;
            _parent = parent;
            _listeners = listeners;
        }

        public string GetExpression()
        {
            if (_listeners == null) return null;

            // Texts that differ only in spaces, such as "a + b" and "a+b", count as the same. If
            // the texts differ in other ways but every Value equals the source's, the source text
            // is still shown.
            if (_listeners.All(s => AreExpressionsSimilar(s.Expression, _source.Expression))) return _source.Expression;

            if (_listeners.Any(s => !AreExpressionsSimilar(s.Expression, _source.Expression)) &&
                _listeners.All(s => s.Value == _source.Value)) return _source.Expression;

            return null;
        }

        public Dictionary<ParameterWithScriptingExpression, string> GetValidDictionaryToUpdate(string expression)
        {
            return _listeners?.Where(listener => listener.Expression != expression).ToDictionary(listener => (ParameterWithScriptingExpression)listener,
                listener => expression);
        }

        public void SetExpression(string expression)
        {
            // Unlike GetExpression, this check is exact, so a listener holding "a + b" is
            // rewritten to "a+b". If every listener already matches, or the list is null, the
            // count test below skips the update.
            var listenersToUpdate = _listeners?.Where(listener => listener.Expression != expression)
                .ToDictionary(listener => (ParameterWithScriptingExpression) listener,
                    listener => expression);

            if(listenersToUpdate?.Count > 0)
            {
                ParameterWithScriptingExpression.StartDataFlowUpdateMultiSource(listenersToUpdate, "Geometry");
                _parent.RaisePropertyChange();
            
                DataFlowService.Service.BeginUpdate("Geometry"); 
            }
        }

        private static bool AreExpressionsSimilar(string exp1, string exp2)
            => exp1.Trim().Replace(" ", string.Empty).Equals(exp2.Trim().Replace(" ", string.Empty));

        #endregion

        public void Dispose() => _listeners?.Clear();
    }
}
