/*
 * Compares an imported structural model against the OCX XML file it came from and writes the
 * findings as plain text to the log file. The constructor reads the XML through a data provider
 * and collects the vessel's lug plates once. Validate runs ValidateItems once per element
 * category: each XML entity is matched to a model item by external reference, its dry weight is
 * checked against a relative tolerance, and a count row is stored for the final table. Summarize
 * uses the same matching to list each item's mass and centre of gravity. Both write into one
 * shared StringBuilder; Summarize clears it first and Validate does not.
 */
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.Attributes;
using OcxImport.ExtensionMethods;
using OcxImport.OcxGeometryConverter.Tools;
using OcxImport.Tools;
using OcxReader.Tools;
using OCX_Schema.ocx;
using OcxReader.OcxSchemaReader;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using System.ComponentModel.Design;
using OcxReader.Interfaces;

namespace Import.Tools
{
    /// <summary>
    /// A class for post import OCX Validation.
    /// </summary>
    public class OcxImportValidator287
    {
        /// <summary>
        /// Number of meaningful digits in dry weight approximation to check 
        /// whether dry weight is zero or not.
        /// </summary>
        private const int DryWeightMeaningfulDigitNumber = 2;

        /// <summary>
        /// Category label shared by Validate and Summarize. AdjustToCardinality turns it into
        /// "stiffener" when a count is exactly one.
        /// </summary>
        private const string StiffenersTag = "stiffeners";

        /// <summary>
        /// Instantiates OcxImportValidator class and initializes it.
        /// </summary>
        /// <param name="model"> Model to import OCX into </param>
        /// <param name="vessel"> OCX vessel concept </param>
        /// <param name="ocxXmlFilePath"> Path to the source OCX Xml file (to be read) </param>
        /// <param name="ocxSchemaReaderFactory"> Ocx Schema Reader </param>
        public OcxImportValidator287
        (
            StructuralPartModel model,
            Vessel vessel,
            string ocxXmlFilePath,
            IOcxReaderFactory ocxSchemaReaderFactory,
            IOcxLogger ocxLogger
        )
        {
            // The XML provider is initialised here from the file path, so the file is read when
            // the validator is built, not when Validate runs.
            Model = model;
            OcxXmlFilePath = ocxXmlFilePath;

            // Lug plates are gathered once up front. ValidateItems counts an XML item as validated
            // when it has no model match but points to one of these.
            LugPlates = LugPlatesHandler.GetLugPlates(vessel).ToArray();

            ModelDataProvider = new ModelDataProvider(Model);
            XmlDataProvider = new OcxReader287.OcxXmlModelDataProvider();
            XmlDataProvider.Initialize(OcxXmlFilePath);
            OcxSchemaReaderFactory = ocxSchemaReaderFactory;
            OcxLogger = ocxLogger;

            // The quantity reader comes from the injected factory and is used only to convert XML
            // dry weights to kilograms.
            QuantityReader = OcxSchemaReaderFactory.Create<QuantityReader>();

            ValidationResults = new List<ValidationResultEntry>();

            TotalValidationLogMessage = new StringBuilder();

            // The option is a percentage, so 5 becomes 0.05.
            DryWeightToleranceFraction = ImportOptions.ValidationTolerance / 100d;
            CogProvider = new CogProvider(Model);
        }

        private IOcxReaderFactory OcxSchemaReaderFactory { get; }

        public IOcxLogger OcxLogger { get; }

        /// <summary>
        /// Model used for import
        /// </summary>
        private StructuralPartModel Model { get; }

        /// <summary>
        /// Path to OCX Xml file
        /// </summary>
        private string OcxXmlFilePath { get; }

        /// <summary>
        /// Supplies the model-side items, dry weights and flanges that XML items are compared with.
        /// </summary>
        private ModelDataProvider ModelDataProvider { get; }
        private CogProvider CogProvider { get; }
        private OcxReader287.OcxXmlModelDataProvider XmlDataProvider { get; }
        private QuantityReader QuantityReader { get; }
        private Panel[] LugPlates { get; }
        /// <summary>
        /// Tolerance for dry weights comparison (fraction)
        /// </summary>
        private double DryWeightToleranceFraction { get; }

