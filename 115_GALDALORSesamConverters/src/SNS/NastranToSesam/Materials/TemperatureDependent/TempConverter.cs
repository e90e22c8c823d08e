/*
 * Turns nodal temperature cards into BEISTE element temperature load cards. For every node and
 * temperature pair on a Temp card, the Sesam load cases mapped from the card's set id are fetched.
 * Every element card whose node list contains that node is found, and the load case, element, node
 * and temperature are added to a TemperatureLookup. Once all Temp cards are in, the lookup hands
 * back grouped data. Each group builds its BEISTE cards with the element and load numbering.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.SNS.NastranModel;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Materials.TemperatureDependent;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Loads;
using System.Linq;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Materials.TemperatureDependent
{
    public class TempConverter
    {
        private readonly ElementsNumbering elementsNumbering;
        private readonly LoadNumbering loadNumbering;

        private readonly IEnumerable<IElementCard> elementCards;

        public TempConverter(LoadNumbering loadNumbering, ElementsNumbering elementsNumbering, ICardProvider cardProvider)
        {
            this.loadNumbering = loadNumbering;
            this.elementsNumbering = elementsNumbering;

            // SelectMany is deferred, so each node search enumerates the provider's card lists
            // again.
            elementCards = cardProvider.GetListsWithCards<IElementCard>().SelectMany(item => item);
        }

        public IEnumerable<BEISTE> ConvertTemp(List<Temp> tempList)
        {
            var tree = new TemperatureLookup();
            foreach (Temp temp in tempList)
            {
                FillInTreeWithTemp(tree, temp);
            }
            // Conversion starts only after every Temp card has been added to the lookup.
            return CreateBeisteCardsFromTree(tree);
        }

        private IEnumerable<BEISTE> CreateBeisteCardsFromTree(TemperatureLookup temperatureLookup)
        {
            IEnumerable<DataForBeiste> beisteCollections = temperatureLookup.GetData();

            return beisteCollections.SelectMany(item => item.ToBeiste(elementsNumbering, loadNumbering));
        }

        private void FillInTreeWithTemp(TemperatureLookup temperatureLookup, Temp temp)
        {
            // Gi and Ti are parallel lists: index i pairs a node id with its temperature, so Ti
            // needs at least as many entries as Gi.
            for (int i = 0; i < temp.Gi.Count; i++)
            {
                int gi = temp.Gi[i];
                double ti = temp.Ti[i];
                // The result depends only on SID, so every node on the card gets the same load
                // case list.
                List<int> loadSets = loadNumbering.GetSesamLoadCaseId(Convert.ToInt32(temp.SID));

                foreach (var loadSetcase in loadSets)
                {
                    // This is a linear scan over all element cards, repeated for each node and
                    // load case.
                    IEnumerable<IElementCard> elementsOnNode = GetElementsThatAreOnNode(gi);
                    foreach (var resBdf in elementsOnNode)
                    {
                        temperatureLookup.Add(loadSetcase, resBdf, gi, ti);
                    }
                }
            }
        }

        private IEnumerable<IElementCard> GetElementsThatAreOnNode(int internalNodeId)
        {
            // The node id from the Temp card is compared directly against each card's Nodes
            // entries, with no numbering translation. The query is deferred until the caller
            // enumerates it.
            IEnumerable<IElementCard> cards = elementCards.Where
                (
                card => card.Nodes.Contains(internalNodeId)
                );
            return cards;
        }
    }
}
