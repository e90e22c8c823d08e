/*
 * Reflection helpers for enums. They read DescriptionAttribute text for one value or for every
 * member, and find the smallest value, the largest value or the position of a value in
 * Enum.GetValues order. Each method checks at run time that T is an enum, because the struct
 * constraint also admits other value types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace GALDALOR.NMCP.Common.Core
{
    public static class EnumHelper
    {
        public static string Description<T>(this T enumItem) where T : struct
        {
            var type = enumItem.GetType();
            if (!type.IsEnum)
                throw new Exception("This is not an Enum");

            // Enum.GetName returns null for a value that matches no member, such as a combination
            // of flags. GetField then throws instead of falling back to ToString.
            var des = Attribute.GetCustomAttribute(type.GetField(Enum.GetName(type, enumItem)), typeof(DescriptionAttribute)) as DescriptionAttribute;
            if (des != null)
                return des.Description;
            else
                return enumItem.ToString();
        }

        public static string[] GetDescriptions<T>() where T : struct
        {
            var type = typeof(T);
            if (!type.IsEnum)
                throw new Exception("This is not an Enum");

            var fields = type.GetFields();
            var descriptions = new List<string>();
            foreach (var field in fields)
            {
                // GetFields also returns the instance field that holds the underlying number. Its
                // type is not the enum, so this test leaves it out and only members remain, in
                // declaration order.
                if (field.FieldType.IsEnum)
                {
                    var des = Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute), false) as DescriptionAttribute;
                    var description = des == null ? field.Name : des.Description;
                    descriptions.Add(description);
                }
            }
            return descriptions.ToArray();
        }

        public static T GetMaxValue<T>() where T : struct
        {
            
            if (!typeof(T).IsEnum)
                throw new Exception("This is not an Enum");

            // Compares underlying values. An enum with no members makes Max or Min throw
            // InvalidOperationException.
            return Enum.GetValues(typeof(T)).Cast<T>().Max();
        }

        public static T GetMinValue<T>() where T : struct
        {

            if (!typeof(T).IsEnum)
                throw new Exception("This is not an Enum");

            return Enum.GetValues(typeof(T)).Cast<T>().Min();
        }

        public static int IndexOf<T>(T target) where T : struct
        {

            if (!typeof(T).IsEnum)
                throw new Exception("This is not an Enum");

            // Returns -1 for a value that matches no member.
            return Enum.GetValues(typeof(T)).Cast<T>().ToList().IndexOf(target);
        }
    }
}
