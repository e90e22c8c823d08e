using System;
using System.ComponentModel;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
    public partial class RulesData
    {
        /// <summary>
        /// The record entry will be used for displaying Bending graph in the hmi
        /// </summary>
        public partial class RuNaval_MomentsGraphEntry : WorkspaceObject
        {
            /// <summary>
            /// Assigns members declared in another part of this partial class; the entry is
            /// immutable after construction because nothing here raises change notifications for
            /// them.
            /// </summary>
            public RuNaval_MomentsGraphEntry(string iSection, double iXdL, double iWhogg, double iWsagg, double iWH)
            {
                Section = iSection;
                XdL = iXdL;
                Whogg = iWhogg;
                Wsagg = iWsagg;
                WH = iWH;
            }
        }

        /// <summary>
        /// The data entry will be used for displaying the table cell in hmi table.
        /// </summary>
        public class RuNaval_MomentsEntry : WorkspaceObject
        {
            public RuNaval_MomentsEntry()
            {
                // Removing before adding keeps the handler attached exactly once, so a second
                // subscription cannot make the recalculation run twice per change.
                this.PropertyChanged -= PropertyChangedEventHandler;
                this.PropertyChanged += PropertyChangedEventHandler;
                // Reset runs after the handler is attached, but Reset writes the backing field
                // directly, so no change notification fires during construction.
                Reset(true);
            }

            private void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
            {
                // This type declares no Height property, so this branch only runs if something
                // else raises a change for that name on this object.
                if (e.PropertyName == "Height")
                {
                    CalcMomentsLine();
                    // An empty property name tells WPF bindings that every property may have
                    // changed, so all bound cells refresh after the line is recalculated.
                    RaisePropertyChanged("");
                }
            }

            private string _section = "";
            /// <summary>
            /// With iAll false the section is kept and only the marker is set; with iAll true the
            /// section is cleared to an empty string as well.
            /// </summary>
            public void Reset(bool iAll = true)
            {
                if (iAll)
                {
                    _section  = "";
                }
                // Marker is set on every reset, so a freshly built or reset entry always counts as
                // changed.
                Marker = true;
            }

            /// <summary>
            /// Always returns true and changes nothing, so the Height branch of the handler only
            /// triggers the blanket refresh.
            /// </summary>
            public bool CalcMomentsLine()
            {
                return true;
            }

            /// <summary>
            /// Same setup as the parameterless constructor; this one also registers the entry under
            /// the given parent and name through the base class.
            /// </summary>
            public RuNaval_MomentsEntry (CompositeConcept parent, string name) : base(parent, name)
            {
                this.PropertyChanged -= PropertyChangedEventHandler;
                this.PropertyChanged += PropertyChangedEventHandler;
                Reset(true);
            }

            /// <summary>
            /// The value binding with hmi table, which will be used to identify a section.
            /// </summary>
            public string Section
            {
                get { return _section; }
                set
                {
                    // No equality check, so assigning the same text still raises a change
                    // notification.
                    _section = value;
                    RaisePropertyChanged("Section");
                }
            }

            /// <summary>
            /// The marker used to identify or mark if a value has changed.
            /// </summary>
            [XmlIgnore]
            public bool Marker { get; set; }
        }

        /// <summary>
        /// The record entry will be used for displaying Bending graph in the hmi
        /// </summary>
        public class RuNaval_VerticalMomentsGraphEntry : WorkspaceObject
        {
            /// <summary>
            /// Plain public fields raise no change notifications, so a graph bound to them only
            /// sees new values when the entry object is replaced.
            /// </summary>
            public string Section;
            public double XdL;
            public double Whogg;
            public double Wsagg;
            public double WH;
            /// <summary>
            /// Stores values in the given order; the hog, sag and third value are not checked
            /// against each other.
            /// </summary>
            public RuNaval_VerticalMomentsGraphEntry(string iSection, double iXdL, double iWhogg, double iWsagg, double iWH)
            {
                Section = iSection;
                XdL = iXdL;
                Whogg = iWhogg;
                Wsagg = iWsagg;
                WH = iWH;
            }
        }

        /// <summary>
        /// The data entry will be used for displaying the table cell in hmi table.
        /// </summary>
        public class RuNaval_VerticalMomentsEntry : WorkspaceObject
        {
            public RuNaval_VerticalMomentsEntry()
            {
                this.PropertyChanged -= PropertyChangedEventHandler;
                this.PropertyChanged += PropertyChangedEventHandler;
                Reset(true);
            }

            private void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
            {
                // Same pattern as the other entries: only a change named Height recalculates, and
                // this type declares no Height.
                if (e.PropertyName == "Height")
                {
                    CalcVerticalMomentsLine();
                    RaisePropertyChanged("");
                }
            }

            private string _section = "";
            public void Reset(bool iAll = true)
            {
                if (iAll)
                {
                    _section  = "";
                }
                Marker = true;
            }

            /// <summary>
            /// Always returns true and changes nothing.
            /// </summary>
            public bool CalcVerticalMomentsLine()
            {
                return true;
            }

            public RuNaval_VerticalMomentsEntry (CompositeConcept parent, string name) : base(parent, name)
            {
                this.PropertyChanged -= PropertyChangedEventHandler;
                this.PropertyChanged += PropertyChangedEventHandler;
                Reset(true);
            }

            /// <summary>
            /// The value binding with hmi table, which will be used to identify a section.
            /// </summary>
            public string Section
            {
                get { return _section; }
                set
                {
                    _section = value;
                    RaisePropertyChanged("Section");
                }
            }

            /// <summary>
            /// The marker used to identify or mark if a value has changed.
            /// </summary>
            [XmlIgnore]
            public bool Marker { get; set; }
        }

        /// <summary>
        /// Ru Naval MT Graph Definition
        /// The record entry will be used for displaying Bending graph in the hmi
        /// </summary>
        public class RuNaval_MTGraphEntry : WorkspaceObject
        {
            /// <summary>
            /// Public fields without notification; a graph redraw needs new entry objects rather
            /// than edits in place.
            /// </summary>
            public string Section;
            public double XdL;
            public double MThogg;
            public double MTsagg;
            public double QThogg;
            public double QTsagg;
            /// <summary>
            /// Parameter order must match the field order, since the four double values share a
            /// type and a swapped argument compiles silently.
            /// </summary>
            public RuNaval_MTGraphEntry(string iSection, double iXdL, double iMThogg, double iMTsagg, double iQThogg, double iQTsagg)
            {
                Section = iSection;
                XdL = iXdL;
                MThogg = iMThogg;
                MTsagg = iMTsagg;
                QThogg = iQThogg;
                QTsagg = iQTsagg;
            }
        }

        /// <summary>
        /// The data entry will be used for displaying the table cell in hmi table.
        /// </summary>
        public class RuNaval_MTEntry : WorkspaceObject
        {
            public RuNaval_MTEntry()
            {
                this.PropertyChanged -= PropertyChangedEventHandler;
                this.PropertyChanged += PropertyChangedEventHandler;
                Reset(true);
            }

            private void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
            {
                // Only a Height notification triggers the recalculation and full refresh.
                if (e.PropertyName == "Height")
                {
                    CalcMTLine();
                    RaisePropertyChanged("");
                }
            }

            private string _section = "";
            public void Reset(bool iAll = true)
            {
                if (iAll)
                {
                    _section  = "";
                }
                Marker = true;
            }

            /// <summary>
            /// Always returns true and changes nothing.
            /// </summary>
            public bool CalcMTLine()
            {
                return true;
            }

            public RuNaval_MTEntry(CompositeConcept parent, string name) : base(parent, name)
            {
                this.PropertyChanged -= PropertyChangedEventHandler;
                this.PropertyChanged += PropertyChangedEventHandler;
                Reset(true);
            }

            /// <summary>
            /// The value binding with hmi table, which will be used to identify a section.
            /// </summary>
            public string Section
            {
                get { return _section; }
                set
                {
                    _section = value;
                    RaisePropertyChanged("Section");
                }
            }

            /// <summary>
            /// The marker used to identify or mark if a value has changed.
            /// </summary>
            [XmlIgnore]
            public bool Marker { get; set; }
        }

        /// <summary>
        /// The data entry will be used for displaying the table cell in hmi table.
        /// </summary>
        public class RSAResult : WorkspaceObject
        {
            // field
            private String _rsa_Navy;
            /// <summary>
            /// Not marked XmlIgnore, but the field is private, so XML serialization reads nothing
            /// from it directly.
            /// </summary>
            private String _rsa_NH20;

            public RSAResult()
            {
                Reset(true);
            }

            public void Reset(bool iAll = true)
            {
                // Both results start as a single space rather than an empty string, so the bound
                // cells start as a blank space instead of an empty value.
                _rsa_Navy = " ";
                _rsa_NH20 = " ";
            }

            public RSAResult(CompositeConcept parent, string name) : base(parent, name)
            {
                Reset(true);
            }

            /// <summary>
            /// Excluded from XML serialization, so the value does not survive a save and reload and
            /// stays at the Reset value until set again.
            /// </summary>
            [XmlIgnore]
            public String RSA_Navy
            {
                get { return _rsa_Navy; }
                set
                {
                    _rsa_Navy = value;
                    RaisePropertyChanged("RSA_Navy");
                }
             }

            /// <summary>
            /// A fixed symbol with no setter; read-only properties are skipped by XML
            /// serialization.
            /// </summary>
            public String RSA_Equate
            {
                get { return "≡"; }
             }

            [XmlIgnore]
            public String RSA_NH20
            {
                get { return _rsa_NH20; }
                set
                {
                    _rsa_NH20 = value;
                    RaisePropertyChanged("RSA_NH20");
                }
            }
        }

        /// <summary>
        /// The record entry will be used for displaying Bending graph in the hmi
        /// </summary>
        public class RuYacht_BendingGraphEntry : WorkspaceObject
        {
            /// <summary>
            /// Public fields without notification, bound for the yacht bending graph.
            /// </summary>
            public string Section;
            public double XdL;
            public double BMSlam;
            public double BMRig;
            public double BMComb;
            /// <summary>
            /// Parameter order matches the field order; the three moment values are not
            /// cross-checked.
            /// </summary>
            public RuYacht_BendingGraphEntry(string iSection, double iXdL, double iBMSlam, double iBMRig, double iBMComb)
            {
                Section = iSection;
                XdL = iXdL;
                BMSlam = iBMSlam;
                BMRig = iBMRig;
                BMComb = iBMComb;
            }
        }

        /// <summary>
        /// The data entry will be used for displaying the table cell in hmi table.
        /// </summary>
        public class RuYacht_BendingEntry : WorkspaceObject
        {
            public RuYacht_BendingEntry()
            {
                this.PropertyChanged -= PropertyChangedEventHandler;
                this.PropertyChanged += PropertyChangedEventHandler;
                Reset(true);
            }

            private void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
            {
                // Only a Height notification triggers the recalculation and full refresh.
                if (e.PropertyName == "Height")
                {
                    CalcBendingLine();
                    RaisePropertyChanged("");
                }
            }

            private string _section = "";
            public void Reset(bool iAll = true)
            {
                if (iAll)
                {
                    _section  = "";
                }
                Marker = true;
            }

            /// <summary>
            /// Always returns true and changes nothing.
            /// </summary>
            public bool CalcBendingLine()
            {
                return true;
            }

            public RuYacht_BendingEntry (CompositeConcept parent, string name) : base(parent, name)
            {
                this.PropertyChanged -= PropertyChangedEventHandler;
                this.PropertyChanged += PropertyChangedEventHandler;
                Reset(true);
            }

            /// <summary>
            /// The value binding with hmi table, which will be used to identify a section.
            /// </summary>
            public string Section
            {
                get { return _section; }
                set
                {
                    _section = value;
                    RaisePropertyChanged("Section");
                }
            }

            /// <summary>
            /// The marker used to identify or mark if a value has changed.
            /// </summary>
            [XmlIgnore]
            public bool Marker { get; set; }
        }

        /// <summary>
        /// The record entry will be used for displaying Shear Forces graph in the hmi
        /// </summary>
        public class RuYacht_ShearForceGraphEntry : WorkspaceObject
        {
            /// <summary>
            /// Public fields without notification, bound for the yacht shear force graph.
            /// </summary>
            public string Section;
            public double XdL;
            public double SFSlam;
            public double SFRig;
            public double SFComb;
            public RuYacht_ShearForceGraphEntry(string iSection, double iXdL, double iSFSlam, double iSFRig, double iSFComb)
            {
                Section = iSection;
                XdL = iXdL;
                SFSlam = iSFSlam;
                SFRig = iSFRig;
                SFComb = iSFComb;
            }
        }

        /// <summary>
        /// The data entry will be used for displaying the table cell in hmi table.
        /// </summary>
        public class RuYacht_ShearForceEntry : WorkspaceObject
        {
            public RuYacht_ShearForceEntry()
            {
                this.PropertyChanged -= PropertyChangedEventHandler;
                this.PropertyChanged += PropertyChangedEventHandler;
                Reset(true);
            }

            private void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
            {
                // Only a Height notification triggers the recalculation and full refresh.
                if (e.PropertyName == "Height")
                {
                    CalcShearForceLine();
                    RaisePropertyChanged("");
                }
            }

            private string _section = "";
            public void Reset(bool iAll = true)
            {
                if (iAll)
                {
                    _section  = "";
                }
                Marker = true;
            }

            /// <summary>
            /// Always returns true and changes nothing.
            /// </summary>
            public bool CalcShearForceLine()
            {
                return true;
            }

            public RuYacht_ShearForceEntry (CompositeConcept parent, string name) : base(parent, name)
            {
                this.PropertyChanged -= PropertyChangedEventHandler;
                this.PropertyChanged += PropertyChangedEventHandler;
                Reset(true);
            }

            /// <summary>
            /// The value binding with hmi table, which will be used to identify a section.
            /// </summary>
            public string Section
            {
                get { return _section; }
                set
                {
                    _section = value;
                    RaisePropertyChanged("Section");
                }
            }

            /// <summary>
            /// The marker used to identify or mark if a value has changed.
            /// </summary>
            [XmlIgnore]
            public bool Marker { get; set; }
        }

        /// <summary>
        /// The record entry will be used for displaying Bending graph in the hmi
        /// </summary>
        public class RuYacht_MomentsGraphEntry : WorkspaceObject
        {
            public string Section;
            public double XdL;
            public double Whogg;
            public double Wsagg;
            public double WH;
            public RuYacht_MomentsGraphEntry(string iSection, double iXdL, double iWhogg, double iWsagg, double iWH)
            {
                Section = iSection;
                XdL = iXdL;
                Whogg = iWhogg;
                Wsagg = iWsagg;
                WH = iWH;
            }
        }

        /// <summary>
        /// The data entry will be used for displaying the table cell in hmi table.
        /// </summary>
        public class RuYacht_MomentsEntry : WorkspaceObject
        {
            public RuYacht_MomentsEntry()
            {
                this.PropertyChanged -= PropertyChangedEventHandler;
                this.PropertyChanged += PropertyChangedEventHandler;
                Reset(true);
            }

            private void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
            {
                // Only a Height notification triggers the recalculation and full refresh.
                if (e.PropertyName == "Height")
                {
                    CalcMomentsLine();
                    RaisePropertyChanged("");
                }
            }

            private string _section = "";
            public void Reset(bool iAll = true)
            {
                if (iAll)
                {
                    _section  = "";
                }
                Marker = true;
            }

            /// <summary>
            /// Always returns true and changes nothing.
            /// </summary>
            public bool CalcMomentsLine()
            {
                return true;
            }

            public RuYacht_MomentsEntry (CompositeConcept parent, string name) : base(parent, name)
            {
                this.PropertyChanged -= PropertyChangedEventHandler;
                this.PropertyChanged += PropertyChangedEventHandler;
                Reset(true);
            }

            /// <summary>
            /// The value binding with hmi table, which will be used to identify a section.
            /// </summary>
            public string Section
            {
                get { return _section; }
                set
                {
                    _section = value;
                    RaisePropertyChanged("Section");
                }
            }

            /// <summary>
            /// The marker used to identify or mark if a value has changed.
            /// </summary>
            [XmlIgnore]
            public bool Marker { get; set; }
        }

        /// <summary>
        /// The record entry will be used for displaying Bending graph in the hmi
        /// </summary>
        public class RuYacht_VerticalMomentsGraphEntry : WorkspaceObject
        {
            public string Section;
            public double XdL;
            public double Whogg;
            public double Wsagg;
            public double WH;
            public RuYacht_VerticalMomentsGraphEntry(string iSection, double iXdL, double iWhogg, double iWsagg, double iWH)
            {
                Section = iSection;
                XdL = iXdL;
                Whogg = iWhogg;
                Wsagg = iWsagg;
                WH = iWH;
            }
        }

        /// <summary>
        /// The data entry will be used for displaying the table cell in hmi table.
        /// </summary>
        public class RuYacht_VerticalMomentsEntry : WorkspaceObject
        {
            public RuYacht_VerticalMomentsEntry()
            {
                this.PropertyChanged -= PropertyChangedEventHandler;
                this.PropertyChanged += PropertyChangedEventHandler;
                Reset(true);
            }

            private void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
            {
                // Only a Height notification triggers the recalculation and full refresh.
                if (e.PropertyName == "Height")
                {
                    CalcVerticalMomentsLine();
                    RaisePropertyChanged("");
                }
            }

            private string _section = "";
            public void Reset(bool iAll = true)
            {
                if (iAll)
                {
                    _section  = "";
                }
                Marker = true;
            }

            /// <summary>
            /// Always returns true and changes nothing.
            /// </summary>
            public bool CalcVerticalMomentsLine()
            {
                return true;
            }

            public RuYacht_VerticalMomentsEntry (CompositeConcept parent, string name) : base(parent, name)
            {
                this.PropertyChanged -= PropertyChangedEventHandler;
                this.PropertyChanged += PropertyChangedEventHandler;
                Reset(true);
            }

            /// <summary>
            /// The value binding with hmi table, which will be used to identify a section.
            /// </summary>
            public string Section
            {
                get { return _section; }
                set
                {
                    _section = value;
                    RaisePropertyChanged("Section");
                }
            }

            /// <summary>
            /// The marker used to identify or mark if a value has changed.
            /// </summary>
            [XmlIgnore]
            public bool Marker { get; set; }
        }

        /// <summary>
        /// The record entry will be used for displaying Bending graph in the hmi
        /// </summary>
        public class BendingGraphEntry : WorkspaceObject
        {
            public string Section;
            public double XdL;
            public double Hog;
            public double Sag;
            public double Pos;
            public double Neg;
            /// <summary>
            /// Parameter order must match the field order, since the four double values share a
            /// type.
            /// </summary>
            public BendingGraphEntry(string iSection, double iXdL, double iHog, double iSag, double iPos, double iNeg)
            {
                Section = iSection;
                XdL = iXdL;
                Hog = iHog;
                Sag = iSag;
                Pos = iPos;
                Neg = iNeg;
            }
        }
        /// <summary>
        /// The data entry will be used for displaying the table cell in hmi table.
        /// </summary>
        public class BendingEntry : WorkspaceObject
        {
            public BendingEntry()
            {
                this.PropertyChanged -= PropertyChangedEventHandler;
                this.PropertyChanged += PropertyChangedEventHandler;
                Reset(true);
            }

            private void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
            {
                // Setting Height raises Height, which comes back here, recalculates and then
                // raises an empty name so every bound cell refreshes.
                if (e.PropertyName == "Height")
                {
                    CalcBendingLine();
                    RaisePropertyChanged("");
                }
            }
            
            private string _section = "";
            private double _height = 0;
            public void Reset(bool iAll = true)
            {
                if (iAll)
                {
                    _section  = "";
                    // The section and height are cleared only on a full reset; the three results
                    // are cleared on every reset.
                    _height = 0;
                }
                // Results are written to their fields directly, so Reset raises no change
                // notification and bound cells keep their old text until another change is raised.
                _rBGASub = 0;
                _rBGlCoGASub = 0;
                _rBGmb = 0;
                Marker = true;
            }

            /// <summary>
            /// Always returns true and leaves the three results unchanged.
            /// </summary>
            public bool CalcBendingLine()
            {
                return true;
            }

            public BendingEntry(CompositeConcept parent, string name) : base(parent, name)
            {
                this.PropertyChanged -= PropertyChangedEventHandler;
                this.PropertyChanged += PropertyChangedEventHandler;
                Reset(true);
            }
            /// <summary>
            /// The value binding with hmi table, which will be used to identify a section.
            /// </summary>
            public string Section
            {
                get { return _section; }
                set
                {
                    _section = value;
                    RaisePropertyChanged("Section");
                }
            }

            /// <summary>
            /// The value binding with hmi table, which will be used to define height.
            /// </summary>
            public double Height
            {
                get { return _height; }
                set
                {

                    // No equality check: even setting the same height raises Height and so runs
                    // the recalculation and a full refresh.
                    _height = value;
                    RaisePropertyChanged("Height");
                }
            }

            private double _rBGASub = 0;

            /// <summary>
            /// Excluded from XML, so this result is not saved and is zero after reload until it is
            /// recalculated.
            /// </summary>
            [XmlIgnore]
            public double RBGASub
            {
                get { return _rBGASub; }
                set
                {

                    _rBGASub = value;
                    RaisePropertyChanged("RBGASub");
                }
            }


            private double _rBGlCoGASub = 0;
            [XmlIgnore]
            public double RBGLCoGASub
            {
                get { return _rBGlCoGASub; }
                set
                {

                    _rBGlCoGASub = value;
                    RaisePropertyChanged("RBGLCoGASub");
                }
            }

            private double _rBGmb = 0;
            [XmlIgnore]
            public double RBGMb
            {
                get { return _rBGmb; }
                set
                {

                    _rBGmb = value;
                    RaisePropertyChanged("RBGMb");
                }
            }

            /// <summary>
            /// The marker used to identify or mark if a value has changed.
            /// </summary>
            [XmlIgnore]
            public bool Marker { get; set; }
        }
    }
}
