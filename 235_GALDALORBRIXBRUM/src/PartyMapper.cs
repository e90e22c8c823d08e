/*
 * Works across all three party kinds in the shared party table. It owns a Person, a Post and an
 * OrganisationUnit mapper built on the same holder and registry, and routes creating, loading and
 * find-by-type-code to one of them according to the row's mTypeCode: "e", "g" or "t". Its own name
 * and short-name searches ignore the type code unless a Type is passed, in which case that kind's
 * mapper supplies the code. Save writes the row through all three sub-mappers in turn.
 */
using System;
using System.Data;


using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
    #region PartyMapper

    public class PartyMapper : Mapper, IPartyFinder
    {
        private PersonMapper personMapper;
        private OrganisationUnitMapper organisationUnitMapper;
        private PostMapper postMapper;
        public const string TYPE_CODE = "p";
        
        public override string TypeCode
        {
            get { return TYPE_CODE; }
        }

        public PersonMapper PersonMapper 
        {
            get { return personMapper; }
        }

        public OrganisationUnitMapper OrganisationUnitMapper
        {
            get { return organisationUnitMapper; }
        }

        public PostMapper PostMapper
        {
            get { return postMapper; }
        }

        /// <summary>
        /// The three sub-mappers get the same holder instance, so they all read and write the same
        /// CPartyTable as this mapper.
        /// </summary>
        public PartyMapper(OrganisationDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
            : base(dataSetHolder, mapperRegistry) 
        {
            personMapper = new PersonMapper(dataSetHolder, mapperRegistry);
            postMapper = new PostMapper(dataSetHolder, mapperRegistry);
            organisationUnitMapper = new OrganisationUnitMapper(dataSetHolder, mapperRegistry);
        }

       private OrganisationDataSetHolder OrganisationDataSetHolder
        {
            get { return (OrganisationDataSetHolder)base.DataSetHolder; }
        }

        protected override DataTable Table
        {
            get
            {
                OrganisationDataSetHolder holder = (OrganisationDataSetHolder)dataSetHolder;
                return holder.OrganisationData.CPartyTable;
            }
        }

        #region Loading

        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            // The literal codes "e" and "t" match the codes AbstractPartyMapper.Save writes for
            // Person and Post. Any other code, such as this mapper's own "p", throws.
            string typeCode = (string)row["mTypeCode"];
            switch (typeCode)
            {
                case "e":
                    personMapper.DoLoad(obj, row);
                    break;
                case OrganisationUnitMapper.TYPE_CODE:
                    organisationUnitMapper.DoLoad(obj, row);
                    break;
                case "t":
                    postMapper.DoLoad(obj, row);
                    break;
                default:
                    throw new Exception("unknown type");
            }
        }

        #endregion

        #region Finding

        public Party Find(Guid oid)
        {
            return (Party)AbstractFind(oid);
        }

        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// This is the same prefix search as in AbstractPartyMapper but with no mTypeCode
        /// condition, so it can return any party kind. The single-word form needs no parentheses
        /// because it has no AND.
        /// </summary>
        private DataRow[] FindInDataSet(string name)
        {
            string filter;
            name = name.Trim();
            string[] nameparts = name.Split(new char[] { ' ' });
            if (nameparts.Length > 1)
            {
                string name1 = nameparts[nameparts.Length - 1];
                string name2 = (name.Substring(0, name.Length - name1.Length)).Trim();
                filter = string.Format("mName like '{0}%' AND mName2 like '{1}%'", EscapeFilterValue(name1), EscapeFilterValue(name2));
            }
            else
            {
                string name1 = name;
                filter = string.Format("mName like '{0}%' OR mName2 like '{1}%'", EscapeFilterValue(name1), EscapeFilterValue(name1));
            }
            return Table.Select(filter, "mName DESC");
        }

        private DataRow FindInDataSetByShortName(string name)
        {
            // Exact short-name match across all kinds; the first row found is returned, or null.
            string filter = string.Format("mShortName='{0}'", EscapeFilterValue(name));
            DataRow[] rows = Table.Select(filter);
            if (rows.Length != 0)
                return rows[0];
            else
                return null;
        }

        private DataRow FindInDataSetByShortName(string name, string typecode)
        {
            // The type code is escaped like the name because it comes from
            // MapperFor(type).TypeCode instead of a constant.
            string filter = string.Format("mShortName='{0}' and mTypeCode='{1}'", EscapeFilterValue(name), EscapeFilterValue(typecode) );
            DataRow[] rows = Table.Select(filter);
            if (rows.Length != 0)
                return rows[0];
            else
                return null;
        }


        /// <summary>
        /// Finds all parties in database
        /// </summary>
        public override ItemList<IBusinessObject> Find()
        {
            ItemList<IBusinessObject> persons = new ItemList<IBusinessObject>();
            // Fill() loads the table, and every row of every kind is then resolved by Oid through
            // Find(Guid), which in turn depends on CreateBusinessObject's dispatch. New parties
            // from the unit of work follow.
            OrganisationDataSetHolder.Fill();
            for (int i = 0; i < Table.Rows.Count; i++)
            {
                DataRow row = Table.Rows[i];
                persons.Add(Find((Guid)row["C_OID"]));
            }
            foreach (IBusinessObject obj in MapperRegistry.UnitOfWork.NewObjects.Values)
                if (obj is Party)
                    persons.Add(obj as Party);
            return persons;
        }

        public Party Find(string name)
        {
            // look in the unit of work
            foreach (IBusinessObject obj in MapperRegistry.UnitOfWork.NewObjects.Values)
                if (obj is Party)
                    if (String.Compare(((Party)obj).Name, name) == 0)
                        return obj as Party;

            DataRow[] rows = FindInDataSet(name);
            // Rows are turned into objects by their Oid, so object creation goes through the type
            // dispatch in CreateBusinessObject.
            Party party = rows.Length == 0 ? null : Find((Guid)rows[0][C_OIDColumn]);
            if (party != null)
                return party;
            else
            {   // see if you can find it e.g. on a "wild card find"
                OrganisationDataSetHolder.Fill();
                rows = FindInDataSet(name);
                party = rows.Length == 0 ? null : Find((Guid)rows[0][C_OIDColumn]);
                return party;
            }
        }

        public Party FindByShortName(string aShortName)
        {
            // look in the unit of work
            foreach (IBusinessObject obj in MapperRegistry.UnitOfWork.NewObjects.Values)
                if (obj is Party)
                    if (String.Compare(((Party)obj).ShortName, aShortName) == 0)
                        return obj as Party;

            // Without a type, the first row with that short name is used, whatever its kind.
            DataRow row = FindInDataSetByShortName(aShortName);
            Party party = row == null ? null : Find((Guid)row[C_OIDColumn]);
            if (party != null)
                return party;
            else
            {   // see if you can find it e.g. on a "wild card find"
                OrganisationDataSetHolder.FillByShortName(aShortName);
                row = FindInDataSetByShortName(aShortName);
                party = row == null ? null : Find((Guid)row[C_OIDColumn]);
                return party;
            }
        }

        /// <summary>
        /// Find a party by short name and specific type (e.g Person, Post, OrganisationUnit)
        /// </summary>
        /// <param name="aShortName"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public Party FindByShortName(string aShortName, Type type)
        {
            // look in the unit of work
            foreach (IBusinessObject obj in MapperRegistry.UnitOfWork.NewObjects.Values)
                if (obj is Party && type.IsInstanceOfType(obj))
                    if (String.Compare(((Party)obj).ShortName, aShortName) == 0)
                        return obj as Party;

            // The new-object scan accepts subclasses through IsInstanceOfType, but MapperFor needs
            // an exact Person, Post or OrganisationUnit type and throws for anything else.
            DataRow row = FindInDataSetByShortName(aShortName, this.MapperFor(type).TypeCode);
            Party party = row == null ? null : Find((Guid)row[C_OIDColumn]);
            if (party != null)
                return party;
            else
            {   // see if you can find it e.g. on a "wild card find"
                // The refill is by short name only. The type condition is applied again in the
                // repeated search.
                OrganisationDataSetHolder.FillByShortName(aShortName);
                row = FindInDataSetByShortName(aShortName, this.MapperFor(type).TypeCode );
                party = row == null ? null : Find((Guid)row[C_OIDColumn]);
                return party;
            }
        }

        /// <summary>
        /// WildFind always fills first, skips new objects, and returns every kind whose names match
        /// the prefix search.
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

        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            // The row is needed to learn the kind. If it is not loaded, only that Oid is filled. A
            // row that is still missing means a reference points at a party the database does not
            // have, and an exception is thrown.
            DataRow row = FindRow(oid);
            if (row == null)
            {
                OrganisationDataSetHolder.Fill(oid);
                row = FindRow(oid);
                if (row == null) throw new Exception("Unable to find object in database.  Referential integrity violated");
            }
            string typeCode = (string)row["mTypeCode"];
            switch (typeCode)
            {
                case "e":
                    return (Person)personMapper.CreateBusinessObject(oid);
                case OrganisationUnitMapper.TYPE_CODE:
                    return (OrganisationUnit)organisationUnitMapper.CreateBusinessObject(oid);
                case "t":
                    return (Post)postMapper.CreateBusinessObject(oid);
                default:
                    throw new Exception("unknown type");
            }
        }

        /// <summary>
        /// Lets a caller that already knows the type code skip reading the row. An unknown code
        /// throws just as in DoLoad.
        /// </summary>
        public Party FindByTypeCode(Guid oid, string typeCode)
        {
            switch (typeCode)
            {
                case "e":
                    return (Person)personMapper.Find(oid);
                case OrganisationUnitMapper.TYPE_CODE:
                    return organisationUnitMapper.Find(oid);
                case "t":
                    return postMapper.Find(oid);
                default:
                    throw new Exception("unknown type");
            }
        }

        public AbstractPartyMapper MapperFor(Type type)
        {
            // Exact type equality: a subclass of Person, Post or OrganisationUnit is not matched
            // and throws.
            if (type == typeof(Person))
                return personMapper;
            else if (type == typeof(OrganisationUnit)) return organisationUnitMapper;
                else if (type == typeof(Post)) return postMapper;
            else
            {
                throw new Exception("unknown type");
            }
        }

        public AbstractPartyMapper MapperFor(Party obj)
        {
            return MapperFor(obj.GetType());
        }

        #endregion        

        #region Saving

        /// <summary>
        /// obj must be a Party, since each sub-mapper casts it. The three sub-mappers each write
        /// the same Party fields and type code onto the row, so Mapper.Save runs four times in
        /// total.
        /// </summary>
        public override void Save(IBusinessObject obj, DataRow row)
        {
            base.Save(obj, row);

            personMapper.Save(obj, row);
            postMapper.Save(obj, row);
            organisationUnitMapper.Save(obj, row);
        }

        #endregion
    }

    #endregion
}
