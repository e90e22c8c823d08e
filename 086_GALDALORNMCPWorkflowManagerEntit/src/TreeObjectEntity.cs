using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Utilities;
using Logger = GALDALOR.NMCP.Common.Logger.Logger;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    /// <summary>
    /// The entity class for the ITreeObject type.
    /// </summary>
    /// <seealso cref="GALDALOR.NMCP.Common.Core.SimpleNotifyPropertyChangeBase" />
    /// <seealso cref="GALDALOR.NMCP.WorkflowManager.Models.ITreeObject" />
    /// <seealso cref="GALDALOR.NMCP.Common.Logger.ILoggable" />
    public class TreeObjectEntity : SimpleNotifyPropertyChangeBase, ITreeObject, ITreeObjectAtomics, ILoggable
    {
        /// <summary>
        /// The logger.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        private ILogger log = new Logger();

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeObjectEntity"/> class.
        /// </summary>
        /// <param name="treeObjectId">The tree object id.</param>
        public TreeObjectEntity(string treeObjectId)
        {
            // Throws FormatException when the string is not a valid Guid; child lists start empty
            // and are not loaded.
            this.OID = new Guid(treeObjectId);
            this.InitItems();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeObjectEntity"/> class.
        /// </summary>
        /// <param name="oid">The oid.</param>
        public TreeObjectEntity(Guid oid)
        {
            this.OID = oid;
            this.InitItems();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeObjectEntity"/> class.
        /// </summary>
        public TreeObjectEntity()
        {
            this.OID = Guid.NewGuid();
            this.InitItems();
        }

        /// <summary>
        /// Gets the null tree object, the object OID is Guid.Empty.
        /// </summary>
        /// <value>
        /// The null tree object.
        /// </value>
        public static TreeObjectEntity NullTreeObject
        {
            // A new instance on every call, so compare by OID, not by reference. The parameterless
            // constructor runs first and then OID is overwritten with Guid.Empty.
            get { return new TreeObjectEntity { OID = Guid.Empty }; }
        }

        #region Entities
        /// <summary>
        /// Gets or sets the oid.
        /// </summary>
        /// <value>
        /// The oid.
        /// </value>
        [Key]
        public Guid OID { get; set; }
        /// <summary>
        /// Gets or sets the scope oid.
        /// </summary>
        /// <value>
        /// The scope oid.
        /// </value>
        public Guid ScopeOID { get; set; }
        /// <summary>
        /// Gets or sets the attachment ids string. The id separator is comma.
        /// </summary>
        /// <value>
        /// The attachment ids string. The id separator is comma.
        /// </value>
        public string attachmentOIDs { get; set; }
        /// <summary>
        /// Gets or sets the drawing ids string. The id separator is comma.
        /// </summary>
        /// <value>
        /// The drawing ids string. The id separator is comma.
        /// </value>
        public string drawingOIDs { get; set; }
        /// <summary>
        /// Gets or sets the functions ids string. The id separator is comma.
        /// </summary>
        /// <value>
        /// The functions ids string. The id separator is comma.
        /// </value>
        public string functionOIDs { get; set; }
        /// <summary>
        /// Gets or sets the calculation ids string. The id separator is comma.
        /// </summary>
        /// <value>
        /// The calculation ids string. The id separator is comma.
        /// </value>
        public string calculationOIDs { get; set; }
        /// <summary>
        /// Gets a value indicating whether the tree object is freehand function.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is freehand function; otherwise, <c>false</c>.
        /// </value>
        public bool IsFreehandFunction { get; internal set; }
        /// <summary>
        /// Gets a value indicating whether this instance is template function.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is template function; otherwise, <c>false</c>.
        /// </value>
        public bool IsTemplateFunction { get; internal set; }
        /// <summary>
        /// Gets a value indicating whether this instance is component.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is component; otherwise, <c>false</c>.
        /// </value>
        public bool IsComponent { get; internal set; }
        /// <summary>
        /// Gets or sets the additional data base.
        /// </summary>
        /// <value>
        /// The additional data base.
        /// </value>
        public string AdditionalDataBase { get; set; }
        #endregion

        #region Lazy Initialization Sub Items
        /// <summary>
        /// Gets the attachments.
        /// </summary>
        /// <value>
        /// The attachments.
        /// </value>
        [NotMapped]
        protected IList<AttachmentEntity> _attachments { get; set; }
        /// <summary>
        /// Gets the attachments.
        /// </summary>
        /// <value>
        /// The attachments.
        /// </value>
        [NotMapped]
        public IList<IAttachment> Attachments
        {
            get
            {
                // An empty cached list counts as not loaded, so a node with no attachments queries
                // the database again on every read.
                if (_attachments == null || _attachments.Count == 0)
                {
                    _attachments = new List<AttachmentEntity>();

                    // Drawing ids are merged in only when attachmentOIDs is non-empty; a node with
                    // drawings but no plain attachments returns an empty list here.
                    if (!string.IsNullOrEmpty(attachmentOIDs))
                    {
                        // The lookup covers both attachment and drawing ids, so the result can
                        // hold drawings as well as plain attachments.
                        _attachments = new AttachmentServices().FindAttachments(
                            new PersistentList(attachmentOIDs).Merge(
                            new PersistentList(drawingOIDs))
                            .GetList());
                    }
                }

                // A new list is returned, so adding to or removing from the result does not change
                // this node.
                return _attachments.Cast<IAttachment>().ToList();
            }
        }
        /// <summary>
        /// Gets the drawings.
        /// </summary>
        /// <value>
        /// The drawings.
        /// </value>
        [NotMapped]
        protected virtual IList<DrawingEntity> _drawings { get; set; }
        /// <summary>
        /// Gets the drawings.
        /// </summary>
        /// <value>
        /// The drawings.
        /// </value>
        [NotMapped]
        public IList<IDrawing> Drawings
        {
            get
            {
                // As with attachments, an empty list triggers a reload on every read.
                if (_drawings == null || _drawings.Count == 0)
                {
                    _drawings = new List<DrawingEntity>();
                    if (!string.IsNullOrEmpty(drawingOIDs))
                    {
                        _drawings = new DrawingServices().FindDrawings(
                            new PersistentList(drawingOIDs).GetList());
                    }
                }
                // Returns a copy; changes must go through AddDrawing or DeleteDrawing.
                return _drawings.Cast<IDrawing>().ToList();
            }
        }
        /// <summary>
        /// Gets the functions.
        /// </summary>
        /// <value>
        /// The functions.
        /// </value>
        [NotMapped]
        protected virtual IList<MachineryFunctionEntity> _functions { get; set; }
        /// <summary>
        /// Gets the functions.
        /// </summary>
        /// <value>
        /// The functions.
        /// </value>
        [NotMapped]
        public IList<IMachineryFunction> Functions
        {
            get
            {
                // Loads only when the cache is null or empty. LoadFunctions with its default
                // argument loads only for a ScopeEntity; on other nodes nothing is loaded here.
                if (_functions == null || _functions.Count == 0)
                {
                    this.LoadFunctions();
                }

                // Sorting happens on every read and reorders the cached list in place, so order in
                // _functions can change between reads.
                this.SortFunctions();

                // The cast fails if _functions is null, which only happens if a subclass or
                // ConstructTree leaves it so; the constructors always set it.
                return _functions.Cast<IMachineryFunction>().ToList();
            }
        }
        /// <summary>
        /// Gets the calculations.
        /// </summary>
        /// <value>
        /// The calculations.
        /// </value>
        [NotMapped]
        protected IList<CalculationEntity> _calculations { get; set; }
        /// <summary>
        /// Gets the calculations.
        /// </summary>
        /// <value>
        /// The calculations.
        /// </value>
        [NotMapped]
        public IList<ICalculation> Calculations
        {
            get
            {
                try
                {
                    // No lazy load here: calculations appear only after LoadSubItems,
                    // ConstructTree or an Add call. Returns null when the cache is null.
                    return _calculations?.Cast<ICalculation>().ToList();
                }
                catch (Exception ex)
                {
                    this.log.Error(typeof(TreeObjectEntity), $"Failed to get calculations for tree object [{OID}].", ex);
                    // Callers must handle null as well as an empty list.
                    return null;
                }
            }
        }
        /// <summary>
        /// Gets the ligth calculations. No detail document will be returned in the calculation object.
        /// </summary>
        /// <value>
        /// The ligth calculations.
        /// </value>
        [NotMapped]
        public IList<ILightCalculation> LightCalculations
        {
            get
            {
                try
                {
                    // Each item is wrapped in a new LightCalculationEntity, built fresh on every
                    // read.
                    return _calculations?.Select(c => new LightCalculationEntity(c)).Cast<ILightCalculation>().ToList();
                }
                catch (Exception ex)
                {
                    this.log.Error(typeof(TreeObjectEntity), $"Failed to get light calculations for tree object [{OID}].", ex);
                    return null;
                }
            }
        }
        #endregion

        #region Member functions
        /// <summary>
        /// Adds the attachment.
        /// </summary>
        /// <param name="attachment">The attachment.</param>
        /// <returns>The newly added attachment.</returns>
        public virtual IAttachment AddAttachment(IAttachment attachment)
        {
            // Only this list is created when null; the DrawingEntity branch below relies on
            // AddDrawing to set up _drawings.
            if (_attachments == null)
            {
                _attachments = new List<AttachmentEntity>();
            }


            // DrawingEntity is tested first, so a drawing passed as an attachment goes to the
            // drawing list and drawingOIDs, not attachmentOIDs.
            if(attachment is DrawingEntity)
            {
                return this.AddDrawing(attachment as DrawingEntity);
            }

            // Any attachment that is not an AttachmentEntity falls through and yields null without
            // being stored or logged.
            var drawing = attachment as AttachmentEntity;

            if(drawing != null)
            {
                // An existing parent is kept; only a missing parent is set to this node.
                if (drawing.ParentTreeObject == null)
                {
                    drawing.ParentTreeObject = this;
                }

                drawing.ScopeOID = this.ScopeOID;

                _attachments.Add(drawing);
                // Reloads the id strings from the database before the add, so the id appended
                // below goes onto the stored state, not onto stale local strings.
                this.UpdateReferences();
                new AttachmentServices().AddAttachment(drawing);

                // The id is appended after the attachment row is saved and before the tree object
                // is saved; if the tree update fails, the attachment row exists without a
                // reference.
                attachmentOIDs = Utility.Add(attachmentOIDs, drawing.OID);
                new TreeObjectServices().UpdateTreeObject(this);

                this.log.Info(typeof(TreeObjectEntity), $"{drawing.ToLog()} is added to tree node [{OID}]");
                return drawing;
            }

            return null;
        }
        /// <summary>
        /// Adds the attachment.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns>The newly added attachment.</returns>
        public virtual IAttachment AddAttachment(string file)
        {
            // A missing file still yields an attachment, with no Data set.
            AttachmentEntity attachment = new AttachmentEntity(file);
            attachment.LastModified = DateTime.Now;
            if (System.IO.File.Exists(file))
            {
                attachment.Data = System.IO.File.ReadAllBytes(file);
            }
            attachment.ParentTreeObject = this;
            attachment.ScopeOID = this.ScopeOID;

            // The cast picks the IAttachment overload rather than calling this string overload
            // again.
            return this.AddAttachment(attachment);
        }
        /// <summary>
        /// Adds the new calculation.
        /// </summary>
        /// <param name="calculation">The new calculation's name.</param>
        /// <returns>The newly added calculation</returns>
        public virtual ICalculation AddCalculation(string calculation)
        {
            var calcServices = new CalculationServices();
            CalculationEntity calc = calcServices.CreateCalculation();
            calc.CalculationName = calculation;
            calc.ParentTreeObject = this;
            calc.ScopeOID = this.ScopeOID;

            // The user name is stored upper-cased, so comparisons against modifiedBy should
            // upper-case too.
            calc.modifiedBy = Environment.UserName.ToUpper();

            if (_calculations == null)
            {
                _calculations = new List<CalculationEntity>();
            }
            _calculations.Add(calc);
            this.UpdateReferences();
            // A second CalculationServices instance is used for saving, separate from the one that
            // created the entity.
            new CalculationServices().AddCalculation(calc);

            this.calculationOIDs = Utility.Add(this.calculationOIDs, calc.OID);
            new TreeObjectServices().UpdateTreeObject(this);

            this.log.Info(
                typeof(TreeObjectEntity),
                $"{calc.ToLog()} is added to tree node [{OID}].");
            return calc;
        }
        /// <summary>
        /// Adds the calculation.
        /// </summary>
        /// <param name="calculation">The calculation.</param>
        /// <returns>The newly added calculation.</returns>
        public virtual ICalculation AddCalculation(ICalculation calculation)
        {
            // Only CalculationEntity instances are accepted; other ICalculation types and null are
            // rejected by throwing.
            var calcEntity = calculation as CalculationEntity;

            if (calcEntity == null)
            {
                var ex = new NotImplementedException(" Not implemented when calculation is null.");

                this.log.Warn(typeof(TreeObjectEntity), ex.Message, ex);

                throw ex;
            }

            // Calculations is null when _calculations is null, and Any would then throw
            // ArgumentNullException before the null check below runs.
            if (!Calculations.Any(c => c.OID == calculation.OID))
            {
                if (_calculations == null)
                {
                    _calculations = new List<CalculationEntity>();
                }
                if (calcEntity.ParentTreeObject == null)
                {
                    calcEntity.ParentTreeObject = this;
                }

                calcEntity.ScopeOID = this.ScopeOID;

                _calculations.Add(calcEntity);
                this.UpdateReferences();
                new CalculationServices().AddCalculation(calcEntity);

                this.calculationOIDs = Utility.Add(this.calculationOIDs, calculation.OID);
                new TreeObjectServices().UpdateTreeObject(this);

                this.log.Debug(
                    typeof(TreeObjectEntity),
                    $"{calcEntity.ToLog()} is added to tree node [{OID}].");
                // Returns the argument itself, which is the same object as calcEntity.
                return calculation;
            }

            // Adding a calculation this node already holds throws instead of being ignored.
            var alreadyExists = new NotImplementedException(
                "Not implemented when calculation already exists.");

            this.log.Warn(typeof(TreeObjectEntity), alreadyExists.Message, alreadyExists);

            throw alreadyExists;
        }
        /// <summary>
        /// Adds the component.
        /// </summary>
        /// <param name="obj">The object</param>
        public virtual void AddComponent(ITreeObject obj)
        {
            // Only MachineryFunctionEntity is handled; any other ITreeObject is ignored with no
            // log.
            var func = obj as MachineryFunctionEntity;
            if (func != null)
            {
                if (_functions == null)
                {
                    _functions = new List<MachineryFunctionEntity>();
                }
                // Unlike the attachment and calculation adds, the parent is always overwritten
                // here.
                func.ParentTreeObject = this;
                func.ScopeOID = this.ScopeOID;

                // The function is saved before UpdateReferences, while the other adds save after
                // it.
                new MachineryFunctionServices().AddFunction(func);
                _functions.Add(func);
                this.UpdateReferences();

                this.functionOIDs = Utility.Add(this.functionOIDs, func.OID);
                new TreeObjectServices().UpdateTreeObject(this);

                this.log.Info(typeof(TreeObjectEntity), $"{func.ToLog()} is added to tree node [{OID}].");
            }
        }
        /// <summary>
        /// Adds the new drawing.
        /// </summary>
        /// <param name="name">The new drawing's name.</param>
        /// <returns>The newly added drawng.</returns>
        public virtual IDrawing AddDrawing(string name)
        {
            var drawing = new DrawingEntity(name);
            drawing.LastModified = DateTime.Now;
            drawing.ParentTreeObject = this;
            drawing.ScopeOID = this.ScopeOID;
            // Saved before being added to the list, so the drawing row exists even if the tree
            // update later fails.
            new DrawingServices().AddDrawing(drawing);
            if (_drawings == null)
            {
                _drawings = new List<DrawingEntity>();
            }
            _drawings.Add(drawing);
            this.UpdateReferences();

            this.drawingOIDs = Utility.Add(this.drawingOIDs, drawing.OID);
            new TreeObjectServices().UpdateTreeObject(this);

            this.log.Info(typeof(TreeObjectEntity), $"{drawing.ToLog()} is added to tree node [{OID}].");
            return drawing;
        }
        /// <summary>
        /// Adds the drawing.
        /// </summary>
        /// <param name="drawing">The drawing.</param>
        /// <returns>The newly added drawng.</returns>
        public IDrawing AddDrawing(IDrawing drawing)
        {
            // Wraps the given drawing in a new DrawingEntity. Unlike AddDrawing(string), no
            // DrawingServices.AddDrawing call happens here, so only the tree object's drawingOIDs
            // is saved.
            var drawingEntity = new DrawingEntity(drawing);
            drawingEntity.LastModified = DateTime.Now;
            drawingEntity.ParentTreeObject = this;
            drawingEntity.ScopeOID = this.ScopeOID;

            if (_drawings == null)
            {
                this._drawings = new List<DrawingEntity>();
            }
            _drawings.Add(drawingEntity);
            this.UpdateReferences();

            this.drawingOIDs = Utility.Add(this.drawingOIDs, drawingEntity.OID);
            new TreeObjectServices().UpdateTreeObject(this);

            this.log.Info(typeof(TreeObjectEntity), $"{drawingEntity.ToLog()} is added to tree node [{OID}].");
            return drawingEntity;
        }
        /// <summary>
        /// Adds the new function.
        /// </summary>
        /// <param name="longname">The long name.</param>
        /// <param name="shortname">The short name.</param>
        /// <param name="iconkey">The icon key.</param>
        /// <returns>The newly added function.</returns>
        public virtual IMachineryFunction AddFunction(string longname, string shortname, string iconkey)
        {
            IScope parent;
            // A node that is neither a ScopeEntity nor a MachineryFunctionEntity throws
            // InvalidCastException on the cast below.
            if (this is ScopeEntity)
            {
                parent = (IScope)this;
            }
            else
            {
                parent = ((MachineryFunctionEntity)this).ParentScope;
            }

            // The new function is tied to the owning scope. For a nested function, that is the
            // enclosing function's ParentScope, not this node.
            var func = new MachineryFunctionServices().Create(iconkey, parent, longname, shortname);
            func.ParentTreeObject = this;
            func.ScopeOID = this.ScopeOID;
            if (_functions == null)
            {
                _functions = new List<MachineryFunctionEntity>();
            }
            _functions.Add(func);
            this.UpdateReferences();

            this.functionOIDs = Utility.Add(this.functionOIDs, func.OID);
            new TreeObjectServices().UpdateTreeObject(this);

            this.log.Info(typeof(TreeObjectEntity), $"{func.ToLog()} is added to tree node [{OID}].");
            return func;
        }
        /// <summary>
        /// Deletes the component, including function, calculation.
        /// </summary>
        /// <param name="oid">The oid.</param>
        public virtual void DeleteComponent(Guid oid)
        {
            // Throws NullReferenceException if _functions is null; the constructors always set it.
            var func = _functions.FirstOrDefault(f => f.OID == oid);
            if (func != null)
            {
                _functions.Remove(func);
                // Function deletion skips UpdateReferences, while the calculation branch below
                // calls it, so functionOIDs is edited from the local string.
                func.Delete();
                functionOIDs = Utility.Remove(functionOIDs, func.OID);
                new TreeObjectServices().UpdateTreeObject(this);
            }
            else
            {
                // Functions are checked first; an oid matching neither list changes nothing but is
                // still logged as deleted.
                var calc = _calculations.FirstOrDefault(c => c.OID == oid);
                if (calc != null)
                {
                    _calculations.Remove(calc);
                    calc.Delete();
                    this.UpdateReferences();

                    calculationOIDs = Utility.Remove(calculationOIDs, calc.OID);
                    new TreeObjectServices().UpdateTreeObject(this);
                }
            }

            this.log.Info(typeof(TreeObjectEntity), $"Component [{oid}] is deleted from tree node.");
        }
        /// <summary>
        /// Deletes the drawing.
        /// </summary>
        /// <param name="drawing">The drawing.</param>
        public virtual void DeleteDrawing(IDrawing drawing)
        {
            string log = string.Empty;

            // Only this node's direct drawings are searched; if none matches, the delete is passed
            // on to every child function.
            var drawingToDelete = _drawings.FirstOrDefault(d => d.OID == drawing.OID);
            if (drawingToDelete != null)
            {
                log = drawingToDelete.ToLog();

                // Delete is called on the argument cast to DrawingEntity, not on the list item
                // found, so the argument must be a DrawingEntity or this throws.
                _drawings.Remove(drawingToDelete);
                ((DrawingEntity)drawing).Delete();
                this.UpdateReferences();

                drawingOIDs = Utility.Remove(drawingOIDs, drawingToDelete.OID);
                new TreeObjectServices().UpdateTreeObject(this);
            }
            else
            {
                // When the drawing belongs to a child, the log line below records an empty
                // description for this node.
                foreach (var func in _functions)
                {
                    func.DeleteDrawing(drawing);
                }
            }

            this.log.Info(typeof(TreeObjectEntity), $"{log} is deleted from tree node [{OID}].");
        }
        /// <summary>
        /// Duplicates the functions.
        /// </summary>
        /// <param name="functions">The functions.</param>
        /// <returns>The newly added function.</returns>
        public virtual IMachineryFunction DuplicateFunction(IMachineryFunction functions)
        {
            // Creates the copy from the source's icon, scope and names only. The source's sub
            // items are not copied.
            var func = new MachineryFunctionServices().Create(functions.IconKey, functions.ParentScope, functions.DisplayName, functions.ShortName);
            func.ParentTreeObject = this;
            func.ScopeOID = this.ScopeOID;
            if (_functions == null)
            {
                _functions = new List<MachineryFunctionEntity>();
            }
            _functions.Add(func);

            // Refreshes the id strings from the database so the new id is appended to the stored
            // list.
            this.UpdateReferences();

            this.functionOIDs = Utility.Add(this.functionOIDs, func.OID);
            new TreeObjectServices().UpdateTreeObject(this);

            this.log.Info(typeof(TreeObjectEntity), $"{func.ToLog()} is copied to tree node [{OID}].");
            return func;
        }
        /// <summary>
        /// Determines whether the specified oid is parent. Parent could be function, calculation, drawing and attachment.
        /// </summary>
        /// <param name="oid">The oid.</param>
        /// <returns>
        ///   <c>true</c> if the specified oid is parent; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool IsParent(Guid oid)
        {
            // Checks direct children only, by OID; it throws if any of the four lists is null.
            foreach(var f in _functions)
            {
                if (f.OID == oid)
                {
                    return true;
                }
            }

            foreach(var c in _calculations)
            {
                if (c.OID == oid)
                {
                    return true;
                }
            }

            foreach(var d in _drawings)
            {
                if (d.OID == oid)
                {
                    return true;
                }
            }

            foreach(var a in _attachments)
            {
                if (a.OID== oid)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Loads its all sub items including functions, calcluations, drawings, attachments.
        /// </summary>
        public virtual void LoadSubItems()
        {
            // Passing true makes LoadCalculations, LoadDrawings and LoadAttachments do nothing.
            // LoadFunctions(true) calls back into LoadSubItems for a ScopeEntity, so for a scope
            // this recurses until the stack overflows.
            this.LoadFunctions(true);
            this.LoadCalculations(true);
            this.LoadDrawings(true);
            this.LoadAttachments(true);
        }
        /// <summary>
        /// Removes the component.
        /// </summary>
        /// <param name="oid">The oid.</param>
        public virtual void RemoveComponent(Guid oid)
        {
            // Unlike DeleteComponent, this detaches the function without deleting it, and only
            // functions are matched.
            var func = _functions.FirstOrDefault(f => f.OID == oid);
            if (func != null)
            {
                _functions.Remove(func);
                this.UpdateReferences();

                functionOIDs = Utility.Remove(functionOIDs, func.OID);
                new TreeObjectServices().UpdateTreeObject(this);

                this.log.Info(typeof(TreeObjectEntity), $"Component [{oid}] is removed from tree node.");
            }
        }
        /// <summary>
        /// Copies another TreeObject's properties all to self.
        /// </summary>
        /// <param name="another">Another TreeObject</param>
        public virtual void CopyPropertiesFrom(TreeObjectEntity another)
        {
            // Ids are merged into the existing strings, not replaced; the child lists themselves
            // are not loaded. Utility.AddRange decides how duplicates are handled.
            attachmentOIDs = Utility.AddRange(attachmentOIDs, another.attachmentOIDs);
            calculationOIDs = Utility.AddRange(calculationOIDs, another.calculationOIDs);
            drawingOIDs = Utility.AddRange(drawingOIDs, another.drawingOIDs);
            functionOIDs = Utility.AddRange(functionOIDs, another.functionOIDs);
            IsComponent = another.IsComponent;
            IsFreehandFunction = another.IsFreehandFunction;
            IsTemplateFunction = another.IsTemplateFunction;

            // Logs 'another' through its ToString, not its ToLog.
            this.log.Info(typeof(TreeObjectEntity), $"{ToLog()} is copied from {another}.");
        }
        /// <summary>
        /// Copies the function's properties to self.
        /// </summary>
        /// <param name="func">The function object.</param>
        /// <param name="model">The database data model.</param>
        public virtual void CopyPropertiesFrom(IMachineryFunction func, MachineryDataModel model)
        {
            // Each child is re-created as a new entity with a new OID through the model-bound Add
            // overloads, so the copy is deep, not shared.
            foreach (var calc in func.Calculations)
            {
                this.AddCalculation(calc, model);
            }

            foreach (var draw in func.Drawings)
            {
                this.AddDrawing(draw, model);
            }

            foreach (var att in func.Attachments)
            {
                this.AddAttachment(att, model);
            }

            foreach (var f in func.Functions)
            {
                this.AddFunction(f, model);
            }

            // Components are copied as functions through the IComponent overload of AddFunction.
            foreach (var com in func.Components)
            {
                this.AddFunction(com, model);
            }

            this.log.Info(typeof(TreeObjectEntity), $"{ToLog()} is copied from {func}.");
        }
        /// <summary>
        /// Copies properties from the comFunc.
        /// </summary>
        /// <param name="comFunc">The com function.</param>
        /// <param name="model">The model.</param>
        public virtual void CopyPropertiesFrom(IComponent comFunc, MachineryDataModel model)
        {
            // Same deep copy as the function overload, minus components.
            foreach (var calc in comFunc.Calculations)
            {
                this.AddCalculation(calc, model);
            }

            foreach (var draw in comFunc.Drawings)
            {
                this.AddDrawing(draw, model);
            }

            foreach (var att in comFunc.Attachments)
            {
                this.AddAttachment(att, model);
            }

            foreach (var f in comFunc.Functions)
            {
                this.AddFunction(f, model);
            }

            this.log.Info(typeof(TreeObjectEntity), $"{ToLog()} is copied from {comFunc}.");
        }
        /// <summary>
        /// Starts the delete operation.
        /// </summary>
        public virtual void Delete()
        {
            // Children are deleted before the tree object row; each loop throws on a null list.
            foreach (var calc in _calculations)
            {
                calc.Delete();
            }

            foreach (var drawing in _drawings)
            {
                drawing.Delete();
            }

            foreach (var att in _attachments)
            {
                att.Delete();
            }

            // Function Delete presumably recurses into the function's own children, since it
            // inherits this method.
            foreach (var func in _functions)
            {
                func.Delete();
            }

            new TreeObjectServices().DeleteTreeObject(this);
        }
        #endregion

        #region Internal functions
        /// <summary>
        /// Adds the function.
        /// </summary>
        /// <param name="func">The function.</param>
        /// <param name="model">The model.</param>
        public void AddFunction(IMachineryFunction func, MachineryDataModel model)
        {
            // All model-bound adds use the given MachineryDataModel, so a batch copy can share one
            // context. None of them saves this tree object; the caller must persist functionOIDs.
            var functionEntity = new MachineryFunctionServices(model).CreateFunction();
            functionEntity.ScopeOID = this.ScopeOID;
            // Copies recursively, so the whole sub tree is built before the new function is
            // stored.
            functionEntity.CopyPropertiesFrom(func, model);
            functionEntity.ParentTreeObject = this;

            // A scope is the function's own ParentScope; a function passes its ParentScope down.
            // For any other node, ParentScope stays unset.
            var parentScope = this as IScope;
            if (parentScope != null)
            {
                functionEntity.ParentScope = parentScope;
            }
            else
            {
                var parentFunc = this as IMachineryFunction;
                if (parentFunc != null)
                {
                    functionEntity.ParentScope = parentFunc.ParentScope;
                }
            }

            if (_functions == null)
            {
                this._functions = new List<MachineryFunctionEntity>();
            }
            _functions.Add(functionEntity);

            this.functionOIDs = Utility.Add(this.functionOIDs, functionEntity.OID);
            // Stored after the id is appended; UpdateReferences is not called, so the local id
            // string is authoritative here.
            new MachineryFunctionServices(model).AddFunction(functionEntity);

            this.log.Info(typeof(TreeObjectEntity), $"{functionEntity.ToLog()} is added to tree node [{OID}].");
        }
        /// <summary>
        /// Adds the function.
        /// </summary>
        /// <param name="comFunc">The COM function.</param>
        /// <param name="model">The model.</param>
        public void AddFunction(IComponent comFunc, MachineryDataModel model)
        {
            // Built from the component, unlike the IMachineryFunction overload; ParentScope is not
            // set here.
            var functionEntity = new MachineryFunctionServices(model).CreateFunction(comFunc);
            functionEntity.ScopeOID = this.ScopeOID;
            functionEntity.CopyPropertiesFrom(comFunc, model);
            functionEntity.ParentTreeObject = this;

            if (_functions == null)
            {
                this._functions = new List<MachineryFunctionEntity>();
            }
            _functions.Add(functionEntity);

            this.functionOIDs = Utility.Add(this.functionOIDs, functionEntity.OID);
            new MachineryFunctionServices(model).AddFunction(functionEntity);

            this.log.Info(typeof(TreeObjectEntity), $"{functionEntity.ToLog()} is added to tree node [{OID}].");
        }
        /// <summary>
        /// Adds the drawing.
        /// </summary>
        /// <param name="drawing">The drawing.</param>
        /// <param name="model">The model.</param>
        public void AddDrawing(IDrawing drawing, MachineryDataModel model)
        {
            var drawingEntity = new DrawingServices(model).CreateDrawing();
            drawingEntity.ScopeOID = this.ScopeOID;
            drawingEntity.CopyPropertiesFrom(drawing, model);
            drawingEntity.ParentTreeObject = this;

            if (this._drawings == null)
            {
                this._drawings = new List<DrawingEntity>();
            }
            _drawings.Add(drawingEntity);

            this.drawingOIDs = Utility.Add(this.drawingOIDs, drawingEntity.OID);
            new DrawingServices(model).AddDrawing(drawingEntity);

            this.log.Info(typeof(TreeObjectEntity), $"{drawingEntity.ToLog()} is added to tree node [{OID}].");
        }
        /// <summary>
        /// Adds the attachment.
        /// </summary>
        /// <param name="att">The att.</param>
        /// <param name="model">The model.</param>
        public void AddAttachment(IAttachment att, MachineryDataModel model)
        {
            var attEntity = new AttachmentServices(model).CreateAttachment();
            attEntity.ScopeOID = this.ScopeOID;
            attEntity.FileName = att.FileName;
            attEntity.DisplayName = att.DisplayName;
            attEntity.Description = att.Description;
            attEntity.IsOpen = att.IsOpen;
            attEntity.LastModified = att.LastModified;
            attEntity.ModifiedBy = att.ModifiedBy;
            attEntity.ParentTreeObject = this;
            attEntity.ReadOnly = att.ReadOnly;
            // Data is copied into a new array so the copy does not share the source buffer. Empty
            // or null Data leaves the new attachment without data.
            if (att.Data != null && att.Data.Length != 0)
            {
                attEntity.Data = new byte[att.Data.Length];
                Array.Copy(att.Data, attEntity.Data, att.Data.Length);
            }

            if (_attachments == null)
            {
                this._attachments = new List<AttachmentEntity>();
            }
            _attachments.Add(attEntity);

            this.attachmentOIDs = Utility.Add(this.attachmentOIDs, attEntity.OID);
            new AttachmentServices(model).AddAttachment(attEntity);

            this.log.Info(typeof(TreeObjectEntity), $"{attEntity.ToLog()} is added to tree node [{OID}].");
        }
        /// <summary>
        /// Adds the calcuation.
        /// </summary>
        /// <param name="calc">The calc.</param>
        /// <param name="model">The model.</param>
        public void AddCalculation(ICalculation calc, MachineryDataModel model)
        {
            var calcEntity = new CalculationServices(model).CreateCalculation();
            calcEntity.ScopeOID = this.ScopeOID;
            calcEntity.CopyPropertiesFrom(calc, model);
            calcEntity.ParentTreeObject = this;

            if (_calculations == null)
            {
                this._calculations = new List<CalculationEntity>();
            }
            _calculations.Add(calcEntity);

            this.calculationOIDs = Utility.Add(this.calculationOIDs, calcEntity.OID);
            new CalculationServices(model).AddCalculation(calcEntity);

            this.log.Info(typeof(TreeObjectEntity), $"{calcEntity.ToLog()} is added to tree node [{OID}].");
        }
        /// <summary>
        /// Gets its direct functions. On some cases, its functions may not have been loaded. Set refresh to true to load them or
        /// use the Function property. The Function property will load functions with the refresh flag set to true.
        /// </summary>
        /// <param name="refresh">if set to <c>true</c> [refresh].</param>
        /// <returns>Its direct functions.</returns>
        public IMachineryFunction[] GetFunctions(bool refresh = true)
        {
            if (refresh)
            {
                // Only a ScopeEntity loads from scope; other nodes pass false, which reloads
                // functions from functionOIDs and their sub items from the database.
                this.LoadFunctions(this is ScopeEntity);
            }

            // Null when _functions is null; a copy otherwise, so the caller cannot change the
            // cached list.
            return this._functions?.Cast<IMachineryFunction>().ToArray();
        }
        #endregion

        #region ITreeObject implementations
        /// <summary>
        /// Logs to short description.
        /// </summary>
        /// <returns>The short description.</returns>
        public virtual string ToShortLog()
        {
            return $"TreeObjectEntity: OID={OID}";
        }
        /// <summary>
        /// To the log.
        /// </summary>
        /// <returns>The description of the tree object used for logging.</returns>
        public virtual string ToLog()
        {
            return $"TreeObjectEntity: OID={OID}, "
                + $"ScopeOID={ScopeOID}, "
                + "attachmentOIDs=" + attachmentOIDs
                + ", drawingOIDs=" + drawingOIDs
                + ", functionOIDs=" + functionOIDs
                + ", calculationOIDs=" + calculationOIDs
                + ", " + $"IsFreehandFunction={IsFreehandFunction}, "
                + $"IsTemplateFunction={IsTemplateFunction}, "
                + $"IsComponent={IsComponent}";
        }
        #endregion

        public async Task<ICalculation> CopyCalculationAsync(ITreeObject parent, string calcName, ICalculation refCalc)
        {
            var p = parent as TreeObjectEntity;
            var c = refCalc as CalculationEntity;

            // Null is passed on when parent or refCalc is not of the entity type; the service
            // decides what happens then.
            return await new AtomicManipulationServices().CopyCalculationAsync(p, calcName, c);
        }

        #region Private functions
        /// <summary>
        /// Updates the references.
        /// </summary>
        private void UpdateReferences()
        {
            // Overwrites all four id strings with the stored values, dropping any unsaved local id
            // changes. Throws if the tree object is not in the database.
            var treeObject = new TreeObjectServices().FindTreeObject(OID, true);

            calculationOIDs = treeObject.calculationOIDs;
            drawingOIDs = treeObject.drawingOIDs;
            functionOIDs = treeObject.functionOIDs;
            attachmentOIDs = treeObject.attachmentOIDs;
        }

        /// <summary>
        /// if an calculation entity does not belong to self, update the reference of self to include it.
        /// </summary>
        /// <param name="calculation">The calculation entity.</param>
        public void UpdateReferences(CalculationEntity calculation)
        {
            // No-op for null or for a calculation already listed. Only the local string and list
            // change; nothing is saved.
            if (calculation == null)
            {
                return;
            }
            PersistentList pl = new PersistentList(calculationOIDs);
            IList<Guid> cal = pl.GetList();

            if (cal.Contains(calculation.OID))
            {
                return;
            }

            this.calculationOIDs = Utility.Add(calculationOIDs, calculation.OID);
            // Throws if _calculations is null.
            _calculations.Add(calculation);
        }

        /// <summary>
        /// Used when copying a function or component, used to add sub itmes of the copied function or component 
        /// to current TreeObjectEntity.
        /// </summary>
        /// <param name="scope">The scope.</param>
        /// <param name="model">The model.</param>
        internal void AddSubItems(IScope scope, MachineryDataModel model)
        {
            // Order is calculations, functions, drawings, attachments. Functions are deep-copied,
            // each with new OIDs.
            foreach (var calc in scope.Calculations)
            {
                AddCalculation(calc, model);
            }

            foreach (var func in scope.Functions)
            {
                AddFunction(func, model);
            }

            foreach (var draw in scope.Drawings)
            {
                AddDrawing(draw, model);
            }

            foreach (var att in scope.Attachments)
            {
                AddAttachment(att, model);
            }
        }

        /// <summary>
        /// Loads the functions.
        /// </summary>
        /// <param name="fromScope">if set to <c>true</c> [from scope].</param>
        private void LoadFunctions(bool fromScope = true)
        {
            if (fromScope)
            {
                // With fromScope true, only a ScopeEntity loads, through LoadSubItems, which
                // passes true back here. Other nodes do nothing.
                if (this is ScopeEntity)
                {
                    LoadSubItems();
                }
            }
            else
            {
                var functionPList = new PersistentList(this.functionOIDs);
                if (this._functions == null)
                {
                    this._functions = new List<MachineryFunctionEntity>();
                }
                // Cleared before reload, so local-only items not in functionOIDs are dropped.
                this._functions.Clear();
                foreach (var funcOID in functionPList.GetList())
                {
                    var func = new MachineryFunctionServices().FindFunction(funcOID);
                    if (func != null)
                    {
                        // A duplicate id in functionOIDs is added once, but its sub items are
                        // loaded on each occurrence.
                        if (this._functions.Where(f => f.OID == funcOID).Count() == 0)
                        {
                            _functions.Add(func);
                        }
                        // Loads the whole sub tree eagerly, one query per node.
                        func.LoadSubItems();
                    }
                }
            }
        }
        /// <summary>
        /// Sorts the functions.
        /// </summary>
        private void SortFunctions()
        {
            if (_functions == null)
            {
                return;
            }

            ((List<MachineryFunctionEntity>)_functions).Sort((f1, f2) =>
            {
                // A null on either side compares equal to everything, which can leave nulls
                // unsorted among the other items.
                if (f1 != null && f2 != null)
                {
                    var str1Form = "";
                    var str2Form = "";

                    var str1 = f1.ShortName ?? string.Empty;
                    var str2 = f2.ShortName ?? string.Empty;

                    var ch1 = 0;
                    var ch2 = 0;

                    // Get the first numerical string
                    for (; ch1 < str1.Length; ch1++)
                    {
                        if (str1[ch1] < '0' || str1[ch1] > '9')
                        {
                            break;
                        }
                        str1Form += str1[ch1].ToString();
                    }
                    // Get the second numerical string
                    for (; ch2 < str2.Length; ch2++)
                    {
                        if (str2[ch2] < '0' || str2[ch2] > '9')
                        {
                            break;
                        }
                        str2Form += str2[ch2].ToString();
                    }

                    // If both strings begin with integers
                    if (ch1 > 0 && ch2 > 0)
                    {
                        // Compares the leading digits numerically, e.g. "10a" against "9b" gives
                        // 10 > 9, so "9b" comes first, though plain string order would put "10a"
                        // first. int.Parse throws OverflowException above int.MaxValue digits,
                        // e.g. "99999999999".
                        var i1 = int.Parse(str1Form);
                        var i2 = int.Parse(str2Form);
                        if (i1 < i2)
                        {
                            return -1;
                        }

                        if (i1 > i2)
                        {
                            return 1;
                        }
                    }

                    // Equal numbers, or names without a leading number on one side, fall back to
                    // culture-sensitive string order, e.g. "2a" before "2b".
                    return str1.CompareTo(str2);
                }

                return 0;
            });
        }
        /// <summary>
        /// Loads the calculations.
        /// </summary>
        /// <param name="fromScope">if set to <c>true</c> [from scope].</param>
        private void LoadCalculations(bool fromScope = true)
        {
            if (!fromScope)
            {
                if (this._calculations == null)
                {
                    this._calculations = new List<CalculationEntity>();
                }
                this._calculations.Clear();

                var calcPList = new PersistentList(this.calculationOIDs);
                foreach (var calcOID in calcPList.GetList())
                {
                    // Missing calculations are skipped; a duplicate id is added once.
                    var calc = new CalculationServices().FindCalculation(calcOID, true);
                    if (calc != null)
                    {
                        if (_calculations.Where(c => c.OID == calcOID).Count() == 0)
                        {
                            _calculations.Add(calc);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Loads the drawings.
        /// </summary>
        /// <param name="fromScope">if set to <c>true</c> [from scope].</param>
        private void LoadDrawings(bool fromScope = true)
        {
            if (!fromScope)
            {
                var drawingPList = new PersistentList(this.drawingOIDs);
                if (this._drawings == null)
                {
                    this._drawings = new List<DrawingEntity>();
                }
                this._drawings.Clear();
                foreach (var drawOID in drawingPList.GetList())
                {
                    // A drawing that is not found is still added as null when no null is in the
                    // list yet, so the list can hold a null entry.
                    var draw = new DrawingServices().FindDrawing(drawOID, false);
                    if (_drawings.Where(d => d.OID == drawOID).Count() == 0)
                    {
                        _drawings.Add(draw);
                    }
                }
            }
        }
        /// <summary>
        /// Loads the attachments.
        /// </summary>
        /// <param name="fromScope">if set to <c>true</c> [from scope].</param>
        private void LoadAttachments(bool fromScope = true)
        {
            if (!fromScope)
            {
                var attachmentPList = new PersistentList(this.attachmentOIDs);
                if (this._attachments == null)
                {
                    this._attachments = new List<AttachmentEntity>();
                }
                this._attachments.Clear();

                // The result of this bulk lookup is discarded; each attachment is fetched again
                // one by one below.
                new AttachmentServices().FindAttachments(attachmentPList.GetList());

                foreach (var attOID in attachmentPList.GetList())
                {
                    var att = new AttachmentServices().FindAttachment(attOID);

                    // As with drawings, an attachment that is not found can be added as null.
                    if (_attachments.Where(a => a.OID == attOID).Count() == 0)
                    {
                        _attachments.Add(att);
                    }
                }
            }
        }

        private void InitItems()
        {
            _attachments = new List<AttachmentEntity>();
            _calculations = new List<CalculationEntity>();
            _functions = new List<MachineryFunctionEntity>();
            _drawings = new List<DrawingEntity>();
        }

        /// <summary>
        /// Builds the tree in memory from preloaded rows with no queries. Only items whose OIDs are
        /// in this node's id strings are kept, so the collections may hold rows of many nodes.
        /// </summary>
        protected void ConstructTree(
            IEnumerable<MachineryFunctionEntity> funcs, 
            IEnumerable<CalculationEntity> calcs,
            IEnumerable<AttachmentEntity> atts,
            IEnumerable<DrawingEntity> draws)
        {
            // Replaces existing children; unsaved local additions are lost.
            this._functions  = new List<MachineryFunctionEntity>();
            this._calculations = new List<CalculationEntity>();
            this._drawings = new List<DrawingEntity>();
            this._attachments = new List<AttachmentEntity>();

            var plf = new PersistentList(functionOIDs).GetList();
            var plc = new PersistentList(calculationOIDs).GetList();
            var pla = new PersistentList(attachmentOIDs).GetList();
            var pld = new PersistentList(drawingOIDs).GetList();

            foreach (var f in funcs)
            {
                if (plf.Contains(f.OID))
                {
                    _functions.Add(f);
                }
            }

            foreach (var c in calcs)
            {
                if (plc.Contains(c.OID))
                {
                    _calculations.Add(c);
                }
            }

            foreach (var a in atts)
            {
                if (pla.Contains(a.OID))
                {
                    _attachments.Add(a);
                }
            }

            foreach (var d in draws)
            {
                if (pld.Contains(d.OID))
                {
                    _drawings.Add(d);
                }
            }

            // Construct sub tree.
            foreach (var f in this._functions)
            {
                // Recurses with the same full collections; a cycle in the id strings would recurse
                // without end.
                f.ConstructTree(funcs, calcs, atts, draws);
            }
        }
        #endregion
        public bool MoveCalculationTo(Guid calculationOid, ITreeObject targetTreeObject)
        {
            if (targetTreeObject == null)
            {
                return false;
            }
            var targetEntity = targetTreeObject as TreeObjectEntity;
            if (targetEntity == null)
            {
                return false;
            }

            // Both id strings are checked first: the move is refused when the calculation is not
            // here or is already in the target.
            var sourceOids = new PersistentList(calculationOIDs);
            if (!sourceOids.GetList().Contains(calculationOid))
            {
                // does not belong to current object.
                return false;
            }

            var targetOids = new PersistentList(targetEntity.calculationOIDs);
            if (targetOids.GetList().Contains(calculationOid))
            {
                // Already belong to target object.
                return false;
            }

            // May be null when the calculation is listed but not loaded; then only the id strings
            // move.
            var calc = _calculations?.FirstOrDefault(c => c.OID == calculationOid);

            // In case of failure, should be able to roll back.
            var saveThis = calculationOIDs;
            var savedTargetOids   = targetEntity.calculationOIDs;
            var saveP    = calc?.ParentTreeObject;

            try
            {
                // Update this object
                calculationOIDs = Utility.Remove(calculationOIDs, calculationOid);

                if (calc != null && _calculations != null)
                {
                    _calculations.Remove(calc);
                }

                // Update the target
                targetEntity.calculationOIDs = Utility.Add(targetEntity.calculationOIDs, calculationOid);

                if (calc != null)
                {
                    if (targetEntity._calculations == null)
                    {
                        targetEntity._calculations = new List<CalculationEntity>();
                    }
                    targetEntity._calculations.Add(calc);

                    calc.ParentTreeObject = targetEntity;
                }

                // Persist changes
                new TreeObjectServices().UpdateTreeObject(this);
                // The two saves are separate. If the second fails, the first is already stored
                // while the in-memory state rolls back, so the database can end with the id in
                // neither node.
                new TreeObjectServices().UpdateTreeObject(targetEntity);

                log.Info(typeof(TreeObjectEntity), $"Moved calculation {calculationOid} from {this.OID} to {targetEntity.OID}");

                return true;
            }
            catch (Exception ex)
            {
                // Restores in-memory state only; nothing already saved is undone.
                calculationOIDs = saveThis;
                targetEntity.calculationOIDs = savedTargetOids;

                if (calc != null)
                {
                    if (targetEntity._calculations != null && targetEntity._calculations.Contains(calc))
                    {
                        targetEntity._calculations.Remove(calc);
                    }

                    if (_calculations != null && !_calculations.Contains(calc))
                    {
                        _calculations.Add(calc);
                    }

                    calc.ParentTreeObject = saveP;
                }

                log.Error(typeof(TreeObjectEntity),
                    $"Failed to move calculation {calculationOid} from {this.OID} to {targetEntity.OID}",
                    ex);

                return false;
            }
        }
    }
}
