/*
 * Static helpers that read and write ship data held in a typed ShipDataDS and a CsisShip. Dynamic
 * attributes live as rows of the CDynamicAttributes table, keyed by ship id, attribute name and
 * attribute id, and a stored type code picks which value column holds the value. Moment and shear
 * force curve rows are seeded in bulk by InitializeMomentAndShearForceCurves or added one by one
 * by NewMomentAndShearForceCurves. GetMidshipMomentAttributeForCurve maps a curve's classification
 * fields to the ship attribute that holds its midship value, and the midship moment getters and
 * setter read and write that attribute. The rule-category and ship-size checks read only the first
 * row of the class notation and principal data tables, while the wave coefficient and displacement
 * methods compute from their arguments alone.
 */
using System;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
public class csisShipDataDSF
{
	/// <summary>
	/// Orders CCurveValues rows by ascending mXAP so SetRuleValuesOnUserCurve can feed base curve
	/// points to its polyline from aft to forward along x. Rows with equal mXAP compare as 0, and
	/// since Array.Sort is not stable such rows may end up in either order.
	/// </summary>
	private class compareCurveValueX : System.Collections.IComparer
	{
	  int System.Collections.IComparer.Compare(Object a, Object b)
	   {
		ShipDataDS.CCurveValues r1 = a as ShipDataDS.CCurveValues;
		ShipDataDS.CCurveValues r2 = b as ShipDataDS.CCurveValues;
		if (r1 == null || r1 == null)
		  return 0;
		// Example: a row at mXAP 12.5 against one at 10.0 returns 1, so the 10.0 row sorts first.
		if (r1.mXAP > r2.mXAP)
		  return 1;
		if (r1.mXAP < r2.mXAP)
		  return -1;
		return 0;
	  }
	}

	/// <summary>
	/// Looks up one dynamic attribute by ship id and by both the enum member's text and its integer
	/// value. The type code is not part of the filter, so the stored mAttributeType of the matched
	/// row decides which column is returned. The result is a boxed bool, DateTime, double,
	/// int-backed Long or string. It is null when no row matches or when the stored type code is
	/// none of the five handled.
	/// </summary>
	public static Object GetDynamicAttribute(ShipDataDS ds, String shipId, AttrShip attribute)
	{
	  String attrName = attribute.ToString();
	  int attrId = (int)attribute;
	  ShipDataDS.CDynamicAttributes row = null;

	  // Ship id and attribute name pass through EscapeFilterValue, so an apostrophe inside them is
	  // doubled and cannot end the quoted literal early in the DataTable.Select expression.
	  ShipDataDS.CDynamicAttributes[] rows = (ShipDataDS.CDynamicAttributes[])
				ds.CDynamicAttributesTable.Select("mShipID = '" + EscapeFilterValue(shipId) +
						"' AND mAttributeName = '" + EscapeFilterValue(attrName) +
						"' AND mAttributeId = '" + attrId + "'");
	  if (rows.Length == 0)
	  {
		return null;
	  }
	  row = rows[0];
	  // When several rows share the same key, the assertion reports it and the method still goes
	  // on with rows[0]. Which duplicate comes first then depends on the table's row order.
	  System.Diagnostics.Trace.Assert(rows.Length == 1, "csisShipDataDSF.GetDynamicAttribute: There are duplicated dynamic attribute for '" + shipId +
	  						"' AttributeName = '" + attrName + "', and AttributeId = '" + attrId +
						"'. First will be used.");
	  // A Date result is only possible for rows written through the typed SetDynamicAttribute
	  // overload, because the enum-based setter never chooses DynAttrType.Date.
	  switch(row.mAttributeType)
	  {
		case (int)DynAttrType.Bool:
		  return row.mBoolVal;
		case (int)DynAttrType.Date:
		  return row.mDateVal;
		case (int)DynAttrType.Double:
		  return row.mDblVal;
		case (int)DynAttrType.Long:
		  return row.mLVal;
		case (int)DynAttrType.String:
		  return row.mBstrVal;
	  }
	  return null;
	}

	/// <summary>
	/// Variant that matches on ship id, type code and attribute id, leaving the name out. A row
	/// created under any name is found as long as its id and type match. Null and duplicate
	/// handling are the same as in the enum overload.
	/// </summary>
	public static Object GetDynamicAttribute(ShipDataDS ds, String shipId, int attrId, DynAttrType attrType)
	{
	  ShipDataDS.CDynamicAttributes row = null;

	  // The type code is written into the filter as its integer value, so it must match the stored
	  // mAttributeType exactly. A row stored with another type under the same id is not returned
	  // here.
	  ShipDataDS.CDynamicAttributes[] rows = (ShipDataDS.CDynamicAttributes[])
				ds.CDynamicAttributesTable.Select("mShipID = '" + EscapeFilterValue(shipId) +
						"' AND mAttributeType = '" + (int)attrType +
						"' AND mAttributeId = '" + attrId + "'");
	  if (rows.Length == 0)
	  {
		return null;
	  }
	  row = rows[0];
	  System.Diagnostics.Trace.Assert(rows.Length == 1, "csisShipDataDSF.GetDynamicAttribute: There are duplicated dynamic attribute for '" + shipId +
						"' AttributeId = '" + attrId +
						"'. First will be used.");
	  // The filter has already fixed the type, so the matching case is always the one for attrType
	  // whenever the type code is among the five handled.
	  switch(row.mAttributeType)
	  {
		case (int)DynAttrType.Bool:
		  return row.mBoolVal;
		case (int)DynAttrType.Date:
		  return row.mDateVal;
		case (int)DynAttrType.Double:
		  return row.mDblVal;
		case (int)DynAttrType.Long:
		  return row.mLVal;
		case (int)DynAttrType.String:
		  return row.mBstrVal;
	  }
	  return null;
	}

	/// <summary>
	/// Derives the storage type from the attribute's name prefix and then delegates to the typed
	/// overload. Example: IDAD_SHIP_SWHOG starts with IDAD and is stored as Double. Any other
	/// prefix throws before the table is touched, so Date attributes cannot be written through this
	/// overload.
	/// </summary>
	public static bool SetDynamicAttribute(ShipDataDS ds, String shipId, AttrShip attribute, Object val)
	{
	  String attrName = attribute.ToString();
	  int attrId = (int)attribute;
	  DynAttrType attrType;
	  // The four prefixes are distinct four-letter strings, so at most one test can succeed and
	  // the order of the checks does not change the result.
	  if (attrName.StartsWith("IDAL"))
		attrType = DynAttrType.Long;
	  else if (attrName.StartsWith("IDAS"))
		attrType = DynAttrType.String;
	  else if (attrName.StartsWith("IDAD"))
		attrType = DynAttrType.Double;
	  else if (attrName.StartsWith("IDAB"))
		attrType = DynAttrType.Bool;
	  else
		throw new System.Exception("Unable to update dynamic attribute '" + attrName + "'.");

	  // The inferred type only applies when a new row has to be created; an existing row keeps its
	  // stored type, as the typed overload describes.
	  return SetDynamicAttribute(ds, shipId, attrName, attrId, attrType, val);
	}

