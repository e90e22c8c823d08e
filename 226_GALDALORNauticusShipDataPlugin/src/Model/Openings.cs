/*
 * Keeps the workspace's list of opening templates in step with the COpeningTemplates table of the
 * assigned CsisShipData. Assigning CsisShipData rebuilds the list from the table; after that, a
 * collection handler deletes a row when its template leaves the list and recreates one when a
 * template with a dead row comes back. The class also seeds two default templates, looks up a
 * template by type and size, and builds the option lists for the two opening types.
 */
using System;
using System.Linq;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    public class Openings : WorkspaceObject
    {
        public Openings()
        {
            _registerInDataFlow = false;
        }
  
        private RelationalList<OpeningTemplate> _openingList;

        private CsisShipData csisShipData;
        [XmlIgnore]
        public CsisShipData CsisShipData
        {
            // The handler is detached before the list is cleared and refilled, so rebuilding
            // neither deletes nor restores rows; it is attached again only for a non-null value.
            // Assigning null unhooks the handler and leaves the old templates in the list.
            set
            {
                if (_openingList != null)
                {
                    _openingList.CollectionChanged -= OpeningListOnCollectionChanged;
                }

                csisShipData = value;

                if (null != csisShipData)
                {
                    if (_openingList != null)
                    {
                        _openingList.Clear();
                    }
                    else
                    {
                        _openingList = new RelationalList<OpeningTemplate>(this, "OpeningList", true);
                    }

                    // DataTable.Select() with no filter returns the current rows, so rows already
                    // marked Deleted are not wrapped.
                    foreach (var row in csisShipData.DataSet.COpeningTemplates.Select())
                    {
                        _openingList.Add(new OpeningTemplate((ShipDataDS.COpeningTemplatesRow)row));
                    }

                    if (_openingList != null)
                    {
                        _openingList.CollectionChanged += OpeningListOnCollectionChanged;
                    }
                }
            }
            get { return csisShipData; }
        }


        /// <summary>
        /// Null until CsisShipData has been given a non-null value.
        /// </summary>
        public RelationalList<OpeningTemplate> OpeningList => _openingList;


        /// <summary>
        /// The default templates come from the parameterless constructor, which already adds each
        /// row to the table of the current ShipData, so adding them to the list triggers no
        /// RestoreCsis.
        /// </summary>
        public void CreateDefaultOpeningList()
        {
            List<OpeningTemplate> list = DefaultOpeningList();

            using (new InitializationScope(false, false))
            {
                foreach (OpeningTemplate openingTemplate in list)
                {
                    this.OpeningList.Add(openingTemplate);
                }
            }
        }

        /// <summary>
        /// Needs CsisShipData to have been set first, since it reads OpeningList.Count.
        /// </summary>
        public void CreateDefaultOpeningListIfNeeded()
        {
            if (this.OpeningList.Count > 0)
                return;
            CreateDefaultOpeningList();
        }

        static List<OpeningTemplate> DefaultOpeningList()
        {
            return new List<OpeningTemplate>()
            {
                new OpeningTemplate(){
                    mName = "800x600",
                    mHeight =800,
                    mWidth=600,
                    mRadius=300,
                    mOpeningType = OpeningTypes.Standard
                },
                new OpeningTemplate(){
                    mName = "850x650x220",
                    mHeight =850,
                    mWidth = 650,
                    mRadius= 220,                    
                    mOpeningType = OpeningTypes.TwoRadii
                }
            };
        }

        /// <summary>
        /// Linear search returning the first template whose type and sizes match exactly, or null.
        /// Height and width are compared in millimetres; the radius comes in metres and is
        /// multiplied by 1000, so 0.3 m matches an mRadius of 300. A null dimension on a template
        /// never equals a number, so such templates are skipped.
        /// </summary>
        public OpeningTemplate FindOpeningTemplate(OpeningTypes type, LengthParameter height, LengthParameter width, double radius)
        {
            foreach (OpeningTemplate item in _openingList)
            {
                if (item.mOpeningType != type)
                    continue;
                if (item.mHeight != height.ValueInMillimeter)
                    continue;
                if (item.mWidth != width.ValueInMillimeter)
                    continue;
                if (item.mRadius != radius * 1000.0) //radius is presented in meters, mRadius is presented in mm
                    continue;
                return item;
            }
            return null;
        }

        /// <summary>
        /// Standard templates with live rows, keyed by id; the leading null entry with empty text
        /// gives a blank choice.
        /// </summary>
        public List<KeyValuePair<int?, string>> SelectionList_Standard
        {
            get
            {
                List<KeyValuePair<int?, string>> list = OpeningList.Where(s => s.mOpeningType == OpeningTypes.Standard && s.dataRow.RowState != System.Data.DataRowState.Deleted && s.dataRow.RowState != System.Data.DataRowState.Detached).Select(x =>
                                                                                     new KeyValuePair<int?, string>(x.mId, x.mName)).ToList();
                list.Insert(0, new KeyValuePair<int?, string>(null, string.Empty));
                return list;
            }
        }

        /// <summary>
        /// TwoRadii templates keyed by name rather than id, with a blank first entry and a trailing
        /// None entry.
        /// </summary>
        public List<KeyValuePair<string, string>> SelectionListStr_TwoRadii
        {
            get
            {
                List<KeyValuePair<string, string>> list = OpeningList.Where(s => s.mOpeningType == OpeningTypes.TwoRadii && s.dataRow.RowState != System.Data.DataRowState.Deleted && s.dataRow.RowState != System.Data.DataRowState.Detached).Select(x =>
                                                                                   new KeyValuePair<string, string>(x.mName, x.mName)).ToList();
                list.Insert(0, new KeyValuePair<string, string>(null, string.Empty));
                list.Add(new KeyValuePair<string, string>("None", "None"));
                return list;
            }
        }

        /// <summary>
        /// Removal deletes the template's row, and adding a template whose row was deleted or
        /// detached builds a fresh row in the current data set. Other actions, such as Reset or
        /// Replace, are not handled.
        /// </summary>
        private void OpeningListOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (object removedItem in e.OldItems)
                {
                    if (removedItem is OpeningTemplate opening)
                    {
                        opening.OnRemove();
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (OpeningTemplate template in e.NewItems.OfType<OpeningTemplate>())
                {
                    if (template.dataRow.RowState == System.Data.DataRowState.Detached || template.dataRow.RowState == System.Data.DataRowState.Deleted)
                        template.RestoreCsis(CsisShipData.DataSet);
                }
            }
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            UpdateDataFlowRelations();
        }

        protected override void OnDetached()
        {
            base.OnDetached();

            UpdateDataFlowRelations();
        }

        /// <summary>
        /// Registers each child as a data flow reference; called on both attach and detach.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            foreach (IRelationalObject child in GetChildren())
            {
                this.AddReference(child as IDataFlowSource);
            }
        }
    }
}
