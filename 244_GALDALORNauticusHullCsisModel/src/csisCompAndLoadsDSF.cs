/*
 * Reads and edits a CompAndLoadsDS typed DataSet in memory. It covers compartments and their
 * detail rows, load objects and points, load conditions and the loads under them, and typed
 * dynamic attributes keyed by owner id, name and id. Most lookups go through FindByC_OID, which
 * runs a DataTable.Select with quotes doubled and returns null when nothing matches, or the first
 * row after a Trace assertion when several do. Update methods find a row by its Guid string and
 * either overwrite it or create, fill and add one; Create methods add rows without looking for
 * existing ones. Parents are looked up first, and most methods throw ApplicationException when one
 * is absent. Copy methods move non-null column values between rows of one table, skipping key and
 * link columns.
 */
using System.Data;
using System.Diagnostics;
using System;
using System.Text;
using System.Collections.Generic;
namespace GALDALOR.Nauticus.Hull.CsisModel
{
    /// <summary>
    /// Holds only static methods and no fields, so every call works solely on the CompAndLoadsDS it
    /// is given.
    /// </summary>
    public class csisCompAndLoadsDSF
    {
        /// <summary>
        /// Finds one load object row by id through Misc.FindSingleRow and casts it to the typed
        /// row. The column searched is named from CPointLoadTable.mIdColumn, so the load object
        /// table is matched on a column of that same name.
        /// </summary>
        public static CompAndLoadsDS.CLoadObject GetLoadObjectById(CompAndLoadsDS ds, string id)
        {
            DataRow row = Misc.FindSingleRow(ds.CLoadObjectTable, ds.CPointLoadTable.mIdColumn.ColumnName, id);
            // A null row casts to null without error, so a caller can get null back here.
            return ((CompAndLoadsDS.CLoadObject)(row));
        }

        /// <summary>
        /// Same pattern as GetLoadObjectById, applied to the point table, with the column name
        /// again taken from the point load table's id column.
        /// </summary>
        public static CompAndLoadsDS.CPoint GetPointById(CompAndLoadsDS ds, string id)
        {
            DataRow row = Misc.FindSingleRow(ds.CPointTable, ds.CPointLoadTable.mIdColumn.ColumnName, id);
            return ((CompAndLoadsDS.CPoint)(row));
        }
        
        /// <summary>
        /// Looks up a point load by its id column value, not by C_OID; the Update methods below are
        /// the ones keyed by Guid.
        /// </summary>
        public static CompAndLoadsDS.CPointLoad GetPointLoadById(CompAndLoadsDS ds, string id)
        {
            DataRow row = Misc.FindSingleRow(ds.CPointLoadTable, ds.CPointLoadTable.mIdColumn.ColumnName, id);
            return ((CompAndLoadsDS.CPointLoad)(row));
        }

        /// <summary>
        /// Typed entry points for reading. Each overload turns the enum member into its name and
        /// its integer value, and these two together with the owner id form the key of a dynamic
        /// attribute row. For example, a member whose ToString() is "X" and whose value is 7 looks
        /// up the row with mAttributeName "X" and mAttributeId 7.
        /// </summary>
        public static object GetDynamicAttribute(CompAndLoadsDS ds, string ownerId, AttrPointLoad attribute)
        {
            string attrName = attribute.ToString();
            int attrId = (int)attribute;

            return GetDynamicAttribute(ds,ownerId,attrName,attrId);
        }

        /// <summary>
        /// Same conversion for load condition attributes. Both the name and the numeric value are
        /// part of the key, so renaming an enum member stops rows stored under the old name from
        /// being found.
        /// </summary>
        public static object GetDynamicAttribute(CompAndLoadsDS ds, string ownerId, AttrLoadCondition attribute)
        {
            string attrName = attribute.ToString();
            int attrId = (int)attribute;

            return GetDynamicAttribute(ds, ownerId, attrName, attrId);
        }

        /// <summary>
        /// Load object attributes use the same name-plus-id key.
        /// </summary>
        public static object GetDynamicAttribute(CompAndLoadsDS ds, string ownerId, AttrLoadObject attribute)
        {
            string attrName = attribute.ToString();
            int attrId = (int)attribute;

            return GetDynamicAttribute(ds, ownerId, attrName, attrId);
        }

        /// <summary>
        /// Compartment attributes: the owner id is compared with mOwnerId as given, and all three
        /// parts must match.
        /// </summary>
        public static object GetDynamicAttribute(CompAndLoadsDS ds, string ownerId, AttrComp attribute)
        {
            string attrName = attribute.ToString();
            int attrId = (int)attribute;

            return GetDynamicAttribute(ds, ownerId, attrName, attrId);
        }

        /// <summary>
        /// Compartment load attributes. Reads return null when no row exists, so callers must test
        /// for null before unboxing.
        /// </summary>
        public static object GetDynamicAttribute(CompAndLoadsDS ds, string ownerId, AttrCompLoad attribute)
        {
            string attrName = attribute.ToString();
            int attrId = (int)attribute;

            return GetDynamicAttribute(ds, ownerId, attrName, attrId);
        }

