/*
 * Loads the stiffener summary table for one cross-section result and prepares typed access to its
 * rows. The constructor first fetches the table through a tree node definition. When no table is
 * found it stops early, leaving the getters, concept provider and dictionary null. Otherwise it
 * builds property getters from the runtime type of the first row. It then maps each row to its
 * Stiffener through a ConceptProvider keyed on the panel and stiffener script ID columns. Callers
 * look up a row in dictStiffenerObjrow and read its values through the valueGetter delegates.
 */
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model;
using GALDALOR.Nauticus.RuleInprocService.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Extensions;
using GALDALOR.Nauticus.RuleInprocService.RuleInterface;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Helpers;

/// <summary>
/// Helper class to display stifferner summary data.
/// </summary>
public class StiffenerSummaryHelper
{
    /// <summary>
    /// The table containing the stiffener results.
    /// </summary>
    public IResultsTable? stiffenerResults;

    /// <summary>
    /// Resolves a Stiffener from a result row; it is set only when a table was found.
    /// </summary>
    public ConceptProvider? conceptProvider;

    /// <summary>
    /// Maps each Stiffener to its result row. Add throws if two rows resolve to the same stiffener,
    /// so the table must hold one row per stiffener.
    /// </summary>
    public Dictionary<Stiffener, object> dictStiffenerObjrow;

    // Value getters
    public Func<object, double> valueGetter_Z_act_net;
    public Func<object, double> valueGetter_Z_loc_net;
    public Func<object, double> valueGetter_I_act_buc_net;
    public Func<object, double> valueGetter_I_buc_req_net;
    public Func<object, double> valueGetter_tw_loc_gr;
    public Func<object, double> valueGetter_tw_min_gr;
    public Func<object, double> valueGetter_tw_slend_gr;
    public Func<object, double> valueGetter_tf_min_gr;
    public Func<object, double> valueGetter_tf_slend_gr;
    public Func<object, double> valueGetter_bf_slend_gr;
    /// <summary>
    /// These two getters read the Stiffener and Panel text columns of a row.
    /// </summary>
    public Func<object, string> valueGetterStiffener;
    public Func<object, string> valueGetterPanel;

    // Property infos
    public PropertyInfo StiffenerInfoProposedStiffSize;


    /// <summary>
    /// Creates a new instance of the StiffenerSummaryHelper class.
    /// </summary>
    /// <param name="resultPos">The cross section result.</param>
    /// <param name="isTransverseStiffeners">Transverse stiffeners or not.</param>
    public StiffenerSummaryHelper(CrossSectionResult resultPos, bool isTransverseStiffeners)
    {
        // Fills stiffenerResults, which every later step depends on.
        GetResultTable(resultPos, isTransverseStiffeners);

        if (stiffenerResults == null)
        {
            return;
        }

        // The getters are built from the first row's runtime type, so all rows are read as that
        // type.
        Type? stiffenerResultsInfo = stiffenerResults.DataSet.FirstOrDefault()?.GetType();

        CreateValueGetters(resultPos, stiffenerResultsInfo);

        // Receives the result's concept map, the two script ID column names and the row type, and
        // resolves a Stiffener from each row in the loop below.
        conceptProvider = new ConceptProvider(
            resultPos.ConceptMap, 
            "PanelScriptID", 
            "StiffenerScriptID", 
            stiffenerResultsInfo);

        dictStiffenerObjrow = new Dictionary<Stiffener, object>();

        foreach (var objRow in stiffenerResults.DataSet)
        {
            var stiffener = conceptProvider.GetConcept<Stiffener>(objRow);
            dictStiffenerObjrow.Add(stiffener, objRow);
        }
    }

    private void GetResultTable(CrossSectionResult resultPos, bool isTransverseStiffeners)
    {
        TreeNodeDefinition? treeNodeDefinition = null;

        // Longitudinal and transverse stiffeners differ only in the node name and in the data set
        // names: StiffenerSummary with metaStiffenerSummary, or TRVStiffenerSummary with
        // metaTrvStiffenerSummary.
        if (!isTransverseStiffeners)
        {
            treeNodeDefinition = new ScantlingResultSplitAmongPanelsNodeDefinition(
                new ScantlingNodeDescriptor(
                    ScantlingType.Stiffener,
                    NodeRole.DefaultResultNode | NodeRole.DefaultScantlingTypeNode),
                name: @$"Stiffeners ({resultPos.FramePos})",
                pathTemplate: @"Summary/{CrossSectionName}/{PanelScriptId}",
                dataSetName: @"StiffenerSummary",
                metaDataSetName: @"metaStiffenerSummary",
                panelScriptIdColumnName: "PanelScriptID",
                scantlingScriptIdColumnName: "StiffenerScriptID",
                detailScriptIdColumnName: "",
                xPositionInmm: resultPos.XPositionInmm, filterResults: false);
        }
        else
        {
            treeNodeDefinition = new ScantlingResultSplitAmongPanelsNodeDefinition(
                new ScantlingNodeDescriptor(
                    ScantlingType.Stiffener,
                    NodeRole.DefaultResultNode | NodeRole.DefaultScantlingTypeNode),
                name: @$"Transverse Stiffeners ({resultPos.FramePos})",
                pathTemplate: @"Summary/{CrossSectionName}/{PanelScriptId}",
                dataSetName: @"TRVStiffenerSummary",
                metaDataSetName: @"metaTrvStiffenerSummary",
                panelScriptIdColumnName: "PanelScriptID",
                scantlingScriptIdColumnName: "StiffenerScriptID",
                detailScriptIdColumnName: "",
                xPositionInmm: resultPos.XPositionInmm, filterResults: false);
        }

        // Only the first tree node's table is used. If no nodes are produced, stiffenerResults
        // ends up null and the constructor returns early.
        var treeNodes = treeNodeDefinition.GetTreeNodes(resultPos.Results, resultPos.ConceptMap);

        // Get all stiffeners from CrossSectionResult
        stiffenerResults = ((ScantlingResultNode?)treeNodes.FirstOrDefault())?.GetTable();
    }

