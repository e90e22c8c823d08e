/*
 * Wraps one Protocol as a function node in a machinery function template. Names, description,
 * icon, historical flag and occurrence limit are all read from and written to fields of that
 * protocol. Child functions are the protocol's Steps, wrapped on demand, so a wrapper holds no
 * state of its own beyond the protocol and IsExpanded. The icon is a referred protocol that itself
 * refers to one named "IconLibrary".
 */
namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    using GALDALOR.BRIX.BRUM;
    using System;
    using System.Collections.Generic;

    public class MachineryFunctionInTemplate : BiznissObject
    {
        private readonly Protocol _templatefunction;

        /// <summary>
        /// Creates a protocol named by a fresh GUID string and links the shared
        /// "FunctionInTemplate" protocol to it. The names are set only after _templatefunction
        /// exists, because both setters do nothing while it is null.
        /// </summary>
        public MachineryFunctionInTemplate(string longname, string shortname)
        {
            var functionIconProtocol = Protocol.GetProtocol("FunctionInTemplate", _bt.UnitOfWork);
            _templatefunction = new Protocol(Guid.NewGuid().ToString(), _bt.UnitOfWork);

            _templatefunction.AddReferredProtocol(functionIconProtocol);

            LongName = longname;
            ShortName = shortname;
        }

        /// <summary>
        /// With a null protocol, the null-checked properties return "", Guid.Empty or false.
        /// </summary>
        public MachineryFunctionInTemplate(Protocol p)
        {
            _templatefunction = p;
        }

        /// <summary>
        /// Stored in the protocol's EvenShorterName, not its ShortName.
        /// </summary>
        public string ShortName
        {
            get
            {
                return _templatefunction == null ? "" : _templatefunction.EvenShorterName;
            }

            set
            {
                if (_templatefunction != null)
                {
                    _templatefunction.EvenShorterName = value;
                }
            }
        }

        /// <summary>
        /// Stored in the protocol's ShortName.
        /// </summary>
        public string LongName
        {
            get
            {
                return _templatefunction == null ? "" : _templatefunction.ShortName;
            }

            set
            {
                if (_templatefunction != null)
                {
                    _templatefunction.ShortName = value;
                }
            }
        }

        /// <summary>
        /// Short name, an "i" marker when AllowMultiple is set, a space and the long name, then
        /// trimmed. For example "P", multiple and "Pump" give "Pi Pump", while an empty short name
        /// without the marker gives "Pump".
        /// </summary>
        public string ShortAndLongName
        {
            get
            {
                var name = _templatefunction.EvenShorterName;
                if (AllowMultiple)
                {
                    name += "i";
                }
                name += " " + _templatefunction.ShortName;
                return name.Trim();
            }
        }

        public string Description
        {
            get
            {
                return _templatefunction == null ? "" : _templatefunction.Description;
            }

            set
            {
                if (_templatefunction != null)
                {
                    _templatefunction.Description = value;
                }
            }
        }

        /// <summary>
        /// Returns the first referred protocol that itself refers to any protocol named
        /// "IconLibrary", wrapped as an IconLibraryItem, or null.
        /// </summary>
        public IconLibraryItem Icon
        {
            get
            {
                foreach (var protocol in _templatefunction.ReferredProtocols.Values)
                {
                    foreach (var referredProtocol in protocol.ReferredProtocols.Values)
                    {
                        if (referredProtocol.Name == "IconLibrary")
                        {
                            return new IconLibraryItem(protocol);
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// A null icon changes nothing. The old icon protocol drops this function from its Steps
        /// and loses its reference before the new one is added, so the Icon getter, which returns
        /// the first match, finds the new icon.
        /// </summary>
        public void SetIcon(IconLibraryItem icon)
        {
            if (icon == null) return;
            
            // FunctionInTemplate
            var referredProtocol = GetReferredIconProtocol(_templatefunction);
            if (referredProtocol != null)
            {
                referredProtocol.Steps.Remove(_templatefunction.Oid);
                RemoveIconReference(_templatefunction);
            }

            _templatefunction.AddReferredProtocol(icon.Protocol);
        }
        /// <summary>
        /// Get the FunctionInTemplate thats referred in the Icon attribute (FunctionInTemplate -> IconLibrary -> FunctionInTemplate)
        /// </summary>
        /// <returns></returns>
        private Protocol GetReferredIconProtocol(Protocol p)
        {
            // A candidate must refer to exactly one protocol, named "IconLibrary", and hold this
            // function in its Steps by reference identity. index1 tracks the candidate's position,
            // and the first hit stops both loops.
            var index1 = -1;
            var index2 = 0;
            var hasBeenFound = false;
            foreach (var referred in _templatefunction.ReferredProtocols.Items)
            {
                index1++;
                if (referred.ReferredProtocols.Count == 1 && referred.ReferredProtocols.Items[0].Name == "IconLibrary")
                {
                    foreach (var step in referred.Steps.Items)
                    {
                        // compare object references to get a match
                        if (step == _templatefunction)
                        {
                            hasBeenFound = true;
                            break;
                        }
                        index2++;
                    }
                }
                if (hasBeenFound)
                {
                    break;
                }
            }
            return hasBeenFound ? _templatefunction.ReferredProtocols.Items[index1] : null;
        }
        /// <summary>
        /// Keeps the Oid of the last matching referred protocol, with Guid.Empty meaning none, and
        /// removes only that one reference.
        /// </summary>
        private void RemoveIconReference(Protocol p)
        {
            Guid key = Guid.Empty;
            foreach (var iconFunction in p.ReferredProtocols.Items)
            {
                if (iconFunction.ReferredProtocols.Items.Count == 1 && iconFunction.ReferredProtocols.Items[0].Name == "IconLibrary")
                {
                    key = iconFunction.Oid;
                }
            }
            if (key != System.Guid.Empty)
            {
                p.ReferredProtocols.Remove(key);
            }
        }

        /// <summary>
        /// Historical steps are left out, and the rest are sorted by ShortName with culture-aware
        /// CompareTo.
        /// </summary>
        public List<MachineryFunctionInTemplate> Children
        {
            get
            {
                var functions = new List<MachineryFunctionInTemplate>();
                foreach (var f in _templatefunction.Steps.Values)
                {
                    var child = new MachineryFunctionInTemplate(f);
                    if (!child.Historical)
                    {
                        functions.Add(child);
                    }
                }
                functions.Sort((f1, f2) => f1.ShortName.CompareTo(f2.ShortName));
                return functions;
            }
        }

        /// <summary>
        /// Any MaxOccurs other than 0 reads as true; the setter writes only 1 or 0.
        /// </summary>
        public bool AllowMultiple
        {
            get
            {
                if (_templatefunction.ProtocolOccurrence.MaxOccurs != 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (value == true)
                {
                    _templatefunction.ProtocolOccurrence.MaxOccurs = 1;
                }
                else
                {
                    _templatefunction.ProtocolOccurrence.MaxOccurs = 0;
                }
            }
        }

        public Protocol Protocol
        {
            get { return _templatefunction; }
        }

        /// <summary>
        /// Counts historical steps as well, so it can exceed Children.Count.
        /// </summary>
        public int NumberOfChildren
        {
            get
            {
                return _templatefunction.Steps.Count;
            }
        }

        /// <summary>
        /// Adds the child as a step and adds the "FunctionInTemplate" reference again on every
        /// call.
        /// </summary>
        public void AddPart(MachineryFunctionInTemplate child)
        {
            _templatefunction.AddStep(child.Protocol);
            var fProtocol = Protocol.GetProtocol("FunctionInTemplate", _bt.UnitOfWork);
            _templatefunction.AddReferredProtocol(fProtocol);
        }

        public bool IsExpanded { get; set; }

        /// <summary>
        /// Returns the same list as the Children getter.
        /// </summary>
        public List<MachineryFunctionInTemplate> Functions()
        {
            return Children;
        }

        public Guid OID
        {
            get
            {
                return _templatefunction == null ? Guid.Empty : _templatefunction.Oid;
            }
        }

        /// <summary>
        /// Kept as text in Code: bool.ToString() writes "True" or "False", and only the exact
        /// "True" reads as historical.
        /// </summary>
        public bool Historical
        {
            get
            {
                if (_templatefunction != null && _templatefunction.Code == "True")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (_templatefunction != null)
                {
                    _templatefunction.Code = value.ToString();
                }
            }
        }
    }
}
