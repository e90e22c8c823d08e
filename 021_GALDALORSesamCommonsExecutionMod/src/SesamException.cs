/*
 * Exception subclass with no members of its own and only the implicit parameterless constructor.
 */
using System;

namespace GALDALOR.Sesam.Commons.ExecutionModel {
    public class SesamException : Exception
    {
    }
}
