/*
 * Converts Sesam set definitions into named Nastran groups whose node and element members are
 * stored as inclusive ranges of target ids. For each Tdsetnam, the Gsetmemb cards sharing its set
 * reference are split into node and element members by their type field. The members are mapped
 * through the numbering objects, then sorted, deduplicated and collapsed into runs of consecutive
 * ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Common.Services.Common;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.RigidElements;
using GALDALOR.Sesam.Converters.Ses;
using GALDALOR.Sesam.Converters.Sesam.Sif.Constraints;
using GALDALOR.Sesam.Converters.Sesam.Sif.IdentificationData;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sets;

namespace GALDALOR.Sesam.Converters.SesamToNastran
{
    public class SetConverter
    {
        private readonly INumbering elementsNumbering;
        private readonly INumbering nodesNumbering;

        public SetConverter(INumbering nodesNumbering, INumbering elementsNumbering)
        {
            this.nodesNumbering = nodesNumbering;
            this.elementsNumbering = elementsNumbering;
        }

        public void ConvertSetToGroup(CardContainer<Tdsetnam> tdsetnamsToConvert, CardContainer<Gsetmemb> gsetmembsToConvert, List<Group> nastranGroups)
        {
            foreach (var tdsetNam in tdsetnamsToConvert)
            {
                try
                {
                    var group = new Group
                                    {
                                        Name = tdsetNam.Setname
                                    };

                    // Isref links the set name to Gsetmemb cards through their ISREF field.
                    var setId = tdsetNam.Isref;
                    var nodeIds = GetIdsOfType(gsetmembsToConvert, setId, SetType.Node);
                    var elementIds = GetIdsOfType(gsetmembsToConvert, setId, SetType.Element);
                   
                    SaveRangesInGroup(nodeIds, elementIds, group);

                    nastranGroups.Add(group);
                }
                catch (Exception e)
                {
                    // Any failure is rethrown with the offending Tdsetnam attached.
                    throw new CardConversionException<Tdsetnam>(tdsetNam, tdsetnamsToConvert, e);
                }
            }
        }

        /// <summary>
        /// Node ranges go to Node1 and Node2, element ranges to Eid1 and Eid2, with matching
        /// indices forming each begin and end pair.
        /// </summary>
        private void SaveRangesInGroup(IEnumerable<int> nodeIds, IEnumerable<int> elementIds, Group group)
        {
            List<int> beginningsOfRange;
            List<int> endingsOfRange;
            CreateRangesFromSets(nodesNumbering, nodeIds, out beginningsOfRange, out endingsOfRange);

            group.Node1 = beginningsOfRange;
            group.Node2 = endingsOfRange;

            CreateRangesFromSets(elementsNumbering, elementIds, out beginningsOfRange, out endingsOfRange);
            group.Eid1 = beginningsOfRange;
            group.Eid2 = endingsOfRange;
        }

        /// <summary>
        /// Flattens the member lists of every matching Gsetmemb card, so one set may span several
        /// cards; evaluation is lazy.
        /// </summary>
        private static IEnumerable<int> GetIdsOfType(CardContainer<Gsetmemb> gsetmembsToConvert, int setId, SetType type)
        {
            return from isref in gsetmembsToConvert
                   where isref.ISREF == setId && isref.ISTYPE == (int)type
                   from gset in isref.IRMEMB
                   select gset;
        }

        /// <summary>
        /// Counts how many entries after start continue a run of values rising by one; for
        /// [3,4,5,9] with start 0 it stops at index 3 and returns 2.
        /// </summary>
        private static int FindRangeLength(IList<int> list, int start)
        {
            var i = start + 1;
            while (i < list.Count && list[i] == list[i - 1] + 1)
            {
                i++;
            }
            return i - start - 1;
        }

        /// <summary>
        /// Example: internal ids mapping to target ids 7, 3, 4, 4 and 5 become [3,4,5,7], giving
        /// the ranges 3 to 5 and 7 to 7. A lone id gives a range whose begin equals its end, and
        /// empty input leaves both lists empty.
        /// </summary>
        public static void CreateRangesFromSets(INumbering numbering, IEnumerable<int> internalIds, out List<int> beginningsOfRange, out List<int> endingsOfRange)
        {
            beginningsOfRange = new List<int>();
            endingsOfRange = new List<int>();
            // Distinct drops repeated target ids, which would otherwise break a run because equal
            // neighbours fail the plus-one test.
            var sortedSetIds = internalIds.Select(numbering.GetTargetId).OrderBy(id=>id).Distinct().ToList();
            var i = 0;
            while (i < sortedSetIds.Count)
            {
                var rangeLength = FindRangeLength(sortedSetIds, i);
                SaveRange(beginningsOfRange, endingsOfRange, sortedSetIds, i, i + rangeLength);
                // Moves to the first index past the run just saved.
                i = i + rangeLength + 1;
            }
        }

        private static void SaveRange(IList<int> beginningsOfRange, IList<int> endingsOfRange, List<int> sortedRange, int start, int end)
        {
            beginningsOfRange.Add(sortedRange[start]);
            endingsOfRange.Add(sortedRange[end]);
        }
    }
}
