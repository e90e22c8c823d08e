/*
 * Wraps another exception as the inner exception of a script error and passes a null message.
 */
using System;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    public class ScriptException : Exception
    {
        public ScriptException(Exception innerException)
            : base(null, innerException)
        {
        }
    }
}
