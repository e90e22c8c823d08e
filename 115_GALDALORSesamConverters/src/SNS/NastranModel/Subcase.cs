/*
 * Groups one subcase's index, name, load set id, constraint set id and optional temperature load
 * id.
 */
namespace GALDALOR.Sesam.Converters.SNS.NastranModel
{
    public class Subcase
    {
        public int Index;
        public string NAME;
        public int LOAD;
        public int SPC;
        /// <summary>
        /// Null means no temperature load; the four-argument constructor leaves it null.
        /// </summary>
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
