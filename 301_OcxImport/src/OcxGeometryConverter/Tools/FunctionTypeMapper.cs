/*
 * Turns a panel's function type into a pair of surface function types, one first-level and one
 * second-level, and writes that pair onto every surface concept of a target panel. The constructor
 * fills a single lookup table. Map then works out the source panel's function type, looks up its
 * pair in that table, and assigns the pair to each surface concept found on the target. If the
 * panel's own function type is missing or Invalid and the panel has plates, the value comes from
 * the plates instead. Any exception while working out the type is logged and becomes Invalid.
 * GetSurfaceFunctionType reads the same table with no panel involved and returns UNDEFINED for a
 * value that has no entry.
 */
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.Attributes;
using FunctionTypeEnum = OCX_Schema.ocx.functionTypeType.EnumValues;
using TightnessType = OCX_Schema.ocx.tightnessType.EnumValues;
using OcxReader.ExtensionMethods;
using OcxReader.Tools;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using GALDALOR.Commons.SurfaceConcepts;
using OcxImport.ExtensionMethods;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using Panel = OcxReader.OcxConceptModel.Panel;

namespace OcxImport.OcxGeometryConverter.Tools
{
    /// <summary>
    /// Holds no per-panel state: after construction, the only data is the lookup table and the
    /// logger, and every call reads them without changing them.
    /// </summary>
    public class FunctionTypeMapper
    {
        /// <summary>
        /// Built once by Init and only read afterwards. It is keyed by the function type
        /// enumeration and holds the first-level and second-level surface function types in Item1
        /// and Item2.
        /// </summary>
        private Dictionary<FunctionTypeEnum, Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>> OcxEnumToNhEnumsMap { get; set; }

        /// <summary>
        /// The table does not depend on the logger, so running Init before the logger is stored is
        /// harmless. Each instance builds its own copy of the table.
        /// </summary>
        public FunctionTypeMapper(IOcxLogger ocxLogger)
        {
            Init();
            OcxLogger = ocxLogger;
        }

        /// <summary>
        /// Used only on the failure and ambiguity paths of the type resolution. Nothing here checks
        /// it for null, so a null logger shows up only when one of those paths runs.
        /// </summary>
        public IOcxLogger OcxLogger { get; }

        [SuppressMessage("ReSharper", "ConvertClosureToMethodGroup")]
        public void Map(Panel source, GALDALOR.Commons.StructuralModel.Model.Panel target)
        {
            // Always returns a value: either the panel's own type, a type taken from its plates,
            // or Invalid after a logged exception.
            var functiondType = GetFunctionType(source);
            // The indexer is used here rather than TryGetValue, so a resolved value with no table
            // entry throws KeyNotFoundException out of Map. GetSurfaceFunctionType handles that
            // case with UNDEFINED instead.
            var nhFunctionTypes = OcxEnumToNhEnumsMap[functiondType];

            // The same pair is written to every surface concept on the target, so all of them end
            // up with identical first-level and second-level types. An empty collection leaves the
            // target unchanged.
            target.GetSurfaceConceptsOnPanel().ForEach(s => AssignFunctionTypes(s, nhFunctionTypes));
        }

        /// <summary>
        /// The first-level surface function type a function type maps to; UNDEFINED for one with no entry.
        /// </summary>
        public EnumSurfaceFunctionType GetSurfaceFunctionType(FunctionTypeEnum functionType)
        {
            // Only the first-level value is exposed. A key such as 80, whose entry pairs UNDEFINED
            // with a second-level value, therefore yields UNDEFINED here, even though Map would
            // still set that second-level value.
            return OcxEnumToNhEnumsMap.TryGetValue(functionType, out var types) ? types.Item1 : EnumSurfaceFunctionType.UNDEFINED;
        }

