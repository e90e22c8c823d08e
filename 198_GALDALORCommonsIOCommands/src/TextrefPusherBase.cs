using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards;
using GALDALOR.Sesam.Commons.IO.SifLib.IO;

namespace GALDALOR.Commons.IO.Commands
{
    /// <summary>
    /// Textref cards are handled by a separate base with the same steps as PusherBase. It also
    /// provides a position-based transformation that does not merge duplicates.
    /// </summary>
    internal abstract class TextrefPusherBase<T> where T : Textref, new() 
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
            // The filter keeps source order, and the numbering depends on that order.
            cardsToPaste = new List<T>(fromCards.Where(item => IsValid(item, holder)));
        }

        /// <summary>
        /// The new id is firstId plus the card's index in the full fromCards array, so filtered-out
        /// cards leave gaps.
        /// </summary>
        public virtual void GetAllCardsToPasteWithTransformation(T[] fromCards, T[] toCards, RefTransformations holder, out Dictionary<int, int> transformation, out List<T> cardsToPaste)
        {
            GetAllCardsToPaste(fromCards, holder, out cardsToPaste);

            transformation = new Dictionary<int, int>();
            // Max in GetFirstId throws on an empty array, so the empty target case is handled here
            // by using 1.
            int firstId = toCards.Length == 0 ? 1 : GetFirstId(toCards);

            // If two cards share an id, the later one overwrites the mapping, so the last position
            // wins.
            foreach (var fi in cardsToPaste)
            {
                // For example, with a target maximum of 4 and a card at source index 2, the new id
                // is 5 + 2 = 7.
                transformation[GetId(fi)] = firstId + GetIdToPaste(fromCards, fi);
            }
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
            // Every id is rewritten before the first save, so OnBeforeSave sees the final values.
            foreach (T card in cardsToPaste)
                SetId(card, holder);

            // An empty list writes nothing and skips OnBeforeSave.
            if (cardsToPaste.Count > 0)
            {
                // Must run before SaveCard, because it can prepare writer tables.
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
            // Max throws on an empty array. Callers only pass non-empty arrays.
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
            // A card not found in the array returns -1, which would give the id firstId - 1.
            return Array.IndexOf(cardsToPaste, cardToGetId);
        }
    }
}
