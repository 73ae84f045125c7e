/*
 * Keeps a table of up to ten cameras and reports plug events against its slot numbers. The
 * constructor registers a plug-and-play callback with the camera library, SearchForCameras fills
 * the table from the library's current camera list, and later plug notifications update it. Four
 * public arrays and a slot array of camera objects share one index, which is the cameraIndex
 * carried by CameraPlugEvent, and m_countCameras marks the next free slot.
 */
using System;
using de.belderio.VideoLibrary;
using de.belderio.VideoLibrary.Common;
using de.belderio.VPC14;

namespace de.belderio.VPC14
{
    public class VPC14_CameraManager
    {
        public delegate void DelegatePnP(VPCSpacev1_4_1_0.PlugAction action,VPCSpacev1_4_1_0.CamObject[] camObjects);
        
        public event CameraPlugEventHandler CameraPlugEvent;

        /// <summary>
        /// Slot i of this and the four public arrays below describe the same camera; unsupported
        /// devices leave a null camera object, an empty serial, ID -1 and an error text.
        /// </summary>
        VPCSpacev1_4_1_0.CamObject[] vpcCameraArray = new VPCSpacev1_4_1_0.CamObject[10];
        public int[] camIDArray = new int[10];
        public string[] camNameArray = new string[10];
        public string[] camFieldIDArray = new string[10];
        public string[] camErrorArray = new string[10];
        /// <summary>
        /// Counts every camera object placed in a slot, supported or not, and is the slot where the
        /// next unknown camera is appended.
        /// </summary>
        int m_countCameras = 0;

        VPCSpacev1_4_1_0.CamObject[] m_camObjects = null;

        DelegatePnP m_delgatePnp = null;
        
        /// <summary>
        /// The library's plug action translated into this namespace's PlugAction, stored so it can
        /// go into the event arguments.
        /// </summary>
        private PlugAction belderioPlugAction = PlugAction.PlugOut;

        public VPC14_CameraManager()
        {
            // A C-state setting is applied before the library starts, and only on OS version 6.0.
            if (Environment.OSVersion.Version.Major == 6 &&
                Environment.OSVersion.Version.Minor == 0)
            {
                VPCSpacev1_4_1_0.CStates.CstatesSettingSet(VPCSpacev1_4_1_0.CStates.ApiCStateSettingOnLoad.LoadVAIO);
            }

            //driverGUID is for Firewire branch only, ignored on U3V or other adapters
            VPCSpacev1_4_1_0.VpcCameraManager.driverGUID = "{AE18AA60-7F6A-11d4-97DD-00010229B959}";           
            
            m_delgatePnp = PnPCallbackUi;

            // Hands the library the callback it calls on plug-in and plug-out.
            VPCSpacev1_4_1_0.VpcCameraManager.Init(PnpCallback);
        }
        public void SearchForCameras()
        {
            // Slots are refilled from index 0; slots at or past the new count keep what they held
            // before.
            m_countCameras = 0;
            m_camObjects = VPCSpacev1_4_1_0.VpcCameraManager.VpcCameraObjects;
            InitCameraArray(m_camObjects);
        }