	/// <summary>
	/// Finds the row by ship id, name and id, and creates one with the given type if none exists.
	/// The value is then stored according to the row's own stored type, not attrType, so an
	/// existing row keeps its original type. A cast failure, such as an int given for a Double
	/// attribute or a boxed long for Long, deletes a row created by this call, keeps one that already existed,
	/// and rethrows with the attribute name.
	/// </summary>
	public static bool SetDynamicAttribute(ShipDataDS ds, String shipId, String attrName, int attrId, DynAttrType attrType, Object val)
	{
	  // bRet becomes false only in the default branch, and that branch always throws. Whenever the
	  // method does return, the value is true, so callers learn of a failure only through the
	  // exception.
	  bool bRet = true;
	  bool bNewRow = false;
	  ShipDataDS.CDynamicAttributes row = null;

	  ShipDataDS.CDynamicAttributes[] rows = (ShipDataDS.CDynamicAttributes[])
				ds.CDynamicAttributesTable.Select(
                                        "mShipID = '" + EscapeFilterValue(shipId) +
					"' AND mAttributeName = '" + EscapeFilterValue(attrName) +
					"' AND mAttributeId = '" + attrId + "'");
	  // The filter uses name and id but not type, so an existing row is reused even if it was
	  // created with a different type than the one passed in.
	  if (rows.Length != 0)
	  {
		row = rows[0];
		System.Diagnostics.Trace.Assert(rows.Length <= 1, "csisShipDataDSF.UpdateDynamicAttribute: There are duplicated dynamic attribute for '" + shipId +
							"' AttributeName = '" + attrName + "', and AttributeId = '" + attrId + "'.");
	  }

	  if (row == null)
	  {
		// The key and type fields are filled before the row is added to the table, so it never
		// sits in the table without them. Its value columns stay at their defaults until the
		// switch below writes one of them.
		row = ds.CDynamicAttributesTable.NewCDynamicAttributes();
		row.mShipID = shipId;
		row.mAttributeName = attrName;
		row.mAttributeId = attrId;
		row.mAttributeType = (int)attrType;
		ds.CDynamicAttributesTable.AddCDynamicAttributes(row);
		// This flag tells the catch block whether the row belongs to this call, which decides
		// whether a failed assignment removes it.
		bNewRow = true;
	  }


	  try
	  {
		// The Bool, Double, Long and String cases are plain casts, so they need a value of exactly
		// the right boxed type, or null for String. Date goes through Convert.ToDateTime, which
		// also accepts a DateTime or a string that parses as a date.
		switch (row.mAttributeType)
		{
		  case (int)DynAttrType.Bool:
			row.mBoolVal = (bool)val;
			break;
		  case (int)DynAttrType.Date:
			row.mDateVal = Convert.ToDateTime(val);
			break;
		  case (int)DynAttrType.Double:
			row.mDblVal = (double)val;
			break;
		  case (int)DynAttrType.Long:
			row.mLVal = (int)val;
			break;
		  case (int)DynAttrType.String:
			row.mBstrVal = (String)val;
			break;
		  // The exception thrown here is caught by the catch below, which calls Delete a second
		  // time for a row added in this call and wraps the message.
		  default:
			bRet = false;
			row.Delete();
			throw new System.Exception("csisShipDataDSF.UpdateDynamicAttribute: Undefined mAttributeType '" +
					row.mAttributeType + "'.");
		}
	  }
	  catch(System.Exception e)
	  {
		// Calling Delete on a row still in the Added state removes it from the table entirely, so
		// a failed first write leaves no half-filled attribute row behind. A row that existed
		// before this call keeps its earlier value.
		if (bNewRow)
		  row.Delete();
		// Only the inner message is kept; the original exception type and stack trace are not
		// passed on as an inner exception.
		throw new System.Exception("Unable to set dynamic attribute '" + attrName + "'. " + e.Message);
	  }
	  return bRet;
	}

