/*
 * Checks an OCX import by comparing the entities in the OCX XML file with the concepts in the
 * imported structural model. Validate runs five passes in a fixed order: two panel groups, then
 * plates, brackets and stiffeners. Each pass matches XML items to model items by reference,
 * optionally compares dry weights within a percentage tolerance, and stores counts in a result
 * entry. All output goes into one shared text buffer. The buffer is written to the log file only
 * once, after the summary table has been appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GALDALOR.Commons.StructuralModel;
using OcxImport.ExtensionMethods;
using GALDALOR.Commons.Plugin.Model;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.Attributes;
using OcxReader.OcxSchemaReader;
using OcxReader.Tools;
using OcxImport.OcxGeometryConverter.Tools;
using OcxImport.Tools;
using OCX_Schema.ocx;
using Panel = OcxReader.OcxConceptModel.Panel;
using Plate = OcxReader.OcxConceptModel.Plate;
using Vessel = OcxReader.OcxConceptModel.Vessel;
using CompositeConcept = GALDALOR.Commons.Plugin.Service.Model.CompositeConcept;

namespace Import.Tools
{
    /// <summary>
    /// Each instance holds its own result list and log buffer, so calling Validate twice on one
    /// instance repeats every line and summary row.
    /// </summary>
    public class OcxImportValidator
    {
        /// <summary>
        /// Number of decimals kept when dry weights are printed in mismatch messages.
        /// </summary>
        private const int DryWeightMeaningfulDigitNumber = 2;
        private const string StiffenersTag = "stiffeners";

        /// <summary>
        /// Building the instance parses the XML at once: Initialize throws when the file does not
        /// exist, so a bad path fails here rather than in Validate.
        /// </summary>
        public OcxImportValidator(StructuralPartModel model, Vessel vessel, string ocxXmlFilePath, IOcxReaderFactory ocxSchemaReaderFactory)
        {
            Model = model;
            OcxXmlFilePath = ocxXmlFilePath;
            LugPlates = LugPlatesHandler.GetLugPlates(vessel).ToArray();
            ModelDataProvider = new ModelDataProvider(Model);
            XmlDataProvider = new OcxXmlModelDataProvider();
            XmlDataProvider.Initialize(OcxXmlFilePath);
            OcxSchemaReaderFactory = ocxSchemaReaderFactory;
            QuantityReader = OcxSchemaReaderFactory.Create<QuantityReader>();
            ValidationResults = new List<ValidationResultEntry>();
            TotalValidationLogMessage = new StringBuilder();
            // The option is a percentage, so a setting of 5 gives a fraction of 0.05.
            DryWeightToleranceFraction = ImportOptions.ValidationTolerance/100.0;
        }

        private IOcxReaderFactory OcxSchemaReaderFactory { get; }
        private StructuralPartModel Model { get; }
        private string OcxXmlFilePath { get; }
        private ModelDataProvider ModelDataProvider { get;  }
        private OcxXmlModelDataProvider XmlDataProvider { get; }
        private QuantityReader QuantityReader { get; }
        private Panel[] LugPlates { get;}
        private double DryWeightToleranceFraction { get; }
        private List<ValidationResultEntry> ValidationResults { get; }
        private StringBuilder TotalValidationLogMessage { get; }


        public void Validate()
        {
            LogValidationStartMessage();
            // Panels are split on IsVirtual: those that pass are checked with dry weight, the rest
            // are only checked for presence.
            ValidateItems(XmlDataProvider.Panels.Where(IsVirtual), ModelDataProvider.GetPanels(), "non-virtual panels", true);
            ValidateItems(XmlDataProvider.Panels.Where(x => !IsVirtual(x)), ModelDataProvider.GetPanels(), "virtual panels", false);
            ValidateItems(XmlDataProvider.Plates, ModelDataProvider.GetPlates(), "plates");
            ValidateItems(XmlDataProvider.Brackets, ModelDataProvider.GetPanels(), "brackets");
            // Stiffeners are matched against both model stiffeners and model flanges, so a
            // stiffener imported as a flange still counts as found.
            ValidateItems(XmlDataProvider.Stiffeners, GetModelStiffenersAndFlanges(), StiffenersTag);
            LogValidationEndMessage();

            // The log is written once here, after the end message, so nothing reaches the file if
            // an earlier pass throws.
            OcxLogger logger = new OcxLogger();
            logger.LogInfoToLogFileOnly("OCX VALIDATION:\n{0}", TotalValidationLogMessage.ToString());
        }

        /// <summary>
        /// True only when the panel has a ComposedOf element whose first entry holds at least one
        /// plate.
        /// </summary>
        private static bool IsVirtual(Panel_T x)
        {
            return x.ComposedOf.Exists && x.ComposedOf.First.Plate.Exists && x.ComposedOf.First.Plate.Count > 0;
        }

        private List<CompositeConcept> GetModelStiffenersAndFlanges()
        {
            return ModelDataProvider.GetStiffeners().Concat(ModelDataProvider.ModelFlanges).ToList();
        }

        /// <summary>
        /// Each XML item counts as validated when a model item points to it and, if asked, its dry
        /// weight is within tolerance. A lug plate counts as validated but not as a model item. A
        /// dry weight failure counts as a model item but not as validated. For example, 10 XML
        /// plates with 8 found, 1 lug plate and 1 weight mismatch give 8 model, 8 validated.
        /// </summary>
        private void ValidateItems(IEnumerable<EntityBase_T> expectedItemsEnumerable, IReadOnlyCollection<CompositeConcept> actualItems, string itemTypeName, bool validateDryWeight = true)
        {
            var validatedItemsCount = 0;
            var modelItemsCount = 0;
            var lugPlatesCount = 0;
            var expectedItems = expectedItemsEnumerable.ToArray();
            var itemsWithZeroDryWeight = new List<EntityRefBase>();
            LogInfo("\nValidation of " + itemTypeName + ":");

            // An empty group logs a notice and adds no summary row.
            if (!expectedItems.Any())
            {
                LogInfo("No " + itemTypeName + " are defined in the xml document.");
                return;
            }
            foreach (var ocxXmlItem in expectedItems)
            {
                var expectedItemAsReference = GetEntityRefBase(ocxXmlItem);
                // Only the first model item whose external reference points to the XML item is
                // used; any later duplicates are ignored.
                var actualItem = actualItems.FirstOrDefault(x => expectedItemAsReference.IsPointerTo(x.ExternalReference));
                if (actualItem == null)
                {
                    // Items not in the model may have become lug plates, which were set aside from
                    // the vessel when the instance was built.
                    if (LugPlates.Any(x => expectedItemAsReference.IsPointerTo(x)))
                    {
                        LogInfo("Item imported as Lug Plate (considered as validated): " + ItemInfoFormatter.EntityObjectInfo(expectedItemAsReference));
                        validatedItemsCount++;
                        lugPlatesCount++;
                    }
                    else
                    {
                        LogInfo("Missing item: " + ItemInfoFormatter.EntityObjectInfo(expectedItemAsReference));
                    }
                    continue;
                }
                if (validateDryWeight && !ValidatedDryWeightAndLog(actualItem, ocxXmlItem, expectedItemAsReference, itemsWithZeroDryWeight))
                {
                    modelItemsCount++;
                    continue;
                }
                validatedItemsCount++;
                modelItemsCount++;
            }
            var expectedItemsCount = expectedItems.Length;
            LogInfo(string.Format("{0} {1} ", expectedItemsCount, AdjustToCardinality(itemTypeName, expectedItemsCount)) + GetIsOrAreString(expectedItemsCount) + " defined in the OCX xml document.");
            LogInfo(string.Format("{0} {1} ", modelItemsCount, AdjustToCardinality(itemTypeName, modelItemsCount)) + GetIsOrAreString(modelItemsCount) + " defined in the Nauticus Hull model.");
            if (lugPlatesCount > 0)
            {
                LogInfo(string.Format("{0} lug plates {1} defined in the Nauticus Hull model.", lugPlatesCount, GetIsOrAreString(lugPlatesCount)));
            }
            LogInfo(string.Format("{0} {1} ", validatedItemsCount, AdjustToCardinality(itemTypeName, validatedItemsCount)) + GetIsOrAreString(validatedItemsCount) + " validated successfully.");
            // Zero-weight items are listed only for passes that checked dry weight, since only
            // those passes fill this list.
            if (itemsWithZeroDryWeight.Any())
            {
                LogInfo("Items with zero dry weight:");
                foreach (var item in itemsWithZeroDryWeight)
                {
                    LogInfo(ItemInfoFormatter.EntityObjectInfo(item));
                }
            }
            ValidationResults.Add(new ValidationResultEntry(itemTypeName, expectedItemsCount, modelItemsCount, validatedItemsCount));
        }

        /// <summary>
        /// Returns false for both a real mismatch and a missing or zero expected weight, so the
        /// single log message covers both cases.
        /// </summary>
        private bool ValidatedDryWeightAndLog(CompositeConcept actualItem, EntityBase_T expectedItem, EntityRefBase expectedItemAsReference, ICollection<EntityRefBase> itemsWithZeroDryWeight)
        {
            double expectedDryWeight;
            double actualDryWeight;
            bool dryWeightOk = ValidateDryWeight(actualItem, expectedItem, out expectedDryWeight, out actualDryWeight);
            // An actual weight below 0.001 is recorded as zero even when the check passes, since
            // this test runs before the result is used.
            if (actualDryWeight < 0.001)
            {
                itemsWithZeroDryWeight.Add(expectedItemAsReference);
            }
            if (dryWeightOk)
            {
                return true;
            }
            LogInfo("Dry weight differs (expected " + string.Format("{0} ", Round(expectedDryWeight)) + string.Format("vs {0} kg) or cannot be validated ", Round(actualDryWeight)) + ItemInfoFormatter.EntityObjectInfo(expectedItemAsReference));
            return false;
        }

        private static double Round(double expectedDryWeight)
        {
            return Math.Round(expectedDryWeight, DryWeightMeaningfulDigitNumber);
        }

        /// <summary>
        /// The expected value comes from the XML quantity, converted to kg, while the actual value
        /// comes from the model provider. The check is the relative difference against the expected
        /// weight.
        /// </summary>
        private bool ValidateDryWeight(GALDALOR.Commons.Plugin.Service.Model.CompositeConcept actualItem, EntityBase_T expectedItem, out double expectedDryWeight, out double actualDryWeight)
        {
            actualDryWeight = ModelDataProvider.GetDryWeight(actualItem);
            var expectedDryWeightString = XmlDataProvider.GetDryWeight(expectedItem);
            // A missing DryWeight leaves the expected weight at 0, which the next check rejects.
            expectedDryWeight = 0;
            if (expectedDryWeightString != null)
            {
                expectedDryWeight = QuantityReader.ReadMassInKg(expectedDryWeightString);
            }
            if (!IsExpectedDryWeightNonZero(expectedDryWeight))
            {
                return false;
            }
            // Expected 200 and actual 190 give 10/200 = 0.05. With a 5% tolerance this fails,
            // because the comparison below is strict.
            var dryWeightFractionRatio = Math.Abs(expectedDryWeight - actualDryWeight)/expectedDryWeight;
            return IsDryWeightWithinTolerance(dryWeightFractionRatio);
        }

        /// <summary>
        /// Guards the division below, so a zero expected weight is never used as a divisor.
        /// </summary>
        private static bool IsExpectedDryWeightNonZero(double expectedDryWeight)
        {
            return Math.Abs(expectedDryWeight) > 0.00001;
        }

        private bool IsDryWeightWithinTolerance(double dryWeightDifference)
        {
            return dryWeightDifference < DryWeightToleranceFraction;
        }

        private void LogInfo(string itemInfo)
        {
            TotalValidationLogMessage.Append(itemInfo);
            TotalValidationLogMessage.Append('\n');
        }

        private static string GetIsOrAreString(int count)
        {
            return count == 1 ? "is" : "are";
        }

        private static string AdjustToCardinality(string itemTypeNameInPlural, int count)
        {
            // Drops the last character for a count of one, so "plates" becomes "plate" and
            // "virtual panels" becomes "virtual panel".
            return count == 1 ? itemTypeNameInPlural.Remove(itemTypeNameInPlural.Length - 1) : itemTypeNameInPlural;
        }

        private static EntityRefBase GetEntityRefBase(EntityBase_T entityBase)
        {
           // Attributes missing in the XML become empty strings, so the reference always has three
           // non-null parts for matching and logging.
           return new EntityRefBase
                        {
                            LocalRef = entityBase.id.Exists() ? entityBase.id.Value : string.Empty,
                            Name = entityBase.name.Exists() ? entityBase.name.Value : string.Empty,
                            GuidRef = entityBase.GUIDRef.Exists() ? entityBase.GUIDRef.Value : string.Empty
                        };
        }

        private void LogValidationStartMessage()
        {
            LogInfo("\n--------------------------------------------------------------");
            // The tolerance is shown back as a percentage, multiplied by 100 from the stored
            // fraction.
            LogInfo(string.Format("VALIDATION OF OCX IMPORT (dry weight tolerance = {0}%)       |", DryWeightToleranceFraction*100));
            LogInfo("--------------------------------------------------------------");
        }

        private void LogValidationEndMessage()
        {
            var endMessage = "\nOCX Validation Summary:\n";
            endMessage = AddValidationSummary(endMessage);
            LogInfo(endMessage);
            LogInfo("--------------------------------------------------------------");
            LogInfo("END OF VALIDATION OF OCX IMPORT                              |");
            LogInfo("--------------------------------------------------------------\n");
        }

        private string AddValidationSummary(string message)
        {
            // The result list is empty when every pass found no XML items, since those passes
            // return before adding a row.
            if (ValidationResults.Any())
            {
                message += ValidationResultEntry.GetHeader();
                // Appends one formatted row per pass, in the order the passes ran.
                ValidationResults.Select(x => x.ToFormattedString()).ToList().ForEach(x => message += x);
            }
            else
            {
                message += "Validation has not been carried out: no relevant elements defined in the Xml model.";
            }
            return message;
        }
    }
}
