/*
 * Holds one subcase's index, load set, constraint set and name as public fields; the four-argument
 * constructor leaves the nullable TEMPERATURE_LOAD null.
 */
namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Loads
{
    public class Subcase
    {
        public int Index;
        public int LOAD;
        public string NAME;
        public int SPC;
        public int? TEMPERATURE_LOAD;

        public Subcase()
        {
        }

        public Subcase(int index, int load, int spc, string name)
        {
            Index = index;
            LOAD = load;
            SPC = spc;
            NAME = name;
        }
    }
}
