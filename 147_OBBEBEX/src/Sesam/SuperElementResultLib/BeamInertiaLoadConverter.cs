/*
 * Converts the beam inertia load cards BGRAV, BRIGAC and BNACCLO into one BELOAD1 card per beam
 * and load, using the beam's element number, cross-section area and density. Two pipelines run
 * side by side. In the first, BuildLoadContainerToConvert collects cards into lazy lists, and the
 * SifWriter overload of WriteConvertedInertiaLoads reads the model from an IModelDataAdapter. In
 * the second, the ISifResultWriter overload reads both the loads and the model from bucket file
 * administrators. In both, CreateTheBeams must fill _beams before any Convert method runs, because
 * every conversion loops over _beams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.Sesam.Sif.Decoder;
using OBBEBEX.Sesam.Sif.FiniteElement.Base;
using OBBEBEX.Sesam.Sif.FiniteElement.Data;
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;
using OBBEBEX.Sesam.SuperElementResultApi;


namespace OBBEBEX.Sesam.SuperElementResultLib
{
    /// <summary>
    /// Holds the beams and collected load cards between card collection and writing, so one
    /// instance serves one conversion run.
    /// </summary>
    public class BeamInertiaLoadConverter
    {
        /// <summary>
        /// Card idents are compared after ToUpperInvariant, and the cases include the trailing
        /// blanks that pad them to eight characters. A lowercase "bgrav   " therefore matches, but
        /// "BGRAV" without padding does not. Any other ident falls through and is ignored.
        /// </summary>
        public void BuildLoadContainerToConvert(ISifCard aSifCard)
        {
            switch (aSifCard.Ident.ToUpperInvariant())
            {
                // Reading _bgravList.Value creates the list on the first card, which flips
                // IsValueCreated. WriteConvertedInertiaLoads(SifWriter, ...) uses that flag to
                // learn that at least one BGRAV arrived.
                case "BGRAV   ":
                    Bgrav bgrav = new Bgrav();
                    bgrav.InitializeSif(aSifCard.Data);
                    _bgravList.Value.Add(bgrav);
                    break;
                // BNACCLO cards are grouped by node number rather than kept in arrival order, so
                // that a beam can later find the cards at its two end nodes.
                case "BNACCLO ":
                    AddBnacclo(aSifCard);
                    break;
                case "BRIGAC  ":
                    Brigac brigac = new Brigac();
                    brigac.InitializeSif(aSifCard.Data);
                    _brigacList.Value.Add(brigac);
                    break;
            }
        }

        /// <summary>
        /// A model bucket's administrator is treated as missing when the adapter returns null.
        /// Beams are built before anything is written, so an incomplete model throws before the
        /// first BELOAD1 card reaches the writer.
        /// </summary>
        public void WriteConvertedInertiaLoads(ISifResultWriter sifResultWriter, ISifResultModelFileAdapter modelFileAdapter)
        {
            ISifBucketFileAdministrator bgravAdmin = modelFileAdapter.GetBucketFileAdministrator("BGRAV   ");
            ISifBucketFileAdministrator brigacAdmin = modelFileAdapter.GetBucketFileAdministrator("BRIGAC  ");
            ISifBucketFileAdministrator bnaccloAdmin = modelFileAdapter.GetBucketFileAdministrator("BNACCLO ");

            // When BGRAV or BRIGAC is present, every beam is kept, because those two conversions
            // write a card for each beam in _beams. With only BNACCLO present, a beam is kept only
            // if one of its end nodes carries a BNACCLO card. With none of the three, no beams are
            // built and nothing is written.
            if (bgravAdmin != null | brigacAdmin != null)
            {
                CreateTheBeams(modelFileAdapter, bnaccloAdmin, true);
            }
            else if (bnaccloAdmin != null)
            {
                CreateTheBeams(modelFileAdapter, bnaccloAdmin, false);
            }

            // The conversions run in a fixed order: BGRAV, then BRIGAC, then BNACCLO. Output cards
            // follow that order.
            if (bgravAdmin != null)
            {
                ConvertBgrav(sifResultWriter, bgravAdmin);
            }

            if (brigacAdmin != null)
            {
                ConvertBrigac(sifResultWriter, brigacAdmin);
            }

            if (bnaccloAdmin != null)
            {
                // The flag is true only when neither a BGRAV nor a BRIGAC bucket exists. That
                // matches the case above in which only beams with BNACCLO were added.
                ConvertBnacclo(sifResultWriter, bgravAdmin == null && brigacAdmin == null);
            }
        }

        /// <summary>
        /// Mirrors the bucket overload, but uses the IsValueCreated flags of the lazy lists to tell
        /// which load kinds BuildLoadContainerToConvert received. It must therefore be called after
        /// all cards have been passed to BuildLoadContainerToConvert.
        /// </summary>
        public void WriteConvertedInertiaLoads(SifWriter sifWriter, IModelDataAdapter modelDataAdapter)
        {
            // For example, with two BGRAV cards and no BRIGAC, _bgravList is created, so every
            // type-15 element is kept as a beam. BNACCLO is still attached to the beams that have
            // it.
            if (_bgravList.IsValueCreated | _brigacList.IsValueCreated)
            {
                CreateTheBeams(modelDataAdapter, true);
            }
            else if (_bnaccloList.IsValueCreated)
            {
                CreateTheBeams(modelDataAdapter, false);
            }

            if (_bgravList.IsValueCreated)
            {
                ConvertBgrav(sifWriter);
            }

            if (_brigacList.IsValueCreated)
            {
                ConvertBrigac(sifWriter);
            }

            if (_bnaccloList.IsValueCreated)
            {
                ConvertBnacclo(sifWriter);
            }
        }

        /// <summary>
        /// Walks the GELMNT1 bucket by index from 1 to its entry count and turns each element of
        /// type 15 (marked as a beam in the code) into an ElementBaseBeam. It pulls material,
        /// cross-section and end-node coordinates through CheckForErrors. When bnaccloAdmin is
        /// null, no beam gets BNACCLO data, so with addAllTheBeams false no beam would be kept.
        /// </summary>
        private void CreateTheBeams(ISifResultModelFileAdapter modelFileAdapter, ISifBucketFileAdministrator bnaccloAdmin, bool addAllTheBeams = true)
        {
            ISifBucketFileAdministrator gelmnt1Admin = modelFileAdapter.GetBucketFileAdministrator("GELMNT1 ");
            bool gelmnt1Found = gelmnt1Admin != null;

            ISifBucketFileAdministrator gelref1Admin = modelFileAdapter.GetBucketFileAdministrator("GELREF1 ");
            bool gelref1found = gelref1Admin != null;

            ISifBucketFileAdministrator gbeamgAdmin = modelFileAdapter.GetBucketFileAdministrator("GBEAMG  ");
            bool gbeamgFound = gbeamgAdmin != null;

            ISifBucketFileAdministrator gcoordAdmin = modelFileAdapter.GetBucketFileAdministrator("GCOORD  ");
            bool gcoordFound = gcoordAdmin != null;

            // GUNIVEC only has to exist for the model to count as complete; this method reads
            // nothing from it.
            bool gunivecFound = modelFileAdapter.GetBucketFileAdministrator("GUNIVEC ") != null;

            ISifBucketFileAdministrator misoselAdmin = modelFileAdapter.GetBucketFileAdministrator("MISOSEL ");
            bool misoselFound = misoselAdmin != null;

            //Hunting beams
            if (gelmnt1Found & gelref1found & gbeamgFound & gcoordFound & gunivecFound & misoselFound)
            {
                // Every index in the range must yield exactly one GELMNT1 card with the target
                // flag set, or the whole run stops with an exception. This applies even to
                // elements that turn out not to be beams.
                for (int i = 1; i <= gelmnt1Admin.TotalNumberOfEntriesInBucketStructure; ++i)
                {
                    // GELREF1 is fetched further down by the element number Elno, not by the loop
                    // index used here.
                    List<ISifCard> gelmnt1Ccards = gelmnt1Admin.GetDataCard(SifIndexFactory.Create(i), "GELMNT1 ", false, out bool isTargetOk);
                    if (gelmnt1Ccards.Count == 1 & isTargetOk)
                    {
                        Gelmnt1 gelmnt1 = new Gelmnt1(gelmnt1Ccards.First().Data, isSifData: false);
                        if (gelmnt1.Eltyp == 15)
                        {
                            //found beam
                            List<ISifCard> gelref1Cards = gelref1Admin.GetDataCard(SifIndexFactory.Create(gelmnt1.Elno), "GELREF1 ", false, out bool gelref1isTargetOk);
                            if (gelref1Cards.Count == 1 & gelref1isTargetOk)
                            {
                                //material 
                                Gelref1 gelref1 = new Gelref1(gelmnt1.Eltyp, gelref1Cards.First().Data, isSifData: false);
                                // Throws on a missing material, cross-section or node coordinate,
                                // so a beam is only constructed once all of its inputs were found.
                                CheckForErrors(gelmnt1, gelref1, gbeamgAdmin, gcoordAdmin, misoselAdmin, out Misosel misosel, out Gbeamg gbeamg,
                                               out List<Gcoord> gcoord);

                                ElementBaseBeam beam = new ElementBaseBeam(gelmnt1, misosel, gbeamg, gcoord);
                                bool beamHasBnacclo = false;
                                // Node lookups touch the BNACCLO bucket only when it exists.
                                // Otherwise beamHasBnacclo stays false and the beam is kept only
                                // when addAllTheBeams is set.
                                if (bnaccloAdmin != null)
                                {
                                    beamHasBnacclo = AddBnaccloToBeam(gelmnt1, beam, bnaccloAdmin);
                                }

                                //add beams according to decision made above
                                if (addAllTheBeams | beamHasBnacclo)
                                {
                                    // Beams are appended in GELMNT1 index order, which sets the
                                    // order of the BELOAD1 cards written for each load.
                                    _beams.Add(beam);
                                }
                            }
                            else
                            {
                                // Only beam elements need GELREF1. A non-beam element without one
                                // passes through without error.
                                throw new InvalidProgramException(
                                    @"BeamInertiaLoadConverter.WriteConvertedInertiaLoads -- Incomplete model - cannot find Gelref1 in order to convert BGRAV, BNACCLO, BRIGAC to BELOAD1.");
                            }
                        }
                    }
                    else
                    {
                        // Reached when the card count differs from one or the target flag is
                        // false. Both conditions are evaluated because the non-short-circuit & is
                        // used.
                        throw new InvalidProgramException(
                            @"BeamInertiaLoadConverter.WriteConvertedInertiaLoads -- Incomplete model - cannot find Gelmnt1 in order to convert BGRAV, BNACCLO, BRIGAC to BELOAD1.");
                    }
                }
            }
            else
            {
                // All six model buckets are required, even when the loads present would not use
                // every one of them.
                throw new InvalidProgramException(
                    @"BeamInertiaLoadConverter.WriteConvertedInertiaLoads -- Incomplete model - cannot convert BGRAV, BNACCLO, BRIGAC to BELOAD1.");
            }
        }

        /// <summary>
        /// In-memory counterpart of the bucket version. It indexes Gelmnt1.Value and Gelref1.Value
        /// with the same position i, so the GELREF1 entry at position i must belong to the GELMNT1
        /// entry at position i. Model presence is judged by whether each lazy collection was
        /// created.
        /// </summary>
        private void CreateTheBeams(IModelDataAdapter modelDataAdapter, bool addAllTheBeams = true)
        {
            bool gelmnt1Found = modelDataAdapter.Gelmnt1.IsValueCreated;
            bool gelref1Found = modelDataAdapter.Gelref1.IsValueCreated;
            bool gbeamgFound = modelDataAdapter.Gbeamg.IsValueCreated;
            bool gunivecFound = modelDataAdapter.Gunivec.IsValueCreated;
            bool misoselFound = modelDataAdapter.Material.IsValueCreated;
            bool gcoordFound = modelDataAdapter.Gcoord.IsValueCreated;

            //Hunting beams
            if (gelmnt1Found & gelref1Found & gbeamgFound & gunivecFound & misoselFound & gcoordFound)
            {
                // Indexes run from 1 through Count inclusive, matching how the adapter's Gelmnt1
                // collection is indexed here.
                for (int i = 1; i <= modelDataAdapter.Gelmnt1.Value.Count; ++i)
                {
                    Gelmnt1 gelmnt1 = modelDataAdapter.Gelmnt1.Value[i];
                    if (gelmnt1.Eltyp == 15)
                    {
                        //found beam
                        ISifCard gelref1Base = modelDataAdapter.Gelref1.Value[i];
                        // The true isSifData argument marks data taken from an in-memory card. The
                        // bucket path passes false for data read from file.
                        Gelref1 gelref1 = new Gelref1(gelmnt1.Eltyp, gelref1Base.Data, isSifData: true);
                        CheckForErrors(modelDataAdapter, gelmnt1, gelref1, out Misosel misosel, out Gbeamg gbeamg, out List<Gcoord> gcoord);

                        ElementBaseBeam beam = new ElementBaseBeam(gelmnt1, misosel, gbeamg, gcoord);

                        // Unlike the bucket path, BNACCLO is always attached here. That overload
                        // returns false without touching the lazy dictionary when no BNACCLO card
                        // was collected.
                        bool beamHasBnacclo = AddBnaccloToBeam(gelmnt1, beam);

                        //add beams according to decision made above
                        if (addAllTheBeams | beamHasBnacclo)
                        {
                            _beams.Add(beam);
                        }
                    }
                }
            }
            else
            {
                // Thrown when any of the six adapter collections was never created.
                throw new InvalidProgramException(
                    @"BeamInertiaLoadConverter.WriteConvertedInertiaLoads -- Incomplete model - cannot convert BGRAV, BNACCLO, BRIGAC to BELOAD1.");
            }
        }

        /// <summary>
        /// Builds a Bnacclo from the card and files it under its node number. A second card for the
        /// same node is appended to that node's existing list, so a node can carry several load
        /// cases.
        /// </summary>
        private void AddBnacclo(ISifCard aSifCard)
        {
            Bnacclo bnacclo = new Bnacclo();
            bnacclo.InitializeSif(aSifCard.Data);
            // For example, cards for nodes 7, 3 and 7 leave the sorted dictionary as {3: [card2],
            // 7: [card1, card3]}.
            if (_bnaccloList.Value.TryGetValue(bnacclo.Nodeno, out List<Bnacclo> bnaccloPerNode))
            {
                bnaccloPerNode.Add(bnacclo);
            }
            else
            {
                _bnaccloList.Value.Add(bnacclo.Nodeno, new List<Bnacclo>
                {
                    bnacclo
                });
            }
        }

        /// <summary>
        /// Reads the BNACCLO cards stored under the beam's first and second node numbers (Nodin[0]
        /// and Nodin[1]) and adds each one to that node's multimap, keyed by its Llc. The matching
        /// NodeXHasBnacclo flag is set only when at least one card was found. The method returns
        /// true if either end node had any card.
        /// </summary>
        private static bool AddBnaccloToBeam(Gelmnt1 gelmnt1, ElementBaseBeam beam, ISifBucketFileAdministrator bnaccloAdmin)
        {
            bool beamHasBnacclo = false;
            // Only the first two entries of Nodin are used as the beam's end nodes.
            int[] nodes = gelmnt1.Nodin;
            //first node
            var beams = bnaccloAdmin.GetDataCard(SifIndexFactory.Create(nodes[0]), "BNACCLO ", false,
                                                 out bool isTargetOk);
            // Only the count of returned cards decides whether the node has loads; the target flag
            // is not consulted.
            if (beams.Count > 0)
            {
                beamHasBnacclo = true;
                foreach (ISifCard bnacclo in beams)
                {
                    Bnacclo currentBnacclo = new Bnacclo();
                    currentBnacclo.Initialize(bnacclo.Data);
                    beam.BnaccloListNode1.Value.Add(currentBnacclo.Llc, currentBnacclo);
                }

                beam.Node1HasBnacclo = true;
            }

            //last node
            var beamsNode2 = bnaccloAdmin.GetDataCard(SifIndexFactory.Create(nodes[1]), "BNACCLO ", false,
                                            out bool isTargetOkNode2);
            // Both end nodes are checked independently, so a beam can carry BNACCLO at one end,
            // the other end, or both.
            if (beamsNode2.Count > 0)
            {
                beamHasBnacclo = true;
                foreach (ISifCard bnacclo in beamsNode2)
                {
                    Bnacclo currentBnacclo = new Bnacclo();
                    currentBnacclo.Initialize(bnacclo.Data);
                    beam.BnaccloListNode2.Value.Add(currentBnacclo.Llc, currentBnacclo);
                }

                beam.Node2HasBnacclo = true;
            }

            return beamHasBnacclo;
        }

        /// <summary>
        /// The beam receives the node's list object itself, so beams sharing a node share the same
        /// List&lt;Bnacclo&gt;. If beams 3 and 4 both end at node 7, each writes node 7's loads
        /// under its own element number.
        /// </summary>
        private bool AddBnaccloToBeam(Gelmnt1 gelmnt1, ElementBaseBeam beam)
        {
            bool beamHasBnacclo = false;
            // Checking IsValueCreated before touching Value keeps this lookup from creating an
            // empty dictionary. An empty dictionary would make WriteConvertedInertiaLoads believe
            // BNACCLO was collected and run ConvertBnacclo.
            if (_bnaccloList.IsValueCreated)
            {
                int[] nodes = gelmnt1.Nodin;
                if (_bnaccloList.Value.TryGetValue(nodes[0], out List<Bnacclo> bnaccloNode1))
                {
                    //first node
                    beam.BnaccloNode1 = bnaccloNode1;
                    beamHasBnacclo = true;
                }

                // The second node is looked up even when the first one matched.
                if (_bnaccloList.Value.TryGetValue(nodes[1], out List<Bnacclo> bnaccloNode2))
                {
                    //second node
                    beam.BnaccloNode2 = bnaccloNode2;
                    beamHasBnacclo = true;
                }
            }
            return beamHasBnacclo;
        }


        /// <summary>
        /// Writes one BELOAD1 for every pair of a collected BGRAV and a beam. For example, two
        /// BGRAV cards and three beams give six cards, grouped by BGRAV.
        /// </summary>
        private void ConvertBgrav(ISifWriter sifWriter)
        {
            foreach (Bgrav bgrav in _bgravList.Value)
            {
                foreach (ElementBaseBeam beam in _beams)
                {
                    // The element number, area and density are all the BGRAV conversion needs;
                    // node positions are not passed.
                    Beload1 beload = bgrav.GetBeamInertiaLoad(beam.ElementNumber, beam.CrossSectionArea, beam.Density);
                    ISifCard tmpCard = SifCardFactory.Create(beload.Name);
                    tmpCard.SetData(beload.GetSifDataArray());
                    sifWriter.WriteCard(tmpCard, false); // false means not to write to Scratch
                }
            }
        }

        /// <summary>
        /// Like ConvertBgrav, but the end nodes go to the conversion as well, since a rigid-body
        /// acceleration can vary along the beam's position.
        /// </summary>
        private void ConvertBrigac(ISifWriter sifWriter)
        {
            foreach (Brigac brigac in _brigacList.Value)
            {
                foreach (ElementBaseBeam beam in _beams)
                {
                    Beload1 beload = brigac.GetBeamInertiaLoad(beam.ElementNumber, beam.CrossSectionArea, beam.Density,
                                                               beam.Node1, beam.Node2);
                    ISifCard tmpCard = SifCardFactory.Create(beload.Name);
                    tmpCard.SetData(beload.GetSifDataArray());
                    sifWriter.WriteCard(tmpCard, false); // false means not to write to Scratch
                }
            }
        }

        /// <summary>
        /// When no BGRAV or BRIGAC was collected, _beams already holds only beams with BNACCLO, so
        /// every beam is passed on. Otherwise _beams holds all beams and they are filtered by
        /// BeamHasBnacclo.
        /// </summary>
        private void ConvertBnacclo(SifWriter sifWriter)
        {
            // Both flags are read without accessing Value, so checking them does not create either
            // list.
            if (!_bgravList.IsValueCreated & !_brigacList.IsValueCreated)
            {
                //only bnacclo - convert bnacclo for  all beams
                foreach (ElementBaseBeam beam in _beams)
                {
                    //I decided to give up on checking if we have a match for the Llc bnacclo numbers 
                    AdministrateConvertAndWriteBnacclo(beam, sifWriter);
                }
            }
            else
            {
                foreach (ElementBaseBeam beam in _beams)
                {
                    if (beam.BeamHasBnacclo)
                    {
                        //I decided to give up on checking if we have a match for the Llc bnacclo numbers 
                        AdministrateConvertAndWriteBnacclo(beam, sifWriter);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the BGRAV bucket sequentially with GetNextDataCard once per entry, so the loop
        /// counter only bounds the number of reads. All cards returned by one read are accumulated
        /// into a single Bgrav, which is then converted for every beam.
        /// </summary>
        private void ConvertBgrav(ISifResultWriter sifResultWriter, ISifBucketFileAdministrator bgravAdmin)
        {
            for (int i = 0; i < bgravAdmin.TotalNumberOfEntriesInBucketStructure; ++i)
            {
                // Each call advances the administrator's position, so this loop must be the only
                // reader of that bucket while it runs.
                List<ISifCard> bgravCards = bgravAdmin.GetNextDataCard("BGRAV   ", SifIndexType.OneIndex);
                // A fresh Bgrav per entry keeps data from one entry from being accumulated into
                // the next.
                Bgrav bgrav = new Bgrav();
                foreach (ISifCard bgravCard in bgravCards)
                {
                    bgrav.Accumulate(bgravCard.Data);
                }

                foreach (ElementBaseBeam beam in _beams)
                {
                    Beload1 beload = bgrav.GetBeamInertiaLoad(beam.ElementNumber, beam.CrossSectionArea, beam.Density);
                    ISifCard tmpCard = SifCardFactory.Create(beload.Name);
                    tmpCard.SetData(beload.GetSifDataArray());
                    sifResultWriter.WriteCard(tmpCard);
                }
            }
        }

        /// <summary>
        /// Unlike ConvertBgrav, every BRIGAC card returned by a read becomes its own Brigac and is
        /// written for every beam. Two cards in one entry and three beams therefore give six
        /// BELOAD1 cards.
        /// </summary>
        private void ConvertBrigac(ISifResultWriter sifResultWriter, ISifBucketFileAdministrator brigacAdmin)
        {
            for (int i = 0; i < brigacAdmin.TotalNumberOfEntriesInBucketStructure; ++i)
            {
                var brigacCards = brigacAdmin.GetNextDataCard("BRIGAC  ", SifIndexType.OneIndex);
                foreach (ISifCard item in brigacCards)
                {
                    // The Initialize call parses a single card; nothing is accumulated across
                    // cards.
                    Brigac brigac = new Brigac();
                    brigac.Initialize(item.Data);
                    foreach (ElementBaseBeam beam in _beams)
                    {
                        Beload1 beload = brigac.GetBeamInertiaLoad(beam.ElementNumber, beam.CrossSectionArea,
                                                                   beam.Density, beam.Node1, beam.Node2);
                        ISifCard tmpCard = SifCardFactory.Create(beload.Name);
                        tmpCard.SetData(beload.GetSifDataArray());
                        sifResultWriter.WriteCard(tmpCard);
                    }
                }
            }
        }

        /// <summary>
        /// The flag is true only when neither a BGRAV nor a BRIGAC bucket exists. In that case
        /// _beams was built with only the beams that have BNACCLO, so no further filter is applied.
        /// </summary>
        private void ConvertBnacclo(ISifResultWriter sifResultWriter, bool isBgravAndBrigacCreated)
        {
            // Even in this branch, AdministrateConvertAndWriteBnacclo writes only the nodes whose
            // NodeXHasBnacclo flag is set.
            if (isBgravAndBrigacCreated)
            {
                //only bnacclo - convert bnacclo for  all beams
                foreach (ElementBaseBeam beam in _beams)
                {
                    //I decided to give up on checking if we have a match for the Llc bnacclo numbers 
                    AdministrateConvertAndWriteBnacclo(beam, sifResultWriter);
                }
            }
            else
            {
                // Here _beams holds every beam because BGRAV or BRIGAC was present, so beams
                // without BNACCLO are skipped.
                foreach (ElementBaseBeam beam in _beams)
                {
                    if (beam.BeamHasBnacclo)
                    {
                        //I decided to give up on checking if we have a match for the Llc bnacclo numbers 
                        AdministrateConvertAndWriteBnacclo(beam, sifResultWriter);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the first node's loads with atNode1 true, then the second node's with false. A
        /// beam loaded at both ends produces the node-1 cards before the node-2 cards.
        /// </summary>
        private static void AdministrateConvertAndWriteBnacclo(ElementBaseBeam beam,
                                                               ISifResultWriter sifResultWriter)
        {
            if (beam.Node1HasBnacclo)
            {
                ConvertAndWriteBnacclo(beam.BnaccloListNode1.Value, beam.ElementNumber,
                                       beam.CrossSectionArea, beam.Density, sifResultWriter, true);
            }

            if (beam.Node2HasBnacclo)
            {
                ConvertAndWriteBnacclo(beam.BnaccloListNode2.Value, beam.ElementNumber,
                                       beam.CrossSectionArea, beam.Density, sifResultWriter, false);
            }
        }

        /// <summary>
        /// Same as the bucket version, but it reads the shared per-node lists set by the in-memory
        /// AddBnaccloToBeam instead of the Llc multimaps.
        /// </summary>
        private static void AdministrateConvertAndWriteBnacclo(ElementBaseBeam beam, SifWriter sifWriter)
        {
            if (beam.Node1HasBnacclo)
            {
                ConvertAndWriteBnacclo(beam.BnaccloNode1, beam.ElementNumber,
                                       beam.CrossSectionArea, beam.Density, sifWriter, true);
            }

            if (beam.Node2HasBnacclo)
            {
                ConvertAndWriteBnacclo(beam.BnaccloNode2, beam.ElementNumber,
                                       beam.CrossSectionArea, beam.Density, sifWriter, false);
            }
        }

        /// <summary>
        /// Iterating the multimap yields one list of Bnacclo per Llc key, and each Bnacclo becomes
        /// its own BELOAD1. Two Llc keys with one card each give two cards.
        /// </summary>
        private static void ConvertAndWriteBnacclo(MultiMapInt<Bnacclo> bnaccloList, int elementNumber,
                                                   double crossSectionArea, double density,
                                                   ISifResultWriter sifResultWriter, bool atNode1)
        {
            // Lists come out in the multimap's own enumeration order, which sets the output order.
            foreach (List<Bnacclo> item in bnaccloList)
            {
                foreach (Bnacclo bnacclo in item)
                {
                    Beload1 convertedBnacclo = bnacclo.GetBeamInertiaLoad(elementNumber, crossSectionArea,
                                                                          density, atNode1);
                    WriteBnacclo(convertedBnacclo, sifResultWriter);
                }
            }
        }

        /// <summary>
        /// The list may be shared with other beams. It is only read here, so each beam writes its
        /// own copy of the node's loads.
        /// </summary>
        private static void ConvertAndWriteBnacclo(List<Bnacclo> bnaccloList, int elementNumber,
                                                   double crossSectionArea, double density, SifWriter sifWriter,
                                                   bool atNode1)
        {
            foreach (Bnacclo bnacclo in bnaccloList)
            {
                Beload1 convertedBnacclo = bnacclo.GetBeamInertiaLoad(elementNumber, crossSectionArea,
                                                                      density, atNode1);
                WriteBnacclo(convertedBnacclo, sifWriter);
            }
        }


        /// <summary>
        /// The card takes its ident from the BELOAD1 object's Name and its data from
        /// GetSifDataArray.
        /// </summary>
        private static void WriteBnacclo(Beload1 convertedBnacclo, ISifResultWriter sifResultWriter)
        {
            ISifCard tmpCard = SifCardFactory.Create(convertedBnacclo.Name);
            tmpCard.SetData(convertedBnacclo.GetSifDataArray());
            sifResultWriter.WriteCard(tmpCard);
        }


        /// <summary>
        /// Same card building for the in-memory SifWriter. Here WriteCard is called with no second
        /// argument, unlike the ConvertBgrav and ConvertBrigac writes.
        /// </summary>
        private static void WriteBnacclo(Beload1 convertedBnacclo, SifWriter sifWriter)
        {
            ISifCard tmpCard = SifCardFactory.Create(convertedBnacclo.Name);
            tmpCard.SetData(convertedBnacclo.GetSifDataArray());
            sifWriter.WriteCard(tmpCard);
        }

        /// <summary>
        /// Collects the data a beam needs from the buckets and throws InvalidProgramException at
        /// the first item that is missing. It looks up the material by GELREF1 Matno, the
        /// cross-section by GeonoOpt, and the coordinates of both end nodes. Each lookup must
        /// return exactly one card; zero or several both count as errors.
        /// </summary>
        private static void CheckForErrors(Gelmnt1 gelmnt1, Gelref1 gelref1, ISifBucketFileAdministrator gbeamgAdmin,
                                    ISifBucketFileAdministrator gcoordAdmin, ISifBucketFileAdministrator misoselAdmin,
                                    out Misosel misosel,
                                    out Gbeamg gbeamg, out List<Gcoord> gcoord)
        {
            //Material
            int materialNumber = gelref1.Matno;

            // The target flag returned here is not checked; only the card count decides.
            List<ISifCard> misoselCards = misoselAdmin.GetDataCard(SifIndexFactory.Create(materialNumber), "MISOSEL ", true, out bool isTargetOk01);
            if (misoselCards.Count != 1)
            {
                throw new InvalidProgramException(
                    "BeamInertiaLoadConverter.WriteConvertedInertiaLoads -- Incomplete model -- No legal material found - cannot convert BGRAV, BNACCLO, BRIGAC to BELOAD1.");
            }

            misosel = new Misosel(misoselCards.First().Data, isSifData: false);

            //Gbeamg
            int geometryNumber = gelref1.GeonoOpt;
            // A non-positive geometry number means the element references no cross-section, so the
            // lookup is skipped and the run stops.
            if (geometryNumber <= 0)
            {
                throw new InvalidProgramException(
                    @"BeamInertiaLoadConverter.WriteConvertedInertiaLoads -- Incomplete model -- No legal cross-section - cannot convert BGRAV, BNACCLO, BRIGAC to BELOAD1.");
            }

            List<ISifCard> gbeamgCards = gbeamgAdmin.GetDataCard(SifIndexFactory.Create(geometryNumber), "GBEAMG  ", true,
                                                                out bool isTargetOk02);
            if (gbeamgCards.Count != 1)
            {
                throw new InvalidProgramException(
                        "BeamInertiaLoadConverter.WriteConvertedInertiaLoads -- Incomplete model -- No legal cross-section found - cannot convert BGRAV, BNACCLO, BRIGAC to BELOAD1.");
            }

            gbeamg = new Gbeamg();
            gbeamg.Initialize(gbeamgCards.First().Data);

            //Gcoord
            int[] nodes = gelmnt1.Nodin;
            // Node coordinates are looked up by the node numbers in Nodin, not by element number.
            List<ISifCard> gcoordNode1 = gcoordAdmin.GetDataCard(SifIndexFactory.Create(nodes[0]), "GCOORD  ", true, out bool isTargetOk03);
            if (gcoordNode1.Count != 1)
            {
                throw new InvalidProgramException(
                       "BeamInertiaLoadConverter.WriteConvertedInertiaLoads -- Incomplete model -- No legal" +
                       " beam first node coordinates found - cannot convert BGRAV, BNACCLO, BRIGAC to BELOAD1.");
            }

            Gcoord gcoordBeam1 = new Gcoord(gcoordNode1.First().Data, isSifData: false);

            List<ISifCard> gcoordNode2 = gcoordAdmin.GetDataCard(SifIndexFactory.Create(nodes[1]), "GCOORD  ", true, out bool isTargetOk04);
            if (gcoordNode2.Count != 1)
            {
                throw new InvalidProgramException(
                    "BeamInertiaLoadConverter.WriteConvertedInertiaLoads -- Incomplete model -- No legal" +
                    " beam second node coordinates found - cannot convert BGRAV, BNACCLO, BRIGAC to BELOAD1.");
            }

            Gcoord gcoordBeam2 = new Gcoord(gcoordNode2.First().Data, isSifData: false);

            // The list order is fixed: first-node coordinates at index 0, second-node coordinates
            // at index 1.
            gcoord = new List<Gcoord>
                     {
                         gcoordBeam1,
                         gcoordBeam2
                     };
        }

        /// <summary>
        /// In-memory counterpart of the bucket CheckForErrors. Dictionary lookups replace card
        /// counts, so a key can map to only one entry and there is no multiple-match case.
        /// </summary>
        private static void CheckForErrors(IModelDataAdapter modelDataAdapter, Gelmnt1 gelmnt1,
                                    Gelref1 gelref1,
                                    out Misosel misosel,
                                    out Gbeamg gbeamg,
                                    out List<Gcoord> gcoord)
        {
            //Material
            int materialNumber = gelref1.Matno;
            // TryGetValue assigns the out parameter directly, so misosel is set when the material
            // number is found.
            if (!modelDataAdapter.Material.Value.TryGetValue(materialNumber, out misosel))
            {
                throw new InvalidProgramException(
                    "BeamInertiaLoadConverter.WriteConvertedInertiaLoads -- Incomplete model -- No legal material found - cannot convert BGRAV, BNACCLO, BRIGAC to BELOAD1.");
            }

            //Gbeamg
            int geometryNumber = gelref1.GeonoOpt;
            // Checked before the dictionary lookup, so a zero or negative number reports a missing
            // cross-section rather than one that was not found.
            if (geometryNumber <= 0)
            {
                throw new InvalidProgramException(
                    @"BeamInertiaLoadConverter.WriteConvertedInertiaLoads -- Incomplete model -- No legal cross-section - cannot convert BGRAV, BNACCLO, BRIGAC to BELOAD1.");
            }

            if (!modelDataAdapter.Gbeamg.Value.TryGetValue(geometryNumber, out gbeamg))
            {
                throw new InvalidProgramException(
                        "BeamInertiaLoadConverter.WriteConvertedInertiaLoads -- Incomplete model -- No legal cross-section found - cannot convert BGRAV, BNACCLO, BRIGAC to BELOAD1.");
            }

            //Gcoord
            int[] nodes = gelmnt1.Nodin;
            int gcoord1Num = nodes[0];
            int gcoord2Num = nodes[1];

            // Node numbers that cannot be found throw before the coordinate list is built, so
            // gcoord always holds two entries when the method returns.
            if (!modelDataAdapter.Gcoord.Value.TryGetValue(gcoord1Num, out Gcoord gcoordBeam1))
            {
                throw new InvalidProgramException(
                       "BeamInertiaLoadConverter.WriteConvertedInertiaLoads -- Incomplete model -- No legal" +
                       " beam first node coordinates found - cannot convert BGRAV, BNACCLO, BRIGAC to BELOAD1.");
            }

            if (!modelDataAdapter.Gcoord.Value.TryGetValue(gcoord2Num, out Gcoord gcoordBeam2))
            {
                throw new InvalidProgramException(
                    "BeamInertiaLoadConverter.WriteConvertedInertiaLoads -- Incomplete model -- No legal" +
                    " beam second node coordinates found - cannot convert BGRAV, BNACCLO, BRIGAC to BELOAD1.");
            }

            // Same order as the bucket version: first node, then second node.
            gcoord = new List<Gcoord>
                     {
                         gcoordBeam1,
                         gcoordBeam2
                     };
        }

        /// <summary>
        /// Filled by CreateTheBeams and read by every Convert method. Nothing in this class removes
        /// entries from it.
        /// </summary>
        private readonly List<ElementBaseBeam> _beams = new List<ElementBaseBeam>();
        /// <summary>
        /// Lazy, so IsValueCreated tells whether any BGRAV card arrived through
        /// BuildLoadContainerToConvert.
        /// </summary>
        private readonly Lazy<List<Bgrav>> _bgravList = new Lazy<List<Bgrav>>();
        /// <summary>
        /// Keyed by node number. The sorted keys are not iterated here; lookups go straight to a
        /// beam's end nodes.
        /// </summary>
        private readonly Lazy<SortedDictionary<int, List<Bnacclo>>> _bnaccloList = new Lazy<SortedDictionary<int, List<Bnacclo>>>();
        /// <summary>
        /// Lazy like _bgravList. Its IsValueCreated flag, together with _bgravList's, decides
        /// whether every beam is kept.
        /// </summary>
        private readonly Lazy<List<Brigac>> _brigacList = new Lazy<List<Brigac>>();
    }
}
