using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.Plugin.Container.Helpers
{
    /// <summary>
    /// One line of a text file in a diff; lines compare by their text.
    /// </summary>
    public class TextLine : IComparable
    {
        public TextLine(string line)
        {
            Line = line;
        }

        public string Line { get; }

        public int CompareTo(object obj)
        {
            return string.CompareOrdinal(Line, ((TextLine)obj).Line);
        }
    }

    /// <summary>
    /// A run of Length items: unchanged, replaced, only in the source or only in the destination,
    /// starting at SourceIndex and DestIndex.
    /// </summary>
    public class DiffResultSpan
    {
        public DiffResultSpan(DiffResultSpanStatus status, int destIndex, int sourceIndex, int length)
        {
            Status = status;
            DestIndex = destIndex;
            SourceIndex = sourceIndex;
            Length = length;
        }

        public DiffResultSpanStatus Status { get; }

        public int DestIndex { get; }

        public int SourceIndex { get; }

        public int Length { get; }
    }

    /// <summary>
    /// Compares two lists: finds the longest run of equal items in the ranges still to match,
    /// then matches the parts before and after it the same way. DiffReport gives the spans in
    /// order; a change where both sides have items is reported as a replace of the shorter length
    /// followed by the rest as a deletion or an addition.
    /// </summary>
    public class DiffEngine
    {
        private IDiffList _source;
        private IDiffList _dest;
        private DiffEngineLevel _level = DiffEngineLevel.FastImperfect;
        private readonly List<DiffResultSpan> _matches = new List<DiffResultSpan>();

        /// <summary>
        /// Runs the comparison and returns the seconds it took. FastImperfect skips past a run
        /// once found, Medium skips half of it, SlowPerfect tries every start.
        /// </summary>
        public double ProcessDiff(IDiffList source, IDiffList destination, DiffEngineLevel level)
        {
            _level = level;
            DateTime start = DateTime.Now;
            _source = source;
            _dest = destination;
            _matches.Clear();
            if (source.Count() > 0 && destination.Count() > 0)
            {
                ProcessRange(0, destination.Count() - 1, 0, source.Count() - 1);
            }
            return (DateTime.Now - start).TotalSeconds;
        }

        private void ProcessRange(int destStart, int destEnd, int sourceStart, int sourceEnd)
        {
            int bestDest = -1, bestSource = -1, bestLength = 0;
            for (int d = destStart; d <= destEnd && destEnd - d + 1 > bestLength; d++)
            {
                int longestHere = 0;
                for (int s = sourceStart; s <= sourceEnd && sourceEnd - s + 1 > bestLength; s++)
                {
                    int length = 0;
                    while (d + length <= destEnd && s + length <= sourceEnd
                           && _dest.GetByIndex(d + length).CompareTo(_source.GetByIndex(s + length)) == 0)
                    {
                        length++;
                    }
                    longestHere = Math.Max(longestHere, length);
                    if (length > bestLength)
                    {
                        bestDest = d;
                        bestSource = s;
                        bestLength = length;
                    }
                }
                if (_level == DiffEngineLevel.FastImperfect && longestHere > 1)
                {
                    d += longestHere - 1;
                }
                else if (_level == DiffEngineLevel.Medium && longestHere > 2)
                {
                    d += longestHere / 2;
                }
            }
            if (bestLength == 0)
            {
                return;
            }
            _matches.Add(new DiffResultSpan(DiffResultSpanStatus.NoChange, bestDest, bestSource, bestLength));
            if (destStart < bestDest && sourceStart < bestSource)
            {
                ProcessRange(destStart, bestDest - 1, sourceStart, bestSource - 1);
            }
            if (bestDest + bestLength <= destEnd && bestSource + bestLength <= sourceEnd)
            {
                ProcessRange(bestDest + bestLength, destEnd, bestSource + bestLength, sourceEnd);
            }
        }

        /// <summary>The spans of the last comparison, in order (DiffResultSpan items).</summary>
        public ArrayList DiffReport()
        {
            var report = new ArrayList();
            int dest = 0, source = 0;
            foreach (DiffResultSpan match in _matches.OrderBy(m => m.DestIndex))
            {
                AddChanges(report, dest, match.DestIndex, source, match.SourceIndex);
                report.Add(match);
                dest = match.DestIndex + match.Length;
                source = match.SourceIndex + match.Length;
            }
            AddChanges(report, dest, _dest.Count(), source, _source.Count());
            return report;
        }

        private static void AddChanges(ArrayList report, int destStart, int destEnd, int sourceStart, int sourceEnd)
        {
            int destLength = destEnd - destStart;
            int sourceLength = sourceEnd - sourceStart;
            int replaced = Math.Min(destLength, sourceLength);
            if (replaced > 0)
            {
                report.Add(new DiffResultSpan(DiffResultSpanStatus.Replace, destStart, sourceStart, replaced));
            }
            if (destLength > replaced)
            {
                report.Add(new DiffResultSpan(DiffResultSpanStatus.AddDestination, destStart + replaced, -1, destLength - replaced));
            }
            else if (sourceLength > replaced)
            {
                report.Add(new DiffResultSpan(DiffResultSpanStatus.DeleteSource, -1, sourceStart + replaced, sourceLength - replaced));
            }
        }
    }
}
