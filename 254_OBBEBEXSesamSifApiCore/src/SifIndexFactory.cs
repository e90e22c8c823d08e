/*
 * Picks the SifIndex type by argument count: one int gives SifIndexOne, two give SifIndexTwo and
 * three give SifIndexThree, which fixes the index package size at 12, 16 or 20 bytes.
 */
namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// Instantiate the different SifIndex
    /// </summary>
    public static class SifIndexFactory
    {
        public static ISifIndex Create(int i)
        {
            return new SifIndexOne(i);
        }
        public static ISifIndex Create(int i, int j)
        {
            return new SifIndexTwo(i, j);
        }
        public static ISifIndex Create(int i, int j, int k)
        {
            return new SifIndexThree(i, j, k);
        }
    }
}