        /// <summary>
        /// One entry per category that had at least one XML item. Categories that return early add
        /// nothing, and AddValidationSummary relies on that.
        /// </summary>
        private List<ValidationResultEntry> ValidationResults { get; }

        /// <summary>
        /// Holds all text built by LogInfo until Validate or Summarize writes it to the log in a
        /// single call.
        /// </summary>
        private StringBuilder TotalValidationLogMessage { get; }

        public void Validate()
        {
            LogValidationStartMessage();

            // Each call appends its own section and, when the XML has items of that kind, one row
            // to ValidationResults. The final table therefore lists the categories in this order.
            ValidateItems(XmlDataProvider.GetVirtualPanels(), ModelDataProvider.GetPanels(), "non-virtual panels", validateDryWeight: true);
            // With validateDryWeight false, any matched item counts as validated without a weight
            // check.
            ValidateItems(XmlDataProvider.GetPanels(), ModelDataProvider.GetPanels(), "virtual panels", validateDryWeight: false);
            ValidateItems(XmlDataProvider.GetPlates(), ModelDataProvider.GetPlates(), "plates", true);
            ValidateItems(XmlDataProvider.GetBrackets(), ModelDataProvider.GetPanels(), "brackets", validateDryWeight: true);
            ValidateItems(XmlDataProvider.GetPillars(), ModelDataProvider.GetPillars(), "pillars", validateDryWeight: true);
            // Stiffeners and edge reinforcements are both matched against model stiffeners plus
            // flanges, so either kind may be found among flange items.
            ValidateItems(XmlDataProvider.GetStiffeners(), GetModelStiffenersAndFlanges(), StiffenersTag, validateDryWeight: true);
            ValidateItems(XmlDataProvider.GetEdgeReinforcements(), GetModelStiffenersAndFlanges(), "edge reinforcements", validateDryWeight: true);

            LogValidationEndMessage();

            OcxLogger.LogInfoToLogFileOnly("OCX VALIDATION:\n{0}", TotalValidationLogMessage.ToString());
        }

        public void Summarize()
        {
            // Clearing drops any text left by an earlier Validate. ValidationResults is not
            // cleared.
            TotalValidationLogMessage.Clear();

            LogSummaryStartMessage();

            SummarizeItems(XmlDataProvider.GetVirtualPanels(), ModelDataProvider.GetPanels(), "panels");
            SummarizeItems(XmlDataProvider.GetPlates(), ModelDataProvider.GetPlates(), "plates");
            SummarizeItems(XmlDataProvider.GetBrackets(), ModelDataProvider.GetPanels(), "brackets");
            SummarizeItems(XmlDataProvider.GetPillars(), ModelDataProvider.GetPillars(), "pillars");
            SummarizeItems(XmlDataProvider.GetStiffeners(), GetModelStiffenersAndFlanges(), StiffenersTag);
            SummarizeItems(XmlDataProvider.GetEdgeReinforcements(), GetModelStiffenersAndFlanges(), "edge reinforcements");

            LogSummaryEndMessage();

            OcxLogger.LogInfoToLogFileOnly("OCX SUMMARY:\n{0}", TotalValidationLogMessage.ToString());
        }

        /// <summary>
        /// Builds a new list on each call. Flanges come after stiffeners, so FirstOrDefault prefers
        /// a stiffener when both carry the same reference.
        /// </summary>
        private List<CompositeConcept> GetModelStiffenersAndFlanges()
        {
            return ModelDataProvider.GetStiffeners().Concat(ModelDataProvider.ModelFlanges).ToList();
        }

