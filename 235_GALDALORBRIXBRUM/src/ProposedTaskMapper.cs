/*
 * Maps proposed tasks between planning task data and ProposedTask objects. Each Find overload
 * creates the object through TaskFactory, sets its fields between MarkLoading and MarkLoaded, and
 * fills it from either a data reader read by column position or a typed CTask row read by name.
 * Both loads end by attaching a plan-reference loader. Save writes the same fields back to a CTask
 * row and records the kind of time window by which start and end columns it leaves null, which is
 * how DoLoad later tells the kinds apart.
 */
namespace GALDALOR.BRIX.BRUM
{
	using System;
	using System.Data;
	using GALDALOR.BRIX.BRUM.DA;
	/// <summary>
	/// <p>Description: ProposedTaskMapper.</p> 
	/// <p>Project: BRUM</p> 
	/// </summary>
	public class ProposedTaskMapper : AbstractTaskMapper
	{
		/// <summary>
		/// The new modifier hides the base class's TYPE_CODE, and TypeCode returns this value.
		/// </summary>
		public new const string TYPE_CODE = "p";

		/// <summary>
		/// TheTaskMapper
		/// </summary>
		public override string TypeCode
		{
			get
			{
			    return ProposedTaskMapper.TYPE_CODE;
			}
		}

		/// <summary>
		/// ProposedTaskMapper
		/// </summary>
		/// <param name="dataSetHolder">dataSetHolder</param>
		/// <param name="mapperRegistry">mapperRegistry</param>
		public ProposedTaskMapper(PlanningDataSetHolder dataSetHolder,MapperRegistry mapperRegistry) : base(dataSetHolder,mapperRegistry)
		{
		}

		/// <summary>
		/// Find
		/// </summary>
		/// <param name="oid">oid</param>
		/// <param name="reader">reader</param>
		/// <returns>ProposedTask</returns>
		public new ProposedTask Find(System.Guid oid,IDataReader reader) 
		{
			// Because this Find is declared new, a call through an AbstractTaskMapper reference
			// reaches the base method instead. All field assignments in DoLoad happen between
			// MarkLoading and MarkLoaded.
			ProposedTask task = (ProposedTask) this.CreateBusinessObject(oid);
			task.MarkLoading();
			this.DoLoad(task, reader);
			task.MarkLoaded();
			return task;
		}

		/// <summary>
		/// Find
		/// </summary>
		/// <param name="oid">oid</param>
		/// <param name="row">row</param>
		/// <returns>ProposedTask</returns>
		public ProposedTask Find(System.Guid oid,DataRow row)
		{
		    ProposedTask task = (ProposedTask)this.CreateBusinessObject(oid);
		    task.MarkLoading();
		    DoLoad(task,row);
		    task.MarkLoaded();
		    return task;
		}


		/// <summary>
		/// CreateBusinessObject
		/// </summary>
		/// <param name="oid">oid</param>
		/// <returns>IBusinessObject</returns>
		public override IBusinessObject CreateBusinessObject(System.Guid oid) 
		{
			TaskFactory factory = TaskFactory.GetInstance();
			return factory.CreateProposedTask(oid,MapperRegistry.UnitOfWork);
		}

