using System;
using System.Linq;
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.RigidElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Geometry;
using GALDALOR.Sesam.Converters.SNS.SesamModel;
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes;
using System.Globalization;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.RigidElements
{
    /// <summary>
    /// A common solution for several Nastran Rigid elements.
    /// </summary>
    public class RigidElementsBase
    {
        /// <summary>
        /// Convert any integer from 1 - 6 to an array of ints.
        /// Used to extract boundary conditions between 1-6.
        /// </summary>
        /// <param name="component">Integer value to extract.</param>
        /// <returns>Array of ints ranging from 1-6.</returns>
        public static int[] ExtractBoundaryConditionIds(int component)
        {
            // Each decimal digit of the component number names one DOF, e.g. 1246 gives
            // {1,1,0,1,0,1}. Digits 0 and 7 to 9 are ignored, and repeated digits count once.
            string componentStirng = component.ToString(CultureInfo.InvariantCulture).Trim();
            var numsFromChars = componentStirng.Select(c => c - '0');
            // The result always has six entries, one per DOF, with 1 where the digit occurs.
            var bcIds = (new int[6]).Select((item, i) => numsFromChars.Contains(i + 1) ? 1 : 0).ToArray();
            return bcIds;
        }


        /// <summary>
        /// Rbe3Converter passes null for the calculator and the grid container, so CalculateBldep
        /// and GridContainer can only be used by subclasses that supply them.
        /// </summary>
        protected RigidElementsBase(LoggerBase logger, ICouplingCalculator calc, NastranNodes gridContainer)
        {
            Logger = logger;
            Calculator = calc;
            GridContainer = gridContainer;
        }

        protected NastranNodes GridContainer { get; private set; }

        protected ICouplingCalculator Calculator { get; private set; }

        protected LoggerBase Logger { get; private set; }

        /// <summary>
        /// Outputs a warning text for user.
        /// </summary>
        protected void WarnIfAlphaDetected()
        {
            Logger.Warn(this, "Incomplete conversion of Rigid Body Element with Thermal Expansion. Alpha field is ignored.");
        }

        /// <summary>
        /// Create a contribution array with a value at a given index.
        /// </summary>
        /// <param name="components"></param>
        /// <param name="inputValue"></param>
        /// <param name="numberOfDofs"></param>
        /// <returns></returns>
        protected static double[] CreateContributionArray(string components, double inputValue, out int numberOfDofs)
        {
            double[] factorContribution;
            // Any rotational digit widens the array to six DOFs. Otherwise only the three
            // translations are returned, e.g. "13" with value 2.0 gives {2,0,2}, and "15" with
            // value 2.0 gives {2,0,0,0,2,0}.
            if (components.IndexOf("4", StringComparison.Ordinal) >= 0 || components.IndexOf("5", StringComparison.Ordinal) >= 0 || components.IndexOf("6", StringComparison.Ordinal) >= 0)
            {
                numberOfDofs = 6;
                factorContribution = new double[6];
                if (components.IndexOf("4", StringComparison.Ordinal) >= 0)
                {
                    factorContribution[3] = inputValue;
                }
                if (components.IndexOf("5", StringComparison.Ordinal) >= 0)
                {
                    factorContribution[4] = inputValue;
                }
                if (components.IndexOf("6", StringComparison.Ordinal) >= 0)
                {
                    factorContribution[5] = inputValue;
                }
            }
            else
            {
                numberOfDofs = 3;
                factorContribution = new double[3];
            }

            // The translations are filled in after the size is chosen, so they apply in both the
            // three-DOF and the six-DOF case.
            if (components.IndexOf("1", StringComparison.Ordinal) >= 0)
            {
                factorContribution[0] = inputValue;
            }
            if (components.IndexOf("2", StringComparison.Ordinal) >= 0)
            {
                factorContribution[1] = inputValue;
            }
            if (components.IndexOf("3", StringComparison.Ordinal) >= 0)
            {
                factorContribution[2] = inputValue;
            }
            return factorContribution;
        }

        /// <summary>
        /// Does calculation for a give Rigid element and creates a new BLDEP card.
        /// </summary>
        /// <param name="independentId">Node Id from Nastran model</param>
        /// <param name="dependentId">Node Id from Nastran model</param>
        /// <param name="boundaryConditions">
        /// Combined integer with values from 1 - 6.
        /// Used to generate array of int for which DOFs 1 - 6 that should be coupled.
        /// </param>
        /// <returns></returns>
        protected Bldep CalculateBldep(int independentId, int dependentId, int boundaryConditions)
        {
            Point3D independent = GridContainer.GetPoint(independentId);
            Point3D dependent = GridContainer.GetPoint(dependentId);

            // bcArray always has length 6, so every BLDEP created here declares six DOFs whatever
            // components are coupled.
            int[] bcArray = ExtractBoundaryConditionIds(boundaryConditions);

            // The dependent point comes before the independent one in this call, the reverse of
            // this method's parameter order.
            List<FactorEntry> factors = Calculator.CalculateCouplingBetweenTranslationAndRotation(dependent, independent, bcArray);
            Bldep bldep = new Bldep(GridContainer.GetInternalNodeNumber(independentId), GridContainer.GetInternalNodeNumber(dependentId), bcArray.Length, factors.Count);
            bldep.DEPDOF.AddRange(factors.Select(entry => new BLDEPDOF(entry.Row, entry.Col, entry.Factor)));

            return bldep;
        }
    }

}
