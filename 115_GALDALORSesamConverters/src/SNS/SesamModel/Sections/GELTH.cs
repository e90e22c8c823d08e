/*
 * Plain record of TH, NINT and NAME, keyed by GEONO.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Sections
{
    public class GELTH //General element thickness
    {
        public int GEONO { get; set; }
        public double TH;
        public double NINT;
        public string NAME;
    }
}
