/*
 * Regex-based parsers that classify one script line as a constructor assignment, a method call or
 * a property assignment on a named concept. Each exposes the captured parts and returns empty
 * strings when the line does not match. Two plain data holders carry translation results and a
 * load cross-section name with its number.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
namespace GALDALOR.HydroD.HydroD4JsTranslate
{
    public class Constructor
    {
        /// <summary>
        /// The pattern is anchored at both ends, so the line must be exactly "name = Type(args);".
        /// For example, "w = Wave(1, 2);" gives name "w", type "Wave" and parameters "1, 2". Group
        /// 3 is greedy and runs to the last ");".
        /// </summary>
        private static readonly Regex RegularExpressionPattern = new Regex(@"^([a-z|A-Z]\w*)\s*\=\s*([a-z|A-Z]\w*)\((.*)\);$");
        private readonly Match matchResult;

        public Constructor(string line)
        {
            matchResult = RegularExpressionPattern.Match(line);
        }

        public bool IsValid { get { return matchResult.Success; } }

        public string ConceptName
        {
            get { return IsValid ? matchResult.Groups[1].Value.Trim() : string.Empty; }
        }

        public string ConceptType
        {
            get { return IsValid ? matchResult.Groups[2].Value.Trim() : string.Empty; }
        }

        public string ConstructorParameters
        {
            get { return IsValid ? matchResult.Groups[3].Value.Trim() : string.Empty; }
        }
    }

    public class Method
    {
        private readonly Match matchResult;

        private static Regex GetRegularExpressionPattern(string conceptName)
        {
            // A new pattern is built for each line from the concept name. With concept "w",
            // "w.Add(a, b);" gives method "Add" and parameters "a, b".
            return new Regex(@"^" + conceptName + @"\.([a-z|A-Z]\w*)\((.*)\);$");
        }

        public Method(string conceptName, string line)
        {
            matchResult = GetRegularExpressionPattern(conceptName).Match(line);
        }

        public bool IsValid { get { return matchResult.Success; } }

        public string MethodName
        {
            get { return IsValid ? matchResult.Groups[1].Value.Trim() : string.Empty; }
        }

        public string MethodParameters
        {
            get { return IsValid ? matchResult.Groups[2].Value.Trim() : string.Empty; }
        }
    }

    public class Property
    {
        private readonly Match matchResult;

        private static Regex GetRegularExpressionPattern(string conceptName)
        {
            // With concept "w", "w.Depth = 10 m;" gives property "Depth" and value "10 m"; Trim
            // removes the space before "=".
            return new Regex(@"^" + conceptName + @"\.(.*)\s*\=\s*(.*);$");
        }

        public Property(string conceptName, string line)
        {
            matchResult = GetRegularExpressionPattern(conceptName).Match(line);
        }

        public bool IsValid { get { return matchResult.Success; } }

        public string PropertyName
        {
            get { return IsValid ? matchResult.Groups[1].Value.Trim() : string.Empty; }
        }

        public string PropertyValue
        {
            get { return IsValid ? matchResult.Groups[2].Value.Trim() : string.Empty; }
        }
    }

    public class TranslationResult
    {
        public string HydroD5Scripts { get; set; }
        public List<string> LimitationInfo { get; set; }

        public bool AreInputUnitsSupported { get; set; }
        public string InputUnitsInfo { get; set; }

        public string FileLocationInfo { get; set; }

        public string ErrorMessage { get; set; }
    }

    public class LoadCrossSectionsNameNumber
    {
        public LoadCrossSectionsNameNumber(string loadCrossSectionsName)
        {
            LoadCrossSectionsName = loadCrossSectionsName;
        }
        public string LoadCrossSectionsName { get; set; }
        /// <summary>
        /// This is set after construction and holds 0 until then.
        /// </summary>
        public int LoadCrossSectionsNumber { get; set; }
    }
}