		/// <summary>
		/// DoLoad
		/// </summary>
		/// <param name="bo">bo</param>
		/// <param name="reader">reader</param>
		public override void DoLoad(BusinessObject bo, IDataReader reader) 
		{
			// Columns are read by ordinal, so the result set must return them in exactly the order
			// these indexes assume. The DataRow overload below reads the same fields by name.
			ProposedTask task = (ProposedTask)bo;

			task.ProposedOn = (DateTime) reader[3];
			// Which window columns are null selects the window kind. Start and end both set give
			// an absolute TimeWindow; only end gives a RelativeTimeWindow anchored on end; only
			// start gives a RelativeMilestoneTimeWindow anchored on start. If neither is set, this
			// method does not assign TimeWindow at all.
			object start = reader[17];
			object end = reader[18];

			if (end != System.DBNull.Value && start != System.DBNull.Value)
				task.TimeWindow = new TimeWindow((DateTime)start, (DateTime)end);
			else if (end != System.DBNull.Value)
				task.TimeWindow = new RelativeTimeWindow((int)reader[41], (int)reader[42], (DateTime)end);
			else if (start != System.DBNull.Value)
			    task.TimeWindow = new RelativeMilestoneTimeWindow((int)reader[42], (DateTime)start);

			// Bottom-up end dates are applied only to an existing window. When both window columns
			// are null they are ignored, even if present.
			if (task.TimeWindow != null) 
			{
				object earliestEnd = reader[62];
				if (earliestEnd != DBNull.Value)
					task.TimeWindow.EarliestEndTimeWindowBottomUp = (DateTime) earliestEnd;
				object latestEnd = reader[63];
				if (latestEnd != DBNull.Value)
					task.TimeWindow.LatestEndTimeWindowBottomUp = (DateTime) latestEnd;
			}

			object estimatedStart = reader[15];
			object estimatedEnd = reader[16];
			if (estimatedEnd != DBNull.Value)
				task.EstimatedCompletedOn = (DateTime) estimatedEnd;
			if (estimatedStart != DBNull.Value)
				task.EstimatedImplementedOn = (DateTime) estimatedStart;

			// A party with a stored type code is looked up through FindByTypeCode, with the code
			// that Save takes from the party mapper's TypeCode. A null type code falls back to
			// Find by oid alone.
			object xProposedBy = reader[31];
			if(xProposedBy != DBNull.Value) 
			{
				object proposedBy_typeCode = reader[38];
				if (proposedBy_typeCode == System.DBNull.Value)
					task.ProposedBy = this.MapperRegistry.Party().Find(DataReaderMapper.GetGuid(xProposedBy));
				else
					task.ProposedBy = this.MapperRegistry.Party().FindByTypeCode(DataReaderMapper.GetGuid(xProposedBy), proposedBy_typeCode.ToString());
			}

			object xProposedImplementedBy = reader[57];
			if (xProposedImplementedBy != DBNull.Value) 
			{
				object proposedImplementedBy_typeCode = reader[58];
				if (proposedImplementedBy_typeCode == System.DBNull.Value)
					task.ProposedImplementedBy = MapperRegistry.Party().Find(DataReaderMapper.GetGuid(xProposedImplementedBy));
				else
					task.ProposedImplementedBy = this.MapperRegistry.Party().FindByTypeCode(DataReaderMapper.GetGuid(xProposedImplementedBy), proposedImplementedBy_typeCode.ToString());
			}

			object cost = reader[19];
			// The cost is built only when both the amount and the currency are present. rCurrency
			// is read by name, unlike most columns here.
			if (cost != System.DBNull.Value && reader["rCurrency"] != System.DBNull.Value)
				task.ProposedCost = new Money((decimal) cost, MapperRegistry.Currency().Find((Guid) reader["rCurrency"]), task);

			// For the Oracle data source these values are read by name, converted through their
			// string form, and the implemented flag is recognised by the text "1". Other sources
			// read them by ordinal and cast directly to double and bool.
			if (MapperRegistry.DataSource == DataSource.Oracle)
			{
			    task.ProposedManHoursBottomUp = Convert.ToDouble(reader["mProposedManhoursBottomUp"].ToString());
				task.ProposedManHoursTopDown = Convert.ToDouble(reader["mProposedManhoursTopDown"].ToString());
			    // An implemented task always reports 100 percent, whatever percentage is stored.
			    // Save writes the percentage only while the task is not implemented.
			    if (reader["mIsImplemented"].ToString() == "1")
			    {
			        task.PercentageComplete = 100;
			    }
			    else
			    {
                    if (reader["mPercentageComplete"] != System.DBNull.Value)
                        task.PercentageComplete = Convert.ToDouble(reader["mPercentageComplete"].ToString());
			    }
			}
			else
			{
				task.ProposedManHoursBottomUp = (double)reader[47];
				task.ProposedManHoursTopDown = (double)reader[48];
			    if ((bool)reader[13])
			    {
			        task.PercentageComplete = 100;
			    }
				else
				{
					object percent = reader[22];
					if (percent != System.DBNull.Value)
						task.PercentageComplete = (double) percent;
				}
			}

			// A null comment column becomes an empty string, because DBNull's ToString returns
			// String.Empty.
			task.Comment = reader[4].ToString();

			object xName = reader[45];
			if (xName != DBNull.Value)
				task.ProposedByName = xName.ToString();

			// Plan references are attached using the task's oid taken from the reader.
			LoadPlans(task,DataReaderMapper.GetGuid(reader));
		}

