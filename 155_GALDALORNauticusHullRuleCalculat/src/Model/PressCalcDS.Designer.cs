namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model {
    
    
    public partial class PressCalcDS : global::System.Data.DataSet {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
        protected override bool ShouldSerializeRelations() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
        protected override void ReadXmlSerializable(global::System.Xml.XmlReader reader) {
            if ((this.DetermineSchemaSerializationMode(reader) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                this.Reset();
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXml(reader);
                if ((ds.Tables["PressCalc"] != null)) {
                    this.Tables.Add(new PressCalcDataTable(ds.Tables["PressCalc"]));
                }
                if ((ds.Tables["Results"] != null)) {
                    this.Tables.Add(new ResultsDataTable(ds.Tables["Results"]));
                }
                if ((ds.Tables["PressCalcPSM"] != null)) {
                    this.Tables.Add(new PressCalcPSMDataTable(ds.Tables["PressCalcPSM"]));
                }
                if ((ds.Tables["ResultsPSM"] != null)) {
                    this.Tables.Add(new ResultsPSMDataTable(ds.Tables["ResultsPSM"]));
                }
                if ((ds.Tables["PressCalcFloodedTBHD"] != null)) {
                    this.Tables.Add(new PressCalcFloodedTBHDDataTable(ds.Tables["PressCalcFloodedTBHD"]));
                }
                if ((ds.Tables["ResultsFloodedTBHD"] != null)) {
                    this.Tables.Add(new ResultsFloodedTBHDDataTable(ds.Tables["ResultsFloodedTBHD"]));
                }
                if ((ds.Tables["BreadthInWaterline"] != null)) {
                    this.Tables.Add(new BreadthInWaterlineDataTable(ds.Tables["BreadthInWaterline"]));
                }
                if ((ds.Tables["AccelerationCalc"] != null)) {
                    this.Tables.Add(new AccelerationCalcDataTable(ds.Tables["AccelerationCalc"]));
                }
                if ((ds.Tables["ResultsAccelerations"] != null)) {
                    this.Tables.Add(new ResultsAccelerationsDataTable(ds.Tables["ResultsAccelerations"]));
                }
                if ((ds.Tables["ReqCalcLSM"] != null)) {
                    this.Tables.Add(new ReqCalcLSMDataTable(ds.Tables["ReqCalcLSM"]));
                }
                if ((ds.Tables["ResultsLSM"] != null)) {
                    this.Tables.Add(new ResultsLSMDataTable(ds.Tables["ResultsLSM"]));
                }
                if ((ds.Tables["Misc"] != null)) {
                    this.Tables.Add(new MiscDataTable(ds.Tables["Misc"]));
                }
                if ((ds.Tables["LoadCalcPSM"] != null)) {
                    this.Tables.Add(new LoadCalcPSMDataTable(ds.Tables["LoadCalcPSM"]));
                }
                if ((ds.Tables["ResultsLoadPSM"] != null)) {
                    this.Tables.Add(new ResultsLoadPSMDataTable(ds.Tables["ResultsLoadPSM"]));
                }
                if ((ds.Tables["GrillagePSM"] != null)) {
                    this.Tables.Add(new GrillagePSMDataTable(ds.Tables["GrillagePSM"]));
                }
                if ((ds.Tables["ResultsGrillagePSM"] != null)) {
                    this.Tables.Add(new ResultsGrillagePSMDataTable(ds.Tables["ResultsGrillagePSM"]));
                }
                if ((ds.Tables["InputXMLGrillagePSM"] != null)) {
                    this.Tables.Add(new InputXMLGrillagePSMDataTable(ds.Tables["InputXMLGrillagePSM"]));
                }
                if ((ds.Tables["CorrBhd"] != null)) {
                    this.Tables.Add(new CorrBhdDataTable(ds.Tables["CorrBhd"]));
                }
                if ((ds.Tables["ResultsCorrBhd"] != null)) {
                    this.Tables.Add(new ResultsCorrBhdDataTable(ds.Tables["ResultsCorrBhd"]));
                }
                if ((ds.Tables["BowImpact"] != null)) {
                    this.Tables.Add(new BowImpactDataTable(ds.Tables["BowImpact"]));
                }
                if ((ds.Tables["ResultsBowImpact"] != null)) {
                    this.Tables.Add(new ResultsBowImpactDataTable(ds.Tables["ResultsBowImpact"]));
                }
                if ((ds.Tables["ProfileList"] != null)) {
                    this.Tables.Add(new ProfileListDataTable(ds.Tables["ProfileList"]));
                }
                if ((ds.Tables["CorrBhdFlooded"] != null)) {
                    this.Tables.Add(new CorrBhdFloodedDataTable(ds.Tables["CorrBhdFlooded"]));
                }
                if ((ds.Tables["Options"] != null)) {
                    this.Tables.Add(new OptionsDataTable(ds.Tables["Options"]));
                }
                if ((ds.Tables["EndBrackets"] != null)) {
                    this.Tables.Add(new EndBracketsDataTable(ds.Tables["EndBrackets"]));
                }
                if ((ds.Tables["TrippingBrackets"] != null)) {
                    this.Tables.Add(new TrippingBracketsDataTable(ds.Tables["TrippingBrackets"]));
                }
                if ((ds.Tables["SlendernessStiffAndPSM"] != null)) {
                    this.Tables.Add(new SlendernessStiffAndPSMDataTable(ds.Tables["SlendernessStiffAndPSM"]));
                }
                if ((ds.Tables["ReqCalcPSM"] != null)) {
                    this.Tables.Add(new ReqCalcPSMDataTable(ds.Tables["ReqCalcPSM"]));
                }
                if ((ds.Tables["ResultsReqCalcPSM"] != null)) {
                    this.Tables.Add(new ResultsReqCalcPSMDataTable(ds.Tables["ResultsReqCalcPSM"]));
                }
                if ((ds.Tables["PSMProfileList"] != null)) {
                    this.Tables.Add(new PSMProfileListDataTable(ds.Tables["PSMProfileList"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
                this.InitVars();
            }
            else {
                this.ReadXml(reader);
                this.InitVars();
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
        protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
            this.WriteXmlSchema(new global::System.Xml.XmlTextWriter(stream, null));
            stream.Position = 0;
            return global::System.Xml.Schema.XmlSchema.Read(new global::System.Xml.XmlTextReader(stream), null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
        internal void InitVars() {
            this.InitVars(true);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
        internal void InitVars(bool initTable) {
            this.tablePressCalc = ((PressCalcDataTable)(base.Tables["PressCalc"]));
            if ((initTable == true)) {
                if ((this.tablePressCalc != null)) {
                    this.tablePressCalc.InitVars();
                }
            }
            this.tableResults = ((ResultsDataTable)(base.Tables["Results"]));
            if ((initTable == true)) {
                if ((this.tableResults != null)) {
                    this.tableResults.InitVars();
                }
            }
            this.tablePressCalcPSM = ((PressCalcPSMDataTable)(base.Tables["PressCalcPSM"]));
            if ((initTable == true)) {
                if ((this.tablePressCalcPSM != null)) {
                    this.tablePressCalcPSM.InitVars();
                }
            }
            this.tableResultsPSM = ((ResultsPSMDataTable)(base.Tables["ResultsPSM"]));
            if ((initTable == true)) {
                if ((this.tableResultsPSM != null)) {
                    this.tableResultsPSM.InitVars();
                }
            }
            this.tablePressCalcFloodedTBHD = ((PressCalcFloodedTBHDDataTable)(base.Tables["PressCalcFloodedTBHD"]));
            if ((initTable == true)) {
                if ((this.tablePressCalcFloodedTBHD != null)) {
                    this.tablePressCalcFloodedTBHD.InitVars();
                }
            }
            this.tableResultsFloodedTBHD = ((ResultsFloodedTBHDDataTable)(base.Tables["ResultsFloodedTBHD"]));
            if ((initTable == true)) {
                if ((this.tableResultsFloodedTBHD != null)) {
                    this.tableResultsFloodedTBHD.InitVars();
                }
            }
            this.tableBreadthInWaterline = ((BreadthInWaterlineDataTable)(base.Tables["BreadthInWaterline"]));
            if ((initTable == true)) {
                if ((this.tableBreadthInWaterline != null)) {
                    this.tableBreadthInWaterline.InitVars();
                }
            }
            this.tableAccelerationCalc = ((AccelerationCalcDataTable)(base.Tables["AccelerationCalc"]));
            if ((initTable == true)) {
                if ((this.tableAccelerationCalc != null)) {
                    this.tableAccelerationCalc.InitVars();
                }
            }
            this.tableResultsAccelerations = ((ResultsAccelerationsDataTable)(base.Tables["ResultsAccelerations"]));
            if ((initTable == true)) {
                if ((this.tableResultsAccelerations != null)) {
                    this.tableResultsAccelerations.InitVars();
                }
            }
            this.tableReqCalcLSM = ((ReqCalcLSMDataTable)(base.Tables["ReqCalcLSM"]));
            if ((initTable == true)) {
                if ((this.tableReqCalcLSM != null)) {
                    this.tableReqCalcLSM.InitVars();
                }
            }
            this.tableResultsLSM = ((ResultsLSMDataTable)(base.Tables["ResultsLSM"]));
            if ((initTable == true)) {
                if ((this.tableResultsLSM != null)) {
                    this.tableResultsLSM.InitVars();
                }
            }
            this.tableMisc = ((MiscDataTable)(base.Tables["Misc"]));
            if ((initTable == true)) {
                if ((this.tableMisc != null)) {
                    this.tableMisc.InitVars();
                }
            }
            this.tableLoadCalcPSM = ((LoadCalcPSMDataTable)(base.Tables["LoadCalcPSM"]));
            if ((initTable == true)) {
                if ((this.tableLoadCalcPSM != null)) {
                    this.tableLoadCalcPSM.InitVars();
                }
            }
            this.tableResultsLoadPSM = ((ResultsLoadPSMDataTable)(base.Tables["ResultsLoadPSM"]));
            if ((initTable == true)) {
                if ((this.tableResultsLoadPSM != null)) {
                    this.tableResultsLoadPSM.InitVars();
                }
            }
            this.tableGrillagePSM = ((GrillagePSMDataTable)(base.Tables["GrillagePSM"]));
            if ((initTable == true)) {
                if ((this.tableGrillagePSM != null)) {
                    this.tableGrillagePSM.InitVars();
                }
            }
            this.tableResultsGrillagePSM = ((ResultsGrillagePSMDataTable)(base.Tables["ResultsGrillagePSM"]));
            if ((initTable == true)) {
                if ((this.tableResultsGrillagePSM != null)) {
                    this.tableResultsGrillagePSM.InitVars();
                }
            }
            this.tableInputXMLGrillagePSM = ((InputXMLGrillagePSMDataTable)(base.Tables["InputXMLGrillagePSM"]));
            if ((initTable == true)) {
                if ((this.tableInputXMLGrillagePSM != null)) {
                    this.tableInputXMLGrillagePSM.InitVars();
                }
            }
            this.tableCorrBhd = ((CorrBhdDataTable)(base.Tables["CorrBhd"]));
            if ((initTable == true)) {
                if ((this.tableCorrBhd != null)) {
                    this.tableCorrBhd.InitVars();
                }
            }
            this.tableResultsCorrBhd = ((ResultsCorrBhdDataTable)(base.Tables["ResultsCorrBhd"]));
            if ((initTable == true)) {
                if ((this.tableResultsCorrBhd != null)) {
                    this.tableResultsCorrBhd.InitVars();
                }
            }
            this.tableBowImpact = ((BowImpactDataTable)(base.Tables["BowImpact"]));
            if ((initTable == true)) {
                if ((this.tableBowImpact != null)) {
                    this.tableBowImpact.InitVars();
                }
            }
            this.tableResultsBowImpact = ((ResultsBowImpactDataTable)(base.Tables["ResultsBowImpact"]));
            if ((initTable == true)) {
                if ((this.tableResultsBowImpact != null)) {
                    this.tableResultsBowImpact.InitVars();
                }
            }
            this.tableProfileList = ((ProfileListDataTable)(base.Tables["ProfileList"]));
            if ((initTable == true)) {
                if ((this.tableProfileList != null)) {
                    this.tableProfileList.InitVars();
                }
            }
            this.tableCorrBhdFlooded = ((CorrBhdFloodedDataTable)(base.Tables["CorrBhdFlooded"]));
            if ((initTable == true)) {
                if ((this.tableCorrBhdFlooded != null)) {
                    this.tableCorrBhdFlooded.InitVars();
                }
            }
            this.tableOptions = ((OptionsDataTable)(base.Tables["Options"]));
            if ((initTable == true)) {
                if ((this.tableOptions != null)) {
                    this.tableOptions.InitVars();
                }
            }
            this.tableEndBrackets = ((EndBracketsDataTable)(base.Tables["EndBrackets"]));
            if ((initTable == true)) {
                if ((this.tableEndBrackets != null)) {
                    this.tableEndBrackets.InitVars();
                }
            }
            this.tableTrippingBrackets = ((TrippingBracketsDataTable)(base.Tables["TrippingBrackets"]));
            if ((initTable == true)) {
                if ((this.tableTrippingBrackets != null)) {
                    this.tableTrippingBrackets.InitVars();
                }
            }
            this.tableSlendernessStiffAndPSM = ((SlendernessStiffAndPSMDataTable)(base.Tables["SlendernessStiffAndPSM"]));
            if ((initTable == true)) {
                if ((this.tableSlendernessStiffAndPSM != null)) {
                    this.tableSlendernessStiffAndPSM.InitVars();
                }
            }
            this.tableReqCalcPSM = ((ReqCalcPSMDataTable)(base.Tables["ReqCalcPSM"]));
            if ((initTable == true)) {
                if ((this.tableReqCalcPSM != null)) {
                    this.tableReqCalcPSM.InitVars();
                }
            }
            this.tableResultsReqCalcPSM = ((ResultsReqCalcPSMDataTable)(base.Tables["ResultsReqCalcPSM"]));
            if ((initTable == true)) {
                if ((this.tableResultsReqCalcPSM != null)) {
                    this.tableResultsReqCalcPSM.InitVars();
                }
            }
            this.tablePSMProfileList = ((PSMProfileListDataTable)(base.Tables["PSMProfileList"]));
            if ((initTable == true)) {
                if ((this.tablePSMProfileList != null)) {
                    this.tablePSMProfileList.InitVars();
                }
            }
            this.relationFK_PressCalc_Results = this.Relations["FK_PressCalc_Results"];
            this.relationFK_PressCalcPSM_ResultsPSM = this.Relations["FK_PressCalcPSM_ResultsPSM"];
            this.relationPressCalcFloodedTBHD_ResultsFloodedTBHD = this.Relations["PressCalcFloodedTBHD_ResultsFloodedTBHD"];
            this.relationFK_AccelerationCalc_ResultsAccelerations = this.Relations["FK_AccelerationCalc_ResultsAccelerations"];
            this.relationFK_ReqCalcLSM_ResultsLSM = this.Relations["FK_ReqCalcLSM_ResultsLSM"];
            this.relationFK_LoadCalcPSM_ResultsLoadPSM = this.Relations["FK_LoadCalcPSM_ResultsLoadPSM"];
            this.relationFK_GrillagePSM_ResultsGrillagePSM = this.Relations["FK_GrillagePSM_ResultsGrillagePSM"];
            this.relationFK_ReqCalcLSM_ResultsLSM1 = this.Relations["FK_ReqCalcLSM_ResultsLSM1"];
            this.relationBowImpact_ResultsBowImpact = this.Relations["BowImpact_ResultsBowImpact"];
            this.relationReqCalcPSM_ResultsReqCalcPSM = this.Relations["ReqCalcPSM_ResultsReqCalcPSM"];
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
        private void InitClass() {
            this.DataSetName = "PressCalcDS";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/PressCalcDS.xsd";
            this.Locale = new global::System.Globalization.CultureInfo("en");
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tablePressCalc = new PressCalcDataTable();
            base.Tables.Add(this.tablePressCalc);
            this.tableResults = new ResultsDataTable();
            base.Tables.Add(this.tableResults);
            this.tablePressCalcPSM = new PressCalcPSMDataTable();
            base.Tables.Add(this.tablePressCalcPSM);
            this.tableResultsPSM = new ResultsPSMDataTable();
            base.Tables.Add(this.tableResultsPSM);
            this.tablePressCalcFloodedTBHD = new PressCalcFloodedTBHDDataTable();
            base.Tables.Add(this.tablePressCalcFloodedTBHD);
            this.tableResultsFloodedTBHD = new ResultsFloodedTBHDDataTable();
            base.Tables.Add(this.tableResultsFloodedTBHD);
            this.tableBreadthInWaterline = new BreadthInWaterlineDataTable();
            base.Tables.Add(this.tableBreadthInWaterline);
            this.tableAccelerationCalc = new AccelerationCalcDataTable();
            base.Tables.Add(this.tableAccelerationCalc);
            this.tableResultsAccelerations = new ResultsAccelerationsDataTable();
            base.Tables.Add(this.tableResultsAccelerations);
            this.tableReqCalcLSM = new ReqCalcLSMDataTable();
            base.Tables.Add(this.tableReqCalcLSM);
            this.tableResultsLSM = new ResultsLSMDataTable();
            base.Tables.Add(this.tableResultsLSM);
            this.tableMisc = new MiscDataTable();
            base.Tables.Add(this.tableMisc);
            this.tableLoadCalcPSM = new LoadCalcPSMDataTable();
            base.Tables.Add(this.tableLoadCalcPSM);
            this.tableResultsLoadPSM = new ResultsLoadPSMDataTable();
            base.Tables.Add(this.tableResultsLoadPSM);
            this.tableGrillagePSM = new GrillagePSMDataTable();
            base.Tables.Add(this.tableGrillagePSM);
            this.tableResultsGrillagePSM = new ResultsGrillagePSMDataTable();
            base.Tables.Add(this.tableResultsGrillagePSM);
            this.tableInputXMLGrillagePSM = new InputXMLGrillagePSMDataTable();
            base.Tables.Add(this.tableInputXMLGrillagePSM);
            this.tableCorrBhd = new CorrBhdDataTable();
            base.Tables.Add(this.tableCorrBhd);
            this.tableResultsCorrBhd = new ResultsCorrBhdDataTable();
            base.Tables.Add(this.tableResultsCorrBhd);
            this.tableBowImpact = new BowImpactDataTable();
            base.Tables.Add(this.tableBowImpact);
            this.tableResultsBowImpact = new ResultsBowImpactDataTable();
            base.Tables.Add(this.tableResultsBowImpact);
            this.tableProfileList = new ProfileListDataTable();
            base.Tables.Add(this.tableProfileList);
            this.tableCorrBhdFlooded = new CorrBhdFloodedDataTable();
            base.Tables.Add(this.tableCorrBhdFlooded);
            this.tableOptions = new OptionsDataTable();
            base.Tables.Add(this.tableOptions);
            this.tableEndBrackets = new EndBracketsDataTable();
            base.Tables.Add(this.tableEndBrackets);
            this.tableTrippingBrackets = new TrippingBracketsDataTable();
            base.Tables.Add(this.tableTrippingBrackets);
            this.tableSlendernessStiffAndPSM = new SlendernessStiffAndPSMDataTable();
            base.Tables.Add(this.tableSlendernessStiffAndPSM);
            this.tableReqCalcPSM = new ReqCalcPSMDataTable();
            base.Tables.Add(this.tableReqCalcPSM);
            this.tableResultsReqCalcPSM = new ResultsReqCalcPSMDataTable();
            base.Tables.Add(this.tableResultsReqCalcPSM);
            this.tablePSMProfileList = new PSMProfileListDataTable();
            base.Tables.Add(this.tablePSMProfileList);
            global::System.Data.ForeignKeyConstraint fkc;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_PressCalc_Results", new global::System.Data.DataColumn[] {
                        this.tablePressCalc.PressCalc_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableResults.PressCalc_IdColumn});
            this.tableResults.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_PressCalcPSM_ResultsPSM", new global::System.Data.DataColumn[] {
                        this.tablePressCalcPSM.PressCalc_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableResultsPSM.PressCalc_IdColumn});
            this.tableResultsPSM.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("PressCalcFloodedTBHD_ResultsFloodedTBHD", new global::System.Data.DataColumn[] {
                        this.tablePressCalcFloodedTBHD.PressCalc_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableResultsFloodedTBHD.PressCalc_IdColumn});
            this.tableResultsFloodedTBHD.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_AccelerationCalc_ResultsAccelerations", new global::System.Data.DataColumn[] {
                        this.tableAccelerationCalc.PressCalc_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableResultsAccelerations.PressCalc_IdColumn});
            this.tableResultsAccelerations.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_ReqCalcLSM_ResultsLSM", new global::System.Data.DataColumn[] {
                        this.tableReqCalcLSM.ReqCalc_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableResultsLSM.ReqCalc_IdColumn});
            this.tableResultsLSM.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_LoadCalcPSM_ResultsLoadPSM", new global::System.Data.DataColumn[] {
                        this.tableLoadCalcPSM.PressCalc_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableResultsLoadPSM.PressCalc_IdColumn});
            this.tableResultsLoadPSM.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_GrillagePSM_ResultsGrillagePSM", new global::System.Data.DataColumn[] {
                        this.tableGrillagePSM.PressCalc_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableResultsGrillagePSM.PressCalc_IdColumn});
            this.tableResultsGrillagePSM.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_ReqCalcLSM_ResultsLSM1", new global::System.Data.DataColumn[] {
                        this.tableCorrBhd.CorrBhd_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableResultsCorrBhd.CorrBhd_IdColumn});
            this.tableResultsCorrBhd.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            this.relationFK_PressCalc_Results = new global::System.Data.DataRelation("FK_PressCalc_Results", new global::System.Data.DataColumn[] {
                        this.tablePressCalc.PressCalc_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableResults.PressCalc_IdColumn}, false);
            this.relationFK_PressCalc_Results.Nested = true;
            this.Relations.Add(this.relationFK_PressCalc_Results);
            this.relationFK_PressCalcPSM_ResultsPSM = new global::System.Data.DataRelation("FK_PressCalcPSM_ResultsPSM", new global::System.Data.DataColumn[] {
                        this.tablePressCalcPSM.PressCalc_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableResultsPSM.PressCalc_IdColumn}, false);
            this.relationFK_PressCalcPSM_ResultsPSM.Nested = true;
            this.Relations.Add(this.relationFK_PressCalcPSM_ResultsPSM);
            this.relationPressCalcFloodedTBHD_ResultsFloodedTBHD = new global::System.Data.DataRelation("PressCalcFloodedTBHD_ResultsFloodedTBHD", new global::System.Data.DataColumn[] {
                        this.tablePressCalcFloodedTBHD.PressCalc_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableResultsFloodedTBHD.PressCalc_IdColumn}, false);
            this.relationPressCalcFloodedTBHD_ResultsFloodedTBHD.Nested = true;
            this.Relations.Add(this.relationPressCalcFloodedTBHD_ResultsFloodedTBHD);
            this.relationFK_AccelerationCalc_ResultsAccelerations = new global::System.Data.DataRelation("FK_AccelerationCalc_ResultsAccelerations", new global::System.Data.DataColumn[] {
                        this.tableAccelerationCalc.PressCalc_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableResultsAccelerations.PressCalc_IdColumn}, false);
            this.relationFK_AccelerationCalc_ResultsAccelerations.Nested = true;
            this.Relations.Add(this.relationFK_AccelerationCalc_ResultsAccelerations);
            this.relationFK_ReqCalcLSM_ResultsLSM = new global::System.Data.DataRelation("FK_ReqCalcLSM_ResultsLSM", new global::System.Data.DataColumn[] {
                        this.tableReqCalcLSM.ReqCalc_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableResultsLSM.ReqCalc_IdColumn}, false);
            this.relationFK_ReqCalcLSM_ResultsLSM.Nested = true;
            this.Relations.Add(this.relationFK_ReqCalcLSM_ResultsLSM);
            this.relationFK_LoadCalcPSM_ResultsLoadPSM = new global::System.Data.DataRelation("FK_LoadCalcPSM_ResultsLoadPSM", new global::System.Data.DataColumn[] {
                        this.tableLoadCalcPSM.PressCalc_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableResultsLoadPSM.PressCalc_IdColumn}, false);
            this.relationFK_LoadCalcPSM_ResultsLoadPSM.Nested = true;
            this.Relations.Add(this.relationFK_LoadCalcPSM_ResultsLoadPSM);
            this.relationFK_GrillagePSM_ResultsGrillagePSM = new global::System.Data.DataRelation("FK_GrillagePSM_ResultsGrillagePSM", new global::System.Data.DataColumn[] {
                        this.tableGrillagePSM.PressCalc_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableResultsGrillagePSM.PressCalc_IdColumn}, false);
            this.relationFK_GrillagePSM_ResultsGrillagePSM.Nested = true;
            this.Relations.Add(this.relationFK_GrillagePSM_ResultsGrillagePSM);
            this.relationFK_ReqCalcLSM_ResultsLSM1 = new global::System.Data.DataRelation("FK_ReqCalcLSM_ResultsLSM1", new global::System.Data.DataColumn[] {
                        this.tableCorrBhd.CorrBhd_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableResultsCorrBhd.CorrBhd_IdColumn}, false);
            this.Relations.Add(this.relationFK_ReqCalcLSM_ResultsLSM1);
            this.relationBowImpact_ResultsBowImpact = new global::System.Data.DataRelation("BowImpact_ResultsBowImpact", new global::System.Data.DataColumn[] {
                        this.tableBowImpact.BowImpact_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableResultsBowImpact.BowImpact_IdColumn}, false);
            this.Relations.Add(this.relationBowImpact_ResultsBowImpact);
            this.relationReqCalcPSM_ResultsReqCalcPSM = new global::System.Data.DataRelation("ReqCalcPSM_ResultsReqCalcPSM", new global::System.Data.DataColumn[] {
                        this.tableReqCalcPSM.ReqCalcPSM_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableResultsReqCalcPSM.ReqCalcPSM_IdColumn}, false);
            this.Relations.Add(this.relationReqCalcPSM_ResultsReqCalcPSM);
        }
    }
}

#pragma warning restore 1591