        /// <summary>
        /// Resolves the type in two steps: the panel's own value first, then a fallback to its
        /// plates. The try block turns every failure into Invalid, so callers never see an
        /// exception from this step.
        /// </summary>
        private FunctionTypeEnum GetFunctionType(Panel panel)
        {
            try
            {
                // The && is evaluated before the conditional operator, so plates are consulted
                // only when the panel's type is null or Invalid and the panel has at least one
                // plate. If FunctionType is null and there are no plates, the else branch
                // dereferences null, and the catch below turns that into Invalid.
                return HasInvalidFunctionType(panel) && HasPlates(panel) ? GetFunctionTypeFromPlates(panel) : panel.FunctionType.EnumValue;
            }
            catch (Exception ex)
            {
                // The message includes the panel's identifying information and the full exception
                // text, so the log shows which panel fell back to Invalid and why.
                OcxLogger.LogError(
                    "Cannot obtain function type for panel " + panel.EntityObjectInfo() + 
                    ".'Invalid' value is assigned. Exception Info: " + ex,
                    null);
                // Invalid is returned so that Map still has a key to look up, instead of the
                // exception stopping the whole mapping.
                return FunctionTypeEnum.Invalid;
            }
        }

        /// <summary>
        /// Reached from GetFunctionType only when the panel has at least one plate. It chooses a
        /// single type even when the plates disagree.
        /// </summary>
        private FunctionTypeEnum GetFunctionTypeFromPlates(Panel panel)
        {
            // A null plate, or a plate with no function type, counts as Invalid rather than being
            // skipped. For example, plates with types A, A and null give the distinct values A and
            // Invalid, which is two entries, so the warning below is logged.
            var functionTypes = panel.Plates.Select(x => x?.FunctionType?.EnumValue ?? FunctionTypeEnum.Invalid).Distinct().ToArray();
            // More than one distinct value means the plates disagree. The first value in the
            // distinct array is still taken, and the warning records that a choice was made.
            if (functionTypes.Length > 1)
            {
                OcxLogger.LogWarning(
                    $"Panel {panel.EntityObjectInfo()} has no function type defined and its plates have more than one type of function type defined. " +
                    $"First function type ({functionTypes.First()}) is assigned.", null);
                // Returns the same element that the warning message reports, so the log and the
                // result agree.
                return functionTypes.First();
            }

            // Guards the empty case with Invalid. On the path from GetFunctionType the panel has
            // at least one plate, so the array has exactly one element here.
            return functionTypes.Any() ? functionTypes.First() : FunctionTypeEnum.Invalid;
        }

        private static bool HasInvalidFunctionType(Panel panel)
        {
            // The null check runs first and short-circuits, so EnumValue is never read from a
            // missing function type.
            return panel.FunctionType == null || panel.FunctionType.EnumValue == FunctionTypeEnum.Invalid;
        }

        private static bool HasPlates(Panel panel)
        {
            // Both a null Plates collection and an empty one count as having no plates, so either
            // leaves the panel's own value in use.
            return panel.Plates != null && panel.Plates.Any();
        }

        /// <summary>
        /// Assigns the functions.
        /// </summary>
        /// <param name="surfaceConcept"> surface concept. </param>
        /// <param name="functionTypes"> The function type. </param>
        private static void AssignFunctionTypes(SurfaceConceptBase surfaceConcept, Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2> functionTypes)
        {
            // Item1 holds the first-level type and Item2 the second-level type, matching the order
            // in which Init builds each tuple.
            surfaceConcept.FunctionType = functionTypes.Item1;
            surfaceConcept.FunctionTypeLevel2 = functionTypes.Item2;
        }