	/// <summary>
	/// Rebuilds the whole moment and shear force curve table from a fixed template. The rows come
	/// in groups for tank and bulk ship types, bending and shear, and stillwater and wave. Each
	/// group has seagoing, harbour and, for bending, fatigue rows, plus two flooding rows that are
	/// added only when ruleCategory differs from CSRCurveShipType.Tank. That gives 42 rows when
	/// ruleCategory equals CSRCurveShipType.Tank and 58 otherwise.
	/// </summary>
	public static void InitializeMomentAndShearForceCurves(ShipDataDS ds, string ruleCategory)
	{
	  // Clear drops every existing row, including any rows with mShipType 'UserCurve' that
	  // GetUserCurve would look for. User curves therefore have to be created again after this
	  // call.
	  ds.CMomentAndShearForceCurvesTable.Clear();
	  // Each row gets a freshly generated Guid string as its id, so two calls never produce the
	  // same ids. The positional arguments follow the typed table's column order.
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Tank,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Stillwater,
			CSRCurveCondition.Seagoing,
			CSRCurveHogOrSag.Sagging,
			"User defined Permissible/Minimum",
			CSRCurveType.EnvelopeCurve,
			true,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Tank,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Stillwater,
			CSRCurveCondition.Seagoing,
			CSRCurveHogOrSag.Hogging,
			"User defined Permissible/Minimum",
			CSRCurveType.EnvelopeCurve,
			true,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Tank,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Stillwater,
			CSRCurveCondition.Harbour,
			CSRCurveHogOrSag.Sagging,
			"User defined Permissible/Minimum",
			CSRCurveType.EnvelopeCurve,
			true,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Tank,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Stillwater,
			CSRCurveCondition.Harbour,
			CSRCurveHogOrSag.Hogging,
			"User defined Permissible/Minimum",
			CSRCurveType.EnvelopeCurve,
			true,
			1,
			true,
			false);
	  // Tank fatigue rows use the FullLoad and Ballast cases in place of hogging and sagging.
	  // GetMidshipMomentAttributeForCurve maps both of them to fatigue attributes.
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Tank,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Stillwater,
			CSRCurveCondition.Fatigue,
			CSRCurveHogOrSag.FullLoad,
			"User defined (Permissible as default)",
			CSRCurveType.Curve,
			true,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Tank,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Stillwater,
			CSRCurveCondition.Fatigue,
			CSRCurveHogOrSag.Ballast,
			"User defined (Permissible as default)",
			CSRCurveType.Curve,
			true,
			1,
			true,
			false);
	  // The flooding rows still carry CSRCurveShipType.Tank as their ship type; only the
	  // ruleCategory argument decides whether they are added.
	  if (ruleCategory != CSRCurveShipType.Tank)
	  {
		ds.CMomentAndShearForceCurvesTable.
		  AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			  CSRCurveShipType.Tank,
			  CSRCurveBendingOrShear.Bending,
			  CSRCurveStillwaterOrWave.Stillwater,
			  CSRCurveCondition.Flooding,
			  CSRCurveHogOrSag.Sagging,
			  "",
			  CSRCurveType.Curve,
			  false,
			  1,
			  true,
			  false);
		ds.CMomentAndShearForceCurvesTable.
		  AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			  CSRCurveShipType.Tank,
			  CSRCurveBendingOrShear.Bending,
			  CSRCurveStillwaterOrWave.Stillwater,
			  CSRCurveCondition.Flooding,
			  CSRCurveHogOrSag.Hogging,
			  "",
			  CSRCurveType.Curve,
			  false,
			  1,
			  true,
			  false);
	  }
	  // The wave group repeats the stillwater pattern. Its first boolean argument is false in
	  // every row, while the matching stillwater rows above pass true.
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Tank,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Wave,
			CSRCurveCondition.Seagoing,
			CSRCurveHogOrSag.Sagging,
			"User defined Permissible/Minimum",
			CSRCurveType.EnvelopeCurve,
			false,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Tank,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Wave,
			CSRCurveCondition.Seagoing,
			CSRCurveHogOrSag.Hogging,
			"User defined Permissible/Minimum",
			CSRCurveType.EnvelopeCurve,
			false,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Tank,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Wave,
			CSRCurveCondition.Harbour,
			CSRCurveHogOrSag.Sagging,
			"User defined Permissible/Minimum",
			CSRCurveType.EnvelopeCurve,
			false,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Tank,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Wave,
			CSRCurveCondition.Harbour,
			CSRCurveHogOrSag.Hogging,
			"User defined Permissible/Minimum",
			CSRCurveType.EnvelopeCurve,
			false,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Tank,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Wave,
			CSRCurveCondition.Fatigue,
			CSRCurveHogOrSag.FullLoad,
			"User defined (Permissible as default)",
			CSRCurveType.Curve,
			false,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Tank,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Wave,
			CSRCurveCondition.Fatigue,
			CSRCurveHogOrSag.Ballast,
			"User defined (Permissible as default)",
			CSRCurveType.Curve,
			false,
			1,
			true,
			false);
	  if (ruleCategory != CSRCurveShipType.Tank)
	  {
		ds.CMomentAndShearForceCurvesTable.
		  AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			  CSRCurveShipType.Tank,
			  CSRCurveBendingOrShear.Bending,
			  CSRCurveStillwaterOrWave.Wave,
			  CSRCurveCondition.Flooding,
			  CSRCurveHogOrSag.Sagging,
			  "",
			  CSRCurveType.Curve,
			  false,
			  1,
			  true,
			  false);
		ds.CMomentAndShearForceCurvesTable.
		  AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			  CSRCurveShipType.Tank,
			  CSRCurveBendingOrShear.Bending,
			  CSRCurveStillwaterOrWave.Wave,
			  CSRCurveCondition.Flooding,
			  CSRCurveHogOrSag.Hogging,
			  "",
			  CSRCurveType.Curve,
			  false,
			  1,
			  true,
			  false);
	  }

	  // Bulk stillwater bending has four fatigue load cases (Homogenous, Alternate, Ballast,
	  // HeavyBallast), where the tank group has two. This makes it the largest group, with eight
	  // rows before flooding.
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Bulk,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Stillwater,
			CSRCurveCondition.Seagoing,
			CSRCurveHogOrSag.Sagging,
			"User defined/Minimum",
			CSRCurveType.EnvelopeCurve,
			true,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Bulk,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Stillwater,
			CSRCurveCondition.Seagoing,
			CSRCurveHogOrSag.Hogging,
			"User defined/Minimum",
			CSRCurveType.EnvelopeCurve,
			true,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Bulk,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Stillwater,
			CSRCurveCondition.Harbour,
			CSRCurveHogOrSag.Sagging,
			"User defined (seagoing +60% wave as default)",
			CSRCurveType.EnvelopeCurve,
			true,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Bulk,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Stillwater,
			CSRCurveCondition.Harbour,
			CSRCurveHogOrSag.Hogging,
			"User defined (seagoing +60% wave as default)",
			CSRCurveType.EnvelopeCurve,
			true,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Bulk,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Stillwater,
			CSRCurveCondition.Fatigue,
			CSRCurveHogOrSag.Homogenous,
			"Homogenous - User definded (Rule preliminary value as default)",
			CSRCurveType.Curve,
			true,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Bulk,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Stillwater,
			CSRCurveCondition.Fatigue,
			CSRCurveHogOrSag.Alternate,
			"Alternate - User definded (Rule preliminary value as default)",
			CSRCurveType.Curve,
			true,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Bulk,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Stillwater,
			CSRCurveCondition.Fatigue,
			CSRCurveHogOrSag.Ballast,
			"Ballast - User definded (Rule preliminary value as default)",
			CSRCurveType.Curve,
			true,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Bulk,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Stillwater,
			CSRCurveCondition.Fatigue,
			CSRCurveHogOrSag.HeavyBallast,
			"Heavy ballast - User definded (Rule preliminary value as default)",
			CSRCurveType.Curve,
			true,
			1,
			true,
			false);
	  // Bulk flooding rows, unlike the tank ones, carry a description and pass true for the first
	  // boolean in the stillwater group.
	  if (ruleCategory != CSRCurveShipType.Tank)
	  {
		ds.CMomentAndShearForceCurvesTable.
		  AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			  CSRCurveShipType.Bulk,
			  CSRCurveBendingOrShear.Bending,
			  CSRCurveStillwaterOrWave.Stillwater,
			  CSRCurveCondition.Flooding,
			  CSRCurveHogOrSag.Sagging,
			  "User defined / seagoing + 20% Wave as default",
			  CSRCurveType.Curve,
			  true,
			  1,
			  true,
			  false);
		ds.CMomentAndShearForceCurvesTable.
		  AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			  CSRCurveShipType.Bulk,
			  CSRCurveBendingOrShear.Bending,
			  CSRCurveStillwaterOrWave.Stillwater,
			  CSRCurveCondition.Flooding,
			  CSRCurveHogOrSag.Hogging,
			  "User definded / seagoing + 20% Wave as default",
			  CSRCurveType.Curve,
			  true,
			  1,
			  true,
			  false);
	  }
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Bulk,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Wave,
			CSRCurveCondition.Seagoing,
			CSRCurveHogOrSag.Sagging,
			"User defined/Minimum",
			CSRCurveType.EnvelopeCurve,
			false,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Bulk,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Wave,
			CSRCurveCondition.Seagoing,
			CSRCurveHogOrSag.Hogging,
			"User defined/Minimum",
			CSRCurveType.EnvelopeCurve,
			false,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Bulk,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Wave,
			CSRCurveCondition.Harbour,
			CSRCurveHogOrSag.Sagging,
			"User defined (seagoing +60% wave as default)",
			CSRCurveType.EnvelopeCurve,
			false,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Bulk,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Wave,
			CSRCurveCondition.Harbour,
			CSRCurveHogOrSag.Hogging,
			"User defined (seagoing +60% wave as default)",
			CSRCurveType.EnvelopeCurve,
			false,
			1,
			true,
			false);
	  // Bulk wave fatigue uses FullLoad and Ballast, although the descriptions cover the combined
	  // homogenous/alternate and ballast/heavy ballast cases.
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Bulk,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Wave,
			CSRCurveCondition.Fatigue,
			CSRCurveHogOrSag.FullLoad,
			"Homogenous/Alternate - User definded (Rule preliminary value as default)",
			CSRCurveType.Curve,
			false,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Bulk,
			CSRCurveBendingOrShear.Bending,
			CSRCurveStillwaterOrWave.Wave,
			CSRCurveCondition.Fatigue,
			CSRCurveHogOrSag.Ballast,
			"Ballast/HeavyBallast - User definded (Rule preliminary value as default)",
			CSRCurveType.Curve,
			false,
			1,
			true,
			false);
	  if (ruleCategory != CSRCurveShipType.Tank)
	  {
		ds.CMomentAndShearForceCurvesTable.
		  AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			  CSRCurveShipType.Bulk,
			  CSRCurveBendingOrShear.Bending,
			  CSRCurveStillwaterOrWave.Wave,
			  CSRCurveCondition.Flooding,
			  CSRCurveHogOrSag.Sagging,
			  "User defined / seagoing + 20% Wave as default",
			  CSRCurveType.Curve,
			  false,
			  1,
			  true,
			  false);
		ds.CMomentAndShearForceCurvesTable.
		  AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			  CSRCurveShipType.Bulk,
			  CSRCurveBendingOrShear.Bending,
			  CSRCurveStillwaterOrWave.Wave,
			  CSRCurveCondition.Flooding,
			  CSRCurveHogOrSag.Hogging,
			  "User definded / seagoing + 20% Wave as default",
			  CSRCurveType.Curve,
			  false,
			  1,
			  true,
			  false);
	  }

	  // Shear rows use Positive and Negative in the hog/sag field, and
	  // GetMidshipMomentAttributeForCurve maps them to the IDAD_SHEAR attributes instead of the
	  // bending ones.
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Tank,
			CSRCurveBendingOrShear.Shear,
			CSRCurveStillwaterOrWave.Stillwater,
			CSRCurveCondition.Seagoing,
			CSRCurveHogOrSag.Positive,
			"User defined permissible/Minimum",
			CSRCurveType.Curve,
			true,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Tank,
			CSRCurveBendingOrShear.Shear,
			CSRCurveStillwaterOrWave.Stillwater,
			CSRCurveCondition.Seagoing,
			CSRCurveHogOrSag.Negative,
			"User defined permissible/Minimum",
			CSRCurveType.Curve,
			true,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Tank,
			CSRCurveBendingOrShear.Shear,
			CSRCurveStillwaterOrWave.Stillwater,
			CSRCurveCondition.Harbour,
			CSRCurveHogOrSag.Positive,
			"User defined permissible/Minimum",
			CSRCurveType.Curve,
			false,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Tank,
			CSRCurveBendingOrShear.Shear,
			CSRCurveStillwaterOrWave.Stillwater,
			CSRCurveCondition.Harbour,
			CSRCurveHogOrSag.Negative,
			"User defined permissible/Minimum",
			CSRCurveType.Curve,
			false,
			1,
			true,
			false);
	  if (ruleCategory != CSRCurveShipType.Tank)
	  {
		// These flooding shear rows pass empty strings for both description and curve type.
		ds.CMomentAndShearForceCurvesTable.
		  AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			  CSRCurveShipType.Tank,
			  CSRCurveBendingOrShear.Shear,
			  CSRCurveStillwaterOrWave.Stillwater,
			  CSRCurveCondition.Flooding,
			  CSRCurveHogOrSag.Positive,
			  "",
			  "",
			  false,
			  1,
			  true,
			  false);
		ds.CMomentAndShearForceCurvesTable.
		  AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			  CSRCurveShipType.Tank,
			  CSRCurveBendingOrShear.Shear,
			  CSRCurveStillwaterOrWave.Stillwater,
			  CSRCurveCondition.Flooding,
			  CSRCurveHogOrSag.Negative,
			  "",
			  "",
			  false,
			  1,
			  true,
			  false);
	  }
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Tank,
			CSRCurveBendingOrShear.Shear,
			CSRCurveStillwaterOrWave.Wave,
			CSRCurveCondition.Seagoing,
			CSRCurveHogOrSag.Positive,
			"User defined permissible/Minimum",
			CSRCurveType.Curve,
			false,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Tank,
			CSRCurveBendingOrShear.Shear,
			CSRCurveStillwaterOrWave.Wave,
			CSRCurveCondition.Seagoing,
			CSRCurveHogOrSag.Negative,
			"User defined permissible/Minimum",
			CSRCurveType.Curve,
			false,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Tank,
			CSRCurveBendingOrShear.Shear,
			CSRCurveStillwaterOrWave.Wave,
			CSRCurveCondition.Harbour,
			CSRCurveHogOrSag.Positive,
			"User defined permissible/Minimum",
			CSRCurveType.Curve,
			false,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Tank,
			CSRCurveBendingOrShear.Shear,
			CSRCurveStillwaterOrWave.Wave,
			CSRCurveCondition.Harbour,
			CSRCurveHogOrSag.Negative,
			"User defined permissible/Minimum",
			CSRCurveType.Curve,
			false,
			1,
			true,
			false);
	  if (ruleCategory != CSRCurveShipType.Tank)
	  {
		ds.CMomentAndShearForceCurvesTable.
		  AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			  CSRCurveShipType.Tank,
			  CSRCurveBendingOrShear.Shear,
			  CSRCurveStillwaterOrWave.Wave,
			  CSRCurveCondition.Flooding,
			  CSRCurveHogOrSag.Positive,
			  "",
			  "",
			  false,
			  1,
			  true,
			  false);
		ds.CMomentAndShearForceCurvesTable.
		  AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			  CSRCurveShipType.Tank,
			  CSRCurveBendingOrShear.Shear,
			  CSRCurveStillwaterOrWave.Wave,
			  CSRCurveCondition.Flooding,
			  CSRCurveHogOrSag.Negative,
			  "",
			  "",
			  false,
			  1,
			  true,
			  false);
	  }
	  // The bulk shear groups follow the tank shear layout: four seagoing and harbour rows per
	  // group, plus two flooding rows when ruleCategory is not tank.
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Bulk,
			CSRCurveBendingOrShear.Shear,
			CSRCurveStillwaterOrWave.Stillwater,
			CSRCurveCondition.Seagoing,
			CSRCurveHogOrSag.Positive,
			"User defined permissible/Rule as default",
			CSRCurveType.Curve,
			true,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
	   AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
		   CSRCurveShipType.Bulk,
		   CSRCurveBendingOrShear.Shear,
		   CSRCurveStillwaterOrWave.Stillwater,
		   CSRCurveCondition.Seagoing,
		   CSRCurveHogOrSag.Negative,
		   "User defined permissible/Rule as default",
		   CSRCurveType.Curve,
		   true,
		   1,
		   true,
		   false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Bulk,
			CSRCurveBendingOrShear.Shear,
			CSRCurveStillwaterOrWave.Stillwater,
			CSRCurveCondition.Harbour,
			CSRCurveHogOrSag.Positive,
			"User def.; (seagoing +60% wave as default)",
			CSRCurveType.Curve,
			false,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Bulk,
			CSRCurveBendingOrShear.Shear,
			CSRCurveStillwaterOrWave.Stillwater,
			CSRCurveCondition.Harbour,
			CSRCurveHogOrSag.Negative,
			"User def.; (seagoing +60% wave as default)",
			CSRCurveType.Curve,
			false,
			1,
			true,
			false);
	  if (ruleCategory != CSRCurveShipType.Tank)
	  {
		ds.CMomentAndShearForceCurvesTable.
		  AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			  CSRCurveShipType.Bulk,
			  CSRCurveBendingOrShear.Shear,
			  CSRCurveStillwaterOrWave.Stillwater,
			  CSRCurveCondition.Flooding,
			  CSRCurveHogOrSag.Positive,
			  "User def.; (seagoing +20% wave as default)",
			  CSRCurveType.Curve,
			  false,
			  1,
			  true,
			  false);
		ds.CMomentAndShearForceCurvesTable.
		  AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			  CSRCurveShipType.Bulk,
			  CSRCurveBendingOrShear.Shear,
			  CSRCurveStillwaterOrWave.Stillwater,
			  CSRCurveCondition.Flooding,
			  CSRCurveHogOrSag.Negative,
			  "User def.; (seagoing +20% wave as default)",
			  CSRCurveType.Curve,
			  false,
			  1,
			  true,
			  false);
	  }

	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Bulk,
			CSRCurveBendingOrShear.Shear,
			CSRCurveStillwaterOrWave.Wave,
			CSRCurveCondition.Seagoing,
			CSRCurveHogOrSag.Positive,
			"User defined permissible/Rule as default",
			CSRCurveType.Curve,
			false,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Bulk,
			CSRCurveBendingOrShear.Shear,
			CSRCurveStillwaterOrWave.Wave,
			CSRCurveCondition.Seagoing,
			CSRCurveHogOrSag.Negative,
			"User defined permissible/Rule as default",
			CSRCurveType.Curve,
			false,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Bulk,
			CSRCurveBendingOrShear.Shear,
			CSRCurveStillwaterOrWave.Wave,
			CSRCurveCondition.Harbour,
			CSRCurveHogOrSag.Positive,
			"User def.; (seagoing +60% wave as default)",
			CSRCurveType.Curve,
			false,
			1,
			true,
			false);
	  ds.CMomentAndShearForceCurvesTable.
		AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			CSRCurveShipType.Bulk,
			CSRCurveBendingOrShear.Shear,
			CSRCurveStillwaterOrWave.Wave,
			CSRCurveCondition.Harbour,
			CSRCurveHogOrSag.Negative,
			"User def.; (seagoing +60% wave as default)",
			CSRCurveType.Curve,
			false,
			1,
			true,
			false);
	  if (ruleCategory != CSRCurveShipType.Tank)
	  {
		ds.CMomentAndShearForceCurvesTable.
		  AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			  CSRCurveShipType.Bulk,
			  CSRCurveBendingOrShear.Shear,
			  CSRCurveStillwaterOrWave.Wave,
			  CSRCurveCondition.Flooding,
			  CSRCurveHogOrSag.Positive,
			  "User def.; (seagoing +20% wave as default)",
			  CSRCurveType.Curve,
			  false,
			  1,
			  true,
			  false);
		ds.CMomentAndShearForceCurvesTable.
		  AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
			  CSRCurveShipType.Bulk,
			  CSRCurveBendingOrShear.Shear,
			  CSRCurveStillwaterOrWave.Wave,
			  CSRCurveCondition.Flooding,
			  CSRCurveHogOrSag.Negative,
			  "User def.; (seagoing +20% wave as default)",
			  CSRCurveType.Curve,
			  false,
			  1,
			  true,
			  false);
	  }
	}

	/// <summary>
	/// Creates and adds one bending curve row for one of five fixed curve names, always for the
	/// Seagoing condition with curve type Curve. The two stillwater names set mAllowUserCurve to
	/// true and the three wave names set it to false. An unknown name writes a trace line, adds
	/// nothing to the table and returns null, so callers must check the result.
	/// </summary>
	public static ShipDataDS.CMomentAndShearForceCurves NewMomentAndShearForceCurves(ShipDataDS ds,
						 string curvetype, string shiptype, string description)
	{
	  ShipDataDS.CMomentAndShearForceCurves curve = null;
	  if (curvetype == "SWHoggingTable")
	  {
		// The row is filled in full before it is added, matching the order used in
		// SetDynamicAttribute. mIndex is not assigned on this path.
		curve = ds.CMomentAndShearForceCurvesTable.NewCMomentAndShearForceCurves();
		curve.C_OID = Guid.NewGuid().ToString();
		curve.mShipType = shiptype;
		curve.mBendingOrShear = CSRCurveBendingOrShear.Bending;
		curve.mStillWaterOrWave = CSRCurveStillwaterOrWave.Stillwater;
		curve.mCondition = CSRCurveCondition.Seagoing;
		curve.mHogOrSag = CSRCurveHogOrSag.Hogging;
		curve.mDescription = description;
		curve.mCurveType = CSRCurveType.Curve;
		curve.mAllowUserCurve = true;
		ds.CMomentAndShearForceCurvesTable.AddCMomentAndShearForceCurves(curve);
	  }
	  else if (curvetype == "SWSaggingTable")
	  {
		curve = ds.CMomentAndShearForceCurvesTable.NewCMomentAndShearForceCurves();
		curve.C_OID = Guid.NewGuid().ToString();
		curve.mShipType = shiptype;
		curve.mBendingOrShear = CSRCurveBendingOrShear.Bending;
		curve.mStillWaterOrWave = CSRCurveStillwaterOrWave.Stillwater;
		curve.mCondition = CSRCurveCondition.Seagoing;
		curve.mHogOrSag = CSRCurveHogOrSag.Sagging;
		curve.mDescription = description;
		curve.mCurveType = CSRCurveType.Curve;
		curve.mAllowUserCurve = true;
		ds.CMomentAndShearForceCurvesTable.AddCMomentAndShearForceCurves(curve);
	  }
	  else if (curvetype == "WHoggingTable")
	  {
		// With mAllowUserCurve false, GetUserCurve returns null for this curve without searching
		// the table.
		curve = ds.CMomentAndShearForceCurvesTable.NewCMomentAndShearForceCurves();
		curve.C_OID = Guid.NewGuid().ToString();
		curve.mShipType = shiptype;
		curve.mBendingOrShear = CSRCurveBendingOrShear.Bending;
		curve.mStillWaterOrWave = CSRCurveStillwaterOrWave.Wave;
		curve.mCondition = CSRCurveCondition.Seagoing;
		curve.mHogOrSag = CSRCurveHogOrSag.Hogging;
		curve.mDescription = description;
		curve.mCurveType = CSRCurveType.Curve;
		curve.mAllowUserCurve = false;
		ds.CMomentAndShearForceCurvesTable.AddCMomentAndShearForceCurves(curve);
	  }
	  else if (curvetype == "WSaggingTable")
	  {
		curve = ds.CMomentAndShearForceCurvesTable.NewCMomentAndShearForceCurves();
		curve.C_OID = Guid.NewGuid().ToString();
		curve.mShipType = shiptype;
		curve.mBendingOrShear = CSRCurveBendingOrShear.Bending;
		curve.mStillWaterOrWave = CSRCurveStillwaterOrWave.Wave;
		curve.mCondition = CSRCurveCondition.Seagoing;
		curve.mHogOrSag = CSRCurveHogOrSag.Sagging;
		curve.mDescription = description;
		curve.mCurveType = CSRCurveType.Curve;
		curve.mAllowUserCurve = false;
		ds.CMomentAndShearForceCurvesTable.AddCMomentAndShearForceCurves(curve);		  
	  }
	  else if (curvetype == "WHorizontalTable")
	  {
		// WHorizontalTable uses the Horizontal hog/sag value, which maps to
		// IDAD_SHIP_HORIZONTAL_WAVE in GetMidshipMomentAttributeForCurve.
		curve = ds.CMomentAndShearForceCurvesTable.NewCMomentAndShearForceCurves();
		curve.C_OID = Guid.NewGuid().ToString();
		curve.mShipType = shiptype;
		curve.mBendingOrShear = CSRCurveBendingOrShear.Bending;
		curve.mStillWaterOrWave = CSRCurveStillwaterOrWave.Wave;
		curve.mCondition = CSRCurveCondition.Seagoing;
		curve.mHogOrSag = CSRCurveHogOrSag.Horizontal;
		curve.mDescription = description;
		curve.mCurveType = CSRCurveType.Curve;
		curve.mAllowUserCurve = false;
		ds.CMomentAndShearForceCurvesTable.AddCMomentAndShearForceCurves(curve);		  
	  }
	  else
	  {
		System.Diagnostics.Trace.WriteLine("Curve type '" + curvetype + "'not implemented in NewMomentAndShearForceCurves.", "csisShipDataDSF");
	  }
	  return curve;
	}

	/// <summary>
	/// Finds the user curve that pairs with a base curve. It returns null when ds or baseCurve is
	/// null, when mAllowUserCurve is null or false, or when no row matches. The match requires
	/// mShipType 'UserCurve' plus equal condition, hog/sag, bending/shear, curve type, index and
	/// stillwater/wave. Ship type and description are not compared, so a tank and a bulk base curve
	/// with equal values for these six fields resolve to the same user curve.
	/// </summary>
	public static ShipDataDS.CMomentAndShearForceCurves GetUserCurve(ShipDataDS ds, ShipDataDS.CMomentAndShearForceCurves baseCurve)
	{
	  ShipDataDS.CMomentAndShearForceCurves curve = null;

	  if (ds == null)
		return curve;

	  if (baseCurve == null || baseCurve.IsmAllowUserCurveNull() || !baseCurve.mAllowUserCurve)
		return curve;

	  // The base curve's field values are copied into single-quoted literals. When several rows
	  // match, the first in table order is the one returned.
	  String selStr =
		"mShipType = 'UserCurve'"
		+ " AND mCondition = '" + baseCurve.mCondition + "'"
		+ " AND mHogOrSag = '" + baseCurve.mHogOrSag + "'"
		+ " AND mBendingOrShear = '" + baseCurve.mBendingOrShear + "'"
		+ " AND mCurveType = '" + baseCurve.mCurveType + "'"
		+ " AND mIndex = '" + baseCurve.mIndex + "'"
		+ " AND mStillWaterOrWave = '" + baseCurve.mStillWaterOrWave + "'";

	  System.Data.DataRow[] cRows = ds.CMomentAndShearForceCurvesTable.Select(selStr);
	  if (cRows.Length != 0)
		curve = (ShipDataDS.CMomentAndShearForceCurves)cRows[0];
	  return curve;
	}

	/// <summary>
	/// Copies rule values from a base curve onto the points of its user curve. The base curve's
	/// (mXAP, mValueByRule) points go into a PolyLine2D in x order. Each user point then asks the
	/// polyline for its value at that point's mXAP. The method does nothing if any argument is
	/// null.
	/// </summary>
	public static void SetRuleValuesOnUserCurve(
	   ShipDataDS ds,
	   ShipDataDS.CMomentAndShearForceCurves curve,
	   ShipDataDS.CMomentAndShearForceCurves userCurve)
	{
	  if (ds == null || curve == null || userCurve == null)
		return;

	  GALDALOR.Nauticus.Hull.Basis.Trigonometry.PolyLine2D baseCurve = new GALDALOR.Nauticus.Hull.Basis.Trigonometry.PolyLine2D();
	  ShipDataDS.CCurveValues[] bCurveValRows = curve.GetCCurveValuesRows();
	  // GetCCurveValuesRows returns rows in table order, not position order, so they are sorted
	  // first. That way the polyline is built with ascending x.
	  System.Array.Sort(bCurveValRows,  new compareCurveValueX());

	  foreach (ShipDataDS.CCurveValues curveValRow in bCurveValRows)
	  {
		   baseCurve.Add(curveValRow.mXAP, curveValRow.mValueByRule);
	  }

	  foreach (ShipDataDS.CCurveValues curveValRow in userCurve.GetCCurveValuesRows())
	  {
		// Only a single result is taken as the rule value. A null result, an empty array or
		// several values set the point's rule value to 0.0, so a user point for which GetZ yields
		// no value ends up at 0.0, not at its old value.
		double[] yVals = baseCurve.GetZ(curveValRow.mXAP);
		if (yVals != null && yVals.Length == 1)
		  curveValRow.mValueByRule = yVals[0];
		else
		  curveValRow.mValueByRule = 0.0;
	  }
	}

	/// <summary>
	/// Maps seven fixed curve names to ship double attributes. The five bending names match those
	/// known to NewMomentAndShearForceCurves, and the two harbour names are handled only here. Any
	/// other name writes a trace line and returns 0.0, which callers cannot tell apart from a
	/// stored zero.
	/// </summary>
	public static double GetMidshipMoment(CsisShip ship, string curvetype)
	{
	  if (curvetype == "SWHoggingTable")
		return ship.GetDouble(AttrShip.IDAD_SHIP_SWHOG);
	  else if (curvetype == "SWSaggingTable")
		return ship.GetDouble(AttrShip.IDAD_SHIP_SWSAG);
	  else if (curvetype == "WHoggingTable")
		return ship.GetDouble(AttrShip.IDAD_SHIP_WMHOG);
	  else if (curvetype == "WSaggingTable")
		return ship.GetDouble(AttrShip.IDAD_SHIP_WMSAG);
	  else if (curvetype == "WHorizontalTable")
		return ship.GetDouble(AttrShip.IDAD_SHIP_HORIZONTAL_WAVE);
	  else if (curvetype == "HarbourSagging")
		return ship.GetDouble(AttrShip.IDAD_SHIP_SWSAG_HARBOUR);
	  else if (curvetype == "HarbourHogging")
		return ship.GetDouble(AttrShip.IDAD_SHIP_SWHOG_HARBOUR);
	  else
		System.Diagnostics.Trace.WriteLine("Curve type '" + curvetype + "'not implemented in GetMidshipMoment.", "csisShipDataDSF");
	  return 0.0;
	}

	/// <summary>
	/// Same lookup but driven by the curve's fields through GetMidshipMomentAttributeForCurve. The
	/// curve must not be null, since the mapping reads its fields right away. A combination with no
	/// mapping is traced with the curve's C_OID and returns 0.0.
	/// </summary>
	public static double GetMidshipMoment(CsisShip ship, ShipDataDS.CMomentAndShearForceCurves curve)
	{
	  AttrShip attr = GetMidshipMomentAttributeForCurve(curve);
	  if (attr != AttrShip.UNDEFINED)
		return ship.GetDouble(attr);

	  System.Diagnostics.Trace.WriteLine("Can't get midship moment for Curve '" + curve.C_OID + "'.", "csisShipDataDSF");
	  return 0.0;
	}

	/// <summary>
	/// Returns 0 when the attribute already holds val and nothing is written. When the value
	/// differs, it returns whatever SetDouble returns. It returns 1 when the curve has no mapped
	/// attribute.
	/// </summary>
	public static int SetMidshipMoment(CsisShip ship, ShipDataDS.CMomentAndShearForceCurves curve, double val)
	{
	  int ret = 0;

	  AttrShip attr = GetMidshipMomentAttributeForCurve(curve);
	  if (attr != AttrShip.UNDEFINED)
	  {
		// The equality test is exact on doubles, so 1.0 against 1.0000001 still counts as a change
		// and is written.
		if (ship.GetDouble(attr) != val)
		  ret = ship.SetDouble(attr, val);
	  }
	  else
	  {
		ret = 1;
	  }
	  return ret;
	}

	/// <summary>
	/// Chooses the ship attribute holding a curve's midship value by nesting tests on bending or
	/// shear, condition, stillwater or wave, and hog/sag. Seagoing, HULS and Transit share the same
	/// attributes. Example: Bending, Harbour, Wave and Sagging gives IDAD_SHIP_WAVE_HARBOUR_SAG. A
	/// combination not listed, such as Shear with Fatigue or Bending Flooding with Torsion, stays
	/// UNDEFINED, and callers treat that as unmapped.
	/// </summary>
	public static AttrShip GetMidshipMomentAttributeForCurve(ShipDataDS.CMomentAndShearForceCurves curve)
	{
	  AttrShip attr = AttrShip.UNDEFINED;
	  if (curve.mBendingOrShear == CSRCurveBendingOrShear.Bending)
	  {
		if (curve.mCondition == CSRCurveCondition.Seagoing ||
		  curve.mCondition == CSRCurveCondition.HULS ||
		  curve.mCondition == CSRCurveCondition.Transit)
		{
		  // Torsion is mapped for seagoing stillwater and wave only; harbour, fatigue and flooding
		  // torsion curves stay UNDEFINED.
		  if (curve.mStillWaterOrWave == CSRCurveStillwaterOrWave.Stillwater)
		  {
			if (curve.mHogOrSag == CSRCurveHogOrSag.Hogging)
			  attr = AttrShip.IDAD_SHIP_SWHOG;
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Sagging)
			  attr = AttrShip.IDAD_SHIP_SWSAG;
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Torsion)
			  attr = AttrShip.IDAD_SHIP_SW_TORSION;
		  }
		  else if (curve.mStillWaterOrWave == CSRCurveStillwaterOrWave.Wave)
		  {
			if (curve.mHogOrSag == CSRCurveHogOrSag.Hogging)
			  attr = AttrShip.IDAD_SHIP_WMHOG;
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Sagging)
			  attr = AttrShip.IDAD_SHIP_WMSAG;
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Horizontal)
			  attr = AttrShip.IDAD_SHIP_HORIZONTAL_WAVE;
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Torsion)
			  attr = AttrShip.IDAD_SHIP_WAVE_TORSION;
		  }
		}
		else if (curve.mCondition == CSRCurveCondition.Harbour)
		{
		  if (curve.mStillWaterOrWave == CSRCurveStillwaterOrWave.Stillwater)
		  {
			if (curve.mHogOrSag == CSRCurveHogOrSag.Hogging)
			  attr = AttrShip.IDAD_SHIP_SWHOG_HARBOUR;
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Sagging)
			  attr = AttrShip.IDAD_SHIP_SWSAG_HARBOUR;
		  }
		  else if (curve.mStillWaterOrWave == CSRCurveStillwaterOrWave.Wave)
		  {
			if (curve.mHogOrSag == CSRCurveHogOrSag.Hogging)
			  attr = AttrShip.IDAD_SHIP_WAVE_HARBOUR_HOG;
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Sagging)
			  attr = AttrShip.IDAD_SHIP_WAVE_HARBOUR_SAG;
		  }
		}
		else if (curve.mCondition == CSRCurveCondition.Fatigue)
		{
		  // The five fatigue load cases cover every FullLoad, Alternate, Ballast, HeavyBallast and
		  // Homogenous row that InitializeMomentAndShearForceCurves creates for stillwater.
		  if (curve.mStillWaterOrWave == CSRCurveStillwaterOrWave.Stillwater)
		  {
			if (curve.mHogOrSag == CSRCurveHogOrSag.FullLoad)
			  attr = AttrShip.IDAD_SHIP_SWFAT_FULLOAD;
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Alternate)
			  attr = AttrShip.IDAD_SHIP_SWFAT_ALTERNATE;
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Ballast)
			  attr = AttrShip.IDAD_SHIP_SWFAT_BALLAST;
			else if (curve.mHogOrSag == CSRCurveHogOrSag.HeavyBallast)
			  attr = AttrShip.IDAD_SHIP_SWFAT_HBALLAST;
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Homogenous)
			  attr = AttrShip.IDAD_SHIP_SWFAT_HOMO;
		  }
		  else if (curve.mStillWaterOrWave == CSRCurveStillwaterOrWave.Wave)
		  {
			// Wave fatigue also accepts Horizontal, Torsion, Sagging and Hogging, none of which
			// the template creates for fatigue.
			if (curve.mHogOrSag == CSRCurveHogOrSag.FullLoad)
			  attr = AttrShip.IDAD_SHIP_WAVE_FAT_FULLOAD;
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Alternate)
			  attr = AttrShip.IDAD_SHIP_WAVE_FAT_ALTERNATE;
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Ballast)
			  attr = AttrShip.IDAD_SHIP_WAVE_FAT_BALLAST;
			else if (curve.mHogOrSag == CSRCurveHogOrSag.HeavyBallast)
			  attr = AttrShip.IDAD_SHIP_WAVE_FAT_HBALLAST;
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Homogenous)
			  attr = AttrShip.IDAD_SHIP_WAVE_FAT_HOMO;		  
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Horizontal)
			  attr = AttrShip.IDAD_SHIP_WAVE_FAT_HORIZONTAL;		  
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Torsion)
			  attr = AttrShip.IDAD_SHIP_WAVE_FAT_TORSION;		  
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Sagging)
			  attr = AttrShip.IDAD_SHIP_WAVE_FAT_SAG;		  
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Hogging)
			  attr = AttrShip.IDAD_SHIP_WAVE_FAT_HOG;		  
		  }
		}
		else if (curve.mCondition == CSRCurveCondition.Flooding)
		{
		  if (curve.mStillWaterOrWave == CSRCurveStillwaterOrWave.Stillwater)
		  {
			if (curve.mHogOrSag == CSRCurveHogOrSag.Hogging)
			  attr = AttrShip.IDAD_SHIP_SW_FLOOD_HOG;
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Sagging)
			  attr = AttrShip.IDAD_SHIP_SW_FLOOD_SAG;
		  }
		  else if (curve.mStillWaterOrWave == CSRCurveStillwaterOrWave.Wave)
		  {
			if (curve.mHogOrSag == CSRCurveHogOrSag.Hogging)
			  attr = AttrShip.IDAD_SHIP_WAVE_FLOOD_HOG;
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Sagging)
			  attr = AttrShip.IDAD_SHIP_WAVE_FLOOD_SAG;
		  }
		}
	  }
	  else if (curve.mBendingOrShear == CSRCurveBendingOrShear.Shear)
	  {
		// Within shear, the condition tests are separate ifs, not an else-if chain. A curve has a
		// single condition value, so at most one of the blocks can assign attr.
		if (curve.mStillWaterOrWave == CSRCurveStillwaterOrWave.Stillwater)
		{
		  if (curve.mCondition == CSRCurveCondition.Seagoing ||
			curve.mCondition == CSRCurveCondition.HULS ||
			curve.mCondition == CSRCurveCondition.Transit)
		  {
			if (curve.mHogOrSag == CSRCurveHogOrSag.Positive)
			  attr = AttrShip.IDAD_SHEAR_STILLWATER_POS;
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Negative)
			  attr = AttrShip.IDAD_SHEAR_STILLWATER_NEG;
		  }
		  if (curve.mCondition == CSRCurveCondition.Harbour)
		  {
			if (curve.mHogOrSag == CSRCurveHogOrSag.Positive)
			  attr = AttrShip.IDAD_SHEAR_STILLWATER_POS_HARBOUR;
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Negative)
			  attr = AttrShip.IDAD_SHEAR_STILLWATER_NEG_HARBOUR;
		  }
		  if (curve.mCondition == CSRCurveCondition.Flooding)
		  {
			if (curve.mHogOrSag == CSRCurveHogOrSag.Positive)
			  attr = AttrShip.IDAD_SHEAR_STILLWATER_POS_FLOOD;
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Negative)
			  attr = AttrShip.IDAD_SHEAR_STILLWATER_NEG_FLOOD;
		  }
		}
		else if (curve.mStillWaterOrWave == CSRCurveStillwaterOrWave.Wave)
		{
		  if (curve.mCondition == CSRCurveCondition.Seagoing ||
			curve.mCondition == CSRCurveCondition.HULS ||
			curve.mCondition == CSRCurveCondition.Transit)
		  {
			if (curve.mHogOrSag == CSRCurveHogOrSag.Positive)
			  attr = AttrShip.IDAD_SHEAR_WAVE_POS;
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Negative)
			  attr = AttrShip.IDAD_SHEAR_WAVE_NEG;
		  }
		  if (curve.mCondition == CSRCurveCondition.Harbour)
		  {
			if (curve.mHogOrSag == CSRCurveHogOrSag.Positive)
			  attr = AttrShip.IDAD_SHEAR_WAVE_POS_HARBOUR;
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Negative)
			  attr = AttrShip.IDAD_SHEAR_WAVE_NEG_HARBOUR;
		  }
		  if (curve.mCondition == CSRCurveCondition.Flooding)
		  {
			if (curve.mHogOrSag == CSRCurveHogOrSag.Positive)
			  attr = AttrShip.IDAD_SHEAR_WAVE_POS_FLOOD;
			else if (curve.mHogOrSag == CSRCurveHogOrSag.Negative)
			  attr = AttrShip.IDAD_SHEAR_WAVE_NEG_FLOOD;
		  }
		}
	  }
	  return attr;
	}

	/// <summary>
	/// Reads the HSLC service code from the first class notation row. It returns 0 when ds is null,
	/// the table is empty or the column is null, so 0 also stands for no data.
	/// </summary>
	public static int GetServiceRestrictionHSLC(ShipDataDS ds)
	{
	  if (ds != null && ds.CVesselClassNotationsAttrTable.Count > 0)
	  {
		ShipDataDS.CVesselClassNotationsAttr cvcnar = ds.CVesselClassNotationsAttrTable[0];
		if (!cvcnar.IsmHSLCServiceCodeNull())
		  return cvcnar.mHSLCServiceCode;

	  }
	  return 0;
	}

	/// <summary>
	/// Same first-row pattern for the rule category. The Is... checks below repeat this read and
	/// compare the category with a single value each.
	/// </summary>
	public static int GetRuleCategory(ShipDataDS ds)
	{
	  if (ds != null && ds.CVesselClassNotationsAttrTable.Count > 0)
	  {
		ShipDataDS.CVesselClassNotationsAttr cvcnar = ds.CVesselClassNotationsAttrTable[0];
		if (!cvcnar.IsmRuleCategoryNull())
		  return cvcnar.mRuleCategory;

	  }
	  return 0;
	}

	/// <summary>
	/// Large and small are exclusive, since the code is compared with 2 here and with 1 in
	/// IsSmallShip. A null code or a missing row makes both return false.
	/// </summary>
	public static bool IsLargeShip(ShipDataDS ds)
	{
	  if (ds != null && ds.CVesselPrincipleDataAttrTable.Count>0)
	  {
		ShipDataDS.CVesselPrincipleDataAttr cvpdar = ds.CVesselPrincipleDataAttrTable[0];
		if (!cvpdar.IsmRuleClassCodeNull())
		  return cvpdar.mRuleClassCode == 2; // RULE_CLASS_LARGE;
	  }
	  return false;
	}

	public static bool IsSmallShip(ShipDataDS ds)
	{
	  if (ds != null && ds.CVesselPrincipleDataAttrTable.Count>0)
	  {
		ShipDataDS.CVesselPrincipleDataAttr cvpdar = ds.CVesselPrincipleDataAttrTable[0];
		if (!cvpdar.IsmRuleClassCodeNull())
		  return cvpdar.mRuleClassCode == 1; // RULE_CLASS_SMALL;
	  }
	  return false;
	}

	/// <summary>
	/// A null data set, an empty table or a null category all give false, so "not bulk" includes
	/// "unknown".
	/// </summary>
	public static bool IsCSRBulk(ShipDataDS ds)
	{
	  if (ds != null && ds.CVesselClassNotationsAttrTable.Count>0)
	  {
		ShipDataDS.CVesselClassNotationsAttr cvcnar = ds.CVesselClassNotationsAttrTable[0];
		if (!cvcnar.IsmRuleCategoryNull())
		  return cvcnar.mRuleCategory == (int)CSRRuleGroupsCategories.bulk; 
	  }
	  return false;
	}

	/// <summary>
	/// Delegates to the data-set check on the ship's ShipData.DataSet.
	/// </summary>
	public static bool IsCSRBulk(CsisShip ship)
	{
  	  return IsCSRBulk(ship.ShipData.DataSet);
	}

	public static bool IsCSRTank(ShipDataDS ds)
	{
	  if (ds != null && ds.CVesselClassNotationsAttrTable.Count >0)
	  {
		ShipDataDS.CVesselClassNotationsAttr cvcnar = ds.CVesselClassNotationsAttrTable[0];
		if (!cvcnar.IsmRuleCategoryNull())
		  return cvcnar.mRuleCategory == (int)CSRRuleGroupsCategories.oilTankers; 
	  }
	  return false;
	}

	public static bool IsCSRTank(CsisShip ship)
	{
	  // The ship overloads short-circuit to false when the ship, its ShipData or its DataSet is
	  // null, before any table is read.
	  return ship != null && ship.ShipData != null && ship.ShipData.DataSet != null && IsCSRTank(ship.ShipData.DataSet);
	}

	public static bool IsCSR_H(ShipDataDS ds)
	{
	  if (ds != null && ds.CVesselClassNotationsAttrTable.Count >0)
	  {
		ShipDataDS.CVesselClassNotationsAttr cvcnar = ds.CVesselClassNotationsAttrTable[0];
		if (!cvcnar.IsmRuleCategoryNull())
		  return cvcnar.mRuleCategory == (int)CSRRuleGroupsCategories.hightDensity; 
	  }
	  return false;
	}

	public static bool IsCSR_H(CsisShip ship)
	{
	  return ship != null && ship.ShipData != null && ship.ShipData.DataSet != null && IsCSR_H(ship.ShipData.DataSet);
	}

	public static bool IsGALRETO(ShipDataDS ds)
	{
	  if (ds != null && ds.CVesselClassNotationsAttrTable.Count >0)
	  {
		ShipDataDS.CVesselClassNotationsAttr cvcnar = ds.CVesselClassNotationsAttrTable[0];
		if (!cvcnar.IsmRuleCategoryNull())
		  return cvcnar.mRuleCategory == 60; 
	  }
	  return false;
	}

	public static bool IsGALRETO(CsisShip ship)
	{
	  return ship != null && ship.ShipData != null && ship.ShipData.DataSet != null && IsGALRETO(ship.ShipData.DataSet);
	}

	/// <summary>
	/// Same first-row check against a member of a second rule-group enum; the three checks after it
	/// follow the same pattern with the other members.
	/// </summary>
	public static bool IsOBBEBEX_Offshore(ShipDataDS ds)
	{
	  if (ds != null && ds.CVesselClassNotationsAttrTable.Count >0)
	  {
		ShipDataDS.CVesselClassNotationsAttr cvcnar = ds.CVesselClassNotationsAttrTable[0];
		if (!cvcnar.IsmRuleCategoryNull())
		  return cvcnar.mRuleCategory == (int)OBBEBEXRuleGroupsCategories.offshore;
	  }
	  return false;
	}

	public static bool IsOBBEBEX_Offshore(CsisShip ship)
	{
	  return ship != null && ship.ShipData != null && ship.ShipData.DataSet != null && IsOBBEBEX_Offshore(ship.ShipData.DataSet);
	}

	public static bool IsOBBEBEX_HSLC(ShipDataDS ds)
	{
	  if (ds != null && ds.CVesselClassNotationsAttrTable.Count >0)
	  {
		ShipDataDS.CVesselClassNotationsAttr cvcnar = ds.CVesselClassNotationsAttrTable[0];
		if (!cvcnar.IsmRuleCategoryNull())
		  return cvcnar.mRuleCategory == (int)OBBEBEXRuleGroupsCategories.HSLC; 
	  }
	  return false;
	}

	public static bool IsOBBEBEX_HSLC(CsisShip ship)
	{
	  return ship != null && ship.ShipData != null && ship.ShipData.DataSet != null && IsOBBEBEX_HSLC(ship.ShipData.DataSet);
	}

	public static bool IsOBBEBEX_RUNAV(ShipDataDS ds)
	{
	  if (ds != null && ds.CVesselClassNotationsAttrTable.Count >0)
	  {
		ShipDataDS.CVesselClassNotationsAttr cvcnar = ds.CVesselClassNotationsAttrTable[0];
		if (!cvcnar.IsmRuleCategoryNull())
		  return cvcnar.mRuleCategory == (int)OBBEBEXRuleGroupsCategories.RUNAV; 
	  }
	  return false;
	}

	public static bool IsOBBEBEX_RUNAV(CsisShip ship)
	{
	  return ship != null && ship.ShipData != null && ship.ShipData.DataSet != null && IsOBBEBEX_RUNAV(ship.ShipData.DataSet);
	}

	public static bool IsOBBEBEX_RUYACHT(ShipDataDS ds)
	{
	  if (ds != null && ds.CVesselClassNotationsAttrTable.Count >0)
	  {
		ShipDataDS.CVesselClassNotationsAttr cvcnar = ds.CVesselClassNotationsAttrTable[0];
		if (!cvcnar.IsmRuleCategoryNull())
		  return cvcnar.mRuleCategory == (int)OBBEBEXRuleGroupsCategories.RUYACHT; 
	  }
	  return false;
	}

	public static bool IsOBBEBEX_RUYACHT(CsisShip ship)
	{
	  return ship != null && ship.ShipData != null && ship.ShipData.DataSet != null && IsOBBEBEX_RUYACHT(ship.ShipData.DataSet);
	}
		
  	/// <summary>
  	/// Unlike the other getters, this one falls back to CSRTankerType.OilTanker instead of 0 when
  	/// there is no data set, no row or a null tanker column.
  	/// </summary>
  	public static int GetTankerType(ShipDataDS ds)
	{
	  if (ds != null && ds.CVesselClassNotationsAttrTable.Count >0)
	  {
		ShipDataDS.CVesselClassNotationsAttr cvcnar = ds.CVesselClassNotationsAttrTable[0];
		if (!cvcnar.IsmTankerNull())
		  return cvcnar.mTanker;
	  }
	  return (int)CSRTankerType.OilTanker;
	}

	/// <summary>
	/// Returns the stored flag of the first class notation row, and false when it is null or
	/// missing.
	/// </summary>
	public static bool IsCombinationCarrier(ShipDataDS ds)
	{
	  if (ds != null && ds.CVesselClassNotationsAttrTable.Count>0)
	  {
		ShipDataDS.CVesselClassNotationsAttr cvcnar = ds.CVesselClassNotationsAttrTable[0];
		if (!cvcnar.IsmCombinationCarrierNull())
		  return cvcnar.mCombinationCarrier == true;
	  }
	  return false;
	}

	/// <summary>
	/// Moves all data in the set from the vessel's current ship id to vesselId. After
	/// Misc.DefineDefaultValue is called for the mShipID column, every row in any table that has an
	/// mShipID column and holds the old id is rewritten. Rows carrying other ids are left alone.
	/// When the first vessel row already has vesselId, nothing after that call runs, so vesselName
	/// is not applied in that case.
	/// </summary>
	public static void ChangeInternalShipId(ShipDataDS ds, String vesselId, String vesselName)
	{
	  Misc.DefineDefaultValue(ds, "mShipID", vesselId);
	  if (ds.CVesselTable != null && ds.CVesselTable.Count > 0)
	  {
		if (ds.CVesselTable[0].mShipID != vesselId)
		{
		  // The old id is captured before the loop because the loop also rewrites the CVesselTable
		  // row itself, after which the old value could no longer be read from it.
		  String oldShipId = ds.CVesselTable[0].mShipID;
		  foreach(System.Data.DataTable dataTable in ds.Tables)
		  {
			if (dataTable.Columns.Contains("mShipID"))
			{
			  foreach(System.Data.DataRow row in dataTable.Rows)
			  {
				// The cast throws InvalidCastException if an mShipID cell holds DBNull, which
				// stops the rewrite partway through.
				if (oldShipId == (String)row["mShipID"])
				  row["mShipID"] = vesselId;
			  }
			}
		  }

		  // The vessel row's C_OID is overwritten and its name set only after all tables have been
		  // rewritten.
		  ds.CVesselTable[0].C_OID = "";
		  ds.CVesselTable[0].mName = vesselName;
		}
	  }
	}

	/// <summary>
	/// Computes a wave coefficient from the ship length l and a reduction factor for the restricted
	/// service code. R1 to R6 give 0.9 down to 0.4, and any other code keeps 1.0. Either patrol
	/// flag returns 0.08 * l with no reduction. Otherwise l above 100 uses (6 + 0.02 * l) times the
	/// factor, and shorter ships use 0.08 times the factor times l. At l = 100 both branches give 8
	/// times the factor, so the result has no jump. Examples: R2 at l = 150 gives (6 + 3) * 0.8 =
	/// 7.2, and R4 at l = 80 gives 0.08 * 0.6 * 80 = 3.84.
	/// </summary>
	public static double CalculateCw(HSLCRestrictedServiceTypes hslcServiceCode, bool isPatrolM, bool isPatrolS, double l)
	{
	  double rCout = 1.0;

	  switch(hslcServiceCode)
	  {
		case HSLCRestrictedServiceTypes.R1:
		  rCout = 0.9;
		  break;
		case HSLCRestrictedServiceTypes.R2:
		  rCout = 0.8;
		  break;
		case HSLCRestrictedServiceTypes.R3:
		  rCout = 0.7;
		  break;
		case HSLCRestrictedServiceTypes.R4:
		  rCout = 0.6;
		  break;
		case HSLCRestrictedServiceTypes.R5:
		  rCout = 0.5;
		  break;
		case HSLCRestrictedServiceTypes.R6:
		  rCout = 0.4;
		  break;
	  }
      // The patrol check comes after the switch but ignores rCout, so for patrol ships the service
      // code has no effect.
      if (isPatrolM || isPatrolS)
        return 0.08 * l;
	  if (l > 100.0)
		return (6 + 0.02 * l) * rCout;
	  return 0.08 * rCout * l;
	}

	/// <summary>
	/// Same factors and formula as the HSLC overload, applied to the other restricted-service enum.
	/// Example: an unrestricted code at l = 100 gives 0.08 * 1.0 * 100 = 8.0.
	/// </summary>
	public static double CalculateCw(RUNAVRestrictedServiceTypes runavServiceCode, bool isPatrolM, bool isPatrolS, double l)
	{
	  double rCout = 1.0;

	  switch(runavServiceCode)
	  {
		case RUNAVRestrictedServiceTypes.R1:
		  rCout = 0.9;
		  break;
		case RUNAVRestrictedServiceTypes.R2:
		  rCout = 0.8;
		  break;
		case RUNAVRestrictedServiceTypes.R3:
		  rCout = 0.7;
		  break;
		case RUNAVRestrictedServiceTypes.R4:
		  rCout = 0.6;
		  break;
		case RUNAVRestrictedServiceTypes.R5:
		  rCout = 0.5;
		  break;
		case RUNAVRestrictedServiceTypes.R6:
		  rCout = 0.4;
		  break;
	  }
	  if (isPatrolM || isPatrolS)
		return 0.08 * l;
	  if (l > 100.0)
		return (6 + 0.02 * l) * rCout;
	  return 0.08 * rCout * l;
	}

	/// <summary>
	/// Multiplies length, breadth, draught and block coefficient by 1.025. Example: 100 * 20 * 8 *
	/// 0.8 = 12800, times 1.025 = 13120. Units follow whatever the caller passes.
	/// </summary>
	public static double CalculateDisplacement(double l, double b, double t, double cb)
	{
	  return l*b*t*cb*1.025;
	}

	/// <summary>
	/// Prepares a value for a single-quoted DataTable.Select literal by doubling each apostrophe,
	/// so a value containing ' becomes ''. A null value becomes an empty string, so building the
	/// filter never throws on null.
	/// </summary>
	private static String EscapeFilterValue(String value)
	{
	  return value == null ? "" : value.Replace("'", "''");
	}

}
}