        private void ValidateItems(
            IEnumerable<EntityRefBase> expectedItemsEnumerable,
            IReadOnlyCollection<CompositeConcept> actualItems,
            string itemTypeName,
            bool validateDryWeight = true
        )
        {
            // validatedCount includes lug-plate matches, foundCount counts only model matches, and
            // lugPlateCount is reported separately. A lug plate therefore raises validated but not
            // found.
            int validatedCount = 0;
            int foundCount = 0;
            int lugPlateCount = 0;
            EntityRefBase[] expectedItems = expectedItemsEnumerable.ToArray();
            var itemsWithZeroDryWeight = new List<EntityRefBase>();

            LogInfo("\nValidation of " + itemTypeName + ":");

            // An empty category logs one line and returns before adding a result entry, so it gets
            // no row in the final table.
            if (!expectedItems.Any())
            {
                LogInfo("No " + itemTypeName + " are defined in the xml document.");
                return;
            }

            foreach (EntityRefBase expectedItem in expectedItems)
            {
                EntityRefBase expectedItemAsReference = expectedItem;
                // Linear search per XML item. Only the first model item whose external reference
                // the XML item points to is used; later duplicates are ignored.
                CompositeConcept actualItem =
                    actualItems.FirstOrDefault(x => expectedItemAsReference.IsPointerTo(x.ExternalReference));

                if (actualItem == null)
                {
                    if (LugPlates.Any(x => expectedItemAsReference.IsPointerTo(x)))
                    {
                        LogInfo("Item imported as Lug Plate (considered as validated): " +
                                ItemInfoFormatter.EntityObjectInfo(expectedItemAsReference));
                        ++validatedCount;
                        ++lugPlateCount;
                    }
                    else
                    {
                        LogInfo("Missing item: " + ItemInfoFormatter.EntityObjectInfo(expectedItemAsReference));
                    }

                    // Unmatched items never reach the dry weight check.
                    continue;
                }

                // Short-circuit: when weights are not validated, the dry weight is never read and
                // the item also skips the zero-weight list.
                if (!validateDryWeight || ValidatedDryWeightAndLog(actualItem, expectedItem, expectedItemAsReference,
                    itemsWithZeroDryWeight))
                {
                    ++validatedCount;
                    ++foundCount;
                }
                else
                {
                    ++foundCount;
                }
            }

            int expectedCount = expectedItems.Length;

            // With "plates" and a count of 1 this logs "1 plate is defined in the OCX xml
            // document."
            LogInfo($"{expectedCount} {AdjustToCardinality(itemTypeName, expectedCount)} " +
                    $"{GetIsOrAreString(expectedCount)} defined in the OCX xml document.");
            LogInfo($"{foundCount} {AdjustToCardinality(itemTypeName, foundCount)} " +
                    $"{GetIsOrAreString(foundCount)} defined in the Nauticus Hull model.");
            if (lugPlateCount > 0)
            {
                LogInfo($"{lugPlateCount} lug plates {GetIsOrAreString(lugPlateCount)} defined in the Nauticus Hull model.");
            }

            LogInfo($"{validatedCount} {AdjustToCardinality(itemTypeName, validatedCount)} " +
                    $"{GetIsOrAreString(validatedCount)} validated successfully.");

            // Zero-weight items are listed whether or not their weight check passed.
            if (itemsWithZeroDryWeight.Any())
            {
                LogInfo("Items with zero dry weight:");
                foreach (EntityRefBase entityRef in itemsWithZeroDryWeight)
                {
                    LogInfo(ItemInfoFormatter.EntityObjectInfo(entityRef));
                }
            }

            ValidationResults.Add(new ValidationResultEntry(
                    itemTypeName,
                    expectedCount,
                    foundCount,
                    validatedCount)
                );
        }

