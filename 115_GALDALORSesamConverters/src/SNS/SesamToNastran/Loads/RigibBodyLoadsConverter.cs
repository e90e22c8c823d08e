using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.SNS.SesamModel;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Loads;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Loads
{
    /// <summary>
    /// Converts the BRIGAC, BRIGDI &amp; BRIGVE card to RFORCE card.
    /// </summary>
    public class RigibBodyLoadsConverter
    {
        /// <summary>
        /// Each BRIGAC or BRIGVE row becomes one RFORCE in the load case LLC, taken about the
        /// origin in the basic system. R4 to R6 are divided by 2π, so 6.2832 becomes about 1.0.
        /// </summary>
        public void ConvertRigidBodyLoad(List<BRIG> oFem_BRIGAC,    
                                         List<BRIG> oFem_BRIGDI,
                                         List<BRIG> oFem_BRIGVE,
                                         ref List<Rforce> oBdf_RForce,
                                         LoggerBase logger)
        {
            #region [BRIGAC]
            // R1	R2	R3	XCOORD	YCOORD	ZCOORD	R4	R5	R6
            // For each row, where there exist data R4, R5 and/or R6
            //   0		0		0		0		0		0		0.1		-3.5	0.2

            // <RFORCE Sid="1" Cid="0" Scale="1.0" Mb="0" A="1.0" R1="0.4" R2="-0.2" R3="0.0"/>

            // Convert for each row: R4, R5 and R6 to RFORCE

            foreach (BRIG brig in oFem_BRIGAC)
            {
                var sid = brig.LLC;
                var rforce = new Rforce();
                rforce.Sid = sid;
                rforce.G = 0;
                rforce.CID = 0;
                rforce.Accelrscale = 1;
                // Acceleration rows set only the acceleration scale and leave the velocity scale
                // at 0; BRIGVE does the reverse.
                rforce.VelocityScale = 0;
                rforce.Mb = 0;
                rforce.R1X = brig.R4 / (2 * System.Math.PI);
                rforce.R2Y = brig.R5 / (2 * System.Math.PI);
                rforce.R3Z = brig.R6 / (2 * System.Math.PI);
                rforce.Method = 1;

                oBdf_RForce.Add(rforce);
                CheckForWarnings(logger, brig);
            }
            #endregion
            #region [BRIGVE]
            // All columns exist for BRIGVE
            //  R4	R5	R6	R1	R2	R3	XCOORD	YCOORD	ZCOORD	COMPLX

            // <RFORCE Sid="1" Cid="0" Scale="1.0" Mb="0" A="1.0" R1="0.4" R2="-0.2" R3="0.0"/>

            // Convert R4, R5, R6 onto each RFORCE

            foreach (var brig in oFem_BRIGVE)
            {
                var sid = brig.LLC;
                var rforce = new Rforce();
                rforce.Sid = sid;
                rforce.G = 0;
                rforce.CID = 0;
                rforce.Accelrscale = 0;
                rforce.VelocityScale = 1;
                rforce.Mb = 0;
                rforce.R1X = brig.R4 / (2 * System.Math.PI);
                rforce.R2Y = brig.R5 / (2 * System.Math.PI);
                rforce.R3Z = brig.R6 / (2 * System.Math.PI);
                rforce.Method = 1;
                oBdf_RForce.Add(rforce);

                CheckForWarnings(logger, brig);
            }
            #endregion
            #region [BRIGDI]
            // Displacement loads produce no RFORCE; only a log message is written.
            if (oFem_BRIGDI.Count > 0)
            {
                logger.Info(this, "Warning: Conversion is not supporting Rigid Body displacement loads in the BRIGDI card.");
            }
            #endregion
        }

        /// <summary>
        /// Logs the BRIG parts that the RFORCE does not carry: translation, a rotation centre away
        /// from the origin, and the complex flag. The messages name BRIGAC for BRIGVE rows too.
        /// </summary>
        private void CheckForWarnings(LoggerBase logger, BRIG oLoad)
        {
            if (oLoad.R1 != 0 || oLoad.R2 != 0 || oLoad.R3 != 0)
            {
                logger.Warn(this, "Conversion is not yet handling translational acceleration in BRIGAC card.");
            }
            if (oLoad.XCOORD != 0 || oLoad.YCOORD != 0 || oLoad.ZCOORD != 0)
            {
                logger.Warn(this, "Conversion is not yet handling rotational acceleration rotating about any other point than origo in BRIGAC card.");
            }
            if (oLoad.COMPLX != 0)
            {
                logger.Warn(this, "Conversion is not yet handling imaginary acceleration loads in the BRIGAC card.");
            }
        }
    }
}
