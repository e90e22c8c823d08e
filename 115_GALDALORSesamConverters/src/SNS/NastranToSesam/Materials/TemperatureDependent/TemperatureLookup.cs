/*
 * Collects temperature values for each element card, load case and node, then turns them into
 * DataForBeiste records. Add appends each value to a nested list, so repeated values for the same
 * node keep their arrival order. GetData walks every element and load case and lets
 * CreateBeisteCards drain those lists round by round. GetData empties the lists it reads, so a
 * second call returns nothing for values already returned.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.SNS.NastranModel;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Materials.TemperatureDependent
{
    public class TemperatureLookup
    {
        /// <summary>
        /// The nesting is element card, then load case id, then node id, then the temperatures in
        /// the order Add received them.
        /// </summary>
        private readonly Dictionary<IElementCard, Dictionary<int,Dictionary<int, List<double>>>> tempOnNodesOnLoadsOnElements = new Dictionary<IElementCard, Dictionary<int, Dictionary<int, List<double>>>>();

        public IEnumerable<DataForBeiste> GetData ()
        {
            List<DataForBeiste> dataForBeiste = new List<DataForBeiste>();

            foreach (var element in tempOnNodesOnLoadsOnElements)
            {
                foreach (var tempOnNodesOnLoad in element.Value)
                {
                    // Each record carries the element's full node list, even when only some of
                    // those nodes have temperatures in this load case.
                    int[] nodes = element.Key.Nodes;
                    int load = tempOnNodesOnLoad.Key;
                    int elementId = element.Key.Eid;

                    dataForBeiste.AddRange(CreateBeisteCards(elementId, load, nodes, tempOnNodesOnLoad));
                }
            }
            return dataForBeiste;
        }

        private static ICollection<DataForBeiste> CreateBeisteCards(int elementId, int loadId, int[] nodesId,
            KeyValuePair<int, Dictionary<int, List<double>>> tempOnNodesOnLoad)
        {
            List<DataForBeiste> result = new List<DataForBeiste>();
            bool keepAddingBeistess = true;

            // Each pass takes the first remaining temperature of every node and makes one record.
            // For example, node 1 [10, 20] and node 2 [30] give {1:10, 2:30}, then {1:20}, and
            // then an empty pass ends the loop.
            while (keepAddingBeistess)
            {
                Dictionary<int, double> nodesWithTemperature = new Dictionary<int, double>();
                foreach (var node in tempOnNodesOnLoad.Value)
                {
                    int nodeId = node.Key;
                    if (node.Value.Count > 0)
                    {
                        double temp = node.Value[0];
                        // Removing the value is what moves the next pass on and lets the loop end;
                        // without it the same values would be read forever.
                        node.Value.RemoveAt(0);
                        nodesWithTemperature[nodeId] = temp;
                    }
                }

                if (nodesWithTemperature.Count == 0)
                {
                    keepAddingBeistess = false;
                }
                else
                {
                    var data = new DataForBeiste
                        {
                            Nodes = nodesId,
                            LoadId = loadId,
                            ElementId = elementId,
                            NodesWithTemperature = nodesWithTemperature
                        };
                    result.Add(data);
                }
            }
            return result;
        }

        /// <summary>
        /// Missing levels are created on demand, so Add takes any new element, load case or node
        /// without prior setup.
        /// </summary>
        public void Add(int loadCaseId, IElementCard elementCard, int nodeId, double temperatureValue)
        {
            if (!tempOnNodesOnLoadsOnElements.ContainsKey(elementCard))
            {
                tempOnNodesOnLoadsOnElements[elementCard] = new Dictionary<int, Dictionary<int, List<double>>>();
            }
            if (!tempOnNodesOnLoadsOnElements[elementCard].ContainsKey(loadCaseId))
            {
                tempOnNodesOnLoadsOnElements[elementCard][loadCaseId] = new Dictionary<int, List<double>>();
            }
            if (!tempOnNodesOnLoadsOnElements[elementCard][loadCaseId].ContainsKey(nodeId))
            {
                tempOnNodesOnLoadsOnElements[elementCard][loadCaseId][nodeId] = new List<double>();
            }
            tempOnNodesOnLoadsOnElements[elementCard][loadCaseId][nodeId].Add(temperatureValue);
        }
    }
}
