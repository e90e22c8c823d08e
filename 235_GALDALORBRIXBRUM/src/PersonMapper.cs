/*
 * Maps Person objects, marked by type code 'e', in the organisation dataset. Its finder also
 * returns persons that have not been saved yet.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;
using log4net;

namespace GALDALOR.BRIX.BRUM
{
	public class PersonMapper : AbstractPartyMapper, IPersonFinder
	{
		public const string TYPE_CODE = "e";

		public PersonMapper(OrganisationDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
			: base(dataSetHolder, mapperRegistry)
		{
		}

		private OrganisationDataSetHolder OrganisationDataSetHolder
		{
			get { return (OrganisationDataSetHolder) DataSetHolder; }
		}

		public override string TypeCode
		{
			get { return TYPE_CODE; }
		}

		public override IBusinessObject CreateBusinessObject(Guid oid)
		{
			return new Person(oid, MapperRegistry.UnitOfWork);
		}
		
		/// <summary>
		/// Fills the holder for type 'e' on every call. It then takes that type's rows from Table
		/// and appends each Person held as new in the unit of work.
		/// </summary>
		public override ItemList<IBusinessObject> Find()
		{
			ItemList<IBusinessObject> posts = new ItemList<IBusinessObject>();

			OrganisationDataSetHolder.FillByTypeCode(TYPE_CODE); 

			foreach (DataRow person in Table.Rows)
				if ((string)person["mTypeCode"] == TypeCode)
					posts.Add((Person)AbstractFind((Guid)person["C_OID"]));

			foreach(IBusinessObject newObj in MapperRegistry.UnitOfWork.NewObjects.Values)
			{
				if (newObj is Person) 
					posts.Add(newObj as Person);
			}

			return posts;
		}

		public override  void DoLoad(IBusinessObject obj, DataRow row)
		{
			
			base.DoLoad(obj, row);

		}
		
	}
}
