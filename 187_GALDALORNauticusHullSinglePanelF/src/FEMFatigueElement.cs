/*
 * Represents one finite element of a hot spot. It holds the element's grid position u, v within
 * the hot spot's nu by nv layout and the element id read from the Genie file. It also holds two
 * stress lists, one for ordinary stresses and one for static low-cycle stresses, and both start
 * empty.
 */
using System.Collections.Generic;


namespace GALDALOR.Nauticus.Hull.SinglePanelFatigueModel
{
    public class FEMFatigueElement
    {
        private List<FEMFatigueStresses> _stressList = new List<FEMFatigueStresses>();

        public List<FEMFatigueStresses> StressList
        {
            get { return _stressList; }
            set { _stressList = value; }
        }

        private List<FEMFatigueStresses> _stressList_Static_lowCycleFat = new List<FEMFatigueStresses>();

        public List<FEMFatigueStresses> StressList_Static_lowCycleFat
        {
            get { return _stressList_Static_lowCycleFat; }
            set { _stressList_Static_lowCycleFat = value; }
        }

        public int u { get; set; }
        public int v { get; set; }
        public int elementNumber { get; set; }
    }
}
