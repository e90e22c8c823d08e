/*
 * Converts a Sesam ground spring element into Nastran CELAS1 scalar spring cards, one for each
 * degree of freedom whose diagonal stiffness is nonzero, and each card points at a PELAS property.
 * ConvertAll finds the element's GELREF1, then the ground spring through that record's material
 * number. For each kept DOF it reuses a PELAS whose stiffness matches within Epsilon, or appends a
 * new one. The first card takes the element's mapped target id, and each later card gets a fresh
 * id from elementsNumbering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Converters.Common.Services.Common;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.ScalarBushingElements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Materials;
using GALDALOR.Sesam.Converters.Sesam.Sif.Model;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements
{
    public sealed class MgsprngConverter
    {
        /// <summary>
        /// Tolerance for treating a diagonal stiffness as zero and for matching an existing PELAS
        /// stiffness; for example 1000.0 and 1000.000000001 count as equal.
        /// </summary>
        private const double Epsilon = 1e-8;
        private readonly INumbering elementsNumbering;
        private readonly INumbering materialNumbering;
        private readonly INumbering nodesNumbering;

        public MgsprngConverter(INumbering nodesNumbering, INumbering elementsNumbering, INumbering materialNumbering)
        {
            this.nodesNumbering = nodesNumbering;
            this.elementsNumbering = elementsNumbering;
            this.materialNumbering = materialNumbering;
        }

        public void ConvertAll(List<Mgsprng> mgsprings, SesamModelWrapper sesamWrapper, List<Celas1> celas1List,
            List<Pelas> pelasList, Gelmnt1 gelmnt1)
        {
            var gelref = sesamWrapper.GetElementPropertyReference(gelmnt1.IdInternal);
            var groundSpring = sesamWrapper.GetGroundSpring(gelref.MATNO);
            //generate cards for each DOF of the spring
            var celasId = elementsNumbering.GetTargetId(gelmnt1.IdInternal);
            // Kij is read from index 1 through NDOF inclusive, and the loop index is also the
            // Nastran component number; only diagonal terms Kij[i, i] are converted, so
            // off-diagonal coupling is not carried over.
            for (var i = 1; i <= groundSpring.NDOF; ++i)
            {
                //skip undefined (==0) stiffness
                if (Math.Abs(groundSpring.Kij[i, i]) <= Epsilon) continue;

                var dof = i; //component number aka Dof
                var k = groundSpring.Kij[i, i];

                var pelasId = FindPelasPidByStiffness(k, pelasList) ?? CreateNewPelasAndReturnPid(pelasList, gelref.MATNO, k);
                // A ground spring is tied to a single grid, the element's first internal node, so
                // each card sets only G1 and C1.
                var internalG1Id = nodesNumbering.GetTargetId(gelmnt1.InternalNodes[0]);
                CreateCelas1(celas1List, dof, internalG1Id, celasId, pelasId);
                // The id advances only after a card is written, because zero-stiffness DOFs skip
                // ahead with continue before reaching this line.
                celasId = elementsNumbering.CreateNextId();
            }
        }

        private static void CreateCelas1(List<Celas1> celas1List, int dof, int internalG1Id, int nextElementId, int pelasId)
        {
            var celas1 = new Celas1
            {
                Eid = nextElementId,
                Pid = pelasId,
                G1 = internalG1Id,
                C1 = dof
            };
            celas1List.Add(celas1);
        }

        private int CreateNewPelasAndReturnPid(List<Pelas> pelasList, int matId, double k)
        {
            //use matId if this ID is not yet used, otherwise generate new one
            var currentPelasId = !pelasList.Any(pelas => pelas.PID1 == matId || pelas.PID2 == matId) ? matId : materialNumbering.CreateNextId();
            var pelas = new Pelas
            {
                K1 = k,
                PID1 = currentPelasId
            };
            pelasList.Add(pelas);
            return currentPelasId;
        }

        /// <summary>
        /// Scans in list order and returns the first PID whose K1, then K2, lies within Epsilon of
        /// k; returns null when nothing matches, and throws InvalidDataException on reaching a
        /// PELAS with both stiffnesses null.
        /// </summary>
        private int? FindPelasPidByStiffness(double k, IEnumerable<Pelas> pelasList)
        {
            foreach (var pelas in pelasList)
            {
                if (pelas.K1 == null && pelas.K2 == null)
                {
                    throw new System.IO.InvalidDataException("Pelas has both K set to undefined.");
                }
                
                if (pelas.K1 != null && Math.Abs((double)pelas.K1 - k) < Epsilon)
                {
                    return pelas.PID1;
                }

                if (pelas.K2 != null && Math.Abs((double)pelas.K2 - k) < Epsilon)
                {
                    return pelas.PID2;
                }
            }

            return null;
        }
    }
}
