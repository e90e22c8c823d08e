using System;
using System.Data;

using GALDALOR.BRIX.BRUM.DA;
using CTask = GALDALOR.BRIX.BRUM.DA.PlanningData.CTask;
using CProtocol = GALDALOR.BRIX.BRUM.DA.PlanningKnownledgeData.CProtocol;

namespace GALDALOR.BRIX.BRUM
{
    /// <summary>
    /// A mapper for class <see cref="ConcludedTask"/>
    /// </summary>
    public class  ConcludedTaskMapper: AbstractTaskMapper
    {
        /// <summary>
        /// Type code
        /// </summary>
        public const string TYPE_CODE = "c";

        /// <summary>
        /// Type code
        /// </summary>
        public override string TypeCode { get { return TYPE_CODE; } }

        #region Constructor

		/// <summary>
		/// Creates a new instance of the ConcludedTaskMapper class
		/// </summary>
		/// <param name="dataSetHolder"></param>
		/// <param name="mapperRegistry"></param>
        public ConcludedTaskMapper(PlanningDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) { }

        #endregion

        #region Find
        
        /// <summary>
		/// Finds a storable of type <see cref="ConcludedTask"/> using an oid and a datareader
		/// </summary>
		/// <param name="oid"></param>
		/// <param name="reader"></param>
        public ConcludedTask Find(Guid oid, IDataReader reader)
        {
            // The object is marked as loading while its fields are set and as loaded afterwards;
            // this same bracket is used in every Find below.
            ConcludedTask storable = (ConcludedTask)CreateBusinessObject(oid);
            storable.MarkLoading();
            DoLoad(storable, reader);
            storable.MarkLoaded();
            return storable;
        }
        
        /// <summary>
        /// Finds a storable of type <see cref="ConcludedTask"/> using an oid and a datarow
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="row"></param>
        public ConcludedTask Find(Guid oid, DataRow row)
        {
            ConcludedTask storable = (ConcludedTask)CreateBusinessObject(oid);
            storable.MarkLoading();
            DoLoad(storable, row);
            storable.MarkLoaded();
            return storable;
        }

        #endregion

        #region CreateBusinessObject

        /// <summary>
        /// Create a <see cref="ConcludedTask"/>, using the given oid
        /// </summary>
        /// <param name="oid"></param>
        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            return new ConcludedTask(oid, MapperRegistry.UnitOfWork);
        }
        
        #endregion

		#region DoLoad

        /// <summary>
        /// Loads the specified <see cref="ConcludedTask"/> using the given datareader
        /// </summary>
        /// <param name="bo">The storable to be loaded</param>
        /// <param name="reader">The datareader used to load the storable</param>
        public override void DoLoad(BusinessObject bo, IDataReader reader)
        {
            ConcludedTask storable = (ConcludedTask)bo;

            // Mandatory fields
            storable.ConcludedOn = (DateTime)reader["mCompletedOn"];
            storable.ConcludedComment = (string)reader["mCompletedComment"];

            // Optional fields
            if (reader["rCompletedBy"] != DBNull.Value)
            {
                if (reader["mCompletedBy_TypeCode"] == DBNull.Value)
                {
                    storable.ConcludedBy = MapperRegistry.Party().Find((Guid)reader["rCompletedBy"]);
                }
                else
                {
                    storable.ConcludedBy = MapperRegistry.Party().FindByTypeCode((Guid)reader["rCompletedBy"], (string)reader["mCompletedBy_TypeCode"]);
                }
            }

            // Money needs both an amount and a currency; rCurrency is a single column shared by
            // all cost kinds on the task row.
            if (reader["mCompletedCostAmount"] != DBNull.Value && reader["rCurrency"] != DBNull.Value)
            {
                storable.ConcludedCost = new Money((decimal)reader["mCompletedCostAmount"], MapperRegistry.Currency().Find((Guid)reader["rCurrency"]));
            }
            else if (!(reader["mCompletedCostAmount"] == DBNull.Value)) // Leave cost empty, continue with manhours
            {
                storable.ConcludedManHours =  (double)(decimal)reader["mCompletedCostAmount"];
            }
        }
        
        /// <summary>
        /// Loads the specified <see cref="ConcludedTask"/> using the given rows
        /// </summary>
        /// <param name="obj">The storable to be loaded</param>
        /// <param name="row">The rows used to load the storable</param>
        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            ConcludedTask storable = (ConcludedTask)obj;
            CTask cTaskRow = (CTask)row;

            // Mandatory fields
            storable.ConcludedOn = cTaskRow.mCompletedOn;
            storable.ConcludedComment = cTaskRow.mCompletedComment;

