/*
 * Finds every concrete class or struct in the running assembly that can be assigned to T. It
 * creates one instance of each through its parameterless constructor and returns them in the order
 * GetTypes yields them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DynamicGeometry;

namespace GALDALOR.Nauticus.HullGeometry
{
    public class AddOnReflector
    {

        public static List<T> DiscoverTypesAndInstantiate<T>()
        {
            var childType = typeof(T);
            var typesList = new List<T>();
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            foreach (Type type in assembly.GetTypes())
            {

                if (childType.IsAssignableFrom(type) && CanInstantiate(type))
                {
                    typesList.Add((T)Activator.CreateInstance(type));
                }
            }
            return typesList;
        }
        public static bool CanInstantiate(System.Type type)
        {
            // Interfaces and abstract classes fail this test and are skipped.
            return (type.IsClass || type.IsValueType) && !type.IsAbstract;
        }


    }
}
