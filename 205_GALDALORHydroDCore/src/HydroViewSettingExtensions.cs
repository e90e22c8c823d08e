using System;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Core
{
    public static class HydroViewSettingExtensions
    {
        /// <summary>
        /// A value of the hydro view setting of the view rendered for, or the default where the view has none.
        /// </summary>
        public static T GetHydroViewSetting<T>(this RenderOptions options, Func<HydroViewSetting, T> getValue, T defaultValue)
        {
            return options.ViewSettings == null ? defaultValue : options.ViewSettings.GetModelSettingValue(defaultValue, getValue);
        }

        /// <summary>
        /// The number of divisions of the spheres drawn for points (those of the point masses).
        /// </summary>
        public static int GetSphereDivisions(this RenderOptions options)
        {
            return options.GetHydroViewSetting(v => v.PointMassDivisions, HydroViewSetting.DefaultPointMassDivisions);
        }
    }
}
