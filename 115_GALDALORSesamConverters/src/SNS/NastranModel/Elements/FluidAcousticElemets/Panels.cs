/*
 * Obsolete value struct with element and boundary lists of ids, types and indexes, four double id
 * arrays, four double node values, three stiffener type names, a group index, an error type and a
 * selection flag. Its ObsoleteAttribute message tells callers not to use it.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.FluidAcousticElemets
{
    /// <summary>
    /// Legacy structure.
    /// </summary>
    [Obsolete("This class is a legacy. Do not use.")]
    public struct Panels
    {
        public List<double> Element_EIDX;
        public List<double> Element_EID;
        public List<string> Element_TYPE;
        public List<int> Element_INDEX;

        public List<double> Boundary_EIDX;
        public List<double> Boundary_EID;
        public List<string> Boundary_TYPE;
        public List<int> Boundary_INDEX;

        public double[] ID1;
        public double[] ID2;
        public double[] ID3;
        public double[] ID4;

        /// <summary>
        /// Node values are stored as doubles here, unlike the integer node lists in Ednodes and
        /// Groups.
        /// </summary>
        public double NODE1;
        public double NODE2;
        public double NODE3;
        public double NODE4;

        public string PanelStiffenerType;
        public string SideStiffenerType1;
        public string SideStiffenerType2;

        public int GroupIndex;
        public int errType;
        public bool isSelected;
    }
}
