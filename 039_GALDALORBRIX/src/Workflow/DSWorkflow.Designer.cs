namespace GALDALOR.BRIX.Workflow {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class DSWorkflow : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class CProjectInfoDataTable : global::System.Data.TypedTableBase<CProjectInfo> {
            private CProjectInfoChangeEventHandler ch, ci, cj, ck;

            
            /// <summary>
            ///Gets the count of the total number of DataRows in this DataTable.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public CProjectInfo this[int index] {
                get {
                    return ((CProjectInfo)(this.Rows[index]));
                }
            }
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public event CProjectInfoChangeEventHandler CProjectInfoChanging {
                add {
                    this.ch += value;
                }
                remove {
                    this.ch -= value;
                }
            }
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public event CProjectInfoChangeEventHandler CProjectInfoChanged {
                add {
                    this.ci += value;
                }
                remove {
                    this.ci -= value;
                }
            }
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public event CProjectInfoChangeEventHandler CProjectInfoDeleting {
                add {
                    this.cj += value;
                }
                remove {
                    this.cj -= value;
                }
            }
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public event CProjectInfoChangeEventHandler CProjectInfoDeleted {
                add {
                    this.ck += value;
                }
                remove {
                    this.ck -= value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public void AddCProjectInfo(CProjectInfo row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public CProjectInfo AddCProjectInfo(string mId, string mName, string mResponsibleId, string mResponsibleName, string mResponsibleUnitId, string mResponsibleUnitName, int mExecutionState, System.Guid mRootActivityOID, string mTargetName, string mTargetId, System.Guid mTargetOID, System.Guid mExternalOID, string mOrderId, string mCustomerName, string mCustomerId, string mLocation, string mDescription, string mNote, string mStatus, string mTemplateServiceId, string mBehaviourCLRType, string mClientBehaviourCLRType, string mViewerCLRType, string mViewerConfig, string mTemplateName, string mTemplateVersion, bool mTemplateActive, string mTemplateCategory, string mIcon, string mOfflineIcon, bool mIsTemplate, System.Guid mOfflineId, System.DateTime mCreatedDate, System.DateTime mStartDate, System.DateTime mCompletionDate, System.DateTime mVerificationDate, bool mOnHold, string mOnHoldNote, System.DateTime mSentDate, string mSentFromId, string mSentFromName, System.Guid C_OID, string C_UID, byte[] C_TSTAMP) {
                CProjectInfo rowCProjectInfo = ((CProjectInfo)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        mId,
                        mName,
                        mResponsibleId,
                        mResponsibleName,
                        mResponsibleUnitId,
                        mResponsibleUnitName,
                        mExecutionState,
                        mRootActivityOID,
                        mTargetName,
                        mTargetId,
                        mTargetOID,
                        mExternalOID,
                        mOrderId,
                        mCustomerName,
                        mCustomerId,
                        mLocation,
                        mDescription,
                        mNote,
                        mStatus,
                        mTemplateServiceId,
                        mBehaviourCLRType,
                        mClientBehaviourCLRType,
                        mViewerCLRType,
                        mViewerConfig,
                        mTemplateName,
                        mTemplateVersion,
                        mTemplateActive,
                        mTemplateCategory,
                        mIcon,
                        mOfflineIcon,
                        mIsTemplate,
                        mOfflineId,
                        mCreatedDate,
                        mStartDate,
                        mCompletionDate,
                        mVerificationDate,
                        mOnHold,
                        mOnHoldNote,
                        mSentDate,
                        mSentFromId,
                        mSentFromName,
                        C_OID,
                        C_UID,
                        C_TSTAMP};
                rowCProjectInfo.ItemArray = columnValuesArray;
                this.Rows.Add(rowCProjectInfo);
                return rowCProjectInfo;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public CProjectInfo FindByC_OID(System.Guid C_OID) {
                return ((CProjectInfo)(this.Rows.Find(new object[] {
                            C_OID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public override global::System.Data.DataTable Clone() {
                CProjectInfoDataTable cln = ((CProjectInfoDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override global::System.Data.DataTable CreateInstance() {
                return new CProjectInfoDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            internal void InitVars() {
                this.columnmId = base.Columns["mId"];
                this.columnmName = base.Columns["mName"];
                this.columnmResponsibleId = base.Columns["mResponsibleId"];
                this.columnmResponsibleName = base.Columns["mResponsibleName"];
                this.columnmResponsibleUnitId = base.Columns["mResponsibleUnitId"];
                this.columnmResponsibleUnitName = base.Columns["mResponsibleUnitName"];
                this.columnmExecutionState = base.Columns["mExecutionState"];
                this.columnmRootActivityOID = base.Columns["mRootActivityOID"];
                this.columnmTargetName = base.Columns["mTargetName"];
                this.columnmTargetId = base.Columns["mTargetId"];
                this.columnmTargetOID = base.Columns["mTargetOID"];
                this.columnmExternalOID = base.Columns["mExternalOID"];
                this.columnmOrderId = base.Columns["mOrderId"];
                this.columnmCustomerName = base.Columns["mCustomerName"];
                this.columnmCustomerId = base.Columns["mCustomerId"];
                this.columnmLocation = base.Columns["mLocation"];
                this.columnmDescription = base.Columns["mDescription"];
                this.columnmNote = base.Columns["mNote"];
                this.columnmStatus = base.Columns["mStatus"];
                this.columnmTemplateServiceId = base.Columns["mTemplateServiceId"];
                this.columnmBehaviourCLRType = base.Columns["mBehaviourCLRType"];
                this.columnmClientBehaviourCLRType = base.Columns["mClientBehaviourCLRType"];
                this.columnmViewerCLRType = base.Columns["mViewerCLRType"];
                this.columnmViewerConfig = base.Columns["mViewerConfig"];
                this.columnmTemplateName = base.Columns["mTemplateName"];
                this.columnmTemplateVersion = base.Columns["mTemplateVersion"];
                this.columnmTemplateActive = base.Columns["mTemplateActive"];
                this.columnmTemplateCategory = base.Columns["mTemplateCategory"];
                this.columnmIcon = base.Columns["mIcon"];
                this.columnmOfflineIcon = base.Columns["mOfflineIcon"];
                this.columnmIsTemplate = base.Columns["mIsTemplate"];
                this.columnmOfflineId = base.Columns["mOfflineId"];
                this.columnmCreatedDate = base.Columns["mCreatedDate"];
                this.columnmStartDate = base.Columns["mStartDate"];
                this.columnmCompletionDate = base.Columns["mCompletionDate"];
                this.columnmVerificationDate = base.Columns["mVerificationDate"];
                this.columnmOnHold = base.Columns["mOnHold"];
                this.columnmOnHoldNote = base.Columns["mOnHoldNote"];
                this.columnmSentDate = base.Columns["mSentDate"];
                this.columnmSentFromId = base.Columns["mSentFromId"];
                this.columnmSentFromName = base.Columns["mSentFromName"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            private void InitClass() {
                this.columnmId = new global::System.Data.DataColumn("mId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmId);
                this.columnmName = new global::System.Data.DataColumn("mName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmName);
                this.columnmResponsibleId = new global::System.Data.DataColumn("mResponsibleId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResponsibleId);
                this.columnmResponsibleName = new global::System.Data.DataColumn("mResponsibleName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResponsibleName);
                this.columnmResponsibleUnitId = new global::System.Data.DataColumn("mResponsibleUnitId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResponsibleUnitId);
                this.columnmResponsibleUnitName = new global::System.Data.DataColumn("mResponsibleUnitName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResponsibleUnitName);
                this.columnmExecutionState = new global::System.Data.DataColumn("mExecutionState", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmExecutionState);
                this.columnmRootActivityOID = new global::System.Data.DataColumn("mRootActivityOID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRootActivityOID);
                this.columnmTargetName = new global::System.Data.DataColumn("mTargetName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTargetName);
                this.columnmTargetId = new global::System.Data.DataColumn("mTargetId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTargetId);
                this.columnmTargetOID = new global::System.Data.DataColumn("mTargetOID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTargetOID);
                this.columnmExternalOID = new global::System.Data.DataColumn("mExternalOID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmExternalOID);
                this.columnmOrderId = new global::System.Data.DataColumn("mOrderId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOrderId);
                this.columnmCustomerName = new global::System.Data.DataColumn("mCustomerName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCustomerName);
                this.columnmCustomerId = new global::System.Data.DataColumn("mCustomerId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCustomerId);
                this.columnmLocation = new global::System.Data.DataColumn("mLocation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLocation);
                this.columnmDescription = new global::System.Data.DataColumn("mDescription", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDescription);
                this.columnmNote = new global::System.Data.DataColumn("mNote", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmNote);
                this.columnmStatus = new global::System.Data.DataColumn("mStatus", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmStatus);
                this.columnmTemplateServiceId = new global::System.Data.DataColumn("mTemplateServiceId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTemplateServiceId);
                this.columnmBehaviourCLRType = new global::System.Data.DataColumn("mBehaviourCLRType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBehaviourCLRType);
                this.columnmClientBehaviourCLRType = new global::System.Data.DataColumn("mClientBehaviourCLRType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmClientBehaviourCLRType);
                this.columnmViewerCLRType = new global::System.Data.DataColumn("mViewerCLRType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmViewerCLRType);
                this.columnmViewerConfig = new global::System.Data.DataColumn("mViewerConfig", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmViewerConfig);
                this.columnmTemplateName = new global::System.Data.DataColumn("mTemplateName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTemplateName);
                this.columnmTemplateVersion = new global::System.Data.DataColumn("mTemplateVersion", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTemplateVersion);
                this.columnmTemplateActive = new global::System.Data.DataColumn("mTemplateActive", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTemplateActive);
                this.columnmTemplateCategory = new global::System.Data.DataColumn("mTemplateCategory", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTemplateCategory);
                this.columnmIcon = new global::System.Data.DataColumn("mIcon", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIcon);
                this.columnmOfflineIcon = new global::System.Data.DataColumn("mOfflineIcon", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOfflineIcon);
                this.columnmIsTemplate = new global::System.Data.DataColumn("mIsTemplate", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsTemplate);
                this.columnmOfflineId = new global::System.Data.DataColumn("mOfflineId", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOfflineId);
                this.columnmCreatedDate = new global::System.Data.DataColumn("mCreatedDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCreatedDate);
                this.columnmStartDate = new global::System.Data.DataColumn("mStartDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmStartDate);
                this.columnmCompletionDate = new global::System.Data.DataColumn("mCompletionDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCompletionDate);
                this.columnmVerificationDate = new global::System.Data.DataColumn("mVerificationDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmVerificationDate);
                this.columnmOnHold = new global::System.Data.DataColumn("mOnHold", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOnHold);
                this.columnmOnHoldNote = new global::System.Data.DataColumn("mOnHoldNote", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOnHoldNote);
                this.columnmSentDate = new global::System.Data.DataColumn("mSentDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSentDate);
                this.columnmSentFromId = new global::System.Data.DataColumn("mSentFromId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSentFromId);
                this.columnmSentFromName = new global::System.Data.DataColumn("mSentFromName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSentFromName);
                this.columnC_OID = new global::System.Data.DataColumn("C_OID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new global::System.Data.DataColumn("C_UID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new global::System.Data.DataColumn("C_TSTAMP", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("PK_ProjectInfo", new global::System.Data.DataColumn[] {
                                this.columnC_OID}, true));
                this.columnmId.AllowDBNull = false;
                this.columnmId.MaxLength = 80;
                this.columnmName.AllowDBNull = false;
                this.columnmName.MaxLength = 127;
                this.columnmResponsibleId.AllowDBNull = false;
                this.columnmResponsibleId.MaxLength = 20;
                this.columnmResponsibleName.AllowDBNull = false;
                this.columnmResponsibleName.MaxLength = 130;
                this.columnmResponsibleUnitId.AllowDBNull = false;
                this.columnmResponsibleUnitId.MaxLength = 20;
                this.columnmResponsibleUnitName.AllowDBNull = false;
                this.columnmResponsibleUnitName.MaxLength = 255;
                this.columnmExecutionState.AllowDBNull = false;
                this.columnmRootActivityOID.AllowDBNull = false;
                this.columnmTargetName.AllowDBNull = false;
                this.columnmTargetName.MaxLength = 127;
                this.columnmTargetId.AllowDBNull = false;
                this.columnmTargetId.MaxLength = 80;
                this.columnmTargetOID.AllowDBNull = false;
                this.columnmExternalOID.AllowDBNull = false;
                this.columnmOrderId.AllowDBNull = false;
                this.columnmOrderId.MaxLength = 80;
                this.columnmCustomerName.AllowDBNull = false;
                this.columnmCustomerName.MaxLength = 127;
                this.columnmCustomerId.AllowDBNull = false;
                this.columnmCustomerId.MaxLength = 127;
                this.columnmLocation.AllowDBNull = false;
                this.columnmLocation.MaxLength = 255;
                this.columnmDescription.AllowDBNull = false;
                this.columnmNote.AllowDBNull = false;
                this.columnmStatus.AllowDBNull = false;
                this.columnmStatus.MaxLength = 255;
                this.columnmTemplateServiceId.AllowDBNull = false;
                this.columnmTemplateServiceId.MaxLength = 127;
                this.columnmBehaviourCLRType.AllowDBNull = false;
                this.columnmBehaviourCLRType.MaxLength = 255;
                this.columnmClientBehaviourCLRType = base.Columns["mClientBehaviourCLRType"];
                this.columnmViewerCLRType = base.Columns["mViewerCLRType"];
                this.columnmViewerConfig = base.Columns["mViewerConfig"];
                this.columnmTemplateName = base.Columns["mTemplateName"];
                this.columnmTemplateVersion = base.Columns["mTemplateVersion"];
                this.columnmTemplateActive = base.Columns["mTemplateActive"];
                this.columnmTemplateCategory = base.Columns["mTemplateCategory"];
                this.columnmIcon = base.Columns["mIcon"];
                this.columnmOfflineIcon = base.Columns["mOfflineIcon"];
                this.columnmIsTemplate = base.Columns["mIsTemplate"];
                this.columnmOfflineId = base.Columns["mOfflineId"];
                this.columnmCreatedDate = base.Columns["mCreatedDate"];
                this.columnmStartDate = base.Columns["mStartDate"];
                this.columnmCompletionDate = base.Columns["mCompletionDate"];
                this.columnmVerificationDate = base.Columns["mVerificationDate"];
                this.columnmOnHold = base.Columns["mOnHold"];
                this.columnmOnHoldNote = base.Columns["mOnHoldNote"];
                this.columnmSentDate = base.Columns["mSentDate"];
                this.columnmSentFromId = base.Columns["mSentFromId"];
                this.columnmSentFromName = base.Columns["mSentFromName"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
                this.columnmClientBehaviourCLRType.AllowDBNull = false;
                this.columnmClientBehaviourCLRType.MaxLength = 255;
                this.columnmViewerCLRType.AllowDBNull = false;
                this.columnmViewerCLRType.MaxLength = 255;
                this.columnmViewerConfig.AllowDBNull = false;
                this.columnmViewerConfig.MaxLength = 1024;
                this.columnmTemplateName.AllowDBNull = false;
                this.columnmTemplateName.MaxLength = 127;
                this.columnmTemplateVersion.AllowDBNull = false;
                this.columnmTemplateVersion.MaxLength = 20;
                this.columnmTemplateActive.AllowDBNull = false;
                this.columnmTemplateCategory.AllowDBNull = false;
                this.columnmTemplateCategory.MaxLength = 200;
                this.columnmIcon.AllowDBNull = false;
                this.columnmIcon.MaxLength = 255;
                this.columnmOfflineIcon.AllowDBNull = false;
                this.columnmOfflineIcon.MaxLength = 255;
                this.columnmIsTemplate.AllowDBNull = false;
                this.columnmCreatedDate.AllowDBNull = false;
                this.columnmOnHold.AllowDBNull = false;
                this.columnmOnHoldNote.AllowDBNull = false;
                this.columnmSentFromId.AllowDBNull = false;
                this.columnmSentFromId.MaxLength = 20;
                this.columnmSentFromName.AllowDBNull = false;
                this.columnmSentFromName.MaxLength = 130;
                this.columnC_OID.AllowDBNull = false;
                this.columnC_OID.Unique = true;
                this.columnC_UID.AllowDBNull = false;
                this.columnC_UID.MaxLength = 100;
                this.ExtendedProperties.Add("typedName", "CProjectInfo");
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public CProjectInfo NewCProjectInfo() {
                return ((CProjectInfo)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CProjectInfo(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override global::System.Type GetRowType() {
                return typeof(CProjectInfo);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ci != null)) {
                    this.ci(this, new CProjectInfoChangeEvent(((CProjectInfo)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ch != null)) {
                    this.ch(this, new CProjectInfoChangeEvent(((CProjectInfo)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ck != null)) {
                    this.ck(this, new CProjectInfoChangeEvent(((CProjectInfo)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.cj != null)) {
                    this.cj(this, new CProjectInfoChangeEvent(((CProjectInfo)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public void RemoveCProjectInfo(CProjectInfo row) {
                this.Rows.Remove(row);
            }
        }
    }
}
