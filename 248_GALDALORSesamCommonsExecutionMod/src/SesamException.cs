/*
 * Exception the tasks throw with the failure status text as its message.
 */
using System;

namespace GALDALOR.Sesam.Commons.ExecutionModel
{
    public class SesamException : Exception
    {
        public SesamException(string message) : base(message)
        {
        }
    }
}
