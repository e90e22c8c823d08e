/*
 * Writes a text dump of a browser node tree, and of the data behind controls that match its nodes,
 * to a stream writer. An instance is built with a root node, a list of controls and an open
 * writer. At construction it subscribes its own Dump method to GenericDataControlDump messages
 * through the event aggregator. When a message arrives, Dump takes the control list from that
 * message but the root node and writer from the receiving instance. It may first write an indented
 * tree with DumpTree, then walks the tree again with DumpTreeNodeEntry, matching nodes to controls
 * by model type and dumping their data; both exit paths unsubscribe.
 */
namespace GALDALOR.Commons.GenericDataControl.Messages
{
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using OBBEBEX.Sigma.ApplicationCore;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Interfaces;

    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;
    using System.IO;

    public class GenericDataControlDump
    {
        #region Private Fields

        /// <summary>
        /// The _ancestors
        /// </summary>
        private List<FrameworkElement> _ancestors;

        /// <summary>
        /// The _event aggregator
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// The subscription token
        /// </summary>
        private readonly SubscriptionToken subscriptionToken;

        /// <summary>
        /// The dump file.
        /// </summary>
        private StreamWriter DumpFile;

        /// <summary>
        /// The node for which the dump belongs.
        /// </summary>
        private BrowserNode Node;
        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericDataControlDump" /> class.
        /// </summary>
        public GenericDataControlDump(BrowserNode iNode, List<FrameworkElement> Ancestors, StreamWriter iDumpFile)
        {
            // Goes through the property setter, so a null list is accepted here and replaced by an
            // empty one the first time the getter runs.
            this.Ancestors = Ancestors;
            DumpFile = iDumpFile;
            Node = iNode;
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            // The token is kept in a readonly field so that Dump can remove exactly this
            // subscription once it has handled a message.
            subscriptionToken = _eventAggregator.Subscribe<GenericDataControlDump>(Dump);
        }
        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets the ancestors.
        /// </summary>
        /// <value>
        /// The ancestors.
        /// </value>
        public List<FrameworkElement> Ancestors
        {
            get
            {
                // Lazily creating an empty list means the getter never returns null, which Dump
                // relies on when it reads Count on the received message.
                if (_ancestors == null)
                {
                    _ancestors = new List<FrameworkElement>();
                }
                return _ancestors;
            }
            set
            {
                _ancestors = value;
            }
        }

