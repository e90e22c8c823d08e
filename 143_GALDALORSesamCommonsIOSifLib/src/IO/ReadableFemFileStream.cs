/*
 * Reads the cards of a SifFile through SIFTool calls, behind the read-permission check of
 * SifStreamFactory. Typed access goes through ReadAll, which pulls every card of type T via
 * TypedCardReader. The counting and ReadSelected overloads all build on that full read and filter
 * in memory. Name-based access goes through ReadRecords, which loops GREC73 over a reused buffer;
 * GetLoadCardsIds turns those raw records into load cards. Every public read calls CheckPermission
 * first, directly or through ReadAll or ReadRecords.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Loads;
using GALDALOR.Sesam.Commons.SifTool;

namespace GALDALOR.Sesam.Commons.IO.SifLib.IO
{
    /// <summary>
    /// Reads cards of the owning SifFile through the native toolkit: typed cards through
    /// TypedCardReader, other records by card name.
    /// </summary>
    internal class ReadableFemFileStream : SifFileStream, IReadStream
    {
        public ReadableFemFileStream(SifFile file)
            : base(file)
        {
        }

        public override bool IsGranted
        {
            // Asked of the factory singleton on each access; the answer is not cached.
            get { return SifStreamFactory.GetInstance().CheckReadPermission(this); }
        }

        /// <summary>
        /// Copies every record of the file into the file of the given write stream.
        /// </summary>
        public void CopyTo(IWriteStream writeStreamToCopyTo)
        {
            // Both streams are checked before SIFTool.Copy runs, so a refused target leaves both
            // files untouched.
            CheckPermission();
            if (!writeStreamToCopyTo.IsGranted)
            {
                throw new PermissionNotGrantedException("Stream of " + writeStreamToCopyTo.File.Path + " has no permission.");
            }
            SIFTool.Copy(File.Id, writeStreamToCopyTo.File.Id);
            // Tells the target stream its file has changed, after the native copy has returned.
            writeStreamToCopyTo.NotifyChanged();
        }

        public int CountAll<T>() where T : Card, new()
        {
            // Counting reads and builds every card, so the cost equals that of ReadAll.
            return ReadAll<T>().Length;
        }

        public int CountAll(string cardName)
        {
            // Counts raw records of the name without building typed cards.
            return ReadRecords(cardName).Count();
        }

        /// <summary>
        /// The dimensions are the highest value of each reference of the cards.
        /// </summary>
        public int CountAll<T>(out int[] dimensions) where T : Card, new()
        {
            var cards = ReadAll<T>();
            // new T() is built only to learn how many identificators a card has. Entry i is the
            // highest identificator at position i over all cards: cards (3, 1) and (5, 2) give [5,
            // 2]. An empty file gives all zeros through DefaultIfEmpty.
            dimensions = Enumerable.Range(0, new T().Identificators.Length)
                .Select(i => cards.Select(c => c.Identificators[i]).DefaultIfEmpty(0).Max()).ToArray();
            return cards.Length;
        }

        public T[] ReadAll<T>() where T : Card, new()
        {
            CheckPermission();
            var reader = new TypedCardReader<T>(this);
            var cards = new List<T>();
            for (T card = reader.Read(); card != null; card = reader.Read())
            {
                cards.Add(card);
            }
            return cards.ToArray();
        }

        /// <summary>
        /// Distinct load case numbers found in the records of the given card names.
        /// </summary>
        public int[] GetLoadCardsIds<T>(string[] cardNames) where T : LoadCard, new()
        {
            CheckPermission();
            // Records of all given names are merged, then each Llc is taken once and sorted: load
            // case numbers 2, 1, 2 give [1, 2]. A new card is built for every record.
            return cardNames.SelectMany(ReadRecords).Select(record =>
            {
                var card = new T();
                card.Initialize(record);
                return card.Llc;
            }).Distinct().OrderBy(id => id).ToArray();
        }

        public TCard[] ReadSelected<TCard>(IEnumerable<int> firstRefSource, Func<int, bool> where1 = null) where TCard : Card, new()
        {
            // A null filter accepts every number. The HashSet makes each card's lookup constant
            // time, and only the first identificator is matched.
            var firstRefs = new HashSet<int>(firstRefSource.Where(where1 ?? (id => true)));
            return ReadAll<TCard>().Where(c => firstRefs.Contains(c.Identificators[0])).ToArray();
        }

        public TCard[] ReadSelected<TCard>(IEnumerable<int> firstRefSource, IEnumerable<int> secondRefSource, Func<int, bool> where1 = null, Func<int, bool> where2 = null) where TCard : Card, new()
        {
            var secondRefs = new HashSet<int>(secondRefSource.Where(where2 ?? (id => true)));
            // A card must pass both filters: its first identificator must be in the first set and
            // its second in this one.
            return ReadSelected<TCard>(firstRefSource, where1).Where(c => secondRefs.Contains(c.Identificators[1])).ToArray();
        }

        public TCard[] ReadSelected<TRefCard1, TRefCard2, TCard>(TRefCard1[] listOfRefProv1St, TRefCard2[] listOfRefProv2Nd, Func<TRefCard1, int> referencedBy1, Func<TRefCard2, int> referencedBy2, Func<TRefCard1, bool> where1 = null, Func<TRefCard2, bool> where2 = null)
            where TRefCard1 : Card, new()
            where TRefCard2 : Card, new()
            where TCard : Card, new()
        {
            // Turns the two reference card lists into number lists with the given selectors, after
            // the optional filters, and defers to the two-set overload.
            return ReadSelected<TCard>(
                listOfRefProv1St.Where(where1 ?? (c => true)).Select(referencedBy1),
                listOfRefProv2Nd.Where(where2 ?? (c => true)).Select(referencedBy2));
        }

        /// <summary>
        /// Raw records of one card name, read the way TypedCardReader reads them.
        /// </summary>
        private IEnumerable<double[]> ReadRecords(string cardName)
        {
            // Not an iterator: every record of the name is read before the list is returned.
            CheckPermission();
            int ifn = 0, ibi = 0;
            SIFTool.SFIR73(cardName, ref ifn, ref ibi);
            var records = new List<double[]>();
            // One 1024-value buffer is reused for every record. The clone below is what keeps each
            // stored record from being overwritten by the next GREC73 call.
            var rec = new double[1024];
            while (true)
            {
                // Sizes and the status are reset before each record, so a short previous record
                // does not shrink the next read.
                int isize = rec.Length, ired = rec.Length, ibuf = 0;
                do
                {
                    SIFTool.GREC73(ref cardName, ref isize, rec, ref ired, ref ibuf);
                    // The inner loop repeats while the status is negative. These three status
                    // codes end the read and return the records gathered so far.
                    if (ibuf == 7303 || ibuf == 7309 || ibuf == 7321) return records;
                } while (ibuf < 0);
                // A non-positive size also ends the read, without adding the current buffer.
                if (isize <= 0) return records;
                records.Add((double[])rec.Clone());
            }
        }
    }
}
