/*
 * Maps a family of operating scopes whose rows all use the COperatingScope row type and differ by
 * a type code on each row. OperatingScopeMapper owns one sub-mapper per concrete kind, all built
 * on the same dataset holder. On create, find and load it reads the row's code through
 * TypeCodeForRow and hands the work to the matching sub-mapper. Each sub-mapper's DoLoad and Save
 * call the shared base first and then handle their own columns. Resource provisions and budgets
 * keep a money quantity in mAmount and mUnit, while improvement, maintenance and protocol scopes
 * keep the oid of a related object in the shared mReference column.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM;
using GALDALOR.BRIX.BRUM.DA;


namespace GALDALOR.BRIX.BRUM
{
    /// <summary>
    /// Maps ResourceProvision objects, with code "r". Their Quantity is stored as an amount plus
    /// the unit's text.
    /// </summary>
    public class ResourceProvisionMapper : AbstractOperatingScopeMapper, IResourceProvisionFinder
    {
        public const string TYPE_CODE = "r";
        public override string TypeCode
        {
            get { return TYPE_CODE; }
        }

        public ResourceProvisionMapper(OperatingScopeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry)
        {
        }

        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            return new ResourceProvision(oid, MapperRegistry.UnitOfWork);
        }

        public ResourceProvision Find(Guid oid)
        {
            ResourceProvision resourceProvision = (ResourceProvision) AbstractFind(oid);
            return resourceProvision;
        }

        /// <summary>
        /// On save, mUnit is written as the unit's Symbol, and on load that text is passed
        /// to new Currency, as in BudgetMapper. A null Quantity
        /// leaves both columns unchanged.
        /// </summary>
        public override void Save(IBusinessObject obj, DataRow row)
        {
            base.Save(obj, row);
            ResourceProvision operatingScope = (ResourceProvision) obj;
            OperatingScopeData.COperatingScope resourceProvisionRow = (OperatingScopeData.COperatingScope) row;

            // When Quantity is set its Unit is read without a check, so a quantity must carry a
            // unit to be saved.
            if (operatingScope.Quantity != null)
            {
                resourceProvisionRow.mAmount = operatingScope.Quantity.Amount;
                resourceProvisionRow.mUnit = operatingScope.Quantity.Unit.Symbol;
            }
        }

        /// <summary>
        /// Quantity is rebuilt only when mUnit is not null; otherwise this method neither assigns
        /// Quantity nor reads mAmount. For mAmount 120 and mUnit "EUR", Quantity becomes a Money of
        /// 120 in a new Currency built from "EUR".
        /// </summary>
        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            base.DoLoad(obj, row);
            ResourceProvision operatingScope = (ResourceProvision) obj;
            OperatingScopeData.COperatingScope resourceProvisionRow = (OperatingScopeData.COperatingScope) row;

            if (!resourceProvisionRow.IsmUnitNull())
            {
                Currency currency = new Currency(resourceProvisionRow.mUnit, MapperRegistry.UnitOfWork);
                operatingScope.Quantity = new Money(resourceProvisionRow.mAmount, currency);
            }
        }
    }

    /// <summary>
    /// Budgets are resource provisions with their own code "b". The new TYPE_CODE and the new Find
    /// hide the inherited members. Code holding a BudgetMapper typed as ResourceProvisionMapper
    /// therefore sees "r" for the constant and gets a ResourceProvision from Find, while the
    /// virtual TypeCode returns "b" either way.
    /// </summary>
    public class BudgetMapper : ResourceProvisionMapper, IBudgetFinder
    {
        public new const string TYPE_CODE = "b";
        public override string TypeCode
        {
            get { return TYPE_CODE; }
        }

        public BudgetMapper(OperatingScopeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry)
        {
        }

        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            return new Budget(oid, MapperRegistry.UnitOfWork);
        }

        public new Budget Find(Guid oid)
        {
            Budget operatingScope = (Budget) AbstractFind(oid);
            return operatingScope;
        }

        /// <summary>
        /// base.Save first writes the Symbol into mUnit, then this writes it again with the
        /// currency Symbol, so the Symbol is what gets stored for budgets.
        /// </summary>
        public override void Save(IBusinessObject obj, DataRow row)
        {
            base.Save(obj, row);
            Budget budget = (Budget) obj;
            OperatingScopeData.COperatingScope resourceProvisionRow = (OperatingScopeData.COperatingScope) row;

            if (budget.Quantity != null)
            {
                resourceProvisionRow.mAmount = budget.Quantity.Amount;
                resourceProvisionRow.mUnit = budget.Quantity.Unit.Symbol;
            }
        }

        /// <summary>
        /// base.DoLoad already assigns Quantity as a two-argument Money. When mUnit is set, this
        /// replaces it with a Money that also receives the budget itself as a third argument.
        /// </summary>
        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            base.DoLoad(obj, row);
            Budget budget = (Budget) obj;
            OperatingScopeData.COperatingScope resourceProvisionRow = (OperatingScopeData.COperatingScope) row;

            if (!resourceProvisionRow.IsmUnitNull())
            {
                Currency currency = new Currency(resourceProvisionRow.mUnit, MapperRegistry.UnitOfWork);
                budget.Quantity = new Money(resourceProvisionRow.mAmount, currency, obj);
            }
        }
    }

    /// <summary>
    /// Maps ImprovementScope objects, with code "i". Their RecordingConcept is stored by oid in
    /// mReference.
    /// </summary>
    public class ImprovementScopeMapper : AbstractOperatingScopeMapper
    {
        public const string TYPE_CODE = "i";
        public override string TypeCode
        {
            get { return TYPE_CODE; }
        }

        public ImprovementScopeMapper(OperatingScopeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry)
        {
        }

        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            return new ImprovementScope(oid, MapperRegistry.UnitOfWork);
        }

        public ImprovementScope Find(Guid oid)
        {
            ImprovementScope improvementScope = (ImprovementScope) AbstractFind(oid);
            return improvementScope;
        }

        public override void Save(IBusinessObject obj, DataRow row)
        {
            base.Save(obj, row);
            ImprovementScope improvementScope = (ImprovementScope) obj;
            OperatingScopeData.COperatingScope operatingScopeRow = (OperatingScopeData.COperatingScope) row;

            // RecordingConcept is dereferenced without a check, so it must be set before saving; a
            // null one throws NullReferenceException.
            operatingScopeRow.mReference = improvementScope.RecordingConcept.Oid;
        }

        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            base.DoLoad(obj, row);
            ImprovementScope improvementScope = (ImprovementScope) obj;
            OperatingScopeData.COperatingScope operatingScopeRow = (OperatingScopeData.COperatingScope) row;

            // mReference is passed straight to the RecordingConcept mapper's Find with no
            // IsmReferenceNull test, so the row is expected to hold a reference.
            improvementScope.RecordingConcept = MapperRegistry.RecordingConcept().Find(operatingScopeRow.mReference);

        }
    }

    /// <summary>
    /// Maps MaintenanceScope objects, with code "m". Their optional FunctionType is stored by oid
    /// in mReference.
    /// </summary>
    public class MaintenanceScopeMapper : AbstractOperatingScopeMapper, IMaintenanceScopeFinder
    {
        public const string TYPE_CODE = "m";
        public override string TypeCode
        {
            get { return TYPE_CODE; }
        }

        public MaintenanceScopeMapper(OperatingScopeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry)
        {
        }

        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            return new MaintenanceScope(oid, MapperRegistry.UnitOfWork);
        }

        public MaintenanceScope Find(Guid oid)
        {
            MaintenanceScope maintenanceScope = (MaintenanceScope) AbstractFind(oid);
            return maintenanceScope;
        }

        public override void Save(IBusinessObject obj, DataRow row)
        {
            base.Save(obj, row);
            OperatingScopeData.COperatingScope operatingScopeRow = (OperatingScopeData.COperatingScope) row;
            MaintenanceScope maintenanceScope = (MaintenanceScope) obj;

            // A null FunctionType leaves the row's mReference as it was rather than clearing it.
            if (maintenanceScope.FunctionType != null)
                operatingScopeRow.mReference = maintenanceScope.FunctionType.Oid;
        }

        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            base.DoLoad(obj, row);
            OperatingScopeData.COperatingScope operatingScopeRow = (OperatingScopeData.COperatingScope) row;
            MaintenanceScope maintenanceScope = (MaintenanceScope) obj;

            // Only a non-null mReference is resolved; otherwise FunctionType is not assigned.
            if (!operatingScopeRow.IsmReferenceNull())
                maintenanceScope.FunctionType =  MapperRegistry.FunctionType().Find(operatingScopeRow.mReference);
        }
    }

    /// <summary>
    /// Entry point for the whole family: it holds one sub-mapper per concrete kind and routes by
    /// the row's type code. Its own code "o" has no case in any of the routing switches.
    /// </summary>
    public class OperatingScopeMapper : AbstractOperatingScopeMapper, IOperatingScopeFinder
    {
        public const string TYPE_CODE = "o";

        private ResourceProvisionMapper resourceProvisionMapper;
        private MaintenanceScopeMapper maintenanceScopeMapper;
        private BudgetMapper budgetMapper;
        private ProtocolScopeMapper protocolScopeMapper;
        private ImprovementScopeMapper improvementScopeMapper;

        public override string TypeCode
        {
            get { return TYPE_CODE; }
        }

        /// <summary>
        /// All five sub-mappers get this mapper's holder and registry, so they read and write the
        /// same dataset rows that this mapper finds.
        /// </summary>
        public OperatingScopeMapper(OperatingScopeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry)
        {
            resourceProvisionMapper = new ResourceProvisionMapper(dataSetHolder, mapperRegistry);
            budgetMapper = new BudgetMapper(dataSetHolder, mapperRegistry);
            maintenanceScopeMapper = new MaintenanceScopeMapper(dataSetHolder, mapperRegistry);
            protocolScopeMapper = new ProtocolScopeMapper(dataSetHolder, mapperRegistry);
            improvementScopeMapper = new ImprovementScopeMapper(dataSetHolder, mapperRegistry);
        }

        public OperatingScopeDataSetHolder OperatingScopeDataSetHolder
        {
            get { return (OperatingScopeDataSetHolder) DataSetHolder; }
        }

        public ResourceProvisionMapper ResourceProvisionMapper
        {
            get { return resourceProvisionMapper; }
        }

        public BudgetMapper BudgetMapper
        {
            get { return budgetMapper; }
        }

        public MaintenanceScopeMapper MaintenanceScopeMapper
        {
            get { return maintenanceScopeMapper; }
        }

        public ProtocolScopeMapper ProtocolScopeMapper
        {
            get { return protocolScopeMapper; }
        }

        public ImprovementScopeMapper ImprovementScopeMapper
        {
            get { return improvementScopeMapper; }
        }

        /// <summary>
        /// The row must be present to learn the object's kind, so a missing row triggers
        /// DataSetHolder.Fill(oid) and one retry. If the row is still absent, null is returned. A
        /// row coded "b" yields a Budget from budgetMapper, and any code other than r, b, m, p or i
        /// throws.
        /// </summary>
        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            // Fill the row of the object
            DataRow row = FindRow(oid);
            if (row == null) {
                DataSetHolder.Fill(oid);
            }

            row = FindRow(oid);
            if (row == null)
                return null;
            
            string typeCode = TypeCodeForRow(row);
            switch (typeCode)
            {
                case ResourceProvisionMapper.TYPE_CODE: return resourceProvisionMapper.CreateBusinessObject(oid);
                case BudgetMapper.TYPE_CODE: return budgetMapper.CreateBusinessObject(oid);
                case MaintenanceScopeMapper.TYPE_CODE: return maintenanceScopeMapper.CreateBusinessObject(oid);
                case ProtocolScopeMapper.TYPE_CODE: return protocolScopeMapper.CreateBusinessObject(oid);
                case ImprovementScopeMapper.TYPE_CODE: return improvementScopeMapper.CreateBusinessObject(oid);
            }
            throw new Exception("unknown type");
        }

        /// <summary>
        /// Routes through the sub-mapper's typed Find so the object comes back as its concrete
        /// kind; for example, a row coded "p" yields a ProtocolScope. Unknown codes throw, as in
        /// CreateBusinessObject.
        /// </summary>
        protected override IBusinessObject Find(DataRow row)
        {
            Guid oid = (Guid)row[C_OIDColumn];
            string typeCode = TypeCodeForRow(row);
            switch (typeCode)
            {
                case ResourceProvisionMapper.TYPE_CODE: return resourceProvisionMapper.Find(oid);
                case BudgetMapper.TYPE_CODE: return budgetMapper.Find(oid);
                case MaintenanceScopeMapper.TYPE_CODE: return maintenanceScopeMapper.Find(oid);
                case ProtocolScopeMapper.TYPE_CODE: return protocolScopeMapper.Find(oid);
                case ImprovementScopeMapper.TYPE_CODE: return improvementScopeMapper.Find(oid);
            }
            throw new Exception("unknown type");
        }
        
        /// <summary>
        /// Unlike AccountabilityTypeMapper.Find(), this fills the holder first. It also drops
        /// removed objects, and that step runs after both additions, so an object loaded from the
        /// table and also marked removed does not appear in the result.
        /// </summary>
        public override ItemList<IBusinessObject> Find()
        {
            ItemList<IBusinessObject> itemList = new ItemList<IBusinessObject>();

            // Fetch the data from the DataSet.
            DataSetHolder.Fill();

            // Fill the list with the objects found in the DataSet.
            foreach (DataRow row in Table.Rows)
                itemList.Add(AbstractFind((Guid)row["C_OID"]));

            // Add the new objects
            foreach(object obj in MapperRegistry.UnitOfWork.NewObjects.Values)
            {
                IBusinessObject businessObject = (IBusinessObject)obj;
                if (businessObject is OperatingScope)
					itemList.Add(businessObject);
            }

            // Remove the removed objects
            foreach (object obj in MapperRegistry.UnitOfWork.RemovedObjects.Values)
            {
                IBusinessObject businessObject = (IBusinessObject)obj;
                if (businessObject is OperatingScope)
                    itemList.Remove(businessObject);
            }

            return itemList;
        }

        /// <summary>
        /// Writes only what the AbstractOperatingScopeMapper base writes. The subtype columns
        /// mAmount, mUnit and mReference are written only by the sub-mappers' own Save.
        /// </summary>
        public override void Save(IBusinessObject obj, DataRow row)
        {
            base.Save(obj, row);
        }

        /// <summary>
        /// Hands the whole load to the sub-mapper for the row's code. Each of them calls the shared
        /// base DoLoad before reading its own columns, and budgets also pass through
        /// ResourceProvisionMapper.DoLoad.
        /// </summary>
        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            string typeCode = TypeCodeForRow(row);
            switch (typeCode)
            {
                case ResourceProvisionMapper.TYPE_CODE: resourceProvisionMapper.DoLoad(obj, row); break;
                case BudgetMapper.TYPE_CODE: budgetMapper.DoLoad(obj, row); break;
                case MaintenanceScopeMapper.TYPE_CODE: maintenanceScopeMapper.DoLoad(obj, row); break;
                case ProtocolScopeMapper.TYPE_CODE: protocolScopeMapper.DoLoad(obj, row);break;
                case ImprovementScopeMapper.TYPE_CODE: improvementScopeMapper.DoLoad(obj, row);break;
                default: throw new Exception("unknown type");
            }
        }
	}

    /// <summary>
    /// Maps ProtocolScope objects, with code "p". Their Protocol is stored by oid in mReference.
    /// </summary>
    public class ProtocolScopeMapper : AbstractOperatingScopeMapper
    {
        public const string TYPE_CODE = "p";
        public override string TypeCode
        {
            get { return TYPE_CODE; }
        }

        public ProtocolScopeMapper(OperatingScopeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry)
        {
        }

        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            return new ProtocolScope(oid, MapperRegistry.UnitOfWork);
        }

        public ProtocolScope Find(Guid oid)
        {
            ProtocolScope protocolScope = (ProtocolScope) AbstractFind(oid);
            return protocolScope;
        }

        public override void Save(IBusinessObject obj, DataRow row)
        {
            base.Save(obj, row);
            OperatingScopeData.COperatingScope operatingScopeRow = (OperatingScopeData.COperatingScope) row;
            ProtocolScope protocolScope = (ProtocolScope) obj;

            // Protocol is dereferenced without a check, so it must be set before saving.
            operatingScopeRow.mReference = protocolScope.Protocol.Oid;
        }

        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            base.DoLoad(obj, row);
            ProtocolScope protocolScope = (ProtocolScope) obj;
            OperatingScopeData.COperatingScope operatingScopeRow = (OperatingScopeData.COperatingScope) row;

            // The Protocol is resolved from mReference through the registry's Protocol mapper on
            // every load, with no null test on the column.
            protocolScope.Protocol = MapperRegistry.Protocol().Find(operatingScopeRow.mReference);
        }
    }
}
