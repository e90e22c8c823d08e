/*
 * Carries one import warning summary: a text, a category and counts in one of two shapes.
 */
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    public class CountSummary : IImportWarning
    {
        public string ObjectSummary { get; }
        public int Count1 { get; }
        public int Count2 { get; }
        public int Count3 { get; }
        public EnumImportWarningCategory Category { get; }

        /// <summary>
        /// Two-count form: Count1 and Count2 are set and Count3 is zero; the Ocx diagnosis item
        /// reads this form.
        /// </summary>
        public CountSummary(string objectSummary, EnumImportWarningCategory category, int count1, int count2)
        {
            ObjectSummary = objectSummary;
            Count1 = count1;
            Count2 = count2;
            Count3 = 0;
            Category = category;
        }

        /// <summary>
        /// Single-count form: only Count3 is set and Count1 and Count2 are zero; the resource
        /// diagnosis item reads this form.
        /// </summary>
        public CountSummary(string objectSummary, EnumImportWarningCategory category, int count3)
        {
            ObjectSummary = objectSummary;
            Count3 = count3;
            Count1 = 0;
            Count2 = 0;
            Category = category;
        }
    }
}
