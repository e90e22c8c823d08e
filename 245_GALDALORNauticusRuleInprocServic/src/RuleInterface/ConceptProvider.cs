/*
 * Resolves a result row object to a concept. Two string properties, a member script id and a panel
 * script id, are read from the row through getters compiled once for the row type. They are
 * combined into a ResultLink, which is then looked up in the ConceptMap.
 */
using System;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.RuleInprocService.RuleInterface
{
    public class ConceptProvider
    {
        readonly ConceptMap _conceptMap;
        readonly Func<object, string> _panelScriptIdPropertyGetter;
        readonly Func<object, string> _memberScriptIdPropertyGetter;

        public ConceptProvider(ConceptMap conceptMap, string panelIdPropertyName, string memberIdPropertyName, Type type)
        {
            _conceptMap = conceptMap;

            _panelScriptIdPropertyGetter = PropertyGettersCache<string>.GetDelegate(type, panelIdPropertyName);
            _memberScriptIdPropertyGetter = PropertyGettersCache<string>.GetDelegate(type, memberIdPropertyName);
        }

        public T GetConcept<T>(object result) where T : class
        {
            // A concept of another type than T comes back as null through the as cast, and callers
            // can filter on that.
            return _conceptMap.GetConcept(GetLink(result)) as T;
        }

        public ResultLink GetLink(object result)
        {
            // ResultLink's constructor throws ArgumentNullException when either getter returns
            // null for this row.
            return new ResultLink(
                _memberScriptIdPropertyGetter(result), 
                _panelScriptIdPropertyGetter(result));
        }
    }
}