        /// <summary>
        /// Return a list of all the 
        /// genericdatacontrols that are
        /// below parent.
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        private List<GenericDataControl> ExtractGenericDataControls(FrameworkElement parent)
        {
            List<GenericDataControl> result = new List<GenericDataControl>();
            if (parent != null)
            {
                // A GenericDataControl is collected as a leaf: its own logical children are not
                // searched, so controls nested inside it are not returned.
                GenericDataControl gdc = parent as GenericDataControl;
                if (gdc != null)
                {
                    result.Add(gdc);
                }else
                {
                    // Other elements are searched depth-first in logical tree order, and the
                    // results of each child are appended in that order.
                    foreach (FrameworkElement child in LogicalTreeHelper.GetChildren(parent))
                    {
                        foreach (GenericDataControl child_gdc in ExtractGenericDataControls(child))
                        {
                            result.Add(child_gdc);
                        }
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title { get; set; }


        /// <summary>
        /// Builds a one-line summary of three BrowserNode properties joined by commas, in the form
        /// "HelpContext: ..., IsVisible: True, IsEnabled: False"; the cast requires every node
        /// passed in to be a BrowserNode.
        /// </summary>
        private string GetNodeInfo(IBrowserNode iNode)
        {
            // Cast to BrowserNode to find all varaibles
            BrowserNode node = (BrowserNode)iNode;
            string info = "";
            info += "HelpContext: " + node.HelpContext;
            info += ", IsVisible: " + node.IsVisible;
            info += ", IsEnabled: " + node.IsEnabled;
            return info;
        }


        public void DumpTree(IBrowserNode iNode, string iName)
        {
            string pname = iName + "   ";
            string format = "";
            // Each recursion level adds three spaces of indent and the name column shrinks by the
            // same amount, so the " - " info lines up at column 40: at the top level pname is
            // three spaces, giving a width of 37. At level 13 the width reaches 1, and deeper
            // levels would go to zero or below, so the width is clamped to 1.
            format = "{0}{1,-" + System.Math.Max(1, (40 - pname.Length)) + "}{2}";
            DumpFile.WriteLine(format, pname, iNode.Name, " - " + GetNodeInfo(iNode));

            // If this node has children, call myself
            if (iNode.Children.Count > 0)
            {
                foreach (IBrowserNode _node in iNode.Children)
                {
                    DumpTree(_node, pname);
                }
            }
        }


        /// <summary>
        /// displayName grows into a dotted path from the top-level node, one ".name" segment per
        /// level.
        /// </summary>
        public void DumpTreeNodeEntry(IBrowserNode iNode, List<FrameworkElement> iItems, string iName)
        {
            // Dump tree node.

            string displayName = iName + "." + iNode.Name;
            // With exactly one control the output is reduced to the data dumps of matching enabled
            // nodes; names, headers and not-found notes are written only when zero or several
            // controls are given.
            if (iItems.Count != 1)
                DumpFile.WriteLine(displayName + " - " + GetNodeInfo(iNode));

            // If this node has children, call myself.
            if (iNode.Children.Count > 0)
            {
                // Children are handled before this node's own data, so a parent's name line comes
                // before its descendants, but its data dump comes after theirs.
                foreach (IBrowserNode _node in iNode.Children)
                {
                    DumpTreeNodeEntry(_node, iItems, displayName);
                }
            }

            // Find corresponding node in item list.
            GenericBaseViewModelHelper currentItem = null;

            foreach (FrameworkElement item in iItems)
            {
                // Each item's DataContext is cast to GenericBaseViewModelHelper, so every item
                // must carry one. Matching compares exact runtime types, and when several items
                // match, the last one in the list wins.
                GenericBaseViewModelHelper check = (GenericBaseViewModelHelper)item.DataContext;
                if (check.GetThisModel().GetType() == iNode.Object.GetType())
                    currentItem = check;
            }

            // Only dump data form enabled nodes.
            if (((BrowserNode)iNode).IsEnabled)
            {
                if (iItems.Count != 1 || currentItem != null)
                    DumpFile.WriteLine("--- Dump of: " + displayName);

                if (currentItem != null)
                {
                    // Refresh is called before the item list and individual data are written to
                    // the same writer.
                    currentItem.Refresh("");
                    DumpFile.WriteLine("--- Dump of: " + currentItem.ToString() + " ---");
                    currentItem.DumpItemList(DumpFile);
                    currentItem.DumpIndividualData(DumpFile);
                }
                else
                {
                    if (iItems.Count != 1)
                        DumpFile.WriteLine("     NOT FOUND IN ITEM LIST");
                }
            }
            else
            {
                if (iItems.Count != 1)
                {
                    if (currentItem != null)
                        DumpFile.WriteLine("--- No dump of : " + displayName + " (tree entry not enabled)");
                    else
                        DumpFile.WriteLine("--- No dump of : " + displayName + " (tree entry not enables, but also NOT FOUND IN ITEM LIST!)");
                    
                }
                
            }

        }


        /// <summary>
        /// Gets or sets the dump command.
        /// </summary>
        /// <value>
        /// The Dump command.
        /// </value>
        public ICommand DumpCommand { get; private set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Dump
        /// </summary>
        /// <param name="genericDataControlDump">The dump message.</param>
        public void Dump(GenericDataControlDump genericDataControlDump)
        {
            string pname;
            // The control list comes from the received message, while the root node and writer are
            // this instance's own fields.
            List<FrameworkElement> ancestors = genericDataControlDump.Ancestors;
            
            // With exactly one control the indented tree overview is skipped; with none, the tree
            // is still written before the early return.
            if (genericDataControlDump.Ancestors.Count != 1)
            {
                DumpFile.WriteLine("Tree:");
            

                //
                // Dump tree
                //

                foreach (IBrowserNode tmp_node in Node.Children)
                {
                    pname = "";
                    DumpTree(tmp_node, pname);
                }

                if (genericDataControlDump.Ancestors.Count == 0)
                {
                    DumpFile.WriteLine("Dump: no controls to dump");
                    // This instance handles no further messages.
                    _eventAggregator.Unsubscribe(subscriptionToken);
                    return;
                }
            }

            //
            // Dump tree and display data
            //


            foreach (IBrowserNode tmp_node in Node.Children)
            {
                pname = "";
                DumpTreeNodeEntry(tmp_node, ancestors, pname);
            }
            // Unsubscribing here as well as on the empty path means the instance handles only the
            // first message it receives.
            _eventAggregator.Unsubscribe(subscriptionToken);
        }
        #endregion Public Methods

    }

}
