using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Xml.Schema;
using System.Reflection;
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules.Design
{
	/// <summary>
	/// Keeps the loaded rule interfaces, resolves type names across them, and relays their change
	/// events to its own subscribers.
	/// </summary>
	public class RuleInterfaceManager
	{
		/// <summary>
		/// Raised when a type of one of the managed interfaces is modified
		/// </summary>
		public event ItemModified<RuleInterfaceType> InterfaceTypeModifiedEvent;

		/// <summary>
		/// Raised when one of the managed interfaces is modified
		/// </summary>
		public event ContainerModified<RuleInterface, RuleInterfaceType> InterfaceModifiedEvent;

		public RuleInterfaceManager()
		{
			// The forwarding delegates are stored so the same instances can be removed from child
			// events later.
			_interfaces = new List<RuleInterface>();

			// Hook up delegates for passing  events from our 
			// RuleInterfaceTypes and RuleInterface event signals
			_interfaceModifiedEvent = new ContainerModified<RuleInterface,RuleInterfaceType>(
				this.handle_InterfaceModifiedEvent);

			_interfaceTypeModifiedEvent = new ItemModified<RuleInterfaceType>(
				this.handle_InterfaceTypeModifiedEvent);

		}




		/// <summary>
		/// Destructor destroy property, needed to ensure we unsubscribe to 
		/// the children's events when we are going down.
		/// </summary>
		~RuleInterfaceManager()
		{
			// Detaches from every child interface still in the list when the manager is finalized.
			_UnsubsribeAllChildEvents();
		}

		/// <summary>
		/// Temporary home for RuleInterface subsystem used only
		/// for design of BRIX Rule Interfaces and code generation
		/// </summary>
		public string RuleInterfaceAssemblyDirectory
		{
			get; set;
		}


        /// <summary>
        /// Load a Rule interface file from a large XML file.  You must pass 
        /// the full path to open the file.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public RuleInterface LoadInterfaceFromFile(string path)
        {
            // The schema comes from an embedded resource; a missing resource throws
            // ApplicationException before the file is opened.
            XmlSchemaSet xsdSet = new XmlSchemaSet();
            XmlReader xsdReader = GetEmbeddedXSD();
            xsdSet.Add(null, xsdReader);

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            settings.Schemas = xsdSet;
            // ValidationCallBack throws, so the first schema error aborts Load with
            // ApplicationException and nothing is registered.
            settings.ValidationEventHandler +=
                new ValidationEventHandler(ValidationCallBack);

            // Create the XmlReader object.
            XmlReader reader = XmlReader.Create(path, settings);

            // Parse the file. 
            XmlDocument document = new XmlDocument();
            document.Load(reader);
            reader.Close();

            // LoadInterfaceFromXml already registers the interface and raises Loaded before the
            // path and name below are set.
            RuleInterface ri = LoadInterfaceFromXml(document);
            if (ri != null)
            {
                ri.InterfaceState = RulebaseState.Loading;
                ri.InterfaceFilePath = path;
                ri.FileName = @Path.GetFileName(path);
                // A nameless interface takes its name from the file name, made a legal token; e.g.
                // "my rules.xml" yields a token built from "my rules".
                if (String.IsNullOrEmpty(ri.Name))
                    ri.Name = BRIXToken.MakeLegalToken(@Path.GetFileNameWithoutExtension(ri.FileName));


                ri.InterfaceState = RulebaseState.Initialized;

            }

            return ri;
        }

		/// <summary>
		/// This static method returns a boolean if the file is not valid or not
		/// </summary>
		/// <param name="path"></param>
		/// <param name="validationMsg"></param>
		/// <returns></returns>
		public static bool ValidateXML(string path, out string validationMsg)
		{
			bool result = true;
			validationMsg = String.Empty;


			XmlSchemaSet xsdSet = new XmlSchemaSet();
			XmlReader xsdReader = GetEmbeddedXSD();
			xsdSet.Add(null, xsdReader);

			XmlReaderSettings settings = new XmlReaderSettings();
			settings.ValidationType = ValidationType.Schema;
			settings.Schemas = xsdSet;

			string msg = String.Empty;

			settings.ValidationEventHandler +=
				delegate(object o, ValidationEventArgs e)
				{
					result = false;
					msg += e.Message + Environment.NewLine;
				};

			// Create the XmlReader object.
			XmlReader reader = XmlReader.Create(path, settings);

			// Parse the file. 
			XmlDocument document = new XmlDocument();
			document.Load(reader);
			reader.Close();

			if (!result)
				validationMsg = msg;

			return result;
		}

        /// <summary>
        /// Load the interface from a XML Document lready captured in an XmlDocument
        /// object.  This method will normalize the definition collections only.
        /// After all interfaces have been loaded a call to ValidateAllInterfaces
        /// is needed to validate the interface is complete.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public RuleInterface LoadInterfaceFromXml(XmlDocument doc)
        {
            XmlNode interfaceNode = doc.SelectSingleNode("/RuleInterface/interface");

            RuleInterface ruleInterface = new RuleInterface();
            ruleInterface.LoadInterfaceFromDOM(interfaceNode);

            // Every call adds a new entry even if the same document was loaded before; duplicates
            // are not detected.
            _interfaces.Add(ruleInterface);  // Register it with the interface manager
            ruleInterface.InterfaceState = RulebaseState.Initialized;

            _SubscribeToChildEvents(ruleInterface);
            // Events stay suppressed until the first interface is loaded or created; from then on
            // they are always forwarded.
            this._triggerEvents = true;

            this.Fire_InterfaceModifiedEvent(ruleInterface,
                new ContainerEventArgs<RuleInterface, RuleInterfaceType>(
                ruleInterface, ContainerEventTypes.ContainerLoaded));

            return ruleInterface;
        }


		/// <summary>
		/// A List of the RuleInterfaces loaded.
		/// </summary>
		public IList<RuleInterface> Interfaces
		{
			get
			{
				return _interfaces;
			}
		}

		/// <summary>
		/// Search the interfaces registered in the mananger
		/// looking for the type specified.
		/// </summary>
		/// <param name="typeName"></param>
		/// <returns></returns>
		public bool HasInterfaceType(string typeName)
		{
			foreach (RuleInterface ri in Interfaces)
			{
				if (ri.Types.ContainsKey(typeName))
					return true;
			}

			return false;
		}


		/// <summary>
		/// Search the interfaces registered in the mananger
		/// looking for the type specified.
		/// </summary>
		/// <param name="typeName"></param>
		/// <returns></returns>
		public bool HasInterfaceClass(string typeName)
		{
			RuleInterfaceType iType = GetInterfaceType(typeName);
			
			return (iType is RuleInterfaceClass);
		}




		/// <summary>
		/// Return an interface definition based on a name.
		/// </summary>
		/// <param name="typeName"></param>
		/// <returns></returns>
		/// <remarks>
		/// Previously, a strong typed accessors were available because the tooling
		/// probed intererfaces based on their purpose.	 Now, all interfaces inherit the
		/// same interface, bubbing up the RuleInterfaceTypes when a "STAR" import is discovered.
		/// Those type are then probed instead.
		/// </remarks>
		public RuleInterfaceType GetInterfaceType(string typeName)
		{
			// First match wins: when several interfaces define the same type name, the one loaded
			// earliest is returned. Null when none has it.
			foreach (RuleInterface ri in Interfaces)
			{
				if (ri.Types.ContainsKey(typeName))
					return ri.Types[typeName];
			}

			return null;
		}



		/// <summary>
		/// Save a rule interface
		/// </summary>
		public void SaveInterface(RuleInterface ruleInterface, String fileName)
		{
			SaveInterface(InterfaceFormat.RuleInterfaceXML, ruleInterface, fileName);
		}

		/// <summary>
		/// Save the given interface in the given format.
		/// If Source is set, we will generate other files
		/// like the .cs/.cpp file in the same directory as the
		/// dependent
		/// </summary>
		/// <param name="format"></param>
		/// <param name="ruleInterface"></param>
		/// <param name="filename"></param>
		public void SaveInterface(InterfaceFormat format, RuleInterface ruleInterface, String filename)
		{
			ruleInterface.Save(format, filename);
		}

        /// <summary>
        /// Throwing here makes any schema warning or error fatal to loading.
        /// </summary>
        private static void ValidationCallBack(object sender, ValidationEventArgs e)
        {
            throw new ApplicationException(e.Message);
        }


		/// <summary>
		/// Create a brand new interface. Actually, this doesn't just create a simple
		/// new class.  It also creates the requisite common types, which are part
		/// of any RuleInterface - the Vardec and Probe types.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public RuleInterface CreateInterface(string name, string filePath)
		{
			// The new interface is registered, subscribed and announced with Created the same way
			// a loaded one is.
			RuleInterface result = new RuleInterface(name, filePath, "");

			// Add the new interface to the list interfaces already created
			_interfaces.Add(result);
			result.InterfaceState = RulebaseState.Initialized;

			// Subscribe to events from our child interfaces
			_SubscribeToChildEvents(result);

			// Make the interface known
			this._triggerEvents = true;
			this.Fire_InterfaceModifiedEvent(
				result,
				new ContainerEventArgs<RuleInterface, RuleInterfaceType>(
				result, ContainerEventTypes.ContainerCreated));


			return result;
		}

		/// <summary>
		/// Unload a particular rule interface
		/// </summary>
		/// <param name="ruleInterface"></param>
		/// <remarks>
		/// The logic here is focusing on removing the module scope
		/// interface from the collection, assuming that it is dead after
		/// that.
		/// </remarks>
		public void UnloadInterface(RuleInterface ruleInterface)
		{
			// Removes only from the list; the child's events stay subscribed to this manager.
			if (_interfaces.Contains(ruleInterface))
				_interfaces.Remove(ruleInterface);
		}

		public void UnloadAllInterfaces()
		{
			// Unsubscribe to all our interface events
			_UnsubsribeAllChildEvents();

			// Close all the interfaces in the manager
			_interfaces.Clear();
		}


		/// <summary>
		/// Validate the whole collection of interfaces
		/// </summary>
		/// <param name="forceValidation"></param>
		public bool ValidateAllInterfaces(bool forceValidation)
		{
			bool valid = true;

			// Every interface is validated even after one fails; each failing one raises an Edited
			// event.
			foreach (RuleInterface ruleInterface in _interfaces)
			{
				if (!ruleInterface.Validate(forceValidation))
				{
					valid = false;
					Fire_InterfaceModifiedEvent(
						ruleInterface,
						new ContainerEventArgs<RuleInterface, RuleInterfaceType>(
						ruleInterface, ContainerEventTypes.ContainerModified));
				}
			}

			return valid;
		}


		#region Event Handlers


		/// <summary>
		/// Handle a forwarded event from our children
		/// </summary>
		/// <param name="interfaceType"></param>
		void handle_InterfaceTypeModifiedEvent(
			RuleInterfaceType interfaceType,
			ItemEventArgs<RuleInterfaceType> eventInfo)
		{
			if (_triggerEvents)
				this.Fire_InterfaceTypeModifiedEvent(interfaceType, eventInfo);
		}

		/// <summary>
		///  Handle a forwarded event from our children
		/// </summary>
		/// <param name="container"></param>
		/// <param name="eventInfo"></param>
		void handle_InterfaceModifiedEvent(
			RuleInterface container,
			ContainerEventArgs<RuleInterface, RuleInterfaceType> eventInfo)
		{
			// Child events are forwarded only after the first load or create has switched events
			// on.
			if(_triggerEvents)	// Hmmm - we don't really need this right now since we are doing only raw Loads not Edits
				this.Fire_InterfaceModifiedEvent(container, eventInfo);

		}

		/// <summary>
		/// Fire the event if we have a interested subscriber
		/// </summary>
		/// <param name="container"></param>
		/// <param name="eventInfo"></param>
		private void Fire_InterfaceModifiedEvent(
			RuleInterface container,
			ContainerEventArgs<RuleInterface, RuleInterfaceType> eventInfo)
		{

			if (_triggerEvents && InterfaceModifiedEvent != null)
				InterfaceModifiedEvent(container, eventInfo);

		}

		private void Fire_InterfaceTypeModifiedEvent(RuleInterfaceType interfaceType, ItemEventArgs<RuleInterfaceType> eventInfo)
		{
			if (_triggerEvents && InterfaceTypeModifiedEvent != null)
				InterfaceTypeModifiedEvent(interfaceType, eventInfo);
		}	// Fire an event

		private void _SubscribeToChildEvents(RuleInterface ruleInterface)
		{
			ruleInterface.InterfaceModifiedEvent += _interfaceModifiedEvent;
			ruleInterface.InterfaceTypeModifiedEvent += _interfaceTypeModifiedEvent;
		}

		private void _UnsubscribeChildEvents(RuleInterface ruleInterface)
		{
			ruleInterface.InterfaceModifiedEvent -= _interfaceModifiedEvent;
			ruleInterface.InterfaceTypeModifiedEvent -= _interfaceTypeModifiedEvent;
		}

		private void _UnsubsribeAllChildEvents()
		{
			foreach (RuleInterface ri in _interfaces)
			{
				_UnsubscribeChildEvents(ri);
			}
		}

		#endregion

		#region Loading Interface
		/// <summary>
		/// Provide the embedded XSD for the RuleInterface component
		/// Note: This is developed so it can be moved into the BRIX 4.5 dll.
		/// Here, it is in the design code assembly.
		/// </summary>
		/// <returns>XmlReader containing the XML for Schema</returns>
		private static XmlReader GetEmbeddedXSD()
		{
			//Sanity Check: Make sure the string is correct
			Assembly designAssembly = Assembly.GetExecutingAssembly();
			// Must match the embedded resource name of the executing assembly exactly, including
			// the namespace path.
			string xsdResourceName = "GALDALOR.BRIX.Rules.Design.InterfaceModelAccessors.RuleInterface.xsd";

			Stream xsdStream = designAssembly.GetManifestResourceStream(xsdResourceName);

			if (xsdStream == null)
				throw new ApplicationException(
				  "Could not find the embedded resource " +
				  "'" + xsdResourceName + "'"
				);

			TextReader tr = new StreamReader(xsdStream);
			XmlReader xsdReader = new XmlTextReader(tr);
			return xsdReader;
		}

		#endregion

		#region PrivateMembers

		private List<RuleInterface> _interfaces;

		private ContainerModified<RuleInterface,RuleInterfaceType> _interfaceModifiedEvent;
		private ItemModified<RuleInterfaceType> _interfaceTypeModifiedEvent;
		private bool _triggerEvents;
		#endregion
	}
}
