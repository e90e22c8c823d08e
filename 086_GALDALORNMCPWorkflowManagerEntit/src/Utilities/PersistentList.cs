/*
 * Keeps a list of Guids and its text form, joined by "%%", in step with each other. Each
 * constructor builds the other form, and Merge rebuilds the text after a union.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Utilities
{
    public class PersistentList
    {
        const string DELIMIT = "%%";
        IList<Guid> pllist;
        string plstring;

        public PersistentList(IList<Guid> list)
        {
            pllist = list;
            plstring = this.ForString(pllist);
        }

        public PersistentList(string str)
        {
            plstring = str;
            pllist = this.ForList(str);
        }

        public IList<Guid> GetList()
        {
            return pllist;
        }
        public string GetString()
        {
            return plstring;
        }

        public PersistentList Merge(PersistentList pl2)
        {
            if (pl2 != null)
            {
                // The union keeps this list's order first and drops duplicate Guids from both
                // lists.
                pllist = Enumerable.ToList<Guid>(Enumerable.Union<Guid>(pllist, pl2.pllist));
                plstring = this.ForString(pllist);
            }
            return this;
        }

        private string ForString(IList<Guid> list)
        {
            String val = String.Empty;

            foreach (Guid plu in list)
            {
                val += plu.ToString() + DELIMIT;
            }

            // This drops the trailing "%%": [a, b] becomes "a%%b", and an empty list gives "".
            val = val.TrimEnd(new char[] { '%' });

            return val;
        }

        private IList<Guid> ForList(String str)
        {
            IList<Guid> list = new List<Guid>();

            if (!String.IsNullOrEmpty(str))
            {
                // Splitting on a single '%' and dropping empty entries turns "a%%b" into [a, b].
                // Each part must parse as a Guid, or the Guid constructor throws.
                String[] pls = str.Split(new char[] { '%' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (String pl in pls)
                {
                    list.Add(new Guid(pl));
                }
            }

            return list;

        }


    }
}
