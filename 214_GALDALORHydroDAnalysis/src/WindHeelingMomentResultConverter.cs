/*
 * Adds a Convert extension method on execution-model HeelingMomentResult values, declared to
 * return a WindHeelingMomentResult.
 */
using QuantityTypes;
using System;

namespace GALDALOR.HydroD.Analysis
{
    public static class WindHeelingMomentResultConverter
    {
        public static WindHeelingMomentResult Convert(this GALDALOR.Sesam.Commons.Hydro.ExecutionModel.HeelingMomentResult r)
        {
            return default(WindHeelingMomentResult);
        }
    }
}
