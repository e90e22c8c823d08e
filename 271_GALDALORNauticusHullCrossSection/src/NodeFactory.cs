using GALDALOR.Nauticus.Hull.Basis;
using MPilot.Core;
using System;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// Class used in factory pattern (and factory method) to create CrossSectionNodes
    /// </summary>
    /// 
    static class NodeFactory
    {
        /// <summary>
        /// Create an ordinary CrossSectionNode
        /// </summary>
        /// <param name="type">CrossSectionNode type</param>
        /// <param name="collectionToAddTo">Collection the new node is added to</param>
        /// <param name="name">Unique node name</param>
        /// <param name="label">Node Text</param>
        /// <param name="tagObject">Node specific object, usually not null</param>
        /// <returns>New CrossSectionNode with the above specifications</returns>
        /// 
        static internal CrossSectionTreeNode CreateNode(CrossSectionNodeType type, TreeNodeCollection collectionToAddTo, string name, string label, MPilotObject tagObject)
        {
            // The checkbox flag comes from the enum's short text, which must read "true" or
            // "false" in any letter case; any other text makes bool.Parse throw a FormatException
            // before the node exists, so nothing is added to the collection.
            CrossSectionTreeNode newNode = new CSTreeNodeFactoryConstructor(type, name, label, bool.Parse(EnumFacade<CrossSectionNodeType>.GetShortText(type)), tagObject);

            // The node is attached here, before any caller sees it, so the returned node already
            // has a parent collection and TreeView.
            collectionToAddTo.Add(newNode);

            return newNode;
        }

        /// <summary>
        /// Create a CrossSectionTreeNode and pass it to hideNodeDelegate right after it has been added to the collection.
        /// </summary>
        /// <param name="type">CrossSectionTreeNode type</param>
        /// <param name="collectionToAddTo">Collection the new node is added to</param>
        /// <param name="name">Node name</param>
        /// <param name="label">Node label</param>
        /// <param name="tagObject">Object associated with Tag of TreeNode object</param>
        /// <param name="hideNodeDelegate">HideNodeDelegate that hides the node (cf. HideParent etc. in CrossSectionGUI)</param>
        /// <param name="checkBoxVisible">Whether checkbox is visible</param>
        /// <returns>New CrossSectionNode with the above specifications</returns>
        static internal CrossSectionTreeNode CreateNode(CrossSectionNodeType type, TreeNodeCollection collectionToAddTo, string name, string label, MPilotObject tagObject, HideNodeDelegate hideNodeDelegate, bool checkBoxVisible)
        {
            CrossSectionTreeNode theNode = CreateNode(type, collectionToAddTo, name, label, tagObject);

            // The hide delegate runs only after the node has been added, so it can act on a node
            // that already sits in the collection; the caller's checkBoxVisible goes to the
            // delegate and does not replace the flag set from the node type.
            hideNodeDelegate(theNode, checkBoxVisible);

            return theNode;
        }

        /// <summary>
        /// Constructor to create a TreeNode
        /// </summary>
        class CSTreeNodeFactoryConstructor : CrossSectionTreeNode
        {
            /// <summary>
            /// Nested subclass that sets the node fields through its constructor, so every node
            /// this factory creates is built the same way.
            /// </summary>
            internal CSTreeNodeFactoryConstructor(CrossSectionNodeType nodeType, string name, string text, bool checkBoxVisible,
                MPilotObject tagObject)
            {
                this.nodeType = nodeType;
                this.checkBoxVisible = checkBoxVisible;


                // CheckBoxAvailable is always true here, whatever the type-derived checkBoxVisible
                // value is.
                this.CheckBoxAvailable = true;
                Name = name;
                Text = text;
                Tag = tagObject;
            }
        }
    }

    /// <summary>
    /// Excpetion for use in the CrossSectionTreeView
    /// </summary>
    /// 
    public class CSTreeViewException : Exception
    {
        /// <summary>
        /// .. with message
        /// </summary>
        public CSTreeViewException(string message) : base(message) { }
    }
}
