/*
 * Accumulates elapsed seconds per key in a static dictionary that all instances share, guarded by
 * one lock. Each instance wraps its own Stopwatch and adds to its key on Stop. The RunAndProfile
 * helpers time a delegate and record the time even when it throws. The totals can be read back as
 * text or written to a file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry.Services.Triangle
{
    public class TriangleTimer
    {
        public static Dictionary<string, double> ElapsedInSeconds = new();
        static private object Lock = new();
        private Stopwatch _stopwatch;
        private readonly string _key;

        public TriangleTimer(string key)
        {
            _key = key;
            _stopwatch = new Stopwatch();
        }

        public void Start()
        {
            _stopwatch.Start();
        }

        /// <summary>
        /// A Stopwatch keeps a running total across Start and Stop pairs, so each Stop adds the
        /// whole cumulative time. For example, running 1 s, stopping, then running 2 s more and
        /// stopping records 1 + 3 = 4 seconds.
        /// </summary>
        public void Stop()
        {
            _stopwatch.Stop();
            TimeSpan elapsed = _stopwatch.Elapsed;

            lock (Lock)
            {
                if (!ElapsedInSeconds.ContainsKey(_key))
                {
                    ElapsedInSeconds.Add(_key, 0);
                }
                ElapsedInSeconds[_key] += elapsed.TotalSeconds;
            }
        }

        /// <summary>
        /// Returns the text "0" when nothing has been recorded for this key yet.
        /// </summary>
        public string GetTimeInSec()
        {
            lock (Lock)
            {
                if (ElapsedInSeconds.ContainsKey(_key))
                {
                    return $"{_key} elapsed time in sec: {ElapsedInSeconds[_key]:F1}";
                }
            }
            return $"0";
        }

        /// <summary>
        /// The finally block records the time even when the action throws, and the exception still
        /// propagates to the caller.
        /// </summary>
        public static void RunAndProfile(string key, Action action)
        {
            var timer = new TriangleTimer(key);
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
            }
        }

        public static T RunAndProfile<T>(string key, Func<T> action)
        {
            var timer = new TriangleTimer(key);
            T result = default;
            timer.Start();
            try
            {
                result = action();
            }
            finally
            {
                timer.Stop();
            }
            return result;
        }

        /// <summary>
        /// Overwrites any existing file. Holding the lock stops concurrent Stop calls from changing
        /// the dictionary while it is enumerated.
        /// </summary>
        public static void WriteResultsToFile(string filePath)
        {
            lock (Lock)
            {
                var lines = ElapsedInSeconds.Select(kvp => $"{kvp.Key}: {kvp.Value} seconds").ToList();
                File.WriteAllLines(filePath, lines);
            }
        }
    }
}
