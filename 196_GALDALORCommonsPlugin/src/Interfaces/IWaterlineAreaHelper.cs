/*
 * Declares hull waterline queries: area at a draught, area forward of an X at a draught, an
 * upper-deck area, maximum Z at an X and minimum X at a Z.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IWaterlineAreaHelper
    {
        double GetWaterlineArea(double draught);
        double GetWaterlineAreaForwardOf(double xPos, double draught);
        double GetUpperDeckWaterlineArea(double x02AftofFP, double dept, double xAftForecastleDeck, double zAtForcastleDeck);
        double GetMaxZAtXPos(double xPos);
        double GetMinXAtZPos(double zPos);
    }
}
