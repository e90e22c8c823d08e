/*
 * Extension helpers for enums: zero tests, attribute lookup by reflection, and mapping between
 * enum values and display names. A display name comes from DescriptionAttribute, or from the
 * member name when that attribute is absent.
 */
using System.ComponentModel;
using System.Reflection;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils;

public static class EnumExtensions
{
    public static bool IsDefault(this Enum e)
    {
        // Convert.ToInt32 throws OverflowException for values of long-based or unsigned enums that
        // lie outside the int range.
        return Convert.ToInt32(e) == 0;
    }

    public static bool IsSet(this Enum e)
    {
        return Convert.ToInt32(e) != 0;
    }

    public static T GetAttribute<T>(this Enum value) where T : Attribute
    {
        var type = value.GetType();
        // A flags combination or an undefined value formats as "A, B" or as a number, matches no
        // member, and so gives null.
        var memberInfo = type.GetMember(value.ToString());
        if (memberInfo.Length <= 0)
        {
            return null;
        }

        var attrs = memberInfo[0].GetCustomAttributes(typeof (T), false);
        return attrs.Length > 0 ? (T) attrs[0] : null;
    }

    public static T GetAttribute<T>(this Type type) where T : Attribute
    {
        var attrs = type.GetCustomAttributes(typeof (T), false);
        return attrs.Length > 0 ? (T) attrs[0] : null;
    }

    public static string ToName(this Enum value)
    {
        var attribute = value.GetAttribute<DescriptionAttribute>();
        return attribute is not null ? attribute.Description : value.ToString();
    }

    public static T FromName<T>(this string desc) where T : struct
    {
        var found = false;
        // Each value's ToName is compared exactly with desc. If nothing matches, a plain Exception
        // is thrown instead of returning this first value.
        var result = (T) Enum.GetValues(typeof (T)).GetValue(0);
        foreach (var val in Enum.GetValues(typeof (T)))
        {
            if (((Enum) val).ToName() == desc)
            {
                result = (T) val;
                found = true;
                break;
            }
        }

        if (!found)
        {
            throw new Exception();
        }

        return result;
    }

    public static IDictionary<string, int> ToDictionary(this Type enumType)
    {
        // Duplicate display names make ToDictionary throw, and the (int) unboxing throws for enums
        // whose underlying type isn't int.
        return Enum.GetValues(enumType).Cast<object>().ToDictionary(v => ((Enum) v).ToName(), k => (int) k);
    }
}
