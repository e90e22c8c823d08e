/*
 * Snapshot of a project's identity (name, responsible person, creation date) and its item counts,
 * which can be written to XML attributes and read back. LoadProjects accepts a "projects" root and
 * turns each child element into an instance via Parse, dropping any that fail. There are two
 * levels of comparison. IsTheSameProject matches identity only, while ==, != and Equals also
 * require equal counts, with Functions+Components treated as one total. Dates match by calendar
 * day, and responsible names match case-insensitively, with null and empty treated alike.
 */
using System;
using System.Collections.Generic;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.Xml.Linq;

namespace GALDALOR.NMCP.Server.EF.DataMigration
{
    class ComparableProject
    {
        /// <summary>
        /// Reachable only through CreatedDateString, and DateTime.MinValue until set. Assigning an
        /// unparsable string throws from FromDateString.
        /// </summary>
        private DateTime CreatedDate;

        public string Name { get; set; }

        public string Responsible { get; set; }

        /// <summary>
        /// The getter always emits "yyyy-MM-dd HH:mm:ss", and the setter parses with
        /// DateTime.TryParse, so a value written by one instance can be read back by another.
        /// </summary>
        public string CreatedDateString
        {
            get
            {
                return ToDateString(CreatedDate);
            }
            set
            {
                CreatedDate=FromDateString(value);
            }
        }

        public int Functions { get; set; }

        public int Components { get; set; }

        public int Calculations { get; set; }

        public int Drawings { get; set; }

        public int Attachments { get; set; }

        public int NauticusCalculations { get; set; }

        public int AttachmentCalculations { get; set; }

        public int LibraryCalculations { get; set; }

        /// <summary>
        /// Carries identity only; reading this form back leaves all counts at 0. A null Name or
        /// Responsible makes the XAttribute constructor throw.
        /// </summary>
        public XElement ToSimpleXElement()
        {
            XElement xelement = new XElement("project");
            xelement.Add(new XAttribute("name", Name));
            xelement.Add(new XAttribute("responsible", Responsible));
            xelement.Add(new XAttribute("createddate", CreatedDateString));
            return xelement;
        }

        /// <summary>
        /// Attribute names are the same ones Parse reads, so this output round-trips.
        /// </summary>
        public XElement ToCompleteXElement()
        {
            XElement xelement = new XElement("project");
            xelement.Add(new XAttribute("name", Name));
            xelement.Add(new XAttribute("responsible", Responsible));
            xelement.Add(new XAttribute("createddate", CreatedDateString));
            xelement.Add(new XAttribute("functions", Functions));
            xelement.Add(new XAttribute("drawings", Drawings));
            xelement.Add(new XAttribute("calculations", Calculations));
            xelement.Add(new XAttribute("nauticuscalculations", NauticusCalculations));
            xelement.Add(new XAttribute("librarycalculations", LibraryCalculations));
            xelement.Add(new XAttribute("attachmentcalculations", AttachmentCalculations));
            xelement.Add(new XAttribute("attachments", Attachments));
            xelement.Add(new XAttribute("components", Components));
            return xelement;
        }

        /// <summary>
        /// Returns null, not an empty list, when the document, its root or the "projects" root name
        /// is missing. Otherwise it returns a list, possibly empty, and child element names are not
        /// checked.
        /// </summary>
        public static IList<ComparableProject> LoadProjects(XDocument doc)
        {
            if (doc == null) return null;
            if (doc.Root == null) return null;
            // Comparing with "projects" means a name with no namespace, so a root element inside
            // an XML namespace is rejected.
            if (null == doc.Root.Name || doc.Root.Name != "projects") return null;

            List<ComparableProject> projects = new List<ComparableProject>();
            foreach (var x in doc.Root.Elements())
            {
                var project = Parse(x);
                if (project != null)
                {
                    projects.Add(project);
                }
            }
            return projects;
        }

