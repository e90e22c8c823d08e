/*
 * Reads load cards of one type from a stream ordered by load case number and hands out one load
 * case's cards on each Load call. The reader only learns that a case has ended by reading the
 * first card of the next one, so that card is parked in a buffer and delivered on a later call.
 * Calls should come with increasing load case numbers, because stream cards of lower cases are
 * read and dropped.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Loads;
using GALDALOR.Sesam.Commons.IO.SifLib.IO;

namespace GALDALOR.Nauticus.Hull.TSCF {
	public class LoadCardLoader<T> where T : LoadCard, new() {
		#region Private methods

		private readonly TypedCardReader<T> cardReader;
		private readonly Dictionary<int, T> buffer = new Dictionary<int, T>();
		#endregion

		#region Constructions/De-Constructions

		public LoadCardLoader(IReadStream reader) {
			cardReader = new TypedCardReader<T>(reader);
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Buffered card first, then the stream, so a card held back by the previous call is not
		/// lost. Example: stream cards with Llc 1, 1, 2; Load(1) collects both Llc 1 cards and
		/// buffers the Llc 2 card, then Load(2) takes that card from the buffer and reads on.
		/// </summary>
		public CardContainer<T> Load(int llc) {
			CardContainer<T> loadContainer = new CardContainer<T>();
			ReadFromTemp(loadContainer, llc);
			ReadAllCardByCard(loadContainer, llc);
			return loadContainer;
		}

        #endregion

        #region Private methods

        private void ReadFromTemp(CardContainer<T> loadContainer, int llc) {
			if (buffer.ContainsKey(llc)) {
				loadContainer.AddCard(buffer[llc].Identificators[1], buffer[llc]);
				buffer.Remove(llc);
			}
		}

		private void ReadAllCardByCard(CardContainer<T> loadContainer, int loadCaseNumber) {
			// If a card of a later case is already waiting, the stream is already past this case,
			// and reading now would consume cards of that later case.
			foreach (int bufferedLlc in buffer.Keys) {
				if (bufferedLlc > loadCaseNumber) {
					// The next card in the stream belongs to a later load case and is already buffered.
					return;
				}
			}
			T loadCard = cardReader.Read();
			// Cards of lower cases fall through the inner check and are discarded; the loop ends
			// at the end of the stream (null) or at the first card of a higher case.
			while (loadCard != null && loadCard.Llc <= loadCaseNumber) {
				if (loadCard.Llc == loadCaseNumber) {
					loadContainer.AddCard(loadCard.Identificators[1], loadCard);
				}
				loadCard = cardReader.Read();
			}

			if (loadCard != null) {
				// The card that ended the loop is kept under its own load case number for the call
				// that asks for that case.
				buffer[loadCard.Llc] = loadCard;
			}
		}

		#endregion
	}
}
