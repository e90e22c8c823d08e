/*
 * Kinds of data source, numbered from 0 (Context) to 4 (CrossSection).
 */
namespace GALDALOR.Nauticus.Hull.Report.ObjectModel
{
    public enum SourceTypeEnum
    {
        Context,
        XmlFile,
        Hdf5DataBase,
        ShipData,
        CrossSection
    }    
}