            // Optional fields
            if (!cTaskRow.IsrCompletedByNull())
            {
                if (cTaskRow.IsmCompletedBy_TypeCodeNull())
                {
                    storable.ConcludedBy = MapperRegistry.Party().Find(cTaskRow.rCompletedBy);
                }
                else
                {
                    storable.ConcludedBy = MapperRegistry.Party().FindByTypeCode(cTaskRow.rCompletedBy, cTaskRow.mCompletedBy_TypeCode);
                }
            }

            // The cost column is shared. With a currency it holds money, and without one it holds
            // man-hours. This branch must stay in sync with Save, which writes man-hours into the
            // same column when there is no cost.
            if (!cTaskRow.IsmCompletedCostAmountNull() && !cTaskRow.IsrCurrencyNull())
            {
                storable.ConcludedCost = new Money(cTaskRow.mCompletedCostAmount, MapperRegistry.Currency().Find(cTaskRow.rCurrency));
            }
            else if (!cTaskRow.IsmCompletedCostAmountNull()) // Leave cost empty, continue with manhours
            {
                storable.ConcludedManHours = (double)cTaskRow.mCompletedCostAmount;
            }
        }
        
        #endregion

        #region Save

        /// <summary>
        /// Saves the specified <see cref="ConcludedTask"/> using the given row
        /// </summary>
        /// <param name="obj">The storable to be saved</param>
        /// <param name="row">The data row to used to save</param>
        public override void Save(IBusinessObject obj, DataRow row)
        {
            CTask cTaskRow = (CTask)row;

            // Saving through this mapper always marks the row as completed and sets the percentage
            // to 100, whatever the task held before.
            cTaskRow.mIsCompleted = true;

            ConcludedTask storable = (ConcludedTask)obj;
            cTaskRow.mCompletedOn = storable.ConcludedOn;
            cTaskRow.mCompletedComment = storable.ConcludedComment;

            if (storable.ConcludedBy != null)
            {
                // The type code is stored next to the oid so the loaders can pick the right party
                // mapper.
                cTaskRow.rCompletedBy = storable.ConcludedBy.Oid;
                cTaskRow.mCompletedBy_TypeCode = MapperRegistry.Party().MapperFor(storable.ConcludedBy).TypeCode;
            }

            if (storable.ConcludedCost != null)
            {
                cTaskRow.mCompletedCostAmount = storable.ConcludedCost.Amount;
                cTaskRow.rCurrency = storable.ConcludedCost.Unit.Oid;
            }
            else // save manhours
            {
                // Without a cost, man-hours go into the cost column and rCurrency is left unset;
                // the loaders read the column as man-hours only when the currency is null.
                cTaskRow.mCompletedCostAmount = (decimal) storable.ConcludedManHours;
            }

            // A concluded task counts as fully done, and ImplementedTaskMapper also reads
            // mIsCompleted as 100 percent.
            cTaskRow.mPercentageComplete = 100;
        }
        #endregion
    }

    /// <summary>
    /// A mapper for class <see cref="ImplementedTask"/>
    /// </summary>
    public class  ImplementedTaskMapper: AbstractTaskMapper
    {
        /// <summary>
        /// Type code
        /// </summary>
        public const string TYPE_CODE = "i";

        /// <summary>
        /// Type code
        /// </summary>
        public override string TypeCode { get { return TYPE_CODE; } }

        #region Constructor

		/// <summary>
		/// Creates a new instance of the ImplementedTaskMapper class
		/// </summary>
		/// <param name="dataSetHolder"></param>
		/// <param name="mapperRegistry"></param>
        public ImplementedTaskMapper(PlanningDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) { }

        #endregion

        #region Find
        
        /// <summary>
		/// Finds a storable of type <see cref="ImplementedTask"/> using an oid and a datareader
		/// </summary>
		/// <param name="oid"></param>
		/// <param name="reader"></param>
        public ImplementedTask Find(Guid oid, IDataReader reader)
        {
            ImplementedTask storable = (ImplementedTask)CreateBusinessObject(oid);
            storable.MarkLoading();
            DoLoad(storable, reader);
            storable.MarkLoaded();
            return storable;
        }
        
        /// <summary>
        /// Finds a storable of type <see cref="ImplementedTask"/> using an oid and a datarow
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="row"></param>
        public ImplementedTask Find(Guid oid, DataRow row)
        {
            ImplementedTask storable = (ImplementedTask)CreateBusinessObject(oid);
            storable.MarkLoading();
            DoLoad(storable, row);
            storable.MarkLoaded();
            return storable;
        }

        #endregion

        #region CreateBusinessObject

        /// <summary>
        /// Create a <see cref="ImplementedTask"/>, using the given oid
        /// </summary>
        /// <param name="oid"></param>
        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            // Implemented tasks are built through the factory instead of a constructor call.
            TaskFactory factory = TaskFactory.GetInstance();
            return factory.CreateImplementedTask(oid, MapperRegistry.UnitOfWork);
        }
        
        #endregion

		#region DoLoad

        /// <summary>
        /// Loads the specified <see cref="ImplementedTask"/> using the given datareader
        /// </summary>
        /// <param name="bo">The storable to be loaded</param>
        /// <param name="reader">The datareader used to load the storable</param>
        public override void DoLoad(BusinessObject bo, IDataReader reader)
        {
            ImplementedTask storable = (ImplementedTask)bo;

            // Mandatory fields
            storable.ImplementedOn = (DateTime)reader["mImplementedOn"];
            storable.Comment = (string)reader["mImplementedComment"];

            // Optional fields
            if (reader["rImplementedBy"] != DBNull.Value)
            {
                if (reader["mImplementedBy_TypeCode"] == DBNull.Value)
                {
                    storable.ImplementedBy = MapperRegistry.Party().Find((Guid)reader["rImplementedBy"]);
                }
                else
                {
                    storable.ImplementedBy = MapperRegistry.Party().FindByTypeCode((Guid)reader["rImplementedBy"], (string)reader["mImplementedBy_TypeCode"]);
                }

            }

            // Without a currency the cost stays null; unlike concluded tasks, the amount is not
            // read as man-hours.
            if (reader["mImplementedCostAmount"] != DBNull.Value && reader["rCurrency"] != DBNull.Value)
            {
                storable.ImplementedCost = new Money((decimal)reader["mImplementedCostAmount"], MapperRegistry.Currency().Find((Guid)reader["rCurrency"]));
            }

            // These four columns are read without null checks and must hold values.
            storable.ImplementedManHoursBottomUp = (double)reader["mImplementedManhoursBottomUp"];
            storable.ImplementedManHoursTopDown = (double)reader["mImplementedManhoursTopDown"];
            storable.EstimatedRemainingManhoursBottomUp = (double)reader["mEstimatedRemainingManhoursBottomUp"];
            storable.EstimatedRemainingManhoursTopDown = (double)reader["mEstimatedRemainingManhoursTopDown"];

            // A completed row always reads as 100 percent top-down, and the stored percentages are
            // ignored. The bottom-up value is then left at whatever the new object held.
            if ((bool)reader["mIsCompleted"])
            {
                storable.PercentageCompleteTopDown = 100;
            }
            else
            {
                if (!(reader["mPercentageComplete"] == DBNull.Value))
                    storable.PercentageCompleteTopDown = (double)reader["mPercentageComplete"];

                if (!(reader["mPercentageCompleteBottomUp"] == DBNull.Value))
                    storable.PercentageCompleteBottomUp = (double)reader["mPercentageCompleteBottomUp"];
            }
            
            // Null leaves acceptance undetermined rather than false.
            if (!(reader["mIsAccepted"] == DBNull.Value))
            {
                storable.IsAccepted = (bool)reader["mIsAccepted"];
            }
        }
        
        /// <summary>
        /// Loads the specified <see cref="ImplementedTask"/> using the given rows
        /// </summary>
        /// <param name="obj">The storable to be loaded</param>
        /// <param name="row">The rows used to load the storable</param>
        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            ImplementedTask storable = (ImplementedTask)obj;
            CTask cTaskRow = (CTask)row;

            // Mandatory fields
            storable.ImplementedOn = cTaskRow.mImplementedOn;
            storable.Comment = cTaskRow.mImplementedComment;

            // Optional fields
            if (!cTaskRow.IsrImplementedByNull())
            {
                if (cTaskRow.IsmImplementedBy_TypeCodeNull())
                {
                    storable.ImplementedBy = MapperRegistry.Party().Find(cTaskRow.rImplementedBy);
                }
                else
                {
                    storable.ImplementedBy = MapperRegistry.Party().FindByTypeCode(cTaskRow.rImplementedBy, cTaskRow.mImplementedBy_TypeCode);
                }
            }

            if (!cTaskRow.IsmImplementedCostAmountNull() && !cTaskRow.IsrCurrencyNull())
            {
                storable.ImplementedCost = new Money(cTaskRow.mImplementedCostAmount, MapperRegistry.Currency().Find(cTaskRow.rCurrency));
            }

            storable.ImplementedManHoursBottomUp = cTaskRow.mImplementedManhoursBottomUp;
            storable.ImplementedManHoursTopDown = cTaskRow.mImplementedManhoursTopDown;
            storable.EstimatedRemainingManhoursBottomUp = cTaskRow.mEstimatedRemainingManhoursBottomUp;
            storable.EstimatedRemainingManhoursTopDown = cTaskRow.mEstimatedRemainingManhoursTopDown;
            
            // Same rule as the reader path: completion overrides the stored percentages.
            if (cTaskRow.mIsCompleted)
            {
                storable.PercentageCompleteTopDown = 100;
            }
            else
            {
                if (!cTaskRow.IsmPercentageCompleteNull())
                    storable.PercentageCompleteTopDown = cTaskRow.mPercentageComplete;

                if (!cTaskRow.IsmPercentageCompleteBottomUpNull())
                    storable.PercentageCompleteBottomUp = cTaskRow.mPercentageCompleteBottomUp;
            }
            
            // A null column leaves IsAccepted unset, matching the null written by Save.
            if (!cTaskRow.IsmIsAcceptedNull())
                storable.IsAccepted = cTaskRow.mIsAccepted;
        }
        
        #endregion

        #region Save

        /// <summary>
        /// Saves the specified <see cref="ImplementedTask"/> using the given row
        /// </summary>
        /// <param name="obj">The storable to be saved</param>
        /// <param name="row">The data row to used to save</param>
        public override void Save(IBusinessObject obj, DataRow row)
        {
            CTask cTaskRow = (CTask)row;

            cTaskRow.mIsImplemented = true;

            ImplementedTask storable = (ImplementedTask)obj;
            // A default DateTime has zero ticks and is taken as "not set", so the current local
            // time is stored in its place.
            if (storable.ImplementedOn.Ticks > 0)
                cTaskRow.mImplementedOn = storable.ImplementedOn;
            else
                cTaskRow.mImplementedOn = DateTime.Now;

            cTaskRow.mImplementedComment = storable.Comment;

            if (storable.ImplementedBy != null)
            {
                cTaskRow.rImplementedBy = storable.ImplementedBy.Oid;
                cTaskRow.mImplementedBy_TypeCode = MapperRegistry.Party().MapperFor(storable.ImplementedBy).TypeCode;
            }

            // With no cost, the amount and currency columns are left as they were.
            if (storable.ImplementedCost != null)
            {
                cTaskRow.mImplementedCostAmount = storable.ImplementedCost.Amount;
                cTaskRow.rCurrency = storable.ImplementedCost.Unit.Oid;
            }

            cTaskRow.mImplementedManhoursBottomUp = storable.ImplementedManHoursBottomUp;
            cTaskRow.mImplementedManhoursTopDown = storable.ImplementedManHoursTopDown;
            cTaskRow.mEstimatedRemainingManhoursBottomUp = storable.EstimatedRemainingManhoursBottomUp;
            cTaskRow.mEstimatedRemainingManhoursTopDown = storable.EstimatedRemainingManhoursTopDown;

            // Top-down is stored in the plain percentage column, which the loaders read back as
            // top-down.
            cTaskRow.mPercentageComplete = storable.PercentageCompleteTopDown;
            cTaskRow.mPercentageCompleteBottomUp = storable.PercentageCompleteBottomUp;
            // Always cleared on save, whatever the row held.
            cTaskRow.mImplementedAt = "";

            // A nullable acceptance keeps three states; null is stored as a database null rather
            // than false.
            if (storable.IsAccepted.HasValue)
                cTaskRow.mIsAccepted = storable.IsAccepted.Value;
            else
                cTaskRow.SetmIsAcceptedNull();
        }
        #endregion
    }

    /// <summary>
    /// A mapper for class <see cref="SoftwareProtocol"/>
    /// </summary>
    public class  SoftwareProtocolMapper: AbstractProtocolMapper, ISoftwareProtocolFinder
    {
        /// <summary>
        /// Type code
        /// </summary>
        public const string TYPE_CODE = "s";

        /// <summary>
        /// Type code
        /// </summary>
        public override string TypeCode { get { return TYPE_CODE; } }

        #region Constructor

		/// <summary>
		/// Creates a new instance of the SoftwareProtocolMapper class
		/// </summary>
		/// <param name="dataSetHolder"></param>
		/// <param name="mapperRegistry"></param>
        public SoftwareProtocolMapper(PlanningKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) { }

        #endregion

        #region FindByCode

        /// <summary>
        /// Finds a <see cref="SoftwareProtocol"/>, using the given oid
        /// </summary>
        /// <param name="oid"></param>
        public SoftwareProtocol Find(Guid oid)
        {
            return (SoftwareProtocol)AbstractFind(oid);
        }

        /// <summary>
        /// Finds a <see cref="SoftwareProtocol"/>, using the given name
        /// </summary>
        /// <param name="name"></param>
        public SoftwareProtocol Find(string name)
        {
            // Objects created in this unit of work are not in the data set yet, so they are
            // searched first by exact, case-sensitive name.
            foreach (Object obj in MapperRegistry.UnitOfWork.NewObjects.Values)
                    if (obj is SoftwareProtocol)
                        if (String.Compare((obj as SoftwareProtocol).Name, name) == 0)
                            return obj as SoftwareProtocol;

            // The first lookup uses only the rows already in the data set; the holder is filled
            // only when that misses, and the lookup is tried once more.
            DataRow row = FindRow(name);
            if (row != null)
                return AbstractFind((Guid)row["C_OID"]) as SoftwareProtocol;
            else
            {
                // lazy fill...
                if (!PlanningKnownledgeDataSetHolder.Filled)
                    PlanningKnownledgeDataSetHolder.Fill();
                
                row = FindRow(name);
                if (row != null)
                    return AbstractFind((Guid)row["C_OID"]) as SoftwareProtocol;
                else
                    return null;
            }
        }

        /// <summary>
        /// Finds a <see cref="SoftwareProtocol"/>, using the given code
        /// </summary>
        /// <param name="code"></param>
        public SoftwareProtocol FindByCode(string code)
        {
            // New, unsaved protocols are matched first by exact, case-sensitive code.
            foreach (Object obj in MapperRegistry.UnitOfWork.NewObjects.Values)
                    if (obj is SoftwareProtocol)
                        if (String.Compare((obj as SoftwareProtocol).Code, code) == 0)
                            return obj as SoftwareProtocol;

            // Same lazy-fill order as the name lookup: cached rows, then one fill, then a second
            // try.
            DataRow row = FindRowByCode(code);
            if (row != null)
                return AbstractFind((Guid)row["C_OID"]) as SoftwareProtocol;
            else
            {
                // lazy fill...
                if (!PlanningKnownledgeDataSetHolder.Filled)
                    PlanningKnownledgeDataSetHolder.Fill();
                
                row = FindRowByCode(code);
                if (row != null)
                    return AbstractFind((Guid)row["C_OID"]) as SoftwareProtocol;
                else
                    return null;
            }
        }

        #endregion

        #region Load

        /// <summary>
        /// Create a <see cref="SoftwareProtocol"/>, using the given oid
        /// </summary>
        /// <param name="oid"></param>
        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
			return new SoftwareProtocol(oid, MapperRegistry.UnitOfWork);
        }
        #endregion

        #region DoLoad

        /// <summary>
        /// Loads the specified <see cref="SoftwareProtocol"/> using the given rows
        /// </summary>
        /// <param name="obj">The storable to be loaded</param>
        /// <param name="row">The rows used to load the storable</param>
        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            // The base fills the shared protocol fields first; the software fields below are then
            // added to them.
            base.DoLoad(obj, row);

            CProtocol cProtocolRow = (CProtocol)row;
            SoftwareProtocol storable = (SoftwareProtocol)obj;

            // Null columns leave the property at its constructed default.
            if (!cProtocolRow.IsmActivationRuleNull())
                storable.ActivationRule = cProtocolRow.mActivationRule;
            
            if (!cProtocolRow.IsmIsNestedNull())
                storable.IsNested = cProtocolRow.mIsNested;

            if (!cProtocolRow.IsmGetExpressionNull())
                storable.GetExpression = cProtocolRow.mGetExpression;

            if (!cProtocolRow.IsmIsAttributeNull())
                storable.IsAttribute = cProtocolRow.mIsAttribute;
        }
        #endregion

        #region Save

        /// <summary>
        /// Saves the specified <see cref="SoftwareProtocol"/> using the given row
        /// </summary>
        /// <param name="obj">The storable to be saved</param>
        /// <param name="row">The data row to used to save</param>
        public override void Save(IBusinessObject obj, DataRow row)
        {
            // The base writes the shared protocol columns first; subclasses then overwrite the get
            // expression, so this order matters.
            base.Save(obj, row);

            SoftwareProtocol storable = (SoftwareProtocol)obj;
            CProtocol cProtocolRow = (CProtocol)row;

            // A null activation rule is stored as a database null; the other three fields are
            // written as they are.
            if (storable.ActivationRule != null)
                cProtocolRow.mActivationRule = storable.ActivationRule;
            else
                cProtocolRow.SetmActivationRuleNull();

            cProtocolRow.mIsNested = storable.IsNested;
            cProtocolRow.mGetExpression = storable.GetExpression;
            cProtocolRow.mIsAttribute = storable.IsAttribute;
        }
        #endregion
    }

    /// <summary>
    /// A mapper for class <see cref="PlaceholderSoftwareProtocol"/>
    /// </summary>
    public class  PlaceholderSoftwareProtocolMapper: SoftwareProtocolMapper
    {
        /// <summary>
        /// Type code
        /// </summary>
        public new const string TYPE_CODE = "v";

        /// <summary>
        /// Type code
        /// </summary>
        public override string TypeCode { get { return TYPE_CODE; } }

        #region Constructor

		/// <summary>
		/// Creates a new instance of the PlaceholderSoftwareProtocolMapper class
		/// </summary>
		/// <param name="dataSetHolder"></param>
		/// <param name="mapperRegistry"></param>
        public PlaceholderSoftwareProtocolMapper(PlanningKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) { }

        #endregion

        #region Find
        
        /// <summary>
        /// Finds a <see cref="PlaceholderSoftwareProtocol"/>, using the given oid
        /// </summary>
        /// <param name="oid"></param>
        public new PlaceholderSoftwareProtocol Find(Guid oid)
        {
            return (PlaceholderSoftwareProtocol)AbstractFind(oid);
        }
        #endregion

        #region Load
        /// <summary>
        /// Create a <see cref="PlaceholderSoftwareProtocol"/>, using the given oid
        /// </summary>
        /// <param name="oid"></param>
        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
			return new PlaceholderSoftwareProtocol(oid, MapperRegistry.UnitOfWork);
        }
        #endregion

        #region DoLoad
        /// <summary>
        /// Loads the specified <see cref="PlaceholderSoftwareProtocol"/> using the given rows
        /// </summary>
        /// <param name="obj">The storable to be loaded</param>
        /// <param name="row">The rows used to load the storable</param>
        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            // The base sets GetExpression to the raw column text, and the parsing below then
            // replaces it.
            base.DoLoad(obj, row);

            CProtocol cProtocolRow = (CProtocol)row;
            PlaceholderSoftwareProtocol storable = (PlaceholderSoftwareProtocol)obj;
            
            if (!cProtocolRow.IsmSetExpressionNull())
            {
                // The column stores the expression and the numeric execute method in one string
                // joined by a semicolon, as written by Save below; for example "X;2" gives the
                // expression "X" and method value 2. Any other number of parts leaves both
                // properties unset.
                string[] expressions = cProtocolRow.mSetExpression.Split(';');
                
                if (expressions.Length == 2)
                    try
                    {
                        storable.SetExpression = expressions[0];
                        storable.SetExecuteMethod = (ExecuteMethod)Convert.ToInt32(expressions[1]);
                    }
                    catch
                    {
                        // A method part that is not a number is only logged, so one bad row does
                        // not stop the whole protocol from loading.
                        log.ErrorFormat("Error in mapping {0}", obj.Oid.ToString());
                    }
            }
            
            if (!cProtocolRow.IsmGetExpressionNull())
            {
                // The get column uses the same "expression;method" form; this replaces the plain
                // value that base.DoLoad has already copied into GetExpression.
                string[] expressions = cProtocolRow.mGetExpression.Split(';');

				if (expressions.Length == 2)
					try
					{
						storable.GetExpression = expressions[0];
						storable.GetExecuteMethod = (ExecuteMethod)Convert.ToInt32(expressions[1]);
					}
					catch
					{
						log.ErrorFormat("Error in mapping {0}", obj.Oid.ToString());
					}

            }
        }
        #endregion

        #region Save
        /// <summary>
        /// Saves the specified <see cref="PlaceholderSoftwareProtocol"/> using the given row
        /// </summary>
        /// <param name="obj">The storable to be saved</param>
        /// <param name="row">The data row to used to save</param>
        public override void Save(IBusinessObject obj, DataRow row)
        {
            // The base writes the raw get expression, and it is overwritten below in the combined
            // form.
            base.Save(obj, row);

            CProtocol cProtocolRow = (CProtocol)row;
            PlaceholderSoftwareProtocol storable = (PlaceholderSoftwareProtocol)obj;

            // Writes "expression;method", with the method as its integer value, so DoLoad can
            // split it back into two parts. An expression that itself holds a semicolon gives
            // three parts and is skipped on load.
            if (storable.SetExpression != null)
                cProtocolRow.mSetExpression = String.Format("{0};{1}", storable.SetExpression, ((int)storable.SetExecuteMethod).ToString());
            else
                cProtocolRow.SetmSetExpressionNull();

            // This overwrites the plain get expression that base.Save wrote, so it must stay after
            // the base call.
            if (storable.GetExpression != null)
                cProtocolRow.mGetExpression = String.Format("{0};{1}", storable.GetExpression, ((int)storable.GetExecuteMethod).ToString());
            else
                cProtocolRow.SetmGetExpressionNull();
        }
        #endregion
    }

    /// <summary>
    /// A mapper for class <see cref="Plan"/>
    /// </summary>
    public class  PlanMapper: AbstractTaskMapper
    {
        /// <summary>
        /// Type code
        /// </summary>
        public const string TYPE_CODE = "p";

        /// <summary>
        /// Type code
        /// </summary>
        public override string TypeCode { get { return TYPE_CODE; } }

        #region Constructor

		/// <summary>
		/// Creates a new instance of the PlanMapper class
		/// </summary>
		/// <param name="dataSetHolder"></param>
		/// <param name="mapperRegistry"></param>
        public PlanMapper(PlanningDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) { }

        #endregion

        #region Find
        
        /// <summary>
		/// Finds a storable of type <see cref="Plan"/> using an oid and a datareader
		/// </summary>
		/// <param name="oid"></param>
		/// <param name="reader"></param>
        public Plan Find(Guid oid, IDataReader reader)
        {
            Plan storable = (Plan)CreateBusinessObject(oid);
            storable.MarkLoading();
            DoLoad(storable, reader);
            storable.MarkLoaded();
            return storable;
        }
        
        /// <summary>
        /// Finds a storable of type <see cref="Plan"/> using an oid and a datarow
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="row"></param>
        public Plan Find(Guid oid, DataRow row)
        {
            Plan storable = (Plan)CreateBusinessObject(oid);
            storable.MarkLoading();
            DoLoad(storable, row);
            storable.MarkLoaded();
            return storable;
        }

        #endregion

        #region CreateBusinessObject

        /// <summary>
        /// Create a <see cref="Plan"/>, using the given oid
        /// </summary>
        /// <param name="oid"></param>
        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            return new Plan(oid, MapperRegistry.UnitOfWork);
        }
        
        #endregion

		#region DoLoad

        /// <summary>
        /// Loads the specified <see cref="Plan"/> using the given datareader
        /// </summary>
        /// <param name="bo">The storable to be loaded</param>
        /// <param name="reader">The datareader used to load the storable</param>
        public override void DoLoad(BusinessObject bo, IDataReader reader)
        {
            Plan storable = (Plan)bo;

            // references to tasks
            Guid oid = DataReaderMapper.GetGuid(reader);
            // Both the direct references and the deep chain are loaded before the fields, keyed by
            // the row's own oid.
            LoadReferredTasks(storable, oid);
            LoadReferredTasksDeep(storable, oid);

            // Mandatory fields
            if (reader["mProposedCostAmount"] != DBNull.Value && reader["rCurrency"] != DBNull.Value)
            {
                storable.PlannedCost = new Money((decimal)reader["mProposedCostAmount"], MapperRegistry.Currency().Find((Guid)reader["rCurrency"]));
            }

            // Optional fields
            if (!(reader["mEstimatedCompletedOn"] == DBNull.Value))
                storable.EstimatedCompletedOn = (DateTime)reader["mEstimatedCompletedOn"];

            if (!(reader["mEstimatedImplementedOn"] == DBNull.Value))
                storable.EstimatedImplementedOn = (DateTime)reader["mEstimatedImplementedOn"];
        }
        
        /// <summary>
        /// Loads the specified <see cref="Plan"/> using the given rows
        /// </summary>
        /// <param name="obj">The storable to be loaded</param>
        /// <param name="row">The rows used to load the storable</param>
        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            Plan storable = (Plan)obj;
            CTask cTaskRow = (CTask)row;

            // references to tasks
            Guid oid = cTaskRow.C_OID;
            // The oid comes from the row, not from the storable, so the references match the data
            // being loaded.
            LoadReferredTasks(storable, oid);
            LoadReferredTasksDeep(storable, oid);

            // Mandatory fields
            if (!cTaskRow.IsmProposedCostAmountNull() && !cTaskRow.IsrCurrencyNull())
            {
                storable.PlannedCost = new Money(cTaskRow.mProposedCostAmount, MapperRegistry.Currency().Find(cTaskRow.rCurrency));
            }

            // Optional fields
            if (!cTaskRow.IsmEstimatedCompletedOnNull())
                storable.EstimatedCompletedOn = cTaskRow.mEstimatedCompletedOn;

            if (!cTaskRow.IsmEstimatedImplementedOnNull())
                storable.EstimatedImplementedOn = cTaskRow.mEstimatedImplementedOn;
        }
        #endregion

        #region LoadReferredTasks
        /// <summary>
        /// Overload for an oid held as raw bytes; the array must be 16 bytes long for the Guid
        /// constructor.
        /// </summary>
        public void LoadReferredTasks(Plan plan, Byte[] oid)
        {
            LoadReferredTasks(plan, new Guid(oid));
        }
        public void LoadReferredTasks(Plan plan, Guid oid)
        {
            // Creates a CollectionLoader specifically crafted to call the appropriate stored procedure.
            CollectionLoader<Plan.Reference> loader = new CollectionLoader<Plan.Reference>(
                MapperRegistry.Reference(), Cache);
            
            // This stored procedure returns reference rows together with task rows; both tables
            // are named so the loader can map each result set.
            loader.StoredProcedure = "SPXBMR_TasksByPlan";
            loader.Reference = oid;
            loader.TableName = "CReference";
            loader.AddTable("CTask");
			// Loaded references are sorted by their plan reference column.
			loader.CollectionSort = "rPlan";
            loader.Filter = String.Empty;
            // Referenced tasks are resolved through the task core mapper, so any task kind can be
            // the target.
            loader.TargetMapper = MapperRegistry.TaskCore();

			// Perform the load.
            loader.Attach(plan.References);
        }
        #endregion

        #region LoadReferredTasksDeep
        /// <summary>
        /// Loads references transitively: the ripple loader walks tasks returned by the deep
        /// procedure, and the inside loader builds the reference collection at each level.
        /// </summary>
        public void LoadReferredTasksDeep(Plan plan, Guid oid)
        {
			// The inside loader has no stored procedure of its own; it only shapes the reference
			// rows supplied by the ripple loader.
			CollectionLoader<Plan.Reference> insideLoader = new CollectionLoader<Plan.Reference>(MapperRegistry.Reference(), Cache);
			insideLoader.CollectionSort = "rPlan";
            insideLoader.Reference = oid;
            insideLoader.TableName = "CReference";

			// Creates a RippleLoader specifically crafted to call the appropriate stored procedure.
			RippleLoader<Plan.Reference, ITask, ITask> loader = new RippleLoader<Plan.Reference,ITask,ITask>(Cache);

            loader.StoredProcedure = "SPXBMR_TasksByPlanDeep";			
            loader.Reference = oid;
			loader.CollectionSort = "C_OID";
            loader.Mapper = MapperRegistry.TaskCore();
            loader.TableName = "CTask";
            loader.AddTable("CReference");
            loader.AddTable("CTask");

			loader.InsideLoader = insideLoader;
            // The ripple starts from the "ProposedTask" load.
            loader.FirstRippleLoad = "ProposedTask";

			// Perform the load.
			loader.AttachDeep(plan.References);
        }
        #endregion

        #region Save

        /// <summary>
        /// Saves the specified <see cref="Plan"/> using the given row
        /// </summary>
        /// <param name="obj">The storable to be saved</param>
        /// <param name="row">The data row to used to save</param>
        public override void Save(IBusinessObject obj, DataRow row)
        {
            CTask cTaskRow = (CTask)row;

            // Marks the shared task row as a plan; mapping with other task mappers sets their own
            // flags on the same row type.
            cTaskRow.mIsPlan = true;

            Plan storable = (Plan)obj;
            // With no planned cost, the stored amount and currency are left unchanged.
            if (storable.PlannedCost != null)
            {
                cTaskRow.mProposedCostAmount = storable.PlannedCost.Amount;
                cTaskRow.rCurrency = storable.PlannedCost.Unit.Oid;
            }

            // A default DateTime (zero ticks) means "no estimate" and is stored as a database
            // null. DoLoad then leaves the property at its default, so the round trip keeps it
            // unset.
            if (storable.EstimatedCompletedOn.Ticks != 0)
                cTaskRow.mEstimatedCompletedOn = storable.EstimatedCompletedOn;
            else
                cTaskRow.SetmEstimatedCompletedOnNull();

            // Same zero-ticks rule as the completion estimate.
            if (storable.EstimatedImplementedOn.Ticks != 0)
                cTaskRow.mEstimatedImplementedOn = storable.EstimatedImplementedOn;
            else
                cTaskRow.SetmEstimatedImplementedOnNull();
        }
        #endregion
    }
}
