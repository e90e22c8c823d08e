/*
 * Converts SESAM BEISTE temperature cards into Nastran TEMPRB cards for two-node beams and TEMPP1
 * cards for other elements. First, every distinct BEISTE load case (LLC) must match a SUBCASE
 * LOAD. Each one then gets a fresh id above every existing LOAD-card and subcase id; that id is
 * written back into the BEISTE cards and set as the subcase's TEMPERATURE_LOAD. Only after that
 * succeeds are the cards converted, so each generated card carries the new id as its SID.
 * Incomplete temperature data raises NotSupportedException; the plate path logs it and skips the
 * card.
 */
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Common.Services.Common;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Loads;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Materials.TemperatureDependent;
using GALDALOR.Sesam.Converters.Sesam.Sif.Loads;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Loads;

public class BeisteConverter
{
    private readonly INumbering elementsNumbering;

    public BeisteConverter(INumbering elementsNumbering)
    {
        this.elementsNumbering = elementsNumbering;
    }

    /// <summary>
    /// TOP 1 takes the first value of each list. TOP 2 takes the mean of each list and needs at
    /// least two values. LOTYP 1 sets the positive-Z temperature to 0; LOTYP 2 reads it from
    /// TiPosZ. Example: TOP 2 with TiNegZ {10, 20, 30} gives 20.
    /// </summary>
    public static void GetTemperatureInPositiveAndNegativeZDirection(Beiste beisteCard, out double temperatureNegZ, out double temperaturePosZ)
    {
        double? beisteTNegZ = null;
        double? beisteTPosZ = null;

        switch (beisteCard.TOP)
        {
            case 1:

                if (beisteCard.TiNegZ.Count > 0)
                {
                    beisteTNegZ = beisteCard.TiNegZ[0];
                }
                else
                {
                    throw new NotSupportedException("Error during conversion of BEISTE card");
                }

                if (beisteCard.LOTYP == 1)
                {
                    beisteTPosZ = 0;
                }
                else if (beisteCard.LOTYP == 2)
                {
                    if (beisteCard.TiPosZ.Count > 0)
                    {
                        beisteTPosZ = beisteCard.TiPosZ[0];
                    }
                    else
                    {
                        throw new NotSupportedException("Error during conversion of BEISTE card");
                    }
                }

                break;

            case 2:

                // A single value under TOP 2 is rejected rather than averaged.
                if (beisteCard.TiNegZ.Count > 1)
                {
                    double temp = beisteCard.TiNegZ.Sum();
                    beisteTNegZ = temp / beisteCard.TiNegZ.Count;
                }
                else
                {
                    throw new NotSupportedException("Error during conversion of BEISTE card");
                }

                if (beisteCard.LOTYP == 1)
                {
                    beisteTPosZ = 0;
                }
                else if (beisteCard.LOTYP == 2)
                {
                    if (beisteCard.TiPosZ.Count > 1)
                    {
                        double temp = beisteCard.TiPosZ.Sum();
                        beisteTPosZ = temp / beisteCard.TiPosZ.Count;
                    }
                    else
                    {
                        throw new NotSupportedException("Error during conversion of BEISTE card");
                    }
                }

                break;
        }

        // Reached with a null value when TOP or LOTYP is neither 1 nor 2, since no branch above
        // assigns both temperatures then.
        if (beisteTPosZ == null || beisteTNegZ == null)
        {
            throw new NotSupportedException("Error during conversion of BEISTE card");
        }

        temperatureNegZ = (double)beisteTNegZ;
        temperaturePosZ = (double)beisteTPosZ;
    }

    public void ConvertBeamAndElementTemperature(CardContainer<Beiste> beisteCards,
        List<Subcase> subcaseCards,
        List<Load> loadCards,
        List<Temprb> temprbCards,
        List<Tempp1> tempp1Cards,
        LoggerBase logger)
    {
        // With no BEISTE cards the subcases are left untouched.
        if (beisteCards.Count <= 0)
        {
            return;
        }

        // Renumbering has to come first because both converters copy beiste.LLC into SID; if it
        // fails, nothing is converted.
        if (SetTemperatureLoadOnSubcaseWhenTemperatureCardsArePresent(beisteCards, subcaseCards, loadCards) == false)
        {
            logger.Warn(nameof(BeisteConverter),
                "Temperature loads have been detected but there are no subcases on the file or there is some other error regarding subcases. Fix your input file and rerun conversion.");
            return;
        }

        ConvertBeistes(beisteCards, temprbCards, tempp1Cards, logger);
    }

