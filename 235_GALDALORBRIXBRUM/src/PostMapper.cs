/*
 * Maps Post objects, marked by type code 't', through AbstractPartyMapper; loading adds nothing
 * beyond the base class.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;


namespace GALDALOR.BRIX.BRUM
{
	public class PostMapper : AbstractPartyMapper
	{
		public const string TYPE_CODE = "t";

		public PostMapper(OrganisationDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) 
			: base (dataSetHolder, mapperRegistry)
		{
		}

		public override string TypeCode
		{
			get { return TYPE_CODE; }
		}
		/// <summary>
		/// Casts the shared AbstractFind result to Post.
		/// </summary>
		public Post Find(Guid oid)
		{
			return (Post) AbstractFind(oid);
		}

		public override IBusinessObject CreateBusinessObject(Guid oid)
		{
			return new Post(oid, MapperRegistry.UnitOfWork);
		}

		public override void DoLoad(IBusinessObject obj, DataRow row)
		{
			base.DoLoad(obj, row);
			
		}
	}

}
