/*
 * Converts SESAM BELOAD1 beam line loads into Nastran PLOAD1 cards, one per axis that has a
 * nonzero force or moment. For each card, the element number is mapped to its target id and the
 * beam length is taken from the element geometry. The L1 and L2 offsets then become start and end
 * fractions of that length. Negative offsets are clamped to zero, and the affected element numbers
 * are collected in instance state that is reported once after the loop. Both the flag and the set
 * persist across calls on the same instance.
 */
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Common.Services.Common;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Loads;
using GALDALOR.Sesam.Converters.Sesam.Sif.Loads;
using GALDALOR.Sesam.Converters.Sesam.Sif.Model;
using System;
using System.Collections.Generic;
using System.Text;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Loads
{
    internal class BeamLineLoadConverter
    {
        private readonly INumbering elementsNumbering;
        /// <summary>
        /// Set by EnsurePositive once any negative offset has been clamped; it decides whether the
        /// summary message is written at the end of ConvertBeamLineLoad.
        /// </summary>
        private bool ensurePositiveUsed;
        /// <summary>
        /// SESAM element numbers whose L1 or L2 was clamped; a set, so an element with both offsets
        /// negative, or with several such cards, is listed once.
        /// </summary>
        private readonly HashSet<long> ids = [];

        public BeamLineLoadConverter(INumbering elementsNumbering)
        {
            this.elementsNumbering = elementsNumbering;
        }

        /// <summary>
        /// In a SESAM model the beam length along local X axis is found using the geometry (CIRAX/BETNOD cards). 
        /// It defines the spatial layout of the beam using node coordinated in global cooridnate system. 
        /// Details can be found in Xact -> Help -> Material Preprocessor -> Beams.
        /// For beam loads, SESAM mahy need actual physical length of the beam.
        /// </summary>
        private double GetBeamLength(int elementId, SesamModelWrapper sesam)
        {
            // The length is the magnitude of the beam vector computed from the element's geometry,
            // so it depends on the node coordinates in the SESAM model.
            return sesam.GetElementGeometry(elementId)
                .GetBeamVector(sesam)
                .Length;
        }

        public void ConvertBeamLineLoad(CardContainer<Beload1> bealod1s, SesamModelWrapper sesam, ICollection<Pload1> ploads1s, LoggerBase logText)
        {
            foreach (Beload1 bealod1 in bealod1s)
            {
                try
                {
                    int extElementId = bealod1.ELNO;
                    int intElementId = elementsNumbering.GetTargetId(extElementId);
                    // The geometry lookup uses the SESAM element number, while the output card
                    // uses the mapped id.
                    double beamLength = GetBeamLength(extElementId, sesam);
                    double load1 = EnsurePositive(bealod1.L1, bealod1.ELNO);
                    // L2 is measured back from the beam end, so the end position from the start is
                    // length minus L2. Example: length 10, L1 2, L2 3 gives positions 2 and 7,
                    // fractions 0.2 and 0.7.
                    double load2 = beamLength - EnsurePositive(bealod1.L2, bealod1.ELNO);
                    // The defaults 0 and 1 span the whole beam and are kept when the length is at
                    // most 1e-6, which also avoids dividing by a near-zero length.
                    double nastranLoad1 = 0;
                    double nastranLoad2 = 1;
                    if (beamLength > 1e-6)
                    {
                        nastranLoad1 = load1 / beamLength;
                        nastranLoad2 = load2 / beamLength;
                    }

                    // Only cards with six degrees of freedom are converted; any other EDOF only
                    // produces a warning.
                    if (bealod1.EDOF == 6)
                    {
                        var directions = new[] { "FX", "FY", "FZ", "MX", "MY", "MZ" };
                        // Each pass handles one axis: RINT[i] is its force component and RINT[i +
                        // 3] its moment component. LOTYP 3 selects the moment direction names, any
                        // other LOTYP the force names. SCALE FR makes X1 and X2 fractions of the
                        // length.
                        for (var i = 0; i < 3; i++)
                        {
                            double force = bealod1.RINT[i];
                            double moment = bealod1.RINT[i + 3];

                            // Axes where both components are zero produce no card, so one BELOAD1
                            // yields between zero and three PLOAD1 cards.
                            if (force != 0 || moment != 0)
                            {
                                var pload1 = new Pload1
                                {
                                    Eid = intElementId,
                                    P1 = force,
                                    P2 = moment,
                                    X1 = nastranLoad1,
                                    X2 = nastranLoad2,
                                    Type = bealod1.LOTYP == 3 ? directions[i + 3] : directions[i],
                                    Sid = bealod1.LLC,
                                    Scale = "FR",
                                };

                                ploads1s.Add(pload1);
                            }
                        }
                    }
                    else
                    {
                        logText.Warn(message: "Beamload " + bealod1.LLC + " for beam " + intElementId + " has not been converted.\r\n");
                    }
                }
                catch (Exception e)
                {
                    // Any failure stops the whole conversion, rethrown together with the offending
                    // card and its container.
                    throw new CardConversionException<Beload1>(bealod1, bealod1s, e);
                }
            }

            // The summary is written once, after every card has been processed.
            if (ensurePositiveUsed)
            {
                var builder = new StringBuilder();
                foreach (long id in ids)
                {
                    builder.Append($"{id}, ");
                }

                logText.Info(this, $"Detected negative L1 or L2 on some of BELOAD1 cards. 0 was set instead for each such case. Elements effected are: {builder}");
            }
        }

        /// <summary>
        /// Returns non-negative values unchanged; a negative value becomes 0 and its element is
        /// recorded. Example: L1 = -0.5 on element 12 returns 0 and adds 12 to the set.
        /// </summary>
        private double EnsurePositive(double value, int elementNumber)
        {
            if (value < 0)
            {
                ids.Add(elementNumber);
                ensurePositiveUsed = true;
                return 0;
            }
            return value;
        }
    }
}
