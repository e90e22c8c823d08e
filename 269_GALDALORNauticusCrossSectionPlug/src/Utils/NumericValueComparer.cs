/*
 * Orders property-grid data accessors by display name, reading bracketed names such as "[2.5]"
 * numerically; Instance lazily supplies one shared comparer so callers need not construct their
 * own.
 */
using System;
using System.Collections;
using ActiproSoftware.Windows.Controls.PropertyGrid.Primitives;


namespace GALDALOR.Nauticus.CrossSection.Plugin.Utils
{
    public class NumericValueComparer : IComparer
    {
        private static NumericValueComparer instance;

        public int Compare(object x, object y)
        {
            try
            {
                if (x is IDataAccessor accessorX && y is IDataAccessor accessorY)
                {
                    if (accessorX.DisplayName is string displayNameX &&
                        accessorY.DisplayName is string displayNameY)
                    {
                        char[] rstrip = { '[', ']' };
                        double valueY;
                        double valueX;
                        string strY ="";
                        string strX="";

                        // Only names starting with '[' are kept; any other name leaves its string
                        // empty, so two such names compare equal.
                        if (displayNameY.StartsWith("["))
                        {
                            strY = displayNameY.Trim(rstrip);
                        }
                        if (displayNameX.StartsWith("["))
                        {
                            strX = displayNameX.Trim(rstrip);
                        }
                        // Both must parse for a numeric order: "[10]" against "[9]" compares 10
                        // with 9 and returns positive, where text order would put "10" first.
                        if (Double.TryParse(strX, out valueX) && Double.TryParse(strY, out valueY))
                        {
                            return valueX.CompareTo(valueY);
                        }
                        else
                        {
                            // An unbracketed name's empty string sorts before any non-empty one.
                            return strX.CompareTo(strY);
                        }
                    }
                }

                // Non-accessors, non-string display names and thrown exceptions all count as
                // equal.
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 0;
            }
        }

        public static NumericValueComparer Instance
        {
            get
            {
                // Created on first access, then reused.
                if (instance == null)
                {
                    instance = new NumericValueComparer();
                }
                return instance;
            }
        }
    }
}
