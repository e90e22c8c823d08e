/*
 * Keeps a process-wide count of open serializing sections. IsSerializing is true while the count
 * is above zero, and IsSerializingScope raises the count when built and lowers it on Dispose.
 */
namespace GALDALOR.NMCP.Common.Core
{
    public static class ObjectXMLSerializerHelper
    {
        private static int isSerializingCnt = 0;

        public static bool IsSerializing
        {
            get
            {
                return isSerializingCnt > 0;
            }
            set
            {
                // Setting true adds one and setting false subtracts one, so nested scopes keep the
                // flag true until the outermost scope ends.
                if (value)
                {
                    isSerializingCnt++;
                }
                else
                {
                    isSerializingCnt--;
                }
            }
        }
    }

    public class IsSerializingScope : System.IDisposable
    {
        public IsSerializingScope()
        {
            ObjectXMLSerializerHelper.IsSerializing = true;
        }
        public void Dispose()
        {
            ObjectXMLSerializerHelper.IsSerializing = false;
        }
    }
}
