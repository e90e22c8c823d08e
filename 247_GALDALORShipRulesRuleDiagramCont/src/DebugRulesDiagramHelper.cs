/*
 * Replays a recorded sequence of rule Begin/End events against a GoXam diagram of rule nodes and
 * links, so a debugger view can find and color the node for each step. GetNextEventRef takes
 * events from the front of a private queue one at a time and passes each into a TaskReference,
 * whose RuleEventStack reflects the current nesting. GetRootNode or SetRootNode selects a root
 * node first, because GetNode resolves that stack by starting at the root and stepping down one
 * link level per entry. SetNodeAttributes records Begin and End events on a node and, on End,
 * marks values that changed between the two data snapshots.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Northwoods.GoXam;
using Northwoods.GoXam.Model;
using Northwoods.GoXam.Layout;
using GALDALOR.ShipRules.RuleDiagram.Model;
using System.Windows.Controls.Primitives;
using GALDALOR.ShipRules.Common;
using System.Windows.Media;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public class DebugRulesDiagramHelper
    {
        #region Private Members

        /// <summary>
        /// Taken from the model's NodesSource and LinksSource with an 'as' cast, so these are null
        /// unless those sources are ObservableCollections. All node and link lookups scan them
        /// linearly.
        /// </summary>
        private ObservableCollection<RuleDebugNodeData> _nodeList;
        private ObservableCollection<LinkData> _linkList;
        private RuleDebugNodeData _rootNode;
        private TaskReference _taskRef = new TaskReference();
        /// <summary>
        /// Private copy of the caller's event list. GetNextEventRef removes from its front, so
        /// copying leaves the caller's list unchanged.
        /// </summary>
        private List<RuleEventReference> _eventList = new List<RuleEventReference>();

        /// <summary>
        /// Color string assigned to TextColor on data entries whose values differ between a rule's
        /// begin and end snapshots, or that exist only at the end.
        /// </summary>
        private string _textRed = Colors.Red.ToString();

        #endregion

        #region Constructor

        public DebugRulesDiagramHelper(GraphLinksModel<RuleDebugNodeData, string, string, LinkData> model, List<RuleEventReference> eventList)
        {
            _nodeList = model.NodesSource as ObservableCollection<RuleDebugNodeData>;
            _linkList =  model.LinksSource as ObservableCollection<LinkData>;
            // A null event list leaves the queue empty, so every later GetNextEventRef call
            // returns null.
            if (eventList != null)
            {
                var events = new RuleEventReference[eventList.Count];
                eventList.CopyTo(events);
                _eventList.Clear();
                _eventList.AddRange(events);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Dequeues the oldest remaining event and hands it to _taskRef.PushOrPop; callers then
        /// read _taskRef.RuleEventStack. Returns null once the queue is empty, without touching
        /// _taskRef.
        /// </summary>
        private RuleEventReference GetNextEventRef()
        {
            if (_eventList.Count <= 0)
            {
                return null;
            }

            RuleEventReference ruleEvent = _eventList[0];
            _eventList.RemoveAt(0);
            _taskRef.PushOrPop(ruleEvent);

            return ruleEvent;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Consumes the first event as the root, then keeps advancing with GetNext while each
        /// consumed event is a Begin. It stops at the first End, at any other execution point, or
        /// when the queue runs out.
        /// </summary>
        public void UpdateNodeAttributes()
        {
            RuleDebugNodeData rootNode;
            RuleEventReference rootEventRef;
            if (GetRootNode(out rootNode, out rootEventRef) == false)
            {
                return;
            }

            UpdateNodeAttributesRecursive(rootNode, rootEventRef);
        }
        
        private void UpdateNodeAttributesRecursive(RuleDebugNodeData parentNode, RuleEventReference parentEventRef)
        {
            RuleDebugNodeData currentNode;
            RuleEventReference currentEventRef;

            if (parentEventRef.ExecutionPoint == "Begin")
            {
                if (GetNext(out currentNode, out currentEventRef) == true)
                {
                    UpdateNodeAttributesRecursive(currentNode, currentEventRef);
                }               
            }
            else if (parentEventRef.ExecutionPoint == "End")
            {
                return;
            }
        }             

        /// <summary>
        /// Consumes exactly one event and looks for a root node whose Rule.Name and Rulebase equal
        /// the event's RuleName and RuleBaseName; the first match becomes _rootNode. The event is
        /// consumed even when no root matches, and false is returned both in that case and for an
        /// empty queue.
        /// </summary>
        public bool GetRootNode(out RuleDebugNodeData rootNode, out RuleEventReference rootEventRef)
        {
            rootNode = null;
            rootEventRef = null;
            RuleEventReference eventRef = GetNextEventRef();
            if (eventRef == null)
            {
                return false;
            }

            List<RuleDebugNodeData> nodeList = GetRootNodes();
            for (int ix = 0; ix < nodeList.Count; ix++)
            {
                RuleDebugNodeData node = nodeList[ix];
                if (eventRef.RuleName == node.Rule.Name && eventRef.RuleBaseName == node.Rulebase)
                {
                    rootNode = node;
                    rootEventRef = eventRef;
                    _rootNode = rootNode;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Performs the same root match as GetRootNode, but for an event already taken, so it
        /// consumes nothing. _rootNode is left unchanged when nothing matches.
        /// </summary>
        public bool SetRootNode(RuleEventReference rootEventRef)
        { 
            List<RuleDebugNodeData> nodeList = GetRootNodes();
            for (int ix = 0; ix < nodeList.Count; ix++)
            {
                RuleDebugNodeData node = nodeList[ix];
                if (rootEventRef.RuleName == node.Rule.Name && rootEventRef.RuleBaseName == node.Rulebase)
                {
                    _rootNode = node;
                    return true;
                }
            }

            return false;
        }

        public List<RuleDebugNodeData> GetRootNodes()
        {
            List<RuleDebugNodeData> results = new List<RuleDebugNodeData>();
            foreach (RuleDebugNodeData node in _nodeList)
            {
                if (node.IsRootNode == true)
                {
                    results.Add(node);
                }
            }

            return results;
        }

        /// <summary>
        /// Consumes the next event and resolves the node for the resulting event stack. Returns
        /// true even when that node resolves to null, and false only when the queue is empty or a
        /// new top-level Begin names no root node.
        /// </summary>
        public bool GetNext(out RuleDebugNodeData nextNode, out RuleEventReference eventRef)
        {
            nextNode = null;
            eventRef = null;
            eventRef = GetNextEventRef();
            if (eventRef == null)
            {
                return false;
            }

            // A stack holding exactly one entry that is a Begin means a new top-level rule has
            // started, so the root is re-selected before resolving. Stack.ElementAt(0) is the top,
            // which here is the only entry.
            if (_taskRef.RuleEventStack.Count == 1)
            {
                RuleEventReference rootEventRef = _taskRef.RuleEventStack.ElementAt(0);
                if (rootEventRef.ExecutionPoint == "Begin")
                {
                    if (SetRootNode(rootEventRef) == false)
                    {
                        return false;
                    }
                }
            }

            nextNode = GetNode(_taskRef.RuleEventStack);
            return true;
        }

        /// <summary>
        /// Walks the stack from the bottom (oldest) entry to the top, starting at _rootNode and
        /// replacing the current node with GetChildNode at each step. Each entry must therefore
        /// name either the current node or one of its direct children. Example: for a stack A, B, C
        /// from bottom to top, with root A, B a child of A and C a child of B, the result is C.
        /// Once any step fails, the result is null and stays null.
        /// </summary>
        public RuleDebugNodeData GetNode(Stack<RuleEventReference> eventStack)
        {
            RuleDebugNodeData currentNode = _rootNode;
            for (int ix = eventStack.Count - 1; ix >= 0; ix--)
            {
                RuleEventReference refEvent = eventStack.ElementAt(ix);
                currentNode = GetChildNode(currentNode, refEvent);
            }

            if (currentNode != null)
            {
                Console.WriteLine(currentNode.Rulebase + ":" + currentNode.Rule);
            }
            else
            {
                Console.WriteLine("currentNode == null");
            }

            return currentNode;
        }

        /// <summary>
        /// Consumes the whole remaining queue: the first event selects the root, then GetNext is
        /// called until it fails. Returns the node reached by the last successful step, but only
        /// when that node's Name and Rulebase match that step's event; otherwise returns null.
        /// </summary>
        public RuleDebugNodeData GetLastNode()
        {
            RuleDebugNodeData rootNode;
            RuleEventReference rootEventRef;
            if (GetRootNode(out rootNode, out rootEventRef) == false)
            {
                return null;
            }

            RuleDebugNodeData currentNode = rootNode;
            RuleEventReference eventRef = rootEventRef;
            while (eventRef != null)
            {
                // Keeps the previous step's node and event, because the failing GetNext call
                // overwrites currentNode and eventRef with null.
                RuleDebugNodeData tempCurrentNode = currentNode;
                RuleEventReference tempEventRef = eventRef;
                if (GetNext(out currentNode, out eventRef) == false)
                {
                    if (tempCurrentNode == null && tempEventRef != null)
                    {
                        return null;
                    }

                    if (tempCurrentNode.Name == tempEventRef.RuleName && tempCurrentNode.Rulebase == tempEventRef.RuleBaseName)
                    {
                        return tempCurrentNode;
                    }

                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// One-level lookup. Returns the parent itself if it matches the reference's RuleName and
        /// RuleBaseName, otherwise the first direct child in link order that matches, otherwise
        /// null. A null parent yields null, which lets GetNode carry a failed step through the
        /// remaining entries.
        /// </summary>
        public RuleDebugNodeData GetChildNode(RuleDebugNodeData parent, RuleEventReference reference)
        {
            if (parent != null)
            {
                if (parent.Name == reference.RuleName && parent.Rulebase == reference.RuleBaseName)
                {
                    return parent;
                }
                else 
                {
                    List<LinkData> childLinks = GetChildLinks(parent);
                    for (int ix = 0; ix < childLinks.Count; ix++)
                    {
                        RuleDebugNodeData childNode = GetNode(childLinks[ix].To);
                        if (childNode.Name == reference.RuleName && childNode.Rulebase == reference.RuleBaseName)
                        {
                            return childNode;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Depth-first variant of GetChildNode that searches all descendants and returns the first
        /// match in link order. level grows by one per depth but is not otherwise read.
        /// </summary>
        private RuleDebugNodeData GetChildNodeRecursive(RuleDebugNodeData parent, RuleEventReference reference, int level)
        {
            if (parent.Name == reference.RuleName && parent.Rulebase == reference.RuleBaseName)
            {
                return parent;
            }
            else
            {
                List<LinkData> childLinks = GetChildLinks(parent);
                for (int ix = 0; ix < childLinks.Count; ix++)
                {
                    RuleDebugNodeData childNode = GetNode(childLinks[ix].To);
                    RuleDebugNodeData matchNode = GetChildNodeRecursive(childNode, reference, level + 1);
                    if (matchNode != null)
                    {
                        return matchNode;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Collects the outgoing links of parent, in collection order, by matching each link's From
        /// against the parent's Key.
        /// </summary>
        private List<LinkData> GetChildLinks(RuleDebugNodeData parent)
        {
            List<LinkData> childLinks = new List<LinkData>();
            foreach (LinkData link in _linkList)
            {
                if (link.From == parent.Key)
                {
                    childLinks.Add(link);
                }
            }

            return childLinks;
        }

        /// <summary>
        /// Linear search by node key; returns null when no node has the key.
        /// </summary>
        public RuleDebugNodeData GetNode(string key)
        { 
            foreach(RuleDebugNodeData node in _nodeList)
            {
                if (node.Key == key)
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the first node whose stored begin or end event equals eventRef; on each node the
        /// begin event is checked before the end event.
        /// </summary>
        public RuleDebugNodeData GetNode(RuleEventReference eventRef)
        {
            foreach (RuleDebugNodeData node in _nodeList)
            {
                if (node.RuleEventBegin == eventRef)
                {
                    return node;
                }
                else if (node.RuleEventEnd == eventRef)
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// A null node or event is ignored. A Begin event is only stored, and the color is left
        /// alone until the End arrives. An End event is stored, then its data is compared with the
        /// stored begin snapshot. End events, and events with any other execution point, are
        /// colored from ReturnValue: true gives LightGreen, false gives LightPink, anything else
        /// gives White.
        /// </summary>
        public void SetNodeAttributes(RuleDebugNodeData node, RuleEventReference ruleEvent)
        {
            if (node == null)
            {
                return;
            }

            if (ruleEvent == null)
            {
                return;
            }

            if (ruleEvent.ExecutionPoint == "Begin")
            {
                node.RuleEventBegin = ruleEvent; 
                return;
            }
            else if (ruleEvent.ExecutionPoint == "End")
            {
                node.RuleEventEnd = ruleEvent;
                UpdateDataColoring(node.RuleEventBegin, node.RuleEventEnd);
            }

            if (ruleEvent.ReturnValue == true)
            {
                node.Color = "LightGreen";
            }
            else if (ruleEvent.ReturnValue == false)
            {
                node.Color = "LightPink";
            }
            else
            {
                node.Color = "White";
            }
        }
        
        /// <summary>
        /// Both snapshots must have Parameters and LocalVariables children, otherwise nothing is
        /// colored. Each end entry is looked up by name among the begin parameters first, then the
        /// begin locals, so an entry still matches if it moved between the two groups. An end entry
        /// found in neither group is marked red.
        /// </summary>
        private void UpdateDataColoring(RuleEventReference ruleEventBegin, RuleEventReference ruleEventEnd)
        {
            DataObjectReference paramRefBegin = ruleEventBegin.RuleDataRoot.FindChild("Parameters");
            DataObjectReference localRefBegin = ruleEventBegin.RuleDataRoot.FindChild("LocalVariables");
            if (paramRefBegin == null || localRefBegin == null)
            {
                return;
            }

            DataObjectReference paramRefEnd = ruleEventEnd.RuleDataRoot.FindChild("Parameters");
            DataObjectReference localRefEnd = ruleEventEnd.RuleDataRoot.FindChild("LocalVariables");
            if (paramRefEnd == null || localRefEnd == null)
            {
                return;
            }

            foreach (DataObjectReference dataRefParam in paramRefEnd.Children)
            {
                DataObjectReference dataRefParamFind = paramRefBegin.FindChild(dataRefParam.Name);
                if (dataRefParamFind == null)
                {
                    dataRefParamFind = localRefBegin.FindChild(dataRefParam.Name);
                }

                if (dataRefParamFind != null)
                {
                    UpdateDataColoringRecursive(dataRefParamFind, dataRefParam);
                }
                else
                {
                    dataRefParam.TextColor = _textRed;
                }
            }

            // Locals use the same lookup order as parameters: begin parameters first, then begin
            // locals.
            foreach (DataObjectReference dataRefLocal in localRefEnd.Children)
            {
                DataObjectReference dataRefLocalFind = paramRefBegin.FindChild(dataRefLocal.Name);
                if (dataRefLocalFind == null)
                {
                    dataRefLocalFind = localRefBegin.FindChild(dataRefLocal.Name);
                }

                if (dataRefLocalFind != null)
                {
                    UpdateDataColoringRecursive(dataRefLocalFind, dataRefLocal);
                }
                else
                {
                    dataRefLocal.TextColor = _textRed;
                }
            }

        }

        /// <summary>
        /// Marks both sides red when a simple-typed value differs, then descends by child name.
        /// Simple children are compared directly, complex children recurse, and end children absent
        /// at begin are marked red. Example: begin Count=3 and end Count=5 both turn red. Begin
        /// children with no end counterpart are never visited, because iteration runs over the end
        /// side.
        /// </summary>
        private void UpdateDataColoringRecursive(DataObjectReference beginRef, DataObjectReference endRef)
        {
            if (DataObjectReference.IsSimpleType(beginRef.Type) && endRef.Value != beginRef.Value)
            {
                endRef.TextColor = _textRed;
                beginRef.TextColor = _textRed;
            }

            foreach (DataObjectReference endDataRefChild in endRef.Children)
            {
                DataObjectReference beginDataRefChild = beginRef.FindChild(endDataRefChild.Name);
                if (beginDataRefChild != null)
                {
                    if (DataObjectReference.IsSimpleType(beginDataRefChild.Type))
                    {
                        if (endDataRefChild.Value != beginDataRefChild.Value)
                        {
                            endDataRefChild.TextColor = _textRed;
                            beginDataRefChild.TextColor = _textRed;
                        }
                    }
                    else
                    {
                        UpdateDataColoringRecursive(beginDataRefChild, endDataRefChild);
                    }
                }
                else
                {
                    endDataRefChild.TextColor = _textRed;
                }
            }
        }

        /// <summary>
        /// Builds name-only references while following Parent links upward, so the list runs from
        /// the given node to the root. For C under B under A the result is C, B, A; a null node
        /// gives an empty list.
        /// </summary>
        public List<RuleEventReference> GetRuleNodePath(RuleDebugNodeData node)
        {
            List<RuleEventReference> pathList = new List<RuleEventReference>();
            RuleDebugNodeData currentNode = node;
            while(currentNode != null)
            {
                RuleEventReference reference = new RuleEventReference();
                reference.RuleBaseName = currentNode.Rulebase;
                reference.RuleName = currentNode.Name;
                pathList.Add(reference);
                currentNode = currentNode.Parent;
            }

            return pathList;
        }

        #endregion
    }
}
