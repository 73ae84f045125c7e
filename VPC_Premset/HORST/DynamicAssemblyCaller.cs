/*
 * Wraps plugin user controls loaded from assemblies and calls their public methods by name through
 * reflection. AdditionalHorstUserControl keeps an assembly and its instance; when the instance is
 * a UserControl it also builds a tab page hosting it and a menu item. DynamicAssemblyCaller holds
 * a list of these wrappers. Each Execute overload resolves a plugin and type with GetClassParams,
 * picks a method with GetMethodInfo from the number of string arguments, invokes it and returns
 * its string[] result. Any failure is turned into a one-element array holding the exception
 * message, and Application.DoEvents keeps the UI responsive around each call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using de.belderio.AFS2;

namespace de.belderio.HORST
{
    public class AdditionalHorstUserControl
    {
        private Assembly assembly;
        private Object instance;
        private UserControl userCtrl;
        private TabPage tabPage;
        private bool userCtrlLoaded;
        private IHorstDynamicUserCtrl dynamicLibraryInterface;
        private ToolStripMenuItem menuItem;

        /// <summary>
        /// A UserControl instance must also implement IHorstDynamicUserCtrl, because its menu and
        /// tab captions are read without a null check. Any other instance leaves UserControlLoaded
        /// false and the tab page and menu item null.
        /// </summary>
        public AdditionalHorstUserControl(Assembly assembly, Object instance)
        {
            this.assembly = assembly;
            this.instance = instance; 

            userCtrl = instance as UserControl;
            if (userCtrl != null)
            {
                userCtrlLoaded = true;
                menuItem = new ToolStripMenuItem((instance as IHorstDynamicUserCtrl).MenuItemName);

                tabPage = new TabPage((instance as IHorstDynamicUserCtrl).TabPageName);
                // The plugin control becomes the tab page's child here, so a tab page built from
                // this wrapper shows the plugin.
                tabPage.Controls.Add(userCtrl);
            }
        }

        public Assembly Assembly   { get { return this.assembly;    } }
        public Object   Instance   { get { return this.instance;    } }

        public bool UserControlLoaded { get { return userCtrlLoaded; } }
        public UserControl UserControl { get { return this.userCtrl; } }
        public TabPage TabPage { get { return this.tabPage; } }
        public ToolStripMenuItem ToolStripMenuItem { get { return this.menuItem; } }
        /// <summary>
        /// Returns null when the instance does not implement IHorstDynamicUserCtrl.
        /// </summary>
        public IHorstDynamicUserCtrl IHorstDynamicUserCtrl { get { return this.instance as IHorstDynamicUserCtrl; } }
    }


    public class DynamicAssemblyCaller
    {
        /// <summary>
        /// GetClassParams walks this list in order, so the first entry whose interface name and
        /// type both match is used. The setter replaces the whole list.
        /// </summary>
        List<AdditionalHorstUserControl> additionalHorstUserControlList = new List<AdditionalHorstUserControl>();

        public DynamicAssemblyCaller() { }

        public List<AdditionalHorstUserControl> AdditionalHorstUserControls
        {
            get { return additionalHorstUserControlList; }
            set { additionalHorstUserControlList = value; }
        }


        /// <summary>
        /// Returns the first public method from GetMethods that has the given name and exactly
        /// numParams parameters. When numParams is above zero, only the first parameter must be a
        /// string and later ones are not checked; with zero it accepts the first name match without
        /// parameters. Example: "Set" with 2 matches Set(string, int) as well as Set(string,
        /// string). The method returns null when nothing fits.
        /// </summary>
        private MethodInfo GetMethodInfo(Type classType, string functionName, int numParams)
        {
            MethodInfo returnInfo = null;
            MethodInfo[] methodInfo = classType.GetMethods();
            foreach (MethodInfo info in methodInfo)
            {
                if (info.Name == functionName)
                {
                    ParameterInfo[] paramInfo = info.GetParameters();
                    if (paramInfo.Length == numParams)
                    {
                        if (numParams > 0)
                        {
                            if (paramInfo[0].ParameterType == typeof(string))
                            {
                                returnInfo = info;
                                break;
                            }

                        }
                        else
                        {
                            returnInfo = info;
                            break;
                        }
                    }
                }
            }

            return returnInfo;
        }




        /// <summary>
        /// Shared by all Execute overloads and overwritten on every call; it holds the last result
        /// returned.
        /// </summary>
        private string[] returnArray;
        /// <summary>
        /// Calls a parameterless method on the plugin registered under interfaceName. Errors never
        /// propagate: they come back as a single string holding the message.
        /// </summary>
        public string[] Execute(string interfaceName, string functionName)
        {
            Application.DoEvents();
            try
            {
                Application.DoEvents();

                Object classObj = null;
                Type classType = null;

                GetClassParams(interfaceName, functionName, ref classObj, ref classType);

                // A missing instance is tolerated only when the resolved type is named AFS2Caller.
                // Invoke then gets a null target, which reflection accepts only for static
                // methods.
                if (classObj == null || classType == null)
                {
                    if (classType == null || classType.Name != "AFS2Caller")
                    {
                        throw new Exception("No class object");
                    }
                }

                MethodInfo mi = GetMethodInfo(classType, functionName, 0);
                if (mi == null)
                {
                    throw new Exception("Method " + functionName + " not found");
                }

                object result = null;
                try
                {
                    result = mi.Invoke(classObj, new object[] {});
                }
                catch (Exception ex)
                {
                    // The rethrow reaches the outer catch. When the invoked method itself throws,
                    // reflection wraps it in a TargetInvocationException, so the returned message
                    // is the wrapper's, not the inner exception's.
                    throw ex;
                }
                // Only a string[] result is passed through. Null, void methods and any other
                // return type, for example an int 5, give an empty array.
                returnArray = result as string[];
                if (returnArray != null)
                {
                    string resultString = "";
                    for (int i = 0; i < returnArray.Length; i++)
                    {
                        resultString += returnArray[i] + ", ";
                    }
                    if (resultString.Length > 2)
                    {
                        resultString = resultString.Substring(0, resultString.Length - 2);
                    }
                }
                else
                {
                    returnArray = new string[0];
                }
                
                Application.DoEvents();
                return returnArray;
            }
            catch (Exception ex)
            {
                // A failure yields a one-element array, so a caller cannot tell it by shape from a
                // method that returns one string.
                return new string[] { ex.Message };
            }
        }

        /// <summary>
        /// Looks for a method whose single parameter is a string and passes data to it unchanged,
        /// including null.
        /// </summary>
        public string[] Execute(string interfaceName, string functionName, string data)
        {
            try
            {
                Application.DoEvents();

                Object classObj = null;
                Type classType = null;

                GetClassParams(interfaceName, functionName, ref classObj, ref classType);

                if (classObj == null || classType == null)
                {
                    if (classType == null || classType.Name != "AFS2Caller")
                    {
                        throw new Exception("No class object");
                    }
                }

                MethodInfo mi = GetMethodInfo(classType, functionName, 1);
                if (mi == null)
                {
                    throw new Exception("Method " + functionName + " not found");
                }

                object result = null;
                try
                {
                    result = mi.Invoke(classObj, new object[] { data });
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                returnArray = result as string[];
                if (returnArray != null)
                {
                    string resultString = "";
                    for (int i = 0; i < returnArray.Length; i++)
                    {
                        resultString += returnArray[i] + ", ";
                    }
                    if (resultString.Length > 2)
                    {
                        resultString = resultString.Substring(0, resultString.Length - 2);
                    }
                }
                else
                {
                    returnArray = new string[0];
                }

                Application.DoEvents();
                return returnArray;
            }
            catch (Exception ex)
            {
                return new string[] { ex.Message };
            }
        }

        private Object[] dataObj;
        /// <summary>
        /// The length of data selects the parameter count. Example: {"1", "a"} searches for a
        /// two-parameter method whose first parameter is a string. A null data array fails at
        /// data.Length, and the outer catch returns that message.
        /// </summary>
        public string[] Execute(string interfaceName, string functionName, string[] data)
        {
            try
            {
                Application.DoEvents();

                Object classObj = null;
                Type classType = null;

                GetClassParams(interfaceName, functionName, ref classObj, ref classType);

                if (classObj == null || classType == null)
                {
                    if (classType == null || classType.Name != "AFS2Caller")
                    {
                        throw new Exception("No class object");
                    }
                }

                if (classType.Name == "AFS2Caller")
                {
                    Console.WriteLine("AFS2Caller");
                }

                MethodInfo mi = GetMethodInfo(classType, functionName, data.Length);
                if (mi == null)
                {
                    Console.WriteLine("Method " + functionName + " not found");
                    throw new Exception("Method " + functionName + " not found");
                }

                // Each string becomes one argument in the same order, because Invoke takes the
                // arguments as an object array.
                dataObj = new object[data.Length];
                int i;
                for (i = 0; i < data.Length; i++)
                {
                    dataObj[i] = (Object)data[i];
                }

                string dataString = "";
                for (i = 0; i < data.Length; i++)
                {
                    dataString += data[i] + ", ";
                }
                if (dataString.Length >= 2)
                {
                    dataString = dataString.Substring(0, dataString.Length - 2);
                }

                object result = null;
                try
                {
                    Console.WriteLine("MethodInfo.Invoke:");
                    result = mi.Invoke(classObj, dataObj);
                    Console.WriteLine("MethodInfo.Invoke done");
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                returnArray = result as string[];
                if (returnArray != null)
                {
                    string resultString = "";
                    for (i = 0; i < returnArray.Length; i++)
                    {
                        resultString += returnArray[i] + ", ";
                    }
                    if (resultString.Length > 2)
                    {
                        resultString = resultString.Substring(0, resultString.Length - 2);
                    }
                }
                else
                {
                    returnArray = new string[0];
                }
                Application.DoEvents();
                return returnArray;
            }
            catch (Exception ex)
            {
                return new string[] { ex.Message };
            }
        }


        /// <summary>
        /// Compares interfaceName, ignoring case, with each plugin's PythonInterfaceName and takes
        /// that plugin's instance. It then searches the assembly's exported types for one whose
        /// name matches the control's Name property, ignoring case. A plugin without a UserControl
        /// or without the interface throws here, and the catch resets both outputs to null. When
        /// the name matches but no type does, classObj stays set, classType stays null and the
        /// search moves on to the next plugin.
        /// </summary>
        private void GetClassParams(string interfaceName, string functionName, ref Object classObj, ref Type classType)
        {
            try
            {
                string executingFile = Assembly.GetExecutingAssembly().Location;
                string currentPath = Path.GetDirectoryName(executingFile);
                foreach (AdditionalHorstUserControl aHuc in additionalHorstUserControlList)
                {
                    Assembly dllAssembly = aHuc.Assembly;
                    if (interfaceName.ToLower() == aHuc.IHorstDynamicUserCtrl.PythonInterfaceName.ToLower())
                    {
                        classObj = aHuc.Instance;
                        Type[] types = dllAssembly.GetExportedTypes();
                        foreach (Type type in types)
                        {
                            if (type.Name.ToLower() == aHuc.UserControl.Name.ToLower())
                            {
                                classType = type;
                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                classObj = null;
                classType = null;
            }
        }
    }
}
