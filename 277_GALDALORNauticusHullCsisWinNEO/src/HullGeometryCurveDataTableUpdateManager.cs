/*
 * Propagates edits on hull geometry curve rows to their curve points. The base handler runs first;
 * then the row, table, column and a non-null value are checked. When _valueChangedInGrid is set, a
 * changed mType or mZ goes to FEMCommands_HullGeometry, and other columns are ignored.
 */
using System;
using System.Collections;
using System.Data;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
   public class HullGeometryCurveDataTableUpdateManager : DataTableUpdateManager
	{
		public HullGeometryCurveDataTableUpdateManager(DataTable dataTable) : base(dataTable) {}

		public override void AttributeValueChanged(DataRow dataRow, string dataPropertyName, ArrayList dataPropertyNames, ArrayList values)
		{
			// The base handler runs before any early return, so it sees every change, even null
			// rows.
			base.AttributeValueChanged(dataRow, dataPropertyName, dataPropertyNames, values);

			if (dataRow == null)
				return;

			if (_dataTable == null)
				return;

			if (!_dataTable.Columns.Contains(dataPropertyName))
				return;

			// A cleared (null) cell leaves the curve points unchanged.
			if (dataRow.IsNull(dataPropertyName))
				return;

			if (dataPropertyName == "mType")
			{
				// Without the grid flag, the change is not pushed to the points.
				if(_valueChangedInGrid)
					FEMCommands_HullGeometry.UpdateCurvePointsType((HullGeometryDS.CHullGeometryCurveRow)dataRow);

				return;
			}

			if (dataPropertyName == "mZ")
			{
				if(_valueChangedInGrid)
					FEMCommands_HullGeometry.UpdateCurvePointsZ((HullGeometryDS.CHullGeometryCurveRow)dataRow);

				return;
			}
		}
	}
}
