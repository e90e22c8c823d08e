namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model {
    
    
    /// <summary>
    ///      Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class PressCalcDS : global::System.Data.DataSet {

        public partial class CorrBhdFloodedDataTable : global::System.Data.TypedTableBase<CorrBhdFloodedRow> {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            private void InitClass() {
                this.columnCorrBhdFlooded_Id = new global::System.Data.DataColumn("CorrBhdFlooded_Id", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrBhdFlooded_Id);
                this.columnmXPosMM = new global::System.Data.DataColumn("mXPosMM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmXPosMM);
                this.columnmXPos = new global::System.Data.DataColumn("mXPos", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmXPos);
                this.columnmYPosMM = new global::System.Data.DataColumn("mYPosMM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmYPosMM);
                this.columnmComp1OID = new global::System.Data.DataColumn("mComp1OID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmComp1OID);
                this.columnmComp2OID = new global::System.Data.DataColumn("mComp2OID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmComp2OID);
                this.columnmSteelType = new global::System.Data.DataColumn("mSteelType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSteelType);
                this.columnmDepth_d = new global::System.Data.DataColumn("mDepth_d", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDepth_d);
                this.columnmBreadthFlange_a = new global::System.Data.DataColumn("mBreadthFlange_a", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBreadthFlange_a);
                this.columnmBreadthWeb_c = new global::System.Data.DataColumn("mBreadthWeb_c", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBreadthWeb_c);
                this.columnmSpan_lc = new global::System.Data.DataColumn("mSpan_lc", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSpan_lc);
                this.columnmIsBuiltUp = new global::System.Data.DataColumn("mIsBuiltUp", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsBuiltUp);
                this.columnmLow_zPos = new global::System.Data.DataColumn("mLow_zPos", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLow_zPos);
                this.columnmLow_tf = new global::System.Data.DataColumn("mLow_tf", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLow_tf);
                this.columnmLow_tw = new global::System.Data.DataColumn("mLow_tw", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLow_tw);
                this.columnmLow_tc = new global::System.Data.DataColumn("mLow_tc", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLow_tc);
                this.columnmLow_ReH = new global::System.Data.DataColumn("mLow_ReH", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLow_ReH);
                this.columnmMid_zPos = new global::System.Data.DataColumn("mMid_zPos", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMid_zPos);
                this.columnmMid_tf = new global::System.Data.DataColumn("mMid_tf", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMid_tf);
                this.columnmMid_tw = new global::System.Data.DataColumn("mMid_tw", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMid_tw);
                this.columnmMid_tc = new global::System.Data.DataColumn("mMid_tc", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMid_tc);
                this.columnmMid_ReH = new global::System.Data.DataColumn("mMid_ReH", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMid_ReH);
                this.columnmUpp_zPos = new global::System.Data.DataColumn("mUpp_zPos", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmUpp_zPos);
                this.columnmUpp_tf = new global::System.Data.DataColumn("mUpp_tf", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmUpp_tf);
                this.columnmUpp_tw = new global::System.Data.DataColumn("mUpp_tw", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmUpp_tw);
                this.columnmUpp_tc = new global::System.Data.DataColumn("mUpp_tc", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmUpp_tc);
                this.columnmUpp_ReH = new global::System.Data.DataColumn("mUpp_ReH", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmUpp_ReH);
                this.columnmIsForemostCargoHold = new global::System.Data.DataColumn("mIsForemostCargoHold", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsForemostCargoHold);
                this.columnmIsWebsSupported = new global::System.Data.DataColumn("mIsWebsSupported", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsWebsSupported);
                this.columnmIsShedder = new global::System.Data.DataColumn("mIsShedder", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsShedder);
                this.columnmIsGusset = new global::System.Data.DataColumn("mIsGusset", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsGusset);
                this.columnmGussetHeight_hG = new global::System.Data.DataColumn("mGussetHeight_hG", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmGussetHeight_hG);
                this.columnmShedderThick_tSH = new global::System.Data.DataColumn("mShedderThick_tSH", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShedderThick_tSH);
                this.columnmGussetWidth_S_GU = new global::System.Data.DataColumn("mGussetWidth_S_GU", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmGussetWidth_S_GU);
                this.columnmLowerStoolTopPlateAngle = new global::System.Data.DataColumn("mLowerStoolTopPlateAngle", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLowerStoolTopPlateAngle);
                this.columnmMaterialIdLow = new global::System.Data.DataColumn("mMaterialIdLow", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaterialIdLow);
                this.columnmMaterialIdMid = new global::System.Data.DataColumn("mMaterialIdMid", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaterialIdMid);
                this.columnmMaterialIdUpper = new global::System.Data.DataColumn("mMaterialIdUpper", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaterialIdUpper);
                this.columnmInfo = new global::System.Data.DataColumn("mInfo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmInfo);
                this.columnmLow_treq = new global::System.Data.DataColumn("mLow_treq", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLow_treq);
                this.columnmMid_treq = new global::System.Data.DataColumn("mMid_treq", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMid_treq);
                this.columnmUpp_treq = new global::System.Data.DataColumn("mUpp_treq", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmUpp_treq);
                this.columnmLow_wider_treq = new global::System.Data.DataColumn("mLow_wider_treq", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLow_wider_treq);
                this.columnmMid_wider_treq = new global::System.Data.DataColumn("mMid_wider_treq", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMid_wider_treq);
                this.columnmUpp_wider_treq = new global::System.Data.DataColumn("mUpp_wider_treq", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmUpp_wider_treq);
                this.columnmRuleStatusPlate = new global::System.Data.DataColumn("mRuleStatusPlate", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRuleStatusPlate);
                this.columnmExpr1 = new global::System.Data.DataColumn("mExpr1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmExpr1);
                this.columnmExpr2 = new global::System.Data.DataColumn("mExpr2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmExpr2);
                this.columnmRuleStatusBendingCap = new global::System.Data.DataColumn("mRuleStatusBendingCap", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRuleStatusBendingCap);
                this.columnmShearStressReH = new global::System.Data.DataColumn("mShearStressReH", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearStressReH);
                this.columnmRuleStatusShearStress = new global::System.Data.DataColumn("mRuleStatusShearStress", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRuleStatusShearStress);
                this.columnmTau = new global::System.Data.DataColumn("mTau", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTau);
                this.columnmTau_c = new global::System.Data.DataColumn("mTau_c", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTau_c);
                this.columnmRuleStatusShearBuckling = new global::System.Data.DataColumn("mRuleStatusShearBuckling", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRuleStatusShearBuckling);
                this.columnmLow_PressureAndLoadCondPlate = new global::System.Data.DataColumn("mLow_PressureAndLoadCondPlate", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLow_PressureAndLoadCondPlate);
                this.columnmMid_PressureAndLoadCondPlate = new global::System.Data.DataColumn("mMid_PressureAndLoadCondPlate", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMid_PressureAndLoadCondPlate);
                this.columnmUpp_PressureAndLoadCondPlate = new global::System.Data.DataColumn("mUpp_PressureAndLoadCondPlate", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmUpp_PressureAndLoadCondPlate);
                this.columnmLow_used_tc = new global::System.Data.DataColumn("mLow_used_tc", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLow_used_tc);
                this.columnmMid_used_tc = new global::System.Data.DataColumn("mMid_used_tc", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMid_used_tc);
                this.columnmUpp_used_tc = new global::System.Data.DataColumn("mUpp_used_tc", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmUpp_used_tc);
                this.columnmSectMod_WLE = new global::System.Data.DataColumn("mSectMod_WLE", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSectMod_WLE);
                this.columnmSectMod_WM = new global::System.Data.DataColumn("mSectMod_WM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSectMod_WM);
                this.columnmBendingMoment = new global::System.Data.DataColumn("mBendingMoment", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBendingMoment);
                this.columnmShearForce = new global::System.Data.DataColumn("mShearForce", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearForce);
                this.columnmShearArea_Ashr = new global::System.Data.DataColumn("mShearArea_Ashr", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearArea_Ashr);
                this.columnmPhi = new global::System.Data.DataColumn("mPhi", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPhi);
                this.columnmEulerTau = new global::System.Data.DataColumn("mEulerTau", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmEulerTau);
                this.columnmEffFlangeWidth = new global::System.Data.DataColumn("mEffFlangeWidth", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmEffFlangeWidth);
                this.columnmEffFlangeCoeff_CE = new global::System.Data.DataColumn("mEffFlangeCoeff_CE", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmEffFlangeCoeff_CE);
                this.columnmEffFlangeCoeff_beta = new global::System.Data.DataColumn("mEffFlangeCoeff_beta", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmEffFlangeCoeff_beta);
                this.columnmShedder_ISH = new global::System.Data.DataColumn("mShedder_ISH", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShedder_ISH);
                this.columnmGusset_IG = new global::System.Data.DataColumn("mGusset_IG", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmGusset_IG);
                this.columnmStatusInfo = new global::System.Data.DataColumn("mStatusInfo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmStatusInfo);
                this.columnmStatus = new global::System.Data.DataColumn("mStatus", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmStatus);
                this.columnmW_UE = new global::System.Data.DataColumn("mW_UE", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmW_UE);
                this.columnmW_M_req = new global::System.Data.DataColumn("mW_M_req", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmW_M_req);
                this.columnmRuleStatusSectModUpp = new global::System.Data.DataColumn("mRuleStatusSectModUpp", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRuleStatusSectModUpp);
                this.columnmQ_shear = new global::System.Data.DataColumn("mQ_shear", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmQ_shear);
                this.columnmForceAndLoadCondBend = new global::System.Data.DataColumn("mForceAndLoadCondBend", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmForceAndLoadCondBend);
                this.columnmPressureAndLoadCondBend = new global::System.Data.DataColumn("mPressureAndLoadCondBend", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPressureAndLoadCondBend);
                this.columnmForceAndLoadCondShear = new global::System.Data.DataColumn("mForceAndLoadCondShear", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmForceAndLoadCondShear);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("CorrBhdFloodedKey1", new global::System.Data.DataColumn[] {
                                this.columnCorrBhdFlooded_Id}, false));
                this.columnCorrBhdFlooded_Id.AutoIncrement = true;
                this.columnCorrBhdFlooded_Id.AllowDBNull = false;
                this.columnCorrBhdFlooded_Id.Unique = true;
                this.columnmIsBuiltUp.DefaultValue = false;
                this.columnmIsForemostCargoHold.DefaultValue = false;
                this.columnmIsWebsSupported.DefaultValue = false;
                this.columnmIsShedder.DefaultValue = false;
                this.columnmIsGusset.DefaultValue = false;
                this.columnmLowerStoolTopPlateAngle.DefaultValue = 0D;
                this.columnmMaterialIdLow.DefaultValue = 1;
                this.columnmMaterialIdMid.DefaultValue = 1;
                this.columnmMaterialIdUpper.DefaultValue = 1;
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public CorrBhdFloodedRow NewCorrBhdFloodedRow() {
                return ((CorrBhdFloodedRow)(this.NewRow()));
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CorrBhdFloodedRow(builder);
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override global::System.Type GetRowType() {
                return typeof(CorrBhdFloodedRow);
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CorrBhdFloodedRowChanged != null)) {
                    this.CorrBhdFloodedRowChanged(this, new CorrBhdFloodedRowChangeEvent(((CorrBhdFloodedRow)(e.Row)), e.Action));
                }
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CorrBhdFloodedRowChanging != null)) {
                    this.CorrBhdFloodedRowChanging(this, new CorrBhdFloodedRowChangeEvent(((CorrBhdFloodedRow)(e.Row)), e.Action));
                }
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CorrBhdFloodedRowDeleted != null)) {
                    this.CorrBhdFloodedRowDeleted(this, new CorrBhdFloodedRowChangeEvent(((CorrBhdFloodedRow)(e.Row)), e.Action));
                }
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CorrBhdFloodedRowDeleting != null)) {
                    this.CorrBhdFloodedRowDeleting(this, new CorrBhdFloodedRowChangeEvent(((CorrBhdFloodedRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void RemoveCorrBhdFloodedRow(CorrBhdFloodedRow row) {
                this.Rows.Remove(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                PressCalcDS ds = new PressCalcDS();
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "CorrBhdFloodedDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        global::System.Xml.Schema.XmlSchema schema = null;
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            s2.SetLength(0);
                            schema.Write(s2);
                            if ((s1.Length == s2.Length)) {
                                s1.Position = 0;
                                s2.Position = 0;
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
        }
        
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class GrillagePSMDataTable : global::System.Data.TypedTableBase<GrillagePSMRow> {
            
            private global::System.Data.DataColumn columnPressCalc_Id;
            
            private global::System.Data.DataColumn columnmBeamId;
            
            private global::System.Data.DataColumn columnmBeamNo;
            
            private global::System.Data.DataColumn columnmX1;
            
            private global::System.Data.DataColumn columnmX2;
            
            private global::System.Data.DataColumn columnmXPos1;
            
            private global::System.Data.DataColumn columnmXPos2;
            
            private global::System.Data.DataColumn columnmY1_1;
            
            private global::System.Data.DataColumn columnmY1_2;
            
            private global::System.Data.DataColumn columnmY1_1_hgs;
            
            private global::System.Data.DataColumn columnmZ1_1;
            
            private global::System.Data.DataColumn columnmZ1_2;
            
            private global::System.Data.DataColumn columnmZ1_1_hgs;
            
            private global::System.Data.DataColumn columnmY2_1;
            
            private global::System.Data.DataColumn columnmY2_2;
            
            private global::System.Data.DataColumn columnmY2_1_hgs;
            
            private global::System.Data.DataColumn columnmZ2_1;
            
            private global::System.Data.DataColumn columnmZ2_2;
            
            private global::System.Data.DataColumn columnmZ2_1_hgs;
            
            private global::System.Data.DataColumn columnmComp1OID;
            
            private global::System.Data.DataColumn columnmComp2OID;
            
            private global::System.Data.DataColumn columnmComp3OID;
            
            private global::System.Data.DataColumn columnmDistributedDeckLoad;
            
            private global::System.Data.DataColumn columnmConcentratedDeckLoad;
            
            private global::System.Data.DataColumn columnmPosConcentratedDeckLoad;
            
            private global::System.Data.DataColumn columnmLoadBreadth;
            
            private global::System.Data.DataColumn columnmZInnerBottom_CL1;
            
            private global::System.Data.DataColumn columnmZInnerBottom_CL2;
            
            private global::System.Data.DataColumn columnmYDeckCorner1;
            
            private global::System.Data.DataColumn columnmYDeckCorner2;
            
            private global::System.Data.DataColumn columnmZDeckCorner1;
            
            private global::System.Data.DataColumn columnmZDeckCorner2;
            
            private global::System.Data.DataColumn columnmCsCentroidY1;
            
            private global::System.Data.DataColumn columnmCsCentroidY2;
            
            private global::System.Data.DataColumn columnmCsCentroidZ1;
            
            private global::System.Data.DataColumn columnmCsCentroidZ2;
            
            private global::System.Data.DataColumn columnmCsIy1;
            
            private global::System.Data.DataColumn columnmCsIy2;
            
            private global::System.Data.DataColumn columnmCsIz1;
            
            private global::System.Data.DataColumn columnmCsIz2;
            
            private global::System.Data.DataColumn columnmPositionLev1;
            
            private global::System.Data.DataColumn columnmSlope;
            
            private global::System.Data.DataColumn columnmOrientationPSM;
            
            private global::System.Data.DataColumn columnmOrientationStiffeners;
            
            private global::System.Data.DataColumn columnmInfo;
            
            private global::System.Data.DataColumn columnmBucklingPanelLength;
            
            private global::System.Data.DataColumn columnmBucklingPanelBreadth;
            
            private global::System.Data.DataColumn columnmCorrAddFlange_2;
            
            private global::System.Data.DataColumn columnmFlong;
            
            private global::System.Data.DataColumn columnmDeckLoadsApplicable;
            
            private global::System.Data.DataColumn columnmInternalPresureApplicable;
            
            private global::System.Data.DataColumn columnmLoadRefMaxDeltaP;
            
            private global::System.Data.DataColumn columnmMaxDeltaP;
            
            private global::System.Data.DataColumn columnmLoadRefMaxVBMsag;
            
            private global::System.Data.DataColumn columnmMaxVBMsag;
            
            private global::System.Data.DataColumn columnmLoadRefMaxVBMhog;
            
            private global::System.Data.DataColumn columnmMaxVBMhog;
            
            private global::System.Data.DataColumn columnmLoadRefMaxFu;
            
            private global::System.Data.DataColumn columnmMaxFu;
            
            private global::System.Data.DataColumn columnmCrossSectionArea;
            
            private global::System.Data.DataColumn columnmYield_1;
            
            private global::System.Data.DataColumn columnmYield_2;
            
            private global::System.Data.DataColumn columnmIsLocalZInP1P2Dir;
            
            private global::System.Data.DataColumn columnmUseEnvelopeAccForDeckLoads;
            
            private global::System.Data.DataColumn columnmIncludeHullGirderStresses;
            
            private global::System.Data.DataColumn columnmPerformBucklingCheck;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public GrillagePSMDataTable() {
                this.TableName = "GrillagePSM";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            internal GrillagePSMDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected GrillagePSMDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn PressCalc_IdColumn {
                get {
                    return this.columnPressCalc_Id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mBeamIdColumn {
                get {
                    return this.columnmBeamId;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mBeamNoColumn {
                get {
                    return this.columnmBeamNo;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mX1Column {
                get {
                    return this.columnmX1;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mX2Column {
                get {
                    return this.columnmX2;
                }
            }
        }
    }
}

#pragma warning restore 1591
