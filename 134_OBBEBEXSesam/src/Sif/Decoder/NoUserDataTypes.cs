using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public class NoUserDataTypes : IUserDataTypes
    {
        public bool HasUserSpecifiedDataTypes => false;

        public bool IsUserSpecifiedDataType(string name)
        {
            return false;
        }
    }
}
