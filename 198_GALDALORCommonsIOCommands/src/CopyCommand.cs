/*
 * Copies chosen result cases, together with the definition, load and result cards tied to them,
 * from an opened source file into an opened target file. The Execute overloads store the source
 * file and the id arrays in fields, and the parameterless Execute checks both files and then runs
 * CopyResults. CopyResults reads the target's definition cards once into a cached
 * DefinitionsStorage and reads the source cards. It then writes card groups in a fixed order
 * through one RefTransformations holder, where each referencing copy registers an old-to-new id
 * map under the card name for later groups to use. The target writer is closed in a finally block,
 * even when a step throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards;
using GALDALOR.Sesam.Commons.IO.SifLib.IO;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Loads;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results;
using GALDALOR.Sesam.SifMerger.Base;

namespace GALDALOR.Commons.IO.Commands
{
    public class CopyCommand : ICommand
    {
        /// <summary>
        /// Snapshot of the target's definition cards, taken when the first copy runs. Pasted cards
        /// are appended to these lists, so later groups, and later Execute calls on the same
        /// command, match and number ids against cards this command already wrote.
        /// </summary>
        private class DefinitionsStorage
        {
            public List<Gelmnt1> Gelmnt1 { get; private set; }
            public List<Tdload> Tdload { get; private set; }
            public List<Rdresref> Rdresref { get; private set; }
            public List<Rdnodres> Rdnodres { get; private set; }
            public List<Rdnodboc> Rdnodboc { get; private set; }
            public List<Rdnodrea> Rdnodrea { get; private set; }
            public List<Rdelnfor> Rdelnfor { get; private set; }
            public List<Rdtrans> Rdtrans { get; private set; }
            public List<Rdforces> Rdforces { get; private set; }
            public List<Rdpoints> Rdpoints { get; private set; }
            public List<Rdielcor> Rdielcor { get; private set; }
            public List<Rdseries> Rdseries { get; private set; }
            public List<Rdstrain> Rdstrain { get; private set; }
            public List<Rdstress> Rdstress { get; private set; }
            public List<Rvabscis> Rvabscis { get; private set; }
            public List<Rvordina> Rvordina { get; private set; }
            public DefinitionsStorage(IReadStream reader)
            {
                // Each List constructor copies what ReadAll returns. The lists can then grow
                // independently of the reader.
                Gelmnt1 = new List<Gelmnt1>(reader.ReadAll<Gelmnt1>());
                Tdload = new List<Tdload>(reader.ReadAll<Tdload>());
                Rdresref = new List<Rdresref>(reader.ReadAll<Rdresref>());
                Rdnodres = new List<Rdnodres>(reader.ReadAll<Rdnodres>());
                Rdnodboc = new List<Rdnodboc>(reader.ReadAll<Rdnodboc>());
                Rdnodrea = new List<Rdnodrea>(reader.ReadAll<Rdnodrea>());
                Rdelnfor = new List<Rdelnfor>(reader.ReadAll<Rdelnfor>());
                Rdtrans = new List<Rdtrans>(reader.ReadAll<Rdtrans>());
                Rdforces = new List<Rdforces>(reader.ReadAll<Rdforces>());
                Rdpoints = new List<Rdpoints>(reader.ReadAll<Rdpoints>());
                Rdielcor = new List<Rdielcor>(reader.ReadAll<Rdielcor>());
                Rdseries = new List<Rdseries>(reader.ReadAll<Rdseries>());
                Rdstrain = new List<Rdstrain>(reader.ReadAll<Rdstrain>());
                Rdstress = new List<Rdstress>(reader.ReadAll<Rdstress>());
                Rvabscis = new List<Rvabscis>(reader.ReadAll<Rvabscis>());
                Rvordina = new List<Rvordina>(reader.ReadAll<Rvordina>());
            }
        }
        /// <summary>
        /// Set only by the constructors. The source, by contrast, can be replaced by every Execute
        /// overload that takes one.
        /// </summary>
        private readonly DirectAccessFile targetFile;
        private DirectAccessFile source;
        /// <summary>
        /// Null selects every result case in the source. An empty array is replaced in
        /// ValidateAndGetRdresrefToCopy by the single smallest Ires.
        /// </summary>
        private int[] idOfResultCasesToCopy;
        /// <summary>
        /// Passed to PusherRdresref and checked against the target's Rdresref ids. These fields
        /// persist between calls, so ids set by an earlier Execute stay in force unless an overload
        /// overwrites them.
        /// </summary>
        private int[] idOfResultCasesToPaste;
        /// <summary>
        /// Null until the first CopyResults and reused afterwards. The target is therefore read
        /// only once per command instance.
        /// </summary>
        private DefinitionsStorage targetDefinitionStorage;
        /// <summary>
        /// With this constructor the source must be supplied through an Execute overload before
        /// copying. Otherwise CheckInput throws ArgumentNullException.
        /// </summary>
        public CopyCommand(DirectAccessFile targetFile)
        {
            this.targetFile = targetFile;
        }
        public CopyCommand(DirectAccessFile source, DirectAccessFile targetFile)
        {
            this.source = source;
            this.targetFile = targetFile;
        }
        /// <summary>
        /// Makes the same checks as CheckInput, but reports failure as false instead of throwing.
        /// </summary>
        public bool CanExecute()
        {
            if (source != null && targetFile != null)
            {
                if (source.CurrentStatus == FileStatus.Opened && targetFile.CurrentStatus == FileStatus.Opened)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The result of the parameterless Execute is ignored and true is returned. Failures
        /// surface only as exceptions.
        /// </summary>
        public bool Execute(DirectAccessFile source)
        {
            this.source = source;
            Execute();
            return true;
        }
        public bool Execute(DirectAccessFile source, params int[] resultCasesToCopy)
        {
            this.source = source;
            return Execute(resultCasesToCopy);
        }
        /// <summary>
        /// An explicitly empty array copies just the result case with the smallest Ires. Paste ids
        /// keep whatever an earlier call left in the field.
        /// </summary>
        public bool Execute(params int[] idOfResultCasesToBeCopied)
        {
            idOfResultCasesToCopy = idOfResultCasesToBeCopied;
            Execute();
            return true;
        }
        /// <summary>
        /// The lengths must match, with one exception: an empty copy array paired with exactly one
        /// paste id. For example, copy {} with paste {7} skips the length test, copy {1,2} with
        /// paste {5} throws, and copy {} with paste {} passes because both lengths are 0.
        /// </summary>
        public bool Execute(int[] idOfResultCasesToBeCopied, int[] idOfResultCasesAfterPasting)
        {
            if (idOfResultCasesToBeCopied == null || idOfResultCasesAfterPasting == null)
            {
                throw new ArgumentNullException("Arguments cannot be null");
            }
            if (idOfResultCasesToBeCopied.Length != 0 || idOfResultCasesAfterPasting.Length != 1)
            {
                if (idOfResultCasesToBeCopied.Length != idOfResultCasesAfterPasting.Length)
                {
                    throw new ArgumentException("Number of ids in results to be copied and results ids to be paste does not match!");
                }
            }
            idOfResultCasesToCopy = idOfResultCasesToBeCopied;
            idOfResultCasesToPaste = idOfResultCasesAfterPasting;
            Execute();
            return true;
        }
        public bool Execute(DirectAccessFile source, int[] idOfResultCasesToBeCopied, int[] idOfResultCasesAfterPasting)
        {
            this.source = source;
            return Execute(idOfResultCasesToBeCopied, idOfResultCasesAfterPasting);
        }
        /// <summary>
        /// Copies the source result case with the smallest Ires and pastes it under the given id,
        /// through the empty-copy, single-paste case above.
        /// </summary>
        public bool Execute(DirectAccessFile source, int idOfResultCasesAfterPasting)
        {
            this.source = source;
            return Execute(new int[] { }, new int[] { idOfResultCasesAfterPasting });
        }
        /// <summary>
        /// The files are checked before any reader or writer is acquired. The return value is
        /// always null.
        /// </summary>
        public object Execute()
        {
            CheckInput(source, targetFile);
            SifStreamFactory factory = SifStreamFactory.GetInstance();

            CopyResults(factory, source, targetFile);
            return null;
        }
        private static void CheckInput(DirectAccessFile source, DirectAccessFile target)
        {
            if (source == null || target == null)
            {
                throw new ArgumentNullException("FROM and TO argument cannot be null.");
            }
            if (source.CurrentStatus != FileStatus.Opened)
            {
                throw new PermissionNotGrantedException("FROM file is not opened!");
            }
            if (target.CurrentStatus != FileStatus.Opened)
            {
                throw new PermissionNotGrantedException("TO file is not opened!");
            }
        }
        /// <summary>
        /// The pusher compares the source cards with the target's current list and returns an
        /// old-to-new id map plus the cards to write. The map is keyed by the first source card's
        /// Name and is added to the holder before writing, so the write step and every later group
        /// can look it up. An empty source array registers no map at all.
        /// </summary>
        private static void CopyReferencingCards<T>(T[] sourceCards, List<T> targetCards, RefTransformations holder, PusherBaseResultValues<T> pusher, IWriteStream writer) where T : Card, new()
        {
            if (sourceCards.Length <= 0)
            {
                return;
            }
            string cardName = sourceCards[0].Name;

            Dictionary<int, int> map;
            List<T> pastedCards;
            pusher.GetCardsToPaste(sourceCards, targetCards.ToArray(), holder, out map, out pastedCards);

            holder.AddTransformation(cardName, map);

            pusher.TransformAndPasteCards(holder, pastedCards, writer);

            // Appending keeps the cached target list current, so a later call compares against the
            // cards just pasted.
            if (pastedCards != null)
            {
                targetCards.AddRange(pastedCards);
            }
        }
        /// <summary>
        /// Same flow as the overload above, but the comparer lets the pusher pair a source card
        /// with a target card of equal value, instead of always pasting it.
        /// </summary>
        private static void CopyReferencingCards<T>(T[] sourceCards, List<T> targetCards, ByValueCardComparer<T> comparer, RefTransformations holder, IPusherBaseResultDefinition<T> pusher, IWriteStream writer) where T : Card, IByValueComparable<T>, new()
        {
            if (sourceCards.Length <= 0)
            {
                return;
            }
            string cardName = sourceCards[0].Name;

            Dictionary<int, int> map;
            List<T> pastedCards;
            pusher.GetCardsToPaste(sourceCards, targetCards.ToArray(), comparer, holder, out map, out pastedCards);

            holder.AddTransformation(cardName, map);

            pusher.TransformAndPasteCards(holder, pastedCards, writer);

            if (pastedCards != null)
            {
                targetCards.AddRange(pastedCards);
            }
        }
        /// <summary>
        /// Textref cards other cards point to: every valid source card is pasted, numbered after
        /// the target's largest id by its source position, and the map is registered under the card name.
        /// </summary>
        private static void CopyReferencingCards<T>(T[] sourceCards, List<T> targetCards, RefTransformations holder, TextrefPusherBase<T> pusher, IWriteStream writer) where T : Textref, new()
        {
            if (sourceCards.Length <= 0)
            {
                return;
            }
            string cardName = sourceCards[0].Name;

            Dictionary<int, int> map;
            List<T> pastedCards;
            // Unlike the other referencing copies, this always pastes every valid source card and
            // computes new numbers, rather than matching against target cards.
            pusher.GetAllCardsToPasteWithTransformation(sourceCards, targetCards.ToArray(), holder, out map, out pastedCards);

            holder.AddTransformation(cardName, map);

            pusher.TransformAndPasteCards(holder, pastedCards, writer);

            if (pastedCards != null)
            {
                targetCards.AddRange(pastedCards);
            }
        }
        /// <summary>
        /// Referenced cards have no cached target list and register no map of their own. They are
        /// filtered and rewritten using only the maps already in the holder, so their place in
        /// CopyResults decides which maps they see.
        /// </summary>
        private static void CopyReferencedCards<T>(T[] sourceCards, RefTransformations holder, PusherBase<T> pusher, IWriteStream writer) where T : Card, new()
        {
            if (sourceCards.Length <= 0)
            {
                return;
            }
            List<T> pastedCards;
            pusher.GetAllCardsToPaste(sourceCards, holder, out pastedCards);
            pusher.TransformAndPasteCards(holder, pastedCards, writer);
        }
        private static void CopyReferencedCards<T>(T[] sourceCards, RefTransformations holder, TextrefPusherBase<T> pusher, IWriteStream writer) where T : Textref, new()
        {
            if (sourceCards.Length <= 0)
            {
                return;
            }
            List<T> pastedCards;
            pusher.GetAllCardsToPaste(sourceCards, holder, out pastedCards);
            pusher.TransformAndPasteCards(holder, pastedCards, writer);
        }
        /// <summary>
        /// Result value cards, written after all definitions so that their ids can be translated
        /// through the maps registered earlier. Each type reads the source again through its own
        /// typed reader.
        /// </summary>
        private static void CopyResultCardsCardByCard(IReadStream sourceReader, RefTransformations transformations, IWriteStream toWriter)
        {
            CopyResultCardsCardByCard(sourceReader, transformations, toWriter, new PusherRvelnfor());
            CopyResultCardsCardByCard(sourceReader, transformations, toWriter, new PusherRvstress());
            CopyResultCardsCardByCard(sourceReader, transformations, toWriter, new PusherRvforces());
            CopyResultCardsCardByCard(sourceReader, transformations, toWriter, new PusherRvstrain());
            CopyResultCardsCardByCard(sourceReader, transformations, toWriter, new PusherRvnodacc());
            CopyResultCardsCardByCard(sourceReader, transformations, toWriter, new PusherRvnoddis());
            CopyResultCardsCardByCard(sourceReader, transformations, toWriter, new PusherRvnodvel());
            CopyResultCardsCardByCard(sourceReader, transformations, toWriter, new PusherRvnodrea());
        }
        /// <summary>
        /// True when each of the first three entries that exists is zero; entries after index 2 are
        /// not examined. For example, {0,0,5} gives false, {0,0,0,4} gives true, and {} gives true.
        /// </summary>
        private static bool CheckIfZero(int[] sourceDims)
        {
            if (sourceDims.Length > 0 && sourceDims[0] != 0)
            {
                return false;
            }
            if (sourceDims.Length > 1 && sourceDims[1] != 0)
            {
                return false;
            }
            if (sourceDims.Length > 2 && sourceDims[2] != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Makes two passes over the source cards of type T. The first pass finds the largest
        /// identifier per reference slot among valid cards, and the writer sizes its multireference
        /// tables with these values. The second pass renumbers each valid card through SetId and
        /// saves it. The sizes come from source identifiers, read before SetId changes them.
        /// </summary>
        private static void CopyResultCardsCardByCard<T>(IReadStream sourceReader, RefTransformations transformations, IWriteStream toWriter, PusherBase<T> pusher) where T : Card, new()
        {
            int[] sourceDims;
            GetValidDims(sourceReader, transformations, pusher, out sourceDims);
            // Null means the source has no card of this type. All-zero sizes mean no valid card
            // raised any slot above 0. In both cases nothing is written and no tables are set.
            if (sourceDims == null || CheckIfZero(sourceDims))
            {
                return;
            }
            toWriter.SetTablesForMultireferenceCards<T>(sourceDims);
            TypedCardReader<T> readerForCard = new TypedCardReader<T>(sourceReader);
            T card = readerForCard.Read();
            while (card != null)
            {
                if (pusher.IsValid(card, transformations))
                {
                    pusher.SetId(card, transformations);
                    toWriter.SaveCard(card);
                }
                card = readerForCard.Read();
            }
        }
        /// <summary>
        /// The dims array is sized by the first card's RefNum and starts at zero, then takes the
        /// maximum per slot over valid cards. For example, valid cards with ids (3,1) and (2,4)
        /// give {3,4}. An empty source yields null.
        /// </summary>
        private static void GetValidDims<T>(IReadStream reader, RefTransformations transformations, PusherBase<T> pusher, out int[] dims) where T : Card, new()
        {
            TypedCardReader<T> readerForCard = new TypedCardReader<T>(reader);
            T card = readerForCard.Read();
            dims = (card != null) ? new int[card.RefNum] : null;
            while (card != null)
            {
                if (pusher.IsValid(card, transformations))
                {
                    for (int i = 0; i < card.RefNum; i++)
                    {
                        if (card.Identificators[i] > dims[i])
                        {
                            dims[i] = card.Identificators[i];
                        }
                    }
                }
                card = readerForCard.Read();
            }
        }

        private void CopyResults(SifStreamFactory factory, DirectAccessFile source, DirectAccessFile target)
        {
            // A new holder is created for each copy, so id maps never carry over between Execute
            // calls, unlike the cached target definitions.
            RefTransformations holder = new RefTransformations();

            IReadStream targetResultHandler = factory.AquireReader(target);
            if (targetDefinitionStorage == null)
            {
                targetDefinitionStorage = new DefinitionsStorage(targetResultHandler);
            }

            IReadStream sourceFileHandler = factory.AquireReader(source);
            Gelmnt1[] sourceSets = sourceFileHandler.ReadAll<Gelmnt1>();
            Tdload[] sourceTextrefLoads = sourceFileHandler.ReadAll<Tdload>();
            Rdresref[] allSourceRDRESREFs = sourceFileHandler.ReadAll<Rdresref>();
            // Selection and clash checks run before the writer is acquired. An invalid id set
            // therefore throws before anything is written to the target.
            Rdresref[] sourceRDRESREFsToCopy = ValidateAndGetRdresrefToCopy(allSourceRDRESREFs, targetDefinitionStorage.Rdresref);
            Tdresref[] sourceTextrefs = sourceFileHandler.ReadAll<Tdresref>();
            Rdnodres[] sourceRDNODRES = sourceFileHandler.ReadAll<Rdnodres>();
            Rdnodboc[] sourceRDNODBOC = sourceFileHandler.ReadAll<Rdnodboc>();
            Rdnodrea[] sourceRDNODREA = sourceFileHandler.ReadAll<Rdnodrea>();
            Rdelnfor[] sourceRDELNFOR = sourceFileHandler.ReadAll<Rdelnfor>();
            Rdtrans[] sourceRDTRANS = sourceFileHandler.ReadAll<Rdtrans>();
            Rdforces[] sourceRDFORCES = sourceFileHandler.ReadAll<Rdforces>();
            Rdpoints[] sourceRDPOINTS = sourceFileHandler.ReadAll<Rdpoints>();
            Rdielcor[] sourceRDIELCOR = sourceFileHandler.ReadAll<Rdielcor>();
            Rdmlfact[] sourceRDMLFACT = sourceFileHandler.ReadAll<Rdmlfact>();
            Rdrescmb[] sourceRDRESCMB = sourceFileHandler.ReadAll<Rdrescmb>();
            Rdseries[] sourceRDSERIES = sourceFileHandler.ReadAll<Rdseries>();
            Rdstrain[] sourceRDSTRAIN = sourceFileHandler.ReadAll<Rdstrain>();
            Rdstress[] sourceRDSTRESS = sourceFileHandler.ReadAll<Rdstress>();
            Rvabscis[] sourceRVABSCIS = sourceFileHandler.ReadAll<Rvabscis>();
            Rvordina[] sourceRVORDINA = sourceFileHandler.ReadAll<Rvordina>();
            Rblodcmb[] sourceRBLODCMB = sourceFileHandler.ReadAll<Rblodcmb>();

            // From here on, every group writes through this one writer, which the finally block
            // closes.
            IWriteStream targetFileHandler = factory.AquireWriter(target);
            try
            {
                // Result references go first and receive the paste ids. Their map is registered
                // before the textrefs, loads and other cards that carry result-case ids are
                // copied.
                CopyReferencingCards(sourceRDRESREFsToCopy, targetDefinitionStorage.Rdresref, holder, new PusherRdresref(idOfResultCasesToPaste), targetFileHandler);
                CopyReferencedCards(sourceTextrefs, holder, new PusherTdresref(), targetFileHandler);
                CopyReferencingCards(sourceTextrefLoads, targetDefinitionStorage.Tdload, holder, new PusherTdload(), targetFileHandler);

                // Element, gravity and node load cards, plus the load and reaction sums, are
                // streamed card by card, using maps from the reference and load-textref steps
                // above.
                CopyResultCardsCardByCard(sourceFileHandler, holder, targetFileHandler, new PusherElementWithLoads<Beiste>());
                CopyResultCardsCardByCard(sourceFileHandler, holder, targetFileHandler, new PusherElementWithLoads<Bellax>());
                CopyResultCardsCardByCard(sourceFileHandler, holder, targetFileHandler, new PusherElementWithLoads<Bello2>());
                CopyResultCardsCardByCard(sourceFileHandler, holder, targetFileHandler, new PusherElementWithLoads<Beload1>());
                CopyResultCardsCardByCard(sourceFileHandler, holder, targetFileHandler, new PusherElementWithLoads<Beuslo>());
                CopyResultCardsCardByCard(sourceFileHandler, holder, targetFileHandler, new PusherElementWithLoads<Beuvlo>());
                CopyResultCardsCardByCard(sourceFileHandler, holder, targetFileHandler, new PusherElementWithLoads<Bewakin>());
                CopyResultCardsCardByCard(sourceFileHandler, holder, targetFileHandler, new PusherElementWithLoads<Bewalo1>());

                CopyResultCardsCardByCard(sourceFileHandler, holder, targetFileHandler, new PusherLoads<Bgrav>());

                CopyResultCardsCardByCard(sourceFileHandler, holder, targetFileHandler, new PusherNodeWithLoads<Bnacclo>());
                CopyResultCardsCardByCard(sourceFileHandler, holder, targetFileHandler, new PusherNodeWithLoads<Bndispl>());
                CopyResultCardsCardByCard(sourceFileHandler, holder, targetFileHandler, new PusherNodeWithLoads<Bnload>());
                CopyResultCardsCardByCard(sourceFileHandler, holder, targetFileHandler, new PusherNodeWithLoads<Bnloax>());
                CopyResultCardsCardByCard(sourceFileHandler, holder, targetFileHandler, new PusherNodeWithLoads<Bntemp>());
                CopyResultCardsCardByCard(sourceFileHandler, holder, targetFileHandler, new PusherNodeWithLoads<Bnwalo>());

                CopyResultCardsCardByCard(sourceFileHandler, holder, targetFileHandler, new PusherRsumload());
                CopyResultCardsCardByCard(sourceFileHandler, holder, targetFileHandler, new PusherRsumreac());

                // Definition groups that the pushers can match by value against existing target
                // cards. Equal cards receive target ids in the map instead of being pasted again.
                CopyReferencingCards(sourceRDNODRES, targetDefinitionStorage.Rdnodres, new ByValueCardComparer<Rdnodres>(), holder, new PusherRdnodres(), targetFileHandler);
                CopyReferencingCards(sourceRDNODREA, targetDefinitionStorage.Rdnodrea, new ByValueCardComparer<Rdnodrea>(), holder, new PusherRdnodrea(), targetFileHandler);
                CopyReferencingCards(sourceRDNODBOC, targetDefinitionStorage.Rdnodboc, new ByValueCardComparer<Rdnodboc>(), holder, new PusherRdnodboc(), targetFileHandler);
                CopyReferencingCards(sourceRDTRANS, targetDefinitionStorage.Rdtrans, new ByValueCardComparer<Rdtrans>(), holder, new PusherRdtrans(), targetFileHandler);
                CopyReferencingCards(sourceRDELNFOR, targetDefinitionStorage.Rdelnfor, new ByValueCardComparer<Rdelnfor>(), holder, new PusherRdelnfor(), targetFileHandler);
                CopyReferencingCards(sourceRDFORCES, targetDefinitionStorage.Rdforces, new ByValueCardComparer<Rdforces>(), holder, new PusherRdforces(), targetFileHandler);

                // The comparer gets separate copies of the point and set lists. The target points
                // are taken before this call's Rdpoints are pasted two steps later, so they
                // reflect the target as cached at this moment.
                DataBuffer<Rdpoints> sourcePoints = new DataBuffer<Rdpoints>(new List<Rdpoints>(sourceRDPOINTS));
                DataBuffer<Rdpoints> destinationPoints = new DataBuffer<Rdpoints>(new List<Rdpoints>(targetDefinitionStorage.Rdpoints));
                DataBuffer<Gelmnt1> sourceSets2 = new DataBuffer<Gelmnt1>(new List<Gelmnt1>(sourceSets));
                DataBuffer<Gelmnt1> destinationSets = new DataBuffer<Gelmnt1>(new List<Gelmnt1>(targetDefinitionStorage.Gelmnt1));
                RdielcorComparer rdielcorComparer = new RdielcorComparer(sourcePoints, destinationPoints, sourceSets2, destinationSets);
                CopyReferencingCards(sourceRDIELCOR, targetDefinitionStorage.Rdielcor, rdielcorComparer, holder, new PusherRdielcor(), targetFileHandler);

                CopyReferencingCards(sourceRDPOINTS, targetDefinitionStorage.Rdpoints, new ByValueCardComparer<Rdpoints>(), holder, new PusherRdpoints(), targetFileHandler);
                CopyReferencedCards(sourceRDMLFACT, holder, new PusherRdmlfact(), targetFileHandler);
                CopyReferencedCards(sourceRDRESCMB, holder, new PusherRdrescmb(), targetFileHandler);

                CopyReferencingCards(sourceRDSTRAIN, targetDefinitionStorage.Rdstrain, new ByValueCardComparer<Rdstrain>(), holder, new PusherRdstrain(), targetFileHandler);
                CopyReferencingCards(sourceRDSTRESS, targetDefinitionStorage.Rdstress, new ByValueCardComparer<Rdstress>(), holder, new PusherRdstress(), targetFileHandler);

                // Load combination cards register no map; they are rewritten with whatever maps
                // the holder has built so far.
                CopyReferencedCards(sourceRBLODCMB, holder, new PusherRblodcmb(), targetFileHandler);

                // Curve abscissa and ordinate cards are pasted without value matching, ahead of
                // the series cards.
                CopyReferencingCards(sourceRVABSCIS, targetDefinitionStorage.Rvabscis, holder, new PusherRvabscis(), targetFileHandler);
                CopyReferencingCards(sourceRVORDINA, targetDefinitionStorage.Rvordina, holder, new PusherRvordina(), targetFileHandler);

                CopyReferencingCards(sourceRDSERIES, targetDefinitionStorage.Rdseries, holder, new PusherRdseries(), targetFileHandler);

                // Last step: the eight result value card types, renumbered through every map
                // collected above.
                CopyResultCardsCardByCard(sourceFileHandler, holder, targetFileHandler);
            }
            finally
            {
                // Runs even when a copy step throws, so the target writer is closed on both paths.
                if (targetFileHandler != null)
                {
                    targetFileHandler.Close();
                }
            }
        }
        /// <summary>
        /// Chooses which source Rdresref cards to copy and rejects paste ids already present in the
        /// target. It returns the chosen cards as an array, and throws when the selection is empty
        /// or a paste id clashes.
        /// </summary>
        private Rdresref[] ValidateAndGetRdresrefToCopy(Rdresref[] allRdresrefs, IEnumerable<Rdresref> toRdresrefs)
        {
            if (idOfResultCasesToCopy != null)
            {
                // An empty selection becomes the smallest source Ires. For example, source ids
                // {3,5,9} give {3}. The field itself is overwritten, so later calls reuse {3}.
                // With no source Rdresref cards, Min throws InvalidOperationException.
                if (idOfResultCasesToCopy.Length == 0)
                {
                    int minKey = allRdresrefs.Min(item => item.Ires);
                    idOfResultCasesToCopy = new[] { minKey };
                }
            }
            IEnumerable<Rdresref> rdresrefsFromCopy =
                    allRdresrefs.Where(rdresref => idOfResultCasesToCopy == null || idOfResultCasesToCopy.Contains(rdresref.Ires));

            // Also catches requested ids that none of the source cards carries. For example,
            // asking for {4} when the source has {3,5} throws here.
            if (rdresrefsFromCopy.Count() == 0)
            {
                throw new ArgumentException("Results choosen to be copied do not exist in source file");
            }
            // The target list includes cards pasted by earlier calls on this command, so pasting
            // under the same id twice throws here.
            if (idOfResultCasesToPaste != null)
            {
                foreach (int id in idOfResultCasesToPaste)
                {
                    if (toRdresrefs.Where(item => item.Ires == id).Any())
                    {
                        throw new ArgumentException("Merging of result cases is not supported. Result case " + id + " allredy exists in target file.");
                    }
                }
            }
            Rdresref[] sourceRDRESREFsToCopy = rdresrefsFromCopy.ToArray();
            return sourceRDRESREFsToCopy;
        }
    }
}
