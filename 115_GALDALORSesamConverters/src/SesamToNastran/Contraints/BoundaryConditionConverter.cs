/*
 * Turns boundary condition cards (Bnbcd) into Nastran SPC1 cards. For each node not on a
 * superelement, the fixed degrees of freedom are packed into a component number. The node's
 * renumbered id is then added to the Spc1 carrying that number, which is created when needed.
 * Superelement nodes are skipped and reported by a single warning. CopySpc1sToSet duplicates a
 * gathered Spc1 list under another set id, and AddToSuperElementNodeList collects node ids into
 * one Csupext card.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Constraint;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Geometry;
using GALDALOR.Sesam.Converters.Sesam.Sif.Constraints;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Contraints
{
    public sealed class BoundaryConditionConverter
    {
        private readonly SesamNodesNumbering nodesNumbering;

        public BoundaryConditionConverter(SesamNodesNumbering nodesNumbering)
        {
            this.nodesNumbering = nodesNumbering;
        }

        /// <summary>
        /// Any exception while converting one card is wrapped together with that card and the whole
        /// list, which ends the loop. The superelement warning is logged at most once, after all
        /// cards are processed.
        /// </summary>
        public void ConvertBoundaryCondition(CardContainer<Bnbcd> bnbcdList, List<Spc1> spc1List,
                                             List<Csupext> csupextList, LoggerBase logger)
        {
            bool areSuperElementsPresented = false;
            foreach (var bnbcd in bnbcdList)
            {
                try
                {
                    if (!bnbcd.IsSuperElementNode())
                    {
                        ConvertBnbcd(spc1List, bnbcd);
                    }
                    else
                    {
                        areSuperElementsPresented = true;
                    }
                }
                catch (Exception aggregateException)
                {
                    throw new CardConversionException<Bnbcd>(bnbcd, bnbcdList, aggregateException);
                }
            }

            if (areSuperElementsPresented)
            {
                logger.Warn(this, "Superelements are not supported. Your boundary conditions will be skipped. " +
                                  "This might require to recreate yourboundary conditions manually on your model.");
            }
        }
      

        /// <summary>
        /// A node with no usable fixed component yields 0 and adds nothing. Nodes sharing a
        /// component number end up in one Spc1; for example, two nodes both fixed on 1, 2 and 3
        /// share the Spc1 with C = 123.
        /// </summary>
        private void ConvertBnbcd(List<Spc1> spc1List, Bnbcd bnbcd)
        {
            var componentNumber = ExtractComponentNumberAsInt(bnbcd);
            if(componentNumber == 0)
                return;

            int Sesamid = bnbcd.NODENO;
            int id = nodesNumbering.GetTargetId(Sesamid);
                Spc1 spc1 = FindSpc1WithComponent(spc1List, componentNumber) ??
                            CreateSpc1(spc1List, componentNumber);

                spc1.Gi.Add(id);
        }

        private static Spc1 FindSpc1WithComponent(List<Spc1> spc1List, int componentNumber)
        {
            return spc1List.FirstOrDefault(spc1 => spc1.C == componentNumber);
        }

        /// <summary>
        /// Each new Spc1 gets set id 1 and empty lists, and is appended to the list so that later
        /// nodes with the same component number find it.
        /// </summary>
        private static Spc1 CreateSpc1(List<Spc1> spc1List, int componentNumber)
        {
            Spc1 spc1 = new Spc1
                {
                    SID = 1,
                    C = componentNumber,
                    Ci = new List<int>(),
                    Di = new List<double>(),
                    Gi = new List<int>()
                };
            spc1List.Add(spc1);
            return spc1;
        }

        /// <summary>
        /// Only the first Csupext is ever extended. The first call on an empty list creates it with
        /// SEID 1 and the given node.
        /// </summary>
        internal void  AddToSuperElementNodeList(int NodeId, ref List<Csupext> csupextList)
        {
            if (csupextList.Count > 0)
            {
                csupextList[0].Gi.Add(NodeId);
            }
            else
            {
                Csupext csup = new Csupext();
                csup.SEID = 1;//by default only one superelement in our model
                csup.Gi = new List<int>();
                csup.Gi.Add(NodeId);
                csupextList.Add(csup);
            }
        }

        private static bool IsLinearlyDependentOrSupernode(DegreeOfFreedomFixType fix)
        {
            return fix == DegreeOfFreedomFixType.LinearlyDependent3 ||
                   fix == DegreeOfFreedomFixType.RetainDegreeOfFreedom4;
        }

        /// <summary>
        /// Builds a decimal number whose digits are the 1-based positions of the first six Fix
        /// entries that count as fixed, meaning a positive enum value that is neither
        /// LinearlyDependent3 nor RetainDegreeOfFreedom4. For example, fixed entries at positions
        /// 1, 2, 3 and 6 give the string 1236 and the result 1236, and no such entries give 0. With
        /// at most six digits, the value stays within int.
        /// </summary>
        private static int ExtractComponentNumberAsInt(Bnbcd bnbcd)
        {
            string componentID = string.Empty;

            for (var i = 0; i < 6; i++)
            {
                if (!IsLinearlyDependentOrSupernode(bnbcd.Fix[i]) && (int) bnbcd.Fix[i] > 0)
                    componentID += (i + 1).ToString(CultureInfo.InvariantCulture);
            }
            int  result = 0;
            if (componentID != string.Empty)
                result = Convert.ToInt32(componentID);
            return result;
        }

        /// <summary>
        /// Each copy gets the new sid, the same C and its own copy of Gi, so later changes to the
        /// source lists do not reach the copies.
        /// </summary>
        public void CopySpc1sToSet(List<Spc1> spc1s, int sid, CardContainer<Spc1> spc1sContainer)
        {
            spc1sContainer.AddRange(spc1s.Select(spc1 => Spc1CopyWithSid(sid, spc1)));
        }

        private static Spc1 Spc1CopyWithSid(int sid, Spc1 spc1)
        {
            return new Spc1
                {
                    SID = sid,
                    C = spc1.C,
                    Gi = new List<int>(spc1.Gi)
                };
        }
    }
}
