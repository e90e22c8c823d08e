/*
 * Turns nodal displacement cards (Bndispl) into Nastran SPCD cards, one per non-zero displacement
 * component, with node numbers mapped through SesamNodesNumbering. Complex values and
 * accelerations get no special handling. They only trigger a warning, logged once per call to the
 * public ConvertBndispl, and the card is still converted.
 */
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Constraint;
using GALDALOR.Sesam.Converters.Sesam.Sif.Loads;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Contraints
{
    public class DisplacementConverter
    {
        private readonly SesamNodesNumbering nodesNumbering;

        public DisplacementConverter(SesamNodesNumbering nodesNumbering)
        {
            this.nodesNumbering = nodesNumbering;
        }

        public void ConvertBndispl(CardContainer<Bndispl> bndispls, CardContainer<Spcd> spcds,LoggerBase logger)
        {
            var warnedComplex = false;
            var warnedAccelaration = false;
            foreach (var bndispl in bndispls)
            {
                WarnOnceForCondition(bndispl.COMPLX > 0, logger, ref warnedComplex,
                                     "Complex values (phase shift) in nodal displacements (BNDISPL) are not supported. Some data might be lost during convertion.");
                WarnOnceForCondition(bndispl.DTYPE > 1, logger, ref  warnedAccelaration,
                                     "Accelerations in nodal displacements are not supported.");
                ConvertBndispl(bndispl, spcds,logger);
            }
        }

        /// <summary>
        /// The flag is passed by ref so the caller's local keeps its value across cards; it is
        /// reset only by a new call of the public method.
        /// </summary>
        private void WarnOnceForCondition(bool condition, LoggerBase logger, 
                                          ref bool alreadyWarned, string message)
        {
            if (!condition)
            {
                return;
            }
            if (alreadyWarned)
            {
                return;
            }
            logger.Warn(this,message);
            alreadyWarned = true;
        }


        /// <summary>
        /// Reads the first NDOF entries of Rdispl as components 1 to NDOF and skips zeros. For
        /// example, NDOF 3 with values 0, 0.5 and 0 gives one Spcd for component 2 with 0.5,
        /// carrying LLC.
        /// </summary>
        private void ConvertBndispl(Bndispl bndispl, CardContainer<Spcd> spcds, LoggerBase logger)
        {
            int sesamId = bndispl.NODENO;
            int id = nodesNumbering.GetTargetId(sesamId);
            for (int d = 0; d < bndispl.NDOF; d++)
            {
                int componentId = d + 1;
                double displacement = bndispl.Rdispl[d];
                if (displacement != 0)
                {
                    Spcd spcd = new Spcd(bndispl.LLC, id, componentId, displacement);
                    spcds.Add(spcd);
                }
            }

        }
    }
}
