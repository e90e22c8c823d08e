/*
 * Wraps a Protocol as a named machinery function template whose Steps are its function nodes.
 * Every stored template is a step of the shared "FunctionTemplate" protocol, which
 * LoadAllTemplatesFromDB reads through a new transaction. Description and DateModified share the
 * protocol's Description field through the nested Details class.
 */
namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    using GALDALOR.BRIX.BRUM;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    public class MachineryFunctionTemplate : BiznissObject
    {
        private readonly Protocol _protocol;

        /// <summary>
        /// The protocol's own name is a fresh GUID string; the readable name goes into ShortName.
        /// </summary>
        public MachineryFunctionTemplate(string name)
        {
            var templateIconProtocol = Protocol.GetProtocol("FunctionTemplate", _bt.UnitOfWork);
            _protocol = new Protocol(Guid.NewGuid().ToString(), _bt.UnitOfWork);
            Name = name;
            _protocol.AddReferredProtocol(templateIconProtocol);
        }

        private MachineryFunctionTemplate(Protocol p)
        {
            _protocol = p;
        }
        /// <summary>
        /// Load all templates defined in the database
        /// </summary>
        /// <returns></returns>
        public static BindingList<MachineryFunctionTemplate> LoadAllTemplatesFromDB()
        {
            // Sorting by Name, which turns a null ShortName into "Empty", happens before the
            // results are copied into the BindingList.
            var templates = new BindingList<MachineryFunctionTemplate>();
            var bt = new BiznissTransaction();

            var prot = Protocol.GetProtocol("FunctionTemplate", bt.UnitOfWork);
            var temp = prot.Steps.Items.Select(p => new MachineryFunctionTemplate(p)).ToList();
            temp.Sort((t1, t2) => t1.Name.CompareTo(t2.Name));
            foreach (var t in temp)
            {
                templates.Add(t);
            }
            return templates;
        }

        /// <summary>
        /// Adds the "FunctionTemplate" reference again on every call.
        /// </summary>
        public void AddPart(MachineryFunctionInTemplate child)
        {
            _protocol.AddStep(child.Protocol);
            var fProtocol = Protocol.GetProtocol("FunctionTemplate", _bt.UnitOfWork);
            _protocol.AddReferredProtocol(fProtocol);
        }

        public void Delete()
        {
            _protocol.Delete();
        }

        /// <summary>
        /// Historical steps are left out, and the rest are sorted by ShortName, as in
        /// MachineryFunctionInTemplate.Children.
        /// </summary>
        public List<MachineryFunctionInTemplate> Functions()
        {
            var functions = new List<MachineryFunctionInTemplate>();
            foreach (var step in _protocol.Steps.Items)
            {
                var child = new MachineryFunctionInTemplate(step);
                if (!child.Historical)
                {
                    functions.Add(child);
                }
            }

            functions.Sort((f1, f2) => f1.ShortName.CompareTo(f2.ShortName));

            return functions;
        }

        /// <summary>
        /// A new Employee is built on each read from the protocol's Uid.
        /// </summary>
        public Employee Responsible
        {
            get
            {
                return new Employee(_protocol.Uid);
            }
        }

        public string Name
        {
            get { return _protocol.ShortName ?? "Empty"; }
            set
            {
                _protocol.ShortName = value;
            }
        }

        /// <summary>
        /// Each set reads both slots from the current Description, changes one and writes both
        /// back, so the other slot is kept.
        /// </summary>
        public string Description
        {
            get
            {
                var temp = new Details(_protocol);
                return temp.Description;
            }
            set
            {
                var temp = new Details(_protocol) { Description = value };
                temp.Save();
            }
        }

        /// <summary>
        /// An empty stored value reads as the current time. The setter writes DateTime.ToString()
        /// and the getter parses with Convert.ToDateTime, both in the current culture.
        /// </summary>
        public DateTime DateModified
        {
            get
            {
                var temp = new Details(_protocol);
                return (temp.DateModified == "") ? DateTime.Now : Convert.ToDateTime(temp.DateModified);
            }
            set
            {
                var temp = new Details(_protocol) { DateModified = value.ToString() };
                temp.Save();
            }
        }

        /// <summary>
        /// Returns the raw ShortName, without the "Empty" fallback that Name uses.
        /// </summary>
        public override string ToString()
        {
            return _protocol.ShortName;
        }

        /// <summary>
        /// Slot 0 holds Description and slot 1 holds DateModified, both packed by DetailsBase into
        /// the protocol's Description.
        /// </summary>
        private class Details : DetailsBase
        {
            private readonly Protocol _template;

            public string Description
            {
                get { return GetString(0); }
                set { SetString(0, value); }
            }

            public string DateModified
            {
                get { return GetString(1); }
                set { SetString(1, value); }
            }

            public Details(Protocol temp)
            {
                _template = temp;
                SetItemCount(2);
                SetData(temp.Description);
            }
            public void Save()
            {
                _template.Description = GetData();
            }
        }
    }
}
