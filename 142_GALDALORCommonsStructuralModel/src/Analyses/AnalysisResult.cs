/*
 * Base node for one analysis result in the data flow of an AnalysesJob. It does nothing when the
 * flow calls it, returns zero values and empty labels by default, and leaves subclasses to supply
 * real values. The value names are static, so every result instance shares them.
 */
using System;
using GALDALOR.Commons.DataFlow;

namespace GALDALOR.Commons.StructuralModel.Analyses
{
    public class AnalysisResult : DataFlowSureceAndTarget, IDisposable
    {
        /// <summary>
        /// Static: setting ValueName, Value2Name or FunctionName on any result changes them for all
        /// results.
        /// </summary>
        private static string _valueName = "";
        private static string _value2Name = "";
        private static string _functionName = "";

        public string Name { get; set; }
        public Guid ParentElementId { get; set; }
        public AnalysesJob AnalysesJob { get; set; }
        public EnumAnalysesResult Result { get; set; }
        public static string ValueName { get => _valueName; set => _valueName = value; }
        public static string Value2Name { get => _value2Name; set => _value2Name = value; }
        public static string FunctionName { get => _functionName; set => _functionName = value; }

        public virtual bool IsVisibleValue(string parameter)
        {
            // Subclasses must override this; the base always throws.
            throw new NotImplementedException("Error AnalysisResult: IsVisibleResult() should have been overriden");
        }

        public static bool IsVisibleValue2(string parameter)
        {
            // Unlike IsVisibleValue, this is static and compares only against the shared
            // Value2Name.
            return parameter == Value2Name;
        }

        public AnalysisResult()
        {
            Result = EnumAnalysesResult.Undefined;
        }

        public virtual string GetLabel()
        {
            return "";
        }

        public virtual string GetLabel2()
        {
            return "";
        }

        public virtual double GetValue(string parameter, bool scaled = false)
        {
            return 0;
        }

        public virtual double GetValue2(string parameter, bool scaled = false)
        {
            return 0;
        }

        public virtual double GetValue(string parameter, out double minDefault, out double maxDefault)
        {
            minDefault = 0;
            maxDefault = 0;
            return 0;
        }

        public virtual double GetValue2(string parameter, out double minDefault, out double maxDefault)
        {
            minDefault = 0;
            maxDefault = 0;
            return 0;
        }

        public virtual double GetTarget(bool scaled = false)
        {
            return 0;
        }

        public virtual bool HasValidResult { get { return true; } }


        /// <summary>
        /// Empty: the base result does no work when the data flow calls it, with or without an
        /// exception.
        /// </summary>
        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
        }

        public override void PerformActionOnException(IDataFlowSource[] sourceArray)
        {
        }

        public virtual void Dispose()
        {
            // Drops only the back reference to the job; registrations made by AddResult are not
            // undone here.
            AnalysesJob = null;
        }
    }
}
