/*
 * Root of the saved model: one CommonData instance shared by reference with every load case, plus
 * the list of load cases. Assigning CommonData or adding a load case attaches that shared
 * instance. Each list operation does nothing while LoadCases is null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.ShaftFatigue.Data
{
    [XmlRoot("DataModel", Namespace = "", IsNullable = false)]
    public class DataModel
    {
        public string Version = VersionService.GetVersion();

        public static DataModel CreateInstance()
        {
            return new DataModel
            {
                CommonData = new CommonData(),
                LoadCases = new List<LoadCase>()
            };
        }

        public void AddLoadCase(LoadCase loadCase)
        {
            if (LoadCases != null)
            {
                // The added case is given the model's current CommonData, so it shares the same
                // instance as the other cases.
                loadCase.CommonData = CommonData;
                LoadCases.Add(loadCase);
            }
        }

        public void RemoveLoadCase(LoadCase loadCase)
        {
            if (LoadCases != null)
            {
                LoadCases.Remove(loadCase);
                // The remaining load cases are renumbered from 1 in list order; removing the
                // second of three leaves Ids 1 and 2.
                for (var ix = 0; ix < LoadCases.Count; ix++)
                {
                    LoadCases[ix].Id = ix + 1;
                }
            }
        }

        public void ClearLoadCases()
        {
            if (LoadCases != null)
            {
                LoadCases.Clear();
            }
        }

        public void UpdateHotspotPosition(Guid oid, PointF point)
        {
            if (LoadCases != null)
            {
                // Every load case with a matching Oid is moved, not just the first.
                foreach (var loadCase in LoadCases)
                {
                    if (loadCase.Oid == oid)
                    {
                        loadCase.Hotspot.Point = point;
                    }
                }
            }
        }

        private void SetCommonData(CommonData commonData)
        {
            if (LoadCases != null)
            {
                foreach (var loadCase in LoadCases)
                {
                    loadCase.CommonData = commonData;
                }
            }
        }

        private CommonData _commonData;

        public CommonData CommonData
        {
            get => _commonData;
            set
            {
                // This compares references, so reassigning the same instance leaves the load cases
                // untouched.
                if (_commonData != value)
                {
                    _commonData = value;
                    SetCommonData(value);
                }
            }
        }


        public List<LoadCase> LoadCases { get; set; }
    }
}
