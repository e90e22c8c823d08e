/*
 * Support code for Wasim runs: the file names a run uses, tracing helpers, and the task that hands
 * a solve context to the command setup. Further helpers wrap a run's results, build plot data
 * sources and plot models, and divide a run's frequencies into evenly spaced sections and groups
 * so it can be split into smaller runs. Frequencies are matched everywhere with an absolute
 * tolerance of 1e-9. The data source names set here are the keys the plot builder reads to pick a
 * force component.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;
using OxyPlot;
using OxyPlot.Series;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis
{
    // The Wasim support pieces a Wasim run is written against, written from its calls.

    /// <summary>
    /// The files of a Wasim run directory, of a Wasim-solve analysis's folder and of a load transfer's.
    /// </summary>
    public static class WasimFileNames
    {
        public const string InputFile = "WasimSetup.inp";
        public const string DatabaseFile = "WasimRun.log";
        public const string LoadTransferFile = "WasimLoadTransfer.g62";
        public const string MorisonLoadTransferFile = "WasimMorisonLoadTransfer.g62";
        public const string FourierInputFile = "WasimFourier.inp";
        public const string FourierRunsInputFile = "WasimFourierRuns.inp";
        public const string FourierLoadG1File = "WasimFourierG1.SIF";
        public const string StruInputFile = "WasimStru.inp";
        public const string SnapshotsInputFile = "snapshot.inp";
        public const string WasimLoadXResultFileName = "sectional_x.res";
        public const string WasimLoadYResultFileName = "sectional_y.res";
        public const string WasimLoadZResultFileName = "sectional_z.res";
    }

    public enum WasimMotionCategory { Surge, Sway, Heave, Roll, Pitch, Yaw, VesselMotion }

    public enum LoadCategory { Shear }

    public enum ForceCategory { ShearX, ShearY, ShearZ }

    public static class WasimLogging
    {
        public static void Trace(string message) => Write(TraceLevel.Verbose, message);

        public static void Warn(string message) => Write(TraceLevel.Warning, message);

        public static void Error(string message) => Write(TraceLevel.Error, message);

        /// <summary>
        /// The level's name becomes the trace category; for example, Warn with message x writes x
        /// under category Warning. Where it appears depends on the configured trace listeners.
        /// </summary>
        public static void Write(TraceLevel level, string message) => System.Diagnostics.Trace.WriteLine(message, level.ToString());
    }

    internal static class MessageHandling
    {
        public static TextReader ToReader(string message) => new StringReader(message);

        /// <summary>
        /// Returns the key's own text; a null key throws.
        /// </summary>
        public static string GetResourceString(object key) => key.ToString();
    }

    internal static class Messages
    {
        public static class Execution
        {
            public const string TheTaskTerminated = "The task terminated.";
        }
    }

    /// <summary>
    /// What a Wasim solve returned: its exit code and the messages for the run's log.
    /// </summary>
    public class WasimResultInfo
    {
        public int ExitCode { get; set; }

        public List<string> DatabaseLogMessages { get; set; } = new List<string>();
    }

    public class ExecutionTask
    {
        public object ExecutionResult { get; set; }
    }

    /// <summary>
    /// Stand-in for the Wasim solver start: no Wasim engine is on this machine, so a run starts nothing and its
    /// stopped callback never comes (the run reports that the task terminated).
    /// </summary>
    public class WasimCommandSetup
    {
        private readonly Action<WasimCommandSetup> stopped;

        public WasimCommandSetup(Action<WasimCommandSetup> stopped)
        {
            this.stopped = stopped;
        }

        public void Run(WasimRun run)
        {
        }

        public ExecutionTask Stop() => new ExecutionTask();
    }

    public class WasimOperationTask : IExecutableTask
    {
        private readonly WasimCommandSetup setup;

        public WasimOperationTask(WasimCommandSetup setup)
        {
            this.setup = setup;
        }

        public object Context { get; set; }

        /// <summary>
        /// Reads the run from the context argument, not from the Context property. A context of
        /// another type, or a run that is not a WasimRun, reaches Run as null.
        /// </summary>
        public void Execute(IScope scope, object context) => setup.Run((context as WasimSolveContext)?.Run as WasimRun);
    }

    public static class DatabaseUpdater
    {
        /// <summary>
        /// Creates the file if it is missing and appends the messages at its end; null messages are
        /// treated as none.
        /// </summary>
        public static void ApplyResults(string databasePath, IEnumerable<string> messages) => File.AppendAllLines(databasePath, messages ?? Enumerable.Empty<string>());
    }

    public class NonExecutableException : ConceptException
    {
        /// <summary>
        /// The message is prefixed with the concept's name and a colon.
        /// </summary>
        public NonExecutableException(Concept concept, string message) : base($"{concept.Name}: {message}")
        {
        }
    }

    internal static class ModelTool
    {
        /// <summary>
        /// The failure is deferred: creating the task succeeds, and only executing it throws
        /// NonExecutableException for the concept.
        /// </summary>
        public static IExecutableTask CreateInvalidTask(Concept concept, string message) => new InvalidTask(concept, message);

        private class InvalidTask : IExecutableTask
        {
            private readonly Concept concept;
            private readonly string message;

            public InvalidTask(Concept concept, string message)
            {
                this.concept = concept;
                this.message = message;
            }

            public void Execute(IScope scope, object context) => throw new NonExecutableException(concept, message);
        }
    }

    internal static class ConceptHelpers
    {
        /// <summary>
        /// The base gets a trailing separator so that Uri treats it as a folder. For example, base
        /// C:\runs and path C:\runs\a\b.inp give a\b.inp; without the separator the result would be
        /// runs\a\b.inp. Escapes such as %20 are undone, and the URI's slashes are turned back into
        /// the system separator.
        /// </summary>
        public static string GetRelativePath_min(string path, string basePath)
            => Uri.UnescapeDataString(new Uri(Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar)
                .MakeRelativeUri(new Uri(Path.GetFullPath(path))).ToString()).Replace('/', Path.DirectorySeparatorChar);

        public static WorkspaceBase GetParameterizedDocument(this Concept concept) => concept.GetWorkspace();
    }

    internal class TimeConverter
    {
        public string ConvertToString(Time value) => value.ToString();
    }

    internal static class Guard
    {
        public static void NotNullOrWhiteSpace(string value, string name)
        {
            // Null, empty and all-whitespace values throw, with name given as the parameter name.
            if (string.IsNullOrWhiteSpace(value))
                throw new ArgumentException($"{name} is empty.", name);
        }
    }

    /// <summary>
    /// Stand-in for the Wasim input editor: the input file opens in the program the system gives its type.
    /// </summary>
    internal static class O2dSetup
    {
        /// <summary>
        /// UseShellExecute lets the shell open a document by its file type; without it, the path
        /// would be started as an executable.
        /// </summary>
        public static void OpenFile(string path) => Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
    }

    /// <summary>
    /// A run's motion results, with the run they belong to.
    /// </summary>
    public class WasimRunResponses : List<WasimResponseResults>
    {
        public WasimRunResponses(WasimRun run, IEnumerable<WasimResponseResults> results) : base(results)
        {
            Run = run;
        }

        public WasimRun Run { get; }

        /// <summary>
        /// Returns this same list, whatever includeAll is.
        /// </summary>
        public WasimRunResponses ListForAllArrays(bool includeAll = true) => this;

        // A run with results holds one keeper per frequency it was run with.
        public IEnumerable<FrequencyKeeper> ToKeepers()
            => Count == 0 ? Enumerable.Empty<FrequencyKeeper>()
                : Run.FrequencyList.Select(f => Run.GetWasimSolveAnalysis().CreateFrequencyKeeper(f.Frequency, Run.WaveDirection)).OrderBy(k => k.Frequency.Hz);
    }

    public static class WasimRunHelper
    {
        /// <summary>
        /// When hasValidResults is false, no file is read and the result is empty but still tied to
        /// the run.
        /// </summary>
        public static WasimRunResponses GetWasimResponseResults(string directory, bool hasValidResults, WasimRun run)
            => new WasimRunResponses(run, hasValidResults ? WasimMotionResultsReader.Read(run.MotionResultFilePath) : new List<WasimResponseResults>());

        public static PlotModel GetPlotModelFromDataSources(WasimRun run, IEnumerable<DataSource> sources)
        {
            var model = new PlotModel { Title = run.Name };
            foreach (var source in sources)
            {
                var series = new OxyPlot.Series.LineSeries { Title = source.Title };
                // Only the last sectional result is plotted. Items of any other type, or an empty
                // list, leave the series empty, but the series is still added.
                var last = (source.Items as List<WasimSectionalLoadsResults>)?.LastOrDefault();
                // The x value is the section number counted from 1. The source's Name picks the
                // force: ShearX gives surge, ShearY gives sway, and anything else gives heave.
                for (int i = 0; last != null && i < last.SectionForces.Count; i++)
                    series.Points.Add(new DataPoint(i + 1, source.Name == nameof(ForceCategory.ShearX) ? last.SectionForces[i].SurgeForce.Value
                        : source.Name == nameof(ForceCategory.ShearY) ? last.SectionForces[i].SwayForce.Value : last.SectionForces[i].HeaveForce.Value));
                model.Series.Add(series);
            }

            return model;
        }

        /// <summary>
        /// All motion sources share the run's response results; only Name and Title tell the
        /// channels apart.
        /// </summary>
        private static DataSource MotionSource(WasimRun run, string name)
            => new DataSource { Name = name, Title = $"{run.Name} {name}", Items = run.GetWasimResponseResults(), CanPlot = true };

        public static DataSource GetRaoDataSource(this WasimRun run, WasimMotionCategory category) => MotionSource(run, category.ToString());

        public static DataSource GetWaveElevationDataSource(this WasimRun run) => MotionSource(run, "WaveElevation");

        public static DataSource GetWaveElevationDataSourceZeroImag(this WasimRun run) => MotionSource(run, "WaveElevationZeroImag");

        public static DataSource GetWaveElevationDataSourceUnitDir(this WasimRun run) => MotionSource(run, "WaveElevationUnitDir");

        public static DataSource GetWaveDirectionDataSource(this WasimRun run) => MotionSource(run, "WaveDirection");

        /// <summary>
        /// Name is the force's name, which GetPlotModelFromDataSources reads to pick the surge,
        /// sway or heave force.
        /// </summary>
        public static DataSource GetLoadCrossSectionResultData(this WasimRun run, List<HydroModeling.LoadCrossSections> loadCrossSections, LoadCategory load, ForceCategory force)
            => new DataSource
            {
                Name = force.ToString(), Title = $"{run.Name} {load} {force}", CanPlot = true,
                Items = force == ForceCategory.ShearX ? run.SectionalXResultForPlotting : force == ForceCategory.ShearY ? run.SectionalYResultForPlotting : run.SectionalZResultForPlotting
            };
    }

    internal static class FrequencyHelper
    {
        // Sorted frequencies cut where their spacing changes: each section is evenly spaced.
        public static List<List<double>> SortIntoSections(List<double> frequencies)
        {
            // The input list is not changed. For example, 3, 1, 2, 5, 7 sorts to 1, 2, 3, 5, 7 and
            // splits into [1, 2, 3] and [5, 7], because the step 5 - 3 differs from the spacing 1
            // by more than 1e-9. Empty input gives no sections.
            var sorted = frequencies.OrderBy(f => f).ToList();
            var sections = new List<List<double>>();
            for (int i = 0; i < sorted.Count; i++)
            {
                var section = sections.LastOrDefault();
                // A section holding one value takes the next value unconditionally, since its
                // spacing is not yet known. A duplicate differs from a non-zero spacing and so
                // starts a new section; for example, 1, 2, 2 gives [1, 2] and [2].
                if (section == null || (section.Count > 1 && Math.Abs(sorted[i] - section[section.Count - 1] - (section[1] - section[0])) > 1e-9))
                    sections.Add(section = new List<double>());
                section.Add(sorted[i]);
            }

            return sections;
        }

        // Each keeper's group in its section: every third frequency shares a group (three times the spacing).
        public static List<int> AssignFrequencyGroups(List<FrequencyKeeper> keepers, List<List<double>> sections)
            => keepers.Select(k => sections.Select(s => s.FindIndex(f => Math.Abs(f - k.Frequency.Value) < 1e-9)).First(i => i >= 0) % 3).ToList();

        /// <summary>
        /// Gives the index of the first keeper within 1e-9 of the frequency, or -1 if there is
        /// none.
        /// </summary>
        public static int FindIndex(List<FrequencyKeeper> keepers, double frequency) => keepers.FindIndex(k => Math.Abs(k.Frequency.Value - frequency) < 1e-9);
    }

    internal static class SplitWasimRunHelper
    {
        public static string GenerateNewRunName(string name) => name + "_Split";

        /// <summary>
        /// Tries name1, name2 and so on until one is not the name of a child concept; for example,
        /// if Run1 is taken the result is Run2. It always returns true.
        /// </summary>
        public static bool GetUniqueName(string application, string name, CompositeConcept parent, out string newName)
        {
            var names = new HashSet<string>(parent.GetChildren().OfType<Concept>().Select(c => c.Name));
            int n = 1;
            while (names.Contains(newName = $"{name}{n}"))
                n++;
            return true;
        }

        // A new run of the section's keepers of one group (every third from startIndex), which moves on to the next group.
        public static void SplitNewManually(WasimRun run, WasimRunFolder folder, string name, List<FrequencyKeeper> keepers, ref int startIndex, int count, int section)
        {
            // offset is startIndex measured from where the keepers' first frequency sits in the
            // run's list; for example, a first keeper at index 4 and startIndex 5 give offset 1.
            var offset = startIndex - FrequencyHelper.FindIndex(run.FrequencyKeepers, keepers[0].Frequency.Value);
            var split = new WasimRun(folder, $"{name}_{section}_{offset}") { WasimRunType = run.WasimRunType, WaveDirection = run.WaveDirection };
            // Takes those of the first count keepers whose position has the same remainder mod 3
            // as offset; for example, offset 1 picks positions 1, 4 and 7.
            split.FrequencyList.AddRange(keepers.Where((k, i) => i < count && i % 3 == offset % 3).Select(k => new FrequencyPeriodItem(k.WaveFrequency)));
            // Advances the caller's index, so the next call makes the run for the next group.
            startIndex++;
        }
    }
}