        private void SummarizeItems(
            IEnumerable<EntityRefBase> expectedItemsEnumerable, 
            IReadOnlyCollection<CompositeConcept> actualItems, 
            string itemTypeName)
        {
            var expectedItems = expectedItemsEnumerable.ToArray();

            LogInfo("\nSummary of " + itemTypeName + ":");

            if (!expectedItems.Any())
            {
                LogInfo("No " + itemTypeName + " are defined in the xml document.");
                return;
            }

            foreach (EntityRefBase expectedItem in expectedItems)
            {
                EntityRefBase expectedItemAsReference = expectedItem;
                // Same matching rule as ValidateItems, so both reports agree on which XML items
                // count as imported.
                CompositeConcept actualItem =
                    actualItems.FirstOrDefault(x => expectedItemAsReference.IsPointerTo(x.ExternalReference));

                if (actualItem == null)
                {
                    LogInfo(ItemInfoFormatter.EntityObjectInfo(expectedItemAsReference) + ": " + "not imported.");
                }
                else
                {
                    // Mass and COG are always printed. Invalid values are replaced by text in
                    // GetMassString and GetCogString, so nothing is thrown here for bad numbers.
                    double dryWeight = ModelDataProvider.GetDryWeight(actualItem);
                    var coordinate = CogProvider.GetCog(actualItem);

                    LogInfo(ItemInfoFormatter.ExternalReferenceInfo(actualItem.ExternalReference) + ": "
                            + GetMassString(dryWeight) + "; " + GetCogString(coordinate));
                }
            }
        }

        private string GetMassString(double mass)
        {
            // Written as a negation so that NaN, zero and negative masses all give "Invalid Mass".
            if (!(mass > 0))
            {
                return "Invalid Mass";
            }

            return "M = " + Math.Round(mass, 3) + " kg";
        }

        private string GetCogString(Vector3D cog)
        {
            // Any NaN or infinite component marks the whole point invalid rather than printing a
            // partial coordinate.
            if (double.IsNaN(cog.X) || double.IsInfinity(cog.X) ||
                double.IsNaN(cog.Y) || double.IsInfinity(cog.Y) ||
                double.IsNaN(cog.Z) || double.IsInfinity(cog.Z))
            {
                return "Invalid COG";
            }

            return "COG = " + Math.Round(cog.X, 3) + ", " + Math.Round(cog.Y, 3) + ", " + Math.Round(cog.Z, 3) + " m";
        }

        private bool ValidatedDryWeightAndLog(
            CompositeConcept actualItem, 
            EntityRefBase expectedItem,
            EntityRefBase expectedItemAsReference, 
            ICollection<EntityRefBase> itemsWithZeroDryWeight)
        {
            bool dryWeightValidated =
                ValidateDryWeight(actualItem, expectedItem, out double expectedDryWeight, out double actualDryWeight);
            // Actual weights under 1 g, including negative ones, are flagged as zero. This runs
            // even when the weight check passes.
            if (actualDryWeight < 0.001)
            {
                itemsWithZeroDryWeight.Add(expectedItemAsReference);
            }

            if (dryWeightValidated)
            {
                return true;
            }

            // Also reached when the XML has no usable weight. In that case the expected value
            // prints as 0.
            LogInfo("Dry weight differs (expected " + $"{Round(expectedDryWeight)} " +
                    $"vs {Round(actualDryWeight)} kg) or cannot be validated " +
                    ItemInfoFormatter.EntityObjectInfo(expectedItemAsReference));
            return false;

        }

        /// <summary>
        /// Used only to format logged weights, not in the comparison. Math.Round rounds midpoints
        /// to even, so 2.345 gives 2.34 and 123.456 gives 123.46.
        /// </summary>
        private static double Round(double expectedDryWeight)
        {
            return Math.Round(expectedDryWeight, DryWeightMeaningfulDigitNumber);
        }

