/*
 * Models a protocol as a lazily loaded business object that sits in three relation graphs. The
 * first is a step hierarchy, kept two-way through Steps and ReferredProtocols. The second is a
 * single-parent Extends chain, with DerivedProtocols on the other side. The third is a set of
 * membership lists for recording protocols, tasks, start functions, item types and concepts. Most
 * accessors call Load before touching their backing field, and the scalar setters tell markDirty
 * whether the new value equals the old one. Simple properties are stored as XML and cached as a
 * deserialized PropertyCollection that is dropped when the XML changes. Nested Occurrence holds a
 * step's min, max, duration and offset in a semicolon text form.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

#endregion

namespace GALDALOR.BRIX.BRUM
{
    public class Protocol : BusinessObject, IProtocol
    {
        /// <summary>
        /// Builds a protocol for an existing oid. Unlike the name constructor, it does not mark the
        /// collections loaded, set code or description, or create ProtocolOccurrence, so occurrence
        /// stays null until something assigns it.
        /// </summary>
        public Protocol(System.Guid anOid, IUnitOfWork unitOfWork)
            : base(anOid, unitOfWork)
        {
            steps = new BusinessObjectCollection<Protocol>(new Protocols(this));
            referredProtocols = new BusinessObjectCollection<Protocol>(new Protocols(this));
            derivedProtocols = new BusinessObjectCollection<Protocol>(new Protocols(this));
            recordingProtocols = new BusinessObjectCollection<RecordingProtocol>(new RecordingProtocols(this));
            tasks = new BusinessObjectCollection<ITask>(new Tasks(this));
            startFunctions = new BusinessObjectCollection<StartFunction>(new StartFunctions(this));
            // Types and concepts are given this protocol directly, rather than a typed container
            // like the other collections.
            applicableTypes = new BusinessObjectCollection<ItemType>(this);
            applicableConcepts = new BusinessObjectCollection<RecordingConcept>(this);
        }

        /// <summary>
        /// Builds a new protocol. Code and description start empty, every collection is marked
        /// loaded (unlike in the oid constructor), and ProtocolOccurrence starts at min 0, max 100,
        /// duration 0, offset 0.
        /// </summary>
        public Protocol(string aName, IUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            name = aName;
            code = "";
            description = "";
            steps = new BusinessObjectCollection<Protocol>(new Protocols(this));
            referredProtocols = new BusinessObjectCollection<Protocol>(new Protocols(this));
            derivedProtocols = new BusinessObjectCollection<Protocol>(new Protocols(this));
            recordingProtocols = new BusinessObjectCollection<RecordingProtocol>(new RecordingProtocols(this));
            tasks = new BusinessObjectCollection<ITask>(new Tasks(this));
            startFunctions = new BusinessObjectCollection<StartFunction>(new StartFunctions(this));
            applicableTypes = new BusinessObjectCollection<ItemType>(this);
            applicableConcepts = new BusinessObjectCollection<RecordingConcept>(this);
            steps.MarkLoaded();
            recordingProtocols.MarkLoaded();
            referredProtocols.MarkLoaded();
            derivedProtocols.MarkLoaded();
            tasks.MarkLoaded();
            startFunctions.MarkLoaded();
            applicableTypes.MarkLoaded();
            applicableConcepts.MarkLoaded();

            ProtocolOccurrence = new Occurrence(this);
        }

        /// <summary>
        /// Runs the name constructor first, so everything it sets up is in place before code and
        /// description overwrite its empty strings.
        /// </summary>
        public Protocol(string aName, string aCode, string aDescription, IUnitOfWork unitOfWork)
            : this(aName, unitOfWork)
        {
            code = aCode;
            description = aDescription;
        }

        /// <summary>
        /// Like the other scalar properties, reads and writes call Load first, and the setter
        /// passes markDirty whether the new value equals the old one before storing it.
        /// </summary>
        [Info("Name")]
        public string Name
        {
            get
            {
                Load();
                return name;
            }
            set
            {
                Load();
                markDirty(name == value);
                name = value;
            }
        }

        public string ShortName
        {
            get
            {
                Load();
                return shortname;
            }
            set
            {
                Load();
                markDirty(shortname == value);
                shortname = value;
            }
        }

        public string EvenShorterName
        {
            get
            {
                Load();
                return evenshortername;
            }
            set
            {
                Load();
                markDirty(evenshortername == value);
                evenshortername = value;
            }
        }

        [Info("Code")]
        public string Code
        {
            get
            {
                Load();
                return code;
            }
            set
            {
                Load();
                markDirty(code == value);
                code = value;
            }
        }

        public string Description
        {
            get
            {
                Load();
                return description;
            }
            set
            {
                Load();
                markDirty(description == value);
                description = value;
            }
        }

        /// <summary>
        /// True when no protocol holds this one as a step. AddStep clears it on the child,
        /// RemoveStep recomputes it through CheckIsTopProtocol, and HasReferredProtocols returns
        /// its inverse.
        /// </summary>
        public bool IsTopProtocol
        {
            get
            {
                Load();
                return isTopProtocol;
            }
            set
            {
                Load();
                markDirty(isTopProtocol == value);
                isTopProtocol = value;
            }
        }

        #region Extends

        /// <summary>
        /// Single parent in the inheritance chain, which ExtendsProtocol walks upward.
        /// </summary>
        public virtual IProtocol Extends
        {
            get
            {
                Load();

                return extendsProtocol;
            }
            // A rejected assignment only logs and returns, leaving extendsProtocol unchanged, so a
            // caller such as AddDerivedProtocol reads Extends back to learn the outcome.
            set
            {
                Load();
                // Can't extend itself...
                if (this == value)
                {
                    log.WarnFormat("Can't extend itself, protocol oid:{0}; extends oid{1}", Oid, value.Oid);
                    return;
                }
                // Can't extend possible derived protocol(s)
                if (value != null && value.ExtendsProtocol(this))
                {
                    // Reached when value descends from this protocol. If A extends B, setting
                    // B.Extends = A calls A.ExtendsProtocol(B), which finds B in A's chain, so the
                    // assignment is refused and the chain stays free of loops.
                    log.WarnFormat("Can't extend itself, protocol oid:{0}; extends oid{1}", Oid, value.Oid);
                    return;
                }

                markDirty(extendsProtocol == value);
                extendsProtocol = value as Protocol;
            }
        }

        /// <summary>
        /// True when this protocol has the name; otherwise the name is resolved through GetProtocol
        /// and the chain is checked. A name with no stored protocol yields a freshly made one that
        /// is not in this chain, so the result is false.
        /// </summary>
        public bool ExtendsProtocol(string protocol)
        {
            if (string.Compare(Name, protocol) == 0) return true;
            return ExtendsProtocol(GetProtocol(protocol, UnitOfWork));
        }

        /// <summary>
        /// True for this protocol itself or any ancestor in the Extends chain. The counter caps the
        /// walk: count reaches 101 after the 101st ancestor is compared, so a looped chain ends
        /// with a warning and false instead of spinning forever.
        /// </summary>
        public bool ExtendsProtocol(IProtocol protocol)
        {
            if (this == protocol) return true;

            IProtocol parent = Extends;
            int count = 0;
            while (parent != null)
            {
                count++;
                if (parent == protocol)
                {
                    return true;
                }
                parent = parent.Extends;
                if (count > 100)
                {
                    log.WarnFormat("Infinite extends found for protocol oid {0}", Oid);
                    return false;
                }
            }
            return false;
        }

        #endregion

        #region SimpleProtocol

        /// <summary>
        /// Deserializes SimplePropertiesXml into a cached PropertyCollection on first read. The
        /// setter writes the XML first and the cache second, because the XML setter clears the
        /// cache and would otherwise throw away the new value.
        /// </summary>
        public PropertyCollection SimpleProperties
        {
            get
            {
                if (simpleProperties != null) return simpleProperties;
                simpleProperties = new PropertyCollection(this);
                simpleProperties.Deserialize(SimplePropertiesXml);
                return simpleProperties;
            }
            set
            {
                SimplePropertiesXml = value.Serialize();
                simpleProperties = value;
            }
        }

        public string SimplePropertiesXml
        {
            get
            {
                Load();
                return simplePropertiesXml;
            }
            set
            {
                // Drops the cached collection when the object is already loaded, so the next
                // SimpleProperties read deserializes the new XML.
                if (IsLoaded) simpleProperties = null;
                Load();
                markDirty(simplePropertiesXml == value);
                simplePropertiesXml = value;
            }
        }

        public Property AddSimpleProperty(string name, string getexpression, string setexpression, ExecuteMethod executemethod)
        {
            Property property = new Property(name, getexpression, setexpression, true, this);
            property.Execute = executemethod;
            AddSimpleProperty(property);
            return property;
        }

        /// <summary>
        /// Same as the four-argument overload, with an empty set expression.
        /// </summary>
        public Property AddSimpleProperty(string name, string getexpression, ExecuteMethod executemethod)
        {
            Property property = new Property(name, getexpression, string.Empty, true, this);
            property.Execute = executemethod;
            return AddSimpleProperty(property);
        }

        /// <summary>
        /// Replaces any property with the same name, then reassigns SimpleProperties so the edited
        /// collection is serialized back to SimplePropertiesXml and reaches markDirty. Without that
        /// reassignment the stored XML would keep the old content.
        /// </summary>
        public Property AddSimpleProperty(Property property)
        {
            property.Reference = this;
            PropertyCollection properties = SimpleProperties;
            if (properties.HasProperty(property.Name)) properties.Remove(property.Name);
            properties.Add(property);
            SimpleProperties = properties;
            return property;
        }

        /// <summary>
        /// Linear, case-sensitive search of the simple properties; returns the first match, or null
        /// when none matches.
        /// </summary>
        public Property GetProperty(string name)
        {
            foreach (Property property in SimpleProperties)
            {
                if (string.Compare(property.Name, name) == 0) return property;
            }
            return null;
        }

        #endregion

        #region Steps

        /// <summary>
        /// The occurrence belongs to this protocol itself, so every parent that holds it as a step
        /// shares the same min, max, duration and offset.
        /// </summary>
        public Occurrence ProtocolOccurrence
        {
            get
            {
                Load();
                return occurrence;
            }
            set
            {
                Load();
                markDirty(occurrence == value);
                occurrence = value;
            }
        }

        /// <summary>
        /// Typed view of the tasks collection's Data; TaskList returns the wrapping collection
        /// itself.
        /// </summary>
        public Tasks Tasks
        {
            get
            {
                Load();
                return tasks.Data as Tasks;
            }
        }

        public BusinessObjectCollection<ITask> TaskList
        {
            get
            {
                Load();
                return tasks;
            }
        }

        /// <summary>
        /// Protocols container behind steps; StepsList is the wrapping collection, used for indexed
        /// access in Delete.
        /// </summary>
        public Protocols Steps
        {
            get
            {
                Load();
                return (Protocols)steps.Data;
            }
        }

        public BusinessObjectCollection<Protocol> StepsList
        {
            get
            {
                Load();
                return steps;
            }
        }

        /// <summary>
        /// Rebuilt on each read: protocol steps first, then recording protocols, then simple
        /// properties, which is the order GetStep searches them in.
        /// </summary>
        public List<IProtocol> AllSteps
        {
            get
            {
                List<IProtocol> all = new List<IProtocol>();
                foreach (IProtocol protocol in StepsList)
                {
                    all.Add(protocol);
                }
                foreach (IProtocol protocol in RecordingProtocolList)
                {
                    all.Add(protocol);
                }
                foreach (Property property in SimpleProperties.Properties)
                {
                    all.Add(property);
                }
                return all;
            }
        }

        #endregion

        #region Steps

        public IProtocol GetStep(string protocolName)
        {
            return GetStep(protocolName, new Stack());
        }

        /// <summary>
        /// Depth-first search by exact, case-sensitive name through AllSteps of this protocol and,
        /// recursively, of each step. protocolStack holds the current path, and a node already on
        /// it is skipped, so a looping step graph does not recurse forever. Example: A has steps B
        /// and C, and B has D; GetStep("D") pushes B, recurses, pushes D, matches and returns D,
        /// leaving B and D on the stack. A subtree that fails is popped, so later siblings can
        /// still reach the same nodes.
        /// </summary>
        public IProtocol GetStep(string protocolName, Stack protocolStack)
        {
            IProtocol result = null;
            foreach (IProtocol protocol in AllSteps)
            {
                if (protocolStack.Contains(protocol))
                {
                    continue;
                }
                protocolStack.Push(protocol);
                if (string.Compare(protocol.Name, protocolName) == 0) result = protocol;
                else result = protocol.GetStep(protocolName, protocolStack);
                if (result != null) return result;
                protocolStack.Pop();
            }
            return result;
        }
        #endregion

        #region ReferredProtocols

        public Protocols ReferredProtocols
        {
            get
            {
                Load();
                return (Protocols)referredProtocols.Data;
            }
        }

        /// <summary>
        /// Answers from the IsTopProtocol flag rather than counting ReferredProtocols, so it is
        /// only as current as that flag.
        /// </summary>
        public bool HasReferredProtocols()
        {
            return !IsTopProtocol;
        }

        /// <summary>
        /// Walks upward through the protocols this one is a step of. True if this protocol, or any
        /// direct or indirect referrer, has the given name (case-sensitive).
        /// </summary>
        public bool HasReferredProtocol(string test)
        {
            if (string.Compare(Name, test) == 0) return true;
            foreach (Protocol p in ReferredProtocols.Values)
            {
                if (p.HasReferredProtocol(test)) return true;
            }
            return false;
        }

        /// <summary>
        /// Same upward walk as the name overload, but compares by reference instead of by name.
        /// </summary>
        public bool HasReferredProtocol(Protocol test)
        {
            if (this == test) return true;
            foreach (Protocol p in ReferredProtocols.Values)
            {
                if (p.HasReferredProtocol(test)) return true;
            }
            return false;
        }

        /// <summary>
        /// True only when test sits exactly level steps above this protocol. Level 0 matches only
        /// this protocol. Level 1 matches a direct referrer, because each recursion passes level-1
        /// and a match needs level 0. A negative level is false.
        /// </summary>
        public bool HasReferredProtocol(Protocol test, int level)
        {
            if (level < 0) return false;
            if ((this == test) && (level == 0)) return true;

            foreach (Protocol p in ReferredProtocols.Values)
            {
                if (p.HasReferredProtocol(test, level-1)) return true;
            }
            return false;
        }

        public BusinessObjectCollection<Protocol> ReferredProtocolsList
        {
            get
            {
                Load();
                return referredProtocols;
            }
        }

        #endregion

        #region DerivedProtocols

        public BusinessObjectCollection<Protocol> DerivedProtocolsList
        {
            get
            {
                Load();
                return derivedProtocols;
            }
        }

        public Protocols DerivedProtocols
        {
            get
            {
                Load();
                return (Protocols)derivedProtocols.Data;
            }
        }

        #endregion

        #region StartFunctions

        public BusinessObjectCollection<StartFunction> StartFunctions
        {
            get
            {
                Load();
                return startFunctions;
            }
        }

        #endregion

        #region RecordingProtocol

        public BusinessObjectCollection<RecordingProtocol> RecordingProtocolList
        {
            get
            {
                Load();
                return recordingProtocols;
            }
        }

        public RecordingProtocols RecordingProtocols
        {
            get
            {
                Load();
                return (RecordingProtocols)recordingProtocols.Data;
            }
        }

        #endregion

        #region ApplicableTypes

        public BusinessObjectCollection<ItemType> ApplicableTypes
        {
            get
            {
                Load();
                return applicableTypes;
            }
        }

        /// <summary>
        /// Ignores a type that is already present, marks the protocol dirty only when the list
        /// actually changes, and returns the argument either way.
        /// </summary>
        public ItemType AddApplicableType(ItemType type)
        {
            if (!ApplicableTypes.Contains(type))
            {
                ApplicableTypes.Add(type);
                markDirty();
            }
            return type;
        }

        /// <summary>
        /// Removing a type that is not in the list does nothing and leaves the dirty state alone.
        /// </summary>
        public void RemoveApplicableType(ItemType type)
        {
            if (ApplicableTypes.Contains(type))
            {
                ApplicableTypes.Remove(type);
                markDirty();
            }
        }

        /// <summary>
        /// Case-insensitive name match; returns the first hit, or null when none matches.
        /// </summary>
        public ItemType GetApplicableType(string name)
        {
            foreach (ItemType itemType in ApplicableTypes.Data.Values)
            {
                if (string.Compare(itemType.Name, name, true) == 0) return itemType;
            }
            return null;
        }

        public bool HasSingleType()
        {
            return ApplicableTypes.Data.Count == 1;
        }

        /// <summary>
        /// Precondition: at least one applicable type exists, normally checked with HasSingleType.
        /// With several types it returns the first in Items order.
        /// </summary>
        public ItemType GetSingleType()
        {
            return ApplicableTypes.Data.Items[0];
        }

        #endregion

        #region ApplicableConcepts

        public BusinessObjectCollection<RecordingConcept> ApplicableConcepts
        {
            get
            {
                Load();
                return applicableConcepts;
            }
        }

        /// <summary>
        /// Mirrors AddApplicableType for concepts, including the duplicate check and dirty marking
        /// only on change.
        /// </summary>
        public RecordingConcept AddApplicableConcept(RecordingConcept concept)
        {
            if (!ApplicableConcepts.Contains(concept))
            {
                ApplicableConcepts.Add(concept);
                markDirty();
            }
            return concept;
        }

        public void RemoveApplicableConcept(RecordingConcept concept)
        {
            if (ApplicableConcepts.Contains(concept))
            {
                ApplicableConcepts.Remove(concept);
                markDirty();
            }
        }

        /// <summary>
        /// Case-insensitive match, like GetApplicableType; returns the first hit or null.
        /// </summary>
        public RecordingConcept GetPossibleConcept(string name)
        {
            foreach (RecordingConcept concept in ApplicableConcepts.Data.Values)
            {
                if (string.Compare(concept.Name, name, true) == 0) return concept;
            }
            return null;
        }

        public bool HasSingleConcept()
        {
            return ApplicableConcepts.Data.Count == 1;
        }

        /// <summary>
        /// Same precondition as GetSingleType: the concept list must not be empty.
        /// </summary>
        public RecordingConcept GetSingleConcept()
        {
            return ApplicableConcepts.Data.Items[0];
        }

        #endregion

        #region Protocols

        /// <summary>
        /// Public loading markers on the steps and recording-protocol collections, for use while
        /// those collections are being filled.
        /// </summary>
        public void MarkStepsLoading()
        {
            steps.MarkLoading();
        }

        public void MarkStepsLoaded()
        {
            steps.MarkLoaded();
        }

        public void MarkRecordingProtocolsLoading()
        {
            recordingProtocols.MarkLoading();
        }

        public void MarkRecordingProtocolsLoaded()
        {
            recordingProtocols.MarkLoaded();
        }

        /// <summary>
        /// Dispatches on the runtime type. Any other IProtocol, such as a Property taken from
        /// AllSteps, is not added, and null is returned.
        /// </summary>
        public IProtocol AddStep(IProtocol step)
        {
            if (step is Protocol) return AddStep(step as Protocol);
            if (step is RecordingProtocol) return AddStep(step as RecordingProtocol);
            return null;
        }

        public IProtocol RemoveStep(IProtocol step)
        {
            if (step is Protocol) return RemoveStep(step as Protocol);
            if (step is RecordingProtocol) return RemoveStep(step as RecordingProtocol);
            return null;
        }

        /// <summary>
        /// Swaps in fresh, empty, loaded step and recording-protocol collections. Unlike
        /// RemoveStep, it neither removes this protocol from the former steps' ReferredProtocols
        /// nor recomputes their IsTopProtocol.
        /// </summary>
        public void RemoveSteps()
        {
            steps = new BusinessObjectCollection<Protocol>(new Protocols(this));
            steps.MarkLoaded();
            recordingProtocols = new BusinessObjectCollection<RecordingProtocol>(new RecordingProtocols(this));
            recordingProtocols.MarkLoaded();
            markDirty();
        }

        /// <summary>
        /// Links both directions: the step joins Steps, this protocol joins the step's
        /// ReferredProtocols, and the step stops being a top protocol. A step that is already
        /// present is left as is and marks nothing dirty.
        /// </summary>
        public Protocol AddStep(Protocol step)
        {
            if (!this.Steps.ContainsValue(step))
            {
                this.Steps.Add(step);
                step.ReferredProtocols.Add(this);
                step.IsTopProtocol = false;
                markDirty();
            }
            return step;
        }

        public Protocol AddStep(string name, int minOccurence, int maxOccurence)
        {
            return AddStep(name, minOccurence, maxOccurence, 0);
        }

        /// <summary>
        /// Finds or creates the named protocol through GetProtocol, writes the occurrence values
        /// onto that protocol, then links it. MinOccurs is set before MaxOccurs, so the given max
        /// is the value that stays, even when the min setter raised it first.
        /// </summary>
        public Protocol AddStep(string name, int minOccurence, int maxOccurence, int duration)
        {
            Protocol protocol = GetProtocol(name, UnitOfWork);
            protocol.ProtocolOccurrence.MinOccurs = minOccurence;
            protocol.ProtocolOccurrence.MaxOccurs = maxOccurence;
            protocol.ProtocolOccurrence.Duration = duration;
            return AddStep(protocol);
        }

        /// <summary>
        /// Undoes AddStep on both sides and lets the step recompute IsTopProtocol from its
        /// remaining referrers. Returns this parent, not the step.
        /// </summary>
        public Protocol RemoveStep(Protocol step)
        {
            if (this.Steps.ContainsValue(step))
            {
                this.Steps.Remove(step);
                step.ReferredProtocols.Remove(this);
                step.CheckIsTopProtocol();
                markDirty();
            }
            return this;
        }

        /// <summary>
        /// Makes derivedProtocol extend this one. It is skipped when it is this protocol, or
        /// already extends this one directly or through its chain, which also keeps it from
        /// entering DerivedProtocols twice. Example: with C extends B extends A, calling
        /// A.AddDerivedProtocol(C) does nothing.
        /// </summary>
        public IProtocol AddDerivedProtocol(IProtocol derivedProtocol)
        {
            if (this == derivedProtocol) return this;

            if (derivedProtocol is Protocol & !derivedProtocol.ExtendsProtocol(this))
            {
                (derivedProtocol as Protocol).Extends = this;
                // Only added when the extension was accepted
                if ((derivedProtocol as Protocol).Extends == this)
                    DerivedProtocols.Add(derivedProtocol as Protocol);
            }
            return derivedProtocol;
        }

        private void CheckIsTopProtocol()
        {
            // A protocol with no remaining referrers becomes a top protocol again.
            IsTopProtocol = ReferredProtocols.Count == 0;
        }

        public RecordingProtocol AddStep(RecordingProtocol step)
        {
            return AddRecordingProtocol(step);
        }

        /// <summary>
        /// Two-way link like AddStep(Protocol), ignoring duplicates, but it leaves IsTopProtocol
        /// untouched.
        /// </summary>
        public RecordingProtocol AddRecordingProtocol(RecordingProtocol step)
        {
            if (!this.RecordingProtocols.ContainsValue(step))
            {
                this.RecordingProtocols.Add(step);
                step.ReferredProtocols.Add(this);
                markDirty();
            }
            return step;
        }

        public Protocol RemoveStep(RecordingProtocol step)
        {
            return RemoveRecordingProtocol(step);
        }

        /// <summary>
        /// Unlinks both sides when present; returns this protocol, not the removed step.
        /// </summary>
        public Protocol RemoveRecordingProtocol(RecordingProtocol step)
        {
            if (this.RecordingProtocols.ContainsValue(step))
            {
                this.RecordingProtocols.Remove(step);
                step.ReferredProtocols.Remove(this);
                markDirty();
            }
            return this;
        }

        /// <summary>
        /// Makes this protocol a step of referred, so both sides are updated by AddStep's own code.
        /// </summary>
        public void AddReferredProtocol(Protocol referred)
        {
            referred.AddStep(this);
        }

        /// <summary>
        /// Inverse of AddReferredProtocol, routed through referred.RemoveStep the same way.
        /// </summary>
        public void RemoveReferredProtocol(Protocol referred)
        {
            referred.RemoveStep(this);
        }


        #endregion

        #region StartFunctions

        /// <summary>
        /// Duplicate start functions are ignored. Unlike the applicable type and concept lists,
        /// neither add nor remove calls markDirty.
        /// </summary>
        public StartFunction AddStartFunction(StartFunction startFunction)
        {
            if (!this.StartFunctions.Contains(startFunction))
            {
                this.StartFunctions.Add(startFunction);
            }
            return startFunction;
        }

        public StartFunction RemoveStartFunction(StartFunction startFunction)
        {
            if (this.StartFunctions.Contains(startFunction))
            {
                this.StartFunctions.Remove(startFunction);
            }
            return startFunction;
        }

        #endregion


        /// <summary>
        /// Unlinks in a fixed order before deleting: first from every parent, then every child
        /// step, then every recording protocol. Each loop always takes index 0 and relies on the
        /// call removing that entry, or the loop would never end. Child removal through
        /// RemoveReferredProtocol calls this.RemoveStep, so each former child recomputes
        /// IsTopProtocol.
        /// </summary>
        public override void Delete()
        {
            while (ReferredProtocolsList.Count > 0) ReferredProtocolsList[0].RemoveStep(this);
            while (StepsList.Count > 0) StepsList[0].RemoveReferredProtocol(this);
            while (RecordingProtocolList.Count > 0) RecordingProtocolList[0].RemoveReferredProtocol(this);
            Steps.Clear();
            ReferredProtocols.Clear();
            StartFunctions.Data.Clear();
            markDirty();
            base.Delete();
        }

        /// <summary>
        /// Example: Code "1.2" and Name "Intake" give "1.2 - Intake"; an empty code gives just the
        /// name.
        /// </summary>
        public override string ToString()
        {
            return (Code.Length > 0
                        ? string.Format("{0} - {1}", Code, Name)
                        : Name);
        }

        #region Plan

        /// <summary>
        /// Gathers plans recursively. Each protocol step contributes its own Plans, then each task
        /// whose isPlan() is true contributes its Plan. Recording protocols and simple properties
        /// are not visited, and the result is rebuilt on each read.
        /// </summary>
        public IPlans Plans
        {
            get
            {
                IPlans plans = new IPlans();
                Protocols protocols = Steps;
                foreach (Protocol protocol in protocols.Values)
                {
                    plans.Add(protocol.Plans);
                }
                foreach (ITask task in this.Tasks.Values)
                {
                    if (task.isPlan()) plans.Add(task.Plan);
                }
                return plans;
            }
        }

        #endregion

        /// <summary>
        /// Looks the name up through the unit of work's protocol finder. On a miss it creates a new
        /// protocol with empty code and description, so the caller gets a protocol back even for an
        /// unknown name.
        /// </summary>
        public static Protocol GetProtocol(string name, IUnitOfWork unitOfWork)
        {
            IProtocolFinder finder = (IProtocolFinder)unitOfWork.Finder("IProtocolFinder");
            Protocol protocol = finder.Find(name);
            if (protocol == null) protocol = new Protocol(name, "", "", unitOfWork);
            return protocol;
        }

        public IProposedTask CreateProposedTask()
        {
            return TaskFactory.GetInstance().CreateProposedTask(Name, Description, this, UnitOfWork);
        }

        #region IComparable<IProtocol> Members

        /// <summary>
        /// Orders by Code when both codes are non-empty, otherwise by Name. A code without a dot
        /// gets ".0" appended, so "2" and "2.0" compare equal. When all shared parts match, the
        /// code with fewer parts sorts first, so "1.2" comes before "1.2.1".
        /// </summary>
        public int CompareTo(IProtocol other)
        {
            if (Code.Length > 0 && other.Code.Length > 0)
            {
                string c1 = Code;
                string c2 = other.Code;
                if (!c1.Contains("."))
                {
                    c1 += ".0";
                }

                if (!c2.Contains("."))
                {
                    c2 += ".0";
                }

                // Left-pads each dot-separated part to the same length so plain string order acts
                // like numeric order: "2.0" vs "10.0" compares "02" with "10", so 2 sorts before 10.
                string[] p1 = c1.Split('.');
                string[] p2 = c2.Split('.');
                for (int i = 0; i < Math.Min(p1.Length, p2.Length); i++)
                {
                    int len = Math.Max(p1[i].Length, p2[i].Length);
                    int c = p1[i].PadLeft(len, '0').CompareTo(p2[i].PadLeft(len, '0'));
                    if (c != 0) return c;
                }
                return p1.Length.CompareTo(p2.Length);
            }

            return Name.CompareTo(other.Name);
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// A null or non-IProtocol argument compares as equal and returns 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            IProtocol other = obj as IProtocol;
            if (other != null) return CompareTo(other);
            return 0;
        }

        #endregion

        #region Occurrence class

        /// <summary>
        /// Occurrence limits for a step: minimum and maximum count, duration and offset. ToString
        /// writes them as "min;max;duration;offset", and the string constructor reads them back.
        /// The setters report to the owning protocol only when it is a BusinessObject.
        /// </summary>
        public class Occurrence
        {
            private IProtocol parent;
            private int minOccurs = 0;
            /// <summary>
            /// New occurrences allow between 0 and 100.
            /// </summary>
            private int maxOccurs = 100;
            private int duration = 0;
            private int offset = 0;

            public Occurrence(IProtocol p)
            {
                parent = p;
            }

            /// <summary>
            /// Parses the semicolon form by writing the fields directly, so no markDirty call and
            /// no min/max adjustment happen. Min and max are read only when at least two parts
            /// exist, so "3" alone leaves 0 and 100. A part that fails to parse sets its field to
            /// 0, because TryParse writes 0 on failure; "1;x" gives max 0. Example: "1;5;30" gives
            /// min 1, max 5, duration 30, offset 0.
            /// </summary>
            public Occurrence(string occurence, IProtocol p)
                : this(p)
            {
                string sep = ";";
                char[] del = sep.ToCharArray();
                string[] splitted = occurence.Split(del);
                if (splitted.Length > 1)
                {
                    int.TryParse(splitted[0], out minOccurs);
                    int.TryParse(splitted[1], out maxOccurs);
                }
                if (splitted.Length > 2)
                {
                    int.TryParse(splitted[2], out duration);
                }
                if (splitted.Length > 3)
                {
                    int.TryParse(splitted[3], out offset);
                }
            }

            public int MinOccurs
            {
                get { return minOccurs; }
                set
                {
                    if (parent is BusinessObject)
                        ((BusinessObject)parent).markDirty(minOccurs == value);
                    minOccurs = value;
                    // Keeps max at least equal to min: with max 2, setting min to 5 also sets max
                    // to 5 through the MaxOccurs setter. MaxOccurs itself never lowers min.
                    if (MaxOccurs < minOccurs) MaxOccurs = minOccurs;
                }
            }

            public int MaxOccurs
            {
                get { return maxOccurs; }
                set
                {
                    if (parent is BusinessObject) 
                        ((BusinessObject)parent).markDirty(maxOccurs == value);
                    maxOccurs = value;
                }
            }

            public int Duration
            {
                get { return duration; }
                set { 
                    if (parent is BusinessObject)
                        ((BusinessObject)parent).markDirty(duration == value);
                    duration = value; 
                }
            }

            public int Offset
            {
                get { return offset; }
                set
                {
                    if (parent is BusinessObject)
                        ((BusinessObject)parent).markDirty(offset == value);
                    offset = value;
                }
            }

            /// <summary>
            /// Example: the defaults give "0;100;0;0", which the string constructor parses back to
            /// the same values.
            /// </summary>
            public override string ToString()
            {
                string sep = ";";
                return String.Join(sep, new string[] { MinOccurs.ToString(), 
                                                       MaxOccurs.ToString(),
                                                       Duration.ToString(),
                                                       Offset.ToString() });
            }
        }

        #endregion

        /// <summary>
        /// Null for protocols built from an oid until something assigns it.
        /// </summary>
        private Occurrence occurrence;
        /// <summary>
        /// Child protocols in the step hierarchy; AddStep also lists this protocol in each child's
        /// referredProtocols.
        /// </summary>
        private BusinessObjectCollection<Protocol> steps;
        /// <summary>
        /// Parents that hold this protocol as a step; the reverse side of their steps.
        /// </summary>
        private BusinessObjectCollection<Protocol> referredProtocols;
        /// <summary>
        /// Protocols accepted through AddDerivedProtocol, whose Extends was set to this protocol.
        /// </summary>
        private BusinessObjectCollection<Protocol> derivedProtocols;
        private BusinessObjectCollection<RecordingProtocol> recordingProtocols;
        private BusinessObjectCollection<StartFunction> startFunctions;
        private BusinessObjectCollection<ItemType> applicableTypes;
        private BusinessObjectCollection<RecordingConcept> applicableConcepts;
        private string name;
        private string shortname = string.Empty;
        private string evenshortername = string.Empty;
        private string code;
        private string description;
        /// <summary>
        /// A new protocol starts as a top protocol until it is added as a step.
        /// </summary>
        private bool isTopProtocol = true;
        /// <summary>
        /// Parent in the Extends chain; null when this protocol extends nothing.
        /// </summary>
        private Protocol extendsProtocol = null;
        private string simplePropertiesXml = string.Empty;
        /// <summary>
        /// Deserialized cache of simplePropertiesXml; null means the next SimpleProperties read
        /// rebuilds it.
        /// </summary>
        private PropertyCollection simpleProperties = null;
        private BusinessObjectCollection<ITask> tasks;
    }
}
