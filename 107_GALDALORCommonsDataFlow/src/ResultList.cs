/*
 * A list of DataFlowEntry results with checks that report whether an entry is in it, at a given
 * index, near its end or in a given order. Each check finds entries by == through FindIndex or
 * Exists, writes an "Error:" line to the console when it fails, and returns a bool rather than
 * throwing. WriteResultLogToConsole waits a fixed time before printing every entry's name, as its
 * message says, to let the dataflow complete.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.DataFlow
{
    internal class ResultList : List<DataFlowEntry>
    {
        public bool IsAmongLast(DataFlowEntry objToCheck, int lastCount)
        {
            // FindIndex gives -1 when the entry is absent. The check passes when pos falls within
            // the final lastCount slots: with Count 5 and lastCount 3, positions 2 to 4 pass.
            int pos = this.FindIndex(x => objToCheck == x);
            if ((pos) >= this.Count - lastCount) return true;
            else
            {
                // The distance is counted from Count, so pos 0 in a list of 5 reports 5 places.
                var badPos = this.Count - pos;
                Console.WriteLine("Error: " + objToCheck.Name + " is " + badPos + " places from end of list! ");
                return false;
            }
        }

        public bool IsAtIndex(DataFlowEntry objToCheck, int index) 
        {
            // The indexer throws ArgumentOutOfRangeException when index is outside 0 to Count-1,
            // instead of returning false.
            var equals = (objToCheck == this[index]);
            if (!equals)
            {
                Console.WriteLine("Error: " + objToCheck.Name + " is not at index " + index);
            }
            return equals;
        }

        public bool IsInList(DataFlowEntry objToCheck)
        {
            var res = this.Exists(x => x == objToCheck);
            if (!res)
            {
                Console.WriteLine("Error: " + objToCheck.Name + " is not in list!");
            }
            return res;
        }

        public bool IsInSequence(DataFlowEntry first, DataFlowEntry second)
        {
            var firstpos = this.FindIndex(x => x == first);
            var secondpos = this.FindIndex(x => x == second);
            // Only a strictly smaller second index fails, so equal positions pass. A missing entry
            // has index -1, so it compares as coming before every entry that is present.
            if (secondpos < firstpos)
            {
                Console.WriteLine("Error: " + first.Name + " is not before " + second.Name + " in list!");
                return false;
            }
            else
            {
                return true;
            }
        }
        public bool IsInSequence(DataFlowEntry first, DataFlowEntry second, DataFlowEntry third)
        {
            var firstpos = this.FindIndex(x => x == first);
            var secondpos = this.FindIndex(x => x == second);
            var thirdpos = this.FindIndex(x => x == third);
            // Pairs are checked left to right, and only the first out-of-order pair is reported.
            if (secondpos < firstpos)
            {
                Console.WriteLine("Error: " + first.Name + " is not before " + second.Name + " in list!");
                return false;
            }
            else if (thirdpos < secondpos)
            {
                Console.WriteLine("Error: " + second.Name + " is not before " + third.Name + " in list!");
                return false;
            }
            else
            {
                return true;
            }
        }
        public bool IsInSequence(DataFlowEntry first, DataFlowEntry second, DataFlowEntry third, DataFlowEntry fourth)
        {
            var firstpos = this.FindIndex(x => x == first);
            var secondpos = this.FindIndex(x => x == second);
            var thirdpos = this.FindIndex(x => x == third);
            var fourthpos = this.FindIndex(x => x == fourth);
            if (secondpos < firstpos)
            {
                Console.WriteLine("Error: " + first.Name + " is not before " + second.Name + " in list!");
                return false;
            }
            else if (thirdpos < secondpos)
            {
                Console.WriteLine("Error: " + second.Name + " is not before " + third.Name + " in list!");
                return false;
            }
            else if (fourthpos < thirdpos)
            {
                Console.WriteLine("Error: " + third.Name + " is not before " + fourth.Name + " in list!");
                return false;
            }
            else
            {
                return true;
            }
        }

        public void WriteResultLogToConsole(int sleepInSeconds)
        {
            Console.WriteLine("WriteResultLogToConsole ...awaiting dataflow to complete in " + sleepInSeconds + "seconds");
            // Blocks the calling thread for sleepInSeconds times 1000 milliseconds before the list
            // is read; a value of 0 prints at once.
            System.Threading.Thread.Sleep(sleepInSeconds * 1000);
            Console.WriteLine("DataFlowService.ResultList:");
            // Names print in list order, the same order the sequence checks above test.
            foreach (var n in this)
            {
                Console.WriteLine(n.Name);
            }
            Console.WriteLine("End - ResultList");
        }
    }
}
