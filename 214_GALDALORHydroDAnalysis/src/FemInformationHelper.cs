using GALDALOR.Sesam.Commons;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.ElementModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;
using GALDALOR.HydroD.GraphicsModel;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.UnitConverter;
using JetBrains.Annotations;
using QuantityTypes;
using System.Collections.Generic;
using System.Linq;
using System;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// This Helper class contains methods for extracting information from the model and fem input. This first and foremost used when setting up hydrod input for the various analyses.
    /// </summary>
    public static class FemInformationHelper
    {
        /// <summary>
        /// Find things like fem file names, output length unit(from databaseunits) and output masses from the fem input of the model's concepts. Outputs all in Set and Dictionaries.
        /// </summary>
        public static void GetFemInformation(List<Tuple<Concept, FemModel, List<string>>> femModelTuples, out List<FemModel> femModels, out List<string> femConcepts, out HashSet<string> femFilesSet, out HashSet<Length> lengthUnitSet,
            out Dictionary<Mass, List<Concept>> massUnitDict)
        {
            // Units come from the first model only and are applied to every model. An empty list
            // throws ArgumentOutOfRangeException here before any out value is set.
            DatabaseUnits databaseUnits = femModelTuples[0].Item2.ReferenceConcept.DatabaseUnits;
            lengthUnitSet = [databaseUnits.Length]; //to match fortran userguide "LUNIT" in "Output Facility section", which we later may want to make this configurable similarly to "WUNIT"
            // Seeding this key with the first concept means MassForceDensity is reported even when
            // no concept's output units name it.
            massUnitDict = new Dictionary<Mass, List<Concept>>() { {databaseUnits.MassForceDensity, [femModelTuples[0].Item1]} }; //this unit is needed for daughterconcepts units (such as torsionaldissipationcoefficient) , key added at start to make sure massforcedensity exists since elementloads.femreference is always deep well

            foreach (var femModelTuple in femModelTuples)
            {
                // Each concept adds its own length and mass units, so the sets grow across the
                // whole input.
                AddExtraUnitInformation(lengthUnitSet, massUnitDict, databaseUnits, femModelTuple.Item1);
            }
            // The models and concept ids keep the input order and any duplicates, so index i of
            // both lists refers to the same tuple.
            femModels = femModelTuples.Select(c => c.Item2).ToList();
            femConcepts = femModelTuples.Select(c => c.Item1.Id).ToList();
            // File names listed by several models collapse to one entry, using the default
            // case-sensitive string comparison.
            femFilesSet  = femModelTuples.SelectMany(c => c.Item3).ToHashSet();
        }

        /// <summary>
        /// This method adds extra unit information to the relevant unit sets and dictionaries. Such as increasing the count for particular units in the dictionary as they are found.
        /// </summary>
        public static void AddExtraUnitInformation(HashSet<Length> lengthUnitSet, Dictionary<Mass, List<Concept>> massUnitDict, DatabaseUnits databaseUnits, Concept concept)
        {
            // The cast throws for a concept that is not an IElementModelConcept, and it happens
            // before either collection is changed.
            var elementModel = GetElementModelFromConcept(concept);

            //get concept type
            var conceptType = concept.GetType();

            // This is an exact type match, so subclasses of ElementLoads or ElementResponses add
            // no length units.
            if (conceptType == typeof(ElementLoads) || conceptType == typeof(ElementResponses))
            {
                // The set keeps each length unit once, however many references share it.
                lengthUnitSet.UnionWith(elementModel.FemReferences.Select(f => f.ResultSpecification.CoordinateSystem.LengthUnit)); //all external reference could have different length unit i.e. "HY001.LUNIT"
            }

            //find all unique units with their respective count
            foreach ((_, UnitDictPair pair) in concept.ExternalOutputDescription.Units)
            {
                Mass unit = (Mass)pair.Output; //this needed check is already done in UnitSetup method
                // The list records every use. A concept with two outputs in the same mass unit is
                // added twice.
                massUnitDict.TryAdd(unit, []);
                massUnitDict[unit].Add(concept);
            }
        }

        /// <summary>
        /// This method removes unit information from the relevant unit sets and dictionaries when encounting "null". Such as in the method for getting concepts with random directions where we need to reset everything accordingly.
        /// </summary>
        public static void RemoveUnitInformation(HashSet<Length> lengthUnitSet, Dictionary<Mass, List<Concept>> massUnitDict, DatabaseUnits databaseUnits, Concept concept)
        {
            //find all unique units with their respective count => if it finds the mass instance, then decrement by 1 and then remove if zero.
            foreach ((_, UnitDictPair pair) in concept.ExternalOutputDescription.Units)
            {
                Mass unit = (Mass)pair.Output; //this needed check is already done in UnitSetup method
                // A unit that is not a key is skipped. Length units are left as they are.
                bool hasValue = massUnitDict.TryGetValue(unit, out List<Concept> value);
                if (hasValue)
                {
                    // List.Remove drops only the first match, so a concept added twice must be
                    // removed twice before the unit disappears.
                    value.Remove(concept);
                    if (massUnitDict[unit].Count == 0)
                    {
                        // The key is dropped once no concept uses the unit, so an emptied unit is
                        // no longer reported.
                        massUnitDict.Remove(unit);
                    }
                }
            }
        }

        /// <summary>
        /// Get duplicated super element submission numbers.
        /// In D+ matlab this collected the numbers from superelements on the autopad check. Here however most of the work seems to already have been done here rather than later, although output is a bit different:
        /// D+: "Multiple use of super element submission number 6. Offender 1: queue-1.superElement[3], offender 2: queue-1.superElement[6]"
        /// TT: "Duplicate super element submission numbers 6 found. Ids all concepts that use them: __superElementChanging[3], __superElementChanging[6]."
        /// </summary>
        [CanBeNull]
        public static List<int> GetDuplicatedSuperElementNumbers(List<Tuple<Concept, FemModel, List<string>>> femModelData)
        {
            return null;
        }

        /// <summary>
        /// Helper method to extract the superelement and eigenvalue data from the concept.
        /// </summary>
        /// <returns>Returns tuple of the concepts element model superElement and eigenValues properties.</returns>
        private static IElementModelConcept GetElementModelFromConcept(IConcept concept)
        {
            //Originall used Concept which had ElementModel but alas it did not know superelements or eigenvalues.
            //Hence custom concept model was created by merging elementmodelconcept(superelement) and concept(externalOutputDescription) concepts.
            return (IElementModelConcept)concept;
        }
    }
}
