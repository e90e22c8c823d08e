using System;
using System.Runtime.InteropServices;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using IBxRegistryLib;
using IBxServiceProviderLib;
using IBxXML;
using IPMBA;
using System.Threading;
using System.Collections;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// Opens a package, reads or writes properties on one element, then closes it and releases
	/// everything. Each public call starts the registry and model manager services and finalises
	/// them again, so no COM reference is kept between calls.
	/// </summary>
	public class BxPKGUtil
	{
        private IPMModelManager m_ifModelManager = null;
        private IBxServiceProvider m_ifServiceProvider = null;
        private IBxRegistry m_ifRegistry = null;

        /// <summary>
        /// Does nothing once a model manager exists. A failure is only reported in a message box
        /// and leaves m_ifModelManager null.
        /// </summary>
        private void InitialisePMA()
        {
            if (m_ifModelManager != null) return;
            try
            {
                IPMModelManagerProxy proxy = new Interop.NaPMManager.NaPMModelManagerProxyClass();
                m_ifModelManager = proxy.GetModelManager(null);
            }
            catch (System.Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Unable to initialize the PMA in BRIX COM. Ensure that you have BRIX COM 01a or later installed\nException: " + e.Message,
                    "Fatal Error initializing BRIX COM");
            }
        }


        /// <summary>
        /// We intitialise the BRIX Registry service in C# - we assume that BXMSetup creates
        /// the registry key entries
        /// </summary>
        /// 
        private void InitialiseBRIX()
        {
            try
            {

                // The provider field serves as the initialised flag. The registry field is set in
                // the same pass.
                if (m_ifServiceProvider != null) return;

                m_ifServiceProvider = new Interop.BxServiceProvider.BxBAServiceProviderClass();
                IBxServiceRegister __ifRegister = (IBxServiceRegister)m_ifServiceProvider;

                // A registry service already registered with the provider is reused, not created
                // and set up again.
                if (__ifRegister.IsServiceRegistered("Registry"))
                {
                    // someone else did it - you can rely on their being a Registry Service
                    m_ifRegistry = (IBxRegistry)m_ifServiceProvider.get_Service("Registry");
                }
                else
                {

                    m_ifRegistry = new Interop.BxRegistry.BxRegistryServiceClass();
                    IBxRegistrySetup registrySetup = (IBxRegistrySetup)m_ifRegistry;

                    // Each key is a domain name and its value is that domain's default type name.
                    // All domains are added before the service is registered.
                    NameValueCollection namesDefaults = BxContext.GetBxRegistryDomains();
                    foreach (string rootKeyDefaultTypeName in namesDefaults)
                    {
                        registrySetup.AddApplicationDomain(rootKeyDefaultTypeName, namesDefaults[rootKeyDefaultTypeName]);
                    }

                    __ifRegister.RegisterServiceInstance("Registry", "Bx.RegistryService", m_ifRegistry);

                    // The Icon directory is a special case because many people not have this in the Registry
                    // if their environment is not "standard"
                    // If it is found, we pass it on to the Registry Service's resource setup

                    string iconDir = m_ifRegistry.GetString("Directories", "IconDir", "");
                    // override the default directory - provided that it was bxm setup
                    if (iconDir.Length > 0)
                    {
                        IBxResourceSetup resourceSetup = (IBxResourceSetup)m_ifRegistry;
                        resourceSetup.IconDir = iconDir;
                    }

                }
            }


            catch (System.Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Unable to initialize BRIX COM. Ensure that you have BRIX COM 01a or later installed\nException: " + e.Message,
                    "Fatal Error initializing BRIX COM");
            }
        }

       
        /// <summary>
        /// Releases the model manager first, then the registry and the provider, nulling each field
        /// so a retry skips what is already gone. There are at most 10 attempts with a 500 ms sleep
        /// after each failure, about 5 s in all. After that an ApplicationException names the
        /// package.
        /// </summary>
        private void FinaliseBRIXAndPMA(string packageName)
        {
            // This is the attempt limit, not a time.
            int delay = 10;
            // We need to do an explicit release in case of COM Problems, retrying a limited number of times
            bool __released = false;
            int __retryCount = 0;
            while (__released == false && __retryCount < delay)
            {
                try
                {

                    if (m_ifModelManager != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ifModelManager);
                        m_ifModelManager = null;
                    }

                    if (m_ifServiceProvider != null)
                    {
                        // The registry is released with the provider, whether it was created here
                        // or fetched from it.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ifRegistry);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ifServiceProvider);
                        m_ifRegistry = null;
                        m_ifServiceProvider = null;
                    }

                    __retryCount++;
                    __released = true;
                }
                catch
                {
                    __retryCount++;
                    Thread.Sleep(500);
                }
            }
            if (__released == false) throw new System.ApplicationException("Unable to finalise BRIX and PMA. The package " + packageName + " was not able to unload");
            
        
        }

        public BxPKGUtil()
        {
        }
        /// <summary>
        /// GetPMAPropertyValues. This will get the PMA properties from a view withinin a package (.bxm or .xml) file as described.
        /// </summary>
        /// <param name="fileName">The full path to the package file to be saved (create via BRIX Model Manager)</param>
        /// <param name="viewName">The view name in which to locate our choice of element</param>
        /// <param name="elementID">The element ID or null if the view is the result</param>
        /// <param name="propertyNames">A list of property names to get values from</param>
        /// <returns>The list of property names on the element</returns>
        public object[] GetPMAPropertiesValues(string fileName, string viewName, string elementID, string[] propertyNames)
        {
            ArrayList __propertyValues=new ArrayList();

            // Inputs are checked before any COM service starts, so a bad argument leaves nothing
            // to release.
            ValidatePMAPackageInputs(fileName, viewName, propertyNames);
            InitialiseBRIX();
            InitialisePMA();
            IPMViewContainer __vc=null;
            IPMView __elementView = null;
            IPMElement __element = null;
            IPMElementContainer __elementContainer = null;
           
            try
            {
                __vc = LoadPackage(fileName);
                __elementView = __vc.get_View(viewName);
                
                __element = null;
                __elementContainer = null;
                
                // A null or empty elementID means the view itself is read, cast to IPMElement.
                if (elementID == null || elementID.Length == 0)
                {
                    __element = (IPMElement)__elementView;
                }
                else
                {
                    __elementContainer = __elementView.GetElements();
                    __element = __elementContainer.GetElementByID(elementID);
                }

                // A missing element becomes an exception. The finally block still closes the
                // package and releases the objects.
                if (__element == null)
                {
                    throw new ApplicationException("Element named '" + elementID + "' not found in the view '" + viewName + "'");
                }

                for (int i = 0; i < propertyNames.Length; i++)
                {
                    string __propertyName = propertyNames[i];
                    object __propertyValue = null;
                    try
                    {
                       __propertyValue = __element.GetPropVal(__propertyName);
                    }
                    catch
                    {
                    }
                    // in many cases we'll be asking for properties that don't exist 
                    __propertyValues.Add(__propertyValue);
                }
            }
            finally
            {
                try
                {
                   
                    try
                    {
                        // A failed close is ignored so the releases below still run.
                        m_ifModelManager.ClosePackage(fileName);
                    }
                    catch
                    {
                       
                    }
                    // Released innermost first: element, then container, then view container.
                    if (__element != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(__element);
                    if (__elementContainer != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(__elementContainer);
                    if (__vc != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(__vc);
                    __element = null;
                    __elementContainer = null;
                    __vc = null;
                }
                finally
                {
                    // Runs even when closing or releasing throws, so the services are always
                    // finalised. If this throws, its exception replaces any earlier one.
                    FinaliseBRIXAndPMA(fileName);
               
                }

            }
            // ToArray(typeof(object)) returns an object[], so the cast always holds.
            return  (object[]) __propertyValues.ToArray(typeof(object));
        }

        /// <summary>
        /// GetPMAPropertyValue. This will get the PMA properties from a view withinin a package (.bxm or .xml) file as described.
        /// </summary>
        /// <param name="fileName">The full path to the package file to be saved (create via BRIX Model Manager)</param>
        /// <param name="viewName">The view name in which to locate our choice of element</param>
        /// <param name="elementID">The element ID or null if the view is the result</param>
        /// <param name="propertyName">The property name to get the value from</param>
        /// <returns>The property value on the element, or null</returns>
        public object GetPMAPropertyValue(string fileName, string viewName, string elementID, string propertyName)
        {
            string[] propertyNames = {propertyName};
            object [] __propertyValues = GetPMAPropertiesValues(fileName, viewName, elementID, propertyNames);
            // Exactly one entry comes back for the one name passed. It is null when the read
            // failed.
            if (__propertyValues.Length > 0) return __propertyValues[0];
            return null;
        }
        /// <summary>
        /// SetPMAProperties. This will set the PMA properties on a view withinin a package (.bxm or .xml) file as described.
        /// </summary>
        /// <param name="fileName">The full path to the package file to be saved (create via BRIX Model Manager)</param>
        /// <param name="viewName">The view name in which to locate our choice of element</param>
        /// <param name="elementID">The element ID or null if the view is the result</param>
        /// <param name="propertyNames">The property names to set</param>
        /// <param name="propertyValues">The property values tiye to set as value</param>
        public void SetPMAProperties(string fileName, string viewName, string elementID, string[] propertyNames, object[] propertyValues)
        {

            ValidatePMAPackageInputs(fileName, viewName, propertyNames);
            if (propertyValues == null) throw new ApplicationException("propertyValues must be set and contain information");
            // Names and values are paired by index, so 3 names need exactly 3 values.
            if (propertyNames.Length != propertyValues.Length) throw new ApplicationException("The propertyNames and propertyValues arrays must be of same length");
          
            InitialiseBRIX();
            InitialisePMA();

            IPMViewContainer __vc = null;
            IPMView __elementView = null;
            IPMElement __element = null;
            IPMElementContainer __elementContainer = null;
            try
            {
               
                __vc = LoadPackage(fileName);
                __elementView = __vc.get_View(viewName);

                __element = null;
                __elementContainer = null;
                if (elementID == null || elementID.Length == 0)
                {
                    __element = (IPMElement)__elementView;
                }
                else
                {
                    __elementContainer = __elementView.GetElements();
                    __element = __elementContainer.GetElementByID(elementID);
                }

                if (__element == null)
                {
                    throw new ApplicationException("Element named '" + elementID + "' not found in the view '" + viewName + "'");
                }

                for (int i = 0; i < propertyNames.Length; i++)
                {
                    string __propertyName = propertyNames[i];
                    object __propertyValue = propertyValues[i];
                   
                    __element.SetPropVal(__propertyName,__propertyValue);
                    
                }

                // Reached only after every value was set.
                SavePackage(__vc, fileName);
            }
            finally
            {
                try
                {
                    try
                    {
                        m_ifModelManager.ClosePackage(fileName);
                    }
                    catch
                    {
                       
                    }
                    if (__element != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(__element);
                    if (__elementContainer != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(__elementContainer);
                    if (__vc != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(__vc);
                    __element = null;
                    __elementContainer = null;
                    __vc = null;
                }
                finally
                {
                    FinaliseBRIXAndPMA(fileName);
                }
               
            }
        }

        /// <summary>
        /// SetPMAProperty. This will set a single PMA property on a view withinin a package (.bxm or .xml) file as described.
        /// </summary>
        /// <param name="fileName">The full path to the package file to be saved (create via BRIX Model Manager)</param>
        /// <param name="viewName">The view name in which to locate our choice of element</param>
        /// <param name="elementID">The element ID or null if the view is the result</param>
        /// <param name="propertyName">The property name to set</param>
        /// <param name="propertyValue">The value to set</param>
        public void SetPMAProperty(string fileName, string viewName, string elementID, string propertyName, object propertyValue)
        {
            // Wraps the single pair into one-element arrays for SetPMAProperties.
            string[] propertyNames = {propertyName};
            object [] propertyValues = {propertyValue};
            SetPMAProperties(fileName, viewName, elementID, propertyNames,  propertyValues);
        }

        /// <summary>
        /// Only checks that the file exists. Its format is decided later from the name's ending.
        /// </summary>
        private static void ValidatePMAPackageInputs(string fileName, string viewName, string[] propertyNames)
        {
            if (fileName == null || fileName.Length == 0 || viewName == null || viewName.Length == 0) throw new ApplicationException("fileName and viewName must be set.");
            if (System.IO.File.Exists(fileName) == false) throw new ApplicationException("The file '" + fileName + "' does not exist");
            if (propertyNames ==null || propertyNames.Length==0) throw new ApplicationException("propertyNames must be set and contain information");      
        }

        private IPMViewContainer LoadPackage(string fileName)
        {
           IPMViewContainer vc = null;
           // Any name ending in "xml", in any letter case, goes through the XML parser. The test
           // has no dot, so "model.bxml" counts as well. Every other name is loaded by the model
           // manager.
           if (fileName.ToLower().EndsWith("xml")) 
            {
                IBxXMLTransform __xmlParser = new Interop.BxXML.BxXMLPMAParserClass();
                object o = __xmlParser.LoadXMLFile(fileName);
                vc = (IPMViewContainer) o;
            }
            else vc = m_ifModelManager.LoadPackage(fileName);
            return vc;
        }

        /// <summary>
        /// Uses the same ending test as LoadPackage, so a package is written back the way it was
        /// read. The model manager path saves by file name and does not use vc.
        /// </summary>
        private void SavePackage(IPMViewContainer vc, string fileName)
        {
            if (fileName.ToLower().EndsWith("xml")) 
            {
                IBxXMLTransform __xmlParser = new Interop.BxXML.BxXMLPMAParserClass();
                __xmlParser.SaveXMLFile(fileName, vc);
            }
            else m_ifModelManager.SavePackage(fileName);
        }

        private IPMView GetView(IPMViewContainer vc, string viewName)
        {
            IPMView view=null;
            if (vc == null) return null;
            try
            {
                view = vc.get_View(viewName);
            }
            catch
            {
            }
            return view;
        }


    }
}
