/*
 * Creates the file-backed UserDataTypes; it never returns NoUserDataTypes, even when selection is
 * off.
 */
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public static class UserDataTypesFactory
    {
        public static IUserDataTypes Create(string userFolder, bool processSelectedDataTypes)
        {
            return new UserDataTypes(userFolder, processSelectedDataTypes);
        }
    }
}
