/*
 * Bundles the four per-load-case card containers built by LoadCardSource and exposes them through
 * TryGetValue overloads; the element type of the out list decides which container is searched.
 * Pressure, nodal force, beam line load and line load cards are never mixed.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Loads;

namespace GALDALOR.Nauticus.Hull.TSCF {
	public class LoadContainer {
		#region Private methods

		private readonly CardContainer<Beuslo> pressureContainer;
		private readonly CardContainer<Bnload> nodalForceContainer;
		private readonly CardContainer<Beload1> beamLineLoadContainer;
		private readonly CardContainer<Bello2> lineLoadContainer;
		#endregion

		#region Constructions/De-Constructions

		public LoadContainer(CardContainer<Beuslo> beuslos, CardContainer<Bnload> bnloads, CardContainer<Beload1> beload1s, CardContainer<Bello2> bello2s) {
			pressureContainer = beuslos;
			nodalForceContainer = bnloads;
			beamLineLoadContainer = beload1s;
			lineLoadContainer = bello2s;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// The id is the key the cards were stored under, their second identificator. On a miss the
		/// method returns false and the list is null, the default the dictionary lookup sets.
		/// </summary>
		public bool TryGetValue(int id, out List<Beuslo> beuslos) {
			return pressureContainer.TryGetValue(id, out beuslos);
		}

		public bool TryGetValue(int id, out List<Bnload> bnloads) {
			return nodalForceContainer.TryGetValue(id, out bnloads);
		}

		public bool TryGetValue(int id, out List<Beload1> beload1s) {
			return beamLineLoadContainer.TryGetValue(id, out beload1s);
		}

        public bool TryGetValue(int id, out List<Bello2> beloads2)
        {
            return lineLoadContainer.TryGetValue(id, out beloads2);
        }
        #endregion
	}
}
