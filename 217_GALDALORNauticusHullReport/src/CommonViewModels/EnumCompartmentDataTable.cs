/*
 * Kinds of compartment data table, numbered in declaration order from 0 for GeneralData to 9 for
 * WashBulkheadsData.
 */
namespace GALDALOR.Nauticus.Hull.Report.CommonViewModels
{
    public enum EnumCompartmentDataTable
    {
        GeneralData,
        TankData,
        SloshingData,
        BulkCargoHoldData,
        HatchData,
        GeometryData,
        ContainerBaysData,
        ShearForceCorrectionData_GALRETO, 
        ShearForceCorrectionData_MELVENIX_OS,
        WashBulkheadsData,
       
    }

}
