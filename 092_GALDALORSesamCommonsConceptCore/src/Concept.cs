using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ElementModel.Graphics;
using GALDALOR.Sesam.Commons.IO;
using QuantityTypes.Csv;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Base class of all concepts in the workspace
    /// </summary>
    public abstract class Concept : WorkspaceObject, IConcept, IWorkspaceObject, IRelationalObject, ILocalizable, IComparable<Concept>, IChangeable, IUpdatable, IFileObject, IMergeable<Concept>
    {
        #region Fields

        private string description;
        private string name;
        private string warning;
        #endregion

        #region Ctor

        /// <summary>
        /// Creates a new instance of a <see cref="Concept"/>.
        /// </summary>
        protected Concept()
        {
        }

        /// <summary>
        /// Creates a new instance of a <see cref="Concept"/>.
        /// </summary>
        /// <param name="parent">
        /// Parent concept.
        /// </param>
        /// <param name="name">
        /// Name given to concept.
        /// </param>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown if a concept with the same name exists within the parent concept.
        /// </exception>
        protected Concept(CompositeConcept parent, string name)
            : base(parent, name)
        {
            // The name is assigned through the property before the concept is added to the parent,
            // so name validation and renaming run first. At this point GetParent() is still null
            // in the unique-name check inside TryRename.
            Name = name;
            if (parent != null)
            {
                var undoRedo = parent.GetUndoRedoService();
                // The Add runs inside an initialization scope, so the add itself is not recorded
                // by the undo or journal services. A single NewInstanceUndoRedoAction is recorded
                // below instead.
                using (new InitializationScope(undoRedo, parent.GetJournalService()))
                {
                    ((ICompositeConcept)parent).Add(this);
                }
                // The recorded index is Count - 1, which assumes Add placed the new child last in
                // parent.Children.
                if (undoRedo != null)
                {
                    //Notify owner that a new object is available.
                    undoRedo.AddUndoRedoAction(
                        new NewInstanceUndoRedoAction(parent, parent.Children, this, parent.Children.Count - 1, name));
                }
            }
        }

        #endregion

        #region Properties - Public

        /// <summary>
        /// Gets or sets the description of the concept.
        /// </summary>
        [DefaultValue(null)]
        [DataMember]
        [Browsable(false)]
        public string Description
        {
            get { return description; }
            set { SetValue(ref description, value); }
        }

        /// <summary>
        /// Name of the concept.
        /// </summary>
        /// <value>
        /// The name of the concept.
        /// </value>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown during setting, if a concept with the same name exists within the
        /// parent concept or is otherwise not a valid name.
        /// </exception>
        [DataMember]
        [Browsable(false)]
        public string Name
        {
            get { return name; }
            set
            {
                // Assigning the current name again is ignored. Otherwise TryRename either throws
                // on an invalid name or returns true, so PropertyChanged is raised only after the
                // rename has been applied.
                if (name != value && TryRename(value))
                    RaisePropertyChanged(() => Name);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has an active warning.
        /// </summary>
        [Browsable(false)]
        [DataMember]
        public bool HasWarning
        {
            // Whitespace-only warnings count as no warning.
            get { return !string.IsNullOrWhiteSpace(Warning); }
        }

        /// <summary>
        /// Gets or sets the warning of this instance.
        /// </summary>
        [DataMember]
        [Browsable(false)]
        [DefaultValue(null)]
        public string Warning
        {
            get { return warning; }
            set
            {
                // HasWarning is derived from Warning, so its notification is raised only when
                // Warning actually changed.
                if (SetValue(ref warning, value, (() => Warning)))
                    RaisePropertyChanged((() => HasWarning));
            }
        }
        #endregion

        #region Method - Public

        /// <summary>
        /// Should return true if it is allowed to delete this instance, false otherwise.
        /// </summary>
        /// <returns>
        /// </returns>
        public virtual bool CanDelete()
        {
            return true;
        }

        /// <summary>
        /// Should return true if it is allowed to rename this instance, false otherwise.
        /// </summary>
        /// <returns>
        /// </returns>
        public virtual bool CanRename()
        {
            return true;
        }

        /// <summary>
        /// Determines whether this instance is considered able to be added to the specified parent.
        /// </summary>
        /// <param name="target">
        /// The target to use for virtual functions.
        /// </param>
        /// <returns>
        /// <c>true</c> if this instance can be added to the parent; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool CanBeAddedTo(CompositeConcept target)
        {
            return true;
        }

        /// <summary>
        /// Returns the absolute concept path, also known as the VFS path making it unique
        /// in the workspace.
        /// </summary>
        /// <returns>
        /// An absolute concept path.
        /// </returns>
        public string GetConceptPath()
        {
            // Each level adds "/" and its name, and the root starts from an empty string. For
            // example, a child "b" of "a" under workspace "ws" gives "/ws/a/b".
            return string.Format("{0}/{1}", GetParent() == null ? string.Empty : GetParent().GetConceptPath(), Name);
        }

        /// <summary>
        /// Gets an absolute path to a new or existing .csv file with the specified name.
        /// </summary>
        /// <param name="fileName">
        /// The filename of the .csv file, or <c>null</c> to use the concept name.
        /// </param>
        /// <returns>
        /// An absolute path to a new or existing .csv file.
        /// </returns>
        public string GetCsvFilePath(string fileName = null)
        {
            return GetFilePath((fileName ?? Name) + ".csv");
        }

        /// <summary>
        /// Gets an absolute path to a new or existing .json file with the specified name.
        /// </summary>
        /// <param name="fileName">
        /// The filename of the .json file, or <c>null</c> to use the concept name.
        /// </param>
        /// <returns>
        /// An absolute path to a new or existing .json file.
        /// </returns>
        public string GetJsonFilePath(string fileName = null)
        {
            return GetFilePath((fileName ?? Name) + ".json");
        }

        IEnumerable<IUpdatable> IChangeable.GetDependents()
        {
            return GetReferenceDependents();
        }

        void IUpdatable.Invalidate()
        {
            Invalidate();
        }

        void IUpdatable.Update(IEnumerable<IChangeable> sources, System.Threading.CancellationToken cancellationToken)
        {
            // An update is always followed by validation and a render request, in that order, so
            // errors and visuals reflect the updated state.
            Update(sources, cancellationToken);
            Validate();

            RaiseRenderRequestOnUpdate();
        }

        /// <summary>
        /// Gets an absolute path to a new or existing .xlsx file with the specified name.
        /// </summary>
        /// <param name="fileName">
        /// The filename of the .xlsx file, or <c>null</c> to use the concept name.
        /// </param>
        /// <returns>
        /// An absolute path to a new or existing .xlsx file.
        /// </returns>
        public string GetExcelFilePath(string fileName = null)
        {
            return GetFilePath((fileName ?? Name) + ".xlsx");
        }

        /// <summary>
        /// Gets an absolute path to a new or existing file with the specified name.
        /// </summary>
        /// <param name="filename">
        /// The filename.
        /// </param>
        /// <returns>
        /// An absolute path to a new or existing file.
        /// </returns>
        public string GetFilePath(string filename)
        {
            // Requesting a path creates the concept's folder as a side effect, so the returned
            // path can be written to straight away.
            CreateDirectory();
            return Path.Combine(GetPhysicalPath(), filename);
        }

        /// <summary>
        /// Deletes files at the specified path matching the specified search pattern.
        /// </summary>
        /// <param name="searchPattern">
        /// The search pattern.
        /// </param>
        public void DeleteFiles(string searchPattern = "*.*")
        {
            var physicalPath = GetPhysicalPath();
            string[] files;

            try
            {
                // A missing folder means there is nothing to delete. Listing errors are traced,
                // and the method returns without throwing.
                if (!Directory.Exists(physicalPath))
                    return;

                files = Directory.GetFiles(physicalPath, searchPattern);
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                return;
            }

            foreach (var file in files)
            {
                // Each file is deleted on its own, so one locked file does not stop the rest from
                // being removed.
                try
                {
                    File.Delete(file);
                }
                catch (Exception ex)
                {
                    this.TraceException(ex);
                }
            }
        }

        /// <summary>
        /// Gets an absolute path to a new or existing .lis file with the specified name.
        /// </summary>
        /// <param name="fileName">
        /// The filename of the .lis file, or <c>null</c> to use the concept name.
        /// </param>
        /// <returns>
        /// An absolute path to a new or existing .lis file.
        /// </returns>
        public string GetLisFilePath(string fileName = null)
        {
            return GetFilePath((fileName ?? Name) + ".lis");
        }

        /// <summary>
        /// Gets the parent concept of this instance.
        /// </summary>
        /// <returns>
        /// The parent concept of this instance, or <c>null</c> if no parent exists.
        /// </returns>
        public new CompositeConcept GetParent()
        {
            return RelationalObjectExtensions.GetParent(this) as CompositeConcept;
        }

        /// <summary>
        /// Gets the absolute physical path of the workspace directory where the
        /// embedded files for this concept is located.
        /// </summary>
        /// <returns>
        /// The absolute physical path of the embedded files for this concept, or <c>null</c>
        /// if this object does not have an associated workspace.
        /// </returns>
        /// <summary>
        /// Renames the folder of the concept's files (under the workspace folder) from the old name to the new one; an
        /// existing folder of the new name is kept unless <paramref name="overwrite"/>.
        /// </summary>
        protected void RenamePhysicalFolder(string oldName, string newName, bool overwrite)
        {
            var path = GetPhysicalPath();
            if (path == null || oldName == null || newName == null || oldName == newName)
            {
                return;
            }

            var parent = Path.GetDirectoryName(path);
            var oldPath = Path.Combine(parent, oldName);
            var newPath = Path.Combine(parent, newName);
            if (!Directory.Exists(oldPath) || (Directory.Exists(newPath) && !overwrite))
            {
                return;
            }

            if (Directory.Exists(newPath))
            {
                Directory.Delete(newPath, true);
            }

            Directory.Move(oldPath, newPath);
        }

        public string GetPhysicalPath()
        {
            var workspace = GetWorkspace();
            if (workspace != null)
            {
                // The concept path has the form "/workspace/a/b". Swapping to backslashes and
                // removing the first 1 + workspace-name characters gives "a\b" under the workspace
                // directory. The workspace itself maps to the directory root.
                var conceptPath = GetConceptPath().Replace('/', '\\');
                var relativePath = conceptPath.Substring(1 + workspace.Name.Length).Trim('\\');
                return Path.Combine(workspace.GetDirectoryName(), relativePath);
            }
            return null;
        }

        /// <summary>
        /// Gets the VFS concept path excluding this concept, also known as a shortened VFS path making it unique
        /// in the workspace.
        /// </summary>
        /// <returns>
        /// An absolute VFS concept path.
        /// </returns>
        public string GetShortConceptPath()
        {
            // The parentless root contributes an empty string, so the workspace name is left out.
            // The same child gives "/a/b".
            if (GetParent() != null)
                return string.Format("{0}/{1}", GetParent().GetShortConceptPath(), Name);
            
            return string.Empty;
        }

        /// <summary>
        /// Gets an absolute path to a new or existing .xml file with the specified name.
        /// </summary>
        /// <param name="fileName">
        /// The filename of the .xml file, or <c>null</c> to use the concept name.
        /// </param>
        /// <returns>
        /// An absolute path to a new or existing .xml file.
        /// </returns>
        public string GetXmlFilePath(string fileName = null)
        {
            return GetFilePath((fileName ?? Name) + ".xml");
        }

        /// <summary>
        /// Copy this concept to a new parent.
        /// </summary>
        /// <param name="target">
        /// The new parent concept.
        /// A child with the same name can not already exist within the new parent.
        /// </param>
        /// <param name="index">
        /// The index in the parent concept new copy is to be inserted.
        /// </param>
        public void Copy(CompositeConcept target, int index)
        {
            var workspaceService = (WorkspaceService)GetWorkspaceService();
            workspaceService.Copy(this, target, index);
        }

        /// <summary>
        /// Creates a new referential concept with a reference to this, and inserts it at the specified index within the target.
        /// </summary>
        /// <param name="target">
        /// The new parent concept.
        /// A child with the same name can not already exist within the new parent.
        /// </param>
        /// <param name="index">
        /// The index in the parent concept new copy is to be inserted.
        /// </param>
        public void CreateLink(CompositeConcept target, int index)
        {
            // The link type is found by naming convention. It is the first concrete
            // ReferentialConceptBase subclass whose name starts with this type's name. If none
            // matches, no link is created.
            var linkType =
                GetObjectFactory().GetObjectTypes()
                    .Where(t => !t.IsAbstract && t.IsSubclassOf(typeof (ReferentialConceptBase)))
                    .FirstOrDefault(t => t.Name.StartsWith(GetType().Name));
            if (linkType == null)
                return;
            var workspaceService = (WorkspaceService)GetWorkspaceService();
            // Creation, repositioning and setting the reference happen in one undo scope and are
            // only committed by Complete. An exception before that point leaves the scope
            // incomplete.
            using (var scope = BeginUndoScope())
            {
                var link = (ReferentialConceptBase)workspaceService.CreateConcept(linkType, target);
                var currentIndex = target.Children.IndexOf(link);
                if (currentIndex != index)
                {
                    target.Children.Remove(link);
                    // Removing the link first shifts later items down by one, so a target index
                    // after the link's old position is decreased by one. For example, if the link
                    // is at 5 and the target is 7, it is inserted at 6.
                    if (currentIndex < index)
                        index--;
                    target.Children.Insert(index, link);
                }
                link.SetReference(this);
                scope.Complete();
            }
        }

        /// <summary>
        /// Move this concept to a new parent.
        /// </summary>
        /// <param name="newParent">
        /// The new parent concept.
        /// A child with the same name can not already exist within the new parent.
        /// </param>
        /// <param name="index">
        /// The index in the parent concept this is to be inserted.
        /// </param>
        public void MoveTo(CompositeConcept newParent, int index)
        {
            if (newParent == null)
                throw new ArgumentNullException("newParent");

            // childCount is taken before this concept is removed, and it bounds the index. The
            // index may equal the count, which means appending.
            var childCount = newParent.Children.Count;

            var sameParent = GetParent();
            // Within the same parent, removing this concept first shifts later indices down by
            // one, so an index after the current position is decreased before the range check.
            if (newParent == sameParent)
            {
                var currentIndex = sameParent.Children.IndexOf(this);
                if (currentIndex < index)
                    index--;
            }

            // NOTE: If the index already exists in the child collection 
            // the item at the pre-existing index location and subsequent
            // items will be shifted one index.
            if (index < 0 || index > childCount || (childCount > 0 && index > childCount))
                throw new IndexOutOfRangeException("index is out of range");

            // A concept cannot become its own child. The call returns without changing anything.
            if (newParent == this)
                return;

            var currentParent = GetParent();
            // Staying in the same parent at the same position is a no-op, and no undo scope is
            // opened.
            if (currentParent == newParent && currentParent.Children.IndexOf(this) == index)
                return;

            using (var undoScope = BeginUndoScope())
            {
                // The concept is removed before the name check, so within the same parent it does
                // not clash with itself.
                if (currentParent != null)
                    currentParent.Children.Remove(this);

                // NOTE: If the parent already contains another child with the same name, 
                // suggest a new name to the item being moved (Rename).
                if (newParent.Children.Any(c => c.Name == Name))
                    Name = newParent.SuggestConceptName(Name);

                // An index equal to the count appends. Any other index inserts and shifts the
                // following children up by one.
                if (newParent.Children.Count == index)
                    newParent.Children.Add(this);
                else
                    newParent.Children.Insert(index, this);

                undoScope.Complete();
            }
        }

        /// <summary>
        /// Gets the name of the concept.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Name;
        }
        #endregion

        #region IMergeable<Concept>

        /// <summary>
        /// Rebase this instance on the applied changes made by the specified 
        /// <paramref name="other"/> instance.
        /// </summary>
        /// <param name="other">
        /// The instance that changes are to be merged from.
        /// </param>
        public void Merge(Concept other)
        {
        }
        #endregion

        #region Method - Public, Virtual

        /// <summary>
        /// Wait for concept result to update.
        /// </summary>
        /// <remarks>
        /// This method will block until the next update is complete.
        /// Do not call this method from a function that is continously updating,
        /// such as a task body, since this will cause a deadlock .
        /// </remarks>
        public virtual void WaitForResultsToUpdate()
        {
        }
        #endregion

        #region Query methods

        /// <summary>
        /// Gets a contrast color of the specified colors.
        /// </summary>
        /// <param name="colors">
        /// The colors to select a contrast color among.
        /// </param>
        /// <returns>
        /// A contrast color.
        /// </returns>
        protected static Color SuggestContrastColor(params Color[] colors)
        {
            // Hues are sorted ascending and duplicates are removed, so each step between
            // neighbours below is a gap between distinct hues.
            var hueArray =
                colors.Select(c => c.ToHsv().Hue)
                    .OrderBy(hue => hue)
                    .Distinct()
                    .ToArray();

            // With one distinct hue, or none, there is no gap to split and the first given color
            // is returned as is. An empty colors array makes colors[0] throw.
            if (hueArray.Length <= 1)
                return colors[0];

            double max = 0;
            int maxIndex = 0;
            for (int i = 0; i < hueArray.Length; i++)
            {
                // For the first hue, the previous neighbour is the largest hue minus one, which
                // treats hue as periodic with a period of 1. For example, with hues 0.1, 0.3 and
                // 0.8, the first gap is 0.1 - (0.8 - 1) = 0.3.
                var lastHue = i > 0 ? hueArray[i - 1] : hueArray[hueArray.Length - 1] - 1; // Minus 1 simulates wrap around
                var diff = hueArray[i] - lastHue;
                // The widest gap wins. A strict greater-than keeps the earliest index on ties.
                // With hues 0.1, 0.3 and 0.8, the gaps are 0.3, 0.2 and 0.5, so maxIndex ends up
                // as 2.
                if (diff > max)
                {
                    maxIndex = i;
                    max = diff;
                }
            }

            // The new hue is the midpoint of the widest gap. With hues 0.1, 0.3 and 0.8, that is
            // (0.8 + 0.3) * 0.5 = 0.55. When the widest gap is the wrap-around one at index 0, the
            // largest hue is shifted down by one before averaging.
            var newHue = maxIndex > 0 ? (hueArray[maxIndex] + hueArray[maxIndex - 1])*0.5 : (hueArray[maxIndex] + hueArray[hueArray.Length - 1] - 1)*0.5;
            // Only the hue is replaced. The other components are taken from the first color given.
            return colors[0].ChangeHue(newHue);
        }

        /// <summary>
        /// Gets an enumeration of dependendent objects.
        /// </summary>
        /// <returns></returns>
        protected IEnumerable<IUpdatable> GetReferenceDependents()
        {
            // This walk is breadth first over referrers, and then over each referrer's own
            // dependents. Referrers that are null, or are not inside a workspace, are left out of
            // the starting set. There is no visited set, so an object reached along two routes is
            // yielded once for each route.
            var queue = new Queue<IRelationalObject>(this.GetReferrers().Where(c => c != null && c.GetAncestor<WorkspaceBase>() != null));
            while (queue.Count > 0)
            {
                var item = queue.Dequeue();

                var updatableItem = item as IUpdatable;
                if (updatableItem != null)
                    yield return updatableItem;

                var changeableItem = item as IChangeable;
                if (changeableItem != null)
                {
                    // Dependents are cast to IRelationalObject. A dependent that does not
                    // implement that interface makes the cast throw while enumerating.
                    foreach (var dependentItem in changeableItem.GetDependents().Cast<IRelationalObject>())
                        queue.Enqueue(dependentItem);
                }
            }
        }
        #endregion

        #region Method - Protected, Virtual

        /// <summary>
        /// Should invalidate this instance, causing it to require an update the next
        /// time it is accessed.
        /// </summary>
        protected virtual void Invalidate()
        {
        }

        /// <summary>
        /// Should update this instance. Optionally, a list of sources that the update depends on
        /// can be specified, which could for example be an indication that only parts of this instance
        /// is to be updated.
        /// </summary>
        /// <param name="sources">
        /// The sources that has changed. Always <c>null</c> when this concept is not a dependent of 
        /// any sources, but rather updated directly.
        /// </param>
        /// <param name="cancellationToken">
        /// A cancellation token which can be checked periodically by long running update implementations.
        /// </param>
        protected virtual void Update(IEnumerable<IChangeable> sources, System.Threading.CancellationToken cancellationToken)
        {
            Update(cancellationToken);
        }

        /// <summary>
        /// Requests visualization after an update (see IUpdatable.Update); a concept whose updates change nothing drawn
        /// overrides it with nothing.
        /// </summary>
        protected virtual void RaiseRenderRequestOnUpdate(bool isChildRequest = false)
        {
            RaiseRenderRequest(isChildRequest);
        }
        #endregion

        #region Method - Protected, Overridden

        /// <summary>
        /// Called when the instance has been attached to a concept.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            // Referrers are told first, then children are attached, and only then are dependencies
            // registered and an update requested, so the whole subtree is attached before the
            // first update runs.
            NotifyReferrers(this);

            AttachChildren();

            var changeNotificationService = GetChangeNotificationService();
            if (changeNotificationService != null)
            {
                RegisterDependencies(changeNotificationService);
                // An update is requested right after registering, so a newly attached concept
                // computes its state once.
                changeNotificationService.RequestUpdate(this);
            }

            OnAttachedOverride();
            GetEventAggregator()?.Publish(new ConceptModelsAttachedMessage(this));
        }

        /// <summary>
        /// Registers all dependencies this instance has in the specified <paramref name="changeNotificationService"/>.
        /// </summary>
        /// <param name="changeNotificationService"></param>
        protected virtual void RegisterDependencies(IChangeNotificationService changeNotificationService)
        {
            // Only concepts that name dependencies are registered; they are asked for when a change
            // is seen, so they may change over time.
            var getDependencies = GetType().GetMethod(nameof(GetDependencies), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (getDependencies != null && getDependencies.DeclaringType != typeof(WorkspaceObject))
                changeNotificationService.RegisterDependency(this, typeof(IChangeable), c => GetDependencies().Contains(c) && !Ignore(c, (c as WorkspaceObject)?.ChangedPropertyName));
        }

        /// <summary>
        /// Called when the instance has been detached from a concept.
        /// </summary>
        /// <param name="oldParent">
        /// The parent concept of this instance just before being detached.
        /// </param>
        protected override void OnDetached(IWorkspaceObject oldParent)
        {
            // Children are detached before this concept. The change service is looked up from the
            // old workspace, because this instance no longer has one.
            DetachChildren(oldParent);
            NotifyReferrers(this);

            var oldWorkspace = oldParent.GetAncestor<WorkspaceBase>();
            if (oldWorkspace != null)
            {
                var changeNotificationService = oldWorkspace.GetChangeNotificationService();
                if (changeNotificationService != null)
                {
                    // The update is requested for this detached concept, presumably so that
                    // dependents held by the old workspace react to its removal.
                    changeNotificationService.RequestUpdate(this);
                }                
            }

            base.OnDetached(oldParent);
        }

        /// <summary>
        /// Called before the instance is detached from its parent concept, which allows this
        /// instance to unregister multicast events.
        /// </summary>
        protected override void OnDetaching()
        {
            // Dependencies are unregistered while the concept is still attached, because later the
            // service can no longer be reached through GetChangeNotificationService.
            var changeNotificationService = GetChangeNotificationService();
            if (changeNotificationService != null)
            {
                changeNotificationService.UnregisterDependencies(this);
            }

            DetachingChildren();
            base.OnDetaching();
        }
        #endregion

        #region Method - Protected

        /// <summary>
        /// Loads a json file from the specified filename and populates an instance of the specified type.
        /// </summary>
        /// <typeparam name="T">
        /// The type to deserialize to.
        /// </typeparam>
        /// <param name="fileName">
        /// The name of the json file to load.
        /// </param>
        /// <returns>
        /// An instance of the specified type.
        /// </returns>
        protected T LoadJson<T>(string fileName)
            where T : class
        {
            try
            {
                // Open and read failures are traced and turned into a null result, so callers have
                // to treat null as "not loaded".
                using (var fs = File.OpenRead(fileName))
                {
                    return LoadJson<T>(fs);
                }
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                return null;
            }
        }

        /// <summary>
        /// Loads a json file from the specified stream and populates an instance of the specified type.
        /// </summary>
        /// <typeparam name="T">
        /// The type to deserialize to.
        /// </typeparam>
        /// <param name="stream">
        /// The stream to load the json data from.
        /// </param>
        /// <returns>
        /// An instance of the specified type.
        /// </returns>
        protected T LoadJson<T>(Stream stream)
            where T : class
        {
            var jsonService = GetService<IJsonSerializer>();
            try
            {
                return jsonService.Deserialize<T>(stream);
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                return null;
            }
        }

        /// <summary>
        /// Saves the json data to the specified filename.
        /// </summary>
        /// <param name="data">
        /// The json data.
        /// </param>
        /// <param name="fileName">
        /// The filename to save the json data to.
        /// </param>
        /// <returns>
        /// <c>true</c> on success; otherwise, <c>false</c>.
        /// </returns>
        protected bool SaveJson(object data, string fileName)
        {
            try
            {
                // File.Create overwrites an existing file. Any failure is traced and reported as
                // false, never thrown.
                using (var fs = File.Create(fileName))
                {
                    return SaveJson(data, fs);
                }
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                return false;
            }
        }

        /// <summary>
        /// Saves the json data to the specified stream.
        /// </summary>
        /// <param name="data">
        /// The json data.
        /// </param>
        /// <param name="stream">
        /// The stream to save the json data to.
        /// </param>
        /// <returns>
        /// <c>true</c> on success; otherwise, <c>false</c>.
        /// </returns>
        protected bool SaveJson(object data, Stream stream)
        {
            var jsonService = GetService<IJsonSerializer>();
            try
            {
                jsonService.Serialize(stream, data);
                return true;
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                return false;
            }
        }

        /// <summary>
        /// Clears any error associated with the specified property expression's target
        /// variable name.
        /// </summary>
        /// <typeparam name="TProperty"></typeparam>
        /// <param name="propertyExpression">
        /// An expression selecting the property to have its error cleared.
        /// </param>
        protected void ClearErrors<TProperty>(System.Linq.Expressions.Expression<Func<TProperty>> propertyExpression)
        {
            var name = propertyExpression.GetName();
            // Passing null as the error list removes this property's errors from the container.
            ErrorsContainer.SetErrors(name, null);
        }

        /// <summary>
        /// Creates a new data source.
        /// </summary>
        /// <param name="localizationKey">
        /// The localization key of the data source name.
        /// </param>
        /// <param name="items">
        /// The items.
        /// </param>
        /// <param name="canPlot">
        /// <c>true</c> if items can be plotted, otherwise <c>false</c>.
        /// </param>
        /// <returns>
        /// The new data source.
        /// </returns>
        protected DataSource CreateDataSource(object localizationKey, IList items, bool canPlot = false)
        {
            return new DataSource
                       {
                           Items = items,
                           Name = localizationKey.ToString(),
                           Title = this.GetLocalizedString(localizationKey),
                           CanPlot = canPlot
                       };
        }

        /// <summary>
        /// Create the directory of the concept files, if it does not already exist.
        /// </summary>
        protected void CreateDirectory()
        {
            string physicalPath = GetPhysicalPath();
            if (physicalPath != null && !Directory.Exists(physicalPath))
                Directory.CreateDirectory(physicalPath);
        }

        /// <summary>
        /// Creates an instance of a <see cref="LisWriter"/> writing to the specified
        /// <paramref name="lisFilePath"/>. If this parameter is not speccified, the
        /// default behaviour is to write to a .lis output file associated with this concept.
        /// </summary>
        /// <param name="headerDescription">
        /// A description of the object to include at the top of the output .lis file.
        /// </param>
        /// <param name="lisFilePath">
        /// The path to the output .lis file.
        /// </param>
        /// <returns>
        /// A new instance of a <see cref="LisWriter"/>
        /// </returns>
        protected LisWriter CreateOutputWriter(string headerDescription, string lisFilePath = null)
        {
            // Without an explicit path, output goes to "<Name>.lis" in the concept folder, which
            // is created if needed.
            if (lisFilePath == null)
                lisFilePath = GetFilePath(Name + ".lis");
            
            var writer = new LisWriter(lisFilePath);
            writer.WriteSesamHeader(GetType().Assembly, headerDescription);

            return writer;
        }

        protected override string GetVariableName()
        {
            return name;
        }

        /// <summary>
        /// Called when the name of this concept has been changed.
        /// </summary>
        /// <param name="oldName">
        /// The old name.
        /// </param>
        /// <param name="newName">
        /// The new name.
        /// </param>
        protected virtual void OnNameChanged(string oldName, string newName)
        {
            RenamePhysicalFolder(oldName);
        }

        /// <summary>
        /// Requests visualization.
        /// </summary>
        protected override void RaiseRenderRequest(bool isChildRequest)
        {
            // Rendering is requested only for renderable concepts once the services are available,
            // so calls made during setup are ignored.
            if (renderRequestSuspension > 0)
            {
                renderRequestPending = true;
                return;
            }

            if (this is IRenderable && AreServicesInitialized())
            {
                RenderingService.RequestRendering(new RenderRequestMessage(this));
            }
        }

        private int renderRequestSuspension;
        private bool renderRequestPending;

        /// <summary>
        /// Holds back the render requests of this concept until the matching ResumeRenderRequests.
        /// </summary>
        internal void SuspendRenderRequests()
        {
            renderRequestSuspension++;
        }

        /// <summary>
        /// Ends a SuspendRenderRequests; when the last ends, a request held back is made once.
        /// </summary>
        internal void ResumeRenderRequests()
        {
            if (--renderRequestSuspension == 0 && renderRequestPending)
            {
                renderRequestPending = false;
                RaiseRenderRequest(false);
            }
        }
        /// <summary>
        /// Saves the specified <paramref name="dataset"/> to .csv file at the specified
        /// <paramref name="filePath"/>. If the parameter is <c>null</c>, the workspace csv
        /// file name is used.
        /// </summary>
        /// <param name="dataset">
        /// The collection of timeseries elements for X.
        /// </param>
        /// <param name="filePath">
        /// The file path to save to.
        /// </param>
        protected void SaveCsv<T>(IEnumerable<T> dataset, string filePath = null)
        {
            if (filePath == null)
                filePath = GetCsvFilePath();

            // Invariant culture keeps the decimal separators and number formats independent of the
            // machine locale.
            using (var writer = new StreamWriter(filePath))
            {
                Csv.Save(dataset, writer, CultureInfo.InvariantCulture);
            }

        }

        /// <summary>
        /// Resolves the .xlsx file path for the specified <paramref name="dataset"/>. If the
        /// <paramref name="filePath"/> is <c>null</c>, the workspace .xlsx file name is used.
        /// No data is written.
        /// </summary>
        /// <param name="dataset">
        /// The dataset.
        /// </param>
        /// <param name="filePath">
        /// The file path to save to.
        /// </param>
        protected void SaveExcel<T>(IEnumerable<T> dataset, string filePath = null)
        {
            if (filePath == null)
                filePath = GetExcelFilePath();
        }

        /// <summary>
        /// Sets the specified error description to the named property specified by the specified property expression.
        /// </summary>
        /// <typeparam name="TProperty">
        /// The type of the property.
        /// </typeparam>
        /// <param name="propertyExpression">
        /// The property expression.
        /// </param>
        /// <param name="errorMessage">
        /// The error message.
        /// </param>
        protected void SetError<TProperty>(System.Linq.Expressions.Expression<Func<TProperty>> propertyExpression, string errorMessage)
        {
            var name = propertyExpression.GetName();
            ErrorsContainer.SetErrors(name, new[] { new ValidationResult(errorMessage) });
        }

        /// <summary>
        /// Sets the specified localized error message key to the named property specified by the specified property expression.
        /// </summary>
        /// <typeparam name="TProperty">
        /// The type of the property.
        /// </typeparam>
        /// <param name="propertyExpression">
        /// The property expression.
        /// </param>
        /// <param name="key">
        /// The localized error message key.
        /// </param>
        /// <param name="args">
        /// The message arguments.
        /// </param>
        protected void SetLocalizedError<TProperty>(System.Linq.Expressions.Expression<Func<TProperty>> propertyExpression, object key, params object[] args)
        {
            var errorMessage = this.FormatLocalizedString(key, args);
            SetError(propertyExpression, errorMessage);
        }

        /// <summary/>
        protected Color SuggestColor<T>(CompositeConcept parent, params Color[] colors)
            where T : class, IColorable
        {
            // A parent is needed to collect the colors already in use. The current parent takes
            // priority, and the argument covers a concept that has not been attached yet.
            if (GetParent() == null && parent == null)
                throw new InvalidOperationException("A parent should be assigned.");

            // FindAll<T> walks the whole subtree of that parent, including the parent itself, so
            // colors used anywhere below it count as taken.
            var usedColors = (GetParent() ?? parent).FindAll<T>().Select(child => child.Color).ToArray();

            // Candidates are tried in the given order, and the first one not already used is
            // returned.
            foreach (var suggestedColor in colors)
            {
                if (!usedColors.Contains(suggestedColor))
                {
                    return suggestedColor;
                }
            }

            // When every candidate is taken, a hue is derived from the colors in use instead. The
            // result is based on the first used color, so it needs at least one entry in
            // usedColors.
            return SuggestContrastColor(usedColors);
        }

        protected override void ValidateVariableName(ScriptableObject parent, string newName)
        {
            base.ValidateVariableName(parent, name);
            ValidateNameWithUniqueNameRule((CompositeConcept) parent, newName);
            ValidateNewName(newName);
        }

        /// <summary>
        /// Serializes the specified object to a .xml file with the specified filename.
        /// </summary>
        /// <typeparam name="T">
        /// Serialization type.
        /// </typeparam>
        /// <param name="context">
        /// Execution context.
        /// </param>
        /// <param name="fileName">
        /// The filename of the .xml file to serialize to, or <c>null</c> to use the 
        /// name of this object with a .xml extension.
        /// </param>
        protected void WriteExecutionContext<T>(T context, string fileName = null)
        {
            try
            {
                var path = GetXmlFilePath(fileName);
                // FileMode.Create truncates any existing file. Errors are traced and rethrown, so
                // the caller still sees the failure.
                using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Write))
                {
                    WriteExecutionContext(context, stream);
                }
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                throw;
            }
        }

        /// <summary>
        /// Serializes the specified object to the specified stream.
        /// </summary>
        /// <typeparam name="T">
        /// Serialization type.
        /// </typeparam>
        /// <param name="context">
        /// Execution context.
        /// </param>
        /// <param name="stream">
        /// The stream to serialize to.
        /// </param>
        protected void WriteExecutionContext<T>(T context, Stream stream)
        {
            // The XmlWriter is disposed in finally, which flushes the indented output to the
            // stream. The stream itself is closed by the caller.
            var settings = new XmlWriterSettings {Indent = true};
            var xmlWriter = XmlWriter.Create(stream, settings);

            try
            {
                var xmlSerializer = new XmlSerializer(typeof (T));
                xmlSerializer.Serialize(xmlWriter, context);
                
            }
            finally
            {
                if (xmlWriter != null)
                    xmlWriter.Dispose();
            }
        }

        /// <summary>
        /// Starts an initialization scope to ensure that certain undo/redo/journaling effects
        /// does not occur when this scope is in effect.
        /// </summary>
        /// <returns>An initialization scope.</returns>
        protected InitializationScope BeginInitialization()
        {
            // The services come from the parent's workspace, so this needs an attached parent that
            // is inside a workspace.
            var workspace = GetParent().GetWorkspace();
            var undoService = workspace.GetUndoRedoService();
            var journalService = workspace.GetJournalService();
            return new InitializationScope(undoService, journalService);
        }
        #endregion

        #region Method - Protected, Preferences service methods

        /// <summary>
        /// Gets the preference service property with the specified key or if not found a default
        /// value is returned.
        /// </summary>
        /// <typeparam name="T">Preference service property type.</typeparam>
        /// <param name="key">The key of the preference service property.</param>
        /// <param name="defaultValue">Default value to return if not found.</param>
        protected T GetPreference<T>(object key, T defaultValue)
        {
            return PreferencesService.Get(key, defaultValue);
        }
        #endregion

        #region Method - Private

        /// <summary>
        /// Notifies all concepts that references the specified concept that the state of the
        /// reference is changed.
        /// </summary>
        /// <param name="source">
        /// The source.
        /// </param>
        private static void NotifyReferrers(Concept source)
        {
            // The referrers are copied to a list first, so handlers that change references do not
            // disturb the enumeration.
            var referrers = source.GetReferrers().ToList();
            foreach (var referrer in referrers.OfType<WorkspaceObject>())
                referrer.OnReferenceStateChanged(source);
        }

        /// <summary>
        /// Validate a new name by the unique name rule.
        /// </summary>
        /// <param name="parent">
        /// The parent concept in which the name must be unique.
        /// </param>
        /// <param name="newName">
        /// The desired name of this concept. If <c>null</c> this method will return doing nothing.
        /// </param>
        private static void ValidateNameWithUniqueNameRule(CompositeConcept parent, string newName)
        {
            if (parent == null || newName == null)
                return;

            // Names are compared ordinally and case-sensitively against every child. A concept
            // already in the parent counts too, which is why MoveTo removes the concept first.
            if (parent.Children.Any(child => child.Name == newName))
            {
                throw new ConceptExistsException(parent, newName,
                                                 parent.GetLocalizedString<Concept>(LocalizationKeys.ConceptNameExists));
            }
        }

        private void AttachChildren()
        {
            foreach (var attachableObject in GetChildren().OfType<IWorkspaceObject>())
                attachableObject.OnAttached();
        }

        private void DetachChildren(IWorkspaceObject oldParent)
        {
            foreach (var attachableObject in GetChildren().OfType<IWorkspaceObject>())
                attachableObject.OnDetached(oldParent);
        }

        private void DetachingChildren()
        {
            foreach (var attachableObject in GetChildren().OfType<IWorkspaceObject>())
                attachableObject.OnDetaching();
        }

        /// <summary>
        /// Rename the physical directory where the object files are saved.
        /// </summary>
        /// <param name="oldName">
        /// The original name of the object.
        /// </param>
        private void RenamePhysicalFolder(string oldName)
        {
            // There is nothing to move when the concept is outside a workspace, the workspace has
            // no directory, or there was no previous name, as on the first assignment from the
            // constructor.
            var workspace = GetWorkspace();
            if (workspace == null || workspace.GetDirectoryName() == null || oldName == null)
                return;

            var parent = GetParent();
            // The parent's concept path starts with "/" followed by the workspace name. Slashes
            // become backslashes so the path can be cut down to a relative one below.
            var conceptPath = parent != null ? parent.GetConceptPath().Replace('/', '\\') : workspace.Name;

            var originalConceptPath = Path.Combine(conceptPath, oldName);
            // One character plus the workspace name is removed to drop the leading separator and
            // the workspace segment. For example, "\ws\a\old" becomes "a\old".
            var relativePath = originalConceptPath.Substring(1 + workspace.Name.Length).Trim('\\');
            var oldDirectoryPath = Path.Combine(workspace.GetDirectoryName(), relativePath);

            var physicalPath = GetPhysicalPath();
            try
            {
                // The move happens only when the old folder exists, and failures are traced but
                // not rethrown, so a rename never fails because of the file system.
                if (Directory.Exists(oldDirectoryPath))
                    Directory.Move(oldDirectoryPath, physicalPath);
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
            }
        }

        #region name validation

        /// <summary>
        /// Names must start with a letter or underscore, followed by ASCII letters, digits or
        /// underscores. "_a1" is valid, while "1a" and "a-b" are not.
        /// </summary>
        private static readonly Regex ValidNameExpression = new Regex(@"^[a-zA-Z_]+[a-zA-Z_0-9]*$");

        /// <summary>
        /// Names are also bound as script variables, so JavaScript reserved and literal words are
        /// refused. The match is case-sensitive and whole-word, so "If" is accepted.
        /// </summary>
        private static readonly Regex ReservedWordsExpression =
    new Regex("^(break|case|catch|continue|debugger|default|delete|do|else|finally|for|function|if|in|instanceof|new|return|switch|this|throw|try|typeof|var|void|while|with|true|false|null|undefined|NaN|abstract|boolean|byte|char|class|const|double|enum|export|extends|final|float|goto|implements|import|int|interface|long|native|package|private|protected|public|short|static|super|synchronized|throws|transient|volatile|let|yield)$");
        private void ValidateNameWithCharacterRule(string newName)
        {
            if (!ValidNameExpression.IsMatch(newName))
                throw new ConceptException(this.GetLocalizedString<Concept>(LocalizationKeys.ConceptNameContainsInvalidCharacters));
        }

        private void ValidateNameWithJavaScriptNamingRule(string newName)
        {
            if (ReservedWordsExpression.IsMatch(newName))
                throw new ConceptException(this.GetLocalizedString<Concept>(LocalizationKeys.ConceptNameContainsReservedWord));

            var scriptServiceAdvanced = GetScriptingService() as ScriptingService;
            // Names that equal a type name known to the scripting service are also refused, so a
            // variable cannot shadow a type.
            if (scriptServiceAdvanced != null && scriptServiceAdvanced.KnownTypes.Any(type => string.Equals(type.Name, newName)))
                throw new ConceptException(this.GetLocalizedString<Concept>(LocalizationKeys.ConceptNameContainsReservedWord));
        }

        private void ValidateNameWithNotEmptyRule(string newName)
        {
            if (string.IsNullOrWhiteSpace(newName))
                throw new ConceptException(this.GetLocalizedString<Concept>(LocalizationKeys.ConceptNameCannotBeEmpty));
        }

        private void ValidateNewName(string newName)
        {
            // The empty check runs first, so null or whitespace produces the empty-name message
            // before the regular expressions run on it.
            ValidateNameWithNotEmptyRule(newName);
            ValidateNameWithCharacterRule(newName);
            ValidateNameWithJavaScriptNamingRule(newName);
        }

        private enum LocalizationKeys
        {
            ConceptNameCannotBeEmpty,
            ConceptNameContainsInvalidCharacters,
            ConceptNameContainsReservedWord,
            ConceptNameExists
        }
        #endregion

        private bool TryRename(string newName)
        {
            // Validation runs before any state change. If a rule throws, the name, the undo
            // history, the folder and the script bindings are all left untouched.
            ValidateNameWithUniqueNameRule(GetParent(), newName);
            ValidateNewName(newName);

            var oldName = name;
            // Call undo/redo service
            var undoRedo = GetUndoRedoService();
            // The undo action is recorded before the field changes and holds both names, so undo
            // can restore the old name.
            if (undoRedo != null)
            {
                undoRedo.AddUndoRedoAction(new RenameUndoRedoAction(this, oldName,
                                                                    newName, "Name"));
            }
            name = newName;
            // OnNameChanged runs after the field is set, because the folder rename in it reads the
            // new path through GetPhysicalPath.
            OnNameChanged(oldName, newName);
            this.SetRootModified();
            var scriptService = GetScriptingService();
            if (scriptService != null)
            {
                // The script variable is moved from the old name to the new one, so scripts refer
                // to the concept only by its current name.
                scriptService.UnbindVariable(oldName);
                scriptService.BindVariable(newName, this);
            }
            return true;
        }
        #endregion

        #region IComparable<Concept> Implementation

        public int CompareTo(Concept other)
        {
            // Ordering is ordinal on the name, so upper-case letters sort before lower-case ones.
            return string.CompareOrdinal(Name, other.Name);
        }

        #endregion

        #region Find methods

        /// <summary>
        /// Gets a concept by its VFS path relative to this concept. The path syntax is similar to
        /// Unix directory traversal, however instead of a file system a <see cref="CompositeConcept"/> is considered
        /// a directory and <see cref="Concept"/> instance is considered a file in that directory.
        /// </summary>
        /// <example>
        /// The following example shows different ways of locating the same concept object from a concept object <c>c</c>:
        /// <code>
        ///    var node = c.Find("../../foo/bar");         // Navigates two directories up before locating the object.
        /// 
        ///    var node = c.Find("/myworkspace/foo/bar");  // Locates the object using its absolute path.
        /// </code>
        /// </example>
        /// <param name="conceptPath">
        /// The VFS path.
        /// </param>
        /// <returns>
        /// The concept located on the specified VFS path, or <c>null</c> if the concept cannot be located.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// Thrown during resolving the VFS path if the syntax is invalid.
        /// </exception>
        public override IRelationalObject Find(string conceptPath)
        {
            // A null, empty or whitespace path resolves to this concept itself.
            if (string.IsNullOrWhiteSpace(conceptPath))
                return this;

            var tokens = conceptPath.Split('/');

            // If the VFS path is absolute, replace this node with the root node
            // and adjust the token array.
            var node = this;
            // An absolute path must name the root as its first segment, otherwise the result is
            // null. For example, "/ws/a/b" becomes the tokens "a" and "b" walked from the root.
            if (conceptPath[0] == '/')
            {
                node = this.GetRoot() as Concept;
                if (node == null)
                    return null;
                
                if (tokens[1] != node.Name)
                    return null;

                // Skip 1st element since its empty when an absolute
                // path notation is used, skip 2nd element since its the workspace name.
                tokens = tokens.Skip(2).ToArray();
            }

            // If its relative path instead, start with this node.

            for (int i = 0; i < tokens.Count(); i++)
            {
                var conceptName = tokens[i];
                // A ".." past the root, or a name that cannot be found, sets node to null. The
                // remaining tokens then give null rather than throwing.
                if (node == null)
                {
                    return null;
                }

                switch (conceptName)
                {
                    case ".":
                        continue;
                    // An empty segment, such as from "a//b" or a trailing "/", throws instead of
                    // returning null.
                    case "":
                        throw new InvalidOperationException(string.Format("Invalid concept path syntax with empty concept name."));
                    case "..":
                        node = node.GetParent();
                        continue;
                }

                var inode = node as CompositeConcept;
                // Only composites have children. Looking a name up under a leaf concept gives
                // null, and names are compared with ordinal case-sensitive equality.
                node = inode == null ? null : inode.Children.FirstOrDefault(c => c.Name == conceptName);
            }

            return node;
        }

        /// <summary>
        /// Finds the first concept matching the specified predicate by breadth first search traversal.
        /// </summary>
        /// <param name="predicate">
        /// The predicate function to extract results from.
        /// </param>
        /// <param name="includeChildren">
        /// A predicate function for determining whether children of the specified concept
        /// are to be included in the find operation. This can be used to exclude processing
        /// all children of a concepts which does not satisfy a certain condition, which gives
        /// a huge advantage for performance.
        /// </param>
        /// <returns>
        /// The result of find operation, or <c>null</c> if no concepts are found.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        ///     If the <paramref name="predicate"/> function parameter is <c>null</c>.
        /// </exception>
        /// <exception cref="InvalidCastException">
        ///     Thrown when enumerating the concepts if an entry does not match the type.
        /// </exception>
        public Concept Find(Predicate<Concept> predicate, Predicate<CompositeConcept> includeChildren = null)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            // This is a breadth-first search, so the match nearest to this concept is returned,
            // and among equal depths the earlier child wins. This differs from the preorder order
            // used by FindAll.
            var queue = new Queue<Concept>();
            queue.Enqueue(this);
            while (queue.Count > 0)
            {
                var item = queue.Dequeue();

                if (item != null)
                {
                    if (predicate(item))
                    {
                        return item;
                    }
                    var compositeConceptItem = item as CompositeConcept;
                    if (compositeConceptItem != null)
                    {
                        // A rejected composite can still match the predicate itself. Only its
                        // children are skipped.
                        if (includeChildren == null || includeChildren(compositeConceptItem))
                        {
                            foreach (var child in compositeConceptItem.Children)
                            {
                                queue.Enqueue(child);
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds all concepts by preorder depth first search traversal.
        /// </summary>
        /// <returns>
        /// An enumeration of all concepts.
        /// </returns>
        public IEnumerable<Concept> FindAll()
        {
            return FindAll(node => true);
        }

        /// <summary>
        /// Finds all concepts matching the specified type by preorder depth first search traversal.
        /// </summary>
        /// <typeparam name="TConcept">
        /// The concept type to search for.
        /// </typeparam>
        /// <param name="includeChildren">
        /// A predicate function for determining whether children of the specified concept
        /// are to be included in the find operation. This can be used to exclude processing
        /// all children of a concepts which does not satisfy a certain condition, which gives
        /// a huge advantage for performance.
        /// </param>
        /// <returns>
        /// An enumeration of concepts matching the specified concept type.
        /// </returns>
        public IEnumerable<TConcept> FindAll<TConcept>(Predicate<CompositeConcept> includeChildren = null) where TConcept : class
        {
            // Cast<TConcept> throws while enumerating if a matched concept is not a TConcept.
            return FindAll(typeof(TConcept), includeChildren).Cast<TConcept>();
        }

        /// <summary>
        /// Finds all concepts matching the specified type by preorder depth first search traversal.
        /// </summary>
        /// <param name="conceptType">
        /// The concept type to search for.
        /// </param>
        /// <param name="includeChildren">
        /// A predicate function for determining whether children of the specified concept
        /// are to be included in the find operation. This can be used to exclude processing
        /// all children of a concepts which does not satisfy a certain condition, which gives
        /// a huge advantage for performance.
        /// </param>
        /// <returns>
        /// An enumeration of concepts matching the specified concept type.
        /// If the <paramref name="conceptType"/> is not a subtype of <see cref="Concept"/>,
        /// an empty enumeration is returned.
        /// </returns>
        public IEnumerable<Concept> FindAll(Type conceptType, Predicate<CompositeConcept> includeChildren = null)
        {
            // Matching uses IsInstanceOfType, so instances of subclasses match too.
            return FindAll(conceptType.IsInstanceOfType, includeChildren);
        }

        /// <summary>
        /// Finds all concepts matching the specified predicate by preorder depth first search traversal.
        /// </summary>
        /// <param name="predicate">
        /// The predicate function to extract results from.
        /// </param>
        /// <param name="includeChildren">
        /// A predicate function for determining whether children of the specified concept
        /// are to be included in the find operation. This can be used to exclude processing
        /// all children of a concepts which does not satisfy a certain condition, which gives
        /// a huge advantage for performance.
        /// </param>
        /// <returns>
        /// An enumeration of concepts matching the specified predicate.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     If the <paramref name="predicate"/> function parameter is <c>null</c>.
        /// </exception>
        public IEnumerable<Concept> FindAll(Predicate<Concept> predicate, Predicate<CompositeConcept> includeChildren = null)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            return FindAllInternalPreorderDepthFirst(predicate, includeChildren);
        }

        public T FindFirst<T>(Predicate<CompositeConcept> includeChildren = null) where T: Concept
        {
            return Find(c => c is T, includeChildren) as T;
        }

        #endregion

        #region FindParent

        /// <summary>
        /// Finds a parent of the specified type in the containment hierarchy.
        /// </summary>
        /// <typeparam name="TParent">
        /// Type to search for.
        /// </typeparam>
        /// <returns>
        /// The first parent of the specified type, <c>null</c> otherwise.
        /// </returns>
        public TParent FindParent<TParent>() where TParent: Concept
        {
            return FindParent(typeof (TParent), false) as TParent;
        }

        public IEnumerable<CompositeConcept> FindParents(bool includeThisConcept)
        {
            // The result starts at this concept only when requested and when it is a composite,
            // then walks up to the root.
            if (includeThisConcept && this is CompositeConcept)
            {
                yield return (CompositeConcept)this;
            }

            var parent = GetParent();
            while (parent != null)
            {
                yield return parent;

                parent = parent.GetParent();
            }

        }

        /// <summary>
        /// Sets the value; a visual change also asks for the concept to be drawn again.
        /// </summary>
        protected bool SetValue<T>(ref T field, T value, bool visualChange, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            return SetValue(ref field, value, visualChange ? PropertyChangedFlags.AffectsRender : PropertyChangedFlags.None, propertyName);
        }

        /// <summary>
        /// Sets the reference; a visual change also asks for the concept to be drawn again.
        /// </summary>
        protected bool SetReference<T>(ref Reference<T> field, Reference<T> value, bool visualChange, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) where T : class, IReferencable<Guid>
        {
            return SetReference(ref field, value, visualChange ? PropertyChangedFlags.AffectsRender : PropertyChangedFlags.None, propertyName);
        }

        protected Concept FindParent(Type parentType)
        {
            return FindParent(parentType, false);
        }

        /// <summary>
        /// An error with the localized message of the key, formatted with the arguments.
        /// </summary>
        protected ValidationResult CreateLocalizedValidationResult(object key, params object[] args)
        {
            return LocalizationExtensions.CreateLocalizedValidationResult(this, key, args);
        }

        /// <summary>
        /// A result of the given severity with the localized message of the key, formatted with the arguments.
        /// </summary>
        protected ValidationResult CreateLocalizedValidationResult(object key, OBBEBEX.Sigma.ModelCore.Severity severity, params object[] args)
        {
            if (key == null) throw new ArgumentNullException("key");

            return new OBBEBEX.Sigma.ModelCore.ValidationResultEx(this.FormatLocalizedString(key, args), severity);
        }

        protected void TraceException(Exception e)
        {
            LocalizationExtensions.TraceException(this, e);
        }

        protected Concept FindParent(Type parentType, bool includeThisConcept)
        {
            // This walk goes up the parent chain and returns the nearest ancestor that is an
            // instance of parentType, including subclasses.
            var parent = includeThisConcept ? this : GetParent();
            while (parent != null)
            {
                if (parentType.IsInstanceOfType(parent))
                    return parent;

                // Continue going down to the parent hierarchy
                parent = parent.GetParent();
            }

            // The specified parent type was not found
            return null;
        }
        #endregion

        /// <summary>
        /// Executes the specified action by breadth first search traversal, for this concept
        /// and all descendant concepts of type <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">
        /// The type of <see cref="Concept"/> instances to invoke the
        /// specified action on.
        /// </typeparam>
        /// <param name="action">The delegate action</param>
        /// <exception cref="InvalidCastException">
        ///     Thrown when enumerating the concepts if an entry does not match the type.
        /// </exception>
        public void ForAll<T>(Action<T> action) where T : class 
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            var type = typeof(T);
            // This is breadth first. Unlike Find, there is no filter on children, so the whole
            // subtree is always visited. If the action changes a Children collection while it is
            // being queued, the enumeration there can fail.
            var queue = new Queue<Concept>();
            queue.Enqueue(this);
            while (queue.Count > 0)
            {
                var item = queue.Dequeue();

                if (item != null)
                {
                    if (type.IsInstanceOfType(item))
                    {
                        action(item as T);
                    }
                    var compositeConceptItem = item as CompositeConcept;
                    if (compositeConceptItem != null)
                    {
                        foreach (var child in compositeConceptItem.Children)
                        {
                            queue.Enqueue(child);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds all concepts matching the specified predicate by preorder depth first search traversal.
        /// </summary>
        /// <param name="predicate">
        /// The predicate function to extract results from.
        /// </param>
        /// <param name="includeChildren">
        /// A predicate function for determining whether children of the specified concept
        /// are to be included in the find operation. This can be used to exclude processing
        /// all children of a concepts which does not satisfy a certain condition, which gives
        /// a huge advantage for performance.
        /// </param>
        /// <returns>
        /// An enumeration of all concept matching the specified predicate.
        /// </returns>
        private IEnumerable<Concept> FindAllInternalPreorderDepthFirst(Predicate<Concept> predicate, Predicate<CompositeConcept> includeChildren = null)
        {
            // The traversal keeps a stack of child enumerators rather than recursing, so deep
            // trees do not grow the call stack. Results are produced lazily. Nothing is visited
            // until the caller enumerates, and any change to a Children collection while
            // enumerating can disturb the live enumerators held on the stack.
            var stack = new Stack<IEnumerator<Concept>>();

            // The start node is wrapped in a one-item enumerator, so the root goes through the
            // same loop path as every descendant.
            var e = GetSingleEnumerator();
            stack.Push(e);

            while (stack.Count > 0)
            {
                // Each pass reads Current before calling MoveNext, so the item handled in a pass
                // is the one the enumerator pointed at before it advanced. On a freshly pushed
                // enumerator, Current is still the default (null), and the null check below skips
                // it.
                var currentEnumerator = stack.Peek();
                var current = currentEnumerator.Current;
                var moveNextResult = currentEnumerator.MoveNext();
                // When MoveNext returns false, the enumerator is popped, but the item read just
                // before is still handled in this pass. That is how the last child of each list is
                // visited.
                if (!moveNextResult)
                {
                    stack.Pop();
                }

                // A null current is either the unstarted position of a new enumerator or a null
                // child. Both are skipped without calling the predicate.
                if (current != null)
                {
                    if (predicate(current))
                    {
                        // Children are pushed after the yield, so they are only queued once the
                        // caller asks for the next item. A parent is always returned before its
                        // descendants, which gives preorder.
                        yield return current;
                    }
                    var compositeConceptItem = current as CompositeConcept;
                    if (compositeConceptItem != null)
                    {
                        // Childless composites are not pushed, so an empty enumerator is never
                        // placed on the stack.
                        if (compositeConceptItem.Children.Count > 0)
                        {
                            // The includeChildren filter prunes a whole subtree. The composite
                            // itself has already been tested by the predicate above, so it can
                            // still be returned while its descendants are skipped.
                            if (includeChildren == null || includeChildren(compositeConceptItem))
                            {
                                stack.Push(compositeConceptItem.Children.GetEnumerator());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This iterator yields only this instance. Its Current is null until the first MoveNext,
        /// which the traversal loop relies on.
        /// </summary>
        private IEnumerator<Concept> GetSingleEnumerator()
        {
            yield return this;
        }

        #region Service inquiry

        #region Method - Protected

        [Browsable(false)]
        [XmlIgnore]
        ILocalizationService ILocalizable.LocalizationService
        {
            get { return LocalizationService; }
        }

        [Browsable(false)]
        [XmlIgnore]
        protected IBackgroundWorkerService BackgroundWorkerService
        {
            get { return GetBackgroundWorkerService(); }
        }

        [Browsable(false)]
        [XmlIgnore]
        protected IEventAggregator EventAggregator
        {
            get { return GetEventAggregator(); }
        }

        [Browsable(false)]
        [XmlIgnore]
        protected IMessageBoxService MessageBoxService
        {
            get { return GetMessageBoxService(); }
        }

        [Browsable(false)]
        [XmlIgnore]
        protected ILocalizationService LocalizationService
        {
            get { return GetLocalizationService(); }
        }

        [Browsable(false)]
        [XmlIgnore]
        protected IPlotExportService PlotExportService
        {
            get { return GetPlotExportService(); }
        }

        [Browsable(false)]
        [XmlIgnore]
        protected IPictureExportService PictureExportService
        {
            get { return GetPictureExportService(); }
        }

        [Browsable(false)]
        [XmlIgnore]
        protected IPreferencesService PreferencesService
        {
            get { return GetPreferencesService(); }
        }

        [Browsable(false)]
        [XmlIgnore]
        protected IApplicationPreferences ApplicationPreferences
        {
            get { return GetApplicationPreferences(); }
        }

        [Browsable(false)]
        [XmlIgnore]
        protected IApplicationConstants ApplicationConstants
        {
            get { return GetApplicationConstants(); }
        }

        [Browsable(false)]
        [XmlIgnore]
        protected IScriptingService ScriptingService
        {
            get { return GetScriptingService(); }
        }

        [Browsable(false)]
        [XmlIgnore]
        protected ITaskExecutionService TaskExecutionService
        {
            get { return GetTaskExecutionService(); }
        }

        [Browsable(false)]
        [XmlIgnore]
        protected IRenderingService RenderingService
        {
            get { return GetRenderingService(); }
        }

        /// <summary>
        /// Returns the <see cref="IBackgroundWorkerService"/> implementation used by this instance, or <c>null</c> if
        /// the <see cref="IBackgroundWorkerService"/> has not yet been initialized.
        /// </summary>
        /// <returns></returns>
        protected virtual IBackgroundWorkerService GetBackgroundWorkerService()
        {
            var workspace = GetWorkspace();
            if (workspace == null)
                return null;

            return workspace.BackgroundWorkerService;
        }

        /// <summary>
        /// Returns the <see cref="ILocalizationService"/> implementation used by this instance, or <c>null</c> if
        /// the <see cref="ILocalizationService"/> has not yet been initialized.
        /// </summary>
        /// <returns></returns>
        protected virtual ILocalizationService GetLocalizationService()
        {
            var workspace = GetWorkspace();
            if (workspace == null)
                return null;

            return workspace.LocalizationService;
        }

        /// <summary>
        /// Returns the <see cref="IPlotExportService"/> implementation used by this instance, or <c>null</c> if
        /// the <see cref="IPlotExportService"/> has not yet been initialized.
        /// </summary>
        /// <returns></returns>
        protected virtual IPlotExportService GetPlotExportService()
        {
            var workspace = GetWorkspace();
            if (workspace == null)
                return null;

            return workspace.PlotExportService;
        }

        /// <summary>
        /// Returns the <see cref="IPictureExportService"/> implementation used by this instance, or <c>null</c> if
        /// the <see cref="IPictureExportService"/> has not yet been initialized.
        /// </summary>
        /// <returns></returns>
        protected virtual IPictureExportService GetPictureExportService()
        {
            var workspace = GetWorkspace();
            if (workspace == null)
                return null;

            return workspace.PictureExportService;
        }

        /// <summary>
        /// Returns the <see cref="IPreferencesService"/> implementation used by this instance, or <c>null</c> if
        /// the <see cref="IPreferencesService"/> has not yet been initialized.
        /// </summary>
        /// <returns></returns>
        protected virtual IPreferencesService GetPreferencesService()
        {
            var workspace = GetWorkspace();
            if (workspace == null)
                return null;

            return workspace.PreferencesService;
        }

        /// <summary>
        /// Returns the <see cref="IApplicationPreferences"/> implementation used by this instance, or <c>null</c> if
        /// the <see cref="IApplicationPreferences"/> has not yet been initialized.
        /// </summary>
        /// <returns></returns>
        protected virtual IApplicationPreferences GetApplicationPreferences()
        {
            var workspace = GetWorkspace();
            if (workspace == null)
                return null;

            return workspace.ApplicationPreferences;
        }

        /// <summary>
        /// Returns the <see cref="IApplicationConstants"/> implementation used by this instance, or <c>null</c> if
        /// the <see cref="IApplicationConstants"/> has not yet been initialized.
        /// </summary>
        /// <returns></returns>
        protected virtual IApplicationConstants GetApplicationConstants()
        {
            var workspace = GetWorkspace();
            if (workspace == null)
                return null;

            return workspace.ApplicationConstants;
        }

        /// <summary>
        /// Returns the service with the specified service type.
        /// </summary>
        /// <typeparam name="T">
        /// The type of service.
        /// </typeparam>
        /// <returns>
        /// The service with the specified service type.
        /// </returns>
        protected virtual T GetService<T>()
            where T : class
        {
            var workspace = GetWorkspace();
            if (workspace == null)
                return null;
            
            return workspace.GetService<T>();
        }

        /// <summary>
        /// Returns the <see cref="ITaskExecutionService"/> implementation used by this instance, or <c>null</c> if
        /// the <see cref="ITaskExecutionService"/> has not yet been initialized.
        /// </summary>
        /// <returns>
        /// The <see cref="ITaskExecutionService"/> used by this instance.
        /// </returns>
        protected virtual ITaskExecutionService GetTaskExecutionService()
        {
            var workspace = GetWorkspace();
            if (workspace == null)
                return null;

            return workspace.TaskExecutionService;
        }

        /// <summary>
        /// Returns the <see cref="IWorkspaceService"/> implementation used by this instance, or <c>null</c> if
        /// the IoC container has not yet been built.
        /// </summary>
        /// <returns>
        /// The <see cref="IWorkspaceService"/> used by this instance.
        /// </returns>
        public virtual IWorkspaceService GetWorkspaceService()
        {
            var workspace = GetWorkspace();
            if (workspace == null)
                return null;

            return workspace.GetWorkspaceService();
        }

        /// <summary>
        /// Returns the <see cref="IObjectFactory"/> implementation used by this instance, or <c>null</c> if
        /// the IoC container has not yet been built.
        /// </summary>
        /// <returns>
        /// The <see cref="IObjectFactory"/> used by this instance.
        /// </returns>
        protected virtual IObjectFactory GetObjectFactory()
        {
            var workspace = GetWorkspace();
            if (workspace == null)
                return null;

            return workspace.GetObjectFactory();
        }

        /// <summary>
        /// Returns the <see cref="IRenderingService"/> implementation used by this instance, or <c>null</c> if
        /// the IoC container has not yet been built.
        /// </summary>
        /// <returns>
        /// The <see cref="IRenderingService"/> used by this instance.
        /// </returns>
        protected virtual IRenderingService GetRenderingService()
        {
            var workspace = GetWorkspace();
            if (workspace == null)
                return null;

            return workspace.RenderingService;
        }
        #endregion

        #endregion
    }
}
