/*
 * Turns Nastran rigid elements into Sesam BLDEP dependency cards. RigidElementsBase holds the
 * logger, coupling calculator and node container, and builds one BLDEP per dependent node. To do
 * so it looks up both grid points, decodes the Nastran component code into six 0/1 flags, asks the
 * calculator for coupling factors and stores them as BLDEPDOF entries. Rbe2Converter runs this for
 * each dependent grid of every RBE2, with GN as the independent node.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.NastranToSesam.Geometry;
using System;
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.RigidElements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Constraints;
using System.Linq;

namespace GALDALOR.Sesam.Converters.NastranToSesam.Elements.RigidElements
{
    public class Rbe2Converter : RigidElementsBase
    {
        public Rbe2Converter(NastranNodes gridContainer, ICouplingCalculator calculator, LoggerBase logger) :
            base(logger, calculator, gridContainer)
        {
        }

        /// <summary>
        /// The output list is created fresh on each call, so nothing carries over from earlier
        /// calls. An RBE2 with three dependent grids adds three BLDEP cards.
        /// </summary>
        public void ConvertAll(CardContainer<Rbe2> rbe2ToConvert, out List<Bldep> bldepList)
        {
            bldepList = new List<Bldep>();
            foreach (var rbe2 in rbe2ToConvert)
            {
                try
                {
                    // A positive ALPHA only logs a warning, and conversion of the card continues.
                    if (rbe2.ALPHA > 0.0)
                    {
                        WarnIfAlphaDetected();
                    }
                    //AddDependendNodes
                    foreach (var dependendId in rbe2.GMi)
                    {
                        var intPointId = rbe2.GN;
                        var depId = dependendId;
                        var bc = rbe2.CM;

                        var bldep = CalculateBldep(intPointId, depId, bc);
                        bldepList.Add(bldep);
                    }
                }
                catch (Exception ex)
                {
                    // Rethrowing ends the loop at the first failing card; bldepList then holds the
                    // BLDEPs made before that card.
                    throw new CardConversionException<Rbe2>(rbe2, rbe2ToConvert, ex);
                }
            }
        }
    }

    public class Rbe3Converter : RigidElementsBase
    {
        protected NastranNodes nodesNumbering;

        public Rbe3Converter(NastranNodes nodesNumbering, LoggerBase logger) :
            base(logger, null, null)
        {
            this.nodesNumbering = nodesNumbering;
        }

        public void ConvertInterpolationConstraintElement(List<Rbe3> rbe3List, ref List<Bldep> bldepList)
        {
            throw new NotImplementedException("This method has not been verified. Should not be used.");
        }
    }

    public class RigidElementsBase
    {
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
        /// The decimal digits of the code mark which of the six DOFs are set: 123 gives
        /// [1,1,1,0,0,0] and 456 gives [0,0,0,1,1,1]. Digits 0 and 7 to 9 are ignored, a minus sign
        /// maps to -3 and is ignored too, and the result always has length 6.
        /// </summary>
        public static int[] ExtractBoundaryConditionIds(int component)
        {
            var cmpAsString = component.ToString(System.Globalization.CultureInfo.InvariantCulture).Trim();
            var numsFromChars = cmpAsString.Select(c => c - '0');

            return new int[6].Select((item, i) => numsFromChars.Contains(i + 1) ? 1 : 0).ToArray();
        }

        protected void WarnIfAlphaDetected()
        {
            Logger.Warn(this, "Incomplete conversion of Rigid Body Element with Thermal Expansion. Alpha field is ignored.");
        }

        /// <summary>
        /// Any of 4, 5 or 6 in the string gives six DOFs, otherwise three, and each listed digit
        /// gets inputValue. For example, "135" with 2 gives [2,0,2,0,2,0] and numberOfDofs 6, while
        /// "12" with 1 gives [1,1,0] and 3.
        /// </summary>
        protected static double[] CreateContributionArray(string components, double inputValue, out int numberOfDofs)
        {
            double[] contribution;
            if (components.IndexOf("4", StringComparison.Ordinal) >= 0 ||
                components.IndexOf("5", StringComparison.Ordinal) >= 0 ||
                components.IndexOf("6", StringComparison.Ordinal) >= 0)
            {
                numberOfDofs = 6;
                contribution = new double[6];
                if (components.IndexOf("4", StringComparison.Ordinal) >= 0)
                {
                    contribution[3] = inputValue;
                }
                if (components.IndexOf("5", StringComparison.Ordinal) >= 0)
                {
                    contribution[4] = inputValue;
                }
                if (components.IndexOf("6", StringComparison.Ordinal) >= 0)
                {
                    contribution[5] = inputValue;
                }
            }
            else
            {
                numberOfDofs = 3;
                contribution = new double[3];
            }

            if (components.IndexOf("1", StringComparison.Ordinal) >= 0)
            {
                contribution[0] = inputValue;
            }
            if (components.IndexOf("2", StringComparison.Ordinal) >= 0)
            {
                contribution[1] = inputValue;
            }
            if (components.IndexOf("3", StringComparison.Ordinal) >= 0)
            {
                contribution[2] = inputValue;
            }
            return contribution;
        }

        /// <summary>
        /// Both ids are external grid ids; they are used for point lookup and converted to internal
        /// node numbers only when the BLDEP is built.
        /// </summary>
        protected Bldep CalculateBldep(int independentId, int dependentId, int boundaryConditions)
        {
            Point3D independentPoint = GridContainer.GetPoint(independentId);
            Point3D dependentPoint = GridContainer.GetPoint(dependentId);
            int[] dofs = ExtractBoundaryConditionIds(boundaryConditions);
            // The calculator takes the dependent point first, then the independent point.
            List<FactorEntry> factorMatrix = Calculator.CalculateCouplingBetweenTranslationAndRotation(dependentPoint, independentPoint, dofs);

            // The DOF count is dofs.Length, which is always 6 here, and the factor count equals
            // the number of entries added to DEPDOF below.
            Bldep bldep = new Bldep(GridContainer.GetInternalNodeNumber(independentId),
                GridContainer.GetInternalNodeNumber(dependentId), dofs.Length, factorMatrix.Count);
            bldep.DEPDOF.AddRange(factorMatrix.Select((entry => new Bldepdof(entry.Row, entry.Col, entry.Factor))));
            return bldep;
        }
    }
}
