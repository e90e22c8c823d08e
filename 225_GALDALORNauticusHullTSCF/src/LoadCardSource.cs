/*
 * Assembles, per load case, four kinds of load cards from one stream into a LoadContainer. Three
 * card types are pulled lazily through their own LoadCardLoader, all built on the same reader, so
 * they inherit its ordered, increasing-case access. Nodal load cards are instead read in full in
 * the constructor and grouped by load case, so they can be asked for in any order and more than
 * once. Inside every container the cards are keyed by their second identificator.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Loads;
using GALDALOR.Sesam.Commons.IO.SifLib.IO;

namespace GALDALOR.Nauticus.Hull.TSCF {
	public class LoadCardSource {
		#region Private methods

		private readonly LoadCardLoader<Beuslo> beusloLoadCardLoader;
		private readonly LoadCardLoader<Beload1> beload1LoadCardLoader;
		private readonly LoadCardLoader<Bello2> bello2LoadCardLoader;
		private readonly Dictionary<int, List<Bnload>> allBnloads = new Dictionary<int, List<Bnload>>();
		#endregion

		#region Constructions/De-Constructions

		public LoadCardSource(IReadStream reader) {
			beusloLoadCardLoader = new LoadCardLoader<Beuslo>(reader);
			beload1LoadCardLoader = new LoadCardLoader<Beload1>(reader);
			bello2LoadCardLoader = new LoadCardLoader<Bello2>(reader);
			// Nodal cards are read after the three loaders are built; grouping below keeps their
			// stream order within each load case.
			IList<Bnload> bnloads = reader.ReadAll<Bnload>();
			foreach (Bnload bnload in bnloads) {
				if (!allBnloads.ContainsKey(bnload.Llc)) {
					allBnloads[bnload.Llc] = new List<Bnload>();
				}
				allBnloads[bnload.Llc].Add(bnload);
			}
		}

		#endregion

		#region Public methods

        /// <summary>
        /// Each call advances the three lazy loaders, so asking for a lower case after a higher one
        /// finds none of those cards.
        /// </summary>
        public LoadContainer Load(int llc) {
			CardContainer<Beuslo> beuslos = beusloLoadCardLoader.Load(llc);
			CardContainer<Beload1> beload1s = beload1LoadCardLoader.Load(llc);
			CardContainer<Bello2> bello2s = bello2LoadCardLoader.Load(llc);

			CardContainer<Bnload> bnloads = CreateContainerForBnload(llc);
			return new LoadContainer(beuslos, bnloads, beload1s, bello2s);
		}

		#endregion

		#region Private methods

		/// <summary>
		/// A load case with no nodal cards yields an empty container, never null.
		/// </summary>
		private CardContainer<Bnload> CreateContainerForBnload(int llc) {
			CardContainer<Bnload> loadContainer = new CardContainer<Bnload>();
			if (allBnloads.ContainsKey(llc)) {
				foreach (Bnload bnload in allBnloads[llc]) {
					loadContainer.AddCard(bnload.Identificators[1], bnload);
				}
			}
			return loadContainer;
		}

		#endregion
	}
}
