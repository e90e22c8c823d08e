/*
 * Declares a 2D compartment of cells with a label, an int and an object Csis value, and an outside
 * check.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.Plugin.Interfaces.Intersection2D
{
    public interface ICompartment2D
    {
        IList<ICell2D> Cells { get; }
        string Label { get; set; }
        int CsisCompartment { get; set; }
        object CsisReference { get; set; }

        bool IsOutside();
    }
}
