/*
 * Builds a SinSuperElementModelAdministrator from a stream and user data types and returns it as
 * its interface.
 */
using OBBEBEX.Sesam.SifApi.Core;
using System.IO;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public static class SinSuperElementModelAdministratorFactory
    {
        public static ISinSuperElementModelAdministrator Create(
            Stream sinFileStream, IUserDataTypes userDataTypes)
        {
            return new SinSuperElementModelAdministrator(sinFileStream,
                userDataTypes);
        }
    }
}
