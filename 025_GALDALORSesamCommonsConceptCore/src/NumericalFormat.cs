/*
 * Selects scientific or decimal notation for numbers, starting at one.
 */
using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public enum NumericalFormat
    {
        Scientific = 1,	Decimal = 2
    }
}