        /// <summary>
        /// Reads one dynamic attribute by owner id, name and id, and returns the value from the
        /// typed column that the row's mAttributeType selects, boxed as object. It returns null
        /// when no row matches or when the stored type is none of the five known kinds. The owner
        /// id has its quotes doubled; the name and id are inserted as they are, and an enum name or
        /// an integer holds no quote.
        /// </summary>
        private static object GetDynamicAttribute(CompAndLoadsDS ds, string ownerId, string attrName, int attrId)
        {
            CompAndLoadsDS.CDynamicAttributes attr = null;
            // Filter example: owner "A'1", name "N" and id 3 give mOwnerId = 'A''1' AND
            // mAttributeName = 'N' AND mAttributeId = '3'.
            String SelectString = "mOwnerId = '" + EscapeFilterValue(ownerId) + "' AND mAttributeName = '" + attrName + "' AND mAttributeId = '" + attrId.ToString() + "'";
            // DataTable.Select returns only current rows, so rows that were deleted but not yet
            // accepted are not found.
            CompAndLoadsDS.CDynamicAttributes[] rows = (CompAndLoadsDS.CDynamicAttributes[])ds.CDynamicAttributesTable.Select(SelectString);
            if (rows.Length == 0)
            {
                // With no stored row the caller gets null, the same result as an unknown type
                // further down, so null does not tell the two cases apart.
                return null;
            }
            attr = rows[0];
            // Duplicates only raise a Trace assertion. Execution then continues with rows[0], in
            // the order DataTable.Select returned.
            Trace.Assert(rows.Length == 1, "csisCompAndLoadsDSF.GetDynamicAttribute: There are duplicated dynamic attribute for '" + ownerId + "' AttributeName = '" + attrName + "', and AttributeId = '" + attrId.ToString() +"'. First will be used.");
            // The stored mAttributeType decides which value column is read, not the enum the
            // caller passed. A row written as Long comes back as the boxed mLVal whichever
            // overload is used.
            switch (attr.mAttributeType)
            {
                case (int)DynAttrType.Bool:
                    return attr.mBoolVal;
                // Only Date rows that already exist can be read here, because the public setters
                // below never choose the Date type.
                case (int)DynAttrType.Date:
                    return attr.mDateVal;
                case (int)DynAttrType.Double:
                    return attr.mDblVal;
                case (int)DynAttrType.Long:
                    return attr.mLVal;
                case (int)DynAttrType.String:
                    return (attr.mBstrVal);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Variant keyed by owner id, numeric id and stored type instead of name, for callers that
        /// have no enum member. Two rows with the same id and type but different names count as
        /// duplicates here.
        /// </summary>
        public static object GetDynamicAttribute(CompAndLoadsDS ds, string ownerId, int attrId, DynAttrType attrType)
        {
            CompAndLoadsDS.CDynamicAttributes attr = null;
            // The type is compared as its integer value, which matches the mAttributeType that
            // SetDynamicAttribute writes from (int)attrType.
            CompAndLoadsDS.CDynamicAttributes[] rows = (CompAndLoadsDS.CDynamicAttributes[])ds.CDynamicAttributesTable.Select("mOwnerId = '" + EscapeFilterValue(ownerId) + "' AND mAttributeType = '" + ((int)attrType).ToString() + "' AND mAttributeId = '" + attrId.ToString() + "'");
            if (rows.Length == 0)
            {
                return null;
            }
            attr = rows[0];
            // As in the name-based read, duplicates are reported and the first row wins.
            Trace.Assert(rows.Length == 1, "csisCompAndLoadsDSF.GetDynamicAttribute: There are duplicated dynamic attribute for '" + ownerId + "' AttributeId = '" + attrId.ToString() + "'. First will be used.");
            // The filter already fixed mAttributeType, so the case taken is the one for attrType,
            // or the default null for a value outside the five.
            switch (attr.mAttributeType)
            {
                case (int)DynAttrType.Bool:
                    return attr.mBoolVal;
                case (int)DynAttrType.Date:
                    return attr.mDateVal;
                case (int)DynAttrType.Double:
                    return attr.mDblVal;
                case (int)DynAttrType.Long:
                    return attr.mLVal;
                case (int)DynAttrType.String:
                    return (attr.mBstrVal);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Writes a point load attribute. The storage type comes from the first four letters of the
        /// enum member name, and a name with none of the four prefixes throws before any row is
        /// touched. For example, a member named "IDADWidth" is stored as Double, so val must be a
        /// boxed double.
        /// </summary>
        public static bool SetDynamicAttribute(CompAndLoadsDS ds, string ownerId, AttrPointLoad attribute, object val)
        {
            DynAttrType attrType;
            string attrName = attribute.ToString();
            int attrId = (int)attribute;

            // The four prefixes are distinct four-letter strings, so exactly one branch or the
            // throw is taken.
            if (attrName.StartsWith("IDAL"))
            {
                attrType = DynAttrType.Long;
            }
            else if (attrName.StartsWith("IDAS"))
            {
                attrType = DynAttrType.String;
            }
            else if (attrName.StartsWith("IDAD"))
            {
                attrType = DynAttrType.Double;
            }
            else if (attrName.StartsWith("IDAB"))
            {
                attrType = DynAttrType.Bool;
            }
            else
            {
                // No prefix here selects Date, so Date-typed rows are never created through these
                // overloads.
                throw new Exception("Unable to update dynamic attribute '" + attrName + "'.");
            }
            // Hands off to the shared writer. That writer reuses an existing row, which keeps its
            // stored type.
            return SetDynamicAttribute(ds, ownerId, attrName, attrId, attrType, val);
        }

        /// <summary>
        /// Same prefix-to-type mapping as the point load overload, for load condition attributes.
        /// </summary>
        public static bool SetDynamicAttribute(CompAndLoadsDS ds, string ownerId, AttrLoadCondition attribute, object val)
        {
            DynAttrType attrType;
            string attrName = attribute.ToString();
            int attrId = (int)attribute;

            // An IDAL prefix maps to Long, whose value the shared writer stores in mLVal from an
            // int.
            if (attrName.StartsWith("IDAL"))
            {
                attrType = DynAttrType.Long;
            }
            else if (attrName.StartsWith("IDAS"))
            {
                attrType = DynAttrType.String;
            }
            else if (attrName.StartsWith("IDAD"))
            {
                attrType = DynAttrType.Double;
            }
            else if (attrName.StartsWith("IDAB"))
            {
                attrType = DynAttrType.Bool;
            }
            else
            {
                throw new Exception("Unable to update dynamic attribute '" + attrName + "'.");
            }
            return SetDynamicAttribute(ds, ownerId, attrName, attrId, attrType, val);
        }

        /// <summary>
        /// Load object version of the prefix mapping.
        /// </summary>
        public static bool SetDynamicAttribute(CompAndLoadsDS ds, string ownerId, AttrLoadObject attribute, object val)
        {
            DynAttrType attrType;
            string attrName = attribute.ToString();
            int attrId = (int)attribute;

            if (attrName.StartsWith("IDAL"))
            {
                attrType = DynAttrType.Long;
            }
            else if (attrName.StartsWith("IDAS"))
            {
                attrType = DynAttrType.String;
            }
            else if (attrName.StartsWith("IDAD"))
            {
                attrType = DynAttrType.Double;
            }
            else if (attrName.StartsWith("IDAB"))
            {
                attrType = DynAttrType.Bool;
            }
            else
            {
                throw new Exception("Unable to update dynamic attribute '" + attrName + "'.");
            }
            return SetDynamicAttribute(ds, ownerId, attrName, attrId, attrType, val);
        }

        /// <summary>
        /// Compartment load version of the prefix mapping.
        /// </summary>
        public static bool SetDynamicAttribute(CompAndLoadsDS ds, string ownerId, AttrCompLoad attribute, object val)
        {
            DynAttrType attrType;
            string attrName = attribute.ToString();
            int attrId = (int)attribute;

            if (attrName.StartsWith("IDAL"))
            {
                attrType = DynAttrType.Long;
            }
            else if (attrName.StartsWith("IDAS"))
            {
                attrType = DynAttrType.String;
            }
            else if (attrName.StartsWith("IDAD"))
            {
                attrType = DynAttrType.Double;
            }
            else if (attrName.StartsWith("IDAB"))
            {
                attrType = DynAttrType.Bool;
            }
            else
            {
                throw new Exception("Unable to update dynamic attribute '" + attrName + "'.");
            }
            return SetDynamicAttribute(ds, ownerId, attrName, attrId, attrType, val);
        }

        /// <summary>
        /// Compartment version. The prefix checks are repeated in all five overloads, so a change
        /// to the mapping has to be made in each of them.
        /// </summary>
        public static bool SetDynamicAttribute(CompAndLoadsDS ds, string ownerId, AttrComp attribute, object val)
        {
            DynAttrType attrType;
            string attrName = attribute.ToString();
            int attrId = (int)attribute;
            
            if (attrName.StartsWith("IDAL"))
            {
                attrType = DynAttrType.Long;
            }
            else if (attrName.StartsWith("IDAS"))
            {
                attrType = DynAttrType.String;
            }
            else if (attrName.StartsWith("IDAD"))
            {
                attrType = DynAttrType.Double;
            }
            else if (attrName.StartsWith("IDAB"))
            {
                attrType = DynAttrType.Bool;
            }
            else
            {
                throw new Exception("Unable to update dynamic attribute '" + attrName + "'.");
            }
            return SetDynamicAttribute(ds, ownerId, attrName, attrId, attrType, val);
        }

        /// <summary>
        /// Upsert for one dynamic attribute. It finds the row by owner id, name and id, or adds a
        /// new one with the given type, then stores val in the column for the row's type. When it
        /// returns normally it returns true; failures surface as an Exception whose message starts
        /// "Unable to set dynamic attribute".
        /// </summary>
        private static bool SetDynamicAttribute(CompAndLoadsDS ds, string ownerId, string attrName, int attrId, DynAttrType attrType, object val)
        {
            bool ret = true;
            bool isNew = false;
            CompAndLoadsDS.CDynamicAttributes attr = null;
            // The lookup key does not include the type. An existing row therefore keeps its
            // mAttributeType even when attrType now differs, and val must match the stored type.
            CompAndLoadsDS.CDynamicAttributes[] rows = (CompAndLoadsDS.CDynamicAttributes[])ds.CDynamicAttributesTable.Select("mOwnerId = '" + EscapeFilterValue(ownerId) + "' AND mAttributeName = '" + attrName + "' AND mAttributeId = '" + attrId.ToString() + "'");
            if (rows.Length != 0)
            {
                attr = rows[0];
                // Duplicates are reported and the first row is updated; the others are left as
                // they are.
                Trace.Assert(rows.Length == 1, "csisCompAndLoadsDSF.UpdateDynamicAttribute: There are duplicated dynamic attribute for '" + ownerId + "' AttributeName = '" + attrName + "', and AttributeId = '" + attrId.ToString() + "'.");
            }
            if (attr == null)
            {
                // The new row is added to the table before its value is set. A failed conversion
                // below must remove it again, which is what isNew is for.
                attr = ds.CDynamicAttributesTable.NewCDynamicAttributes();
                attr.mOwnerId = ownerId;
                attr.mAttributeName = attrName;
                attr.mAttributeId = attrId;
                attr.mAttributeType = (int)attrType;
                ds.CDynamicAttributesTable.AddCDynamicAttributes(attr);
                isNew = true;
            }

            try 
            {
                // Every case but Date is an unboxing cast or a reference cast, so val must already
                // have the exact type; a mismatch throws InvalidCastException, which the catch
                // rewraps.
                switch (attr.mAttributeType)
                {
                    case (int)DynAttrType.Bool:
                        // Bool needs a boxed bool; a string such as "true" is not parsed and
                        // throws.
                        attr.mBoolVal = (bool)val;
                        break;
                    case (int)DynAttrType.Date:
                        // Date is the one case that converts rather than casts, so both a DateTime
                        // and a string that Convert.ToDateTime can parse are accepted.
                        attr.mDateVal = Convert.ToDateTime(val);
                        break;
                    case (int)DynAttrType.Double:
                        // A boxed int does not unbox to double. Passing 5 instead of 5.0 for a
                        // Double attribute throws.
                        attr.mDblVal = (double)val;
                        break;
                    case (int)DynAttrType.Long:
                        // Long rows take an int, so a boxed long value, even a small one, fails
                        // this cast.
                        attr.mLVal = (int)val;
                        break;
                    case (int)DynAttrType.String:
                        // The cast does not convert: a number passed for a String attribute throws
                        // instead of being turned into text.
                        attr.mBstrVal = (string)val;
                        break;
                    // Reached only for an existing row whose stored type is none of the five. That
                    // row is deleted, and the throw passes through the catch below, which rethrows
                    // it wrapped.
                    default:
                        ret = false;
                        attr.Delete();
                        throw new Exception("csisCompAndLoadsDSF.UpdateDynamicAttribute: Undefined mAttributeType '" + attr.mAttributeType.ToString() + "'.");
                }
            }
            catch (Exception e)
            {
                // Delete is called only on a row added in this call, which removes it from the
                // table. A row that was found keeps its stored value.
                if (isNew)
                {
                    attr.Delete();
                }
                throw new Exception("Unable to set dynamic attribute '" + attrName + "'. " + e.Message);
            }

            // Reaching this line means the value was stored.
            return ret;
        }

        /**
        * Method for update an existing compartment with new values, or creating  
        * a new compartment.
        */
        public static CompAndLoadsDS.CCompartment UpdateCompartment(CompAndLoadsDS ds, Guid compMOID, String Name, int RuleCode, String cibsFunctionCode, String cibsComponentCode, String vesselID)
        {
            // Upsert keyed by the compartment Guid in C_OID. On creation, mMOID and C_OID both get
            // the Guid string, and mId and mName both get Name.
            CompAndLoadsDS.CCompartment comp = null;
            // This filter is built directly rather than through FindByC_OID; a Guid string holds
            // no quote, so nothing needs doubling.
            CompAndLoadsDS.CCompartment[] comps = (CompAndLoadsDS.CCompartment[])ds.CCompartmentTable.Select("C_OID = '" + compMOID.ToString() + "'");
            if (comps.Length != 0)
            {
                comp = comps[0];
            }
            // More than one match only raises an assertion; the first row is then the one updated.
            Trace.Assert(comps.Length < 2, "WARNING: There are more then one comartment with C_OID " + compMOID.ToString() + ".");

            if (comp == null)
            {
                comp = ds.CCompartmentTable.NewCCompartment();
                comp.C_OID = compMOID.ToString();
                comp.mMOID = compMOID.ToString();
                // mShipID is set only when the row is created, so later calls with another
                // vesselID leave it unchanged, as they leave mId.
                comp.mShipID = vesselID;
                comp.mName = Name;
                comp.mId = Name;
                comp.mRuleCode = RuleCode;
                comp.mCibsFunctionCode = cibsFunctionCode;
                comp.mCibsComponentCode = cibsComponentCode;

                ds.CCompartmentTable.AddCCompartment(comp);
            }
            else
            {
                // Update values
                comp.mName = Name;
                // An update changes only the name, rule code and the two code strings. mId, mMOID,
                // C_OID and mShipID keep their values.
                comp.mRuleCode = RuleCode;
                comp.mCibsFunctionCode = cibsFunctionCode;
                comp.mCibsComponentCode = cibsComponentCode;
            }

            // Returns the live row in the table, so further edits by the caller change the dataset
            // directly.
            return comp;
        }

        /// <summary>
        /// Upserts the single attribute row of an existing compartment. It takes the first
        /// CCompAttr child if there is one, otherwise builds a new one with a fresh C_OID linked to
        /// the compartment. It also renames the compartment to group plus groupNo and sets its
        /// mHoldNo from the digits of groupNo.
        /// </summary>
        public static CompAndLoadsDS.CCompAttr UpdateCompAttr(CompAndLoadsDS ds, Guid compOID, String group, String groupNo, int category, 
                                                              double Mh, double Mhd, bool WB, bool oilCargo, bool liqCargo, bool heavyLiqCargo, 
                                                              bool bulkCargo, bool restrictedFilling, int coating, double coatingHeight)
        {
            CompAndLoadsDS.CCompAttr compAttr = null;
            // FindByC_OID returns null when no compartment has this C_OID, and that null leads to
            // the ApplicationException below.
            CompAndLoadsDS.CCompartment comp = (CompAndLoadsDS.CCompartment)FindByC_OID(ds.CCompartmentTable, ds.CCompartmentTable.C_OIDColumn.ColumnName, compOID.ToString());
            bool attrExists = false;

            if (comp != null)
            {
                // GetCCompAttrRows follows the dataset relation from the compartment, so only
                // attribute rows already linked to this compartment are candidates.
                CompAndLoadsDS.CCompAttr[] rows = comp.GetCCompAttrRows();
                if (rows.Length == 1)
                {
                    compAttr = rows[0];
                }
                else if (rows.Length > 1)
                {
                    // With several attribute rows the assertion fires and the first is updated;
                    // the others are not removed.
                    Trace.Assert(false, "There are more than one CCompAttr of compartment " + comp.mName);
                    compAttr = rows[0];
                }

                if (compAttr != null)
                {
                    attrExists = true;
                }
                else
                {
                    compAttr = ds.CCompAttrTable.NewCCompAttr();
                    // The new child gets its own random C_OID, and its compartment link is set
                    // through the CCompartment relation property.
                    compAttr.C_OID = Guid.NewGuid().ToString();
                    compAttr.CCompartment = comp;
                }
            }
            else
            {
                throw new ApplicationException("The compartment could not be found");
            }

            if (compAttr != null)
            {
                compAttr.mGroup = group;
                compAttr.mGroupNo = groupNo;
                compAttr.mCategory = category;
                compAttr.mMh = Mh;
                compAttr.mMhd = Mhd;
                compAttr.mWaterBallast = WB;
                compAttr.mOilCargo = oilCargo;
                compAttr.mLiquidCargo = liqCargo;
                compAttr.mHeavyLiquidCargo = heavyLiqCargo;
                compAttr.mBulkCargo = bulkCargo;
                compAttr.mRestrictedFilling = restrictedFilling;
                compAttr.mCoating = coating;
                compAttr.mCoatingHeight = coatingHeight;

                // Example: group "WB" and groupNo "3P" rename the compartment to "WB3P", replacing
                // the Name given to UpdateCompartment.
                compAttr.CCompartment.mName = group + groupNo; // in order to have the same name

                // With groupNo "3P" the hold number becomes 3; with "P" it becomes 0. groupNo must
                // not be null, because GetNumberInString reads its length before any guard.
                comp.mHoldNo = GetNumberInString(groupNo); 
            }

            if (!attrExists)
            {
                // A new attribute row is added only after all its columns are filled; an existing
                // row was edited in place.
                ds.CCompAttrTable.AddCCompAttr(compAttr);
            }

            return compAttr;
        }

        /*
         * Returns the first run of digits in the string as a number, or 0 if there is none.
         */
        private static int GetNumberInString(string groupNo)
        {
            // Collects the first run of digits and stops at the first non-digit that follows it.
            // Example: "A12B34" collects "12" and returns 12.
            StringBuilder sb = new StringBuilder();
            string toSearch = groupNo;
            
            for (int i = 0; i < toSearch.Length; i++)
            {
                char c = toSearch[i];
                // char.IsNumber is true for any Unicode numeric character, not only 0 to 9. Such
                // characters make Int32.Parse fail, which gives 0.
                if (char.IsNumber(c))
                {
                    sb.Append(c);
                }
                else if (sb.Length > 0)
                {
                    // Non-digits before the first digit are skipped, because the break needs sb to
                    // be non-empty.
                    break;
                }
            }

            try
            {
                // An empty builder (no digits) makes Parse throw and the catch returns 0. A run
                // too long for an int, such as "99999999999", also returns 0.
                return Int32.Parse(sb.ToString());
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Same upsert pattern as UpdateCompAttr, applied to the compartment's single geometry row.
        /// Every geometry column is overwritten with the given values, and the compartment must
        /// already exist.
        /// </summary>
        public static CompAndLoadsDS.CCompGeometryAttr UpdateCompGeometryAttr(CompAndLoadsDS ds, Guid compOID, double tankLength, double tankHeight, double tankBreadth, double tankTopX, double tankTopY, double tankTopZ,
                                                                              double sloshingLength, double sloshingBreadth, double topOfAirPipe, double overPressurePO, double damageHeight,
                                                                              double topOfHatch, double lengthOfHatch, double breadthOfHatch, double Volume, double reducedVolume,
                                                                              double compXcog, double compYcog, double compZcog, double compYfs, double DpDyn)
        {
            CompAndLoadsDS.CCompGeometryAttr compGeometryAttr = null;
            CompAndLoadsDS.CCompartment comp = (CompAndLoadsDS.CCompartment)FindByC_OID(ds.CCompartmentTable, ds.CCompartmentTable.C_OIDColumn.ColumnName, compOID.ToString());
            bool attrExists = false;

            if (comp != null)
            {
                CompAndLoadsDS.CCompGeometryAttr[] rows = comp.GetCCompGeometryAttrRows();
                if (rows.Length != 0)
                {
                    // Several geometry rows trigger the assertion, and the first one is updated.
                    Trace.Assert(rows.Length == 1, "There are more than one CCompGeometryAttr for compartment " + comp.mName);
                    compGeometryAttr = rows[0];
                }

                if (compGeometryAttr != null)
                {
                    attrExists = true;
                }
                else
                {
                    compGeometryAttr = ds.CCompGeometryAttrTable.NewCCompGeometryAttr();
                    // A fresh random C_OID is given only to a new row; an existing row keeps its
                    // own.
                    compGeometryAttr.C_OID = Guid.NewGuid().ToString();
                    compGeometryAttr.CCompartment = comp;
                }
            }
            else
            {
                throw new ApplicationException("The compartment could not be found");
            }

            if (compGeometryAttr != null)
            {
                // All twenty-one values are assigned in both the new and the existing case, so a
                // caller cannot change one field without passing the rest.
                compGeometryAttr.mTankLength = tankLength;
                compGeometryAttr.mTankHeight = tankHeight;
                compGeometryAttr.mTankBreadth = tankBreadth;
                compGeometryAttr.mTankTopX = tankTopX;
                compGeometryAttr.mTankTopY = tankTopY;
                compGeometryAttr.mTankTopZ = tankTopZ;
                compGeometryAttr.mSloshingLength = sloshingLength;
                compGeometryAttr.mSloshingBreadth = sloshingBreadth;
                compGeometryAttr.mTopOfAirPipe = topOfAirPipe;
                compGeometryAttr.mOverPressurePO = overPressurePO;
                compGeometryAttr.mDamageHeight = damageHeight;
                compGeometryAttr.mTopOfHatch = topOfHatch;
                compGeometryAttr.mLengthOfHatch = lengthOfHatch;
                compGeometryAttr.mBreadthOfHatch = breadthOfHatch;
                compGeometryAttr.mVolume = Volume;
                compGeometryAttr.mReducedVolume = reducedVolume;
                compGeometryAttr.mCompXcog = compXcog;
                compGeometryAttr.mCompYcog = compYcog;
                compGeometryAttr.mCompZcog = compZcog;
                compGeometryAttr.mCompYfs = compYfs;
                compGeometryAttr.mDpDyn = DpDyn;
            }

            if (!attrExists)
            {
                // A new row is added only after it is filled, as in UpdateCompAttr.
                ds.CCompGeometryAttrTable.AddCCompGeometryAttr(compGeometryAttr);
            }

            return compGeometryAttr;
        }

        /// <summary>
        /// Upserts the compartment's single bounding box row. Values are stored as given, so
        /// keeping each min below its max is up to the caller.
        /// </summary>
        public static CompAndLoadsDS.CBoundingBox UpdateCompBoundingBox(CompAndLoadsDS ds, Guid compOID, double bboxMinX, double bboxMinY, double bboxMinZ, double bboxMaxX, double bboxMaxY, double bboxMaxZ)
        {
            CompAndLoadsDS.CBoundingBox compBoundingBox = null;
            CompAndLoadsDS.CCompartment comp = (CompAndLoadsDS.CCompartment)FindByC_OID(ds.CCompartmentTable, ds.CCompartmentTable.C_OIDColumn.ColumnName, compOID.ToString());
            bool attrExists = false;

            if (comp != null)
            {
                CompAndLoadsDS.CBoundingBox[] rows = comp.GetCBoundingBoxRows();
                if (rows.Length != 0)
                {
                    // Duplicate boxes raise the assertion; the first is kept and updated.
                    Trace.Assert(rows.Length == 1, "There are more than one CBoundingBox for compartment " + comp.mName);
                    compBoundingBox = rows[0];
                }

                if (compBoundingBox != null)
                {
                    attrExists = true;
                }
                else
                {
                    compBoundingBox = ds.CBoundingBoxTable.NewCBoundingBox();
                    compBoundingBox.C_OID = Guid.NewGuid().ToString();
                    compBoundingBox.CCompartment = comp;
                }
            }
            else
            {
                throw new ApplicationException("The compartment could not be found");
            }

            if (compBoundingBox != null)
            {
                compBoundingBox.mBBoxMinX = bboxMinX;
                compBoundingBox.mBBoxMinY = bboxMinY;
                compBoundingBox.mBBoxMinZ = bboxMinZ;
                compBoundingBox.mBBoxMaxX = bboxMaxX;
                compBoundingBox.mBBoxMaxY = bboxMaxY;
                compBoundingBox.mBBoxMaxZ = bboxMaxZ;
            }

            if (!attrExists)
            {
                // Only a newly built box is added here; an existing one is already in the table.
                ds.CBoundingBoxTable.AddCBoundingBox(compBoundingBox);
            }

            return compBoundingBox;
        }


        /// <summary>
        /// Upserts the compartment's single location row. The enum parameters are stored as their
        /// integer values, so renumbering those enums changes how stored rows read back.
        /// </summary>
        public static CompAndLoadsDS.CMOLocation UpdateCompLocation(CompAndLoadsDS ds, Guid compOID, TransversalPositions trvPos, LongitudinalPositions longPos,
                                                                    VerticalPositions vertPos, int Sequencer, String Qualifier, String frameNoAftEnd, String frameNoFwdEnd, 
                                                                    int trvAbsPos, TransversalAbsoluteType trvAbsType, int longAbsDist, LongitudinalAbsoluteType longAbsType, 
                                                                    String frameNo, int vertAbsDist, VerticalAbsoluteType vertAbsType, String deckNo)
        {
            CompAndLoadsDS.CMOLocation loc = null;
            CompAndLoadsDS.CCompartment comp = (CompAndLoadsDS.CCompartment)FindByC_OID(ds.CCompartmentTable, ds.CCompartmentTable.C_OIDColumn.ColumnName, compOID.ToString());
            bool attrExists = false;

            if (comp != null)
            {
                CompAndLoadsDS.CMOLocation[] rows = comp.GetCMOLocationRows();
                if (rows.Length != 0)
                {
                    // More than one location triggers the assertion, and the first is updated.
                    Trace.Assert(rows.Length == 1, "There are more than one CMOLocation for compartment " + comp.mName);
                    loc = rows[0];
                }

                if (loc != null)
                {
                    attrExists = true;
                }
                else
                {
                    loc = ds.CMOLocationTable.NewCMOLocation();
                    loc.C_OID = Guid.NewGuid().ToString();
                    loc.CCompartment = comp;
                }
            }
            else
            {
                throw new ApplicationException("The compartment could not be found");
            }

            if (loc != null)
            {
                // Positions and absolute types are cast to int. Distances stay int, and frame and
                // deck numbers stay strings, exactly as passed.
                loc.mTransversalPosition = (int)trvPos;
                loc.mLongitudinalPosition = (int)longPos;
                loc.mVerticalPosition = (int)vertPos;
                loc.mSequencer = Sequencer;
                loc.mQualifier = Qualifier;
                loc.mFrameNoAftEnd = frameNoAftEnd;
                loc.mFrameNoFwdEnd = frameNoFwdEnd;
                loc.mTransverseAbsoluteDistance = trvAbsPos;
                loc.mTransverseAbsoluteType = (int)trvAbsType;
                loc.mLongitudinalAbsoluteDistance = longAbsDist;
                loc.mLongitudinalAbsoluteType = (int)longAbsType;
                loc.mFrameNo = frameNo;
                loc.mVerticalAbsoluteDistance = vertAbsDist;
                loc.mVerticalAbsoluteType = (int)vertAbsType;
                loc.mDeckNo = deckNo;
            }

            if (!attrExists)
            {
                // A new location row joins the table only after its fifteen columns are filled.
                ds.CMOLocationTable.AddCMOLocation(loc);
            }

            return loc;
        }

        /// <summary>
        /// Deletes the compartment with the given C_OID and returns whether one was found.
        /// DataRow.Delete removes outright a row added since the last AcceptChanges and marks any
        /// other row Deleted; what happens to child rows depends on the dataset's relations.
        /// </summary>
        public static bool DeleteCompartment(CompAndLoadsDS ds, Guid compOID)
        {
            CompAndLoadsDS.CCompartment comp = (CompAndLoadsDS.CCompartment)FindByC_OID(ds.CCompartmentTable, ds.CCompartmentTable.C_OIDColumn.ColumnName, compOID.ToString());
            if (comp != null)
            {
                comp.Delete();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same as above but selects by mName. The match follows the table's case sensitivity, and
        /// when several compartments share the name the assertion fires and only the first is
        /// deleted.
        /// </summary>
        public static bool DeleteCompartment(CompAndLoadsDS ds, string compartmetName)
        {
            CompAndLoadsDS.CCompartment comp = (CompAndLoadsDS.CCompartment)FindByC_OID(ds.CCompartmentTable, ds.CCompartmentTable.mNameColumn.ColumnName, compartmetName);
            if (comp != null)
            {
                comp.Delete();
                return true;
            }

            return false;
        }

        /// <summary>
        /// DataTable.Clear drops every compartment row outright instead of marking the rows
        /// Deleted, so no pending deletions are left to track.
        /// </summary>
        public static void DeleteAllCompartments(CompAndLoadsDS ds)
        {
            ds.CCompartmentTable.Clear();
        }

        /// <summary>
        /// Upsert for a load object. An empty Guid skips the lookup and always creates a new row
        /// under a freshly generated Guid.
        /// </summary>
        public static CompAndLoadsDS.CLoadObject UpdateLoadObject(CompAndLoadsDS ds, Guid loadObjectMOID, String Name, int RuleCode, string cibsFunctionCode, string cibsComponentCode, String vesselID,
                                                                  double Mass, double Xcog, double Ycog, double Zcog)
        {
            CompAndLoadsDS.CLoadObject loadObj = null;
            // Example: passing Guid.Empty twice creates two separate load objects, because each
            // call draws a new Guid.
            if (loadObjectMOID != Guid.Empty)
            {
                loadObj = (CompAndLoadsDS.CLoadObject)FindByC_OID(ds.CLoadObjectTable, ds.CLoadObjectTable.C_OIDColumn.ColumnName, loadObjectMOID.ToString());
            }
            else
            {
                loadObjectMOID = Guid.NewGuid();
            }

            if (loadObj == null)
            {
                loadObj = ds.CLoadObjectTable.NewCLoadObject();
                // C_OID and mMOID both take the Guid string, and mId takes the name, both here and
                // on update.
                loadObj.C_OID = loadObjectMOID.ToString();
                loadObj.mMOID = loadObjectMOID.ToString();
                loadObj.mShipID = vesselID;
                loadObj.mName = Name;
                loadObj.mId = Name;
                loadObj.mRuleCode = RuleCode;
                loadObj.mCibsFunctionCode = cibsFunctionCode;
                loadObj.mCibsComponentCode = cibsComponentCode;
                loadObj.mMass = Mass;
                loadObj.mXcog = Xcog;
                loadObj.mYcog = Ycog;
                loadObj.mZcog = Zcog;

                ds.CLoadObjectTable.AddCLoadObject(loadObj);
            }
            else
            {
                // Update values
                loadObj.mName = Name;
                // Unlike UpdateCompartment, an existing load object also has mId refreshed from
                // Name, along with the mass and the three cog values. mShipID stays as it was when
                // the row was created.
                loadObj.mId = Name;
                loadObj.mRuleCode = RuleCode;
                loadObj.mCibsFunctionCode = cibsFunctionCode;
                loadObj.mCibsComponentCode = cibsComponentCode;
                loadObj.mMass = Mass;
                loadObj.mXcog = Xcog;
                loadObj.mYcog = Ycog;
                loadObj.mZcog = Zcog;
            }

            return loadObj;
        }

        /// <summary>
        /// Upsert for a point owned by a load object. The load object must already exist, and it is
        /// linked only when the point is created.
        /// </summary>
        public static CompAndLoadsDS.CPoint UpdatePoint(CompAndLoadsDS ds, Guid pointMOID, String Name, int RuleCode, string cibsFunctionCode, string cibsComponentCode,
                                                        Guid rLoadObject, String PointRef, double XPos, double YPos, double ZPos)
        {
            if (pointMOID == Guid.Empty)
            {
                // An empty point Guid means create: a new Guid is drawn, so the lookup below finds
                // nothing.
                pointMOID = Guid.NewGuid();
            }

            if (rLoadObject == Guid.Empty)
            {
                // Checked before anything is read, so an empty owner Guid fails with
                // ApplicationException and no row is added.
                throw new ApplicationException("Can't UpdatePoint. LoadObject Guid is empty!");
            }

            CompAndLoadsDS.CLoadObject loadObj = (CompAndLoadsDS.CLoadObject)FindByC_OID(ds.CLoadObjectTable, ds.CLoadObjectTable.C_OIDColumn.ColumnName, rLoadObject.ToString());
            if (loadObj == null) 
            {
                throw new ApplicationException("LoadObject '" + rLoadObject.ToString() + "' could not be found. Can't update point.");
            }
            string shipId = loadObj.mShipID;

            // Search by C_OID. A point found here keeps its existing load object link even when
            // rLoadObject names a different one.
            CompAndLoadsDS.CPoint point = (CompAndLoadsDS.CPoint)FindByC_OID(ds.CPointTable, ds.CPointTable.C_OIDColumn.ColumnName, pointMOID.ToString());
            if (point == null)
            {
                point = ds.CPointTable.NewCPoint();
                point.C_OID = pointMOID.ToString();
                point.mMOID = pointMOID.ToString();
                point.mName = Name;
                point.mId = Name;
                point.mRuleCode = RuleCode;
                point.mCibsFunctionCode = cibsFunctionCode;
                point.mCibsComponentCode = cibsComponentCode;
                point.mPointRef = PointRef;
                point.mXPos = XPos;
                point.mYPos = YPos;
                point.mZPos = ZPos;
                point.CLoadObject = loadObj;

                // The new point is added after its columns and parent link are set.
                ds.CPointTable.AddCPoint(point);
            }
            else
            {
                // Update the values
                point.mName = Name;
                // On update, the position, name, codes and reference string are overwritten;
                // C_OID, mMOID and the owner stay.
                point.mId = Name;
                point.mRuleCode = RuleCode;
                point.mCibsFunctionCode = cibsFunctionCode;
                point.mCibsComponentCode = cibsComponentCode;
                point.mPointRef = PointRef;
                point.mXPos = XPos;
                point.mYPos = YPos;
                point.mZPos = ZPos;
            }

            return point;
        }

        /// <summary>
        /// Upsert for a load condition keyed by its Guid in C_OID. Unlike UpdateLoadObject it has
        /// no Guid.Empty branch, so the Guid is used as given for both lookup and creation.
        /// </summary>
        public static CompAndLoadsDS.CLoadCondition UpdateLoadCondition(CompAndLoadsDS ds, Guid loadCondMOID, String Name, int RuleCode, string cibsFunctionCode, string cibsComponentCode,
                                                                        String vesselID, double Draught, int pressureType, double seaPressure, double deckPressure, double hatchPressure, double GM, double Tr, String loadsFileName)
        {
            CompAndLoadsDS.CLoadCondition lc = (CompAndLoadsDS.CLoadCondition)FindByC_OID(ds.CLoadConditionTable, ds.CLoadConditionTable.C_OIDColumn.ColumnName, loadCondMOID.ToString());
            if (lc == null)
            {
                lc = ds.CLoadConditionTable.NewCLoadCondition();
                lc.C_OID = loadCondMOID.ToString();
                lc.mMOID = loadCondMOID.ToString();
                lc.mShipID = vesselID;
                lc.mName = Name;
                lc.mRuleCode = RuleCode;
                lc.mCibsFunctionCode = cibsFunctionCode;
                lc.mCibsComponentCode = cibsComponentCode;
                lc.mDraught = Draught;
                    lc.mPressureType = pressureType;
                lc.mSeaPressure = seaPressure;
                lc.mDeckPressure = deckPressure;
                lc.mHatchPressure = hatchPressure;
                lc.mGM = GM;
                lc.mTr = Tr;
                    lc.mType = 0;   // manual load condition
                
                // A null file name is stored as an empty string on creation, so rows created here
                // never hold a null mLoadsFileName.
                if (loadsFileName != null)
                {
                    lc.mLoadsFileName = loadsFileName;
                }
                else
                {
                    lc.mLoadsFileName = "";
                }

                ds.CLoadConditionTable.AddCLoadCondition(lc);
            }
            else
            {
                // Update values
                lc.mName = Name;
                // An update never touches mShipID, mMOID or mId; the other passed values overwrite
                // the row.
                lc.mRuleCode = RuleCode;
                lc.mCibsFunctionCode = cibsFunctionCode;
                lc.mCibsComponentCode = cibsComponentCode;
                lc.mDraught = Draught;
                    lc.mPressureType = pressureType;
                lc.mSeaPressure = seaPressure;
                lc.mDeckPressure = deckPressure;
                lc.mHatchPressure = hatchPressure;
                lc.mGM = GM;
                lc.mTr = Tr;
                    // An existing row keeps its mType unless that value is null, so load
                    // conditions made by the Create methods keep their type when updated here.
                    if (lc.IsmTypeNull())     // manual load condition
                    {
                        lc.mType = 0;
                    }
                
                // On update, a null file name leaves the stored one in place; pass an empty string
                // to clear it.
                if (loadsFileName != null)
                {
                    lc.mLoadsFileName = loadsFileName;
                }
            }

            return lc;
        }

        /// <summary>
        /// Upsert for a compartment load. Both the load condition and the compartment must exist,
        /// and they are checked in that order before any row changes.
        /// </summary>
        public static CompAndLoadsDS.CCompLoad UpdateCompLoad(CompAndLoadsDS ds, Guid compLoadMOID, String Name, int RuleCode, string cibsFunctionCode, string cibsComponentCode,
                                                              Guid rLoadCondition, Guid rCompartment)
        {
            CompAndLoadsDS.CLoadCondition lc = (CompAndLoadsDS.CLoadCondition)FindByC_OID(ds.CLoadConditionTable, ds.CLoadConditionTable.C_OIDColumn.ColumnName, rLoadCondition.ToString());
            if (lc == null)
            {
                throw new ApplicationException("LoadCondition could not be found");
            }

            CompAndLoadsDS.CCompartment comp = (CompAndLoadsDS.CCompartment)FindByC_OID(ds.CCompartmentTable, ds.CCompartmentTable.C_OIDColumn.ColumnName, rCompartment.ToString());
            if (comp == null)
            {
                throw new ApplicationException("Compartment could not be found");
            }

            CompAndLoadsDS.CCompLoad cLoad = null;
            // An empty Guid raises an assertion and then creates a new load under a fresh Guid,
            // which UpdateLoadObject does without an assertion.
            if (compLoadMOID != Guid.Empty)
            {
                cLoad = (CompAndLoadsDS.CCompLoad)FindByC_OID(ds.CCompLoadTable, ds.CCompLoadTable.C_OIDColumn.ColumnName, compLoadMOID.ToString());
            }
            else
            {
                Trace.Assert(false, "UpdateCompLoad: Guid is udefined. New is created.");
                compLoadMOID = Guid.NewGuid();
            }

            if (cLoad == null)
            {
                cLoad = ds.CCompLoadTable.NewCCompLoad();
                cLoad.C_OID = compLoadMOID.ToString();
                cLoad.mMOID = compLoadMOID.ToString();
                cLoad.mName = Name;
                cLoad.mId = Name;
                cLoad.mRuleCode = RuleCode;
                cLoad.mCibsFunctionCode = cibsFunctionCode;
                cLoad.mCibsComponentCode = cibsComponentCode;
                // The compartment is stored as the Guid string in rCompartment rather than through
                // a relation. UpdateCompLoadAttr later copies that string into rCompBinding.
                cLoad.rCompartment = rCompartment.ToString();
                // New loads start active. Existing ones keep their mIsActive unless it is null.
                cLoad.mIsActive = true;
                cLoad.CLoadCondition = lc;

                ds.CCompLoadTable.AddCCompLoad(cLoad);
            }
            else
            {
                // An existing load is not moved to lc. If it belongs to another load condition,
                // only the assertion reports it and the update goes on.
                Trace.Assert(cLoad.CLoadCondition == lc, "Compartment load is not assigend to correct LoadCondition.");

                cLoad.mName = Name;
                cLoad.mId = Name;
                cLoad.mRuleCode = RuleCode;
                cLoad.mCibsFunctionCode = cibsFunctionCode;
                cLoad.mCibsComponentCode = cibsComponentCode;
                cLoad.rCompartment = rCompartment.ToString();

                // A null mIsActive on an existing row is treated as active and set to true; a
                // stored false stays false.
                if (cLoad.IsmIsActiveNull())
                {
                    cLoad.mIsActive = true;
                }
            }

            return cLoad;
        }

        /// <summary>
        /// Upserts the single attribute row of an existing compartment load. All thirteen values
        /// are overwritten, and rCompBinding is refreshed from the load's rCompartment, so call
        /// this after UpdateCompLoad has set that reference.
        /// </summary>
        public static CompAndLoadsDS.CCompLoadAttr UpdateCompLoadAttr(CompAndLoadsDS ds, Guid compLoadMOID, double densityStowageRate, double fillingHeightTopOfHatch, double AngleOfRepose, double dblBottomStressBottom, double dblBottomStressInner, double swBendMom, double bulkCargoMass, double permeability, double compLoadXcog, double compLoadYcog, double compLoadZcog, double compLoadYfs, int compLoadType)
        {
            CompAndLoadsDS.CCompLoadAttr compLoadAttr = null;
            CompAndLoadsDS.CCompLoad compLoad = (CompAndLoadsDS.CCompLoad)FindByC_OID(ds.CCompLoadTable, ds.CCompLoadTable.C_OIDColumn.ColumnName, compLoadMOID.ToString());
            bool attrExists = false;

            if (compLoad != null)
            {
                CompAndLoadsDS.CCompLoadAttr[] rows = compLoad.GetCCompLoadAttrRows();
                // CreateCompLoad and the two typed Create CompLoad methods already add one
                // attribute row, so for their loads this branch reuses that row rather than adding
                // a second.
                if (rows.Length >= 1)
                {
                    compLoadAttr = rows[0];
                    Trace.Assert(rows.Length == 1, "There are more than one CCompLoadAttr of CompLoad " + compLoad.mName);
                }

                if (compLoadAttr != null)
                {
                    attrExists = true;
                }
                else
                {
                    compLoadAttr = ds.CCompLoadAttrTable.NewCCompLoadAttr();
                    compLoadAttr.C_OID = Guid.NewGuid().ToString();
                    compLoadAttr.CCompLoad = compLoad; // link
                }
            }
            else
            {
                throw new ApplicationException("The compLoad could not be found");
            }

            if (compLoadAttr != null)
            {
                compLoadAttr.mDensityStowageRate = densityStowageRate;
                compLoadAttr.mFillingHeightTopOfHatch = fillingHeightTopOfHatch;
                compLoadAttr.mAngleOfRepose = AngleOfRepose;
                compLoadAttr.mDblBottomStressBottom = dblBottomStressBottom;
                compLoadAttr.mDblBottomStressInner = dblBottomStressInner;
                // The swBendMom parameter is written to mStillWaterBendMom; the parameter and
                // column names differ.
                compLoadAttr.mStillWaterBendMom = swBendMom;
                compLoadAttr.mBulkCargoMass = bulkCargoMass;
                compLoadAttr.mPermeability = permeability;
                compLoadAttr.mCompLoadXcog = compLoadXcog;
                compLoadAttr.mCompLoadYcog = compLoadYcog;
                compLoadAttr.mCompLoadZcog = compLoadZcog;
                compLoadAttr.mCompLoadYfs = compLoadYfs;
                compLoadAttr.mCompLoadType = compLoadType;
                compLoadAttr.rCompBinding = compLoad.rCompartment;
            }

            if (!attrExists)
            {
                // A new attribute row is added after it is filled; an existing one was changed in
                // place.
                ds.CCompLoadAttrTable.AddCCompLoadAttr(compLoadAttr);
            }

            return compLoadAttr;
        }

        /// <summary>
        /// Upsert for a point load under a load condition. It needs an existing load condition and
        /// load object, plus either the C_OID of an existing point or Guid.Empty; with Guid.Empty a
        /// new point is made from the load's own name, codes and position.
        /// </summary>
        public static CompAndLoadsDS.CPointLoad UpdatePointLoad(CompAndLoadsDS ds, Guid pointLoadCOID, String Name, int RuleCode, string cibsFunctionCode, string cibsComponentCode,
                                                                Guid rLoadCondition, Guid rLoadObject, Guid rPoint, double XForce, double YForce, double ZForce, double XPos, double YPos, double ZPos)
        {
            // Both parents are checked first, so an absent reference throws before UpdatePoint can
            // add a point row.
            CompAndLoadsDS.CLoadCondition lc = (CompAndLoadsDS.CLoadCondition)FindByC_OID(ds.CLoadConditionTable, ds.CLoadConditionTable.C_OIDColumn.ColumnName, rLoadCondition.ToString());
            if (lc == null)
            {
                throw new ApplicationException("LoadCondition could not be found");
            }

            CompAndLoadsDS.CLoadObject lo = (CompAndLoadsDS.CLoadObject)FindByC_OID(ds.CLoadObjectTable, ds.CLoadObjectTable.C_OIDColumn.ColumnName, rLoadObject.ToString());
            if (lo == null)
            {
                throw new ApplicationException("LoadObject could not be found");
            }

            CompAndLoadsDS.CPointLoad pLoad = null;
            // An empty Guid means create: a new C_OID is drawn and the lookup is skipped.
            if (pointLoadCOID != Guid.Empty)
            {
                pLoad = (CompAndLoadsDS.CPointLoad)FindByC_OID(ds.CPointLoadTable, ds.CPointLoadTable.C_OIDColumn.ColumnName, pointLoadCOID.ToString());
            }
            else
            {
                pointLoadCOID = Guid.NewGuid();
            }

            CompAndLoadsDS.CPoint point = null;
            if (rPoint != Guid.Empty)
            {
                // A non-empty rPoint that matches no point leaves point null, which leads to the
                // ApplicationException below; no point is created for it.
                point = (CompAndLoadsDS.CPoint)FindByC_OID(ds.CPointTable, ds.CPointTable.C_OIDColumn.ColumnName, rPoint.ToString());
            }
            else
            {
                Trace.Assert(false, "UpdatePoint: Guid is udefined. New is created.");
                rPoint = Guid.NewGuid();
                // The new point reuses the point load's Name for its own name and mId, gets an
                // empty PointRef, and is owned by rLoadObject. XPos, YPos and ZPos are used only
                // on this path.
                point = UpdatePoint(ds, rPoint, Name, RuleCode, cibsFunctionCode, cibsComponentCode, rLoadObject, "", XPos, YPos, ZPos);
            }
            if (point == null)
            {
                throw new ApplicationException("CPoint for CPointLoad " + Name + " could not be found or created");
            }

            if (pLoad == null)
            {
                pLoad = ds.CPointLoadTable.NewCPointLoad();
                pLoad.C_OID = pointLoadCOID.ToString();
                pLoad.mMOID = pointLoadCOID.ToString();
                pLoad.mName = Name;
                pLoad.mId = Name;
                pLoad.mRuleCode = RuleCode;
                pLoad.mCibsFunctionCode = cibsFunctionCode;
                pLoad.mCibsComponentCode = cibsComponentCode;
                pLoad.mXForce = XForce;
                pLoad.mYForce = YForce;
                pLoad.mZForce = ZForce;
                // The load condition link is set before the row is added; the point link is set
                // after.
                pLoad.CLoadCondition = lc;

                ds.CPointLoadTable.AddCPointLoad(pLoad);

                // rPoint and the CPoint relation are both set, on creation and update alike, so
                // the row refers to the chosen point even if it referred to another before.
                pLoad.rPoint = rPoint.ToString();
                pLoad.CPoint = point;
            }
            else
            {
                // As in UpdateCompLoad, a point load under a different condition is reported but
                // not moved.
                Trace.Assert(pLoad.CLoadCondition == lc, "PointLoad is not assigend to correct LoadCondition.");

                pLoad.mName = Name;
                pLoad.mId = Name;
                pLoad.mRuleCode = RuleCode;
                pLoad.mCibsFunctionCode = cibsFunctionCode;
                pLoad.mCibsComponentCode = cibsComponentCode;
                pLoad.mXForce = XForce;
                pLoad.mYForce = YForce;
                pLoad.mZForce = ZForce;

                pLoad.rPoint = rPoint.ToString();
                pLoad.CPoint = point;
            }

            return pLoad;
        }

        /// <summary>
        /// Clears the whole load condition table at once, dropping the rows outright rather than
        /// marking them Deleted.
        /// </summary>
        public static void DeleteAllLoadConds(CompAndLoadsDS ds)
        {
            ds.CLoadConditionTable.Clear();
        }

        // Delete the corresponding DataRow, using either Id or C_OID as the selector.
        public static bool DeleteLoadCond(CompAndLoadsDS ds, string id)
        {
            // First try to locate the load condition using the C_OID...
            CompAndLoadsDS.CLoadCondition lc = (CompAndLoadsDS.CLoadCondition)FindByC_OID(ds.CLoadConditionTable, ds.CLoadConditionTable.C_OIDColumn.ColumnName, id);
            // The first lookup matches C_OID and the second the mId column. A value found by C_OID
            // is deleted and returned before mId is searched.
            if (lc != null)
            {
                lc.Delete();

                return true;
            }

            // Now attempt to find it via the Id instead.
            lc = (CompAndLoadsDS.CLoadCondition)FindByC_OID(ds.CLoadConditionTable, ds.CLoadConditionTable.mIdColumn.ColumnName, id);
            if (lc != null)
            {
                lc.Delete();

                return true;
            }

            // False means neither column held the value among the current rows.
            return false;
        }

        /// <summary>
        /// Adds a new load condition without looking for an existing row with this C_OID. Unlike
        /// UpdateLoadCondition, it does not set mMOID.
        /// </summary>
        public static CompAndLoadsDS.CLoadCondition CreateLoadCondition(CompAndLoadsDS ds, Guid C_OID, String vesselID, int type, string name, int dataVersion)
        {
            CompAndLoadsDS.CLoadCondition lc = null;

            lc = ds.CLoadConditionTable.NewCLoadCondition();
            if (lc != null)
            {
                lc.C_OID = C_OID.ToString();
                lc.mShipID = vesselID;
                lc.mType = type;
                lc.mName = name;
                lc.mDataVersion = dataVersion;

                ds.CLoadConditionTable.AddCLoadCondition(lc);
            }

            return lc;
        }

        /// <summary>
        /// Builds a load condition from analysis data: type, analysis type, draught, load case, GM,
        /// roll radius, still water values, targets and the mid hold number. As in
        /// CreateLoadCondition, no existing row is looked for, and the row is added at once.
        /// </summary>
        public static CompAndLoadsDS.CLoadCondition CreateJBPLoadCondition(CompAndLoadsDS ds, Guid C_OID, String vesselID, int type, int analysisType, string name, double draught, int loadCase, double GM, double rollRadiusOfGyration, double stillWaterBM, string stillWaterSF, double targetVBM, double targetVSF, double targetHBM, double targetHSF, double targetPosition, bool saggingCondition, int midHoldNo, int dataVersion)
        {
            CompAndLoadsDS.CLoadCondition lc = null;

            lc = ds.CLoadConditionTable.NewCLoadCondition();
            if (lc != null)
            {
                lc.C_OID = C_OID.ToString();
                lc.mShipID = vesselID;
                lc.mType = type;
                lc.mAnalysisType = analysisType;
                lc.mName = name;
                lc.mDraught = draught;
                lc.mLoadCase = loadCase;
                lc.mGM = GM;
                lc.mRollRadiusOfGyration = rollRadiusOfGyration;
                lc.mStillWaterBM = stillWaterBM;
                // stillWaterSF is written to a string column while stillWaterBM is a double,
                // matching the parameter types.
                lc.mStillWaterSF = stillWaterSF;
                lc.mTargetVBM = targetVBM;
                lc.mTargetVSF = targetVSF;
                lc.mTargetHBM = targetHBM;
                lc.mTargetHSF = targetHSF;
                lc.mTargetPosition = targetPosition;
                lc.mSaggingCondition = saggingCondition;
                lc.mMidHoldNo = midHoldNo;
                lc.mDataVersion = dataVersion;

                ds.CLoadConditionTable.AddCLoadCondition(lc);
            }

            return lc;
        }       

        /// <summary>
        /// Design variant. midTankNo is stored in mMidHoldNo and assessmentProcedure in
        /// mAssessmenProc. The three adjust values go to mBendingMomentAdjustment,
        /// mShearForceAdjustment and mHBendingMomentAdjustment, next to their targets.
        /// </summary>
        public static CompAndLoadsDS.CLoadCondition CreateJTPDesignLoadCondition(CompAndLoadsDS ds, Guid C_OID, String vesselID, int type, string name, 
                                                                                 int midTankNo, int assessmentProcedure, double draught, double GM, double rollRadiusOfGyration, int loadCase, double stillWaterBM, string stillWaterSF, int adjustVBM, double targetVBM, int adjustVSF, double targetVSF, int adjustHBM, double targetHBM, bool saggingCondition, int dataVersion)
        {
            CompAndLoadsDS.CLoadCondition lc = null;

            lc = ds.CLoadConditionTable.NewCLoadCondition();
            if (lc != null)
            {
                lc.C_OID = C_OID.ToString();
                lc.mShipID = vesselID;
                lc.mType = type;
                lc.mName = name;
                lc.mMidHoldNo = midTankNo;
                lc.mAssessmenProc = assessmentProcedure;
                lc.mDraught = draught;
                lc.mGM = GM;
                lc.mRollRadiusOfGyration = rollRadiusOfGyration;
                lc.mLoadCase = loadCase;
                lc.mStillWaterBM = stillWaterBM;
                lc.mStillWaterSF = stillWaterSF;
                lc.mBendingMomentAdjustment = adjustVBM;
                lc.mTargetVBM = targetVBM;
                lc.mShearForceAdjustment = adjustVSF;                
                lc.mTargetVSF = targetVSF;
                lc.mHBendingMomentAdjustment = adjustHBM;
                lc.mTargetHBM = targetHBM;
                lc.mSaggingCondition = saggingCondition;
                lc.mDataVersion = dataVersion;

                ds.CLoadConditionTable.AddCLoadCondition(lc);
            }

            return lc;
        }       

        // HSR, Improved UL calc.
        public static CompAndLoadsDS.CLoadCondition CreateHSRDesignLoadCondition(CompAndLoadsDS ds, Guid C_OID, String vesselID, int type, string name,
                                                                                 int midTankNo, int loadScenario, int loadCase, double draught, double rollRadiusOfGyration, double GM, double displacement, double waterPlaneArea,
                                                                                 int adjustVBM, int targetCalcPosVBM, double factorSWVBM, int adjustVSF, double factorSWVSF, int adjustHBM,
                                                                                 int targetCalcPosHBM, int adjustTM, int targetCalcPosTM, bool saggingCondition, int dataVersion)
        {
            // loadScenario is stored in mAnalysisType and midTankNo in mMidHoldNo. Each adjust
            // value is paired with its target position or still water factor, and the row is added
            // without looking for an existing C_OID.
            CompAndLoadsDS.CLoadCondition lc = null;

            lc = ds.CLoadConditionTable.NewCLoadCondition();
            if (lc != null)
            {
                lc.C_OID = C_OID.ToString();
                lc.mShipID = vesselID;
                lc.mType = type;
                lc.mName = name;
                lc.mMidHoldNo = midTankNo;
                lc.mAnalysisType = loadScenario;
                lc.mLoadCase = loadCase;
                lc.mDraught = draught;
                lc.mRollRadiusOfGyration = rollRadiusOfGyration;
                lc.mGM = GM;
                lc.mDisplacement = displacement;
                lc.mWaterPlaneArea = waterPlaneArea;
                lc.mBendingMomentAdjustment = adjustVBM;
                lc.mTargetCalcPosVBM = targetCalcPosVBM;
                lc.mFactorSWVBM = factorSWVBM;
                lc.mShearForceAdjustment = adjustVSF;
                lc.mFactorSWVSF = factorSWVSF;
                lc.mHBendingMomentAdjustment = adjustHBM;
                lc.mTargetCalcPosHBM = targetCalcPosHBM;
                lc.mTorsionalMomentAdjustment = adjustTM;
                lc.mTargetCalcPosTM = targetCalcPosTM;
                lc.mSaggingCondition = saggingCondition;
                lc.mDataVersion = dataVersion;

                ds.CLoadConditionTable.AddCLoadCondition(lc);
            }

            return lc;
        }

        /// <summary>
        /// Fatigue variant. seaPressure goes to mSeaPressureType, tankPressure to mPressureType and
        /// blockCoefficient to mCB_LC, so readers must look for them in those columns.
        /// </summary>
        public static CompAndLoadsDS.CLoadCondition CreateJTPFatigueLoadCondition(CompAndLoadsDS ds, Guid C_OID, String vesselID, int type, string name, int midTankNo, int assessmentProcedure, double draught, double GM, double rollRadiusOfGyration, int seaPressure, int tankPressure, double blockCoefficient, double bendingMomentEndVert, double bendingMomentEndHorz, int dataVersion)
        {
            CompAndLoadsDS.CLoadCondition lc = null;

            lc = ds.CLoadConditionTable.NewCLoadCondition();
            if (lc != null)
            {
                lc.C_OID = C_OID.ToString();
                lc.mShipID = vesselID;
                lc.mType = type;
                lc.mName = name;
                lc.mMidHoldNo = midTankNo;
                lc.mAssessmenProc = assessmentProcedure;
                lc.mDraught = draught;
                lc.mGM = GM;
                lc.mRollRadiusOfGyration = rollRadiusOfGyration;
                lc.mSeaPressureType = seaPressure;
                lc.mPressureType = tankPressure;
                lc.mCB_LC = blockCoefficient;
                lc.mBendMomEndVert = bendingMomentEndVert;
                lc.mBendMomEndHorz = bendingMomentEndHorz;
                lc.mDataVersion = dataVersion;

                ds.CLoadConditionTable.AddCLoadCondition(lc);
            }

            return lc;
        }

        /// <summary>
        /// Adds a new compartment load plus one empty attribute row linked to it, after checking
        /// that both the load condition and the compartment exist. Name, codes, mMOID and mIsActive
        /// are not set here.
        /// </summary>
        public static CompAndLoadsDS.CCompLoad CreateCompLoad(CompAndLoadsDS ds, Guid C_OID, Guid rLoadCondition, Guid rCompartment)
        {
            CompAndLoadsDS.CLoadCondition lc = (CompAndLoadsDS.CLoadCondition)FindByC_OID(ds.CLoadConditionTable, ds.CLoadConditionTable.C_OIDColumn.ColumnName, rLoadCondition.ToString());
            if (lc == null)
            {
                throw new ApplicationException("LoadCondition could not be found");
            }

            // The compartment row is only checked for existence; the load refers to it through the
            // rCompartment string.
            CompAndLoadsDS.CCompartment comp = (CompAndLoadsDS.CCompartment)FindByC_OID(ds.CCompartmentTable, ds.CCompartmentTable.C_OIDColumn.ColumnName, rCompartment.ToString());
            if (comp == null)
            { 
                throw new ApplicationException("Compartment could not be found");
            }

            CompAndLoadsDS.CCompLoad compLoad = null;

            compLoad = ds.CCompLoadTable.NewCCompLoad();
            compLoad.C_OID = C_OID.ToString();
            compLoad.rCompartment = rCompartment.ToString();
            // The load condition link goes through the relation property, while the compartment
            // link is only the Guid string set above.
            compLoad.CLoadCondition = lc;

            ds.CCompLoadTable.AddCCompLoad(compLoad);

            CompAndLoadsDS.CCompLoadAttr compLoadAttr = null;
            
            // The attribute row gets its own random C_OID and is added right after the load, so
            // UpdateCompLoadAttr later finds and reuses it.
            compLoadAttr = ds.CCompLoadAttrTable.NewCCompLoadAttr();
            compLoadAttr.C_OID = Guid.NewGuid().ToString();
            compLoadAttr.CCompLoad = compLoad; // link
            
            ds.CCompLoadAttrTable.AddCCompLoadAttr(compLoadAttr);
            
            return compLoad;
        }

        /// <summary>
        /// Like CreateCompLoad, but fills the attribute row with type, mass, density and angle.
        /// cargoMass goes to mBulkCargoMass and cargoDensity to mDensityStowageRate.
        /// </summary>
        public static CompAndLoadsDS.CCompLoad CreateDryCargoCompLoad(CompAndLoadsDS ds, Guid C_OID, Guid rLoadCondition, Guid rCompartment, int type, double cargoMass, double cargoDensity, double angleOfRepose)
        {
            CompAndLoadsDS.CLoadCondition lc = (CompAndLoadsDS.CLoadCondition)FindByC_OID(ds.CLoadConditionTable, ds.CLoadConditionTable.C_OIDColumn.ColumnName, rLoadCondition.ToString());
            if (lc == null)
            {
                throw new ApplicationException("LoadCondition could not be found");
            }

            CompAndLoadsDS.CCompartment comp = (CompAndLoadsDS.CCompartment)FindByC_OID(ds.CCompartmentTable, ds.CCompartmentTable.C_OIDColumn.ColumnName, rCompartment.ToString());
            if (comp == null)
            {
                throw new ApplicationException("Compartment could not be found");
            }

            CompAndLoadsDS.CCompLoad compLoad = null;

            compLoad = ds.CCompLoadTable.NewCCompLoad();
            compLoad.C_OID = C_OID.ToString();
            compLoad.rCompartment = rCompartment.ToString();
            compLoad.CLoadCondition = lc;

            ds.CCompLoadTable.AddCCompLoad(compLoad);

            CompAndLoadsDS.CCompLoadAttr compLoadAttr = null;

            compLoadAttr = ds.CCompLoadAttrTable.NewCCompLoadAttr();
            compLoadAttr.C_OID = Guid.NewGuid().ToString();
            compLoadAttr.CCompLoad = compLoad; // link
            compLoadAttr.mCompLoadType = type;
            compLoadAttr.mBulkCargoMass = cargoMass;
            compLoadAttr.mDensityStowageRate = cargoDensity;
            compLoadAttr.mAngleOfRepose = angleOfRepose;

            ds.CCompLoadAttrTable.AddCCompLoadAttr(compLoadAttr);

            return compLoad;
        }

        /// <summary>
        /// Liquid variant. liquidDensity uses mDensityStowageRate, the same column that holds the
        /// dry cargo density, and fillingHeight goes to mFillingHeightTopOfHatch. The max density,
        /// static overpressure and valve setting have their own columns.
        /// </summary>
        public static CompAndLoadsDS.CCompLoad CreateLiquidCompLoad(CompAndLoadsDS ds, Guid C_OID, Guid rLoadCondition, Guid rCompartment, int type, double liquidDensity, double liquidDensityMax, double staticOverpressure, double pressureValveSetting, double fillingHeight)
        {
            CompAndLoadsDS.CLoadCondition lc = (CompAndLoadsDS.CLoadCondition)FindByC_OID(ds.CLoadConditionTable, ds.CLoadConditionTable.C_OIDColumn.ColumnName, rLoadCondition.ToString());
            if (lc == null)
            {
                throw new ApplicationException("LoadCondition could not be found");
            }

            CompAndLoadsDS.CCompartment comp = (CompAndLoadsDS.CCompartment)FindByC_OID(ds.CCompartmentTable, ds.CCompartmentTable.C_OIDColumn.ColumnName, rCompartment.ToString());
            if (comp == null)
            {
                throw new ApplicationException("Compartment could not be found");
            }

            CompAndLoadsDS.CCompLoad compLoad = null;

            compLoad = ds.CCompLoadTable.NewCCompLoad();
            compLoad.C_OID = C_OID.ToString();
            compLoad.rCompartment = rCompartment.ToString();
            compLoad.CLoadCondition = lc;

            ds.CCompLoadTable.AddCCompLoad(compLoad);

            CompAndLoadsDS.CCompLoadAttr compLoadAttr = null;

            compLoadAttr = ds.CCompLoadAttrTable.NewCCompLoadAttr();
            compLoadAttr.C_OID = Guid.NewGuid().ToString();
            compLoadAttr.CCompLoad = compLoad; // link
            compLoadAttr.mCompLoadType = type;
            compLoadAttr.mDensityStowageRate = liquidDensity;
            compLoadAttr.mDensityMax = liquidDensityMax;
            compLoadAttr.mStaticOverpressureSD = staticOverpressure;
            compLoadAttr.mPressureValveSettingS = pressureValveSetting;
            compLoadAttr.mFillingHeightTopOfHatch = fillingHeight;
            
            ds.CCompLoadAttrTable.AddCCompLoadAttr(compLoadAttr);

            return compLoad;
        }

        /* 
         * Used to change shipId so that all tables have the same shipId as in current vessel.
         */
        public static void ChangeInternalShipId(CompAndLoadsDS ds, string vesselId)
        {
            // Walks every table in the dataset and overwrites mShipID in the rows of each table
            // that has that column. Compartments, load objects and load conditions all end up with
            // vesselId, and tables without the column are left alone.
            foreach (DataTable t in ds.Tables)
            {
                if (t.Columns.Contains("mShipID")) 
                {
                   
                    foreach (DataRow r in t.Rows) 
                    {
                        r["mShipID"] = vesselId;
                    }
                }             
            }
        }

        /// <summary>
        /// Finds a row whose named column equals oid; despite its name it is also used with the
        /// mName and mId columns. It returns null when nothing matches, and the first row after an
        /// assertion when several do.
        /// </summary>
        private static DataRow FindByC_OID(DataTable table, string colname, string oid)
        {
            // Example: colname "mName" and oid "Tank 'A'" give the filter mName = 'Tank ''A''',
            // which matches the text Tank 'A'. Select skips Deleted rows and compares strings
            // according to the table's CaseSensitive setting.
            DataRow[] rows = table.Select(colname + " = '" + EscapeFilterValue(oid) + "'");
            if (rows.Length == 0)
            {
                return null;
            }
            else if (rows.Length > 1)
            {
                Trace.Assert(false, "WARNING: There are " + rows.Length.ToString() + " compartments in table '" + table.TableName + "' with '" + colname + "'='" + oid + "'. First one is used if you press ignore.");
            }

            return rows[0];
        }

        // Doubles single quotes so that a value can be placed inside a quoted filter expression.
        private static string EscapeFilterValue(string value)
        {
            // Example: "it's" becomes "it''s", and null stays null.
            return value == null ? null : value.Replace("'", "''");
        }


        
        // code segment for CSIS Hull Girder Strength
        

        // Create a new container arrangement attribute
        public static CompAndLoadsDS.CContainerArr CreateContainerArrangement(CompAndLoadsDS ds, Guid C_OID)
        {
            // Adds an empty container arrangement whose only value set is C_OID, without looking
            // for an existing row with the same C_OID.
            CompAndLoadsDS.CContainerArr containerArr = null;

            containerArr = ds.CContainerArrTable.NewCContainerArr();
            if (containerArr != null)
            {
                containerArr.C_OID = C_OID.ToString();

                ds.CContainerArrTable.AddCContainerArr(containerArr);
            }

            return containerArr;
        }

        // Given a container arrangement's C_OID value, returns a reference to the corresponding container arrangement object.
        public static CompAndLoadsDS.CContainerArr GetContainerArrByCOID(CompAndLoadsDS ds, string C_OID)
        {
            // Scans all rows instead of using Select, skipping null, Deleted, Detached and
            // null-C_OID rows. An empty string returns null before the scan starts.
            if (C_OID == "")
            {
                return null;
            }

            if (ds == null)
            {
                return null;
            }

            if (ds.CContainerArrTable == null)
            {
                return null;
            }

            CompAndLoadsDS.CContainerArr foundCA = null;
            // There is no break, so when several live rows share the C_OID the last one in table
            // order is returned. The comparison is an exact, case-sensitive string equality,
            // unlike a Select filter.
            foreach (CompAndLoadsDS.CContainerArr thisCA in ds.CContainerArrTable)
            {
                if (thisCA != null)
                {
                    if ((thisCA.RowState != DataRowState.Deleted) &&
                            (thisCA.RowState != DataRowState.Detached) &&
                            (!thisCA.IsC_OIDNull()))
                    {
                        if (thisCA.C_OID == C_OID)
                        {
                            foundCA = thisCA;
                        }
                    }
                }
            } // foreach (CompAndLoadsDS.CContainerArr thisCA in ds.CContainerArrTable)

            return foundCA;
        }

        // Copy all the attributes and values from one container arrangement object to another.
        public static void CopyContainerArrAttributes(CompAndLoadsDS.CContainerArr fromContainerArr, CompAndLoadsDS.CContainerArr toContainerArr)
        {
            // The target keeps its own CContainerArr_Id and C_OID, since both names are excluded.
            // Every other column whose source value is not null is copied; a null source leaves
            // the target's value unchanged rather than clearing it.
            List<string> extraColumns = new List<string>();
            extraColumns.Add("CContainerArr_Id");
            extraColumns.Add("C_OID");

            if (fromContainerArr == null)
            {
                return;
            }

            if (toContainerArr == null)
            {
                return;
            }

            // Columns are taken from the source row's table and looked up by name on the target,
            // so both rows must come from tables with the same column names.
            for (int i = 0; i < fromContainerArr.Table.Columns.Count; i++)
            {
                string columnName = fromContainerArr.Table.Columns[i].ColumnName;

                if (!(extraColumns.Contains(columnName)))
                {
                    if (!(fromContainerArr.IsNull(columnName)))
                    {
                        toContainerArr[columnName] = fromContainerArr[columnName];
                    }
                }
            } // for (int i = 0; i < fromContainerArr.Table.Columns.Count; i++)
        }

        // Create a new container attribute
        public static CompAndLoadsDS.CContainer CreateContainer(CompAndLoadsDS ds, Guid C_OID, Guid rContainerArr)
        {
            // Creates a container under an existing arrangement found by C_OID. If the arrangement
            // is not found, it throws before anything is added.
            CompAndLoadsDS.CContainerArr containerArr = (CompAndLoadsDS.CContainerArr)FindByC_OID(ds.CContainerArrTable, ds.CContainerArrTable.C_OIDColumn.ColumnName, rContainerArr.ToString());
            if (containerArr == null)
            {
                throw new ApplicationException("Container arrangement could not be found");
            }

            CompAndLoadsDS.CContainer container = null;

            container = ds.CContainerTable.NewCContainer();
            container.C_OID = C_OID.ToString();
            // CopyContainerAttributes does not overwrite C_OID, so a container filled by copying
            // keeps the fresh C_OID set here.
            container.CContainerArr = containerArr;

            ds.CContainerTable.AddCContainer(container);

            return container;
        }

        // Copy all the attributes and values from one container object to another.
        public static void CopyContainerAttributes(CompAndLoadsDS.CContainer fromContainer, CompAndLoadsDS.CContainer toContainer)
        {
            // Same exclusion rule as CopyContainerArrAttributes, applied to one container. Names
            // are compared exactly, case included.
            List<string> extraColumns = new List<string>();
            extraColumns.Add("CContainerArr_Id");
            extraColumns.Add("C_OID");

            if (fromContainer == null)
            {
                return;
            }

            if (toContainer == null)
            {
                return;
            }

            for (int i = 0; i < fromContainer.Table.Columns.Count; i++)
            {
                string columnName = fromContainer.Table.Columns[i].ColumnName;

                if (!(extraColumns.Contains(columnName)))
                {
                    if (!(fromContainer.IsNull(columnName)))
                    {
                        toContainer[columnName] = fromContainer[columnName];
                    }
                }
            } // for (int i = 0; i < fromContainer.Table.Columns.Count; i++)
        }

        // Create a new hatch cover arrangement attribute
        public static CompAndLoadsDS.CHatchCoverArr CreateHatchCoverArrangement(CompAndLoadsDS ds, Guid C_OID)
        {
            // Adds an empty hatch cover arrangement carrying only its C_OID, without looking for
            // an existing one.
            CompAndLoadsDS.CHatchCoverArr hatchCoverArr = null;

            hatchCoverArr = ds.CHatchCoverArrTable.NewCHatchCoverArr();
            if (hatchCoverArr != null)
            {
                hatchCoverArr.C_OID = C_OID.ToString();

                ds.CHatchCoverArrTable.AddCHatchCoverArr(hatchCoverArr);
            }

            return hatchCoverArr;
        }

        // Create a new stopper attribute
        public static CompAndLoadsDS.CStopper CreateStopper(CompAndLoadsDS ds, Guid C_OID, Guid rHatchCoverArr)
        {
            // Creates a stopper under an existing hatch cover arrangement, found by C_OID and
            // linked through CHatchCoverArrRow.
            CompAndLoadsDS.CHatchCoverArr hatchCoverArr = (CompAndLoadsDS.CHatchCoverArr)FindByC_OID(ds.CHatchCoverArrTable, ds.CHatchCoverArrTable.C_OIDColumn.ColumnName, rHatchCoverArr.ToString());
            if (hatchCoverArr == null)
            {
                throw new ApplicationException("Hatch cover arrangement could not be found");
            }

            CompAndLoadsDS.CStopper stopper = null;

            stopper = ds.CStopperTable.NewCStopper();
            stopper.C_OID = C_OID.ToString();
            stopper.CHatchCoverArrRow = hatchCoverArr;

            ds.CStopperTable.AddCStopper(stopper);

            return stopper;
        }

        // Create a new CHatchCoverLoadRow attribute
        public static CompAndLoadsDS.CHatchCoverLoad CreateHatchCoverLoad(CompAndLoadsDS ds, Guid C_OID, Guid rLoadCondition, Guid rHatchCoverArr)
        {
            // Creates a hatch cover load under an existing load condition. It records the
            // arrangement as the rHatchCoverArr string and, when the arrangement has a name, as
            // mHatchCoverDescription.
            CompAndLoadsDS.CLoadCondition lc = (CompAndLoadsDS.CLoadCondition)FindByC_OID(ds.CLoadConditionTable, ds.CLoadConditionTable.C_OIDColumn.ColumnName, rLoadCondition.ToString());
            if (lc == null)
            {
                throw new ApplicationException("LoadCondition could not be found");
            }

            CompAndLoadsDS.CHatchCoverArr hatchCoverArr = (CompAndLoadsDS.CHatchCoverArr)FindByC_OID(ds.CHatchCoverArrTable, ds.CHatchCoverArrTable.C_OIDColumn.ColumnName, rHatchCoverArr.ToString());
            if (hatchCoverArr == null)
            {
                throw new ApplicationException("Hatch cover arrangement could not be found");
            }

            CompAndLoadsDS.CHatchCoverLoad hatchCoverLoad = null;

            hatchCoverLoad = ds.CHatchCoverLoadTable.NewCHatchCoverLoad();
            hatchCoverLoad.C_OID = C_OID.ToString();
            hatchCoverLoad.rHatchCoverArr = rHatchCoverArr.ToString();
            hatchCoverLoad.CLoadCondition = lc;
            // An arrangement with a null name leaves the description unset instead of copying a
            // null.
            if (!(hatchCoverArr.IsmNameNull()))
            {
                hatchCoverLoad.mHatchCoverDescription = hatchCoverArr.mName;
            }

            ds.CHatchCoverLoadTable.AddCHatchCoverLoad(hatchCoverLoad);

            return hatchCoverLoad;
        }

        // Copy all the attributes and values from one hatch cover load object to another.
        public static void CopyHatchCoverLoadAttributes(CompAndLoadsDS ds, CompAndLoadsDS.CHatchCoverLoad fromHatchCoverLoad, CompAndLoadsDS.CHatchCoverLoad toHatchCoverLoad)
        {
            List<string> extraColumns = new List<string>();
            // Because of how Nauticus Hull generates recorded historical logs of each user action, it will not work 
            // if containers are added, deleted, or rearranged.  So, an approach can be adopted whereby columns 
            // rContainerArr and mHatchCoverDescription are always copied to the new record (rather than copying 
            // the old values), so that long as the same hatch cover arrangement is referenced the log file playback
            // will at least run without encountering any errors.

            extraColumns.Add("CLoadCondition_Id");
            // Excluding these columns keeps the target's C_OID, load condition link, arrangement
            // references and description. Only the other non-null values are copied; the container
            // arrangement is handled separately afterwards.
            extraColumns.Add("C_OID");
            extraColumns.Add("rContainerArr");
            extraColumns.Add("rHatchCoverArr");
            extraColumns.Add("mHatchCoverDescription");

            if (fromHatchCoverLoad == null)
            {
                return;
            }

            if (toHatchCoverLoad == null)
            {
                return;
            }

            for (int i = 0; i < fromHatchCoverLoad.Table.Columns.Count; i++)
            {
                string columnName = fromHatchCoverLoad.Table.Columns[i].ColumnName;

                if (!(extraColumns.Contains(columnName)))
                {
                    if (!(fromHatchCoverLoad.IsNull(columnName)))
                    {
                        toHatchCoverLoad[columnName] = fromHatchCoverLoad[columnName];
                    }
                }
            } // for (int i = 0; i < fromHatchCoverLoad.Table.Columns.Count; i++)

            // Next the container arrangement needs to be copied as well...
            CopyHatchCoverContainerArrangement(ds, fromHatchCoverLoad, toHatchCoverLoad);
        }

        // Copy the container arrangement data.  If rContainerArr is empty, a CContainerArrRow container will be
        // created and inserted into the dataset.  Otherwise the existing CContainerArrRow container will be
        // zeroed out (have all its chlidren removed)
        public static void CopyHatchCoverContainerArrangement(CompAndLoadsDS ds, CompAndLoadsDS.CHatchCoverLoad fromHatchCoverLoad, CompAndLoadsDS.CHatchCoverLoad toHatchCoverLoad)
        {
            // Null arguments return without any change.
            if (fromHatchCoverLoad == null)
            {
                return;
            }

            if (toHatchCoverLoad == null)
            {
                return;
            }

            // An empty rContainerArr on the source gives an empty id, so the lookup returns null
            // and the target is left untouched, including any containers it already has.
            CompAndLoadsDS.CContainerArr fromContainerArr = GetContainerArrByCOID(ds, GetCSISHatchCoverLoadContainerArrId(fromHatchCoverLoad));
            if (fromContainerArr != null)
            {
                // The target's own arrangement is reused when it has one; otherwise a new one is
                // created and linked below.
                CompAndLoadsDS.CContainerArr toContainerArr = GetContainerArrByCOID(ds, GetCSISHatchCoverLoadContainerArrId(toHatchCoverLoad));

                if (toContainerArr == null)
                {
                    // Create a new CContainerArrTable...
                    toContainerArr = CreateContainerArrangement(ds, Guid.NewGuid());
                    // Writing the new arrangement's C_OID into rContainerArr lets later lookups
                    // through GetCSISHatchCoverLoadContainerArrId find it.
                    toHatchCoverLoad.rContainerArr = toContainerArr.C_OID;
                }

                // Copies the arrangement columns and rebuilds the target's containers. If both
                // loads already share one arrangement, this does nothing.
                CopyBetweenContainerArrangements(ds, fromContainerArr, toContainerArr);
            }
        }

        // Delete all existing CContainerRow child objects of toContainerArr.
        private static void ClearExistingContainersFromContainerArrangement(CompAndLoadsDS.CContainerArr toContainerArr)
        {
            // Deletes each live child container. GetCContainerRows returns an array, so deleting
            // inside the loop does not disturb the iteration.
            if (toContainerArr != null)
            {
                CompAndLoadsDS.CContainer[] rows = toContainerArr.GetCContainerRows();
                if (rows != null)
                {
                    foreach (CompAndLoadsDS.CContainer thisChild in rows)
                    {
                        if (thisChild != null)
                        {
                            if ((thisChild.RowState != DataRowState.Deleted) &&
                                    (thisChild.RowState != DataRowState.Detached))
                            {
                                // Delete removes a container added since the last AcceptChanges
                                // and marks any older one Deleted.
                                thisChild.Delete();
                            }
                        }
                    }
                }
            } // if (toContainerArr != null)
        }

        // Copy all the attributes and values from one container arrangement object to another.
        public static void CopyBetweenContainerArrangements(CompAndLoadsDS ds, CompAndLoadsDS.CContainerArr fromContainerArr, CompAndLoadsDS.CContainerArr toContainerArr)
        {
            // Replaces the target arrangement's contents with a copy of the source. Its old
            // containers are deleted, its columns are overwritten by the source's non-null values,
            // and each live source container is cloned into a new container with a fresh C_OID.
            List<string> extraColumns = new List<string>();
            extraColumns.Add("CContainerArr_Id");
            extraColumns.Add("C_OID");

            if (fromContainerArr != null)
            {
                if (toContainerArr != null)
                {
                    // Equal C_OIDs mean the same arrangement. Clearing it would delete the very
                    // containers about to be copied, so the method returns instead.
                    if (fromContainerArr.C_OID == toContainerArr.C_OID)
                    {
                        // Copying within the same arrangement...
                        return;
                    }

                    // First delete all the existing container rows from toContainerArr (if any)...
                    ClearExistingContainersFromContainerArrangement(toContainerArr);

                    // Copy container arrangement attributes...
                    CopyContainerArrAttributes(fromContainerArr, toContainerArr);

                    // Copy all the containers
                    CompAndLoadsDS.CContainer[] rows = fromContainerArr.GetCContainerRows();
                    // Deleted and Detached source containers are skipped, so only current
                    // containers are reproduced.
                    if (rows != null)
                    {
                        foreach (CompAndLoadsDS.CContainer thisContainer in rows)
                        {
                            if (thisContainer != null)
                            {
                                if ((thisContainer.RowState != DataRowState.Deleted) &&
                                        (thisContainer.RowState != DataRowState.Detached))
                                {
                                    // new Guid(...) parses the target's C_OID, so that value must
                                    // be a Guid string, as CreateContainerArrangement writes it.
                                    // CreateContainer then looks the arrangement up again by that
                                    // string.
                                    CompAndLoadsDS.CContainer newContainer = CreateContainer(ds, Guid.NewGuid(), new Guid(toContainerArr.C_OID));

                                    CopyContainerAttributes(thisContainer, newContainer);
                                }
                            }
                        }
                    } // if (rows != null)
                } // if (toContainerArr != null)
            } // if (fromContainerArr != null)
        }

        // Given a hatch cover load object, returns a string containing the value recorded in the database
        // for the rHatchCoverArr column.  If the value is not valid (e.g., the CSIS database was not
        // generated by Nauticus Hull 3.1.1652.1721 or later), the empty string is returned.
        public static string GetCSISHatchCoverLoadHatchCoverArrId(CompAndLoadsDS.CHatchCoverLoad hatchCoverLoad)
        {
            // Returns "" for a null row or a null column, so callers get a string in every case.
            if (hatchCoverLoad == null)
            {
                return "";
            }

            if (hatchCoverLoad.IsrHatchCoverArrNull())
            {
                return "";
            }

            return hatchCoverLoad.rHatchCoverArr;
        }

        // Given a CSIS hatch cover load object, returns a string containing the value recorded in the database
        // for the rContainerArr column.  If the value is not valid (e.g., the CSIS database was not
        // generated by Nauticus Hull 3.1.1652.1721 or later), the empty string is returned.
        public static string GetCSISHatchCoverLoadContainerArrId(CompAndLoadsDS.CHatchCoverLoad hatchCoverLoad)
        {
            // Same contract for rContainerArr. An empty result makes GetContainerArrByCOID return
            // null.
            if (hatchCoverLoad == null)
            {
                return "";
            }

            string foundStr = "";
            if (!(hatchCoverLoad.IsrContainerArrNull()))
            {
                foundStr = hatchCoverLoad.rContainerArr;
            }

            return foundStr;
        }

        // Create a new reaction force row attribute
        public static CompAndLoadsDS.CHatchCoverReactionForceRow CreateHatchCoverReactionForce(CompAndLoadsDS ds, Guid rLoadCondition)
        {
            // Adds a reaction force row under an existing load condition; no C_OID is assigned
            // here.
            CompAndLoadsDS.CLoadCondition lc = (CompAndLoadsDS.CLoadCondition)FindByC_OID(ds.CLoadConditionTable, ds.CLoadConditionTable.C_OIDColumn.ColumnName, rLoadCondition.ToString());
            if (lc == null)
            {
                throw new ApplicationException("LoadCondition could not be found");
            }

            CompAndLoadsDS.CHatchCoverReactionForceRow hatchCoverReactionForce = null;

            hatchCoverReactionForce = ds.CHatchCoverReactionForce.NewCHatchCoverReactionForceRow();
            hatchCoverReactionForce.CLoadCondition = lc;

            ds.CHatchCoverReactionForce.AddCHatchCoverReactionForceRow(hatchCoverReactionForce);

            return hatchCoverReactionForce;
        }

        // Copy all the attributes and values from one reaction force row object to another.
        public static void CopyHatchCoverReactionForceAttributes(CompAndLoadsDS ds, CompAndLoadsDS.CHatchCoverReactionForceRow fromHatchCoverReaction, CompAndLoadsDS.CHatchCoverReactionForceRow toHatchCoverReaction)
        {
            // Only the load condition link column is excluded. Every other non-null column is
            // copied, and the target stays under its own load condition.
            List<string> extraColumns = new List<string>();
            extraColumns.Add("CLoadCondition_Id");

            if (fromHatchCoverReaction == null)
            {
                return;
            }

            if (toHatchCoverReaction == null)
            {
                return;
            }

            for (int i = 0; i < fromHatchCoverReaction.Table.Columns.Count; i++)
            {
                string columnName = fromHatchCoverReaction.Table.Columns[i].ColumnName;

                if (!(extraColumns.Contains(columnName)))
                {
                    if (!(fromHatchCoverReaction.IsNull(columnName)))
                    {
                        toHatchCoverReaction[columnName] = fromHatchCoverReaction[columnName];
                    }
                }
            } // for (int i = 0; i < fromHatchCoverReaction.Table.Columns.Count; i++)
        }

        // Create a new CDistributedLoadRow attribute
        public static CompAndLoadsDS.CDistributedLoadRow CreateDeckLoad(CompAndLoadsDS ds, Guid rLoadCondition)
        {
            // Adds an empty distributed load row under an existing load condition; the Copy and
            // Get helpers below fill and read it.
            CompAndLoadsDS.CLoadCondition lc = (CompAndLoadsDS.CLoadCondition)FindByC_OID(ds.CLoadConditionTable, ds.CLoadConditionTable.C_OIDColumn.ColumnName, rLoadCondition.ToString());
            if (lc == null)
            {
                throw new ApplicationException("LoadCondition could not be found");
            }

            CompAndLoadsDS.CDistributedLoadRow deckLoad = null;

            deckLoad = ds.CDistributedLoad.NewCDistributedLoadRow();
            deckLoad.CLoadCondition = lc;

            ds.CDistributedLoad.AddCDistributedLoadRow(deckLoad);

            return deckLoad;
        }

        // Copy all the attributes and values from one deck load object to another.
        public static void CopyDeckLoadAttributes(CompAndLoadsDS ds, CompAndLoadsDS.CDistributedLoadRow fromDeckLoad, CompAndLoadsDS.CDistributedLoadRow toDeckLoad)
        {
            // Keeps the target's load condition link and its CDistributedLoad_Id; other non-null
            // values overwrite the target.
            List<string> extraColumns = new List<string>();
            extraColumns.Add("CLoadCondition");
            extraColumns.Add("CLoadCondition_Id");
            extraColumns.Add("CDistributedLoad_Id");

            if (fromDeckLoad == null)
            {
                return;
            }

            if (toDeckLoad == null)
            {
                return;
            }

            for (int i = 0; i < fromDeckLoad.Table.Columns.Count; i++)
            {
                string columnName = fromDeckLoad.Table.Columns[i].ColumnName;

                if (!(extraColumns.Contains(columnName)))
                {
                    if (!(fromDeckLoad.IsNull(columnName)))
                    {
                        toDeckLoad[columnName] = fromDeckLoad[columnName];
                    }
                }
            } // for (int i = 0; i < fromDeckLoad.Table.Columns.Count; i++)
        }

        // Given a deck load object, returns the value recorded in the database for the mZPos column,
        // assuming this value is recorded in mm.
        public static double GetDeckLoadZPosInmm(CompAndLoadsDS.CDistributedLoadRow deckLoad)
        {
            // A null row and a null mZPos both yield 0, so a result of 0 cannot show whether a
            // position was stored.
            if (deckLoad == null)
            {
                return 0;
            }

            if (deckLoad.IsmZPosNull())
            {
                return 0;
            }

            return deckLoad.mZPos; // Always in mm
        }

        // Given a deck load object, returns the value recorded in the database for the mZTolerance column,
        // assuming this value is recorded in mm.
        public static double GetDeckLoadZPosToleranceInmm(CompAndLoadsDS.CDistributedLoadRow deckLoad)
        {
            // Same null handling as GetDeckLoadZPosInmm: 0 for a null row or value.
            if (deckLoad == null)
            {
                return 0;
            }

            if (deckLoad.IsmZToleranceNull())
            {
                return 0;
            }

            return deckLoad.mZTolerance; // Always in mm
        }

        // Given a deck load object, returns the value recorded in the database for the mLoadIntensity column,
        // assuming this value is recorded in Pa.
        public static double GetDeckLoadIntensity(CompAndLoadsDS.CDistributedLoadRow deckLoad)
        {
            // Same null handling: a null intensity reads as 0.
            if (deckLoad == null)
            {
                return 0;
            }

            if (deckLoad.IsmLoadIntensityNull())
            {
                return 0;
            }

            return deckLoad.mLoadIntensity; // Always in Pa
        }

        // Given a deck load object, returns the value recorded in the database for the mXMin column measured in
        // mm, mxXMax, mYMin, and mYMax columns.
        public static bool GetDeckLoadHorizontalApplicationArea(CompAndLoadsDS.CDistributedLoadRow deckLoad, out double xMin, out double xMax, out double yMin, out double yMax)
        {
            // The outputs are zeroed first so they hold defined values when false is returned. The
            // result is true only if mUserSpecifiedLoadArea is set and true and all four bounds
            // are non-null. deckLoad itself must be non-null, because it is read without a guard.
            xMin = 0;
            xMax = 0;
            yMin = 0;
            yMax = 0;

            if (deckLoad.IsmUserSpecifiedLoadAreaNull())
            {
                return false;
            }

            // A stored false flag returns false even when all four bounds are present.
            if (!(deckLoad.mUserSpecifiedLoadArea))
            {
                return false;
            }

            if (deckLoad.IsmXMinNull())
            {
                return false;
            }

            if (deckLoad.IsmXMaxNull())
            {
                return false;
            }

            if (deckLoad.IsmYMinNull())
            {
                return false;
            }

            if (deckLoad.IsmYMaxNull())
            {
                return false;
            }

            // These values are all recorded in mm...
            xMin = deckLoad.mXMin;
            // Values are passed through as stored, with no unit change and no min/max ordering
            // check.
            xMax = deckLoad.mXMax;
            yMin = deckLoad.mYMin;
            yMax = deckLoad.mYMax;

            return true;
        }

        // Given a deck load object, returns the value recorded in the database for the mUseEnvelopeAcc column.
        public static bool GetDeckLoadUseEnvelopeAcceleration(CompAndLoadsDS.CDistributedLoadRow deckLoad)
        {
            // deckLoad must be non-null; a null column reads as false.
            bool val = false;

            if (!(deckLoad.IsmUseEnvelopeAccNull()))
            {
                val = deckLoad.mUseEnvelopeAcc;
            }

            return val;
        }

        // ----------------------------------------------------------- 
        // The wheel load...
        // -----------------------------------------------------------

        // Create a new wheel load attribute
        public static CompAndLoadsDS.CWheelLoadRow CreateWheelLoad(CompAndLoadsDS ds, Guid rLoadCondition)
        {
            // Adds an empty wheel load row under an existing load condition.
            CompAndLoadsDS.CLoadCondition lc = (CompAndLoadsDS.CLoadCondition)FindByC_OID(ds.CLoadConditionTable, ds.CLoadConditionTable.C_OIDColumn.ColumnName, rLoadCondition.ToString());
            if (lc == null)
            {
                throw new ApplicationException("LoadCondition could not be found");
            }

            CompAndLoadsDS.CWheelLoadRow wheelLoad = null;

            wheelLoad = ds.CWheelLoad.NewCWheelLoadRow();
            wheelLoad.CLoadCondition = lc;

            ds.CWheelLoad.AddCWheelLoadRow(wheelLoad);

            return wheelLoad;
        }

        // Copy all the attributes and values from one wheel load object to another.
        public static void CopyWheelLoadAttributes(CompAndLoadsDS ds, CompAndLoadsDS.CWheelLoadRow fromWheelLoad, CompAndLoadsDS.CWheelLoadRow toWheelLoad)
        {
            // Keeps the target's CLoadCondition_Id and CWheelLoad_id and copies other non-null
            // values. The names are compared exactly, case included.
            List<string> extraColumns = new List<string>();
            extraColumns.Add("CLoadCondition_Id");
            extraColumns.Add("CWheelLoad_id");

            if (fromWheelLoad == null)
            {
                return;
            }

            if (toWheelLoad == null)
            {
                return;
            }

            for (int i = 0; i < fromWheelLoad.Table.Columns.Count; i++)
            {
                string columnName = fromWheelLoad.Table.Columns[i].ColumnName;

                if (!(extraColumns.Contains(columnName)))
                {
                    if (!(fromWheelLoad.IsNull(columnName)))
                    {
                        toWheelLoad[columnName] = fromWheelLoad[columnName];
                    }
                }
            } // for (int i = 0; i < fromWheelLoad.Table.Columns.Count; i++)
        }

        // Create a new wheel load application area attribute
        public static CompAndLoadsDS.CWheelLoadApplicationAreaRow CreateWheelLoadApplicationArea(CompAndLoadsDS ds, CompAndLoadsDS.CWheelLoadRow wheelLoad)
        {
            // Returns null for a null wheel load instead of throwing; otherwise adds an area row
            // linked to it through CWheelLoadRow.
            if (wheelLoad == null)
            {
                return null;
            }

            CompAndLoadsDS.CWheelLoadApplicationAreaRow wheelLoadApplicationArea = null;

            wheelLoadApplicationArea = ds.CWheelLoadApplicationArea.NewCWheelLoadApplicationAreaRow();
            wheelLoadApplicationArea.CWheelLoadRow = wheelLoad;

            ds.CWheelLoadApplicationArea.AddCWheelLoadApplicationAreaRow(wheelLoadApplicationArea);

            return wheelLoadApplicationArea;
        }

        // Copy all the attributes and values from one wheel load application area object to another.
        public static void CopyWheelLoadApplicationAreaAttributes(CompAndLoadsDS ds, CompAndLoadsDS.CWheelLoadApplicationAreaRow fromWheelLoadApplicationArea, CompAndLoadsDS.CWheelLoadApplicationAreaRow toWheelLoadApplicationArea)
        {
            // Only CWheelLoad_id is excluded, so the target keeps its own value in that column and
            // takes every other non-null column from the source.
            List<string> extraColumns = new List<string>();
            extraColumns.Add("CWheelLoad_id");

            if (fromWheelLoadApplicationArea == null)
            {
                return;
            }

            if (toWheelLoadApplicationArea == null)
            {
                return;
            }

            for (int i = 0; i < fromWheelLoadApplicationArea.Table.Columns.Count; i++)
            {
                string columnName = fromWheelLoadApplicationArea.Table.Columns[i].ColumnName;

                if (!(extraColumns.Contains(columnName)))
                {
                    if (!(fromWheelLoadApplicationArea.IsNull(columnName)))
                    {
                        toWheelLoadApplicationArea[columnName] = fromWheelLoadApplicationArea[columnName];
                    }
                }
            } // for (int i = 0; i < fromWheelLoadApplicationArea.Table.Columns.Count; i++)
        }

        // Create a new acceleration attribute
        public static CompAndLoadsDS.CAccelerationRow CreateAcceleration(CompAndLoadsDS ds, Guid rLoadCondition)
        {
            // Adds an empty acceleration row under an existing load condition.
            CompAndLoadsDS.CLoadCondition lc = (CompAndLoadsDS.CLoadCondition)FindByC_OID(ds.CLoadConditionTable, ds.CLoadConditionTable.C_OIDColumn.ColumnName, rLoadCondition.ToString());
            if (lc == null)
            {
                throw new ApplicationException("LoadCondition could not be found");
            }

            CompAndLoadsDS.CAccelerationRow acceleration = null;

            acceleration = ds.CAcceleration.NewCAccelerationRow();
            acceleration.CLoadCondition = lc;

            ds.CAcceleration.AddCAccelerationRow(acceleration);

            return acceleration;
        }

        // Copy all the attributes and values from one acceleration object to another.
        public static void CopyAccelerationAttributes(CompAndLoadsDS ds, CompAndLoadsDS.CAccelerationRow fromAcceleration, CompAndLoadsDS.CAccelerationRow toAcceleration)
        {
            // Only CLoadCondition_Id is skipped: the target keeps that value and takes every other
            // non-null column from the source.
            List<string> extraColumns = new List<string>();
            extraColumns.Add("CLoadCondition_Id");

            if (fromAcceleration == null)
            {
                return;
            }

            if (toAcceleration == null)
            {
                return;
            }

            for (int i = 0; i < fromAcceleration.Table.Columns.Count; i++)
            {
                string columnName = fromAcceleration.Table.Columns[i].ColumnName;

                if (!(extraColumns.Contains(columnName)))
                {
                    if (!(fromAcceleration.IsNull(columnName)))
                    {
                        toAcceleration[columnName] = fromAcceleration[columnName];
                    }
                }
            } // for (int i = 0; i < fromAcceleration.Table.Columns.Count; i++)
        }

        // Create a new dynamic pressure attribute
        public static CompAndLoadsDS.CDynamicSeaPressureRow CreateDynamicSeaPressure(CompAndLoadsDS ds, Guid rLoadCondition)
        {
            // Adds an empty dynamic sea pressure row under an existing load condition.
            CompAndLoadsDS.CLoadCondition lc = (CompAndLoadsDS.CLoadCondition)FindByC_OID(ds.CLoadConditionTable, ds.CLoadConditionTable.C_OIDColumn.ColumnName, rLoadCondition.ToString());
            if (lc == null)
            {
                throw new ApplicationException("LoadCondition could not be found");
            }

            CompAndLoadsDS.CDynamicSeaPressureRow dynamicPressure = null;

            dynamicPressure = ds.CDynamicSeaPressure.NewCDynamicSeaPressureRow();
            dynamicPressure.CLoadCondition = lc;

            ds.CDynamicSeaPressure.AddCDynamicSeaPressureRow(dynamicPressure);

            return dynamicPressure;
        }

        // Copy all the attributes and values from one dynamic pressure object to another.
        public static void CopyDynamicSeaPressureAttributes(CompAndLoadsDS ds, CompAndLoadsDS.CDynamicSeaPressureRow fromDynamicPressure, CompAndLoadsDS.CDynamicSeaPressureRow toDynamicPressure)
        {
            // Same copy rule as CopyAccelerationAttributes, applied to dynamic sea pressure rows.
            List<string> extraColumns = new List<string>();
            extraColumns.Add("CLoadCondition_Id");

            if (fromDynamicPressure == null)
            {
                return;
            }

            if (toDynamicPressure == null)
            {
                return;
            }

            for (int i = 0; i < fromDynamicPressure.Table.Columns.Count; i++)
            {
                string columnName = fromDynamicPressure.Table.Columns[i].ColumnName;

                if (!(extraColumns.Contains(columnName)))
                {
                    if (!(fromDynamicPressure.IsNull(columnName)))
                    {
                        toDynamicPressure[columnName] = fromDynamicPressure[columnName];
                    }
                }
            } // for (int i = 0; i < fromDynamicPressure.Table.Columns.Count; i++)
        }

        // Create a new crane load attribute
        public static CompAndLoadsDS.CCraneLoadsRow CreateCraneLoad(CompAndLoadsDS ds, Guid rLoadCondition)
        {
            // Adds an empty crane load row under an existing load condition.
            CompAndLoadsDS.CLoadCondition lc = (CompAndLoadsDS.CLoadCondition)FindByC_OID(ds.CLoadConditionTable, ds.CLoadConditionTable.C_OIDColumn.ColumnName, rLoadCondition.ToString());
            if (lc == null)
            {
                throw new ApplicationException("LoadCondition could not be found");
            }

            CompAndLoadsDS.CCraneLoadsRow craneLoad = null;

            craneLoad = ds.CCraneLoads.NewCCraneLoadsRow();
            craneLoad.CLoadCondition = lc;

            ds.CCraneLoads.AddCCraneLoadsRow(craneLoad);

            return craneLoad;
        }

        // Copy all the attributes and values from one crane load object to another.
        public static void CopyCraneLoadAttributes(CompAndLoadsDS ds, CompAndLoadsDS.CCraneLoadsRow fromCraneLoad, CompAndLoadsDS.CCraneLoadsRow toCraneLoad)
        {
            // Keeps the target's CLoadCondition_Id and CCraneLoad_Id; other non-null values are
            // copied from the source.
            List<string> extraColumns = new List<string>();
            extraColumns.Add("CLoadCondition_Id");
            extraColumns.Add("CCraneLoad_Id");

            if (fromCraneLoad == null)
            {
                return;
            }

            if (toCraneLoad == null)
            {
                return;
            }

            for (int i = 0; i < fromCraneLoad.Table.Columns.Count; i++)
            {
                string columnName = fromCraneLoad.Table.Columns[i].ColumnName;

                if (!(extraColumns.Contains(columnName)))
                {
                    if (!(fromCraneLoad.IsNull(columnName)))
                    {
                        toCraneLoad[columnName] = fromCraneLoad[columnName];
                    }
                }
            } // for (int i = 0; i < fromCraneLoad.Table.Columns.Count; i++)
        }
    }
}
