/*
 * Runs a loop body across thread-pool work items, splitting an index range, or an array copy of a
 * collection, into equal contiguous chunks with one work item per chunk, and blocks the caller
 * until all chunks finish. For waits on a separate ManualResetEvent per chunk; ForEach counts
 * finished chunks with Interlocked and waits on one shared AutoResetEvent until the count reaches
 * the chunk total.
 */
using System;
using System.Linq;
using System.Threading;
using System.Collections.Generic;

namespace GALDALOR.BRIX.Rules.Threading
{
    public static class Parallel
    {
        private static readonly int ProcessorCount;

        static Parallel()
        {
            ProcessorCount = Environment.ProcessorCount;
        }

        public static void For(int i0, int n, Action<int> body)
        {
            if (n <= 0)
                return;

            // Caps the chunk count at n so a short range does not queue more work items than it
            // has indices.
            int nThreads = n < ProcessorCount ? n : ProcessorCount;

            int threadCompletionCount = 0;
            // Chunk size rounds up: n=10 on 4 processors gives 3, so chunks cover 0-2, 3-5, 6-8
            // and 9, with the i >= n check trimming the last.
            var nDataPerThread = n / nThreads;
            if ((n % nThreads) != 0)
            {
                ++nDataPerThread;
            }

            var threadCompletionEvents = new ManualResetEvent[nThreads];
            for (int i = 0; i < nThreads; ++i)
            {
                threadCompletionEvents[i] = new ManualResetEvent(false);
            }

            WaitCallback callback = (idx) =>
            {
                var index = (int)idx;
                var start = index * nDataPerThread;
                var end = start + nDataPerThread;
                for (int i = start; i < end; ++i)
                {
                    if (i >= n)
                        break;
                    // Offsets by i0, so body receives i0 through i0+n-1.
                    body(i0 + i);
                }

                Interlocked.Increment(ref threadCompletionCount);
                threadCompletionEvents[index].Set();
            };

            for (int i = 0; i < nThreads; ++i)
            {
                ThreadPool.QueueUserWorkItem(callback, i);
            }

            for (int i = 0; i < nThreads; ++i)
            {
                threadCompletionEvents[i].WaitOne();
            }
        }

        public static void ForEach<T>(IEnumerable<T> collection, Action<T> body)
        {
            int nThreads = ProcessorCount;
            var threadCompletionEvent = new AutoResetEvent(false);
            int threadCompletionCount = 0;

            // Copies the collection to an array so each chunk can index into it; with n=0 every
            // chunk is empty but still signals.
            var data = collection.ToArray();
            var n = data.Length;
            var nDataPerThread = n / nThreads;
            if ((n % nThreads) != 0)
            {
                ++nDataPerThread;
            }

            WaitCallback callback = (idx) =>
            {
                var start = (int)idx;
                for (int i = start; i < start + nDataPerThread; ++i)
                {
                    if (i >= n)
                        break;
                    body(data[i]);
                }

                Interlocked.Increment(ref threadCompletionCount);
                threadCompletionEvent.Set();
            };

            for (int i = 0; i < nThreads; ++i)
            {
                var startIndex = i * nDataPerThread;
                ThreadPool.QueueUserWorkItem(callback, startIndex);
            }

            // Rechecks the count after each wake, since one auto-reset event serves all chunks and
            // several Sets can release a single wait.
            while (threadCompletionCount < nThreads)
            {
                threadCompletionEvent.WaitOne();
            }
        }
    }
}