        /// <summary>
        /// name, responsible and createddate are required: a missing one, or an unparsable date,
        /// throws, and the catch returns null. The count attributes are optional and stay 0 when
        /// absent.
        /// </summary>
        public static ComparableProject Parse(XElement xml)
        {
            try
            {
                ComparableProject project = new ComparableProject();
                project.Name = xml.Attribute("name").Value;
                project.Responsible = xml.Attribute("responsible").Value;
                project.CreatedDateString = xml.Attribute("createddate").Value;
                if (xml.Attribute("functions") != null)
                {
                    // An empty or non-numeric value, such as functions="", makes int.Parse throw,
                    // so the whole element parses to null.
                    project.Functions = int.Parse(xml.Attribute("functions").Value ?? "0");
                }
                if (xml.Attribute("calculations") != null)
                {
                    project.Calculations = int.Parse(xml.Attribute("calculations").Value ?? "0");
                }
                if (xml.Attribute("drawings") != null)
                {
                    project.Drawings = int.Parse(xml.Attribute("drawings").Value ?? "0");
                }
                if (xml.Attribute("attachments") != null)
                {
                    project.Attachments = int.Parse(xml.Attribute("attachments").Value ?? "0");
                }
                if (xml.Attribute("nauticuscalculations") != null)
                {
                    project.NauticusCalculations = int.Parse(xml.Attribute("nauticuscalculations").Value ?? "0");
                }
                if (xml.Attribute("librarycalculations") != null)
                {
                    project.LibraryCalculations = int.Parse(xml.Attribute("librarycalculations").Value ?? "0");
                }
                if (xml.Attribute("attachmentcalculations") != null)
                {
                    project.AttachmentCalculations = int.Parse(xml.Attribute("attachmentcalculations").Value ?? "0");
                }
                if (xml.Attribute("components") != null)
                {
                    project.Components = int.Parse(xml.Attribute("components").Value ?? "0");
                }

                return project;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Identity only, with counts ignored. Name must match exactly (ordinal, case-sensitive),
        /// Responsible ignoring case, and the date by day.
        /// </summary>
        public bool IsTheSameProject(ComparableProject other)
        {
            if (object.ReferenceEquals(this, other)) return true;
            if ((object)this == null || (object)other == null) return false;
            return (Name==other.Name)&&
                    ResponsibleEquals(Responsible,other.Responsible)&&
                    DateEquals(CreatedDate,other.CreatedDate);
        }

        /// <summary>
        /// Functions and Components are compared as a sum. Left 3+5 and right 4+4 both total 8, so
        /// those two fields do not make the projects differ.
        /// </summary>
        public static Boolean operator ==(ComparableProject left, ComparableProject right)
        {
            if (object.ReferenceEquals(left, right)) return true;
            if ((object)left == null || (object)right == null) return false;
            return (left.Name == right.Name)&&
                    ResponsibleEquals(left.Responsible,right.Responsible)&&
                    DateEquals(left.CreatedDate,right.CreatedDate)&&
                    (left.Functions+left.Components)==(right.Functions+right.Components)&&
                    left.Calculations==right.Calculations&&
                    left.Drawings==right.Drawings&&
                    left.Attachments==right.Attachments&&
                    left.NauticusCalculations==right.NauticusCalculations&&
                    left.LibraryCalculations==right.LibraryCalculations&&
                    left.AttachmentCalculations==right.AttachmentCalculations;
        }

        public static Boolean operator !=(ComparableProject left, ComparableProject right)
        {
            return !(left==right);
        }

        /// <summary>
        /// obj must be null or a ComparableProject; any other type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public override bool Equals(Object obj)
        {
            return this==(ComparableProject)obj;
        }

        /// <summary>
        /// Hashes only values that == also compares, normalized the same way: Responsible ignoring
        /// case, null as empty, the date cut to its day, and Functions+Components as one sum. Equal
        /// objects therefore get equal hashes even though some counts are left out.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = (Name ?? "").GetHashCode();
                hash = hash * 31 + StringComparer.OrdinalIgnoreCase.GetHashCode(Responsible ?? "");
                hash = hash * 31 + CreatedDate.Date.GetHashCode();
                hash = hash * 31 + (Functions + Components);
                hash = hash * 31 + Calculations;
                hash = hash * 31 + Drawings;
                hash = hash * 31 + Attachments;
                return hash;
            }
        }

        /// <summary>
        /// Only year, month and day are compared. 08:00 and 23:59 on the same day are equal.
        /// </summary>
        private static bool DateEquals(DateTime left, DateTime right)
        {
            return (left.Year==right.Year)&&
                    (left.Month==right.Month)&&
                    (left.Day==right.Day);
        }

        /// <summary>
        /// Null and empty both count as empty, so null matches "". Otherwise the comparison is
        /// ordinal and ignores case.
        /// </summary>
        private static bool ResponsibleEquals(string left, string right)
        {
            if (string.IsNullOrEmpty(left) && string.IsNullOrEmpty(right))
            {
                return true;
            }
            else if (string.Compare(left, right, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Parses with the current culture; failure throws a plain Exception, which Parse turns
        /// into a dropped element.
        /// </summary>
        private DateTime FromDateString(string datetimevalue)
        {
            DateTime result;
            if (DateTime.TryParse(datetimevalue, out result))
            {
                return result;
            }
            else
            {
                throw new Exception("Cannot parse a DateTime string " + datetimevalue + " to a valid DateTime object.");
            }
        }

        /// <summary>
        /// Uses a 24-hour clock and drops fractional seconds. This has no effect on equality,
        /// because DateEquals looks only at the day.
        /// </summary>
        private string ToDateString(DateTime dt)
        {
            return dt.ToString("yyyy-MM-dd HH:mm:ss");
        }

    }
}