    private void CreateValueGetters(CrossSectionResult resultPos, Type? stiffenerResultsInfo)
    {
        // Names are chosen by rule category, but only the buckling inertia names differ. CSR_Tank
        // reads I_act_buc_net and I_buc_req_net, while other categories read I_buc_req for both
        // inertia getters. All other names are the same in either case.
        var isZactNetExists = resultPos.RuleCategory == RuleCategories.CSR_Tank;
        string valueNameZact     = isZactNetExists ? "Z_net" : "Z_net";
        var valueNameZReq        = isZactNetExists ? "Z_loc_req" : "Z_loc_req";
        var valueNameIbAct       = isZactNetExists ? "I_act_buc_net" : "I_buc_req";
        var valueNameIbReq       = isZactNetExists ? "I_buc_req_net" : "I_buc_req";
        var valueNameTwLocGr     = isZactNetExists ? "tw_loc_req" : "tw_loc_req";
        var valueNameTwMinGr     = isZactNetExists ? "tw_min_req" : "tw_min_req";
        var valueNameTwSlendGr   = isZactNetExists ? "tw_slend_req" : "tw_slend_req";
        var valueNameTfMinGr     = isZactNetExists ? "tf_min_req" : "tf_min_req";
        var valueNameTfSlendGr   = isZactNetExists ? "tf_slend_req" : "tf_slend_req";
        var valueNameBfSlendGr   = isZactNetExists ? "bf_slend_req" : "bf_slend_req";
        var valueNameRefStiffner = isZactNetExists ? "Stiffener" : "Stiffener";
        var valueNameRefPanel    = isZactNetExists ? "Panel" : "Panel";
        var valueNametStiffSize  = isZactNetExists ? "ProposedStiffSize" : "ProposedStiffSize";

        // Data for value getter
        valueGetter_Z_act_net         = PropertyGettersCache<double>.GetDelegate(stiffenerResultsInfo, valueNameZact);
        // Field names and property names differ: valueGetter_Z_act_net reads Z_net,
        // valueGetter_Z_loc_net reads Z_loc_req, and each _gr getter reads the matching _req
        // property.
        valueGetter_Z_loc_net         = PropertyGettersCache<double>.GetDelegate(stiffenerResultsInfo, valueNameZReq);
        valueGetter_I_act_buc_net     = PropertyGettersCache<double>.GetDelegate(stiffenerResultsInfo, valueNameIbAct);
        valueGetter_I_buc_req_net     = PropertyGettersCache<double>.GetDelegate(stiffenerResultsInfo, valueNameIbReq);
        valueGetter_tw_loc_gr         = PropertyGettersCache<double>.GetDelegate(stiffenerResultsInfo, valueNameTwLocGr);
        valueGetter_tw_min_gr         = PropertyGettersCache<double>.GetDelegate(stiffenerResultsInfo, valueNameTwMinGr);
        valueGetter_tw_slend_gr       = PropertyGettersCache<double>.GetDelegate(stiffenerResultsInfo, valueNameTwSlendGr);
        valueGetter_tf_min_gr         = PropertyGettersCache<double>.GetDelegate(stiffenerResultsInfo, valueNameTfMinGr);
        valueGetter_tf_slend_gr       = PropertyGettersCache<double>.GetDelegate(stiffenerResultsInfo, valueNameTfSlendGr);
        valueGetter_bf_slend_gr       = PropertyGettersCache<double>.GetDelegate(stiffenerResultsInfo, valueNameBfSlendGr);
        valueGetterStiffener          = PropertyGettersCache<string>.GetDelegate(stiffenerResultsInfo, valueNameRefStiffner);
        valueGetterPanel              = PropertyGettersCache<string>.GetDelegate(stiffenerResultsInfo, valueNameRefPanel);
        // Type.GetProperty returns null when the row type has no ProposedStiffSize property, so
        // code using this field must allow for null.
        StiffenerInfoProposedStiffSize = stiffenerResultsInfo.GetProperty(valueNametStiffSize);
    }
}
