/*
 * Turns a DateTime into the decimal text of its UTC binary value and back, returning local time,
 * so a value stored as text comes back as the same instant.
 */
using System;
using GALDALOR.NMCP.Common.Logger;


namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Utilities
{
    /// A class to converting DateTime to a string
    public class DateTimeConverter
    {

        public static string FromDateTime(DateTime dt)
        {
            return dt.ToUniversalTime().ToBinary().ToString();
        }

        public static DateTime ToDateTime(String datetimeString)
        {

            long tmpl;

            if (long.TryParse(datetimeString, out tmpl))
            {
                return DateTime.FromBinary(tmpl).ToLocalTime();
            }

            else
            {
                // Unparsable input, including null or empty text, is logged first and then thrown
                // as a plain Exception.
                Exception ex = new Exception("[" + datetimeString + "] is not a valid DateTime value.");
                new GALDALOR.NMCP.Common.Logger.Logger().Error(typeof(DateTimeConverter), "Failed to convert datetime string to DateTime object.", ex);
                throw ex;
            }
        }
    }

}
