/*
 * Builds trees of functions linked through Whole and Parts, keeping each node's Level and its
 * parent's child count in step whenever a part is attached or detached. A function can be
 * classified by a Design, which then lists it among its Instances. MakeFunctionClassifier walks a
 * function tree and builds a matching Design tree, creating a DesignAspect for each
 * FunctionAspect. Severities from qualitative recordings are turned into a Condition and pushed up
 * through each Whole in turn. A nested comparer sorts functions by name, and the Functions list
 * loads every function through the unit of work's finder.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GALDALOR.BRIX.BRUM
{
    public class Function : Item, IComparable<Function>
    {
        /// <summary>
        /// Parent in the function tree; null marks a root. It is set through the Whole property so
        /// that levels and child counts stay consistent.
        /// </summary>
        private Function whole;
        private FunctionType type;
        private Component fulfilledBy;
        /// <summary>
        /// The Design that classifies this function. Its setter also registers this function in
        /// that design's Instances.
        /// </summary>
        private Design functionClassifier;

        /// <summary>
        /// <para>Caches all properties (own + inherited) defined for this 
        /// function.
        /// </para>
        /// </summary>
        private ItemPropertyCollection allproperties = null;

        public Function() { }

        /// <summary>
        /// <para>Normal constructor for a Function object.
        /// </para>
        /// </summary>
        internal Function(Guid oid, IUnitOfWork unitOfWork): base(oid, unitOfWork) { }

        /// <summary>
        /// Looks up the function type named "Default" through the unit of work's finder and creates
        /// it when the lookup returns null, so a function built this way always gets a type.
        /// </summary>
        public Function(string aName, IUnitOfWork unitOfWork)
            : base(aName, "","","", unitOfWork)
        {
            IFunctionTypeFinder ft = (IFunctionTypeFinder)unitOfWork.Finder("IFunctionTypeFinder");
            FunctionType t = ft.Find("Default");
            if (t == null)
                t = new FunctionType("Default", unitOfWork);

            this.type = t;
        }

        /// <summary>
        /// Chains to the full constructor with empty short name, number and description.
        /// </summary>
        public Function(string aName, FunctionType type, IUnitOfWork unitOfWork)
            : this(aName, String.Empty, String.Empty, String.Empty, type, unitOfWork)
        {
        }
        
        public Function(string aName, string aShortName, string aNumber, string aDescription, FunctionType aType, IUnitOfWork unitOfWork)
            : base(aName, aShortName, aNumber, aDescription, unitOfWork)
        {
            this.type = aType;
        }
        
        /// <summary>
        /// Passes aWhole on to the base constructor; the Whole property setter is not run here.
        /// </summary>
        public Function(string aName, string aShortName, string aNumber, string aDescription, FunctionType aType, Function aWhole, IUnitOfWork unitOfWork)
            : base(aName, aShortName, aNumber, aDescription, aWhole, unitOfWork)
        {
            this.type = aType;
        }

        /// <summary>
        /// <para>A reference to the whole function of this function.
        /// </para>
        /// <para>Relation: Is referenced by
        /// * Parts (reverse)
        /// </para>
        /// </summary>
        public Function Whole
        {
            get 
            {
                Load();
                return whole;
            }
            set 
            {
                Load();
                // True when the new parent is the one already set. The level and child-count
                // updates below run only when the parent actually changes and the object is
                // loaded.
                bool markedDirty = whole == value;
                markDirty(markedDirty);
                if (IsLoaded && !markedDirty)
                {
                    if (value != null)
                    {
                        value.NumberOfChildren++;
                        // Relinks this subtree under the new parent. For example, attaching under
                        // a parent at level 2 puts this function at 3 and its children at 4.
                        SetLevel(value.Level + 1);
                    }
                    else
                        SetLevel(0);
                    // The old parent loses one child. This runs before the field is overwritten,
                    // so whole still holds the previous parent here.
                    if (whole != null)
                        whole.NumberOfChildren--;
                }
                whole = value;				
            }
        }
        
        /// <summary>
        /// <para>A reference to the function type of this function.
        /// </para>
        /// <para>Relation: Can reference
        /// * FunctionType 1
        /// </para>
        /// </summary>
        public FunctionType FunctionType
        {
            get 
            {
                Load();
                return type;
            }
            set 
            {
                Load();
                type = value;
                markDirty();
            }
        }

        /// <summary>
        /// <para>Returns the reference to the function type of this function.
        /// </para>
        /// </summary>
        public override ItemType Type
        {
            get { return this.FunctionType; }
            set
            {
                if (value is FunctionType)
                    this.FunctionType = value as FunctionType;
            }
        }

        public override BusinessObjectCollection<Item> AllParts
        {
            get
            {
                // An unclassified function reports only its own parts.
                if (!HasClassifer)
                    return Parts;
                else
                {
                    BusinessObjectCollection<Item> all = new BusinessObjectCollection<Item>();

                    // Starts from everything the classifier's design lists, which is its own parts
                    // plus the designs fulfilled by its product's parts.
                    foreach (Item child in FunctionClassifier.AllParts)
                    {
                        all.Add(child);
                    }

                    foreach (Item item in Parts)
                    {
                        Function fi = item as Function;
                        // A concrete part takes the place of the design it was instantiated from.
                        // For example, a classifier with designs A and B and a part a classified
                        // by A gives the result B and a.
                        if (fi != null && fi.FunctionClassifier != null && all.Contains(fi.FunctionClassifier))
                            all.Remove(fi.FunctionClassifier);
                        all.Add(item);
                    }

                    return all;
                }
            }
        }
        
        /// <summary>
        /// <para>A reference to the design classifier used to classify this
        /// function instance.
        /// </para>
        /// <para>Relation: Can reference
        /// * FunctionClassifier 0..1
        /// </para>
        /// </summary>
        public Design FunctionClassifier
        {
            get
            {
                Load();
                return functionClassifier;
            }
            set
            {
                Load();
                markDirty(functionClassifier == value);
                functionClassifier = value;
                // The instance is added to the design only if it is not already listed, so setting
                // the same classifier twice adds no duplicate. The previous classifier's Instances
                // list is left as it is.
                if (IsLoaded && functionClassifier != null && !functionClassifier.Instances.Contains(this))
                {
                    functionClassifier.Instances.Add(this, false);
                }
            }
        }

        /// <summary>
        /// <para>Determines whether the function has been classified.
        /// </para>
        /// </summary>
        public bool HasClassifer
        {
            get { return FunctionClassifier != null; }
        }

        /// <summary>
        /// Returns the properties associated with a function. In case of
        /// inheritance, the returned collection will contain all properties
        /// associated with functions that this function specializes.
        /// </summary>
        public override ItemPropertyCollection AllProperties
        {
            get
            {
                // Computed on the first read and returned unchanged on every later read.
                if (allproperties != null)
                    return allproperties;

                allproperties = Properties;
                if (FunctionClassifier != null)
                    allproperties.AddRange(FunctionClassifier.Properties);
                return allproperties;
            }
        }

        /// <summary>
        /// <para>A reference to the the product classifier that classifies
        /// the object realizing this function.
        /// </para>
        /// </summary>
        public Component FulfilledBy
        {
            get
            {
                Load();
                return fulfilledBy;
            }
            set
            {
                Load();
                fulfilledBy = value;
                markDirty();
            }
        }

        /// <summary>
        /// Builds or reuses a Design tree that mirrors this function's parts and returns its root.
        /// The root design is named classifierName, while nested designs take each function's own
        /// Name. Every design gets classifierName as its PmodRef.
        /// </summary>
        public Design MakeFunctionClassifier(string classifierName, bool aspect)
        {
            UnitOfWork.Log.InitProgress(Parts.Data.Count);
            bool bottomed;
            int i = 0;
            // An aspect part can only be classified once the function it references has a
            // classifier, and that classifier may be created later in the same pass. Passes
            // therefore repeat while any aspect part was left unclassified, up to 10 passes.
            // Existing classifiers are reused and Design.AddPart skips parts it already holds, so
            // repeated passes do not duplicate designs.
            do
            {
                bottomed = true;
                i++;
                if (FunctionClassifier == null)
                {
                    FunctionClassifier = new Design(classifierName, this.ShortName, this.Number, this.Description, this.Type as FunctionType, UnitOfWork);
                    FunctionClassifier.PmodRef = classifierName;
                    FunctionClassifier.BoundingBox = this.BoundingBox;
                }
                foreach (Function item in Parts.Data.Values)
                {
                    // When aspect is false, aspect parts are skipped and get no design.
                    if (item is FunctionAspect)
                    {
                        if (aspect)
                        {
                            Design cd = (item as FunctionAspect).Reference.FunctionClassifier;
                            if (cd == null)
                            {
                                bottomed = false;
                            }
                            else
                                FunctionClassifier.AddPart((item as FunctionAspect).MakeFunctionClassifier(classifierName, cd, ref bottomed));
                        }
                    }
                    else
                    {
                        FunctionClassifier.AddPart(item.MakeFunctionClassifier(classifierName, ref bottomed,aspect));
                    }
                    UnitOfWork.Log.IncrementProgress();
                }
            } while (!bottomed && i < 10);
            return FunctionClassifier;
        }

        /// <summary>
        /// Recursive step of the walk above. bottomed is set to false whenever an aspect part's
        /// reference still has no classifier, and it is never set back to true here.
        /// </summary>
        public Design MakeFunctionClassifier(string classifierName, ref bool bottomed, bool aspect)
        {
            if (FunctionClassifier == null)
            {
                FunctionClassifier = new Design(Name, this.ShortName, this.Number, this.Description, this.Type as FunctionType, UnitOfWork);
                FunctionClassifier.PmodRef = classifierName;
                FunctionClassifier.BoundingBox = this.BoundingBox;
            }
            foreach (Function item in Parts.Data.Values)
            {
                if (item is FunctionAspect)
                {
                    if (aspect)
                    {
                        // Throws a null reference exception if the aspect has no Reference.
                        Design cd = (item as FunctionAspect).Reference.FunctionClassifier;
                        if (cd == null)
                        {
                            bottomed = false;
                        }
                        else
                            FunctionClassifier.AddPart((item as FunctionAspect).MakeFunctionClassifier(classifierName, cd, ref bottomed));
                    }
                }
                else
                {
                    FunctionClassifier.AddPart(item.MakeFunctionClassifier(classifierName, ref bottomed,aspect));
                }
            }
            return FunctionClassifier;
        }

        // Aggregates functions
        // if an added recording has worse severity than the current function.. then the condition is recalculated from the worst severity of the function recordings.
        public override void AggregateStatus(IRecording recording, bool recordingadded)
        {
            // Recordings that are not qualitative leave the condition unchanged.
            if (!recording.IsQualitativeRecording())
                return;
            IQualitativeRecording QualRec = recording.QualitativeRecording;
            // If recording severity is worse than the functions old condition and the current condition is not unknown
            if (recordingadded && QualRec.Severity <= Condition.Severity && Condition.Severity != 100)
            {
                // The condition is rebuilt from the worst severity across both recording
                // collections, not from the new recording alone. The parent is then re-aggregated,
                // which can cascade up to the root.
                Condition = new Condition(GetWorstSeverity());
                if (Whole!=null)
                Whole.AggregateCondition();
            }
        }

        /// <summary>
        /// Returns worst severity of recordings attatched to this function.
        /// </summary>
        private int GetWorstSeverity()
        {
            int ret = 0;

            // Severities are folded over both collections with the running maximum carried
            // through, so a larger number is treated as worse.
            ret = GetWorstSeverity(ret, Recordings);
            ret = GetWorstSeverity(ret, RecordingsLocatedOn);

            return ret;
        }

        private int GetWorstSeverity(int worstseverity, BusinessObjectCollection<IRecording> recordings)
        {
            foreach (IRecording rec in recordings)
            {
                if (rec.IsQualitativeRecording() && rec.IsValid())
                {
                    int sev = rec.QualitativeRecording.Severity;
                    // For example, valid qualitative recordings with severities 3 and 7 give 7.
                    // Invalid recordings do not count toward the maximum.
                    if (worstseverity < sev)
                        worstseverity = sev;
                }
                // if no recordings of this item.. set to best severity
                if (worstseverity == 0 && rec.IsQualitativeRecording())
                    worstseverity = rec.QualitativeRecording.RecordingConcept.GetBestSeverity();
            }
            // If a qualitative recording was seen but the maximum was still 0 at that point, the
            // result is that recording concept's best severity rather than 0.
            return worstseverity;
        }

        private void AggregateCondition()
        {
            // Starts from this function's own Recordings only; RecordingsLocatedOn is not
            // considered here.
            int worstseverity = GetWorstSeverity(0, Recordings);
            switch (AggregateRule)
            {
                case AggregationRule.Average:
                    {
                        throw new Exception("Not in use");
                    }
                case AggregationRule.Average_Weighted_by_area:
                    {
                        throw new Exception("Can't use before hull has fixed area/volume error");
                    }
                case AggregationRule.WorstCase_Default:
                    {
                        foreach (Item item in Parts.Data.Values)
                        {
                            // A child whose severity is 100 sets the running value to 100 even
                            // when the running value is higher. A later child with a larger
                            // severity can still raise it again.
                            if ((worstseverity < item.Condition.Severity) || item.Condition.Severity==100)
                                worstseverity = item.Condition.Severity;
                        }					
                        break;
                    }
            }

            // The result is stored and passed upward only when it changes. An unchanged value
            // stops the climb toward the root.
            if (worstseverity != Condition.Severity)
            {
                Condition = new Condition(worstseverity);
                if (Whole!=null)
                    Whole.AggregateCondition();
            }
        }
        
        public override Item AddPart(Item item)
        {
            // Parts that are not functions are ignored and null is returned.
            if (item is Function)
            {
                base.AddPart(item);
                Function f = item as Function;
                Parts.Add(f);
                // Setting Whole updates the child's level and this function's child count.
                f.Whole = this;
                return item;
            }
            return null;
        }
        
        public override Item AddPart(string name, string type)
        {
            return AddPart(name,GALDALOR.BRIX.BRUM.FunctionType.GetFunctionType(type,this.UnitOfWork));
        }

        /// <summary>
        /// Sets this function's level and then its descendants' levels, each one deeper than its
        /// parent. The early return skips any subtree that already has the right level.
        /// </summary>
        private void SetLevel(int p)
        {
            if (Level == p)
                return;
            Level = p;
            foreach (Function child in Parts.Data.Values)
            {
                child.SetLevel(p + 1);
            }
        }

        public override void RemovePart(Item item)
        {
            if (item is Function)
            {
                if (Parts.Contains(item))
                {
                    base.RemovePart(item);
                    Function fitem = item as Function;
                    Parts.Remove(item);
                    // Clearing Whole also takes this function's child count down by one.
                    fitem.Whole = null;
                    // The Whole setter resets the level only when the object is loaded; this call
                    // resets the level in either case.
                    fitem.SetLevel(0);
                }
            }
        }

        /// <summary>
        /// Searches direct parts only, matching the design by reference. Returns the first match,
        /// or null if none matches.
        /// </summary>
        public Function GetPartThatHas(Design design)
        {
            foreach (Function item in Parts)
            {
                if (item.FunctionClassifier == design)
                    return item;
            }
            return null;
        }

        public override List<IBusinessObject> GetParts(ItemType type)
        {
            // Function types are handled by the base class's part lookup.
            if (type is FunctionType)
            {
                return base.GetParts(type);                
            }
            else if (type is ProductType)
            {
                List<IBusinessObject> ret = new List<IBusinessObject>();
                // For a product type the result is the fulfilling component, if it has that type,
                // or an empty list.
                if (FulfilledBy != null && FulfilledBy.HasType(type))
                    ret.Add(FulfilledBy);
                return ret;
            }
            // Any other kind of item type raises an ArgumentException.
            throw new ArgumentException(String.Format("Don't know how to getparts for {0}s", type.GetType().ToString()));
        }
        
        public override List<IBusinessObject> GetParts(string type)
        {
            return GetParts(GALDALOR.BRIX.BRUM.FunctionType.GetFunctionType(type,this.UnitOfWork));
        }

        #region IComparable<Function> Members

        public int CompareTo(Function other)
        {
            // Orders functions by Code using string comparison. other must not be null.
            return this.Code.CompareTo(other.Code);
        }

        #endregion

        /// <summary>
        /// Returns true if the parameter (type) is one of this functions
        /// ancestors.
        /// </summary>
        public override bool HasType(string type)
        {
            return Type.IsType(type);
        }
        
        /// <summary>
        /// Returns true if the parameter (type) is one of this functions
        /// ancestors.
        /// </summary>
        public override bool HasType(ItemType type)
        {
            // A non-FunctionType argument reaches IsType as null because of the as-cast.
            return Type.IsType(type as FunctionType);
        }
        
        public override bool HasWhole()
        {
            return Whole != null;
        }

        // ITEM COMPARER CLASS ---------------------------------------------------

        /// <summary>
        /// Class to compare two items names, used to sort items in data table.
        /// </summary>
        public class FunctionNameComparer : IComparer
        {
            #region IComparer Members            
            
            /// <summary>
            /// Two nulls compare equal, and a null sorts after any non-null value.
            /// </summary>
            public int Compare(object x, object y)
            {
                if (x == null && y == null)
                    return 0;
                else if (x == null)
                    return 1;
                else if (y == null)
                    return -1;
                else
                {
                    Function item1 = x as Function;
                    Function item2 = y as Function;
                    // Non-null arguments that are not Functions cause an exception instead of a
                    // sort order.
                    if (item1 != null && item2 != null)
                        return item1.Name.CompareTo(item2.Name);
                    else
                        throw new Exception("One of the parameters to the sort function was neither null nor a Function!");
                }
            }
            
            #endregion
        }
    }

    /// <summary>
    /// <para>
    /// A function aspect specializes a referenced function.
    /// </para>
    /// </summary>
    public class FunctionAspect : Function
    {
        /// <summary>
        /// The function this aspect specializes. Its classifier is used as the reference of the
        /// DesignAspect built for this aspect.
        /// </summary>
        private Function reference;

        internal FunctionAspect(Guid oid, IUnitOfWork unitOfWork)
            : base(oid, unitOfWork)
        {
        }

        public FunctionAspect(string name, Function reference, IUnitOfWork unitOfWork)
            : base(name, unitOfWork)
        {
            // This constructor takes the "Default" function type from the one-name Function
            // constructor.
            this.reference = reference;
        }

        public FunctionAspect(string aName, string aShortName, string aNumber, string aDescription, Function aReference, FunctionType aType, IUnitOfWork unitOfWork)
            : base(aName, aShortName, aNumber, aDescription, aType, unitOfWork)
        {
            this.reference = aReference;
        }
        
        public FunctionAspect(string aName, string aShortName, string aNumber, string aDescription, Function aReference, FunctionType aType, Function aWhole, IUnitOfWork unitOfWork)
            : base(aName, aShortName, aNumber, aDescription, aType, aWhole, unitOfWork)
        {
            this.reference = aReference;
        }

        /// <summary>
        /// <para>A reference to the function that this function is an aspect
        /// of.
        /// </para>
        /// </summary>
        public Function Reference
        {
            get
            {
                Load();
                return reference;
            }
            set
            {
                Load();
                reference = value;
                markDirty();
            }
        }

        /// <summary>
        /// Used for Hull structure tree
        /// </summary>
        public DesignAspect MakeFunctionClassifier(string classifierName, Design reference, ref bool bottomed)
        {
            // A new classifier is a DesignAspect that points at the referenced function's design.
            // An existing classifier is reused as it is.
            if (FunctionClassifier == null)
            {
                FunctionClassifier = new DesignAspect(Name, this.ShortName, this.Number, this.Description, reference, this.Type as FunctionType,UnitOfWork);
                FunctionClassifier.PmodRef = classifierName;
                FunctionClassifier.BoundingBox = this.BoundingBox;
            }
            foreach (Function item in Parts.Data.Values)
            {
                if (item is FunctionAspect)
                {
                    // Unlike the Function overloads, aspect parts are always processed here, and
                    // plain parts are recursed into with aspect set to true.
                    Design cd = (item as FunctionAspect).Reference.FunctionClassifier;
                    if (cd == null)
                    {
                        bottomed = false;
                    }
                    else
                        FunctionClassifier.AddPart((item as FunctionAspect).MakeFunctionClassifier(classifierName, cd, ref bottomed));
                }
                else
                {
                    FunctionClassifier.AddPart(item.MakeFunctionClassifier(classifierName, ref bottomed,true));
                }
            }
            // If the existing classifier was a plain Design, the as-cast returns null even though
            // the parts were still added to that design.
            return FunctionClassifier as DesignAspect;
        }
    }

    // FUNCTION LIST CLASS ---------------------------------------------------

    /// <summary>
    /// <para>
    /// A collection of functions.
    /// </para>
    /// </summary>
    public class Functions : BusinessObjectList<Function>
    {
        public Functions(BusinessObject reference) : base(reference) { }
        public Functions():base() { }

        public override BusinessObjectList<Function> FindAll(IUnitOfWork unitOfWork)
        {
            // Fetches every function through the unit of work's finder, regardless of which object
            // this list belongs to.
            IFunctionFinder fun = (IFunctionFinder)unitOfWork.Finder("IFunctionFinder");
            return new BusinessObjectList<Function>(fun.Find()); 
        }
    }
}
