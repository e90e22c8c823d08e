/*
 * Turns Sesam rigid-body acceleration and velocity cards into Nastran RFORCE cards. Each card is
 * converted on its own into an RFORCE whose set ID is the card's load case. A load case with both
 * kinds of card therefore gets two RFORCE cards. Parts that cannot be expressed are reported
 * through the logger instead of being converted. Displacement cards are never converted and
 * produce one info message.
 */
namespace GALDALOR.Sesam.Converters.SesamToNastran.Loads;

using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Loads;
using GALDALOR.Sesam.Converters.Sesam.Sif.Loads;
using System;
using System.Collections.Generic;

public class RigibBodyLoadsConverter
{
    //One or two RFORCE must be created PER loadcasesection, covering ALL BRIGAC/BRIGVE loads in LLC section.
    //ALL BRIGAC and BRIGVE may be stored in one RFORCE card. They store global nodal forces and nodal forces respectively.
    //There shall be at most one of each of the type cards AC or VE.
    public void ConvertRigidBodyLoad(CardContainer<Brigac> brigacs, CardContainer<Brigdi> brigiesToConvert, CardContainer<Brigve> brigves, List<Rforce> rforces, LoggerBase logger)
    {
        // Acceleration cards are converted before velocity cards, so the RFORCE list keeps that
        // order.
        foreach (Brigac oBrigAc in brigacs)
        {
            try {
                ConvertBrigac(rforces, logger, oBrigAc);
            }
            catch (Exception ex)
            {
                throw new CardConversionException<Brigac>(oBrigAc, brigacs, ex);
            }
        }

        foreach (Brigve oBrigVe in brigves)
        {
            try
            {
                ConvertBrigve(rforces, logger, oBrigVe);
            }
            catch (Exception ex)
            {
                throw new CardConversionException<Brigve>(oBrigVe, brigves, ex);
            }
        }

        // Only the presence of displacement cards is reported, once, whatever their count.
        if (brigiesToConvert.Count > 0)
        {
            logger.Info(this, "Warning: Conversion is not supporting Rigid Body displacement loads in the BRIGDI card.");
        }
    }

    /// <summary>
    /// Only the rotational components R4–R6 are used, each divided by 2π. For example, R4 = 2π
    /// gives R1X = 1. The two scale arguments choose whether the card acts as acceleration or
    /// velocity.
    /// </summary>
    private static Rforce BrigToRforce(Brig oLoad, int orgLoadId, double accelerationkScale, double velocityScale)
    {
        return new Rforce()
        {
            Sid = orgLoadId,
            G = 0,
            CID = 0,
            Accelrscale = accelerationkScale,
            VelocityScale = velocityScale,
            Mb = 0,
            R1X = oLoad.R4 / (2 * Math.PI),
            R2Y = oLoad.R5 / (2 * Math.PI),
            R3Z = oLoad.R6 / (2 * Math.PI),
            Method = 1
        };
    }

    private void ConvertBrigve(ICollection<Rforce> rforces, LoggerBase logger, Brig load)
    {
        int loadId = load.LLC;
        // A velocity card sets the acceleration scale to 0 and the velocity scale to 1.
        Rforce rForce = BrigToRforce(load, loadId, 0, 1);
        rforces.Add(rForce);
        CheckForWarnings(logger, load);
    }

    private void ConvertBrigac(ICollection<Rforce> rforces, LoggerBase logger, Brig load)
    {
        int loadId = load.LLC;
        // An acceleration card sets the acceleration scale to 1 and the velocity scale to 0.
        Rforce rForce = BrigToRforce(load, loadId, 1, 0);
        rforces.Add(rForce);
        CheckForWarnings(logger, load);
    }

    /// <summary>
    /// The same three checks run for both card types. They cover translational components, a
    /// rotation point away from the origin, and a complex part. These inputs are dropped from the
    /// RFORCE card, so only warnings remain.
    /// </summary>
    private void CheckForWarnings(LoggerBase logger, Brig oLoad)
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
