/*
 * Merges several files of SifCard records into one output file. The cards of the first input
 * become the base list. From each later input, only property-put cards are kept; their ids and
 * references are remapped through IdUpdateRecord lists, and each card is then either checked
 * against an equal existing card or appended with a new id. After all inputs are merged, redundant
 * hydrostatics loading cards are removed. Only then are the info cards and an end card inserted at
 * the front and the list written. The base list is the shared state that every step changes in
 * place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.HydroD.Analysis.Core.CommandLine;
using GALDALOR.Sesam.Commons.IO;
using MELVENIX.Sesam.Telemetry.Logger;

namespace GALDALOR.HydroD.Analysis
{
    public class HydroResponseMerger
    {
        /// <summary>
        /// Absolute tolerance used by AreValuesEqual: 2.000001 and 2.000009 differ by 8e-6 and
        /// pass, while a difference of 2e-5 raises an exception.
        /// </summary>
        private const double Tolerance = 1e-5;

        #region Internal Types

        /// <summary>
        /// Immutable rule that renumbers a card, keyed by ident plus original id, to a new id.
        /// Lists of these are built by GetIncrementalRecords and GetRedundantCardRecords and used
        /// to renumber, re-reference or remove cards.
        /// </summary>
        private class IdUpdateRecord
        {
            private readonly string ident;
            private readonly int originalId;
            private readonly int newId;

            public IdUpdateRecord(string ident, int originalId, int newId)
            {
                this.ident = ident;
                this.originalId = originalId;
                this.newId = newId;
            }

            public string Ident
            {
                get { return this.ident; }
            }

            public int OriginalId
            {
                get { return this.originalId; }
            }

            public int NewId
            {
                get { return this.newId; }
            }

            public bool MatchCard(string ident, int id)
            {
                return this.Ident == ident && this.OriginalId == id;
            }

            /// <summary>
            /// Returns the given id unchanged when the key does not match, so a record can be
            /// applied without testing it first.
            /// </summary>
            public int GetNewId(string ident, int id)
            {
                if (this.Ident == ident && this.OriginalId == id)
                {
                    return this.NewId;
                }
                return id;
            }
        }

        #endregion

        #region Public Interface

        /// <summary>
        /// The first file's cards are taken as read, with no filtering. A later file with no
        /// incremental cards is skipped. If the first file is missing or empty, the base stays
        /// empty, and the Max call inside GetIncrementalRecords throws as soon as a later file
        /// supplies cards.
        /// </summary>
        public void MergeResponseFiles(List<string> inputFiles, string outputFile)
        {
            List<SifCard> allCards = new List<SifCard>();
            List<SifCard> incrementalCards = new List<SifCard>();

            Logger.WriteInformation("Merging response files\n");
            int nFileCounter = 0;
            foreach (var file in inputFiles)
            {
                nFileCounter++;
                Logger.WriteInformation($"Response file {nFileCounter}: {file}\n");

                var newCards = this.ReadDataCards(file);
                if (nFileCounter == 1)
                {
                    allCards = newCards;
                    continue;
                }

                incrementalCards = this.PickIncrementalCards(newCards);
                if (incrementalCards.Count == 0)
                    continue;

                this.MergeCards(allCards, incrementalCards);
            }

            // Purging runs once, after every input is merged, so redundant hydrostatics cards that
            // came from different files are grouped together.
            this.PurgeCards(allCards);

            this.WriteMergedFile(allCards, outputFile);
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Changes the passed list by prepending the header cards, then writes every card in list
        /// order; the using block disposes the writer even if a write throws.
        /// </summary>
        private void WriteMergedFile(List<SifCard> outputCards, string fileName)
        {
            this.AttachInfoCards(outputCards);
            using (var writer = new SifWriter())
            {
                writer.Open(fileName);
                foreach (var card in outputCards)
                    writer.WriteCard(card);
            }
        }
		
		/// <summary>
		/// Inserts at positions 0 to 3, so the written file starts with Info card 101, then 131,
		/// then 121, then the End card with id 0, followed by the merged data. The date text is
		/// generated separately for each field that uses it.
		/// </summary>
		private void AttachInfoCards(List<SifCard> outputCards)
        {
            const int SoftVersion = 2023;
            const int CompVersion = -1;
            const int MajorVersion = 0;
            const int MinorVersion = 2;
            SifCard sifInfoCard = new SifCardBuilder().CreateNewCard((int)SifCardDescription.Info, 101)
                .WithRecordData(0, "int", SoftVersion)
                .WithRecordData(1, "int", CompVersion)
                .WithRecordData(2, "int", MajorVersion)
                .WithRecordData(3, "int", MinorVersion)
                .WithRecordData(4, "string", "DATE")
                .WithRecordData(5, "string", this.CreateDateCardText())
                .WithRecordData(6, "int", 0x20)
                .WithRecordData(7, "int", 8)
                .Build();
            // Fields alternate between a four-letter key string and its value: creation date,
            // current user name, machine name, modification date and a fixed text.
            SifCard sifCreationInfo = new SifCardBuilder().CreateNewCard((int)SifCardDescription.Info, 121)
                .WithRecordData(0, "string", "DATE")
                .WithRecordData(1, "string", this.CreateDateCardText())
                .WithRecordData(2, "string", "OWNER")
                .WithRecordData(3, "string", Environment.UserName)
                .WithRecordData(4, "string", "WORK")
                .WithRecordData(5, "string", Environment.MachineName)
                .WithRecordData(6, "string", "MODI")
                .WithRecordData(7, "string", this.CreateDateCardText())
                .WithRecordData(8, "string", "VERS")
                .WithRecordData(9, "string", "00")
                .Build();

            string assemblyVersion = this.GetType().Assembly.GetName().Version?.ToString();
            var assemblyVersionInfoCard = new SifCardBuilder().CreateNewCard((int)SifCardDescription.Info, 131)
                .WithRecordData(0, "string", assemblyVersion).Build();
            outputCards.Insert(0, sifInfoCard);
            outputCards.Insert(1, assemblyVersionInfoCard);
            outputCards.Insert(2, sifCreationInfo);
            outputCards.Insert(3, new SifCard((int) SifCardDescription.End, 0));
        }
        /// <summary>
        /// Local date as year, month and day joined by dashes, with month and day zero-padded, so
        /// month 3 and day 5 become "03" and "05".
        /// </summary>
        private string CreateDateCardText()
        {
            DateTime dt = DateTime.Now;
            return $"{dt.Year}-{dt.Month:D2}-{dt.Day:D2}";
        }
        
        
        /// <summary>
        /// Records are computed once, against the target as it was before this file, so cards
        /// merged earlier in the loop do not change the mapping. Cards without the Element property
        /// are skipped. Ids and references are rewritten before ContainsCard, so a remapped id can
        /// find its existing card. For a match, AreValuesEqual throws on any numeric difference
        /// beyond Tolerance, which aborts the whole merge.
        /// </summary>
        private void MergeCards(List<SifCard> target, List<SifCard> cards)
        {
            var sifCardDescription = (SifCardDescription)SifCardDescription.Element;
            var records = this.GetIncrementalRecords(target, cards);
            foreach (var card in cards)
            {
                Console.Write($"Merging card {card}...");
                if (!card.HasProperty(sifCardDescription))
                {
                    Console.WriteLine("SKIPPED.");
                    continue;
                }
                this.UpdateCardReference(card, records);
                this.UpdateCardId(card, records);
                if (this.ContainsCard(target, card, out SifCard existingCard))
                {
                    this.AreValuesEqual(card, existingCard);
                    Console.WriteLine($"FOUND AS existing card {existingCard}");
                    continue;
                }
                this.MergeCard(target, card);
                Console.WriteLine("MERGED.");
            }
        }

        /// <summary>
        /// A missing file gives an empty list after a debug log. The first card, from ReadCard,
        /// bypasses the optional filters; later cards from ReadNextCard are subject to them. With
        /// both flags false, as in every call here, all cards are returned.
        /// </summary>
        private List<SifCard> ReadDataCards(string fileName,
                                            bool onlyCardsWithProperty = false, bool onlyCardsNotIgnored = false)
        {
            List<SifCard> cards = new List<SifCard>();
            if (!File.Exists(fileName))
            {
                Logger.WriteDebug($"Sif File Doesn't Exist! fileName={fileName}");
                return cards;
            }
            using (var reader = new SifReader())
            {
                reader.Open(fileName);
                var card = reader.ReadCard();
                if (card != null)
                {
                    cards.Add(card);
                }
                while ((card = reader.ReadNextCard()) != null)
                {
                    if (onlyCardsWithProperty && !card.HasElement(SifCardDescription.ElementProperty))
                        continue;
                    if (onlyCardsNotIgnored && card.HasElement(SifCardDescription.ElementIgnoreProperty))
                        continue;

                    cards.Add(card);
                }
            }

            return cards;
        }

        private List<SifCard> PickIncrementalCards(List<SifCard> cards)
        {
            var propertyCards = this.PickCardsToBeProcessed(cards);
            var propertyCardsWithProperty = this.PickCardsWithProperty(propertyCards).ToList();
            return propertyCardsWithProperty;
        }

        private List<SifCard> PickCardsToBeProcessed(List<SifCard> cards)
        {
            return cards.Where(x => x.HasElement(SifCardDescription.ElementProperty)).ToList();
        }

        /// <summary>
        /// The Count check short-circuits first, so only nine-field cards are indexed. Fields 3 to
        /// 5 must hold strings or null, since the casts throw otherwise.
        /// </summary>
        private IEnumerable<SifCard> PickCardsWithProperty(IEnumerable<SifCard> cards)
        {
            return cards.Where(x =>
                x.Data.Count == 9 && (string)x.Data[3] == SifCardDescription.ElementProperty &&
                (string)x.Data[4] == SifCardDescription.ElementAction &&
                (string)x.Data[5] == SifCardDescription.ElementActionPutPropertiesValue);
        }

        /// <summary>
        /// Each record's card is found by exact ident and original id, and the first such card is
        /// removed. The records come from this same list, so each lookup finds a card.
        /// </summary>
        private void PurgeCards(List<SifCard> cards)
        {
            var redundantCardRecords = this.GetRedundantCardRecords(cards);
            if (redundantCardRecords.Count > 0)
            {
                Logger.WriteInformation($"Redundant cards will be removed: {redundantCardRecords.Count} out of {cards.Count}");
            }
            else
            {
                Logger.WriteInformation("No redundant cards found");
            }

            foreach (var removeCard in redundantCardRecords)
            {
                // Don't use match rule, as not found IDs may lead to removal of
                // multiple cards unintentionally
                var cardIndex =
                    cards.FindIndex(x => x.Ident == removeCard.Ident && x.ID == removeCard.OriginalId);
                cards.RemoveAt(cardIndex);
            }
        }

        /// <summary>
        /// Among hydrostatics loading cards whose field 5 or field 3 holds one of two fixed
        /// strings, groups the cards by the string in field 1 and keeps the lowest-id card of each
        /// group. Each card with a strictly higher id maps to the kept id: ids 4, 7 and 9 give the
        /// records 7→4 and 9→4. An empty list is returned when there are no hydrostatics cards.
        /// </summary>
        private List<IdUpdateRecord> GetRedundantCardRecords(List<SifCard> sifCards)
        {
            var floatCards = sifCards.Where(x => x.Ident == SifCardType.LoadingHydrostaticsEahc.Ident).ToList();
            if (floatCards.Count == 0)
            {
                return new List<IdUpdateRecord>();
            }

            var currentDateFloatCards = floatCards.Where(x => (string) x.Data[5] == "CURRENT-DATE-24HRS-100/0%" ||
                                                              (string) x.Data[3] == "DEQ9701A" ).ToList();

            var response = currentDateFloatCards.GroupBy(x => (string) x.Data[1]).ToList().Select(x => new
                                                                  {
                                                                      Target = x.MinBy(y => y.ID),
                                                                      Removes =
                                                                          x.Where(y => y.ID >
                                                                                       x.MinBy(z => z.ID).ID).ToList()
                                                                  })
                                                                 .SelectMany(x => x.Removes.Select(
                                                                                 y => new IdUpdateRecord(
                                                                                     SifCardType.LoadingHydrostaticsEahc.Ident,
                                                                                     y.ID,
                                                                                     x.Target.ID))).ToList();
            return response;
        }

        private bool ContainsCard(IList<SifCard> cards, SifCard card, out SifCard existingCard)
        {
            // A match needs the same runtime type, the same ident and the same id.
            existingCard = cards.FirstOrDefault(x => x.GetType().Equals(card.GetType()) && x.Ident == card.Ident && x.ID == card.ID);
            return !(existingCard == null);
        }

        /// <summary>
        /// Checks each field from DataStartIndex up to the shorter data list that is a double in
        /// card1 and non-null in both cards. It throws on the first difference above tolerance, so
        /// it returns only true: 10.0 against 10.00002 throws.
        /// </summary>
        private bool AreValuesEqual(SifCard card1, SifCard card2, double tolerance = Tolerance)
        {
            for (int refLocation = (int)SifCardDescription.DataStartIndex;
                 refLocation < card1.Data.Count && refLocation < card2.Data.Count;
                 refLocation++)
            {
                if (card1.Data[refLocation] == null || card2.Data[refLocation] == null)
                    continue;
                if (card1.Data[refLocation].GetType() != typeof(double))
                    continue;

                List<double> card2Values = card2.Data.Select(x => x is double y ? y : double.NaN).ToList();
                if (Math.Abs(card2Values[refLocation] - (double) card1.Data[refLocation]) > tolerance)
                {
                    throw new Exception($"Matching cards have different values at data field {refLocation}");
                }
            }
            return true;
        }

        /// <summary>
        /// The new id is one past the highest id, unless that id equals the End value, which is
        /// then reused: ids 1, 2 and 5 give 6. The card goes just before the last list element, not
        /// after it. An empty target throws from Last.
        /// </summary>
        private void MergeCard(IList<SifCard> targetCards, SifCard card)
        {
            SifCard lastCard = targetCards.OrderBy(x => x.ID).Last();
            var lastCardId = lastCard.ID == (int) SifCardDescription.End ? lastCard.ID : lastCard.ID + 1;
            card.SetId(lastCardId);

            targetCards.Insert(targetCards.Count -1, card);
        }

        /// <summary>
        /// Pairs each incoming card whose id is not above the target's highest id with the target
        /// card that has the same ident and id. First throws if no such target card exists, and Max
        /// throws on an empty target.
        /// </summary>
        private List<IdUpdateRecord> GetIncrementalRecords(IReadOnlyCollection<SifCard> target,
                                                           List<SifCard> cards)
        {
            int maxId = target.Max(x => x.ID);

            var response = cards.Where(x => x.ID <= maxId).Select(x => new
                                                                           {
                                                                               Amended = x, Original = target
                                                                                                      .First(y => y.Ident ==
                                                                                                        x.Ident && y.ID == x.ID)
                                                                           })
                                .Select(x => new IdUpdateRecord(x.Amended.Ident, x.Amended.ID,
                                                                x.Original.ID))
                                .ToList();

            return response;
        }

        /// <summary>
        /// Acts only when the property-name field at DataStartIndex plus the reference offset names
        /// the sling identification property. The referenced id, stored one field after the
        /// object-type field, is then remapped through a record keyed by the hydrostatics loading
        /// ident; without a matching record the field stays unchanged.
        /// </summary>
        private void UpdateCardReference(SifCard card,
                                         IReadOnlyCollection<IdUpdateRecord> records)
        {
            const int index = (int) SifCardDescription.DataStartIndex;
            const int propertyNameReferenceIndex =
                (int) SifCardDescription.RecordPropertiesPutValueReference;
            const int operationIdentIndex =
                (int) SifCardDescription.RecordPropertiesPutValueObjType;
            
            if ((string) card.Data[index + propertyNameReferenceIndex] !=
                VariantPropertyName.PropertyNameHyBeamSlingIdentification)
            {
                return;
            }

            var refCardIdent = HydroResponseMergerIo.CreateFieldValue(SifCardType.LoadingHydrostaticsEahc);
            int originalRefCardId = (int) card.Data[index + operationIdentIndex + 1];

            var record = records.FirstOrDefault(x => x.MatchCard(refCardIdent, originalRefCardId));
            if (record == null)
            {
                return;
            }

            int newId = record.GetNewId(refCardIdent, originalRefCardId);
            card.Data[index + operationIdentIndex + 1] = newId;
        }

        /// <summary>
        /// Renumbers only cards whose record-type field is a string equal to the element-name type.
        /// The pattern match lets non-string values fall through without a cast failure.
        /// </summary>
        private void UpdateCardId(SifCard card,
                                  IReadOnlyCollection<IdUpdateRecord> incrementalRecords)
        {
            if (!(card.Data[(int) SifCardDescription.DataRecordTypeIndex] is string str) ||
                str != SifCardDescription.ElementRecordTypeEleName)
            {
                return;
            }

            var record = incrementalRecords.FirstOrDefault(x => x.MatchCard(card.Ident, card.ID));
            if (record != null)
            {
                card.SetId(record.GetNewId(card.Ident, card.ID));
            }
        }

        /// <summary>
        /// Gives the mapped id when a record matches the card's ident and id, and the card's own id
        /// otherwise.
        /// </summary>
        private int GenerateNewId(IReadOnlyCollection<SifCard> target, IReadOnlyCollection<IdUpdateRecord> records, SifCard card)
        {
            int newId = card.ID;

            var toBeRemovedCard = records.FirstOrDefault(x => x.MatchCard(card.Ident, newId));

            if (toBeRemovedCard != null)
            {
                newId = toBeRemovedCard.GetNewId(card.Ident, newId);
                return newId;
            }
            
            return newId;
        }

        #endregion
    }
}
