namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// An SIF index code record contains one index (the first index) in each SIF index code data group record.
    /// </summary>
    public static class SifIndexCode
    {
        /// <summary>
        /// Get the buckets code for the cards on disk.
        /// </summary>
        /// <param name="sifIndex"></param>
        /// <param name="indexCodeDivisor"></param>
        /// <returns></returns>
        public static ISifIndex GetIndexCodeForBuckets(ISifIndex sifIndex, long indexCodeDivisor = 128L)
        {
            // Divisors below 1 are raised to 1, which avoids division by zero. The long is cast to
            // int, so a divisor above int.MaxValue wraps.
            if (indexCodeDivisor < 1) indexCodeDivisor = 1;
            switch (sifIndex)
            {
                case SifIndexThree indexThree:
                    // Integer division truncates toward zero. With the divisor 128, (300, 129, 5)
                    // gives (2, 1, 0).
                    return SifIndexFactory.Create(sifIndex.FirstIndex / (int)indexCodeDivisor, sifIndex.SecndIndex / (int)indexCodeDivisor, sifIndex.ThirdIndex / (int)indexCodeDivisor);
                case SifIndexTwo indexTwo:
                    return SifIndexFactory.Create(sifIndex.FirstIndex / ((int)indexCodeDivisor * (int)indexCodeDivisor), sifIndex.SecndIndex / (int)indexCodeDivisor);
                case SifIndexOne indexOne:
                    return SifIndexFactory.Create(sifIndex.FirstIndex / ((int)indexCodeDivisor * (int)indexCodeDivisor * (int)indexCodeDivisor));
                default:
                    return SifIndexFactory.Create(0, 0, 0);
            }
        }

        /// <summary>
        /// Create a SifIndexCode
        /// </summary>
        /// <param name="sifIndex"></param>
        /// <param name="indexCodeDivisor"></param>
        /// <returns></returns>
        public static ISifIndex GetIndexCode(ISifIndex sifIndex, long indexCodeDivisor = 128L)
        {
            // Divisors below 1 are raised to 1, which avoids division by zero.
            if (indexCodeDivisor < 1) indexCodeDivisor = 1;
            switch (sifIndex)
            {
                case SifIndexThree indexThree:
                    // Every part is taken from the first index. With 128, the first index 300
                    // gives (2, 2, 2).
                    return SifIndexFactory.Create(sifIndex.FirstIndex / (int)indexCodeDivisor, sifIndex.FirstIndex / (int)indexCodeDivisor, sifIndex.FirstIndex / (int)indexCodeDivisor);
                case SifIndexTwo indexTwo:
                    return SifIndexFactory.Create(sifIndex.FirstIndex / (int)indexCodeDivisor, sifIndex.FirstIndex / (int)indexCodeDivisor);
                case SifIndexOne indexOne:
                    // With 128, the first index 300 gives 2. A negative index such as -1 gives 0,
                    // because division truncates toward zero.
                    return SifIndexFactory.Create(sifIndex.FirstIndex / (int)indexCodeDivisor);
                default:
                    return SifIndexFactory.Create(0, 0, 0);
            }
        }

        /// <summary>
        /// Used to get the index code used for writing the condensed buckets.
        /// </summary>
        public static int GetIndexNumber(ISifIndex sifIndex, long indexCodeDivisor = 128L)
        {
            // Divisors below 1 are raised to 1, which avoids division by zero.
            if (indexCodeDivisor < 1) indexCodeDivisor = 1;
            switch (sifIndex)
            {
                case SifIndexThree indexThree:
                    // Every index type reduces to first index / divisor. For example 300 / 128 =
                    // 2.
                    return sifIndex.FirstIndex / (int)indexCodeDivisor;
                case SifIndexTwo indexTwo:
                    return sifIndex.FirstIndex / (int)indexCodeDivisor;
                case SifIndexOne indexOne:
                    return sifIndex.FirstIndex / (int)indexCodeDivisor;
                default:
                    // Any other type, and also null, falls through to 0.
                    return 0;
            }
        }
    }
}