        /// <summary>
        /// Initializes the NH function type dictionary variable.
        /// </summary>
        private void Init()
        {
            // Keyed by plain integers, which are cast to the enumeration below. Keys run from -1
            // to 90 with no gaps, and the values are taken as written. For example, key 9 maps to
            // first-level 117 and second-level 208, while key 3 maps to first-level 145 with the
            // second level UNDEFINED. Many keys share the same pair, and several map to UNDEFINED
            // at both levels.
            var tmpNhFunction = new Dictionary<int, Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>>
            {
                { -1, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>(EnumSurfaceFunctionType.UNDEFINED, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 0, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>(EnumSurfaceFunctionType.UNDEFINED, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 1, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>(EnumSurfaceFunctionType.UNDEFINED, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 2, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>(EnumSurfaceFunctionType.UNDEFINED, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 3, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)145, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 4, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)145, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 5, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)119, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 6, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)143, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 7, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)117, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 8, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)117, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 9, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)117, (EnumSurfaceFunctionTypeLevel2)208) },
                { 10, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)110, (EnumSurfaceFunctionTypeLevel2)207) },
                { 11, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)119, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 12, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)121, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 13, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)107, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 14, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)107, (EnumSurfaceFunctionTypeLevel2)202) },
                { 15, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)110, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 16, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)153, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 17, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)119, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 18, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)107, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 19, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)141, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 20, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)117, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 21, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)117, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 22, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)141, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 23, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>(EnumSurfaceFunctionType.UNDEFINED, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 24, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>(EnumSurfaceFunctionType.UNDEFINED, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 25, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)123, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 26, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)124, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 27, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)123, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 28, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)199, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 29, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)199, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 30, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)108, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 31, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)108, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 32, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)108, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 33, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)110, (EnumSurfaceFunctionTypeLevel2)201) },
                { 34, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)110, (EnumSurfaceFunctionTypeLevel2)201) },
                { 35, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)108, (EnumSurfaceFunctionTypeLevel2)201) },
                { 36, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)110, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 37, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>(EnumSurfaceFunctionType.UNDEFINED, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 38, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)111, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 39, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)111, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 40, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)110, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 41, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)125, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 42, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)129, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 43, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)125, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 44, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)105, (EnumSurfaceFunctionTypeLevel2)201) },
                { 45, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)117, (EnumSurfaceFunctionTypeLevel2)206) },
                { 46, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)105, (EnumSurfaceFunctionTypeLevel2)206) },
                { 47, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)101, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 48, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)101, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 49, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)108, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 50, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>(EnumSurfaceFunctionType.UNDEFINED, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 51, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>(EnumSurfaceFunctionType.UNDEFINED, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 52, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>(EnumSurfaceFunctionType.UNDEFINED, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 53, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)106, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 54, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)1, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 55, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)101, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 56, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)104, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 57, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)101, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 58, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)1, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 59, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)110, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 60, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>(EnumSurfaceFunctionType.UNDEFINED, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 61, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)139, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 62, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)139, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 63, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)135, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 64, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)133, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 65, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)134, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 66, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)137, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 67, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)139, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 68, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)115, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 69, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)115, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 70, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)115, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 71, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)115, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 72, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)115, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 73, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)115, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 74, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)127, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 75, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)115, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 76, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)128, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 77, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)115, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 78, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>(EnumSurfaceFunctionType.UNDEFINED, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 79, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>(EnumSurfaceFunctionType.UNDEFINED, EnumSurfaceFunctionTypeLevel2.UNDEFINED) },
                { 80, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>(EnumSurfaceFunctionType.UNDEFINED, (EnumSurfaceFunctionTypeLevel2)204) },
                { 81, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)110, (EnumSurfaceFunctionTypeLevel2)204) },
                { 82, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)107, (EnumSurfaceFunctionTypeLevel2)208) },
                { 83, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)110, (EnumSurfaceFunctionTypeLevel2)207) },
                { 84, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>(EnumSurfaceFunctionType.UNDEFINED, (EnumSurfaceFunctionTypeLevel2)204) },
                { 85, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>(EnumSurfaceFunctionType.UNDEFINED, (EnumSurfaceFunctionTypeLevel2)204) },
                { 86, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>(EnumSurfaceFunctionType.UNDEFINED, (EnumSurfaceFunctionTypeLevel2)204) },
                { 87, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)105, (EnumSurfaceFunctionTypeLevel2)204) },
                { 88, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)114, (EnumSurfaceFunctionTypeLevel2)204) },
                { 89, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)105, (EnumSurfaceFunctionTypeLevel2)204) },
                { 90, new Tuple<EnumSurfaceFunctionType, EnumSurfaceFunctionTypeLevel2>((EnumSurfaceFunctionType)117, (EnumSurfaceFunctionTypeLevel2)204) }
            };

            // Casting an int to an enumeration never checks it, so every key is stored whether or
            // not the enumeration defines a member with that value. The integer keys are unique,
            // so ToDictionary does not hit a duplicate and throw.
            OcxEnumToNhEnumsMap = tmpNhFunction.ToDictionary(x => (FunctionTypeEnum)x.Key, x => x.Value);
        }
    }
}
