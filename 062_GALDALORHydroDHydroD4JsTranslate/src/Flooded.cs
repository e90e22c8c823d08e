using System;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    /// <summary>
    /// Records the flooded flag for CompartmentContent.flooded, emitting nothing.
    /// </summary>
    public class Flooded : H4ConceptBase
    {
        //Translate the body part
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            //HydroD 4.0 only has two method, conceptName.setisdamaged(b:Boolean); and conceptName.bisdamaged(); HydroD 5.0: new Flooded(contents:Contents, name:String);                                                         
            bool flood = GetParameters(dataInfo)[1].Trim().Equals("true");
            // Add throws on a duplicate name.
            Translator.HydroModel.FloodedDictionary.Add(conceptName, flood);

            return string.Empty;
        }
    }
}
