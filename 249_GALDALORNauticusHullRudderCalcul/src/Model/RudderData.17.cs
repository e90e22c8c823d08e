/*
 * Defines the row and value types nested in RudderData: a rules entry, stock and sole-piece table
 * rows that raise change notifications, plain graph point records, and private index enums. The
 * table rows keep user inputs (a section plus a height or length) apart from computed results.
 * Reset clears the results and, by default, the inputs too. Only the inputs are written by
 * XmlSerializer, because the result properties carry XmlIgnore.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.ModelCore;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
    public partial class RudderData : GALDALOR.Commons.GenericDataControl.GenericDataBaseModel.GenericDataBaseModel
    {
        public class RulesEntry : WorkspaceObject, IEquatable<RulesEntry>
        {
            private string _text;
            public string Text
            {
                get => _text;
                set
                {
                    _text = value;
                    RaisePropertyChanged(() => Text);
                }
            }

            private string _linkText;
            public string LinkText
            {
                get => _linkText;
                set
                {
                    _linkText = value;
                    RaisePropertyChanged(() => LinkText);
                }
            }

            private string _link;
            public string Link
            {
                get => _link;
                set
                {
                    _link = value;
                    RaisePropertyChanged(() => Link);
                }
            }

            /// <summary>
            /// When text is empty, the display text comes from
            /// RudderData.GetRuleLinkText(linkText), so callers can pass "" to derive it from the
            /// link caption. text must not be null, since its Length is read first. Text is
            /// assigned before Link and LinkText, so its notification fires first.
            /// </summary>
            public RulesEntry(string text, string linkText, string link)
            {
                if (text.Length == 0)
                    Text = RudderData.GetRuleLinkText(linkText);
                else
                    Text = text;
                Link = link;
                LinkText = linkText;
            }

            /// <summary>
            /// Returns false for null, and otherwise true only when Text, LinkText and Link all
            /// match by ordinal string comparison.
            /// </summary>
            public bool Equals(RulesEntry other)
            {
                if (other is null)
                    return false;

                return (Text == other.Text) && (LinkText == other.LinkText) && (Link == other.Link);
            }
        }

        /// <summary>
        /// Sole-piece graph point holding a section label and three numbers in public fields. The
        /// constructor sets them once, and unlike SolePieceEntry, writing a field raises no change
        /// notification.
        /// </summary>
        public class SolePieceGraphEntry : WorkspaceObject
        {
            public string Section;
            public double ls;
            public double Mb;
            public double Z1;

            public SolePieceGraphEntry(string iSection, double ils, double iMb, double iZ1)
            {
                Section = iSection;
                ls = ils;
                Mb = iMb;
                Z1 = iZ1;
            }
        }
        /// <summary>
        /// One sole-piece table row: Section and Ls are inputs, while Z1, Z2 and As are results
        /// that are left out of XML and cleared by Reset.
        /// </summary>
        public class SolePieceEntry : WorkspaceObject
        {
            private string _section = null;
            private double _ls = 0;
            private double _z1 = 0;
            private double _z2 = 0;
            private double _as = 0;
            private bool _marker;

            public SolePieceEntry() : base()
            {
                // Delegates made from the same instance method compare equal, so the -= removes a
                // matching subscription if one exists and the += then leaves this handler
                // subscribed once.
                PropertyChanged -= new PropertyChangedEventHandler(PropertyChangedEventHandler);
                PropertyChanged += new PropertyChangedEventHandler(PropertyChangedEventHandler);
                Reset();
            }
            public SolePieceEntry(CompositeConcept parent, string name) : base(parent, name)
            {
                // Remove any previously registered handler.
                PropertyChanged -= new PropertyChangedEventHandler(PropertyChangedEventHandler);
                PropertyChanged += new PropertyChangedEventHandler(PropertyChangedEventHandler);
                Reset();
            }
            /// <summary>
            /// Sets the results to 0 and Marker to true. With iAlsoInputValues false, Section and
            /// Ls survive: Reset(false) on a row with Section "A", Ls 2.5 and As 7 keeps "A" and
            /// 2.5 but sets As to 0. The backing fields are written directly, so no PropertyChanged
            /// is raised.
            /// </summary>
            public void Reset(bool iAlsoInputValues = true)
            {
                if (iAlsoInputValues)
                {
                    _section = "";
                    _ls = 0;
                }
                _as = 0;
                _z1 = 0;
                _z2 = 0;
                _marker = true;
            }

            void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
            {
            }

            public string Section
            {
                get { return _section; }
                set { _section = value; RaisePropertyChanged("Section"); }
            }
            public double Ls
            {
                get { return _ls; }
                set { _ls = value; RaisePropertyChanged("Ls"); }
            }
            /// <summary>
            /// The results carry XmlIgnore, so a deserialized row holds only Section and Ls. Its
            /// results stay at the 0 set by Reset in the parameterless constructor.
            /// </summary>
            [XmlIgnore]
            public double Z1
            {
                get { return _z1; }
                set { _z1 = value; RaisePropertyChanged("Z1"); }
            }
            [XmlIgnore]
            public double Z2
            {
                get { return _z2; }
                set { _z2 = value; RaisePropertyChanged("Z2"); }
            }
            [XmlIgnore]
            public double As
            {
                get { return _as; }
                set { _as = value; RaisePropertyChanged("As"); }
            }
            /// <summary>
            /// Marker raises no change notification, so setting it does not refresh bound views.
            /// </summary>
            [XmlIgnore]
            public bool Marker
            {
                get { return _marker; }
                set { _marker = value; }
            }
        }

        public class RudderStockGraphEntry : WorkspaceObject
        {
            public string Section;
            public double h;
            public double Mb;
            public double dc;

            public RudderStockGraphEntry(string iSection, double ih, double iMb, double idc)
            {
                Section = iSection;
                h = ih;
                Mb = iMb;
                dc = idc;
            }
        }

        /// <summary>
        /// One rudder stock table row: Section and Height are inputs, while Ds, SMb, Fr and SQr are
        /// results that are left out of XML and cleared by Reset the same way as in SolePieceEntry.
        /// </summary>
        public class StockEntry : WorkspaceObject
        {
            private string _section = null;
            private double _height = 0;
            private double _ds = 0;
            private double _mb = 0;
            private double _fr = 0;
            private double _qr = 0;
            private bool _marker;

            public StockEntry() : base()
            {
                // Remove any previously registered handler.
                PropertyChanged -= new PropertyChangedEventHandler(PropertyChangedEventHandler);
                PropertyChanged += new PropertyChangedEventHandler(PropertyChangedEventHandler);
                Reset();
            }

            /// <summary>
            /// An empty property name is the INotifyPropertyChanged signal that all properties
            /// changed, so every bound column refreshes after a Height edit. The handler runs again
            /// for the empty name, but "" does not match "Height", so no loop follows.
            /// </summary>
            void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == "Height")
                {
                    // Propagate to all, as a mock up changed event
                    RaisePropertyChanged("");
                }
            }

            public void Reset(bool iAlsoInputValues = true)
            {
                if (iAlsoInputValues)
                {
                    _section = "";
                    _height = 0;
                }
                _ds = 0;
                _mb = 0;
                _fr = 0;
                _qr = 0;
                _marker = true;
            }
            public bool CalcStockLine()
            {
                return true;
            }

            public StockEntry(CompositeConcept parent, string name) : base(parent, name)
            {
                // Remove any previously registered handler.
                PropertyChanged -= new PropertyChangedEventHandler(PropertyChangedEventHandler);
                PropertyChanged += new PropertyChangedEventHandler(PropertyChangedEventHandler);
                Reset();
            }
            public string Section
            {
                get { return _section; }
                set { _section = value; RaisePropertyChanged("Section"); }
            }
            public double Height
            {
                get { return _height; }
                set { _height = value; RaisePropertyChanged("Height"); }
            }
            [XmlIgnore]
            public double Ds
            {
                get { return _ds; }
                set { _ds = value; RaisePropertyChanged("Ds"); }
            }
            /// <summary>
            /// The raised names SMb and SQr follow the property names, not the backing fields _mb
            /// and _qr.
            /// </summary>
            [XmlIgnore]
            public double SMb
            {
                get { return _mb; }
                set { _mb = value; RaisePropertyChanged("SMb"); }
            }
            [XmlIgnore]
            public double Fr
            {
                get { return _fr; }
                set { _fr = value; RaisePropertyChanged("Fr"); }
            }
            [XmlIgnore]
            public double SQr
            {
                get { return _qr; }
                set { _qr = value; RaisePropertyChanged("SQr"); }
            }
            [XmlIgnore]
            public bool Marker
            {
                get { return _marker; }
                set { _marker = value; }
            }
        }
        /// <summary>
        /// Each value is set explicitly and runs contiguously from 0, so casting a member to int
        /// gives 0..9 here, 0..2 for eBreadths and 0..7 for eHeights.
        /// </summary>
        private enum eAreas
        {
            eTotal = 0,
            eTotalFwd = 1,
            eTotalAft = 2,
            eBelowTotal = 3,
            eBelowFwd = 4,
            eBelowAft = 5,
            eBehindTotal = 6,
            eBehindFwd = 7,
            eBehindAft = 8,
            eHorn = 9,
        }
        private enum eBreadths
        {
            eTotalB = 0,
            eBelowB = 1,
            eBehindB = 2,
        }
        private enum eHeights
        {
            eTotalH = 0,
            eTotalHz0 = 1,
            eBelowH = 2,
            eBelowHz0 = 3,
            eBehindH = 4,
            eBehindHz0 = 5,
            eMinZ = 6,
            eMaxZ = 7,
        }
    }
}
