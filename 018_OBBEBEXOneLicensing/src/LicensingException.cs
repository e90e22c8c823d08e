/*
 * Exception for licensing failures, carrying short and detailed error texts settable only inside
 * the class, plus two numeric codes fixed at construction.
 */
using System;
using System.Runtime.CompilerServices;

namespace OBBEBEX.One.Licensing
{
    public class LicensingException : ApplicationException
    {
        #region basicErrorInfo

        /// <summary>
        /// NoInlining keeps the JIT from inlining each accessor, so every access remains a real
        /// method call.
        /// </summary>
        public string BasicErrorInfo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        #endregion

        #region detailedErrorInfo

        public string DetailedErrorInfo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        #endregion

        #region result

        private readonly long _result;

        public long Result
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _result; }
        }

        #endregion

        #region flexLMCode

        private readonly long _flexLMCode;

        /// <summary>
        /// Like Result, this exposes a readonly field and has no setter.
        /// </summary>
        public long FlexLMCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _flexLMCode; }
        }

        #endregion
    }
}
