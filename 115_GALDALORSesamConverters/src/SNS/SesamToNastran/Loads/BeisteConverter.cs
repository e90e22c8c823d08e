/*
 * Converts Sesam BEISTE element temperature cards into Nastran temperature cards: cards with two
 * nodes become Temprb records, and all others become Tempp1 records.
 * ConvertBeamAndElementTemperature first checks that each BEISTE load case matches the LOAD of
 * some subcase. It then gives each distinct load case a fresh id above every id already used by
 * load cards and subcases, writes that id into the BEISTE LLC fields and the subcase's
 * TEMPERATURE_LOAD. Only after this renumbering are the cards converted, so each output SID is the
 * new id. Element numbers go through the injected numbering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.SNS.Common;
using GALDALOR.Sesam.Converters.SNS.NastranModel;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Materials.TemperatureDependent;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Loads;
using Temprb = GALDALOR.Sesam.Converters.SNS.NastranModel.Materials.TemperatureDependent.Temprb;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Loads
{
    public class BeisteConverter
    {
        /// <summary>
        /// Maps a Sesam element number (ELNO) to the id written into the output cards, via
        /// GetTargetId.
        /// </summary>
        private readonly INumbering elementsNumbering;

        public BeisteConverter(INumbering elementsNumbering)
        {
            this.elementsNumbering = elementsNumbering;
        }

        /// <summary>
        /// Reduces a card to one temperature per side. TOP 1 takes the first entry, while TOP 2
        /// averages all entries and needs at least two of them. LOTYP 1 sets the positive side to
        /// 0, and LOTYP 2 reads TiPosZ the same way. For example, TOP 2, LOTYP 1 and TiNegZ {10,
        /// 20, 30} give negative side 20 and positive side 0.
        /// </summary>
        public static void GetTemperatureInPositiveAndNegativeZDirection(BEISTE beisteCard, out double temperatureNegZ, out double temperaturePosZ)
        {
            double? tempNegZ = null; ;
            double? tempPosZ = null;

            switch (beisteCard.TOP)
            {
                case 1:
                    if (beisteCard.TiNegZ.Count > 0)
                    {
                        tempNegZ = beisteCard.TiNegZ[0];
                    }
                    else throw new NotSupportedException("Error during conversion of BEISTE card");

                    if (beisteCard.LOTYP == 1)//Constant sectional temp
                    {
                        tempPosZ = 0;
                    }
                    else if (beisteCard.LOTYP == 2)//linear sectional temp
                    {
                        if (beisteCard.TiPosZ.Count > 0)
                        {
                            tempPosZ = beisteCard.TiPosZ[0];
                        }
                        else throw new NotSupportedException("Error during conversion of BEISTE card");
                    }
                    break;
                case 2:
                    if (beisteCard.TiNegZ.Count > 1)
                    {
                        // Mean of all values: the sum divided by the count, e.g. 60 / 3 = 20.
                        var sum = beisteCard.TiNegZ.Sum();
                        tempNegZ = sum / beisteCard.TiNegZ.Count;
                    }
                    else throw new NotSupportedException("Error during conversion of BEISTE card");

                    switch (beisteCard.LOTYP)
                    {
                        case 1://Constant sectional temp
                            tempPosZ = 0;
                            break;
                        case 2://linear sectional temp
                            if (beisteCard.TiPosZ.Count > 1)
                            {
                                var sum = beisteCard.TiPosZ.Sum();
                                tempPosZ = sum / beisteCard.TiPosZ.Count;
                            }
                            else throw new NotSupportedException("Error during conversion of BEISTE card");
                            break;
                    }
                    break;
            }

            // A value is still null here when TOP or LOTYP is neither 1 nor 2; callers catch this
            // NotSupportedException to log the card and skip it.
            if (!tempPosZ.HasValue || !tempNegZ.HasValue)
            {
                throw new NotSupportedException("Error during conversion of BEISTE card");
            }

            temperatureNegZ = tempNegZ.Value;
            temperaturePosZ = tempPosZ.Value;

        }

        /// <summary>
        /// Does nothing when there are no BEISTE cards. Converted cards are appended to the given
        /// lists, and the BEISTE LLC values and subcases are changed in place.
        /// </summary>
        public void ConvertBeamAndElementTemperature(List<BEISTE> beisteCards, List<Subcase> subcaseCards, List<Load> loadCards, List<Temprb> temprbCards, List<Tempp1> tempp1Cards, LoggerBase logger)
        {
            if (beisteCards.Count > 0)
            {
                // Must run before conversion because each output card takes its SID from the
                // rewritten LLC. If it fails, no card is converted and only a warning is logged.
                if (SetTemperatureLoadOnSubcaseWhenTemperatureCardsArePresent(beisteCards, subcaseCards, loadCards))
                {
                    ConvertBeistes(beisteCards, temprbCards, tempp1Cards, logger);
                }
                else
                {
                    logger.Warn(typeof(BeisteConverter).Name, "Temperature loads have been detected but there are no subcases on the file or there is some other error regarding subcases. Fix your input file and rerun conversion.");
                }
            }
        }

        /// <summary>
        /// Dispatches on NNOD: exactly two nodes goes to the beam path and any other count goes to
        /// the plate path. A null result means the card was logged as failed, and it is left out.
        /// </summary>
        private void ConvertBeistes(IEnumerable<BEISTE> beisteCards, ICollection<Temprb> temprbCards, ICollection<Tempp1> tempp1Cards, LoggerBase logger)
        {
            foreach (var beisteCard in beisteCards)
            {
                var nrOfNodes = beisteCard.NNOD;
                var elementNumber = beisteCard.ELNO;
                var extElementId = elementsNumbering.GetTargetId(elementNumber);

                if (nrOfNodes == 2)
                {
                    var temprb = BeisteToTemprb(logger, extElementId, beisteCard);
                    if (temprb != null)
                    {
                        temprbCards.Add(temprb);
                    }
                }
                else
                {
                    var tempp1 = BeisteToTempp1(beisteCard, extElementId, logger);

                    if (tempp1 != null)
                    {
                        tempp1Cards.Add(tempp1);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when there are no subcases or a load case has no subcase whose LOAD
        /// equals it. Otherwise it rewrites LLC on every card
        /// in place, so calling it twice on the same cards would map the already-rewritten ids
        /// again.
        /// </summary>
        private static bool SetTemperatureLoadOnSubcaseWhenTemperatureCardsArePresent(IEnumerable<BEISTE> beistes, List<Subcase> subcases, List<Load> loadCards)
        {
            if (subcases.Count == 0)
                return false;

            // Distinct gives each load case a single new id, however many cards share it.
            var loadCaseIds = beistes.Select(card => card.LLC).Distinct().ToArray();
            // The check is done before any change, so a false result leaves the cards and subcases
            // untouched.
            if (loadCaseIds.Any(llc => !subcases.Any(sub => sub.LOAD == llc)))
                return false;

            foreach (var id in loadCaseIds)
            {
                // Recomputed on each pass because AddTemperatureLoad has just raised a
                // TEMPERATURE_LOAD. If the highest load card id is 5 and the highest subcase LOAD
                // is 3, the first id is 6 and the next one is 7.
                var availableId = GetHighestAvailableLoadCaseId(subcases, loadCards);
                // The new id is above every subcase LOAD, and every LLC equals some LOAD, so a
                // rewritten card can never match a later id in this loop.
                UpdateBeisteCardsWithTempretureLoadCaseId(beistes, id, availableId);
                AddTemperatureLoad(subcases, id, availableId);
            }

            return true;
        }

        private static void UpdateBeisteCardsWithTempretureLoadCaseId(IEnumerable<BEISTE> beistes, int localLoadCaseId, int temperatureLoadCaseId)
        {
            foreach (var beisteCard in beistes)
            {
                if (beisteCard.LLC == localLoadCaseId)
                {
                    beisteCard.LLC = temperatureLoadCaseId;
                }
            }
        }

        private static int GetHighestAvailableLoadCaseId(IEnumerable<Subcase> subcases, List<Load> loadCards)
        {
            // Covers ids listed in the load cards, so the new temperature id cannot reuse one of
            // them.
            var highestLoadId = (loadCards.Any()) ? (loadCards.SelectMany(card => card.Ln).Max()) : 0;
            var highestSubcaseLoadId = (subcases.Any()) ? (subcases.Max(sub => sub.LOAD)) : 0;
            var highestTemperatureLoadId = (subcases.Any()) ? (subcases.Max(sub => sub.TEMPERATURE_LOAD ?? 0)) : 0;

            // One above the largest id found; with no load cards and no subcases the result is 1.
            return Math.Max(Math.Max(highestLoadId, highestSubcaseLoadId), highestTemperatureLoadId) + 1;
        }

        private static void AddTemperatureLoad(List<Subcase> subcases, int llc, int temperatureLoadCaseId)
        {
            if (subcases == null)
            {
                throw new ArgumentNullException("Subcases cannot be null.");
            }
            if (subcases.Count > 0)
            {
                // First cannot fail here, because the earlier check proved a match exists. When
                // several subcases share this LOAD, only the first one gets the temperature load.
                var subcase = subcases.First(sub => sub.LOAD == llc);
                subcase.TEMPERATURE_LOAD = temperatureLoadCaseId;
            }
        }

        /// <summary>
        /// Builds a Tempp1 for one element. With LOTYP 1 only TBAR is set, to the negative-side
        /// temperature. Otherwise T1 and T2 take the two side values and TBAR is their mean, e.g.
        /// 10 and 30 give 20. TPRIME is always 0.
        /// </summary>
        private Tempp1 BeisteToTempp1(BEISTE beiste, int extElementId, LoggerBase logger)
        {
            if (beiste.NNOD == 2)
            {
                logger.Error(this, "Cannot convert Beiste card to Tempp1. Number of nodes does not match.");
                return null;
            }
            try
            {
                var tempp1 = new Tempp1 { EIDi = new List<int>(), SID = beiste.LLC };
                tempp1.EIDi.Add(extElementId);

                double tempNegZ, tempPosZ;

                GetTemperatureInPositiveAndNegativeZDirection(beiste, out tempNegZ, out tempPosZ);

                if (beiste.LOTYP == 1)
                {
                    tempp1.TBAR = tempNegZ;
                    tempp1.TPRIME = 0;
                    tempp1.T1 = null;
                    tempp1.T2 = null;
                }
                else
                {
                    tempp1.T1 = tempNegZ;
                    tempp1.T2 = tempPosZ;
                    tempp1.TBAR = ((tempNegZ + tempPosZ) / 2);
                    tempp1.TPRIME = 0;
                }

                return tempp1;
            }
            catch (NotSupportedException e)
            {
                // Only NotSupportedException is caught, so any other exception reaches the caller.
                logger.Error(this, "Plate Temperature load on element " + extElementId + " could not be converted. " + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Builds a Temprb from TiNegZ alone; TiPosZ and LOTYP are not read. TA is the first entry,
        /// or 0 when the list is empty. TB stays 0 when TOP is neither 1 nor 2, or when TOP 2 has
        /// fewer than two entries.
        /// </summary>
        private Temprb BeisteToTemprb(LoggerBase logger, int extElementId, BEISTE beiste)
        {
            if (beiste.NNOD != 2)
            {
                logger.Error(this, "Cannot convert Beiste card to Tempprb. Number of nodes does not match.");
                return null;
            }
            try
            {
                var temprb = new Temprb();
                temprb.EIDi = new List<int>();

                temprb.SID = beiste.LLC;
                temprb.EIDi.Add(extElementId);

                temprb.TA = 0;

                if (beiste.TiNegZ.Count > 0)
                {
                    temprb.TA = beiste.TiNegZ[0];
                }

                temprb.TB = 0;

                // Only TOP 2 supplies a second temperature for end B. With TOP 1, TB takes the end A temperature.
                if (beiste.TOP == 2)
                {
                    if (beiste.TiNegZ.Count > 1)
                    {
                        temprb.TB = beiste.TiNegZ[1];
                    }
                }
                else if (beiste.TOP == 1)
                {
                    temprb.TB = temprb.TA;
                }

                // Only the two end temperatures come from the card; every other temperature field
                // is set to 0.
                temprb.TCA = 0;
                temprb.TCB = 0;
                temprb.TDA = 0;
                temprb.TDB = 0;
                temprb.TEA = 0;
                temprb.TEB = 0;
                temprb.TFA = 0;
                temprb.TFB = 0;
                temprb.TP1A = 0;
                temprb.TP1B = 0;
                temprb.TP2A = 0;
                temprb.TP2B = 0;

                return temprb;
            }
            catch
            {
                // The bare catch logs any exception and then falls through to return null.
                logger.Error(this, "Error: Beam Temperature load on element " + extElementId + " could not be converted.");
            }
            return null;
        }
    }
}