        /// <summary>
        /// Slot i mirrors camObjects[i] for at most ten objects. A VPC gets its serial number,
        /// field ID and ID read from the camera; the three unsupported classes clear their slot and
        /// store an error text; any other class leaves the slot as it was. The count rises for each
        /// object either way: objects VPC, USB device, VPC give a count of 3, with slot 1 holding a
        /// null camera and an error text.
        /// </summary>
        private void InitCameraArray(VPCSpacev1_4_1_0.CamObject[] camObjects)
        {

            for(Int32 i=0; i<Math.Min(camObjects.Length, vpcCameraArray.Length);i++)
            {
                VPCSpacev1_4_1_0.CamObject camObject = camObjects[i];

                if (camObjects[i].camclass == VPCSpacev1_4_1_0.CameraClassDecoder.Vpc)
                {
                    string camNo = "";
                    string camID = "";
                    Int32 id = 0;
                    VPCSpacev1_4_1_0.VPC vpc1_4_1_0 = camObject.cameraObject as VPCSpacev1_4_1_0.VPC;
                    camNo = vpc1_4_1_0.cameraSerialNumberGet();
                    camID = vpc1_4_1_0.cameraFieldID_Get();
                    vpc1_4_1_0.CamIdGet(ref id);

                    vpcCameraArray[i] = camObject;
                    camNameArray[i] = camNo;
                    camFieldIDArray[i] = camID;
                    camIDArray[i] = id;
                    camErrorArray[i] = "no Error";

                } 
                if (camObjects[i].camclass == VPCSpacev1_4_1_0.CameraClassDecoder.BelderioUsbDevice)
                {
                    vpcCameraArray[i] = null;
                    camNameArray[i] = "";
                    camFieldIDArray[i] = "";
                    camIDArray[i] = -1;
                    camErrorArray[i] = "Not Supported Belderio UsbDevice";                    
                }
                if (camObjects[i].camclass == VPCSpacev1_4_1_0.CameraClassDecoder.CameraDeviceDriver)
                {
                    vpcCameraArray[i] = null;
                    camNameArray[i] = "";
                    camFieldIDArray[i] = "";
                    camIDArray[i] = -1;
                    camErrorArray[i] = "Not Supported Camera Device Driver";                    
                }
                if (camObjects[i].camclass == VPCSpacev1_4_1_0.CameraClassDecoder.BelderioDeviceDriver)
                {
                    vpcCameraArray[i] = null;
                    camNameArray[i] = "";
                    camFieldIDArray[i] = "";
                    camIDArray[i] = -1;
                    camErrorArray[i] = "Not Supported Belderio Device Driver";                    
                }             

                m_countCameras++;
            }
        }
        
        public Int32 CameraCount
        { 
            get
            { 
                return m_countCameras;
            }
        }
        
        /// <summary>
        /// Returns the array itself, so callers see later plug-in updates and can index it by the
        /// event's cameraIndex.
        /// </summary>
        public string[] SerialNumber
        { 
            get
            {
                return camNameArray;
            }
        }

        public string[] CameraID
        {
            get
            {
                return camFieldIDArray;
            }
        }
        
        /// <summary>
        /// Exposes the CamObject slot array as object[]; entries are CamObject or null.
        /// </summary>
        public object[] VpcCamera
        { 
            get
            {
                return vpcCameraArray;
            }

        }

        /// <summary>
        /// Passes the notification straight through, on whatever thread the library invoked it.
        /// </summary>
        private void PnpCallback(VPCSpacev1_4_1_0.PlugAction plugAction, VPCSpacev1_4_1_0.CamObject[] pnpVpcCameraObjects)
        {
            PnPCallbackUi(plugAction, pnpVpcCameraObjects);
        }

