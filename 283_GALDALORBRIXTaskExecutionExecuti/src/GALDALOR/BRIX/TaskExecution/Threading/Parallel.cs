using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GALDALOR.BRIX.TaskExecution.Threading
{
    /// <summary>
    /// This helper works on the ThreadPool and shares its name with the TPL class. The namespace
    /// imported decides which one a caller gets.
    /// </summary>
    public static class Parallel
    {
        private static readonly int ProcessorCount;

        static Parallel()
        {
            ProcessorCount = Environment.ProcessorCount;
        }

        /// <summary>
        /// Indexes run from i0 to i0 + n - 1, and the call blocks until every chunk has finished.
        /// </summary>
        public static void For(int i0, int n, Action<int> body)
        {
            int c = ProcessorCount;
            int threadCompletionCount = 0;

            // Example: with n = 10 and 4 processors, each chunk holds 2 items, and the chunk count
            // becomes 5, covering 0 to 9. With n = 3, the chunk size becomes 1 and c becomes 3.
            int nDataPerThread = n / c;
            if (nDataPerThread == 0)
                nDataPerThread = 1;
            c = (n + nDataPerThread - 1) / nDataPerThread;

            // Allocate a thread completion event for each thread.
            var threadCompletionEvents = new ManualResetEvent[c];
            for (int i = 0; i < c; ++i)
                threadCompletionEvents[i] = new ManualResetEvent(false);

            // Launch each worker thread.
            var d = (WaitCallback) delegate(object o)
                                   {
                                       int threadNum = (int) o;
                                       int stop = threadNum*nDataPerThread + nDataPerThread;
                                       int start = threadNum*nDataPerThread;

                                       for (int j = start; j < stop; j++)
                                       {
                                           // The last chunks can extend past n, so they stop
                                           // early.
                                           if (j >= n)
                                               break;
                                           body(i0 + j);
                                       }

                                       // Signal that this thread is finished.
                                       Interlocked.Increment(ref threadCompletionCount);
                                       threadCompletionEvents[threadNum].Set();
                                   };

            for (int i = 0; i < c; ++i)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(d), i);
            }

            // Waiting on every event means body has finished for all indexes before the call
            // returns.
            for (int i = 0; i < c; ++i)
                threadCompletionEvents[i].WaitOne();
        }

        /// <summary>
        /// Processes each item of an enumerable collection on the thread pool, splitting
        /// the items into chunks, and waits until all items have been processed.
        /// </summary>
        /// <typeparam name="T">The type to iterate on.</typeparam>
        /// <param name="collection">The collection of items to process.</param>
        /// <param name="body">The function to execute.</param>
        public static void ForEach<T>(IEnumerable<T> collection, Action<T> body)
        {
            int c = ProcessorCount;
            var threadCompletionEvent = new AutoResetEvent(false);
            int threadCompletionCount = 0;
            // The collection is copied once, so it is enumerated a single time, before any work is
            // queued.
            var data = collection.ToArray();
            var n = data.Length;

            int nDataPerThread = n/c;
            if (nDataPerThread == 0)
                nDataPerThread = 1;
            c = (n + nDataPerThread - 1) / nDataPerThread;
          
            var ts = new WaitCallback(delegate(object o)
            {
                var s = (int) o;
                // The state passed in is the chunk's start index, not its chunk number.
                for (int j = s; j < s + nDataPerThread; j++)
                {
                    if (j >= n)
                        break;
                    body(data[j]);
                }

                // Signal that this thread is finished.
                Interlocked.Increment(ref threadCompletionCount);
                threadCompletionEvent.Set();
            });

            // Launch each worker thread.
            for (var i = 0; i < c ; ++i)
            {
                var c1 = i;
                ThreadPool.QueueUserWorkItem(ts, c1*nDataPerThread);
            }

            // One AutoResetEvent is shared by all chunks, and signals can merge. The counter, not
            // the number of wakeups, decides when every chunk is done.
            while (threadCompletionCount < c)
            {
                threadCompletionEvent.WaitOne();
            }
        }
    }
}
