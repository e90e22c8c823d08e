/*
 * Maps recording protocols between business objects and rows of the protocol table in the shared
 * recording-knowledge data set, and keeps their links in the protocol reference table and the
 * party-type association table. Lookups by name first scan the unit of work's new objects, then
 * the data set's name view, and fill the data set only when nothing has matched yet. DoLoad copies
 * row columns onto the object and attaches association loaders for steps, protocol steps, referred
 * protocols, referred recording protocols and relevant party types. Connect reconnects those lists
 * to a unit of work and attaches the same loaders again, while Disconnect detaches them. Save
 * writes the object back to its row, then rewrites the step reference rows and, when that list is
 * loaded, the party-type rows.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using GALDALOR.BRIX.BRUM.DA;
using System.Data;
using GALDALOR.BRIX.BRUM;


namespace GALDALOR.BRIX.BRUM
{
    public class AbstractRecordingProtocolMapper : Mapper, IRecordingProtocolFinder
    {
        /// <summary>
        /// Save writes this code into mTypeCode, and AddRelevantPartyType writes it into
        /// mProtocolTypeCode, both through the TypeCode property; Find() compares rows against this
        /// constant directly.
        /// </summary>
        private const string TYPE_CODE = "p";

        /// <summary>
        /// Subclasses override this to tag their rows: the software mapper returns "s", so the same
        /// inherited Save writes "s" for its objects.
        /// </summary>
        public override string TypeCode
        {
	        get
	        {
                return TYPE_CODE;
	        }
        }

        public AbstractRecordingProtocolMapper(RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base (dataSetHolder, mapperRegistry)
		{
		}


        /// <summary>
        /// The protocol table of the shared data set; Select&lt;P&gt; and Find() read their rows
        /// from this table.
        /// </summary>
        protected override System.Data.DataTable Table
        {
            get
            {
                RecordingKnownledgeDataSetHolder dataSetHolder = (RecordingKnownledgeDataSetHolder) this.DataSetHolder;
                return dataSetHolder.RecordingKnownledgeData.CRecordingProtocolTable;
            }
        }

        /// <summary>
        /// A typed view of the inherited holder; the cast throws InvalidCastException if the holder
        /// is of another type.
        /// </summary>
        protected RecordingKnownledgeDataSetHolder RecordingKnownledgeDataSetHolder
        {
            get
            {
                return (RecordingKnownledgeDataSetHolder) this.DataSetHolder;
            }
        }

        

        #region Public Find Methods
        /// <summary>
        /// Resolves an object id through the inherited AbstractFind; the cast throws if the object
        /// returned is not a RecordingProtocol.
        /// </summary>
        public RecordingProtocol Find(Guid oid)
        {
			return (RecordingProtocol) this.AbstractFind(oid);
		}

        /// <summary>
        /// Scanning the unit of work's new objects lets protocols that were created but not yet
        /// stored be found by name. Matching uses exact, case-sensitive string equality, the first
        /// match in the map's enumeration order wins, and the result is null when nothing matches.
        /// </summary>
        private RecordingProtocol FindInNewObjects(string name)
        {
            IdentityMap newObjects = this.MapperRegistry.UnitOfWork.NewObjects;
            foreach (object obj in newObjects.Values)
            {
                if (obj is RecordingProtocol)
                {
                    RecordingProtocol test = (RecordingProtocol)obj;
                    if (test.Name == name)
                    {
                        return test;
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// DataView.Find searches on the view's sort key and returns -1 when no row matches, which
        /// becomes null here; when several rows match, only one is returned.
        /// </summary>
        private DataRowView FindInDataSet(string name)
        {
            DataView view = RecordingKnownledgeDataSetHolder.RecordingProtocolNameView;
            int index = view.Find(name);
            return index == -1 ? null : view[index];
                                              
        }


        /// <summary>
        /// Searches in three stages and stops at the first hit: unsaved objects, then the rows
        /// already in the data set, then the same rows after Fill, but only if the holder reports
        /// it is not yet filled. For example, a name present only in storage misses the first two
        /// stages, triggers Fill, and is then found and resolved to an object through Find(Guid)
        /// using the row's C_OID.
        /// </summary>
        public RecordingProtocol Find(string name)
        {
            RecordingProtocol result;

            result = FindInNewObjects(name);
            if (result != null)
                return result;

            DataRowView row = FindInDataSet(name);
            if (row != null)
                return Find((Guid)row["C_OID"]);

            // Fill runs at most once per lookup and is skipped when the holder is already filled,
            // so in that case the second search only reads the view again.
            if (!RecordingKnownledgeDataSetHolder.Filled)
                RecordingKnownledgeDataSetHolder.Fill();

            row = FindInDataSet(name);
            if (row != null)
                return Find((Guid)row["C_OID"]);

            return null;
        }

        
        public RecordingProtocol Find(string name, string code)
        {
            throw new System.NotSupportedException("Why did you call this on the AbstractProtocolMapper");
        }

        /// <summary>
        /// Every stored protocol of type P with the given name and code.
        /// </summary>
        public List<RecordingProtocol> Select<P>(string name, string code) where P : RecordingProtocol
        {
            // Fill is called unconditionally here, unlike Find(string), which checks Filled first.
            RecordingKnownledgeDataSetHolder.Fill();
            List<RecordingProtocol> result = new List<RecordingProtocol>();
            // Single quotes are doubled to escape them in DataTable filter syntax: a name it's
            // becomes 'it''s'. A null name or code makes Replace throw.
            string filter = string.Format("mName = '{0}' AND mCode = '{1}'", name.Replace("'", "''"), code.Replace("'", "''"));
            // Each matching row is resolved to an object by id, and only objects whose runtime
            // type is P are kept, so rows of other protocol kinds with the same name and code are
            // dropped.
            foreach (DataRow row in Table.Select(filter))
                if (Find((Guid)row["C_OID"]) is P protocol)
                    result.Add(protocol);
            return result;
        }

        public override ItemList<IBusinessObject> Find()
        {
            // Fills first so that every stored row is in the table before listing.
            RecordingKnownledgeDataSetHolder.Fill();
            ItemList<IBusinessObject> retList = new ItemList<IBusinessObject>();

            foreach (DataRow row in Table.Rows)
            {
                // Deleted rows are skipped because reading the current version of a deleted
                // DataRow throws. The remaining rows are kept only when their type code equals
                // this class's "p" constant rather than the overridable TypeCode, so a subclass
                // that inherits this method still lists only "p" rows.
                if (row.RowState == DataRowState.Deleted)
                    continue;
                //don't return sub resource references
                if (TypeCodeForRow(row) == AbstractRecordingProtocolMapper.TYPE_CODE || TypeCodeForRow(row) == AbstractRecordingProtocolMapper.TYPE_CODE)
                    retList.Add(AbstractFind((Guid) row["C_OID"]));
            }
            return retList;
        }
        #endregion
        #region Protected Methods
        /// <summary>
        /// Always throws, so any path that asks this mapper to instantiate an object fails here.
        /// </summary>
        public override IBusinessObject CreateBusinessObject(System.Guid oid)
		{
            // You can not create these, they are abstract
            throw new Exception("Can't create abstract type");
		}

		/// <summary>
		/// Copies the scalar columns first, then resolves the extended protocol by id through this
		/// mapper's Find(Guid), then binds the association collections.
		/// </summary>
		public override void DoLoad(IBusinessObject obj, DataRow row)
		{
			RecordingKnownledgeData.CRecordingProtocol recordingProtocolRow = (RecordingKnownledgeData.CRecordingProtocol)row;
			RecordingProtocol protocol = (RecordingProtocol)obj;
            protocol.Name = recordingProtocolRow.mName;
			protocol.Description = recordingProtocolRow.mDescription;
            protocol.Code = recordingProtocolRow.mCode;
            // A null rExtendsProtocol leaves Extends as it was on the object instead of clearing
            // it.
            if (!recordingProtocolRow.IsrExtendsProtocolNull())
            {
                protocol.Extends = this.Find(recordingProtocolRow.rExtendsProtocol);
            }
			// A null mOccurence column gives an Occurrence built from the protocol alone;
			// otherwise the stored text is passed along with the protocol, the same text that Save
			// writes with ToString.
			protocol.ProtocolOccurrence = recordingProtocolRow.IsmOccurenceNull() ?  new Protocol.Occurrence(protocol) :  new Protocol.Occurrence(recordingProtocolRow.mOccurence, protocol);
			
            // The five association collections are bound to loaders instead of being read from the
            // protocol row itself.
            this.LoadSteps(protocol);
            this.LoadProtocolSteps(protocol);
            this.LoadReferredProtocols(protocol);
            this.LoadReferredRecordingProtocols(protocol);

			this.LoadRelevantPartyTypes(protocol);
		}

		/// <summary>
		/// Configures a loader over the protocol reference table, keyed by this protocol's Oid and
		/// limited to rows with type code 'r', resolves entries through the Protocol mapper, and
		/// attaches the loader to ReferredProtocolsList.
		/// </summary>
		public void LoadReferredProtocols(RecordingProtocol protocol)
		{
		  	AssociationTableLoader<Protocol> ProtocolRefLoader = new AssociationTableLoader<Protocol>(this.DataSetHolder, this.MapperRegistry.Protocol(), this.Cache);
			ProtocolRefLoader.Table = this.RecordingKnownledgeDataSetHolder.RecordingKnownledgeData.CProtocolReferenceTable;
			ProtocolRefLoader.Reference = protocol.Oid;
			
		    ProtocolRefLoader.Filter = "mTypeCode = 'r'";
		    
		    ProtocolRefLoader.CollectionSort = "rReferredProtocol";
			ProtocolRefLoader.loadanyway = false;
			ProtocolRefLoader.Attach(protocol.ReferredProtocolsList);		
		}

		/// <summary>
		/// Uses the same table and key as LoadReferredProtocols but type code 'q', and resolves
		/// entries through the RecordingProtocol mapper. LoadSteps uses the same 'q' filter but
		/// sorts on rParent instead.
		/// </summary>
		public void LoadReferredRecordingProtocols(RecordingProtocol protocol)
		{
		  	AssociationTableLoader<RecordingProtocol> ProtocolRefLoader = new AssociationTableLoader<RecordingProtocol>(this.DataSetHolder, this.MapperRegistry.RecordingProtocol(), this.Cache);
			ProtocolRefLoader.Table = this.RecordingKnownledgeDataSetHolder.RecordingKnownledgeData.CProtocolReferenceTable;
			ProtocolRefLoader.Reference = protocol.Oid;
			
		    ProtocolRefLoader.Filter = "mTypeCode = 'q'";
		    
		    ProtocolRefLoader.CollectionSort = "rReferredProtocol";
			ProtocolRefLoader.loadanyway = false;
			ProtocolRefLoader.Attach(protocol.ReferredRecordingProtocolsList);		
		}

		private System.Data.DataRow[] ReferredRows(Guid oid)
		{
            RecordingKnownledgeDataSetHolder dataSetHolder = (RecordingKnownledgeDataSetHolder) this.dataSetHolder;
            return FindRows(oid, "rReferredProtocol", dataSetHolder.RecordingKnownledgeData.CProtocolReferenceTable);
        }

        /// <summary>
        /// Binds StepList to the 'q' rows of the reference table for this protocol, with rParent as
        /// the sort column; AddStep writes its 'q' rows with rParent set to this protocol's Oid.
        /// </summary>
        public void LoadSteps(RecordingProtocol recordingProtocol)
		{
		  	AssociationTableLoader<RecordingProtocol> ProtocolRefLoader = new AssociationTableLoader<RecordingProtocol>(this.DataSetHolder, this.MapperRegistry.RecordingProtocol(), this.Cache);
			ProtocolRefLoader.Table = this.RecordingKnownledgeDataSetHolder.RecordingKnownledgeData.CProtocolReferenceTable;
			ProtocolRefLoader.Reference = recordingProtocol.Oid;
            ProtocolRefLoader.Filter = "mTypeCode = 'q'";
		    ProtocolRefLoader.CollectionSort = "rParent";
			ProtocolRefLoader.loadanyway = false;
            ProtocolRefLoader.Attach(recordingProtocol.StepList);
		}

		/// <summary>
		/// Binds ProtocolStepsList to 's' rows, resolved through the Protocol mapper; these are the
		/// rows AddStep writes for protocol steps.
		/// </summary>
		public void LoadProtocolSteps(RecordingProtocol recordingProtocol)
		{
		  	AssociationTableLoader<Protocol> ProtocolRefLoader = new AssociationTableLoader<Protocol>(this.DataSetHolder, this.MapperRegistry.Protocol(), this.Cache);
			ProtocolRefLoader.Table = this.RecordingKnownledgeDataSetHolder.RecordingKnownledgeData.CProtocolReferenceTable;
			ProtocolRefLoader.Reference = recordingProtocol.Oid;
            ProtocolRefLoader.Filter = "mTypeCode = 's'";
		    ProtocolRefLoader.CollectionSort = "rParent";
			ProtocolRefLoader.loadanyway = false;
            ProtocolRefLoader.Attach(recordingProtocol.ProtocolStepsList);
		}

		/// <summary>
		/// Uses the party-type association table instead of the reference table, keyed through
		/// rProtocol, and sets no type-code filter.
		/// </summary>
		public void LoadRelevantPartyTypes(RecordingProtocol recordingProtocol)
		{
		  	AssociationTableLoader<PartyType> PartyTypeLoader = new AssociationTableLoader<PartyType>(this.DataSetHolder, this.MapperRegistry.PartyType(), this.Cache);
			PartyTypeLoader.Table = this.RecordingKnownledgeDataSetHolder.RecordingKnownledgeData.R_PartyType_protocolsTable;
			PartyTypeLoader.Reference = recordingProtocol.Oid;
		    PartyTypeLoader.CollectionSort = "rProtocol";
            PartyTypeLoader.Attach(recordingProtocol.RelevantPartyTypes);		
		}

		/// <summary>
		/// Runs the base save first, then overwrites this row's columns from the object. Step rows
		/// are always rewritten by deleting and then adding. Party-type rows are rewritten only
		/// when that list was loaded, so saving a protocol whose party types were never loaded
		/// keeps the existing association rows.
		/// </summary>
		public override void Save(IBusinessObject obj, DataRow row)
		{
			base.Save (obj, row);

			RecordingProtocol protocol = (RecordingProtocol)obj;
			RecordingKnownledgeData.CRecordingProtocol recordingProtocolRow = (RecordingKnownledgeData.CRecordingProtocol)row;
			recordingProtocolRow.mName = protocol.Name;
			// The secondary name columns are blanked on every save, whatever they held before.
			recordingProtocolRow.mName2 = "";
			recordingProtocolRow.mName3 = "";
			recordingProtocolRow.mDescription = protocol.Description;
            recordingProtocolRow.mCode = protocol.Code;
			// Uses the virtual TypeCode, so a subclass mapper tags the row with its own code, for
			// example "s".
			recordingProtocolRow.mTypeCode = this.TypeCode;
            recordingProtocolRow.mOccurence = protocol.ProtocolOccurrence.ToString();
            // Only a RecordingProtocol parent is stored; an Extends of any other kind, or none,
            // writes a null rExtendsProtocol.
            RecordingProtocol extendsProtocol = protocol.Extends as RecordingProtocol;
            if (extendsProtocol != null)
            {
                recordingProtocolRow.rExtendsProtocol = extendsProtocol.Oid;
            }
            else
            {
                recordingProtocolRow.SetrExtendsProtocolNull();
            }

            //base properties must be set
            recordingProtocolRow.mVersionNo = 0;
            // Version, maturity and editability are set to fixed values on every save, regardless
            // of what the row held before.
            recordingProtocolRow.mMaturityLevel = 0;
            recordingProtocolRow.mIsOpenForEditing = true; 
			
            // Delete runs first so that the new rows AddStep inserts are not themselves matched
            // and deleted.
            this.DeleteStep(protocol);
            this.AddStep(protocol);
            if (protocol.RelevantPartyTypes.IsLoaded)
            {
                this.DeleteRelevantPartyType(protocol);
                this.AddRelevantPartyType(protocol);
            }
		}

		private void DeleteReferredProtocol(RecordingProtocol recordingProtocol)
		{
			RecordingKnownledgeDataSetHolder dataSetHolder = (RecordingKnownledgeDataSetHolder) this.dataSetHolder;
        	if (recordingProtocol.ReferredProtocolsList.IsLoaded)
			{
				DataRow[] rows = this.FindRows(recordingProtocol.Oid, "rParent", "r", "mTypeCode", dataSetHolder.RecordingKnownledgeData.CProtocolReferenceTable);
				
                foreach (DataRow toDelete in rows)
                {
                    if (toDelete != null)
                        toDelete.Delete();
                }
			}
			
			if (recordingProtocol.ReferredRecordingProtocolsList.IsLoaded)
			{
				DataRow[] rows = this.FindRows(recordingProtocol.Oid, "rParent", "q", "mTypeCode", dataSetHolder.RecordingKnownledgeData.CProtocolReferenceTable);
				
                foreach (DataRow toDelete in rows)
                {
                    if (toDelete != null)
                        toDelete.Delete();
                }
			}

		}

		private void AddReferredProtocol(RecordingProtocol recordingProtocol)
		{
			RecordingKnownledgeDataSetHolder dataSetHolder = (RecordingKnownledgeDataSetHolder) this.dataSetHolder;
			if (recordingProtocol.ReferredRecordingProtocolsList.IsLoaded)
			{
				foreach ( RecordingProtocol protocol in recordingProtocol.ReferredRecordingProtocols.Values)
				{
				
                    DataRow deletedRow = FindDeletedRow(protocol.Oid, "rParent", recordingProtocol.Oid, "rReferredProtocol", dataSetHolder.RecordingKnownledgeData.CProtocolReferenceTable);

                    if (deletedRow != null)
                    {
                        deletedRow.RejectChanges();      // Undelete it
					}
                    else
                    {
                        RecordingKnownledgeData.CProtocolReference protocolRow = dataSetHolder.RecordingKnownledgeData.CProtocolReferenceTable.NewCProtocolReference();
                        protocolRow.rParent = protocol.Oid;
					    protocolRow.rReferredProtocol = recordingProtocol.Oid;
					    protocolRow.mTypeCode = "q";
					    protocolRow.C_UID = this.MapperRegistry.User;
					    protocolRow.C_OID = System.Guid.NewGuid();
                        //base properties must be set
                        protocolRow.mParentVersionNo = 0;
					    dataSetHolder.RecordingKnownledgeData.CProtocolReferenceTable.Rows.Add(protocolRow);
                    }
				}
			}
			
            if (recordingProtocol.ReferredProtocolsList.IsLoaded)
			{
				foreach ( Protocol protocol in recordingProtocol.ReferredProtocols.Values)
				{
				    DataRow deletedRow = FindDeletedRow(protocol.Oid, "rParent", recordingProtocol.Oid, "rReferredProtocol", dataSetHolder.RecordingKnownledgeData.CProtocolReferenceTable);

                    if (deletedRow != null)
                    {
                        deletedRow.RejectChanges();      // Undelete it
					}
                    else
                    {
                        RecordingKnownledgeData.CProtocolReference protocolRow = dataSetHolder.RecordingKnownledgeData.CProtocolReferenceTable.NewCProtocolReference();
                        protocolRow.rParent = protocol.Oid;
					    protocolRow.rReferredProtocol = recordingProtocol.Oid;
					    protocolRow.mTypeCode = "r";
					    protocolRow.C_UID = this.MapperRegistry.User;
					    protocolRow.C_OID = System.Guid.NewGuid();
                        //base properties must be set
                        protocolRow.mParentVersionNo = 0;
					    dataSetHolder.RecordingKnownledgeData.CProtocolReferenceTable.Rows.Add(protocolRow);
                    }

				}
			}
		}

		/// <summary>
		/// When ProtocolStepsList is loaded, collects this protocol's 's' reference rows and
		/// deletes them. When StepList is loaded, it adds to the same list the row that links this
		/// protocol to each current step, then deletes the list's entries. Rows are touched only
		/// for lists that were loaded, and null entries from FindRow, meaning no link row exists,
		/// are skipped.
		/// </summary>
		private void DeleteStep(RecordingProtocol recordingProtocol)
		{
			RecordingKnownledgeDataSetHolder dataSetHolder = (RecordingKnownledgeDataSetHolder) this.dataSetHolder;
            System.Collections.ArrayList toDelete = new System.Collections.ArrayList();

            if (recordingProtocol.ProtocolStepsList.IsLoaded)
			{
				toDelete.AddRange(this.FindRows(recordingProtocol.Oid, "rParent", "s", "mTypeCode", dataSetHolder.RecordingKnownledgeData.CProtocolReferenceTable));

                foreach (DataRow row in toDelete)
                {
                    if (row != null)
                        row.Delete();
                }
			}

            if (recordingProtocol.StepList.IsLoaded)
            {
                foreach (RecordingProtocol protocol in recordingProtocol.Steps.Values)
                    toDelete.Add(this.FindRow(recordingProtocol.Oid, "rParent", protocol.Oid, "rReferredProtocol", dataSetHolder.RecordingKnownledgeData.CProtocolReferenceTable));

                foreach (DataRow row in toDelete)
                {
                    if (row != null)
                        row.Delete();
                }
            }
        }

		/// <summary>
		/// Inserts one reference row for each current member of each loaded list: 's' rows for
		/// protocol steps and 'q' rows for recording-protocol steps. Each row has this protocol as
		/// rParent, a new C_OID, the registry's user in C_UID and a parent version of 0. A list
		/// that was not loaded gets no rows.
		/// </summary>
		private void AddStep(RecordingProtocol recordingProtocol)
		{
			RecordingKnownledgeDataSetHolder dataSetHolder = (RecordingKnownledgeDataSetHolder) this.dataSetHolder;
			if (recordingProtocol.ProtocolStepsList.IsLoaded)
			{
				foreach (Protocol protocol in recordingProtocol.ProtocolSteps.Values)
				{
					RecordingKnownledgeData.CProtocolReference protocolRow = dataSetHolder.RecordingKnownledgeData.CProtocolReferenceTable.NewCProtocolReference();
					protocolRow.rParent = recordingProtocol.Oid;
					protocolRow.rReferredProtocol = protocol.Oid;
					protocolRow.mTypeCode = "s";
					protocolRow.C_UID = this.MapperRegistry.User;
					protocolRow.C_OID = System.Guid.NewGuid();
                    //base properties must be set
                    protocolRow.mParentVersionNo = 0;
					dataSetHolder.RecordingKnownledgeData.CProtocolReferenceTable.Rows.Add(protocolRow);
				}
			}
            if (recordingProtocol.StepList.IsLoaded)
            {
                foreach (RecordingProtocol protocol in recordingProtocol.StepList)
                {
                    RecordingKnownledgeData.CProtocolReference protocolRow = dataSetHolder.RecordingKnownledgeData.CProtocolReferenceTable.NewCProtocolReference();
                    protocolRow.rParent = recordingProtocol.Oid;
                    protocolRow.rReferredProtocol = protocol.Oid;
                    protocolRow.mTypeCode = "q";
                    protocolRow.C_UID = this.MapperRegistry.User;
                    protocolRow.C_OID = System.Guid.NewGuid();
                    //base properties must be set
                    protocolRow.mParentVersionNo = 0;
                    dataSetHolder.RecordingKnownledgeData.CProtocolReferenceTable.Rows.Add(protocolRow);
                }
            }
        }
		
		/// <summary>
		/// Deletes every party-type association row whose rProtocol is this protocol's Oid; Save
		/// pairs this with AddRelevantPartyType to rewrite the whole set.
		/// </summary>
		private void DeleteRelevantPartyType(RecordingProtocol recordingProtocol)
		{
            DataRow[] rows = this.RelevantPartyTypeRows(recordingProtocol.Oid);
			foreach (DataRow toDelete in rows)
				toDelete.Delete();
		}

		private DataRow[] RelevantPartyTypeRows(System.Guid oid)
		{
			RecordingKnownledgeDataSetHolder dataSetHolder = (RecordingKnownledgeDataSetHolder) this.dataSetHolder;
			return this.FindRows(oid, "rProtocol", dataSetHolder.RecordingKnownledgeData.R_PartyType_protocolsTable);
		}

		private void AddRelevantPartyType(RecordingProtocol recordingProtocol)
		{
			RecordingKnownledgeDataSetHolder dataSetHolder = (RecordingKnownledgeDataSetHolder) this.dataSetHolder;
            // Adds one row per party type in the loaded list, linking rProtocol to the protocol
            // and rResponsible to the party type, tagged with this mapper's TypeCode.
            foreach (PartyType partyType in recordingProtocol.RelevantPartyTypes.Data.Values)
            {
					RecordingKnownledgeData.R_PartyType_protocols protocolRow = dataSetHolder.RecordingKnownledgeData.R_PartyType_protocolsTable.NewR_PartyType_protocols();
					protocolRow.rProtocol = recordingProtocol.Oid;
					protocolRow.rResponsible = partyType.Oid;
					protocolRow.mProtocolTypeCode = TypeCode;
					dataSetHolder.RecordingKnownledgeData.R_PartyType_protocolsTable.Rows.Add(protocolRow);
				}
			}
        
		
		#endregion
		#region Public Methods

		/// <summary>
		/// After the base connect, nothing more happens when the object has no unit of work.
		/// Otherwise, a RecordingProtocol parent that is not connected is either connected
		/// directly, if already loaded, or looked up again by id. Each association list is then
		/// connected before its loader is attached, pairing every list with the same Load method
		/// that DoLoad uses.
		/// </summary>
		public override void Connect(IBusinessObject obj)
		{
			base.Connect(obj);
			// obj is expected to be a RecordingProtocol; for any other type the as-cast yields
			// null and the member access on recordingProtocol below throws.
			RecordingProtocol recordingProtocol = obj as RecordingProtocol;
            IUnitOfWork unitOfWork = obj.UnitOfWork;
			if (unitOfWork == null)
                return;
			if (recordingProtocol.Extends is RecordingProtocol)
			{
				RecordingProtocol extendsProtocol = recordingProtocol.Extends as RecordingProtocol;
				if (!extendsProtocol.IsConnected)
				{
					if (extendsProtocol.IsLoaded)
					{
						extendsProtocol.Connect(unitOfWork);
					}
					else
					{
						extendsProtocol = this.MapperRegistry.RecordingProtocol().Find(recordingProtocol.Extends.Oid);
					}
				}
			}
            recordingProtocol.StepList.Connect(unitOfWork);
            LoadSteps(recordingProtocol);
            recordingProtocol.ProtocolStepsList.Connect(unitOfWork);
            LoadProtocolSteps(recordingProtocol);
			recordingProtocol.ReferredProtocolsList.Connect(unitOfWork);
			LoadReferredProtocols(recordingProtocol);
			recordingProtocol.ReferredRecordingProtocolsList.Connect(unitOfWork);
			LoadReferredRecordingProtocols(recordingProtocol);
            recordingProtocol.RelevantPartyTypes.Connect(unitOfWork);
			LoadRelevantPartyTypes(recordingProtocol);
		}

        /// <summary>
        /// Mirrors Connect without the unit-of-work check: disconnects a connected
        /// RecordingProtocol parent, then each of the five association lists, and attaches no
        /// loaders.
        /// </summary>
        public override void Disconnect(IBusinessObject obj)
        {
            base.Disconnect(obj);
            RecordingProtocol recordingProtocol = obj as RecordingProtocol;
            if (recordingProtocol.Extends is RecordingProtocol)
            {
                RecordingProtocol extendsProtocol = recordingProtocol.Extends as RecordingProtocol;
                if (extendsProtocol.IsConnected)
                    extendsProtocol.Disconnect();
            }
            recordingProtocol.StepList.Disconnect();
            recordingProtocol.ProtocolStepsList.Disconnect();
            recordingProtocol.ReferredProtocolsList.Disconnect();
            recordingProtocol.ReferredRecordingProtocolsList.Disconnect();
            recordingProtocol.RelevantPartyTypes.Disconnect();
        }

		#endregion
	}
}
