/*
 * Holds one exception in a settable property, null until assigned.
 */
using System;

namespace OBBEBEX.Sigma.ApplicationCore
{
    public class ExceptionMessage
    {
        public Exception Exception { get; set; }
    }
}