		/// <summary>
		/// DoLoad
		/// </summary>
		/// <param name="obj">obj</param>
		/// <param name="row">row</param>
		public override void DoLoad(IBusinessObject obj, DataRow row)
		{
		    ProposedTask task = (ProposedTask)obj;
		    // The row must be a typed PlanningData CTask row; the cast throws for any other
		    // DataRow.
		    GALDALOR.BRIX.BRUM.DA.PlanningData.CTask r=(GALDALOR.BRIX.BRUM.DA.PlanningData.CTask)row;

		    task.ProposedOn = r.mProposedOn;
		            
		    // Applies the same null-pattern rule as the reader overload. For the milestone kind it
		    // reads mRelativeStartTime.
		    if(!r.IsmEndTimeWindowNull()  & !r.IsmStartTimeWindowNull())
		        task.TimeWindow = new TimeWindow(r.mStartTimeWindow,r.mEndTimeWindow);
		    else if (!r.IsmEndTimeWindowNull())
		        task.TimeWindow = new RelativeTimeWindow(r.mRelativeStartTime, r.mRelativeEndTime, r.mEndTimeWindow);
		    else if (!r.IsmStartTimeWindowNull())
		        task.TimeWindow = new RelativeMilestoneTimeWindow(r.mRelativeStartTime, r.mStartTimeWindow);
                    
		    
		    if (task.TimeWindow  != null) 
		    {		
		        if (!r.IsmEarliestEndTimeWindowBottomUpNull())
		            task.TimeWindow.EarliestEndTimeWindowBottomUp = r.mEarliestEndTimeWindowBottomUp;
		        
		        if (!r.IsmLatestEndTimeWindowBottomUpNull())
		            task.TimeWindow.LatestEndTimeWindowBottomUp = r.mLatestEndTimeWindowBottomUp ; 
		    }
		            
		    if (!r.IsmEstimatedCompletedOnNull())
		        task.EstimatedCompletedOn = r.mEstimatedCompletedOn;
		    
		    if (!r.IsmEstimatedImplementedOnNull())
		        task.EstimatedImplementedOn = r.mEstimatedImplementedOn;
		    
		    if(!r.IsrProposedByNull()) 
		    {
		        
		        if (r.IsmProposedBy_TypeCodeNull())
		            task.ProposedBy = this.MapperRegistry.Party().Find(r.rProposedBy);
		        else
		            task.ProposedBy = MapperRegistry.Party().FindByTypeCode(r.rProposedBy, r.mProposedBy_TypeCode);
		    }

		    if(!r.IsrProposedImplementedByNull()) 
		    {
		        if (r.IsmProposedImplementedBy_TypeCodeNull())
		            task.ProposedImplementedBy = MapperRegistry.Party().Find(r.rProposedImplementedBy);
		        else
		            task.ProposedImplementedBy = MapperRegistry.Party().FindByTypeCode(r.rProposedImplementedBy, r.mProposedImplementedBy_TypeCode);   
		    }

		    if(!r.IsmProposedCostAmountNull() && !r.IsrCurrencyNull())
                task.ProposedCost = new Money(r.mProposedCostAmount, MapperRegistry.Currency().Find(r.rCurrency), task);

			task.ProposedManHoursBottomUp = r.mProposedManhoursBottomUp;
			task.ProposedManHoursTopDown  = r.mProposedManhoursTopDown;
		    // As in the reader overload, the implemented flag overrides any stored percentage with
		    // 100.
		    if (r.mIsImplemented)
		    {
		        task.PercentageComplete = 100;
		    }
		    else
		    {
                if (!r.IsmPercentageCompleteNull())
                    task.PercentageComplete = r.mPercentageComplete;
		    }

		    task.Comment=r.mProposedComment;
		            
		    if(!r.IsmProposedByNameNull())
		        task.ProposedByName = r.mProposedByName;
		    // The oid comes from the C_OID column by name, not from the typed row accessors.
		    LoadPlans(task,(Guid)row["C_OID"]);
		}

