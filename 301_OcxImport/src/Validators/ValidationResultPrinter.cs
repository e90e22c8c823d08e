/*
 * Logs one warning for each result in a container, tagged with the item's type, id and GUIDRef and
 * the field name. An empty container logs nothing.
 */
using OcxConceptModel.Interfaces;

namespace OcxImport.Validators
{
    public class ValidationResultPrinter
    {
        public static void Print(ValidatorResultContainer resultContainer, IOcxLogger ocxLogger)
        {
            if (!resultContainer.Any())
            {
                return;
            }

            var validationResults = resultContainer.GetResults();
            var itemInfo = resultContainer.GetItemInfo();

            foreach (var result in validationResults)
            {
                ocxLogger.LogWarning($"{result.ErrorMessage} (Type: {itemInfo.Type}" +
                      $", id: {itemInfo.Id}" +
                      $", GUIDRef: {itemInfo.GuidRef}" +
                      $", Field name: {result.ErrorPropertyName}).");
            }
        }
    }
}
