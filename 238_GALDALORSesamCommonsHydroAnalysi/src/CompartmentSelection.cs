/*
 * Holds a pair of compartment numbers as a mutable value type; both are zero until set.
 */
namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    public struct CompartmentSelection
    {
        private int c1;
        private int c2;

        public int Compartment1 
        {
            get { return this.c1; }
            set { this.c1 = value; }
        }
        
        public int Compartment2 
        {
            get { return this.c2; }
            set { this.c2 = value; }
        }
    }
}
