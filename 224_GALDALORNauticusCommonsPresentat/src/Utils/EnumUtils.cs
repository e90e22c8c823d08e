/*
 * Picks an enum's initial value from a DefaultValueAttribute on the type, falling back to the
 * first value the filter keeps; GetValue gives default(T) when not selected.
 */
using System.ComponentModel;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils;

public class EnumUtils
{
    public static T GetInitialValue<T>()
    {
        var attribute = typeof (T).GetAttribute<DefaultValueAttribute>();
        return attribute is not null ? (T)attribute.Value : (T)(Enum.GetValues(typeof (T)).Cast<object>().FirstOrDefault(element => !Equals(element, 0)) ?? 0);
    }

    public static T GetValue<T>(bool selected)
    {
        return selected ? GetInitialValue<T>() : default;
    }
}
