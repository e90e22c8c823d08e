/*
 * Process-wide cache of spacing values keyed by MStiffener, reached only through the lazily
 * created Instance because the constructor is private. Callers store spacings with Add, read them
 * with Get, and empty the cache with Clear; entries persist until cleared.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.Nauticus.Hull.CommonModels
{
    public class StiffenerSpacingCache3D
    {
        #region Private variables

        private readonly Dictionary<MStiffener, double> _dict = new Dictionary<MStiffener, double>();
                    
        private static readonly Lazy<StiffenerSpacingCache3D> InstanceFactory = new Lazy<StiffenerSpacingCache3D>(() =>
        {
            return new StiffenerSpacingCache3D();
        });

        public static StiffenerSpacingCache3D Instance => InstanceFactory.Value;
        #endregion

        private StiffenerSpacingCache3D()
        {
            
        }

        public void Add(MStiffener stiff, double spacing)
        {
            // Dictionary.Add throws if the stiffener is already cached, so a second Add for the
            // same key needs a Clear first.
            _dict.Add(stiff, spacing);
        }

        public double Get(MStiffener stiff)
        {
            if (_dict.TryGetValue(stiff, out var val)) return val;
            // -1 signals that no spacing was cached for this stiffener.
            return -1;
        }

        public void Clear()
        {
            _dict?.Clear();
        }
    }
}
