/*
 * Turns one Sesam ground spring element into Celas1 spring elements, one for each degree of
 * freedom whose diagonal stiffness is non-zero. ConvertAll looks up the element's property
 * reference and, through its MATNO, the spring. For each such DOF it reuses a Pelas whose
 * stiffness matches within Epsilon or creates a new one. The first Celas1 takes the element id
 * mapped from the Sesam element and later ones take ids freshly drawn from the elements numbering.
 * The Celas1 and Pelas lists passed in are appended to, so Pelas entries created by one call can
 * be reused by later calls.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.Sesam.Converters.SNS.Common;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.ScalarBushingElements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Elements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Materials;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements
{
    public sealed class MgsprngConverter
    {
        #region Constants & Fields

        /// <summary>
        /// Tolerance both for treating a stiffness as zero and for matching two stiffnesses as
        /// equal.
        /// </summary>
        private const double Epsilon = 0.00000001; 

        /// <summary>
        /// Numbering services that map Sesam node, element and material ids to Nastran ids and
        /// issue new ones.
        /// </summary>
        private readonly INumbering nodesNumbering;
        private readonly INumbering elementsNumbering;
        private readonly INumbering materialNumbering;

        #endregion Constants and Fields

        #region C-Tors

        public MgsprngConverter(INumbering nodesNumbering, INumbering elementsNumbering, INumbering materialNumbering)
        {
            this.nodesNumbering = nodesNumbering;
            this.elementsNumbering = elementsNumbering;
            this.materialNumbering = materialNumbering;
        }

        #endregion C-Tors

        #region Methods

        /// <summary>
        /// Walks the diagonal Kij[dof, dof] for dof 1 to NDOF, so index 0 of Kij is never read.
        /// Example: NDOF 6 with only Kij[3, 3] = 5e4 non-zero yields one Celas1 with C1 = 3.
        /// </summary>
        public void ConvertAll(
            List<MGSPRNG> mgsprings,
            SesamModelWrapper sesamWrapper,
            List<Celas1> celas1List,
            List<Pelas> pelasList,
            GELMNT1 gelmnt1)
        {
            GELREF1 elementPropertyReference = sesamWrapper.GetElementPropertyReference(gelmnt1.ELNO);
            MGSPRNG groundSpring = sesamWrapper.GetGroundSpring(elementPropertyReference.MATNO);

            // The first spring keeps the target id mapped from the Sesam element number, and each
            // later spring takes a newly created id.
            int nextElementId = elementsNumbering.GetTargetId(gelmnt1.ELNO);

            for (int dof = 1; dof <= groundSpring.NDOF; dof++)
            {
                // Stiffness magnitudes at or below Epsilon are skipped, so no spring is written
                // for them.
                if (System.Math.Abs(groundSpring.Kij[dof, dof]) > Epsilon)
                {
                    int dofId = dof;
                    double stiffness = groundSpring.Kij[dof, dof];
                    int? pelasPid = FindPelasPidByStiffness(stiffness, pelasList);
                    if (!pelasPid.HasValue)
                    {
                        pelasPid = CreateNewPelasAndReturnPid(pelasList, elementPropertyReference.MATNO, stiffness);
                    }

                    // Every spring attaches to the element's first internal node, mapped to its
                    // target node id.
                    int internalG1Id = nodesNumbering.GetTargetId(gelmnt1.InternalNodes[0]);
                    int celas1Pid = pelasPid.Value;
                    CreateCelas1(celas1List, dofId, internalG1Id, nextElementId, celas1Pid);
                    nextElementId = elementsNumbering.CreateNextId();
                }
            }
        }

        private static void CreateCelas1(List<Celas1> celas1List, int dof, int internalG1Id, int nextElementId, int pelasId)
        {
            var celas = new Celas1
            {
                Eid = nextElementId,
                Pid = pelasId,
                G1 = internalG1Id,
                C1 = dof
            };
            
            celas1List.Add(celas);
        }

        private int CreateNewPelasAndReturnPid(List<Pelas> pelasList, int matId, double k)
        {
            // Uses MATNO as the Pelas id unless a Pelas already holds it in PID1 or PID2, in which
            // case a new material id is drawn. Example: matId 7 with an existing Pelas whose PID1
            // is 7 gets the next generated id instead of 7.
            int pid = pelasList.Any(pelas => pelas.PID1 == matId || pelas.PID2 == matId) ? materialNumbering.CreateNextId() : matId;

            var pelas = new Pelas {K1 = k, PID1 = pid};

            pelasList.Add(pelas);

            return pid;
        }

        /// <summary>
        /// Linear search returning PID1 or PID2 of the first Pelas whose K1 or K2 lies within
        /// Epsilon of k, with K1 checked first; returns null if nothing matches.
        /// </summary>
        private int? FindPelasPidByStiffness(double k, IEnumerable<Pelas> pelasList)
        {
            foreach (var pelas in pelasList)
            {
                if (!pelas.K1.HasValue && !pelas.K2.HasValue)
                {
                    // A Pelas with neither stiffness set stops the whole search, even when a later
                    // entry would match.
                    throw new InvalidDataException("Pelas has both K set to undefined.");
                }

                if (pelas.K1.HasValue && System.Math.Abs(pelas.K1.Value - k) < Epsilon) return pelas.PID1;
                if (pelas.K2.HasValue && System.Math.Abs(pelas.K2.Value - k) < Epsilon) return pelas.PID2;
            }

            return null;
        }

        #endregion Methods
    }
}