		/// <summary>
		/// LoadPlans
		/// </summary>
		/// <param name="proposedTask">proposedTask</param>
		/// <param name="oid">oid</param>
		public void LoadPlans(IProposedTask proposedTask, Guid oid) 
		{
		    // Sets up a loader over the reference mapper and this mapper's cache. It loads
		    // references for this task's oid through the SPXBMR_PlanReference procedure into table
		    // CReference, sorted by rReferencedTask, and is attached to the task's References
		    // collection.
		    CollectionLoader<Plan.Reference> loader = new CollectionLoader<Plan.Reference>(MapperRegistry.Reference(), Cache);
		    loader.StoredProcedure="SPXBMR_PlanReference";
		    loader.Reference = oid;
		    loader.TableName="CReference";
		    loader.CollectionSort = "rReferencedTask";
		    loader.Attach(proposedTask.References);
		}

		/// <summary>
		/// Save
		/// </summary>
		/// <param name="obj">obj</param>
		/// <param name="row">row</param>
		public override void Save(IBusinessObject obj, DataRow row)
		{
			GALDALOR.BRIX.BRUM.DA.PlanningData.CTask dataRow = (GALDALOR.BRIX.BRUM.DA.PlanningData.CTask)row;
		    ProposedTask task = (ProposedTask)obj;
		    // Every save flags the row as proposed, whatever it held before.
		    dataRow.mIsProposed = true;
		    dataRow.mProposedOn = task.ProposedOn;
		    if (task.TimeWindow != null)
		    {
		        // Each window kind gets a distinct null pattern that DoLoad reads back: relative
		        // windows keep only the end column, milestone windows only the start column, and
		        // absolute windows both. A date whose Date has zero ticks, such as
		        // default(DateTime), is stored as null. For example, a RelativeTimeWindow with an
		        // unset RelativeToDate saves both columns as null and reloads with no time window.
		        if(task.TimeWindow is RelativeTimeWindow)
		        {
		            RelativeTimeWindow relativeTimeWindow = task.TimeWindow as RelativeTimeWindow;
			        if (relativeTimeWindow.RelativeToDate.Date.Ticks > 0)
		                dataRow.mEndTimeWindow = relativeTimeWindow.RelativeToDate;
		            else
		                dataRow.SetmEndTimeWindowNull();
		            dataRow.SetmStartTimeWindowNull();
		            dataRow.mRelativeStartTime = relativeTimeWindow.RelativeStart;
		            dataRow.mRelativeEndTime = relativeTimeWindow.RelativeEnd;
		        }
		        else if(task.TimeWindow is RelativeMilestoneTimeWindow)
		        {
		            RelativeMilestoneTimeWindow relativeTimeWindow = task.TimeWindow as RelativeMilestoneTimeWindow;
		            if (relativeTimeWindow.MilestoneDate.Date.Ticks > 0)
		                dataRow.mStartTimeWindow = relativeTimeWindow.MilestoneDate;
		            else
		                dataRow.SetmStartTimeWindowNull();
		            dataRow.SetmEndTimeWindowNull();
		            dataRow.mRelativeStartTime = relativeTimeWindow.RelativeDays;
		            // RelativeDays goes into both relative columns. The reader overload and the
		            // row overload of DoLoad therefore get the same value, even though they read
		            // different columns for the milestone kind.
		            dataRow.mRelativeEndTime = relativeTimeWindow.RelativeDays;
		        }
		        else
		        {
		            // An absolute window is kept only when both ends are set. If either end has
		            // zero ticks, both columns are cleared and the task reloads with no window at
		            // all.
		            if (task.TimeWindow.EndTimeWindow.Ticks > 0 && task.TimeWindow.StartTimeWindow.Ticks > 0)
		            {
		            dataRow.mEndTimeWindow = task.TimeWindow.EndTimeWindow;
		            dataRow.mStartTimeWindow = task.TimeWindow.StartTimeWindow;
		            }
		            else
		            {
		                dataRow.SetmEndTimeWindowNull();
		                dataRow.SetmStartTimeWindowNull();
		            }
		        }
		        
		        // Zero ticks marks an unset bottom-up date and is stored as null. DoLoad assigns
		        // these only when the column is not null.
		        if(task.TimeWindow.EarliestEndTimeWindowBottomUp.Ticks>0)
		            dataRow.mEarliestEndTimeWindowBottomUp = task.TimeWindow.EarliestEndTimeWindowBottomUp;
		        else
		            dataRow.SetmEarliestEndTimeWindowBottomUpNull(); 
		        
		        if (task.TimeWindow.LatestEndTimeWindowBottomUp.Ticks > 0)
                    dataRow.mLatestEndTimeWindowBottomUp = task.TimeWindow.LatestEndTimeWindowBottomUp;
                else
                    dataRow.SetmLatestEndTimeWindowBottomUpNull();
		    }
		    // Estimated dates follow the same convention: a DateTime with zero ticks is saved as
		    // null.
		    if (task.EstimatedCompletedOn.Ticks != 0)
		        dataRow.mEstimatedCompletedOn = task.EstimatedCompletedOn;
		    else
		        dataRow.SetmEstimatedCompletedOnNull();

		    if (task.EstimatedImplementedOn.Ticks != 0)
		        dataRow.mEstimatedImplementedOn = task.EstimatedImplementedOn;
		    else
		        dataRow.SetmEstimatedImplementedOnNull();

		    // The party mapper's type code is stored beside the oid so DoLoad can call
		    // FindByTypeCode. When the party is null, only the reference column is cleared; DoLoad
		    // checks that column first and skips the type code.
		    if (task.ProposedBy != null)
		    {
		        dataRow.rProposedBy=task.ProposedBy.Oid;
		        dataRow.mProposedBy_TypeCode = MapperRegistry.Party().MapperFor(task.ProposedBy).TypeCode;
		    }
		    else
		        dataRow.SetrProposedByNull();

		    if (task.ProposedImplementedBy != null)
		    {
		        dataRow.rProposedImplementedBy=task.ProposedImplementedBy.Oid;
		        dataRow.mProposedImplementedBy_TypeCode = MapperRegistry.Party().MapperFor(task.ProposedImplementedBy).TypeCode;
		    }
            else
                dataRow.SetrProposedImplementedByNull();


		    // When there is no cost, the amount column is cleared; rCurrency is shared with the
		    // implemented and concluded costs on the same row and is left as it is.
		    if (task.ProposedCost != null)
		    {
		        dataRow.mProposedCostAmount = task.ProposedCost.Amount;
		        dataRow.rCurrency = task.ProposedCost.Unit.Oid;
		    }
		    else
		        dataRow.SetmProposedCostAmountNull();
		    dataRow.mProposedManhoursBottomUp = task.ProposedManHoursBottomUp;
		    dataRow.mProposedManhoursTopDown = task.ProposedManHoursTopDown;
		            
		    // The percentage is left untouched for implemented tasks, since their loaded value is
		    // forced to 100 anyway.
		    if (!(task).isImplemented()) dataRow.mPercentageComplete = task.PercentageComplete;
		    dataRow.mProposedComment = task.Comment;
		    dataRow.mProposedByName = task.ProposedByName;
		}
	}
}
