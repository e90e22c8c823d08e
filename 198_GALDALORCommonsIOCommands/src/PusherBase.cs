using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards;
using GALDALOR.Sesam.Commons.IO.SifLib.IO;

namespace GALDALOR.Commons.IO.Commands
{
    /// <summary>
    /// Base for copying one card kind into the file being written. Subclasses say which cards
    /// qualify, which field holds the master id and how references are renumbered.
    /// </summary>
    internal abstract class PusherBase<T> where T : Card, new()
    {
        /// <summary>
        /// Determines whether a card should be copied.
        /// </summary>
        /// <param name="card">Card.</param>
        /// <param name="holder">Transformations.</param>
        /// <returns>
        ///   <c>true</c> if valid; otherwise, <c>false</c>.
        /// </returns>
        public abstract bool IsValid(T card, RefTransformations holder);

        /// <summary>
        /// Gets the master id of the card.
        /// </summary>
        /// <param name="card">Card.</param>
        /// <returns>Master id.</returns>
        public abstract int GetId(T card);

        /// <summary>
        /// Transforms card.
        /// </summary>
        /// <param name="card">Card.</param>
        /// <param name="holder">Transformations.</param>
        public abstract void SetId(T card, RefTransformations holder);

        /// <summary>
        /// Returns refs of all cards that should be pasted. Also - these refs are already transformed 
        /// (i.e. we know what the new ids for cards should be).
        /// </summary>
        /// <param name="fromCards">All cards in .SIN (with no reconstructions).</param>
        /// <param name="holder">Transformation holder.</param>
        /// <param name="cardsToPaste">Cards to paste.</param>
        public virtual void GetAllCardsToPaste(T[] fromCards, RefTransformations holder, out List<T> cardsToPaste)
        {
            // The filter keeps the order of fromCards, and the new ids are derived from positions
            // in that order.
            cardsToPaste = new List<T>(fromCards.Where(item => IsValid(item, holder)));
        }

        /// <summary>
        /// Performs ant additional actions on writer. Later in the base class is called <see cref="IWriteStream.SaveCard"/>.
        /// In this concept we can do anything we want with writer such as setting up tables for cards.
        /// </summary>
        /// <param name="toWriter">Sin being written now.</param>
        public virtual void OnBeforeSave(IWriteStream toWriter)
        {
        }

        /// <summary>
        /// 1) Transforms identifiers of the cards to paste.
        /// 2) Writes cards down.
        /// </summary>
        /// <param name="holder">Transformations.</param>
        /// <param name="cardsToPaste">Cards to paste.</param>
        /// <param name="toWriter">Sin being written now.</param>
        public void TransformAndPasteCards(RefTransformations holder, List<T> cardsToPaste, IWriteStream toWriter)
        {
            // All ids are rewritten before anything is saved, so OnBeforeSave can use values that
            // SetId gathered from every card.
            foreach (T card in cardsToPaste)
                SetId(card, holder);

            // With nothing to paste the writer is left alone: no tables are set up and no cards
            // are written.
            if (cardsToPaste.Count > 0)
            {
                // Must run before the first SaveCard, since it can prepare writer tables that the
                // cards then need.
                OnBeforeSave(toWriter);
                foreach (T card in cardsToPaste)
                    toWriter.SaveCard(card);
            }
        }

        /// <summary>
        /// Gets the first id (maximum other cards has + 1).
        /// </summary>
        /// <param name="cards">Cards.</param>
        protected virtual int GetFirstId(T[] cards)
        {
            // Max throws on an empty array, so callers pass only non-empty arrays and use 1 for
            // the empty case.
            int maxId = cards.Select(GetId).Max();
            return maxId + 1;
        }

        /// <summary>
        /// Gets the id to paste.
        /// </summary>
        /// <param name="cardsToPaste">Cards to paste.</param>
        /// <param name="cardToGetId">Card for which we need new id.</param>
        protected virtual int GetIdToPaste(T[] cardsToPaste, T cardToGetId)
        {
            // This is the position in the full source array, not among the filtered cards, so
            // skipped cards leave gaps. With firstId 10 and a card at index 3, the new id is 13.
            return Array.IndexOf(cardsToPaste, cardToGetId);
        }

    }
}