        private bool ValidateDryWeight(
            CompositeConcept actualItem,
            EntityRefBase expectedItem,
            out double expectedDryWeight,
            out double actualDryWeight
        )
        {
            actualDryWeight = ModelDataProvider.GetDryWeight(actualItem);

            // A null quantity means the XML gives no dry weight. Expected then stays 0, and the
            // check below fails the item.
            Quantity_T expectedDryWeightInXmlModel = XmlDataProvider.GetDryWeight(expectedItem);

            expectedDryWeight = 0;
            if (expectedDryWeightInXmlModel != null)
            {
                expectedDryWeight = QuantityReader.ReadMassInKg(expectedDryWeightInXmlModel);
            }

            // Guards the division below. An expected weight of zero or nearly zero cannot be
            // compared, so the item counts as found but not validated.
            if (!IsExpectedDryWeightNonZero(expectedDryWeight))
            {
                return false;
            }

            // Relative to the XML weight: expected 200 kg and actual 190 kg give 10 / 200 = 0.05.
            double dryWeightDifference = (Math.Abs(expectedDryWeight - actualDryWeight) / expectedDryWeight);

            return IsDryWeightWithinTolerance(dryWeightDifference);
        }

        private static bool IsExpectedDryWeightNonZero(double expectedDryWeight)
        {
            return Math.Abs(expectedDryWeight) > 0.00001;
        }

        private bool IsDryWeightWithinTolerance(double dryWeightDifference)
        {
            // Strict comparison: with a 5% tolerance a difference of exactly 0.05 fails, so the
            // 190 kg example is not validated.
            return dryWeightDifference < DryWeightToleranceFraction;
        }

        private void LogInfo(string itemInfo)
        {
            // Every call ends with a newline, so messages that start with "\n" leave a blank line
            // before them.
            TotalValidationLogMessage.Append(itemInfo);
            TotalValidationLogMessage.Append('\n');
        }

        private static string GetIsOrAreString(int count)
        {
            return count == 1 ? "is" : "are";
        }

        private static string AdjustToCardinality(string itemTypeNameInPlural, int count)
        {
            // Plural names are assumed to end in one extra character. "edge reinforcements"
            // becomes "edge reinforcement"; any other count leaves the name unchanged.
            return count == 1
                ? itemTypeNameInPlural.Remove(itemTypeNameInPlural.Length - 1)
                : itemTypeNameInPlural;
        }

        private void LogValidationStartMessage()
        {
            LogInfo("\n--------------------------------------------------------------");
            // A fraction of 0.05 is shown as "5%".
            LogInfo(
                $"VALIDATION OF OCX IMPORT (dry weight tolerance = {DryWeightToleranceFraction * 100}%) " +
                "      |");
            LogInfo("--------------------------------------------------------------");
        }

        private void LogSummaryStartMessage()
        {
            LogInfo("\n--------------------------------------------------------------");
            LogInfo("SUMMARY OF OCX IMPORT " +
                    "                                         |");
            LogInfo("---------------------------------------------------------------");
        }

        private void LogValidationEndMessage()
        {
            string validationMessage = "\nOCX Validation Summary:\n";
            // The summary table is built as one string and logged in a single LogInfo call, so it
            // gets only one trailing newline.
            validationMessage = AddValidationSummary(validationMessage);

            LogInfo(validationMessage);
            LogInfo("--------------------------------------------------------------");
            LogInfo("END OF VALIDATION OF OCX IMPORT " +
                    "                               |");
            LogInfo("--------------------------------------------------------------\n");
        }

        private void LogSummaryEndMessage()
        {
            LogInfo("--------------------------------------------------------------");
            LogInfo("END OF SUMMARY OF OCX IMPORT " +
                    "                                  |");
            LogInfo("--------------------------------------------------------------\n");
        }

        private string AddValidationSummary(string message)
        {
            // Empty only when every category had no XML items, because each of those calls
            // returned before recording a result.
            if (!ValidationResults.Any())
            {
                message += "Validation has not been carried out: no relevant elements defined in the Xml model.";
                return message;
            }

            message += ValidationResultEntry.GetHeader();
            // Rows are concatenated in insertion order, so the table lists the categories in the
            // order Validate ran them.
            ValidationResults.Select(x => x.ToFormattedString()).ToList().ForEach(x => message += x);

            return message;
        }

    }
}
