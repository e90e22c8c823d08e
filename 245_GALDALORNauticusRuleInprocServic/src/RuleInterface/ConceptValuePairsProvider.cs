/*
 * Builds a concept-to-value dictionary from one named data set of a cross-section result. The row
 * type is taken from the first row. A ConceptProvider resolves each row's concept, and a compiled
 * getter reads the value property from the same row. Rows whose concept comes back null are
 * dropped.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.RuleInprocService.RuleInterface
{
    public class ConceptValuePairsProvider<TConcept, TValue> where TConcept : Concept
    {
        public IEnumerable<KeyValuePair<TConcept, TValue>> GetKeyValuePairs(CrossSectionResult crossSectionResult, string groupName, string dataSetName, string panelScriptIdPropertyName, string conceptScriptIdPropertyName, string valuePropertyName)
        {
            var dataSet = crossSectionResult.Results[groupName][dataSetName];

            // Every row is treated as having the first row's runtime type. An empty data set gives
            // null here.
            var ruleInterfaceType = dataSet.FirstOrDefault()?.GetType();

            if (ruleInterfaceType == null)
            {
                return new KeyValuePair<TConcept, TValue>[0];
            }

            var conceptProvider = new ConceptProvider(
                crossSectionResult.ConceptMap,
                panelScriptIdPropertyName,
                conceptScriptIdPropertyName,
                ruleInterfaceType);

            // TValue must match the value property's return type for the delegate to bind.
            var valueGetter = PropertyGettersCache<TValue>.GetDelegate(ruleInterfaceType, valuePropertyName);

            return
                (from row in dataSet
                 select new
                 {
                     Concept = conceptProvider.GetConcept<TConcept>(row),
                     Row = row
                 }
                 into a
                 where a.Concept != null
                 select a).ToDictionary(a => a.Concept, a => valueGetter(a.Row));
        }
    }
}
