/*
 * Helper routines for AddFlow diagram designers: finding the node whose Tag holds an activity
 * Guid, optionally falling back to that activity's ancestors through the workflow dataset;
 * creating links through overloads that fill in defaults; turning activity names and byte counts
 * into display text; and reading or writing boolean preferences under the "WFD" key. LinkHelper
 * records a node pair with arrow flags and a count, and FindLink matches such a pair in either
 * direction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Lassalle.Flow;

namespace GALDALOR.BRIX.Workflow.Win
	{
//	****************************************************************************
//	  Description:
//		Misc methods used by most designers
//
//	****************************************************************************
public static class DiagramUtilities
	{
	public static Node FindNode(AddFlow.NodesCollection nodes, Guid activityOID)
		{
		return FindNode(nodes, activityOID,null, false);
		} // FindNode

	public static Node FindNode(AddFlow.NodesCollection nodes, Guid activityOID, DSWorkflow ds, bool searchUpwards)
		{
		foreach (Node item in nodes)
			{
			// Nodes whose Tag is not a Guid are skipped, so they never match.
			if ((item.Tag is Guid) && ((Guid)item.Tag == activityOID))
				{
				return item;
				}
			}
		// Only when no node carries the activity itself and a dataset is given does the search
		// recurse to the parent row, so the nearest ancestor that has a node is returned; null
		// comes back once no parent is left.
		if ((ds != null) && (searchUpwards))
			{
			DSWorkflow.CActivity row = ds.CActivityTable.FindByC_OID(activityOID);
			DSWorkflow.CActivity parentRow = ActivityDSF.GetParent(row);
			if (parentRow != null) return FindNode(nodes, parentRow.C_OID, ds, true);
			}
		return null;
		} // FindNode

	public static Link DrawLink(AddFlow doc, Node nodeSource, Node nodeTarget)
		{
		return DrawLink(doc, nodeSource, nodeTarget, "");
		} // DrawLink

	public static Link DrawLink(AddFlow doc, Node nodeSource, Node nodeTarget, string name)
		{
		return DrawLink(doc, nodeSource, nodeTarget, name, null);
		} // DrawLink

	public static Link DrawLink(AddFlow doc, Node nodeSource, Node nodeTarget, string name, object tag)
		{
		return DrawLink(doc, nodeSource, nodeTarget, name, tag, 1);
		} // DrawLink

	/// <summary>
	/// The shorter overloads end here with name "", tag null and width 1.
	/// </summary>
	public static Link DrawLink(AddFlow doc, Node nodeSource, Node nodeTarget, string name, object tag, int lineWidth)
		{
		Link link = doc.CreateLink(nodeSource, nodeTarget);
		link.Text = name;
		link.DrawWidth = lineWidth;
		link.Tag = tag;
		link.ZOrder = 0;
		return link;
		} // DrawLink

	public static string GetActivityName(DSWorkflow ds, Guid activityOID, bool useLongName)
		{
		DSWorkflow.CActivity row = ds.CActivityTable.FindByC_OID(activityOID);
		if (row != null)
			{
			if (useLongName) return row.mLongName; else return row.mName;
			}
		else 
			{
			// Returns placeholder text instead of null, so callers can show the result directly.
			return "<Not found>";
			}
		} // GetActivityName

	public static string GetFileSizeText(long bytes)
		{
		// Thresholds are 1000 but each step divides by 1024 with truncation: 1,500,000 bytes gives
		// 1464, still 1000 or more, then 1, so "1 Mb".
		if (bytes < 1000) return bytes.ToString() + " bytes";
		bytes = bytes / 1024;
		if (bytes < 1000) return bytes.ToString() + " Kb";
		bytes = bytes / 1024;
		if (bytes < 1000) return bytes.ToString() + " Mb";
		bytes = bytes / 1024;
		return bytes.ToString() + " Gb";
		} // GetFileSizeText

	public static bool ReadPreference(string pref)
		{
		string str = GALDALOR.BRIX.Win.RegistryPreferences.Read("WFD", pref);
		bool result = false;
		// Any value Boolean.Parse rejects throws, and the empty catch leaves the result false.
		try 
			{
			result = Boolean.Parse(str);
			}
		catch
			{}
		return result;
		} // ReadPreference

	public static void WritePreference(string pref, bool val)
		{
		GALDALOR.BRIX.Win.RegistryPreferences.Write("WFD", pref, val.ToString());
		} // WritePreference

	} // DiagramUtilities


internal class LinkHelper
	{
	public Node Node1 = null;
	public Node Node2 = null;
	public int count = 0;
	public bool ArrowNode1 = false;
	public bool ArrowNode2 = false;

	public LinkHelper(Node nodeSource, Node nodeTarget)
		{
		Node1 = nodeSource;
		Node2 = nodeTarget;
		// A new pair starts as one link with its arrow at the target end.
		ArrowNode2 = true;
		count = 1;
		}  // LinkHelper

	public static LinkHelper FindLink(List<LinkHelper> list, Node node1, Node node2)
		{
		foreach (LinkHelper link in list)
			{
			// Both orientations are checked, so A to B and B to A share one entry; the first match
			// in list order wins.
			if ((node1 == link.Node1) & (node2 == link.Node2)) return link;
			if ((node1 == link.Node2) & (node2 == link.Node1)) return link;
			}
		return null;
		} // FindLink
	} // LinkHelper

	} // GALDALOR.BRIX.Workflow.Win
