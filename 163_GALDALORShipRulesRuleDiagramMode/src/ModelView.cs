/*
 * Holds one level of a task diagram: its items, the connections between them and a display size.
 * Items may own a child view or point at a view taken from a linked task model, so views form a
 * tree. Copy and CopyLink duplicate such a tree and remap connections through each copy's
 * OidSource, and the lookup and search methods walk the tree depth first. UpdateLinks loads linked
 * task models through a TaskModelManager and hangs their views under TaskLink items.
 * UpdateRelations first runs CleanUp and then repairs the back references from items and
 * connections to their view after loading.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Model.Revisions;


namespace GALDALOR.ShipRules.RuleDiagram.Model
{
    /// <summary>
    /// XmlInclude lets XmlSerializer recognise these types when they appear in the serialized view
    /// graph.
    /// </summary>
    [XmlInclude(typeof(Model.TaskItemType))]
    [XmlInclude(typeof(Model.TaskItem))]
    [XmlInclude(typeof(Model.ModelViewItem))]
    [Serializable]
    public class ModelView : ICloneable
    {
        TaskDiagramModel _model;
        List<ModelViewItem> _modelItems;
        List<ModelViewConnection> _modelConnections;
        EnumModelViewSize _size;
        bool _isLinked = false;

        /// <summary>
        /// These are display sizes only; nothing in this class depends on the chosen value.
        /// </summary>
        public enum EnumModelViewSize
        {
            XXL,
            XL,
            L,
            M,
            S,
            XS
        }

        #region public static members

        /// <summary>
        /// Set to true only on copies made through CopyLink. The property is excluded from XML, so
        /// a deserialized view always starts unlinked.
        /// </summary>
        [XmlIgnore]
        public bool IsLinked
        {
            set
            {
                this._isLinked = value;
            }
        
            get
            {
                return this._isLinked;
            }
        }





        #endregion

        #region Construction, Destruction
        public ModelView(TaskDiagramModel model, EnumModelViewSize size)
        {
            _model = model;
            _modelItems = new List<ModelViewItem>();
            _modelConnections = new List<ModelViewConnection>();
            _size = size;
        }

        /// <summary>
        /// Used by Copy and by XmlSerializer. It leaves Model unset and Size at the enum's first
        /// value, XXL.
        /// </summary>
        public ModelView()
        {
            _modelItems = new List<ModelViewItem>();
            _modelConnections = new List<ModelViewConnection>();
        }
        #endregion
        #region Public Interface

        public ModelView Copy()
        {
            return Copy( false );
        }

        public ModelView CopyLink()
        {
            return Copy( true );
        }

        /// <summary>
        /// Builds a new view holding copies of every item and of every connection whose two ends
        /// resolve. With bKeepLink the copied items also keep a reference to their originals, and
        /// the view is marked as linked. Model is not set on the new top-level view; UpdateLinks
        /// assigns it after calling CopyLink.
        /// </summary>
        private ModelView Copy( bool bKeepLink )
        {
            ModelView newModelView = new ModelView();
            newModelView.Size = _size;

            if( bKeepLink )
            {
                newModelView.IsLinked = true;
            }
            
            // create new items
            foreach (ModelViewItem item in _modelItems)
            {
                ModelViewItem newItem = item.Copy();

                // Recording the original's Oid in OidSource is what lets
                // GetModelViewItemFromSource map the old connection ends onto the new items
                // further down.
                newItem.OidSource = item.Oid;
                if( bKeepLink )
                {
                    newItem.LinkItemSource = item;
                }

                // The copy is moved to the new view before AddItem, because AddItem does not set
                // the back reference itself.
                newItem.ModelView = newModelView;
                newModelView.AddItem(newItem);

                // copy child model if there is one
                if (item.ChildModelView != null)
                {
                    // Child views are copied recursively with the same link flag. Each copy shares
                    // the original child's Model object instead of getting a copy of it.
                    newItem.ChildModelView = item.ChildModelView.Copy(bKeepLink);
                    newItem.ChildModelView.Model = item.ChildModelView.Model;
                    newItem.HasChildModelView = item.HasChildModelView;
                }
            }

            // create connections 
            foreach( ModelViewConnection connection in _modelConnections )
            {
                // check for valid connection
                if( connection.From != null && connection.To != null )
                {
                    // The lookup is by OidSource, so the ends resolve to the copies and not to the
                    // originals. A connection whose end has no copy at this level is dropped.
                    ModelViewItem from = newModelView.GetModelViewItemFromSource( connection.From.Oid );
                    ModelViewItem to = newModelView.GetModelViewItemFromSource( connection.To.Oid );

                    // check for valid items
                    if( from != null && to != null )
                    {
                        // the new connection adds itself to the new model view
                        ModelViewConnection newConnection =
                            new ModelViewConnection( newModelView, from, to,
                                    connection.FromConnectorOrientation, connection.ToConnectorOrientation );
                    }
                }
            }

            return newModelView;
        }

        /// <summary>
        /// MemberwiseClone is shallow, so the clone shares the item list, the connection list and
        /// the items with this view. Only Model is replaced, by its own clone, so Model must be set
        /// before Clone is called.
        /// </summary>
        public object Clone()
        {
            ModelView newObject = (ModelView)this.MemberwiseClone();
            // create clone of taskmodel
            newObject.Model = (TaskDiagramModel)this.Model.Clone();

            return newObject;
        }

        #endregion

        #region Properties

        [XmlIgnore]
        public TaskDiagramModel Model
        {
            get
            {
                return _model;
            }
            set
            {
                _model = value;
            }
        }
        public List<ModelViewItem> ModelViewItems
        {
            get
            {
                return _modelItems;
            }
            set
            {
                _modelItems = value;
            }
        }

        public List<ModelViewConnection> ModelViewConnections
        {
            get
            {
                return _modelConnections;
            }
            set
            {
                _modelConnections = value;
            }
        }

        public EnumModelViewSize Size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }

        #endregion

        #region Core

        ///<summary>
        /// Get an item with an specified ID from the model 
        ///</summary>
        public ModelViewItem GetModelViewItemFromID(Guid oid, bool checkChildAndLinkModelViews)
        {
            // Without the flag, only this level is searched. With the flag, each item is checked
            // in turn against its own Oid, then against the Oid of the original it was link-copied
            // from (the copy is returned), then through its child view, and only when it has no
            // child view, through its link view. The first hit in this depth-first order wins.
            foreach( ModelViewItem item in this.ModelViewItems )
            {
                if( item.Oid == oid )
                {
                    return item;
                }

                if( checkChildAndLinkModelViews )
                {
                    if (item.LinkItemSource != null && item.LinkItemSource.Oid == oid)
                    {
                        return item;
                    }
                    else if( item.ChildModelView != null )
                    {
                        ModelViewItem child = item.ChildModelView.GetModelViewItemFromID( oid, checkChildAndLinkModelViews );
                        if( child != null )
                        {
                            return child;
                        }
                    }
                    else if( item.LinkModelView != null )
                    {
                        ModelViewItem link = item.LinkModelView.GetModelViewItemFromID( oid, checkChildAndLinkModelViews );
                        if( link != null )
                        {
                            return link;
                        }
                     }
                }
            }

            return null;
        }



        ///<summary>
        /// Get an item with a specified name from the model 
        ///</summary>
        public ModelViewItem GetModelViewItemFromName(string   itemName, bool checkChildAndLinkModelViews)
        {
            // This follows the same walk as GetModelViewItemFromID but matches on Name. When names
            // repeat, the first hit in depth-first item order is returned.
            foreach (ModelViewItem item in this.ModelViewItems)
            {
                if (item.Name == itemName)
                {
                    return item;
                }

                if (checkChildAndLinkModelViews)
                {
                    if (item.LinkItemSource != null && item.LinkItemSource.Name == itemName)
                    {
                        return item;
                    }
                    else if (item.ChildModelView != null)
                    {
                        ModelViewItem child = item.ChildModelView.
                            GetModelViewItemFromName(itemName, checkChildAndLinkModelViews);
                        if (child != null)
                        {
                            return child;
                        }
                    }
                    else if (item.LinkModelView != null)
                    {
                        ModelViewItem link = item.LinkModelView.GetModelViewItemFromName(itemName, checkChildAndLinkModelViews);
                        if (link != null)
                        {
                            return link;
                        }
                    }
                }
            }

            return null;
        }


        ///<summary>
        /// Get an item with an specified ID from the model 
        ///</summary>
        public ModelViewItem GetModelViewItemFromSource(Guid oidSource)
        {
            // Searches only this level. Copy uses it to find the copy made from an original item.
            foreach (ModelViewItem item in this.ModelViewItems)
            {
                if (item.OidSource == oidSource)
                {
                    return item;
                }
            }

            return null;
        }


        /// <summary>
        /// Matches on TaskRef.TaskOid at any depth; items without a TaskRef are only descended.
        /// parentTask reports the item holding the match. Through child views it is overwritten on
        /// the way back, so it ends as the outermost holder: if root item A has a child view with
        /// B, and B's child view holds the match, the inner call sets B and the root call
        /// overwrites it with A. Through link views it is set only while still null. A link view is
        /// searched only when the item has no child view.
        /// </summary>
        public ModelViewItem FindModelViewItemFromTaskRef_Recursive(TaskReference reference, ref ModelViewItem parentTask)
        {
            foreach( ModelViewItem item in this.ModelViewItems )
            {
                if( item.TaskRef != null )
                {
                    if( item.TaskRef.TaskOid == reference.TaskOid )
                    {
                        return item;
                    }
                }

                if( item.ChildModelView != null )
                {
                    ModelViewItem child = item.ChildModelView.
                        FindModelViewItemFromTaskRef_Recursive( reference, ref parentTask);
                    if( child != null )
                    {
                        parentTask = item;
                        return child;
                    }
                }
                else if( item.LinkModelView != null )
                {
                    ModelViewItem link = item.LinkModelView.
                        FindModelViewItemFromTaskRef_Recursive( reference, ref parentTask);
                    if( link != null )
                    {
                        if (parentTask == null)
                            parentTask = item;

                        return link;
                    }
                }
            }

            return null;
        }

		/// <summary>
		/// Go through the script of all modelview items recursively and if text is found, add item to the found item list
		/// </summary>
		public void SearchTextInScript( List<string> foundNames, List<ModelViewItem> foundItems, string textSearch )
		{
			// An empty search text returns at once and adds nothing. Matching is case-insensitive
			// because both sides are lowered.
			if ( textSearch.Length <= 0 )
			{
				return;
			}

			string textToSearch = textSearch.ToLower();
			SearchTextInScript_Recurvive( foundNames, foundItems, "", textToSearch );
		}

		/// <summary>
		/// Results are appended to both lists in step, so foundNames[i] names foundItems[i]. Names
		/// carry the path of the enclosing items: a match on "Check" inside the child view of
		/// "Run1" is reported as "Run1/Check". An item with a script is never descended into. A
		/// link view is searched only when the item has neither a script nor a child view with
		/// HasChildModelView set.
		/// </summary>
		private void SearchTextInScript_Recurvive( List<string> foundNames, List<ModelViewItem> foundItems, string prefix, string textSearch )
		{
			foreach ( ModelViewItem item in this.ModelViewItems )
			{
                if( ! string.IsNullOrEmpty( item.Script ) )
                {
					if ( item.Script.ToLower().Contains( textSearch ) )
					{
						foundItems.Add( item );
						foundNames.Add( prefix + item.Name );
					}
				}
				else if ( item.HasChildModelView && item.ChildModelView != null )
				{
					string newPrefix = prefix + item.Name + '/';
					item.ChildModelView.SearchTextInScript_Recurvive( foundNames, foundItems, newPrefix, textSearch );
				}
				else if( item.LinkModelView != null )
				{
				    string newPrefix = prefix + item.Name + '/';
				    item.LinkModelView.SearchTextInScript_Recurvive( foundNames, foundItems, newPrefix, textSearch );
				}
			}
		}

		/// <summary>
		/// Child views are searched recursively, but link views are not.
		/// </summary>
		public bool HasRuleBreakPoints()
		{
			foreach ( ModelViewItem item in this._modelItems )
			{
				if ( item.RuleBreakPoints.Count > 0 )
				{
					return true;
				}

				if ( item.ChildModelView != null && item.ChildModelView.HasRuleBreakPoints() )
				{
					return true;
				}
			}
			return false;
		}
		#endregion

		#region Edit Items & Connections
        /// <summary>
        /// This does not set the item's ModelView; Copy assigns it before calling here.
        /// </summary>
        public void AddItem(ModelViewItem item)
        {
            this._modelItems.Add(item);
        }

        ///<summary>
        /// Remove item from the model 
        ///</summary>
        public void RemoveItem(ModelViewItem item)
        {
            // A null item is ignored and leaves the view unchanged.
            if (item == null)
                return;

            // remove all connections to that shape
            List<ModelViewConnection> toBeRemovedConnections = new List<ModelViewConnection>();

            // Connections are collected first and removed in a second loop, because a List cannot
            // be changed while a foreach is enumerating it. Connections with an unresolved end are
            // removed in the same pass.
            foreach (ModelViewConnection connection in _modelConnections)
            {
                if (connection.From == null || connection.To == null)
                {
                    toBeRemovedConnections.Add(connection);
                }
                else if (connection.From.Oid == item.Oid ||
                    connection.To.Oid == item.Oid)
                {
                    toBeRemovedConnections.Add(connection);
                }
            }

            foreach (ModelViewConnection connection in toBeRemovedConnections)
            {
                _modelConnections.Remove(connection);
            }

            _modelItems.Remove(item);
        }


        /// <summary>
        /// Only the first connection with the same end Oids is considered. The result is true only
        /// if both of its ends are still items at this level of the view.
        /// </summary>
        public bool ConnectionExists(ModelViewConnection existingConnection)
        {
            foreach (ModelViewConnection connection in ModelViewConnections)
            {
                if (connection.FromOid == existingConnection.FromOid && connection.ToOid == existingConnection.ToOid )
                {
                    ModelViewItem from = FindModelViewItem(connection.FromOid);
                    ModelViewItem to = FindModelViewItem(connection.ToOid);

                    if (from == null || to == null)
                        return false;
                    else
                        return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Looks up an item by Oid at this level only, the same as GetModelViewItemFromID with the
        /// flag off.
        /// </summary>
        ModelViewItem FindModelViewItem(Guid oid)
        {
            foreach (ModelViewItem item in ModelViewItems)
            {
                if (item.Oid == oid)
                    return item;
            }

            return null;
        }


		/// <summary>
		/// Removing a connection that is not in the list does nothing.
		/// </summary>
		public void ConnectionRemove( ModelViewConnection connection )
		{
			if ( _modelConnections.Contains( connection ) )
			{
				_modelConnections.Remove( connection );
			}
		}


        #endregion

        /// <summary>
        /// Clears TaskRef on every item and descends into both child and link views.
        /// </summary>
        public void ClearAllTaskReferences()
        {
            foreach (ModelViewItem item in ModelViewItems)
            {
                item.TaskRef = null;

                if (item.ChildModelView != null)
                {
                    item.ChildModelView.ClearAllTaskReferences();
                }
                if (item.LinkModelView != null)
                {
                    item.LinkModelView.ClearAllTaskReferences();
                }
            }
        }



        /// <summary>
        /// Follows the first TaskLink item of this view into its linked model and recurses there,
        /// collecting link names in linksNames. Returns false when the view is empty, has no
        /// TaskLink item, or that item's TaskLink is null. Returns true when a name repeats: if A
        /// links to B and B links back to A, the list grows from [B] to [B, A], then B is met again
        /// and the result is true.
        /// </summary>
        public bool HasCircularLink(TaskModelManager manager, RevisionManager revManager, string directoryName, List<string> linksNames)
        {
            bool hasLink = false; 
            // False, if the Root Model View is empty
            if (_modelItems.Count == 0) return false;
            
            // currentLinks is the same list object as linksNames, so the caller's list is extended
            // in place.
            List<string> currentLinks = linksNames;

            foreach (ModelViewItem item in _modelItems)
            {
                if (item.ItemType == EnumItemTypes.TaskLink)
                {
                    hasLink = true;
                    string taskLink = ((TaskItem)item).TaskLink;

                    // Return false, if this Task Item does not have a link
                    if (taskLink == null) return false;

                    // Return true, if there is a circular link
                    if (currentLinks.Contains(taskLink)) return true;

                    // Otherwise, add the link to our List
                    currentLinks.Add(taskLink);
                    string fullPath = "";

                    // The method returns here on the first TaskLink item, so later TaskLink items
                    // in the same view are never followed.
                    return manager.GetTaskModelFromFilename(directoryName, ((TaskItem)item).TaskLink, ref fullPath).RootModelView.HasCircularLink(manager, revManager, directoryName, currentLinks);
                }
            }

            return hasLink;
        }

        /// <summary>
        /// Update all ModelViews linked to another TaskModel to make sure these are up to date with any changes made
        /// since last load.
        /// </summary>
        public void UpdateLinks(TaskModelManager manager, RevisionManager revManager, string directoryName)
        {
            // Go through all TaskItems in the ModelView, 
            foreach (ModelViewItem item in this._modelItems)
            {
                // Only TaskLink items are linked to other models. Run items are handled in the
                // branch further down, and all other types are skipped.
                if (item.ItemType == EnumItemTypes.TaskLink)
                {
                    // If the TaskItem is indeed linked...
                    if (((TaskItem)item).TaskLink != null)
                    {
                        // Load the TaskModel from the lint path.
                        string fullPath = "";
                        // The linked model is loaded by its TaskLink path relative to
                        // directoryName, and fullPath receives the resolved path for the message
                        // in the catch. This call sits outside the try, so a failure to load
                        // propagates to the caller.
                        TaskDiagramModel taskModel = manager.GetTaskModelFromFilename(directoryName, ((TaskItem)item).TaskLink, ref fullPath);
                        try
                        {
                            // With global revisions, the revision id is looked up by the bare file
                            // name (see GetTaskModelName). When that revision does not exist, the
                            // model's baseline revision is used instead.
                            if (
                                revManager.GlobalRevisions != null)
                            {
                                // Try to find the revision of the taskmodel
                                int taskModelId = revManager.GetCorrespondingRevisionId(GetTaskModelName(((TaskItem)item).TaskLink));
                                RevisionModelView revisionView = taskModel.GetRevision(taskModelId) ?? taskModel.GetRevision(taskModel.BaselineRevisionId);
                                
                                if (revisionView != null)
                                {
                                    // Set the ModelView of the TaskItem to the ModelView of that Revision of the TaskModel
                                    item.LinkModelView = revisionView.RevisionRootModelView;
                                    // Set the TaskModel of the _linkModelView
                                    item.LinkModelView.Model = taskModel;
                                    // Recursively update all ModelViews under the revision
                                    item.LinkModelView.UpdateLinks(manager, revManager, directoryName);
                                    // The link view here is the revision's own root view object,
                                    // not a copy. UpdateRelations runs after the recursion so that
                                    // the revision's items and connections point back at it and
                                    // CleanUp is applied.
                                    item.LinkModelView.UpdateRelations();
                                }
                                else
                                {
                                    Console.WriteLine("Error: Could not get correct revision of taskmodel!");
                                    throw new Exception("Could not get correct revision of taskmodel!");
                                }
                            }
                            else
                            {
                                // Set the ModelView of the TaskItem to the _linkModelView of the new TaskModel
                                item.LinkModelView = taskModel.RootModelView.CopyLink();
                                // Without global revisions, the link view is a link-keeping copy
                                // of the model's root view and gets its own copy of the model.
                                item.LinkModelView.Model = taskModel.Copy();
                                // Recursively update all ModelViews under the new _linkModelView.
                                item.LinkModelView.UpdateLinks(manager, revManager, directoryName);
                            }
                        }
                        catch
                        {
                            // Any failure inside the try ends here, including the exception raised
                            // when no revision is found. Only the path is printed, and the loop
                            // goes on with the next item.
                            Console.WriteLine(fullPath);
                        }
                    }
                }
                else if (item.ItemType == EnumItemTypes.Run && item.ChildModelView != null)
                {
                    // Run items are descended through their child views so that links nested
                    // inside them are resolved too.
                    item.ChildModelView.UpdateLinks(manager, revManager, directoryName);
                }
            }
        }

        /// <summary>
        /// Get the task model name from the fully specified path to it
        /// </summary>
        private string GetTaskModelName(string name)
        {
            // Only backslash separates the parts, and empty parts are dropped. For example, "
            // models\\sub\\Hull.xml " is trimmed and split into models, sub and Hull.xml, giving
            // "Hull.xml". A name without a backslash is returned whole.
            string[] paths = name.Trim().Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
            return paths[paths.Length - 1];
        }

        /// <summary>
        /// Remove invalid conenctions from the ModelView
        /// </summary>
        public void CleanUp()
        {
            // Connections with an empty end Oid are collected first and removed afterwards, for
            // the same reason as in RemoveItem.
            List<ModelViewConnection> toBeRemoved = new List<ModelViewConnection>();

            foreach (ModelViewConnection modelConnection in _modelConnections)
            {
                if (modelConnection.FromOid == Guid.Empty || modelConnection.ToOid == Guid.Empty)
                    toBeRemoved.Add(modelConnection);
            }

            foreach (ModelViewConnection connectionToRemove in toBeRemoved)
            {
                _modelConnections.Remove(connectionToRemove);
            }

            // Only Run items keep their child views. Any other item's child view is discarded and
            // its HasChildModelView cleared, while a Run item's child view is cleaned recursively.
            foreach (ModelViewItem modelItem in _modelItems)
            {
                if (modelItem.ItemType != EnumItemTypes.Run && modelItem.ChildModelView != null)
                {
                    modelItem.HasChildModelView = false;
                    modelItem.ChildModelView = null;
                }
                else if (modelItem.ItemType == EnumItemTypes.Run && modelItem.ChildModelView != null)
                {
                    modelItem.ChildModelView.CleanUp();
                }
            }
        }

        /// <summary>
        /// Update the relations between objects in the ModelView, such as which Model the ModelView belongs to,
        /// which ModelView each ModelViewItem belongs to, which ModelViews belong to each ModelViewItem,
        /// which ModelView each ModelViewConnection belongs to etc.
        /// </summary>
        public void UpdateRelations()
        {
            // CleanUp runs first so that child views it discards are not re-linked in the loop
            // below.
            CleanUp();
            foreach (ModelViewItem item in _modelItems)
            {
                item.ModelView = this;

                if (item.ChildModelView != null)
                {
                    // Each child view takes this view's Model, so a whole child tree shares one
                    // model object.
                    item.ChildModelView.Model = this.Model;
                    item.ChildModelView.UpdateRelations();
                }
            }

            foreach (ModelViewConnection connection in _modelConnections)
            {
                // Setting ModelView lets the From and To getters resolve their Oids against this
                // view after loading.
                connection.ModelView = this;
            }
        }
    }
}
