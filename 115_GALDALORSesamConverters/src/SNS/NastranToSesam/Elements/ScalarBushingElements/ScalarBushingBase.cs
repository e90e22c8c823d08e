/*
 * Base class for scalar bushing converters. It holds node and element numbering references for
 * derived classes, and it finds a spring stiffness by searching a list of Pelas property cards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GALDALOR.Sesam.Converters.SNS.NastranModel;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.ScalarBushingElements;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.ScalarBushingElements
{
    public class ScalarBushingBase
    {
        protected NastranNodes nodesNumbering;
        protected ElementsNumbering elementsNumbering;

        /// <summary>
        /// Gets the stiffness by property id.
        /// </summary>
        /// <param name="pid">The property id.</param>
        /// <param name="pelasList">The pelas list.</param>
        protected double GetStiffnessByPropertyId(int pid, List<Pelas> pelasList)
        {
            // Cards are scanned in list order, and each card can carry two property ids. The first
            // match returns K1 for PID1 or K2 for PID2, so an earlier card wins when an id is
            // repeated.
            foreach (var prop in pelasList)
            {
                if (prop.PID1 == Convert.ToInt32(pid) && prop.PID1 != null)
                {
                    return prop.K1.Value;
                }
                if (prop.PID2 == Convert.ToInt32(pid) && prop.PID2 != null)
                {
                    return prop.K2.Value;
                }
            }
            // Reached when no card matches, which includes an empty list.
            throw new InvalidDataException(string.Format("Pelas with id {0} could not be traced. Check your model and try conversion once again.", pid));
        }
    }
}
