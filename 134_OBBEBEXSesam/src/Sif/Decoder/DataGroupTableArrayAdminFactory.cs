/*
 * Returns a new DataGroupTableArrayAdmin through IDataGroupTableArrayAdmin; its list stays null
 * until assigned.
 */
namespace OBBEBEX.Sesam.Sif.Decoder
{
    using SifApi.Core;

    public static class DataGroupTableArrayAdminFactory
    {
        public static IDataGroupTableArrayAdmin Create()
        {
            return new DataGroupTableArrayAdmin();
        }
    }
}