    private void ConvertBeistes(CardContainer<Beiste> beisteCards, ICollection<Temprb> temprbCards, ICollection<Tempp1> tempp1Cards, LoggerBase logger)
    {
        foreach (Beiste beisteCard in beisteCards)
        {
            try
            {
                // Exactly two nodes is treated as a beam; any other node count goes to the plate
                // path.
                int numberOfNodes = beisteCard.NNOD;
                int extElementId = beisteCard.ELNO;
                int intElementId = elementsNumbering.GetTargetId(extElementId);

                if (numberOfNodes == 2) // beam
                {
                    Temprb temprbCard = BeisteToTemprb(logger, intElementId, beisteCard);
                    // A null result means the converter already logged an error, so the card is
                    // skipped without stopping the loop.
                    if (temprbCard != null)
                    {
                        temprbCards.Add(temprbCard);
                    }
                }
                else // plate element
                {
                    Tempp1 tempp1 = BeisteToTempp1(beisteCard, intElementId, logger);
                    if (tempp1 != null)
                    {
                        tempp1Cards.Add(tempp1);
                    }
                }
            }
            catch (Exception e)
            {
                // Only exceptions not handled inside the converters reach this point and abort the
                // conversion.
                throw new CardConversionException<Beiste>(beisteCard, beisteCards, e);
            }
        }
    }

    /// <summary>
    /// Finds temperature load case among beistes and sets LLC in relevant SUBCASE
    /// Beiste groups are referenced differently in Sesam and Nastran files.
    /// </summary>
    private static bool SetTemperatureLoadOnSubcaseWhenTemperatureCardsArePresent(
        IEnumerable<Beiste> beistes,
        List<Subcase> subcases,
        List<Load> loadCards)
    {
        // Without subcases there is nowhere to attach a temperature load, so the caller warns and
        // converts nothing.
        if (subcases.Count == 0)
        {
            return false;
        }

        // All distinct load cases must each be the LOAD of some subcase; otherwise nothing is
        // modified and false is returned.
        int[] llcGroups = beistes.Select(card => card.LLC).Distinct().ToArray();
        if (llcGroups.Any(llc => !subcases.Any(sub => sub.LOAD == llc)))
        {
            return false;
        }

        // New ids are consecutive from the highest existing id plus one. Example: LOAD cards
        // reference up to 5 and subcases up to 3, so two groups get 6 and 7.
        int temperatureLoadCaseId = GetHighestAvailableLoadCaseId(subcases, loadCards);
        foreach (int localLoadCaseId in llcGroups)
        {
            // Each new id exceeds every subcase LOAD, and each group id equals some subcase LOAD,
            // so a card renamed here cannot match a later group.
            UpdateBeisteCardsWithTempretureLoadCaseId(beistes, localLoadCaseId, temperatureLoadCaseId);
            AddTemperatureLoad(subcases, localLoadCaseId, temperatureLoadCaseId);
            temperatureLoadCaseId++;
        }

        return true;
    }


    private static void UpdateBeisteCardsWithTempretureLoadCaseId(IEnumerable<Beiste> beistes, int localLoadCaseId, int temperatureLoadCaseId)
    {
        foreach (Beiste card in beistes)
        {
            if (card.LLC == localLoadCaseId)
            {
                // The input cards are modified in place; later conversion reads this new LLC.
                card.LLC = temperatureLoadCaseId;
            }
        }
    }

    private static int GetHighestAvailableLoadCaseId(IEnumerable<Subcase> subcases, List<Load> loadCards)
    {
        // Collects every id listed in every LOAD card's Ln and takes the largest.
        int highestLoadCaseId = loadCards.Any() ? loadCards.SelectMany(card => card.Ln).Max() : 0;
        int highestSubcaseId = subcases.Any() ? subcases.Max(sub => sub.LOAD) : 0;
        return Math.Max(highestLoadCaseId, highestSubcaseId) + 1;
    }

