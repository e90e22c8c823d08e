/*
 * A thread-pool parallel loop. For walks an index range and ForEach walks a collection copied to
 * an array. Each cuts the work into contiguous chunks whose size is rounded up, queues them to the
 * ThreadPool and blocks the caller until every chunk has finished. Trailing chunks may be short or
 * empty, and body may run at the same time on several pool threads.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;

namespace GALDALOR.Commons.Geometry
{
    public static class Parallel
    {
        private static readonly Int32 ProcessorCount;

        static Parallel()
        {
            ProcessorCount = Environment.ProcessorCount;
        }

        public static void For(Int32 i0, Int32 n, Action<Int32> body)
        {
            if (n <= 0)
            {
                return;
            }

            // Small inputs get one chunk per item; otherwise there are twice as many chunks as
            // processors. Example: n = 10 on 4 processors gives 8 chunks of ceil(10/8) = 2. Chunks
            // 0 to 4 cover indices 0 to 9, and chunks 5 to 7 start past n and stop at once.
            Int32 nCores = (n < ProcessorCount) ? n : ProcessorCount * 2;

            Int32 threadCompletionCount = 0;
            Int32 nDataPerThread = n / nCores;

            if (n % nCores != 0)
            {
                nDataPerThread++;
            }

            ManualResetEvent[] threadCompletionEvents = new ManualResetEvent[nCores];
            for (Int32 i = 0; i < nCores; i++)
            {
                threadCompletionEvents[i] = new ManualResetEvent(false);
            }

            WaitCallback InnerWorkBody = (d) =>
            {
                var _i = (Int32)d;

                // Chunks are counted from zero and offset by i0, so body receives indices i0 to i0 + n - 1.
                Int32 start = _i * nDataPerThread;
                Int32 end = start + nDataPerThread;
                for (var i = start; i < end; i++)
                {
                    if (i >= n)
                    {
                        break;
                    }
                    body(i0 + i);
                }

                Interlocked.Increment(ref threadCompletionCount);
                threadCompletionEvents[_i].Set();
            };

            for (int i = 0; i < nCores; i++)
            {
                ThreadPool.QueueUserWorkItem(InnerWorkBody, i);
            }

            // Each chunk has its own event, so waiting on each in turn returns only after every
            // queued chunk has run.
            for (int i = 0; i < nCores; i++)
            {
                threadCompletionEvents[i].WaitOne();
            }
        }

        public static void ForEach<T>(IEnumerable<T> collection, Action<T> body)
        {
            Int32 nCores = ProcessorCount;
            AutoResetEvent threadCompletionEvent = new AutoResetEvent(false);
            Int32 threadCompletionCount = 0;
            T[] data = collection.ToArray();
            Int32 n = data.Length;
            // The chunk size is n / nCores rounded up. With n = 10 on 4 processors it is 3, so
            // chunks start at 0, 3, 6 and 9 and the last holds one item. An empty collection still
            // queues nCores empty chunks, and each of them signals.
            Int32 nDataPerThread = n / nCores;

            if (n % nCores != 0)
            {
                nDataPerThread++;
            }

            WaitCallback InnerWorkBody = (d) =>
            {
                var i0 = (Int32)d;

                for (var i = i0; i < i0 + nDataPerThread; i++)
                {
                    if (i >= n)
                    {
                        break;
                    }
                    body(data[i]);
                }

                Interlocked.Increment(ref threadCompletionCount);
                threadCompletionEvent.Set();
            };

            for (Int32 j = 0; j < nCores; j++)
            {
                Int32 i0 = j * nDataPerThread;
                ThreadPool.QueueUserWorkItem(InnerWorkBody, i0);
            }

            // Each worker increments the count before it sets the shared event. Re-checking the
            // count after every wake-up therefore cannot miss the last completion, even when
            // several signals fold into one.
            while (threadCompletionCount < nCores)
            {
                threadCompletionEvent.WaitOne();
            }
        }
    }
}
