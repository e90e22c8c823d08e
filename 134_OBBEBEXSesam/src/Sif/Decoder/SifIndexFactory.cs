/*
 * Builds the ISifIndex that matches how many integers are given: one, two or three yield
 * SifIndexOne, SifIndexTwo or SifIndexThree, whose unused components stay NotALegalIndex (-1).
 */
using System.Text;
using OBBEBEX.Sesam.SifApi.Core;
// ReSharper disable RedundantAssignment

// ReSharper disable UnusedVariable

namespace OBBEBEX.Sesam.Sif.Decoder
{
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
