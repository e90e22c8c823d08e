/*
 * Runs a hydrostatic analysis for a referenced loading condition over a list of waterline heights
 * and keeps the results in memory. On update, an empty waterline list is seeded with the loading
 * condition's own waterline. One load case is then built per height, and each non-null result is
 * wrapped, sorted by waterline height, and stored. Any result height not yet listed is added back
 * to the waterline list. The stored results are dropped whenever a referenced object changes.
 * Output files are the XML files found under the run directory's HydrostaticProperties folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis;

[ConceptIndex(21)]
[ConceptMultiplicity(0, 0)]
[RequiredParent(typeof(AnalysesFolder))]
public class HydrostaticAnalysis : ResultsConcept, IDataSourceProvider, IInputOutputFileProvider, IRenderable
{
    /// <summary>
    /// Result cache: null until an update runs and cleared again by OnReferenceStateChanged.
    /// </summary>
    private List<HydrostaticResult>? uw;
    private ScriptableList<Length> ux;
    private Reference<LoadingCondition> loadingCondition;
    private Color color;

    public HydrostaticAnalysis()
    {
        ux = new ScriptableList<Length>(this, nameof(Waterlines));
    }

    public HydrostaticAnalysis(CompositeConcept parent, string name) : base(parent, name)
    {
        ux = new ScriptableList<Length>(this, nameof(Waterlines));
    }

    [RequiredReference]
    [Scriptable(true)]
    [DataMember]
    public Reference<LoadingCondition> LoadingCondition
    {
        get => loadingCondition;
        set => loadingCondition = value;
    }

    [XmlIgnore]
    public List<HydrostaticResult> Results
    {
        // A null cache yields a fresh empty list each time, so items added to it are not kept.
        get => uw ?? [];
        private set => uw = value;
    }

    [DataMember]
    [Scriptable(true)]
    public Color Color
    {
        get => color;
        set => color = value;
    }

    public ScriptableList<Length> Waterlines => ux;

    public IEnumerable<DataSource> GetDataSources()
    {
        yield break;
    }

    public IEnumerable<string> GetInputFiles()
    {
        yield break;
    }

    /// <summary>
    /// Lists XML files in subfolders too; yields nothing if the folder does not exist yet.
    /// </summary>
    public IEnumerable<string> GetOutputFiles()
    {
        DirectoryInfo runDirectory = new DirectoryInfo(GetPhysicalPath());
        var resultsDirectory = new DirectoryInfo(Path.Combine(runDirectory.FullName, "HydrostaticProperties"));
        if (resultsDirectory.Exists)
        {
            FileInfo[] files = resultsDirectory.GetFiles("*.xml", SearchOption.AllDirectories);
            foreach (FileInfo fileInfo in files)
            {
                yield return fileInfo.FullName;
            }
        }
    }

    public override void OnReferenceStateChanged(WorkspaceObject source)
    {
        // Clearing the cache makes Results empty until the next update rebuilds it.
        uw = null;
        base.OnReferenceStateChanged(source);
    }

    void IRenderable.Render(GALDALOR.Commons.Graphics.IGraphicsFactory factory, RenderContext context, RenderOptions options)
    {
    }

    protected override void UpdateCore(CancellationToken cancellationToken)
    {
        // Seeding happens only when no waterline is listed. If the loading condition also has no
        // waterline, the list stays empty and the early return below ends the update.
        if ((ux == null || ux.Count == 0) && loadingCondition.Value?.WaterLineZ != null)
        {
            ux.Add(loadingCondition.Value.WaterLineZ.Value);
        }

        // The cache is reset before the early return, so an update that cannot run leaves no stale
        // results behind.
        uw = new List<HydrostaticResult>();
        LoadingCondition lc = loadingCondition.Value;
        if (lc?.WaterLineZ == null)
        {
            return;
        }

        List<HydrostaticResult> unsortedResults = [];
        // Each waterline's load case adds one result. A load case whose result is null adds
        // nothing, so the result list can be shorter than the number of drafts.
        foreach (Length waterline in ux.ToList())
        {
            LoadCaseResults loadCaseResults = lc.CreateLoadCase(waterline)?.GetResults();
            if (loadCaseResults == null)
            {
                continue;
            }

            HydrostaticResult currentResult = new HydrostaticResult(loadCaseResults);
            unsortedResults.Add(currentResult);
        }

        if (unsortedResults.Count <= 0)
        {
            return;
        }

        // OrderBy is stable, so equal heights keep their input order. Example: waterlines 5 and 2
        // give stored results at 2, then 5.
        List<HydrostaticResult> results = unsortedResults.OrderBy(r => r.WaterlineZ).ToList();
        foreach (HydrostaticResult result in results)
        {
            uw.Add(result);
            // Each result's height comes from the load case, not from the input list. A reported
            // height that matches no listed waterline, such as 2.1 for an input of 2, is appended
            // to Waterlines.
            if (Waterlines.Contains(result.WaterlineZ))
            {
                continue;
            }

            Waterlines.Add(result.WaterlineZ);
        }

        ExportResults();
    }

    private void ExportResults()
    {
    }

    private enum LocalizationKeys
    {
        Results,
        RefreshResults
    }
}