        private void PnPCallbackUi(VPCSpacev1_4_1_0.PlugAction plugAction, VPCSpacev1_4_1_0.CamObject[] pnpVpcCameraObjects)
        {
            
            // Each removed object is compared with every slot, and each match raises
            // CameraPlugEvent with that slot index. The slot keeps its camera object and serial,
            // which is how a later plug-in finds the same slot again.
            if (plugAction == VPCSpacev1_4_1_0.PlugAction.PlugOut)
            {
                belderioPlugAction = PlugAction.PlugOut;

                try
                {
                    foreach (VPCSpacev1_4_1_0.CamObject camObject in pnpVpcCameraObjects)
                    {
                        for (int i = 0; i < vpcCameraArray.Length; i++)
                        {
                            // Null slots are skipped, so cameras stored as unsupported never
                            // produce a plug-out event.
                            if (vpcCameraArray[i] != null && vpcCameraArray[i].cameraObject.Equals(camObject.cameraObject))
                            {
                                if (CameraPlugEvent != null)
                                {
                                    CameraPlugEvent(this, new CameraPlugEventArgs(belderioPlugAction, i));
                                }
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    // An exception is logged and not rethrown, so the remaining objects of this
                    // notification are not processed.
                    global::de.belderio.VideoLibrary.Common.Logger.Write(exception.Message, LogLevel.EXCEPTION);            
                }
            } 
            else if (plugAction == VPCSpacev1_4_1_0.PlugAction.PlugIn)
            {
                belderioPlugAction = PlugAction.PlugIn;
                
                try
                {
                    // Only VPC objects are handled; objects of other classes in a plug-in
                    // notification are passed over.
                    foreach (VPCSpacev1_4_1_0.CamObject camObject in pnpVpcCameraObjects)
                    {
                        bool isPlugIn = false;
                        if (camObject.camclass == VPCSpacev1_4_1_0.CameraClassDecoder.Vpc)
                        {
                            string serialNumber = "";
                            Int32 camID = 0;
                            VPCSpacev1_4_1_0.VPC vpc1_4_1_0 = camObject.cameraObject as VPCSpacev1_4_1_0.VPC;
                            serialNumber = vpc1_4_1_0.cameraSerialNumberGet();
                            vpc1_4_1_0.CamIdGet(ref camID);
                            // The camera is matched by serial number against all ten slots; each
                            // match gets the new camera object and ID and raises an event with its
                            // index, so a camera that returns after unplugging reuses its old
                            // slot.
                            for (int i = 0; i < vpcCameraArray.Length; i++)
                            {
                                if (camNameArray[i] == serialNumber)
                                {
                                    isPlugIn = true;
                                    vpcCameraArray[i] = camObject;
                                    camIDArray[i] = camID;

                                    if (CameraPlugEvent != null)
                                    {
                                        CameraPlugEvent(this, new CameraPlugEventArgs(belderioPlugAction, i));
                                    }
                                }
                            }
                            if (!isPlugIn)
                            {
                                // With all ten slots taken, break leaves the foreach, so this and
                                // any later objects in the same notification are not added.
                                if (m_countCameras >= vpcCameraArray.Length)
                                {
                                    break;
                                }

                                if (camObject.camclass == VPCSpacev1_4_1_0.CameraClassDecoder.Vpc)
                                {
                                    camID = -1;
                                    serialNumber = "";
                                    VPCSpacev1_4_1_0.VPC vpcObject = camObject.cameraObject as VPCSpacev1_4_1_0.VPC;
                                    serialNumber = vpcObject.cameraSerialNumberGet();
                                    vpcObject.CamIdGet(ref camID);

                                    // A new serial is appended at the next free slot: with serials
                                    // A and B in slots 0 and 1 and a count of 2, a camera C lands
                                    // in slot 2, raises an event for index 2 and the count becomes
                                    // 3.
                                    vpcCameraArray[m_countCameras] = camObject;
                                    camNameArray[m_countCameras] = serialNumber;
                                    camIDArray[m_countCameras] = camID;
                                    camErrorArray[m_countCameras] = "no Error";

                                    if (CameraPlugEvent != null)
                                    {
                                        CameraPlugEvent(this, new CameraPlugEventArgs(belderioPlugAction, m_countCameras));
                                    }
                                }
                                if (camObject.camclass == VPCSpacev1_4_1_0.CameraClassDecoder.BelderioUsbDevice)
                                {
                                    vpcCameraArray[m_countCameras] = null;
                                    camNameArray[m_countCameras] = "";
                                    camIDArray[m_countCameras] = -1;
                                    camErrorArray[m_countCameras] = "Not Supported Belderio UsbDevice";                                                                      
                                }
                                if (camObject.camclass == VPCSpacev1_4_1_0.CameraClassDecoder.CameraDeviceDriver)
                                {
                                    vpcCameraArray[m_countCameras] = null;
                                    camNameArray[m_countCameras] = "";
                                    camIDArray[m_countCameras] = -1;
                                    camErrorArray[m_countCameras] = "Not Supported Camera Device Driver";                                    
                                }
                                if (camObject.camclass == VPCSpacev1_4_1_0.CameraClassDecoder.BelderioDeviceDriver)
                                {
                                    vpcCameraArray[m_countCameras] = null;
                                    camNameArray[m_countCameras] = "";
                                    camIDArray[m_countCameras] = -1;
                                    camErrorArray[m_countCameras] = "Not Supported Belderio Device Driver";
                                }

                                m_countCameras++;
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    global::de.belderio.VideoLibrary.Common.Logger.Write(exception.Message, LogLevel.EXCEPTION);
                    
                }
            }
        }
    }
    #region CameraPlugEventArgs

    /// <summary>
    /// Carries the library-independent plug action and the slot index into the manager's arrays.
    /// </summary>
    public class CameraPlugEventArgs : EventArgs
    {
        public PlugAction plugAction;
        public Int32 cameraIndex;

         public CameraPlugEventArgs(PlugAction plugAction, Int32 cameraIndex)
            : base()
        {
            this.plugAction = plugAction;
            this.cameraIndex = cameraIndex;
         }
    }
    #endregion
}
