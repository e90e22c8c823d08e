using System;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules
{
    /// <summary>
    /// Implements common predicate logic assertion style methods.
    /// 
    /// Throws exception if the assertion arguments do not hold.
    /// </summary>
    /// 
    public static class Assertion
    {
        /// <summary>
        /// Assert a predicate sentence
        /// </summary>
        /// <param name="expression">Sentence expression</param>
        public static void IsTrue(bool expression)
        {
            // Every failed assertion is logged first and then thrown as an ApplicationException.
            if (expression==false)
            {
                string s = "Assertion violation";
                _ThrowError(s);
            }
        }

        /// <summary>
        /// Assert that an object is not null.
        /// </summary>
        /// <param name="o"></param>
        public static void IsNotNull(object o)
        {
            if (o == null)
            {
                string s = "Assertion violated: Object is null, but should be non-null";
                _ThrowError(s);
            }
        }

        /// <summary>
        /// Assert that an object is null.
        /// </summary>
        /// <param name="o"></param>
        public static void IsNull(object o)
        {
            if (o != null)
            {
                string s="Assertion violated: Object is not null, but should be null";
                _ThrowError(s);
            }
        }

        private static void _ThrowError(string errorMsg)
        {
            // Logging is skipped when no runtime services or logger are registered, but the
            // exception is thrown regardless.
            LogUtility.Error(errorMsg);
            throw new ApplicationException(errorMsg);            
        }
    }
}