    private static void AddTemperatureLoad(List<Subcase> subcases, int llc, int temperatureLoadCaseId)
    {
        if (subcases == null)
        {
            throw new ArgumentNullException("Subcases cannot be null.");
        }

        if (subcases.Count > 0)
        {
            // Only the first subcase whose LOAD matches receives the temperature load; the earlier
            // existence check guarantees a match.
            subcases.First(sub => sub.LOAD == llc).TEMPERATURE_LOAD = temperatureLoadCaseId;
        }
    }

    /// <summary>
    /// The element id passed in is the mapped target id from ConvertBeistes.
    /// </summary>
    private Tempp1 BeisteToTempp1(Beiste beiste, int extElementId, LoggerBase logger)
    {
        if (beiste.NNOD == 2)
        {
            logger.Error(this, "Cannot convert Beiste card to Tempp1. Number of nodes does not match.");
            return null;
        }

        try
        {
            var reCard = new Tempp1
            {
                EIDi = new List<int>(),
                SID = beiste.LLC,
            };
            reCard.EIDi.Add(extElementId);
            GetTemperatureInPositiveAndNegativeZDirection(beiste, out double negZ, out double posZ);
            // LOTYP 1 gives a uniform temperature through TBAR alone. Otherwise T1 and T2 hold the
            // two face temperatures and TBAR their mean. Example: 10 and 30 give TBAR 20.
            if (beiste.LOTYP == 1)
            {
                reCard.TBAR = negZ;
                reCard.TPRIME = 0;
                reCard.T1 = null;
                reCard.T2 = null;
            }
            else
            {
                reCard.T1 = negZ;
                reCard.T2 = posZ;
                reCard.TBAR = (negZ + posZ) / 2;
                reCard.TPRIME = 0;
            }

            return reCard;
        }
        catch (NotSupportedException ex)
        {
            logger.Error(this, "Plate Temperature load on element " + extElementId + " could not be converted. " + ex.Message);
        }

        return null;
    }

    /// <summary>
    /// Unlike the plate path, this reads TiNegZ directly and never calls
    /// GetTemperatureInPositiveAndNegativeZDirection, so TOP 2 uses the second value rather than an
    /// average and TiPosZ is ignored.
    /// </summary>
    private Temprb BeisteToTemprb(LoggerBase logger, int extElementId, Beiste beiste)
    {
        if (beiste.NNOD != 2)
        {
            logger.Error(this, "Cannot convert Beiste card to Tempprb. Number of nodes does not match.");
            return null;
        }

        try
        {
            var temprbCard = new Temprb();
            temprbCard.EIDi = new List<int>();
            temprbCard.SID = beiste.LLC;
            temprbCard.EIDi.Add(extElementId);
            temprbCard.TA = 0.0;
            // TA is the first negative-Z value; TB is set from the second for TOP 2 and equals TA
            // for TOP 1; missing values stay 0.
            if (beiste.TiNegZ.Count > 0)
            {
                temprbCard.TA = beiste.TiNegZ[0];
            }

            temprbCard.TB = beiste.TOP == 1 ? temprbCard.TA : 0.0;
            if (beiste.TOP == 2)
            {
                if (beiste.TiNegZ.Count > 1)
                {
                    temprbCard.TB = beiste.TiNegZ[1];
                }
            }

            // All cross-section gradient fields are zero, so only the two end temperatures TA and
            // TB carry load.
            temprbCard.TCA = 0.0;
            temprbCard.TCB = 0.0;
            temprbCard.TDA = 0.0;
            temprbCard.TDB = 0.0;
            temprbCard.TEA = 0.0;
            temprbCard.TEB = 0.0;
            temprbCard.TFA = 0.0;
            temprbCard.TFB = 0.0;
            temprbCard.TP1A = 0.0;
            temprbCard.TP1B = 0.0;
            temprbCard.TP2A = 0.0;
            temprbCard.TP2B = 0.0;
            return temprbCard;
        }
        catch
        {
            // Any exception here is logged and the card skipped, since null is returned.
            logger.Error(this, "Error: Beam Temperature load on element " + extElementId + " could not be converted.");
        }

        return null;
    }

}
