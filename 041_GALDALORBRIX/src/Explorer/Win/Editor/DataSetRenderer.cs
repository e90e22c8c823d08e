/*
 * Builds a WinForms tree view from a profile in an ExplorerDataSet and finds nodes in it again by
 * id. RenderTree clears the view and adds the profile as the root node. Below the profile it adds
 * the profile's root tool, then each tool's children recursively, in the order ProfileToolDSF
 * returns them. Each node's Tag holds the row's C_OID, which FindNode later compares as a Guid.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Explorer.Win.Editor
{
	public class DataSetRenderer
	{
		public void RenderTree(ExplorerDataSet ds, Guid profileId, TreeView tv, Hashtable imageMap)
		{
			BxAssert.ArgNotNull(ds, "ds");
			BxAssert.ArgGuidNotEmpty(profileId, "profileId");
			BxAssert.ArgNotNull(tv, "tv");

			// Clearing first means each call replaces the whole tree instead of adding a second
			// profile next to an earlier one.
			tv.Nodes.Clear();

			ExplorerDataSet.CProfile profile = ds.CProfileTable.FindByC_OID(profileId);

			RenderProfile(profile, null, tv, imageMap);
		}

		private void RenderProfile(ExplorerDataSet.CProfile profile, TreeNode parentNode, 
			TreeView tv, Hashtable imageMap)
		{
			BxAssert.ArgNotNull(profile, "Profile");
			TreeNode tn = CreateNode(profile, tv.ImageList, imageMap);
			if (parentNode != null)
			{
				parentNode.Nodes.Add(tn);
			}
			else 
				tv.Nodes.Add(tn);

			parentNode = tn;

			ExplorerDataSet.CProfileTool rootProfileTool = 
				ProfileToolDSF.GetRootProfileTool(profile);

			// For a profile P whose root tool R has children A and B, the result is P > R > A, B,
			// with the children of A and B nested under them in turn.
			RenderProfileTool(rootProfileTool, parentNode, tv, imageMap);
		}

		private void RenderProfileTool(ExplorerDataSet.CProfileTool profileTool, TreeNode parentNode, 
			TreeView tv, Hashtable imageMap)
		{

			BxAssert.ArgNotNull(profileTool, "ProfileTool");
			TreeNode tn = CreateNode(profileTool, tv.ImageList, imageMap);
			if (parentNode != null)
			{
				parentNode.Nodes.Add(tn);
			}
			else 
				tv.Nodes.Add(tn);

			parentNode = tn;

			ExplorerDataSet.CProfileTool[] childProfileTools =
				ProfileToolDSF.GetChildProfileToolsInOrder(profileTool);

			foreach(ExplorerDataSet.CProfileTool childProfileTool in childProfileTools)
			{
				tn = CreateNode(childProfileTool, tv.ImageList, imageMap);
				RenderProfileTool(childProfileTool, parentNode, tv, imageMap);
			}
		}

		public TreeNode CreateNode(ExplorerDataSet.CProfile profile, ImageList imgList,
			Hashtable imageMap)
		{
				return CreateNode(profile.mName, profile.C_OID, "", imgList, imageMap);
		}

		public TreeNode CreateNode(ExplorerDataSet.CProfileTool profileTool, ImageList imgList,
			Hashtable imageMap)
		{
			return CreateNode(profileTool.mName, profileTool.C_OID, profileTool.mIcon,
				imgList, imageMap);
		}

		public TreeNode CreateNode(String name, object tag, string icon,
			ImageList imgList, Hashtable imageMap)
		{
			TreeNode tn = new TreeNode();
			tn.Tag = tag;
			tn.Text = name;

			// Index 0 is used when no image map is given; profile nodes pass an empty icon name,
			// so only tool nodes supply their own icon.
			int imageIndex = 0;

			if (imageMap != null)
			{
				imageIndex = ResourceUtility.GetImage(icon, imgList, imageMap);
			}
			tn.ImageIndex = imageIndex;
			tn.SelectedImageIndex = tn.ImageIndex;

			return tn;
		}

		public TreeNode FindNode(TreeView tv, TreeNode parent, Guid tag)
		{
			if (tv == null)
				return null;

			// With no parent given, the search starts at the first root node only, so any further
			// root nodes are not searched.
			if (parent == null)
			{
				if (tv.Nodes.Count == 0)
					return null;
				parent = tv.Nodes[0];
			}

			// Unboxing requires every visited node's Tag to be a Guid; a null or non-Guid Tag
			// throws here.
			if ((Guid)parent.Tag == tag) 
			{	
				return parent;
			}

			foreach (TreeNode node in parent.Nodes)
			{
				if ((Guid)node.Tag == tag)
					return node;

				TreeNode foundNode = FindNode(tv, node, tag);
				if (foundNode != null)
					return foundNode;
			}

			return null;
		} // FindNode
	}

}
