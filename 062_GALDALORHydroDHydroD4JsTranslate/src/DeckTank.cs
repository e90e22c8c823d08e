/*
 * Records whether a deck tank concept is a deck tank, keyed by concept name, for the compartment
 * deckTank handler to look up; it emits no script.
 */
using System;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class DeckTank : H4ConceptBase
    {
        /// <summary>
        /// Constructor of DeckTank()
        /// </summary>
        /// <param name="conceptName"></param>
        /// <param name="dataInfo"></param>
        /// <param name="cleanJsFilePath"></param>
        /// <param name="workspaceFolderPath"></param>
        /// <returns></returns>
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            string[] strArray = H4ConceptBase.GetParameters(dataInfo);
            // Only the exact text true counts as true, and a repeated concept name throws on Add.
            bool isDeckTank1 = strArray[1].Trim().Equals("true");
            Translator.Workspace.DeckTankDictionary.Add(conceptName, isDeckTank1);
            return string.Empty;
        }
    }
}
