// Stand-in for the BRIX COM type libraries (tool container ActiveX, PMA model, XML parser, registry and
// service provider interops), which can't be had: the interfaces and classes the toolbox host calls.
// The COM classes behave as on a machine where the servers are not registered: creating one fails
// with REGDB_E_CLASSNOTREG, which the callers catch.
using System.Runtime.InteropServices;

namespace Interop.BxTLToolContainer
{
	public interface IBxTLToolContainerCtrl
	{
		object RootView { get; set; }
		object IsNavigator { get; set; }
	}

	public interface _BxTLToolContainerCtrlEvents { }
}

namespace BxComInterop
{
	internal static class ComServer
	{
		public static COMException NotRegistered(string progId)
		{
			return new COMException("The COM class " + progId + " is not registered.", unchecked((int)0x80040154));
		}
	}
}

namespace IPMBA
{
	public interface IPMModelManager
	{
		IPMDictionary Packages { get; }
		IPMViewContainer get_Package(string name);
		IPMViewContainer CreatePackage(string name);
		IPMViewContainer LoadPackage(string fileName);
		void SavePackage(string fileName);
		void ClosePackage(string fileName);
	}

	public interface IPMModelManagerProxy
	{
		IPMModelManager GetModelManager(string name);
		void AddEventCategory(string category);
	}

	public interface IPMElement
	{
		IPMDictionary Properties { get; }
		object GetPropVal(string name);
		void SetPropVal(string name, object value);
		IPMView GetView();
	}

	public interface IPMElementID
	{
		object ElementID { get; }
		string Name { get; set; }
	}

	public interface IPMElementContainer
	{
		IPMElement GetElementByID(string id);
	}

	public interface IPMElementProxy
	{
		IPMElement LinkedElement { get; set; }
		int BubbleEvents { get; set; }
	}

	public interface IPMView
	{
		IPMDictionary ViewAgents { get; }
		IPMElementContainer GetElements();
	}

	public interface IPMViewEdit
	{
		IPMElement CreateElement(IPMElement parent, string progId, string name, int flags);
		void AddViewAgent(string agent);
		void ActivateViewAgent(string agent);
	}

	public interface IPMViewContainer
	{
		IPMDictionary Views { get; }
		IPMView get_View(string name);
		IPMView CreateView(string name, string title);
		void DestroyView(string name);
	}

	public interface IPMVisual
	{
		string EditorClass { get; set; }
	}

	public interface IPMDictionary : System.Collections.IEnumerable
	{
		int Count { get; }
		IPMDictionaryIterator Enumerate();
		object Item(object key);
	}

	public interface IPMDictionaryIterator
	{
		int CountItems { get; }
		object GetFirstItem(ref string key);
		object GetNextItem(ref string key);
	}

	public interface IPMProperty
	{
		object varValue { get; set; }
	}

	public interface IBxESEventSource
	{
		void FireEvent(string eventCategory, int eventType, object eventInfo);
	}

	public interface IBxDpcContext { }
}

namespace IBxServiceProviderLib
{
	public interface IBxServiceProvider
	{
		object get_Service(string name);
	}

	public interface IBxServiceRegister
	{
		bool IsServiceRegistered(string name);
		void RegisterServiceInstance(string name, string progId, object instance);
	}
}

namespace IBxRegistryLib
{
	public interface IBxRegistry
	{
		string GetString(string section, string key, string defaultValue);
	}

	public interface IBxRegistrySetup
	{
		void AddApplicationDomain(string name, string value);
	}

	public interface IBxResource
	{
		stdole.StdPicture GetPicture(string name, bool large);
	}

	public interface IBxResourceSetup
	{
		string IconDir { get; set; }
	}
}

namespace IBxXML
{
	public interface IBxXMLTransform
	{
		object LoadXMLFile(string fileName);
		void SaveXMLFile(string fileName, object viewContainer);
	}
}

namespace Interop.BxXML
{
	/// <summary>
	/// The constructor always throws here, and so does each member, like the other three classes
	/// after it. The real interop classes instead create the COM object through COM activation when
	/// the server is registered, and their calls reach that object.
	/// </summary>
	public class BxXMLPMAParserClass : IBxXML.IBxXMLTransform
	{
		public BxXMLPMAParserClass() { throw BxComInterop.ComServer.NotRegistered("Bx.XMLPMAParser"); }
		public object LoadXMLFile(string fileName) { throw BxComInterop.ComServer.NotRegistered("Bx.XMLPMAParser"); }
		public void SaveXMLFile(string fileName, object viewContainer) { throw BxComInterop.ComServer.NotRegistered("Bx.XMLPMAParser"); }
	}
}

namespace Interop.NaPMManager
{
	public class NaPMModelManagerProxyClass : IPMBA.IPMModelManagerProxy
	{
		public NaPMModelManagerProxyClass() { throw BxComInterop.ComServer.NotRegistered("Na.PMModelManagerProxy"); }
		public IPMBA.IPMModelManager GetModelManager(string name) { throw BxComInterop.ComServer.NotRegistered("Na.PMModelManagerProxy"); }
		public void AddEventCategory(string category) { throw BxComInterop.ComServer.NotRegistered("Na.PMModelManagerProxy"); }
	}
}

namespace Interop.BxServiceProvider
{
	public class BxBAServiceProviderClass : IBxServiceProviderLib.IBxServiceProvider
	{
		public BxBAServiceProviderClass() { throw BxComInterop.ComServer.NotRegistered("Bx.BAServiceProvider"); }
		public object get_Service(string name) { throw BxComInterop.ComServer.NotRegistered("Bx.BAServiceProvider"); }
	}
}

namespace Interop.BxRegistry
{
	public class BxRegistryServiceClass : IBxRegistryLib.IBxRegistry
	{
		public BxRegistryServiceClass() { throw BxComInterop.ComServer.NotRegistered("Bx.RegistryService"); }
		public string GetString(string section, string key, string defaultValue) { throw BxComInterop.ComServer.NotRegistered("Bx.RegistryService"); }
	}
}
