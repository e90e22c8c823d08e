/*
 * Builds rule-model objects from diagram edits. When a node is added, it creates a task item
 * chosen by the prefix of the node's key. When a link is added, it records a ModelViewConnection
 * between the two task items. Deleting parts removes their task items and connections from the
 * model view before the diagram parts themselves go. Link templates are picked per link from
 * DtdLink, and model changes push node locations into task items and reshaped points into stored
 * routes through MyRoute and MyLinkReshapingTool. ModelView must be set before nodes are added or
 * deleted, because every new task item receives it and DeleteParts does nothing while it is null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Northwoods.GoXam;
using Northwoods.GoXam.Layout;
using Northwoods.GoXam.Tool;
using Northwoods.GoXam.Model;
using GALDALOR.ShipRules.RuleDiagram.Model;


namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// DiaPartManager is a wrapper class that encapsulates virtual methods of
    /// PartManager and allows you to customize how they function
    /// - For example, OnNodeAdded has been overridden in this class to create
    /// behavior unique to this presentation
    /// </summary>
    public class DiaPartManager : PartManager
    {
        /// <summary>
        /// Model view that receives the created task items and connections; while it is null,
        /// DeleteParts deletes nothing and new task items get a null model view.
        /// </summary>
        private ModelView _modelView = null;
        /// <summary>
        /// Dictionary holding the link templates; while it is null, MakeLinkForData keeps the
        /// template passed in by the caller.
        /// </summary>
        private DataTemplateDictionary _dtdLink= null;
        public ModelView ModelView 
        {
            get {return _modelView;}
            set {_modelView = value;}
        }

        public DataTemplateDictionary DtdLink
        {
            get { return _dtdLink; }
            set { _dtdLink = value; }
        }

        /// <summary>
        /// Picks the link template from the link data before the base class builds the link. Any
        /// link data that is not DiaLinkData, or a missing DtdLink, keeps the given template.
        /// </summary>
        protected override Link MakeLinkForData(object linkdata, IDiagramModel model, DataTemplate templ, string category)
        {
            DiaLinkData diaLinkData = linkdata as DiaLinkData;
            DataTemplate dataTemplate = templ;
            Link link;

            if (diaLinkData != null && _dtdLink != null)
            {
                // Example: link data with no Connection and To "InputVariables_Length" gets
                // "LinkTemplate_InputCheck"; the same data once a Connection is set, or with To
                // null, gets "LinkTemplate".
                if ((diaLinkData.Connection == null) &&
                     diaLinkData.To != null  &&
                     diaLinkData.To.StartsWith("InputVariables_"))
                {
                    dataTemplate = _dtdLink["LinkTemplate_InputCheck"];
                }
                else
                {
                    dataTemplate = _dtdLink["LinkTemplate"];
                }
            }

            // The base class builds the link from whichever template was chosen above.
            link = base.MakeLinkForData(linkdata, model, dataTemplate, category);

            return link;
        }

        /// <summary>
        /// When a link is added in the diagram view.
        /// </summary>
        /// <param name="link"></param>
        protected override void OnLinkAdded(Link link)
        {
            // The base class runs first, so the link is in the diagram even when the checks below
            // return early.
            base.OnLinkAdded(link);

            // Links missing an end node, or attached to the nodes with Id "TemporaryFromNode" or
            // "TemporaryToNode", get no connection. Past these checks, both ends' Data is cast
            // directly to DiaNodeData and would throw for any other type.
            if (link.FromNode == null || link.ToNode == null) return;
            if (link.FromNode.Id == "TemporaryFromNode" ||
                link.ToNode.Id == "TemporaryToNode") return;

            DiaNodeData fromNodeData = ((DiaNodeData)link.FromNode.Data);
            DiaNodeData toNodeData = ((DiaNodeData)link.ToNode.Data);

            // A connection is made only when neither end is a data node. If the model view already
            // holds a connection between these two task items, the link is given a MyRoute that
            // replays the points stored in its link data, and no second connection is created.
            // Otherwise a new ModelViewConnection is stored on the link data, carrying both port
            // ids.
            if (!fromNodeData.IsDataNode && !toNodeData.IsDataNode )
            {
                //Do not create the ModelViewConnection if this is a data connection.
                if (ModelViewConnection.AlreadyExists(fromNodeData.TaskItem.ModelView, fromNodeData.TaskItem, toNodeData.TaskItem))
                {
                    link.Route = new MyRoute((DiaLinkData)link.Data);
                    return;
                }

                (link.Data as DiaLinkData).Connection 
                    = new ModelViewConnection(fromNodeData.TaskItem.ModelView,
                        fromNodeData.TaskItem,
                        toNodeData.TaskItem,
                        link.FromPortId,
                        link.ToPortId);
            }
        }

        /// <summary>
        /// When an object is dropped on the canvas.
        /// </summary>
        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
        }

        /// <summary>
        /// When an object is droged away from the canvas.
        /// </summary>
        protected override void OnDragLeave(DragEventArgs e)
        {
            base.OnDragLeave(e);
        }

        /// <summary>
        /// When one or more objects are deleted on the canvas.
        /// </summary>
        /// <param name="coll"></param>
        public override void DeleteParts(IEnumerable<Part> coll)
        {
            // With no model view, or a linked one, the method returns before calling the base
            // class, so the selected parts stay in the diagram as well.
            if (_modelView == null)
                return;
            if (_modelView.IsLinked) // no delete is allowed in linked diagram !
                    return;

            // The model view is updated first. A node removes its task item and a link removes its
            // connection; a part can match neither cast and is then only deleted from the diagram.
            foreach(Part part in coll)
            {
                DiaNodeData nodeData = part.Data as DiaNodeData;
                if (nodeData != null)
                {
                    ModelView.RemoveItem(nodeData.TaskItem);
                }

                DiaLinkData linkData = part.Data as DiaLinkData;
                if (linkData != null)
                {
                    ModelView.ModelViewConnections.Remove(linkData.Connection);
                }
            }
            // Removes the diagram parts after their model objects are gone.
            base.DeleteParts(coll);
        }

        /// <summary>
        /// while manipulation (dragging objects around)
        /// </summary>
        protected override void OnManipulationDelta(System.Windows.Input.ManipulationDeltaEventArgs e)
        {
            base.OnManipulationDelta(e);
        }

        public override void OnModelChanged(ModelChangedEventArgs e)
        {
            // The base class processes the change first. The checks below only update the task
            // items and stored routes.
            base.OnModelChanged(e);
            // linked modelview: no possibility to change via diagram!
            if (_modelView != null && _modelView.IsLinked)
            {
                // In a linked model view, a RemoveNode or RemoveLink change whose Data is non-null
                // and not a Node stops here, before the Location and reshape handling.
                ModelChange mc = e.Change;
                if ((mc == ModelChange.RemoveNode || mc == ModelChange.RemoveLink))
                {
                    if (e.Data != null && !(e.Data is Node)) //i.p. ports are not the changes we are interrested in
                        return;
                }
            }
            // A changed Location on a node's data is copied into its task item's Position.
            if (e.PropertyName == "Location")
            {
                DiaNodeData nodeData = e.Data as DiaNodeData;

                if (nodeData != null && nodeData.TaskItem != null)
                {
                    // The NewValue is cast to Point without a type check.
                    nodeData.TaskItem.Position = (Point)e.NewValue;
                    LinkReshapingTool linkReshapingTool = Diagram.LinkReshapingTool;
                    // Raising the static flag makes every MyRoute recompute its points instead of
                    // replaying the stored ones; MyRoute clears the flag again from a background
                    // dispatcher callback.
                    MyRoute.DoUpdatePoints = true;
                }
            }
            else if (e.NewValue == null)
            {
                // Possible a link has been reshaped
                ModelChange mc = e.Change;
                // Changes with a null NewValue may carry a string tag in Data. Only "Reshaped"
                // together with ChangeLinkPoints acts; "Delete", "Reshape", other strings and
                // non-strings fall through.
                string what = e.Data as string;
                switch (what)
                {
                    case null: break;
                    case "Delete":
                        break;
                    case "Reshape":
                        break;
                    case "Reshaped":
                        if (mc == ModelChange.ChangeLinkPoints)
                        {
                            // The reshaping tool remembers the link it last adorned, and
                            // UpdateRoute copies that link's current points into its stored route
                            // when the link uses a MyRoute.
                            MyLinkReshapingTool linkTool = Diagram.LinkReshapingTool as MyLinkReshapingTool;
                            if (linkTool != null)
                            {
                                linkTool.UpdateRoute();
                            }
                        }
                        break;
                }
            }
        }  

        /// <summary>
        /// when the manipulation has completed
        /// </summary>
        protected override void OnManipulationCompleted(System.Windows.Input.ManipulationCompletedEventArgs e)
        {
            base.OnManipulationCompleted(e);
        }

        /// <summary>
        /// OnNodeAdded is called from the MakePartForData method defined in the PartManager,
        /// and creates the task item that belongs to a node added to the diagram
        /// </summary>
        protected override void OnNodeAdded(Node node)
        {
            // All node creation goes through AddNode, which calls base.OnNodeAdded only inside the
            // branches for recognized key prefixes. Nodes that return early, or that reach the
            // final figure branch, never get the base handling.
            AddNode(node);
        }


        private void AddNode(Northwoods.GoXam.Node node)
        {
            Node diaNode = node;
            DiaNodeData nodeData = diaNode.Data as DiaNodeData;
            // Nodes whose data is not DiaNodeData, or that already have a task item, are left
            // unchanged.
            if (nodeData == null) return;
            if (nodeData.TaskItem != null) return;//task item is aleady set

            /* The diagram has the possibility to add several nodes
             * to the diagram. They are difficult to remove afterwards.
             * If the object added is not part of a transaction, do not add it.
             */
            if (!diaNode.Model.IsInTransaction) return;

            // Prefixes are tested in order and the first match wins. "Run" explicitly excludes
            // "RunCloud" so that keys like "RunCloud1" reach the later RunCloud branch.
            // "EndConditional" is tested before "End", so "EndConditional1" becomes an
            // EndConditional and "End1" an End.
            if (nodeData.Key.StartsWith("Comment"))
            {
                // Every branch builds a task item on the current model view with a new
                // TaskItemType, copies the node's Name into it, and only then calls the base
                // class.
                nodeData.TaskItem = new TaskItem(_modelView, 
                    new TaskItemType("Comment", EnumTaskTypes.Undefined,
                        null, false, false, true, EnumItemTypes.Comment),
                    null);
                nodeData.TaskItem.Name = nodeData.Name;
                base.OnNodeAdded(node);
            }
            else if (nodeData.Key.StartsWith("Run") && !nodeData.Key.StartsWith("RunCloud"))
            {
                nodeData.TaskItem = new TaskItem(_modelView,
                    new TaskItemType("Run", EnumTaskTypes.Run,
                        null, false, false, true, EnumItemTypes.Run),
                    null);
                nodeData.TaskItem.Name = nodeData.Name;
                 base.OnNodeAdded(node);
            }
            else if (nodeData.Key.StartsWith("Start"))
            {
                nodeData.TaskItem = new TaskItem(_modelView,
                    new TaskItemType("Start", EnumTaskTypes.Undefined,
                        null,true,true,false,EnumItemTypes.Start),
                    null);
                nodeData.TaskItem.Name = nodeData.Name;
                // Only Start nodes also receive the variable name "Input".
                nodeData.TaskItem.VariableName = "Input";
                base.OnNodeAdded(node);
            }
            else if (nodeData.Key.StartsWith("Conditional"))
            {
                nodeData.TaskItem = new TaskItem(_modelView,
                    new TaskItemType("Conditional", EnumTaskTypes.Conditional,
                        null, true, true, false, EnumItemTypes.Conditional),
                    null);
                nodeData.TaskItem.Name = nodeData.Name;
                base.OnNodeAdded(node);
            }
            else if (nodeData.Key.StartsWith("EndConditional"))
            {
                nodeData.TaskItem = new TaskItem(_modelView,
                    new TaskItemType("EndConditional", EnumTaskTypes.EndConditional,
                        null, true, true, false, EnumItemTypes.EndConditional),
                    null);
                nodeData.TaskItem.Name = nodeData.Name;
                base.OnNodeAdded(node);
            }
            else if (nodeData.Key.StartsWith("End"))
            {
                nodeData.TaskItem = new TaskItem(_modelView,
                    new TaskItemType("End", EnumTaskTypes.Undefined,
                        null, true, true, false, EnumItemTypes.End),
                    null);
                nodeData.TaskItem.Name = nodeData.Name;
                base.OnNodeAdded(node);
            }
            else if (nodeData.Key.StartsWith("Script"))
            {
                nodeData.TaskItem = new TaskItem(_modelView,
                    new TaskItemType("Script", EnumTaskTypes.ExecuteScript,
                        null, true, true, false, EnumItemTypes.Script),
                    null);
                nodeData.TaskItem.Name = nodeData.Name;
                base.OnNodeAdded(node);
            }
            else if (nodeData.Key.StartsWith("LoopStart"))
            {
                nodeData.TaskItem = new TaskItem(_modelView,
                    new TaskItemType("Loop", EnumTaskTypes.ForEach,
                        null, true, true, false, EnumItemTypes.LoopStart),
                    null);
                nodeData.TaskItem.Name = nodeData.Name;
                base.OnNodeAdded(node);
            }
            else if (nodeData.Key.StartsWith("LoopEnd"))
            {
                nodeData.TaskItem = new TaskItem(_modelView,
                    new TaskItemType("LoopEnd", EnumTaskTypes.ForEach,
                        null, true, true, false, EnumItemTypes.LoopEnd),
                    null);
                nodeData.TaskItem.Name = nodeData.Name;
                base.OnNodeAdded(node);
            }
            else if (nodeData.Key.StartsWith("Rule"))
            {
                nodeData.TaskItem = new TaskItem(_modelView,
                    new TaskItemType("Rule", EnumTaskTypes.Undefined,
                        null, true, true, false, EnumItemTypes.Rule),
                    null);
                nodeData.TaskItem.Name = nodeData.Name;

                base.OnNodeAdded(node);
            }
            else if (nodeData.Key.StartsWith("ReadWriteHDF"))
            {
                nodeData.TaskItem = new TaskItem(_modelView,
                    new TaskItemType("ReadWriteHDF5", EnumTaskTypes.ReadWriteHDF5,
                        null, true, true, false, EnumItemTypes.ReadWriteHDF5),
                    null);
                nodeData.TaskItem.Name = nodeData.Name;

                base.OnNodeAdded(node);
            }
            else if (nodeData.Key.StartsWith("UserTask"))
            {
                nodeData.TaskItem = new TaskItem(_modelView,
                    new TaskItemType("UserTask", EnumTaskTypes.UserTask,
                        null, true, true, false, EnumItemTypes.UserTask),
                    null);
                nodeData.TaskItem.Name = nodeData.Name;

                base.OnNodeAdded(node);
            }
            else if (nodeData.Key.StartsWith("TaskLink"))
            {
                nodeData.TaskItem = new TaskItem(_modelView,
                    new TaskItemType("TaskLink", EnumTaskTypes.TaskLink,
                        null, true, true, false, EnumItemTypes.TaskLink),
                    null);
                nodeData.TaskItem.Name = nodeData.Name;

                base.OnNodeAdded(node);
            }
            else if (nodeData.Key.StartsWith("TextFile"))
            {
                // TextFile nodes reuse the UserTask task and item types under the name "TextFile".
                nodeData.TaskItem = new TaskItem(_modelView,
                    new TaskItemType("TextFile", EnumTaskTypes.UserTask,
                        null, true, true, false, EnumItemTypes.UserTask),
                    null);
                nodeData.TaskItem.Name = nodeData.Name;

                base.OnNodeAdded(node);
            }
            else if (nodeData.Key.StartsWith("RunCloud"))
            {
                // RunCloud nodes reuse the TaskLink task and item types under the name "RunCloud".
                nodeData.TaskItem = new TaskItem(_modelView,
                    new TaskItemType("RunCloud", EnumTaskTypes.TaskLink,
                        null, true, true, false, EnumItemTypes.TaskLink),
                    null);
                nodeData.TaskItem.Name =nodeData.Name;

                base.OnNodeAdded(node);
            }
            else
            {
                // Changes the port spots for easier port connections
                switch (nodeData.Figure)
                {
                    // Keys matching no prefix get no task item; for the Foldercta figure, ports
                    // "2" and "3" are moved in from the left and right edges.
                    case NodeFigure.Foldercta:
                        // Spot(0.05, 0.5, 1, 0) places port "2" at 5% of the width and half the
                        // height, shifted one unit right. Port "3" mirrors it at 95%, shifted one
                        // unit left.
                        FrameworkElement port = node.FindPort("2");
                        if (port != null)
                            SpotPanel.SetSpot(port, new Spot(0.05, 0.5, 1, 0));

                        port = node.FindPort("3");
                        if (port != null)
                            SpotPanel.SetSpot(port, new Spot(0.95, 0.5, -1, 0));
                        break;

                    default:
                        break;
                }
            }
        }
    }
}
