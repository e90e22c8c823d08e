/*
 * Groups raw lines from an ILineReader into cards; each card is a list of BulkDataLine objects
 * that starts with the comment lines seen before it. A card whose last line names no continuation
 * becomes the open card in cardLinesCache. It takes anonymous continuation lines until a new card
 * or the end of input moves it to finishedCards. A card whose line ends with a continuation name
 * waits in unfinishedCards under that name until a line carrying that name arrives. ReadCard pulls
 * lines until a card is finished, then returns queued cards one per call in finishing order, or
 * null when none is queued at end of input.
 */
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.IO
{
    public class BulkDataReader
    {
        private readonly ILineReader reader;

        /// <summary>
        /// The open card that anonymous continuation lines are appended to; null when no card is
        /// open.
        /// </summary>
        private List<BulkDataLine> cardLinesCache;

        private readonly LinkedList<List<BulkDataLine>> finishedCards = new LinkedList<List<BulkDataLine>>();
        /// <summary>
        /// Cards waiting for a named continuation, keyed by the name their last line ends with;
        /// several cards may wait on the same name.
        /// </summary>
        private readonly IDictionary<string, List<List<BulkDataLine>>> unfinishedCards = new Dictionary<string, List<List<BulkDataLine>>>();
        /// <summary>
        /// Comment lines read since the last new card; they are copied to the front of the next new
        /// card.
        /// </summary>
        private List<BulkDataLine> commentLinesCache = new List<BulkDataLine>();

        public BulkDataReader(ILineReader reader)
        {
            this.reader = reader;
        }

        public int LinesRead => reader.LinesRead;

        public ICollection<BulkDataLine> ReadCard()
        {
            // At least one line is read per call, even if cards finished earlier are already
            // queued.
            do
            {
                string nextLine = ReadNextLine();
                if (IsEndOfFile(nextLine))
                {
                    // Only the open card is flushed at end of input; cards still waiting in
                    // unfinishedCards are not returned.
                    FinishCurrentCardIfAny();
                    break;
                }
                ProcessNextLine(nextLine);
            } while (finishedCards.Count <= 0);

            if (finishedCards.Count > 0)
            {
                return AcceptCard();
            }

            return null;
        }

        private ICollection<BulkDataLine> AcceptCard()
        {
            var result = finishedCards.First.Value;
            finishedCards.RemoveFirst();
            // Drops comment lines collected since the last new card began, so they do not reach a
            // later card.
            commentLinesCache.Clear();
            return result;
        }

        public void ProcessNextLine(string inputLine)
        {
            var line = new BulkDataLine(inputLine);

            // Comment lines match neither continuation pattern, so they are caught here before
            // either pattern is tried.
            if (line.IsComment)
            {
                commentLinesCache.Add(line);
            }
            else if (line.IsAnonymousContinuationLine)
            {
                // The anonymous check must come before the named one: " abc" matches both patterns
                // and is treated as anonymous, while "+abc" matches only the named pattern, with
                // the name "abc".
                ProcessContinuationLine(line);
            }
            else if (line.IsNamedContinuationLine(out var continuationName))
            {
                ProcessNamedContinuationLine(line, continuationName);
            }
            else
            {
                // Any other line starts a new card, so the open card is queued ahead of it first.
                FinishCurrentCardIfAny();
                ProcessNewCard(line);
            }
        }

        private static bool IsEndOfFile(string stringLine)
        {
            return stringLine == null;
        }

        private void ProcessNewCard(BulkDataLine line)
        {
            var currentCard = new List<BulkDataLine>(commentLinesCache) { line };
            if (line.NeedsNamedContinuation(out var continuationName))
            {
                // A card waiting on a name never becomes the open card. The open card was already
                // cleared above, so anonymous lines that follow are ignored.
                AddToUnfinishedCards(currentCard, continuationName);
            }
            else
            {
                cardLinesCache = currentCard;
            }
            // The pending comments now belong to this card; a fresh list collects comments for the
            // next one.
            commentLinesCache = new List<BulkDataLine>();
        }

        private void AddToUnfinishedCards(List<BulkDataLine> card, string continuationName)
        {
            if (!unfinishedCards.ContainsKey(continuationName))
            {
                unfinishedCards.Add(continuationName, new List<List<BulkDataLine>>());
            }
            unfinishedCards[continuationName].Add(card);
        }

        private void FinishCurrentCardIfAny()
        {
            if (cardLinesCache != null)
            {
                finishedCards.AddLast(cardLinesCache);
                cardLinesCache = null;
            }
        }

        private void ProcessNamedContinuationLine(BulkDataLine line, string continuationName)
        {
            // A named continuation line that no card is waiting for is dropped.
            if (!CardsWithContinuationExist(continuationName))
            {
                return;
            }
            // The name's entry is removed before the cards are re-registered, so they can wait on
            // the next name even when it is the same one.
            var relatedCards = PopUnfinishedCardsForProcessing(continuationName);

            foreach (var card in relatedCards)
            {
                card.Add(line);
            }

            // If the continuation line itself ends with a name, all related cards move to wait on
            // that name. Otherwise they are complete and are queued in the order they were
            // registered.
            if (line.NeedsNamedContinuation(out var newContinuationName))
            {
                foreach (var card in relatedCards)
                {
                    AddToUnfinishedCards(card, newContinuationName);
                }
            }
            else
            {
                foreach (var card in relatedCards)
                {
                    finishedCards.AddLast(card);
                }
            }
        }

        private List<List<BulkDataLine>> PopUnfinishedCardsForProcessing(string continuationName)
        {
            var relatedCards = unfinishedCards[continuationName];
            unfinishedCards.Remove(continuationName);
            return relatedCards;
        }

        private bool CardsWithContinuationExist(string continuationName)
        {
            return unfinishedCards.ContainsKey(continuationName);
        }

        private void ProcessContinuationLine(BulkDataLine line)
        {
            // An anonymous line with no open card, such as one after a card that waits on a name,
            // is discarded.
            if (cardLinesCache != null)
            {
                cardLinesCache.Add(line);
            }
        }

        private string ReadNextLine()
        {
            return reader.ReadLine();
        }
    }
}
