/*
 * Maps rows of the shared party table to Party objects and back, for the one party kind that a
 * subclass names through TypeCode. Lookups by name or short name check the unit of work's new
 * objects first, then the rows already in the table, and then refill the data-set holder and
 * search once more. Loading copies the row's columns onto the Party, splits the packed phone
 * column into type and number pairs, and attaches collection loaders keyed by the party's Oid for
 * accountabilities, tasks and recordings. Saving writes the same fields back and sets the row's
 * type code from the object's runtime class. A nested loader narrows proposed tasks to the task
 * roles the caller asks for.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

using GALDALOR.BRIX.BRUM.DA;
using System.Configuration;

namespace GALDALOR.BRIX.BRUM
{
    #region AbstractPartyMapper
    
    /// <summary>
    /// Subclasses supply TypeCode, and both row searches in this class add an mTypeCode condition
    /// with it, so one mapper never returns another kind's rows from the shared table.
    /// </summary>
    public abstract class AbstractPartyMapper : Mapper
    {

        #region Constructors

        public AbstractPartyMapper(OrganisationDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) { }

        #endregion

        #region Properties

        /// <summary>
        /// The cast cannot fail as long as the base keeps the holder given to the constructor,
        /// which is typed as OrganisationDataSetHolder.
        /// </summary>
        private OrganisationDataSetHolder OrganisationDataSetHolder
        {
            get { return (OrganisationDataSetHolder)base.DataSetHolder; }
        }

        /// <summary>
        /// Persons, posts and organisation units all live in this one CPartyTable, so rows can only
        /// be told apart by their mTypeCode column.
        /// </summary>
        protected override DataTable Table
        {
            get
            {
                OrganisationDataSetHolder holder = (OrganisationDataSetHolder)dataSetHolder;
                return holder.OrganisationData.CPartyTable;
            }
        }

        #endregion

        #region Finding

        /// <summary>
        /// This miserable method has now BOTH
        /// - a bug where it finds object who just coincidentally start with same name
        /// - a bug where this method don't find existing objects
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Party Find(string name)
        {
            // look in the unit of work
            foreach (IBusinessObject obj in MapperRegistry.UnitOfWork.NewObjects.Values)
                if (obj is Party)
                    if (String.Compare(((Party)obj).Name, name) == 0)
                        return obj as Party;

            // The new-object scan above matches the full Name exactly (culture-sensitive and
            // case-sensitive) and accepts a new Party of any kind. The data-set search here
            // matches by prefix, and of several hits the one with the greatest mName is taken.
            DataRow[] rows = FindInDataSet(name);
            Party party = rows.Length == 0 ? null : (Party)Find(rows[0]);
            if (party != null)
                return party;
            else
            {   // see if you can find it e.g. on a "wild card find"
                // If nothing is found in the loaded rows, Fill() is called on the holder and the
                // search runs once more. If that also finds nothing, null is returned.
                OrganisationDataSetHolder.Fill();
                rows = FindInDataSet(name);
                party = rows.Length == 0 ? null : (Party)Find(rows[0]);
                return party;
            }
        }

        /// <summary>
        /// Unlike Find(string), the new-object scan only accepts objects whose registered mapper is
        /// this instance. For example, a new Post is not returned by the Person mapper even when
        /// its short name matches.
        /// </summary>
        public Party FindByShortName(string aShortName)
        {
            // look in the unit of work, at new parties of this mapper's kind only
            foreach (IBusinessObject obj in MapperRegistry.UnitOfWork.NewObjects.Values)
                if (obj is Party && MapperRegistry.Mapper(obj.GetType().FullName) == this)
                    if (String.Compare(((Party)obj).ShortName, aShortName) == 0)
                        return obj as Party;

            // This is an exact short-name match within this mapper's type code. The first matching
            // row wins, or null when there is none.
            DataRow row = FindInDataSetByShortName(aShortName);
            Party party = row == null ? null : (Party)Find(row);
            if (party != null)
                return party;
            else
            {   // see if you can find it e.g. on a "wild card find"
                // The refill is narrowed to the requested short name instead of reloading the
                // whole table, and the same exact search then runs again.
                OrganisationDataSetHolder.FillByShortName(aShortName);
                row = FindInDataSetByShortName(aShortName);
                party = row == null ? null : (Party)Find(row);
                return party;
            }
        }

        /// <summary>
        /// WildFind always fills before searching and does not look at the unit of work's new
        /// objects. It returns every prefix match, ordered by mName descending, and an empty Partys
        /// when nothing matches.
        /// </summary>
        public Partys WildFind(string name)
        {
            Partys partys = new Partys();
            OrganisationDataSetHolder.Fill();
            DataRow[] rows = FindInDataSet(name);
            foreach (DataRow row in rows)
                partys.Add(Find(row) as Party);
            return partys;
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside the quoted literal of a DataTable.Select
        /// expression; for example, O'Neil becomes O''Neil. A null value passes through as null,
        /// which string.Format renders as empty text.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Builds a prefix filter from a free-text name. A null name throws at Trim. Splitting on
        /// single spaces, the last word goes against mName and the rest against mName2. For
        /// example, "Anna Maria Berg" gives name1 "Berg" and name2 "Anna Maria", so the filter is
        /// mName like 'Berg%' AND mName2 like 'Anna Maria%'.
        /// </summary>
        private DataRow[] FindInDataSet(string name)
        {
            name = name.Trim();
           
            string filter;
            string[] nameparts = name.Split(new char[] { ' ' });
            // One word (or an empty string, since Split then returns one empty part) is matched as
            // a prefix of either name column. An empty string therefore becomes like '%' and
            // selects every row of this type.
            if (nameparts.Length > 1)
            {
                string name1 = nameparts[nameparts.Length - 1];
                // name2 is cut from the trimmed original rather than joined from the parts, so
                // inner spacing is kept. Extra spaces between words only add empty parts, which do
                // not change the last word.
                string name2 = (name.Substring(0, name.Length - name1.Length)).Trim();
                filter = string.Format("mName like '{0}%' AND mName2 like '{1}%' and mTypeCode='{2}'", EscapeFilterValue(name1), EscapeFilterValue(name2), TypeCode);
            }
            else
            {
                string name1 = name;
                filter = string.Format("(mName like '{0}%' OR mName2 like '{1}%') and mTypeCode='{2}'", EscapeFilterValue(name1), EscapeFilterValue(name1), TypeCode);
            }
            // The descending mName sort decides which row Find and FindByShortName pick when
            // several rows match.
            return Table.Select(filter, "mName DESC");
        }


        private DataRow FindInDataSetByShortName(string name)
        {
            string filter = string.Format("mShortName='{0}' and mTypeCode='{1}'", EscapeFilterValue(name), TypeCode);
            DataRow[] rows = Table.Select(filter);
            if (rows.Length != 0)
                return rows[0];
            else
                return null;
        }

        #endregion

        #region Loading

        /// <summary>
        /// The row must be a typed CParty. Name, second name, short name, number, historical flag,
        /// rType and phone are read without the Is...Null guard used for the optional columns.
        /// </summary>
        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            Party party = (Party)obj;
            OrganisationData.CParty cparty = (OrganisationData.CParty)row;
            party.Name1 = cparty.mName;
            party.Name2 = cparty.mName2;
            party.ShortName = cparty.mShortName;
            party.Number = cparty.mNumber;
            if (!cparty.IsmLocationNameNull())
                party.LocationName = cparty.mLocationName;
            if (!cparty.IsmRegionNull())
                party.Region = cparty.mRegion;
            if (!cparty.IsmCountryNull())
                party.Country = cparty.mCountry;
            if (!cparty.IsmCountryCodeNull())
                party.CountryCode = cparty.mCountryCode;

            if (!cparty.IsmDistrictNull()) party.District = cparty.mDistrict;
            if (!cparty.IsmAddress1Null()) party.Address1 = cparty.mAddress1;
            if (!cparty.IsmAddress2Null()) party.Address2 = cparty.mAddress2;

            // Phone numbers are seperated by , and have a = between the phone type and number
            if (!string.IsNullOrEmpty(cparty.mPhone))
            {
                // mPhone holds comma-separated type=number pairs. For example,
                // "mobile=123,work=456" adds two entries. A piece without exactly one '=' (such as
                // "123" or "a=b=c") is skipped without error.
                char[] chars = ",".ToCharArray();
                string[] pairs = cparty.mPhone.Split(chars);
                char[] equalChars = "=".ToCharArray();
                foreach (string pair in pairs)
                {
                    string[] parts = pair.Split(equalChars);
                    if (parts.Length == 2)
                        party.Phone.Add(parts[0], parts[1]);
                }
            }

            if (!cparty.IsmMailNull()) party.Mail = cparty.mMail;
            if (!cparty.IsmFaxNull()) party.Fax = cparty.mFax;
            if (!cparty.IsmTimeZoneNull()) party.TimeZone = cparty.mTimeZone;

            party.IsHistorical = cparty.mIsHistorical;
            // The party type is resolved by its Oid through the registry's PartyType mapper, not
            // read from this row set.
            party.Type = MapperRegistry.PartyType().Find(cparty.rType);
            if (!cparty.IsmDescriptionNull())
                party.Description = cparty.mDescription;

            // After the scalar fields are set, the eight collection loaders are attached, each
            // using party.Oid as its reference. The Deep variants attach to the same
            // ResponsibleFor and CommisionerFor collections as their plain counterparts.
            LoadResponsibleFor(party);
            LoadResponsibleForDeep(party);
            LoadCommisionerFor(party);
            LoadCommisionerForDeep(party);
            LoadProposedTasks(party);
            LoadImplementedTasks(party);
            LoadCompletedTasks(party);
            LoadRecordings(party);
        }

        /// <summary>
        /// Loads accountabilities where this party is responsible, through the named stored
        /// procedure. The result table is given by name and the loader is keyed on the rResponsible
        /// column.
        /// </summary>
        public void LoadResponsibleFor(Party party)
        {
            CollectionLoader<Accountability> responsibleLoader = new CollectionLoader<Accountability>(MapperRegistry.Accountability(), Cache);
            responsibleLoader.StoredProcedure = "SPXBMR_AccountabilityByResponsible";
            responsibleLoader.Reference = party.Oid;
            responsibleLoader.TableName = "CAccountability";
            responsibleLoader.CollectionSort = "rResponsible";
            responsibleLoader.Attach(party.ResponsibleFor);
        }

        /// <summary>
        /// Loads all UoW's responsible for the given party
        /// </summary>
        /// <param name="party">The person task should work on</param>
        public void LoadResponsibleForDeep(Party party)
        {
            // Configures the same procedure and collection as LoadResponsibleFor. It also names
            // the Party mapper, the CParty table and a second procedure as the target for
            // AttachDeep. The source table is passed as the accountability holder's typed table
            // rather than by name.
            CollectionLoader<Accountability> responsibleLoader = new CollectionLoader<Accountability>(MapperRegistry.Accountability(), Cache);
            responsibleLoader.StoredProcedure = "SPXBMR_AccountabilityByResponsible";
            responsibleLoader.Reference = party.Oid;
            responsibleLoader.Table = ((AccountabilityDataSetHolder)MapperRegistry.Accountability().DataSetHolder).AccountabilityData.CAccountabilityTable;
            responsibleLoader.TargetMapper = MapperRegistry.Party();
            responsibleLoader.TargetTableName = "CParty";            
            responsibleLoader.TargetStoredProcedure = "SPXBMR_AccountabilityByResponsibleDeep";
            responsibleLoader.CollectionSort = "rResponsible";
            responsibleLoader.AttachDeep(party.ResponsibleFor);
        }

        public void LoadCommisionerFor(Party party)
        {
            // Same pattern as LoadResponsibleFor, but keyed on rCommisioner. The accountability
            // table is passed directly instead of by name.
            CollectionLoader<Accountability> commisionerLoader = new CollectionLoader<Accountability>(MapperRegistry.Accountability(), Cache);
            commisionerLoader.StoredProcedure = "SPXBMR_AccountabilityByCommisioner";
            commisionerLoader.Reference = party.Oid;
            commisionerLoader.Table = ((AccountabilityDataSetHolder)MapperRegistry.Accountability().DataSetHolder).AccountabilityData.CAccountabilityTable;
            commisionerLoader.CollectionSort = "rCommisioner";
            commisionerLoader.Attach(party.CommisionerFor);
        }
        
        /// <summary>
        /// Loads all commisioners for the given responsible party and all accountabilities
        /// </summary>
        /// <param name="party">The person task should work on</param>
        public void LoadCommisionerForDeep(Party party)
        {
            // Deep counterpart of LoadCommisionerFor. It adds the Party mapper, the CParty table
            // and the commissioners-by-responsible procedure as the AttachDeep target.
            CollectionLoader<Accountability> commisionerLoader = new CollectionLoader<Accountability>(MapperRegistry.Accountability(), Cache);
            commisionerLoader.StoredProcedure = "SPXBMR_AccountabilityByCommisioner";
            commisionerLoader.Reference = party.Oid;
            commisionerLoader.Table = ((AccountabilityDataSetHolder)MapperRegistry.Accountability().DataSetHolder).AccountabilityData.CAccountabilityTable;
            commisionerLoader.TargetMapper = MapperRegistry.Party();
            commisionerLoader.TargetStoredProcedure = "SPXBMR_CommisionersByResponsible";
            commisionerLoader.TargetTableName = "CParty";
            commisionerLoader.CollectionSort = "rCommisioner";
            commisionerLoader.AttachDeep(party.CommisionerFor);
        }

        public void LoadProposedTasks(Party party)
        {
            // This is the only loader here built as ProposedTaskLoader, so its FindRowsInDataSet
            // override with task-role filtering applies even though the variable is typed as the
            // base CollectionLoader<ITask>.
            CollectionLoader<ITask> proposedTaskLoader = new ProposedTaskLoader(MapperRegistry.TaskCore(), Cache);
            proposedTaskLoader.StoredProcedure = "SPXBMR_ProposedTasksByParty";
            proposedTaskLoader.Reference = party.Oid;
            proposedTaskLoader.TableName = "CTask";
            proposedTaskLoader.CollectionSort = "rProposedBy";
            proposedTaskLoader.Attach(party.ProposedTasks);
        }
        
        public void LoadImplementedTasks(Party party)
        {
            // Plain loader: tasks from CTask referencing this party through rImplementedBy, filled
            // by the implemented-tasks procedure.
            CollectionLoader<ITask> implementedTaskLoader = new CollectionLoader<ITask>(MapperRegistry.TaskCore(), Cache);
            implementedTaskLoader.StoredProcedure = "SPXBMR_ImplementedTasksByParty";
            implementedTaskLoader.Reference = party.Oid;
            implementedTaskLoader.TableName = "CTask";
            implementedTaskLoader.CollectionSort = "rImplementedBy";
            implementedTaskLoader.Attach(party.ImplementedTasks);
        }

        public void LoadCompletedTasks(Party party)
        {
            // Plain loader: tasks from CTask referencing this party through rCompletedBy, filled
            // by the completed-tasks procedure.
            CollectionLoader<ITask> completedTaskLoader = new CollectionLoader<ITask>(MapperRegistry.TaskCore(), Cache);
            completedTaskLoader.StoredProcedure = "SPXBMR_CompletedTasksByParty";
            completedTaskLoader.Reference = party.Oid;
            completedTaskLoader.TableName = "CTask";
            completedTaskLoader.CollectionSort = "rCompletedBy";
            completedTaskLoader.Attach(party.CompletedTasks);
        }

        public void LoadRecordings(Party party)
        {
            // Recordings come from CRecording through the registry's RecordingCore mapper, keyed
            // on rRecordedBy.
            CollectionLoader<IRecording> recordingLoader = new CollectionLoader<IRecording>(MapperRegistry.RecordingCore(), Cache);
            recordingLoader.StoredProcedure = "SPXBMR_RecordingsByParty";
            recordingLoader.Reference = party.Oid;
            recordingLoader.TableName = "CRecording";
            recordingLoader.CollectionSort = "rRecordedBy";
            recordingLoader.Attach(party.Recordings);
        }

        // Class ProposedTaskLoader overrides FindRowsInDataSet to load only those tasks which match the requested task roles.
        // The tasks that are not active any more are kept in the CTask table for history tracking.
        protected class ProposedTaskLoader : CollectionLoader<ITask>
        {
            public ProposedTaskLoader(TaskMapper mapper, ICache cache)
                : base(mapper, cache) { }

            /// <summary>
            /// The database is queried only when a stored procedure is set and loadFromDB is true.
            /// Otherwise the rows already in the table are searched with whatever Filter is
            /// currently set. If parameters is not a List&lt;TaskRoleSpec&gt;, including null, the
            /// fill runs without role parameters and Filter is left unchanged.
            /// </summary>
            protected override DataRow[] FindRowsInDataSet(bool isThreadSafe, bool loadFromDB, object parameters)
            {
                if (StoredProcedure != null && loadFromDB)
                {
                    // Query the database for a list of proposed tasks
                    List<TaskRoleSpec> filter = parameters as List<TaskRoleSpec>;
                    List<IDataParameter> allParameters = new List<IDataParameter>();
                    if (filter != null)
                    {
                        // The builder starts empty, so each fill builds its conditions anew.
                        // Filter is then replaced with the combined text.
                        StringBuilder filterBuilder = new StringBuilder();
                        // A missing "Data Source Type" setting gives null, which is not "Oracle".
                        // Every value other than "Oracle" therefore takes the second branch, with
                        // @-prefixed Bit parameters instead of v_-prefixed Number ones.
                        object container = ConfigurationManager.AppSettings["Data Source Type"];
                        if ((string)container == "Oracle")
                        {
                            // This is all the tasks proposed by this party
                            IDataParameter proposedParameter = sourceDataSetHolder.GetParameter(
                                "v_mIsProposed", "Number", 1);
                            // Convert.ToInt32 of a bool gives 1 or 0, so each parameter and each
                            // row condition says whether that role was requested.
                            proposedParameter.Value = Convert.ToInt32(filter.Contains(TaskRoleSpec.ProposedTask));
                            AppendFilter(filter, "mIsProposed", TaskRoleSpec.ProposedTask, filterBuilder);
                            allParameters.Add(proposedParameter);

                            // This is all the tasks implemented by this party
                            IDataParameter implementedParameter = sourceDataSetHolder.GetParameter(
                                "v_mIsImplemented", "Number", 1);
                            implementedParameter.Value = Convert.ToInt32(filter.Contains(TaskRoleSpec.ImplementedTask));
                            AppendFilter(filter, "mIsImplemented", TaskRoleSpec.ImplementedTask, filterBuilder);
                            allParameters.Add(implementedParameter);

                            // This is all the tasks completed by this party
                            IDataParameter completedParameter = sourceDataSetHolder.GetParameter(
                                "v_mIsCompleted", "Number", 1);
                            completedParameter.Value = Convert.ToInt32(filter.Contains(TaskRoleSpec.Concluded));
                            AppendFilter(filter, "mIsCompleted", TaskRoleSpec.Concluded, filterBuilder);
                            allParameters.Add(completedParameter);

                            // This is all the plan task this Party is on
                            IDataParameter planParameter = sourceDataSetHolder.GetParameter(
                                "v_mIsPlan", "Number", 1);
                            planParameter.Value = Convert.ToInt32(filter.Contains(TaskRoleSpec.Plan));
                            AppendFilter(filter, "mIsPlan", TaskRoleSpec.Plan, filterBuilder);
                            allParameters.Add(planParameter);

                            // This is all the canceled task
                            IDataParameter abandonedParameter = sourceDataSetHolder.GetParameter(
                                "v_mIsAbandoned", "Number", 1);
                            // The abandoned parameter is not passed to AppendFilter. Instead, the
                            // row filter tests whether mAbandonedOn is null. For example,
                            // [ProposedTask, Plan] yields "mIsProposed = 1 AND mIsImplemented = 0
                            // AND mIsCompleted = 0 AND mIsPlan = 1 AND mAbandonedOn Is null".
                            abandonedParameter.Value = Convert.ToInt32(filter.Contains(TaskRoleSpec.Abandoned));

                            if (filterBuilder.Length > 0)
                                filterBuilder.Append(" AND ");
                            filterBuilder.Append("mAbandonedOn Is ");
                            if (filter.Contains(TaskRoleSpec.Abandoned))
                                filterBuilder.Append(" not ");
                            filterBuilder.Append("null");
                            allParameters.Add(abandonedParameter);
                        }
                        else
                        {
                            // This is all the tasks proposed by this party
                            IDataParameter proposedParameter = sourceDataSetHolder.GetParameter(
                                "@mIsProposed", "Bit", 1);
                            proposedParameter.Value = Convert.ToInt32(filter.Contains(TaskRoleSpec.ProposedTask));
                            AppendFilter(filter, "mIsProposed", TaskRoleSpec.ProposedTask, filterBuilder);
                            allParameters.Add(proposedParameter);

                            // This is all the tasks implemented by this party
                            IDataParameter implementedParameter = sourceDataSetHolder.GetParameter(
                                "@mIsImplemented", "Bit", 1);
                            implementedParameter.Value = Convert.ToInt32(filter.Contains(TaskRoleSpec.ImplementedTask));
                            AppendFilter(filter, "mIsImplemented", TaskRoleSpec.ImplementedTask, filterBuilder);
                            allParameters.Add(implementedParameter);

                            // This is all the tasks completed by this party
                            IDataParameter completedParameter = sourceDataSetHolder.GetParameter(
                                "@mIsCompleted", "Bit", 1);
                            completedParameter.Value = Convert.ToInt32(filter.Contains(TaskRoleSpec.Concluded));
                            AppendFilter(filter, "mIsCompleted", TaskRoleSpec.Concluded, filterBuilder);
                            allParameters.Add(completedParameter);

                            // This is all the plan task this Party is on
                            IDataParameter planParameter = sourceDataSetHolder.GetParameter(
                                "@mIsPlan", "Bit", 1);
                            planParameter.Value = Convert.ToInt32(filter.Contains(TaskRoleSpec.Plan));
                            AppendFilter(filter, "mIsPlan", TaskRoleSpec.Plan, filterBuilder);
                            allParameters.Add(planParameter);

                            // This is all the canceled task
                            IDataParameter abandonedParameter = sourceDataSetHolder.GetParameter(
                                "@mIsAbandoned", "Bit", 1);
                            // Mirrors the Oracle branch exactly except for parameter names and
                            // types, so both branches produce the same row filter text.
                            abandonedParameter.Value = Convert.ToInt32(filter.Contains(TaskRoleSpec.Abandoned));

                            if (filterBuilder.Length > 0)
                                filterBuilder.Append(" AND ");
                            filterBuilder.Append("mAbandonedOn Is ");
                            if (filter.Contains(TaskRoleSpec.Abandoned))
                                filterBuilder.Append(" not ");
                            filterBuilder.Append("null");
                            allParameters.Add(abandonedParameter);
                        }

                        // The five parameters are passed in the fixed order they were added:
                        // proposed, implemented, completed, plan, abandoned. Filter is set only
                        // after the fill, and the search below then uses it. It also stays on the
                        // loader for later calls that do not hit the database.
                        sourceDataSetHolder.FillFromReference(TableName, StoredProcedure, Reference, allParameters.ToArray(), isThreadSafe);
                        Filter = filterBuilder.ToString();
                    }
                    else
                        // We didn't get a filter, so get all the tasks.
                        sourceDataSetHolder.FillFromReference(TableName, StoredProcedure, Reference, isThreadSafe);
                }
                // The table is looked up by name in the holder's data set. Filter, CollectionSort
                // and Reference then narrow the rows to this party and the requested roles.
                DataTable table = sourceDataSetHolder.DataSet.Tables[TableName];
                return sourceDataSetHolder.FindRowsInDataSet(table, Filter, CollectionSort, Reference, Cache);
            }

            /// <summary>
            /// Adds " AND " only when a condition is already present, then writes "name = 1" or
            /// "name = 0" depending on whether the role is in the list.
            /// </summary>
            private void AppendFilter(List<TaskRoleSpec> filter, string filtername, TaskRoleSpec taskrole, StringBuilder filterBuilder)
            {
                if (filterBuilder.Length > 0)
                    filterBuilder.Append(" AND ");
                filterBuilder.Append(filtername);
                filterBuilder.Append(" = ");
                filterBuilder.Append(Convert.ToInt32(filter.Contains(taskrole)));
            }
        }


        #endregion

        #region Saving

        /// <summary>
        /// base.Save runs first, then every Party field is copied onto the typed row. party.Type
        /// must not be null, because its Oid is read unconditionally.
        /// </summary>
        public override void Save(IBusinessObject obj, DataRow row)
        {
            base.Save(obj, row);
            Party party = (Party)obj;
            OrganisationData.CParty cparty = (OrganisationData.CParty)row;
            cparty.mName = party.Name1;
            cparty.mName2 = party.Name2;
            cparty.mShortName = party.ShortName;
            cparty.mNumber = party.Number;
            cparty.rType = party.Type.Oid;
            cparty.mLocationName = party.LocationName;
            cparty.mRegion = party.Region;
            cparty.mCountry = party.Country; 
            cparty.mCountryCode = party.CountryCode;

            cparty.mDistrict = party.District;
            cparty.mAddress1 = party.Address1;
            cparty.mAddress2 = party.Address2;
            cparty.mPhone = party.Phones;
            cparty.mMail = party.Mail;
            cparty.mFax = party.Fax;
            cparty.mTimeZone = party.TimeZone;
            cparty.mIsHistorical = party.IsHistorical;
            
            // The type code comes from the runtime class: Person is "e", Post is "t" and
            // OrganisationUnit is "g". Any other Party leaves mTypeCode as it was.
            if (obj is Person) cparty.mTypeCode = "e";
            else if (obj is Post) cparty.mTypeCode = "t";
            else if (obj is OrganisationUnit) cparty.mTypeCode = "g";

            cparty.mDescription = party.Description;
        }

        #endregion
    }
    #endregion
}
