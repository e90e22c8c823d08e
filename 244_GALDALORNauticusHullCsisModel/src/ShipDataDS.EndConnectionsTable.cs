/*
 * Defines the end-connection table of the ShipDataDS data set and its row type. The table builds
 * its columns, its key and its defaults, creates typed rows, and raises typed change events after
 * the base DataTable handlers have run. Each row stores dimensions, type codes and material ids
 * for the parts at a stiffener end, most in aft and forward variants. The row methods use the
 * SupportStiffener case and the bracket type codes to decide which parts exist. They return 0 when
 * a part is absent and the fixed id 1 when a part exists but its material is unset.
 * GetUnifiedMaterialId gathers the same candidates as the three single-part material methods and
 * picks the one with the lowest yield in the data set's CMaterials table.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel {
    public partial class ShipDataDS : global::System.Data.DataSet {
        public partial class CEndConnectionsDataTable : global::System.Data.TypedTableBase<CEndConnectionsRow> {
            /// <summary>
            /// Returns a new empty instance of this typed class, so copies and clones made by the
            /// base DataTable (for example Clone) are CEndConnectionsDataTable objects rather than
            /// plain DataTables.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override global::System.Data.DataTable CreateInstance() {
                return new CEndConnectionsDataTable();
            }
            /// <summary>
            /// Points every column field at the column of the same name already in base.Columns,
            /// for a table whose columns exist but whose fields are not yet bound. Each name must
            /// match the name given in InitClass exactly, because the DataColumnCollection indexer
            /// yields null for an unknown name and would leave that field null.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            internal void InitVars() {
                this.columnmId = base.Columns["mId"];
                this.columnmName = base.Columns["mName"];
                this.columnmBracketLenghtAft = base.Columns["mBracketLenghtAft"];
                this.columnmBracketLenghtFwd = base.Columns["mBracketLenghtFwd"];
                this.columnmBracketRadiusAft = base.Columns["mBracketRadiusAft"];
                this.columnmBracketRadiusFwd = base.Columns["mBracketRadiusFwd"];
                this.columnmBracketTypeAft = base.Columns["mBracketTypeAft"];
                this.columnmBracketTypeFwd = base.Columns["mBracketTypeFwd"];
                this.columnmHeelType = base.Columns["mHeelType"];
                this.columnmSoftToeRadius = base.Columns["mSoftToeRadius"];
                this.columnmTriBracketBottom = base.Columns["mTriBracketBottom"];
                this.columnmTriBracketHeight = base.Columns["mTriBracketHeight"];
                this.columnmTriBracketToeScallop = base.Columns["mTriBracketToeScallop"];
                this.columnmTriBracketTop = base.Columns["mTriBracketTop"];
                this.columnmSuppStiffHeight = base.Columns["mSuppStiffHeight"];
                this.columnmDoubleSkin = base.Columns["mDoubleSkin"];
                this.columnmSupportStiffener = base.Columns["mSupportStiffener"];
                this.columnmWeldedTo = base.Columns["mWeldedTo"];
                this.columnmh_HS_Aft = base.Columns["mh_HS_Aft"];
                this.columnmh_HS_Fwd = base.Columns["mh_HS_Fwd"];
                this.columnmDistStiffEdgeAndFaceEnd = base.Columns["mDistStiffEdgeAndFaceEnd"];
                this.columnmSoftToeLength = base.Columns["mSoftToeLength"];
                this.columnmSoftToeHeight = base.Columns["mSoftToeHeight"];
                this.columnmWebStiffenerMaterial = base.Columns["mWebStiffenerMaterial"];
                this.columnmWebStiffenerThickness = base.Columns["mWebStiffenerThickness"];
                this.columnmWebStiffenerRadiusHeel = base.Columns["mWebStiffenerRadiusHeel"];
                this.columnmWebStiffenerHeightHeel = base.Columns["mWebStiffenerHeightHeel"];
                this.columnmAftBracketMaterial = base.Columns["mAftBracketMaterial"];
                this.columnmAftBracketHeight = base.Columns["mAftBracketHeight"];
                this.columnmAftBracketThickness = base.Columns["mAftBracketThickness"];
                this.columnmAftBracketHeightToe = base.Columns["mAftBracketHeightToe"];
                this.columnmAftBracketRadiusHeel = base.Columns["mAftBracketRadiusHeel"];
                this.columnmAftBracketHeightHeel = base.Columns["mAftBracketHeightHeel"];
                this.columnmFwdBracketMaterial = base.Columns["mFwdBracketMaterial"];
                this.columnmFwdBracketHeight = base.Columns["mFwdBracketHeight"];
                this.columnmFwdBracketThickness = base.Columns["mFwdBracketThickness"];
                this.columnmFwdBracketHeightToe = base.Columns["mFwdBracketHeightToe"];
                this.columnmFwdBracketRadiusHeel = base.Columns["mFwdBracketRadiusHeel"];
                this.columnmFwdBracketHeightHeel = base.Columns["mFwdBracketHeightHeel"];
                this.columnmHasCollarPlate = base.Columns["mHasCollarPlate"];
                this.columnmdwAft = base.Columns["mdwAft"];
                this.columnmdwFwd = base.Columns["mdwFwd"];
                this.columnmdwcAft = base.Columns["mdwcAft"];
                this.columnmdwcFwd = base.Columns["mdwcFwd"];
                this.columnmKa1 = base.Columns["mKa1"];
                this.columnmKb1 = base.Columns["mKb1"];
                this.columnmKa2 = base.Columns["mKa2"];
                this.columnmKb2 = base.Columns["mKb2"];
                this.columnmType = base.Columns["mType"];
                this.columnmWebStiffenerType = base.Columns["mWebStiffenerType"];
                this.columnmTriBracketToeScallopType = base.Columns["mTriBracketToeScallopType"];
            }

            /// <summary>
            /// Creates the table's 51 columns, then its key and defaults. The order of the Add
            /// calls sets each column's ordinal, so reordering them changes positional access by
            /// index and the order in which columns are written to XML.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            private void InitClass() {
                // mId is the only column that may not hold DBNull; the constraint below also makes
                // it the key.
                this.columnmId = new global::System.Data.DataColumn("mId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmId);
                this.columnmName = new global::System.Data.DataColumn("mName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmName);
                this.columnmBracketLenghtAft = new global::System.Data.DataColumn("mBracketLenghtAft", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBracketLenghtAft);
                this.columnmBracketLenghtFwd = new global::System.Data.DataColumn("mBracketLenghtFwd", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBracketLenghtFwd);
                this.columnmBracketRadiusAft = new global::System.Data.DataColumn("mBracketRadiusAft", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBracketRadiusAft);
                this.columnmBracketRadiusFwd = new global::System.Data.DataColumn("mBracketRadiusFwd", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBracketRadiusFwd);
                // Bracket and heel types are int codes. The row methods treat a bracket type of
                // exactly 1 differently from any non-zero value, so the meaning of these codes
                // matters when the material methods are changed.
                this.columnmBracketTypeAft = new global::System.Data.DataColumn("mBracketTypeAft", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBracketTypeAft);
                this.columnmBracketTypeFwd = new global::System.Data.DataColumn("mBracketTypeFwd", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBracketTypeFwd);
                this.columnmHeelType = new global::System.Data.DataColumn("mHeelType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmHeelType);
                this.columnmSoftToeRadius = new global::System.Data.DataColumn("mSoftToeRadius", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSoftToeRadius);
                this.columnmTriBracketBottom = new global::System.Data.DataColumn("mTriBracketBottom", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTriBracketBottom);
                this.columnmTriBracketHeight = new global::System.Data.DataColumn("mTriBracketHeight", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTriBracketHeight);
                this.columnmTriBracketToeScallop = new global::System.Data.DataColumn("mTriBracketToeScallop", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTriBracketToeScallop);
                this.columnmTriBracketTop = new global::System.Data.DataColumn("mTriBracketTop", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTriBracketTop);
                this.columnmSuppStiffHeight = new global::System.Data.DataColumn("mSuppStiffHeight", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSuppStiffHeight);
                // Boolean flags; mDoubleSkin and mHasCollarPlate receive default values at the end
                // of this method.
                this.columnmDoubleSkin = new global::System.Data.DataColumn("mDoubleSkin", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDoubleSkin);
                this.columnmSupportStiffener = new global::System.Data.DataColumn("mSupportStiffener", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSupportStiffener);
                this.columnmWeldedTo = new global::System.Data.DataColumn("mWeldedTo", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWeldedTo);
                this.columnmh_HS_Aft = new global::System.Data.DataColumn("mh_HS_Aft", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmh_HS_Aft);
                this.columnmh_HS_Fwd = new global::System.Data.DataColumn("mh_HS_Fwd", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmh_HS_Fwd);
                this.columnmDistStiffEdgeAndFaceEnd = new global::System.Data.DataColumn("mDistStiffEdgeAndFaceEnd", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDistStiffEdgeAndFaceEnd);
                this.columnmSoftToeLength = new global::System.Data.DataColumn("mSoftToeLength", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSoftToeLength);
                this.columnmSoftToeHeight = new global::System.Data.DataColumn("mSoftToeHeight", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSoftToeHeight);
                // Material columns hold ids that GetUnifiedMaterialId looks up in the CMaterials
                // table by its mId key.
                this.columnmWebStiffenerMaterial = new global::System.Data.DataColumn("mWebStiffenerMaterial", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWebStiffenerMaterial);
                this.columnmWebStiffenerThickness = new global::System.Data.DataColumn("mWebStiffenerThickness", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWebStiffenerThickness);
                this.columnmWebStiffenerRadiusHeel = new global::System.Data.DataColumn("mWebStiffenerRadiusHeel", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWebStiffenerRadiusHeel);
                this.columnmWebStiffenerHeightHeel = new global::System.Data.DataColumn("mWebStiffenerHeightHeel", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWebStiffenerHeightHeel);
                this.columnmAftBracketMaterial = new global::System.Data.DataColumn("mAftBracketMaterial", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAftBracketMaterial);
                this.columnmAftBracketHeight = new global::System.Data.DataColumn("mAftBracketHeight", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAftBracketHeight);
                this.columnmAftBracketThickness = new global::System.Data.DataColumn("mAftBracketThickness", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAftBracketThickness);
                this.columnmAftBracketHeightToe = new global::System.Data.DataColumn("mAftBracketHeightToe", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAftBracketHeightToe);
                this.columnmAftBracketRadiusHeel = new global::System.Data.DataColumn("mAftBracketRadiusHeel", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAftBracketRadiusHeel);
                this.columnmAftBracketHeightHeel = new global::System.Data.DataColumn("mAftBracketHeightHeel", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAftBracketHeightHeel);
                this.columnmFwdBracketMaterial = new global::System.Data.DataColumn("mFwdBracketMaterial", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFwdBracketMaterial);
                this.columnmFwdBracketHeight = new global::System.Data.DataColumn("mFwdBracketHeight", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFwdBracketHeight);
                this.columnmFwdBracketThickness = new global::System.Data.DataColumn("mFwdBracketThickness", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFwdBracketThickness);
                this.columnmFwdBracketHeightToe = new global::System.Data.DataColumn("mFwdBracketHeightToe", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFwdBracketHeightToe);
                this.columnmFwdBracketRadiusHeel = new global::System.Data.DataColumn("mFwdBracketRadiusHeel", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFwdBracketRadiusHeel);
                this.columnmFwdBracketHeightHeel = new global::System.Data.DataColumn("mFwdBracketHeightHeel", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFwdBracketHeightHeel);
                this.columnmHasCollarPlate = new global::System.Data.DataColumn("mHasCollarPlate", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmHasCollarPlate);
                this.columnmdwAft = new global::System.Data.DataColumn("mdwAft", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmdwAft);
                this.columnmdwFwd = new global::System.Data.DataColumn("mdwFwd", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmdwFwd);
                this.columnmdwcAft = new global::System.Data.DataColumn("mdwcAft", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmdwcAft);
                this.columnmdwcFwd = new global::System.Data.DataColumn("mdwcFwd", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmdwcFwd);
                this.columnmKa1 = new global::System.Data.DataColumn("mKa1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmKa1);
                this.columnmKb1 = new global::System.Data.DataColumn("mKb1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmKb1);
                this.columnmKa2 = new global::System.Data.DataColumn("mKa2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmKa2);
                this.columnmKb2 = new global::System.Data.DataColumn("mKb2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmKb2);
                // mType, like the other type columns, is an int code; it is the only int column
                // given a default (0) in new rows.
                this.columnmType = new global::System.Data.DataColumn("mType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmType);
                this.columnmWebStiffenerType = new global::System.Data.DataColumn("mWebStiffenerType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWebStiffenerType);
                this.columnmTriBracketToeScallopType = new global::System.Data.DataColumn("mTriBracketToeScallopType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTriBracketToeScallopType);
                // The final true marks this unique constraint as the table's primary key, so rows
                // can be found by mId, and adding a second row with an mId already present throws
                // a ConstraintException.
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnmId}, true));
                // With AllowDBNull false and no default, a new row must receive an mId before it
                // is added to Rows, or the add fails.
                this.columnmId.AllowDBNull = false;
                this.columnmId.Unique = true;
                this.columnmId.Caption = "mName";
                this.columnmBracketLenghtFwd.Caption = "mBracketLenghtAft";
                this.columnmBracketRadiusAft.Caption = "mBracketLenghtAft";
                this.columnmBracketRadiusFwd.Caption = "mBracketLenghtAft";
                this.columnmBracketTypeAft.Caption = "mBracketLenghtAft";
                this.columnmBracketTypeFwd.Caption = "mBracketLenghtAft";
                this.columnmHeelType.Caption = "mBracketLenghtAft";
                this.columnmSoftToeRadius.Caption = "mBracketLenghtAft";
                this.columnmTriBracketBottom.Caption = "mBracketLenghtAft";
                this.columnmTriBracketHeight.Caption = "mBracketLenghtAft";
                this.columnmTriBracketToeScallop.Caption = "TriBracketToeScallop";
                this.columnmTriBracketTop.Caption = "mBracketLenghtAft";
                this.columnmSuppStiffHeight.Caption = "mBracketLenghtAft";
                this.columnmDoubleSkin.Caption = "mBracketLenghtAft";
                // Only these three columns have defaults. In a new row every other column starts
                // as DBNull, which is why the row methods below call the IsmXNull checks before
                // reading any value.
                this.columnmDoubleSkin.DefaultValue = ((bool)(true));
                this.columnmHasCollarPlate.DefaultValue = ((bool)(false));
                this.columnmType.DefaultValue = ((int)(0));
            }
            
            /// <summary>
            /// Creates a detached row that has this table's columns and defaults. The cast holds
            /// because NewRowFromBuilder always returns a CEndConnectionsRow. The row belongs to
            /// the table only after it is added to Rows.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public CEndConnectionsRow NewCEndConnectionsRow() {
                return ((CEndConnectionsRow)(this.NewRow()));
            }

            /// <summary>
            /// The base DataTable calls this whenever it needs a row, so every row of this table,
            /// including rows made while loading or merging data, is a CEndConnectionsRow.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CEndConnectionsRow(builder);
            }
            
            /// <summary>
            /// Tells the base class which row type this table holds, for example when it builds
            /// typed row arrays.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override global::System.Type GetRowType() {
                return typeof(CEndConnectionsRow);
            }

            /// <summary>
            /// The base handler runs first, so the untyped RowChanged event fires before the typed
            /// one. The typed event is raised only when it has subscribers, and it carries the row
            /// cast to CEndConnectionsRow along with the same action.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CEndConnectionsRowChanged != null)) {
                    this.CEndConnectionsRowChanged(this, new CEndConnectionsRowChangeEvent(((CEndConnectionsRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Fires before a change is committed. An exception thrown by a subscriber of either
            /// the untyped or the typed event cancels the change.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CEndConnectionsRowChanging != null)) {
                    this.CEndConnectionsRowChanging(this, new CEndConnectionsRowChangeEvent(((CEndConnectionsRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Fires after deletion, when the row is in the Deleted state, so a subscriber that
            /// reads its current values gets an exception.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CEndConnectionsRowDeleted != null)) {
                    this.CEndConnectionsRowDeleted(this, new CEndConnectionsRowChangeEvent(((CEndConnectionsRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Fires before the row is marked Deleted, so subscribers can still read its current
            /// values here.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CEndConnectionsRowDeleting != null)) {
                    this.CEndConnectionsRowDeleting(this, new CEndConnectionsRowChangeEvent(((CEndConnectionsRow)(e.Row)), e.Action));
                }
            }

            /// <summary>
            /// Takes the row out of the collection instead of marking it Deleted, so no deleted row
            /// is left behind for a later update to process.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void RemoveCEndConnectionsRow(CEndConnectionsRow row) {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// Builds the XML schema type that describes this table for typed serialization. It
            /// also adds the whole ShipDataDS schema to xs, unless a schema with identical
            /// serialized bytes is already there.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                // A fresh data set, used only to read its Namespace and its schema.
                ShipDataDS ds = new ShipDataDS();
                // First wildcard: any number of elements (0 to unbounded, with decimal.MaxValue
                // used as unbounded) from the XML Schema namespace, validated laxly.
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                // Second wildcard: one element from the diffgram namespace. MaxOccurs keeps its
                // default of 1, so with MinOccurs 1 exactly one is expected.
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                // Fixed attributes record the data set namespace and this table's type name, so a
                // reader can tell which typed table the type describes.
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "CEndConnectionsDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                // Schemas are compared only when xs already holds some with the same target
                // namespace. Our schema is written once to s1, and each candidate is written to s2
                // for comparison.
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        global::System.Xml.Schema.XmlSchema schema = null;
                        dsSchema.Write(s1);
                        // xs.Schemas(namespace) yields every schema in xs with that target
                        // namespace; schema holds the current candidate.
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            // Truncating s2 before each write keeps bytes of one candidate from
                            // mixing with the next.
                            s2.SetLength(0);
                            schema.Write(s2);
                            // Serializations of different length cannot be identical, so only
                            // equal-length pairs are compared byte by byte.
                            if ((s1.Length == s2.Length)) {
                                s1.Position = 0;
                                s2.Position = 0;
                                // Reads both streams together, one byte each per step, for as long
                                // as the bytes read are equal and s1 has bytes left.
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                // When s1 has been read to its end, the candidate counts as a
                                // match, and the type is returned without adding another schema to
                                // xs.
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        // Both streams are closed whether the loop returns early, finishes, or
                        // throws.
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                // Reached when xs had no schema with this target namespace or none counted as a
                // match; the data set schema is added.
                xs.Add(dsSchema);
                return type;
            }
        }

        public partial class CEndConnectionsRow : global::System.Data.DataRow {

            /// <summary>
            /// Holds the owning table as its typed class. The methods below reach the data set
            /// through this.Table instead.
            /// </summary>
            private CEndConnectionsDataTable tableCEndConnections;

            /// <summary>
            /// Returns the id of the weakest material among the parts present at this end
            /// connection, or 0 for NOWEBSTIFF. The candidates are the non-zero results that
            /// GetWebStiffTrippingBrktMaterialId, GetWebStiffBracketMaterialId and
            /// GetBackingBracketMaterialId would give, with an unset material counted as id 1. The
            /// lowest mYield in CMaterials wins. Example: candidates 3, 5, 1 with yields 355, 235,
            /// 235 return 5, because the strict comparison keeps the first of equal yields.
            /// </summary>
            public int GetUnifiedMaterialId() {
                global::System.Collections.Generic.List<int> materialIds = new global::System.Collections.Generic.List<int>();
                // The case decides which parts exist. A SupportStiffener value that matches no
                // case leaves the list empty, so the method returns 1.
                switch(this.SupportStiffener) {
                    // Aft web stiffener: the stiffener's own material is a candidate in every row
                    // of this case, whether or not it is set.
                    case ESuppStiffener.SUPPWEBSTIFFAFT:
                        if (!this.IsmWebStiffenerMaterialNull()) {
                            materialIds.Add(this.mWebStiffenerMaterial);
                        }
                        else {
                            // An unset material is counted as id 1 instead of skipping the part,
                            // so the part still takes part in the yield comparison.
                            materialIds.Add(1);
                        }
                        // The bracket on the stiffener's own side counts only when its type code
                        // is exactly 1; a null code or any other value leaves it out.
                        if (!this.IsmBracketTypeAftNull() && this.mBracketTypeAft == 1) {
                            if (!this.IsmAftBracketMaterialNull()) {
                                materialIds.Add(this.mAftBracketMaterial);
                            }
                            else {
                                materialIds.Add(1);
                            }
                        }
                        // The bracket on the opposite side counts for any non-zero type code.
                        // Example: mBracketTypeFwd 2 adds the forward material here, but would not
                        // pass the == 1 test above.
                        if (!this.IsmBracketTypeFwdNull() && this.mBracketTypeFwd != 0) {
                            if (!this.IsmFwdBracketMaterialNull()) {
                                materialIds.Add(this.mFwdBracketMaterial);
                            }
                            else {
                                materialIds.Add(1);
                            }
                        }
                        break;
                    // Mirror of the aft case with the sides swapped: web stiffener, forward
                    // bracket on code 1, aft bracket on any non-zero code.
                    case ESuppStiffener.SUPPWEBSTIFFFWD:
                        if (!this.IsmWebStiffenerMaterialNull()) {
                            materialIds.Add(this.mWebStiffenerMaterial);
                        }
                        else {
                            materialIds.Add(1);
                        }
                        if (!this.IsmBracketTypeFwdNull() && this.mBracketTypeFwd == 1) {
                            if (!this.IsmFwdBracketMaterialNull()) {
                                materialIds.Add(this.mFwdBracketMaterial);
                            }
                            else {
                                materialIds.Add(1);
                            }
                        }
                        if (!this.IsmBracketTypeAftNull() && this.mBracketTypeAft != 0) {
                            if (!this.IsmAftBracketMaterialNull()) {
                                materialIds.Add(this.mAftBracketMaterial);
                            }
                            else {
                                materialIds.Add(1);
                            }
                        }
                        break;
                    // Aft tripping bracket: the aft bracket itself is the first candidate, the
                    // forward bracket joins for any non-zero type code, and no web stiffener
                    // material is used.
                    case ESuppStiffener.TRIBRACKETAFT:
                        if (!this.IsmAftBracketMaterialNull()) {
                            materialIds.Add(this.mAftBracketMaterial);
                        }
                        else {
                            materialIds.Add(1);
                        }
                        if (!this.IsmBracketTypeFwdNull() && this.mBracketTypeFwd != 0) {
                            if (!this.IsmFwdBracketMaterialNull()) {
                                materialIds.Add(this.mFwdBracketMaterial);
                            }
                            else {
                                materialIds.Add(1);
                            }
                        }
                        break;
                    // Mirror of the aft tripping bracket case, with the forward bracket first and
                    // the aft bracket added for any non-zero code.
                    case ESuppStiffener.TRIBRACKETFWD:
                        if (!this.IsmFwdBracketMaterialNull()) {
                            materialIds.Add(this.mFwdBracketMaterial);
                        }
                        else {
                            materialIds.Add(1);
                        }
                        if (!this.IsmBracketTypeAftNull() && this.mBracketTypeAft != 0) {
                            if (!this.IsmAftBracketMaterialNull()) {
                                materialIds.Add(this.mAftBracketMaterial);
                            }
                            else {
                                materialIds.Add(1);
                            }
                        }
                        break;
                    // No web stiffener: 0 is returned before CMaterials is read at all.
                    case ESuppStiffener.NOWEBSTIFF:
                        return 0;
                }
                // The default of 1 survives when no candidate has a non-null yield below
                // double.MaxValue, for example when every candidate's mYield is null.
                int materialId = 1;
                // Any exception during the lookup is caught and the id chosen so far is returned.
                // For example, when this row's table is not in a ShipDataDS, the as-cast yields
                // null and reading CMaterials throws.
                try {
                    CMaterialsDataTable materialTable = (this.Table.DataSet as ShipDataDS).CMaterials;
                    double wMinYield = double.MaxValue;
                    foreach(int matId in materialIds) {
                        CMaterialsRow mat = materialTable.FindBymId(matId);
                        // Materials with a null yield are skipped and never win. The strict
                        // less-than keeps the earlier id when two yields tie, so the order of
                        // candidates above decides ties.
                        if (!mat.IsmYieldNull() && mat.mYield < wMinYield) {
                            wMinYield = mat.mYield;
                            materialId = matId;
                        }
                    }
                }
                catch {}
                return materialId;
            }

            /// <summary>
            /// Returns the material id of the part selected by SupportStiffener: the web stiffener
            /// in both SUPPWEBSTIFF cases, and the aft or forward bracket in the TRIBRACKET cases.
            /// An unset material gives 1, while NOWEBSTIFF and any unlisted value give 0. So 0 here
            /// means there is no such part, not an unset material.
            /// </summary>
            public int GetWebStiffTrippingBrktMaterialId() {
                switch(this.SupportStiffener) {
                    case ESuppStiffener.SUPPWEBSTIFFAFT:
                        if (!this.IsmWebStiffenerMaterialNull()) {
                            return(this.mWebStiffenerMaterial);
                        }
                        else {
                            return 1;
                        }
                    case ESuppStiffener.SUPPWEBSTIFFFWD:
                        if (!this.IsmWebStiffenerMaterialNull()) {
                            return(this.mWebStiffenerMaterial);
                        }
                        else {
                            return 1;
                        }
                    case ESuppStiffener.TRIBRACKETAFT:
                        if (!this.IsmAftBracketMaterialNull()) {
                            return(this.mAftBracketMaterial);
                        }
                        else {
                            return 1;
                        }
                    case ESuppStiffener.TRIBRACKETFWD:
                        if (!this.IsmFwdBracketMaterialNull()) {
                            return(this.mFwdBracketMaterial);
                        }
                        else {
                            return 1;
                        }
                    case ESuppStiffener.NOWEBSTIFF:
                        return 0;
                    default:
                        return 0;
                }
            }

            /// <summary>
            /// Returns the material of the bracket on the web stiffener's own side, only when that
            /// side's type code is exactly 1. A null code, any other code, both TRIBRACKET cases
            /// and NOWEBSTIFF give 0. Example: SUPPWEBSTIFFAFT with mBracketTypeAft 1 and a null
            /// mAftBracketMaterial gives 1, and with mBracketTypeAft 2 it gives 0.
            /// </summary>
            public int GetWebStiffBracketMaterialId() {
                switch(this.SupportStiffener) {
                    case ESuppStiffener.SUPPWEBSTIFFAFT:
                        if (!this.IsmBracketTypeAftNull() && this.mBracketTypeAft == 1) {
                            if (!this.IsmAftBracketMaterialNull()) {
                                return(this.mAftBracketMaterial);
                            }
                            else {
                                return 1;
                            }
                        }
                        else {
                            return 0;
                        }
                    case ESuppStiffener.SUPPWEBSTIFFFWD:
                        if (!this.IsmBracketTypeFwdNull() && this.mBracketTypeFwd == 1) {
                            if (!this.IsmFwdBracketMaterialNull()) {
                                return(this.mFwdBracketMaterial);
                            }
                            else {
                                return 1;
                            }
                        }
                        else {
                            return 0;
                        }
                    case ESuppStiffener.TRIBRACKETAFT:
                        return 0;
                    case ESuppStiffener.TRIBRACKETFWD:
                        return 0;
                    case ESuppStiffener.NOWEBSTIFF:
                        return 0;
                    default:
                        return 0;
                }
            }

            /// <summary>
            /// Returns the material of the bracket on the side opposite the web stiffener or
            /// tripping bracket, for any non-zero type code on that side. A zero or null code gives
            /// 0, and an unset material gives 1. Example: TRIBRACKETAFT with mBracketTypeFwd 2 and
            /// mFwdBracketMaterial 4 gives 4, and with mBracketTypeFwd 0 it gives 0.
            /// </summary>
            public int GetBackingBracketMaterialId() {
                switch(this.SupportStiffener) {
                    case ESuppStiffener.SUPPWEBSTIFFAFT:
                        if (!this.IsmBracketTypeFwdNull() && this.mBracketTypeFwd != 0) {
                            if (!this.IsmFwdBracketMaterialNull()) {
                                return(this.mFwdBracketMaterial);
                            }
                            else {
                                return 1;
                            }
                        }
                        else {
                            return 0;
                        }
                    case ESuppStiffener.SUPPWEBSTIFFFWD:
                        if (!this.IsmBracketTypeAftNull() && this.mBracketTypeAft != 0) {
                            if (!this.IsmAftBracketMaterialNull()) {
                                return(this.mAftBracketMaterial);
                            }
                            else {
                                return 1;
                            }
                        }
                        else {
                            return 0;
                        }
                    case ESuppStiffener.TRIBRACKETAFT:
                        if (!this.IsmBracketTypeFwdNull() && this.mBracketTypeFwd != 0){
                            if (!this.IsmFwdBracketMaterialNull()) {
                                return(this.mFwdBracketMaterial);
                            }
                            else {
                                return 1;
                            }
                        }
                        else {
                            return 0;
                        }
                    case ESuppStiffener.TRIBRACKETFWD:
                        if (!this.IsmBracketTypeAftNull() && this.mBracketTypeAft != 0) {
                            if (!this.IsmAftBracketMaterialNull()) {
                                return(this.mAftBracketMaterial);
                            }
                            else {
                                return 1;
                            }
                        }
                        else {
                            return 0;
                        }
                    // No web stiffener means no backing bracket, whatever the type codes hold.
                    case ESuppStiffener.NOWEBSTIFF:
                        return 0;
                    default:
                        return 0;
                }
            }

            /// <summary>
            /// Returns the thickness of the same part whose material
            /// GetWebStiffTrippingBrktMaterialId reports: mWebStiffenerThickness in both web
            /// stiffener cases, and the aft or forward bracket thickness in the tripping bracket
            /// cases. 0.0 stands both for an unset thickness and for no part, so a caller cannot
            /// tell these apart from the result alone.
            /// </summary>
            public double GetWebStiffTrippingBrktThickness() {
                switch(this.SupportStiffener) {
                    case ESuppStiffener.SUPPWEBSTIFFAFT:
                        if (!this.IsmWebStiffenerThicknessNull()) {
                            return(this.mWebStiffenerThickness);
                        }
                        else {
                            return 0.0;
                        }
                    case ESuppStiffener.SUPPWEBSTIFFFWD:
                        if (!this.IsmWebStiffenerThicknessNull()) {
                            return(this.mWebStiffenerThickness);
                        }
                        else {
                            return 0.0;
                        }
                    // The tripping bracket cases read the bracket thickness columns, not
                    // mWebStiffenerThickness, matching the material columns used for the same
                    // cases.
                    case ESuppStiffener.TRIBRACKETAFT:
                        if (!this.IsmAftBracketThicknessNull()) {
                            return(this.mAftBracketThickness);
                        }
                        else {
                            return 0.0;
                        }
                    case ESuppStiffener.TRIBRACKETFWD:
                        if (!this.IsmFwdBracketThicknessNull()) {
                            return(this.mFwdBracketThickness);
                        }
                        else {
                            return 0.0;
                        }
                    case ESuppStiffener.NOWEBSTIFF:
                        return 0.0;
                    default:
                        return 0.0;
                }
            }
        }
    }
}
