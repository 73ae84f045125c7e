/*
 * Sorts tank variants into a 630A list and a 1200A list and checks detected camera IDs against
 * them. Each Tank has one TankType, either given directly or derived from the first camera ID. The
 * type decides which list CameraIDArray returns and how many cameras IsCameraCountOK accepts. It
 * also decides how BelongToTankType and CameraIndices read the camera ID array, whose second entry
 * is null when only one camera is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace de.belderio.VPC14.VPC_Premset
{
    public class Tank
    {
        TankType tankType;
        /// <summary>
        /// Tank names containing 630, plus every name containing neither 630 nor 1200.
        /// </summary>
        private List<string> TAG1_630A_list = new List<string>();
        /// <summary>
        /// Tank names that contain 1200 but not 630.
        /// </summary>
        private List<string> TAG1_1200A_list = new List<string>();

        public Tank(TankType tankType, List<TankVariant> tankVariantList)
        {
            this.tankType = tankType;

            // 630 is tested first, so a name containing both numbers goes to the 630A list.
            // Example: a name containing only 1200 goes to the 1200A list.
            foreach (TankVariant tankVariant in tankVariantList)
            {
                if (tankVariant.tank.Contains("630"))
                {
                    TAG1_630A_list.Add(tankVariant.tank);
                }
                else if (tankVariant.tank.Contains("1200"))
                {
                    TAG1_1200A_list.Add(tankVariant.tank);
                }
                else
                {
                    TAG1_630A_list.Add(tankVariant.tank);
                }
            }
        }

        /// <summary>
        /// With an empty cameraID array, tankType keeps the default value of TankType while the
        /// lists are still filled.
        /// </summary>
        public Tank(string[] cameraID, List<TankVariant> tankVariantList)
        {
            // Zuerst den TankType bestimmen
            if (cameraID.Length > 0)
            {
                // Only the first camera ID decides the type; an ID with neither number counts as
                // 630A.
                if (cameraID[0].Contains("630"))
                {
                    tankType = TankType.Tank630A;
                }
                else if (cameraID[0].Contains("1200"))
                {
                    tankType = TankType.Tank1200A;
                }
                else
                {
                    tankType = TankType.Tank630A;
                }
            }

            foreach (TankVariant tankVariant in tankVariantList)
            {
                if (tankVariant.tank.Contains("630"))
                {
                    TAG1_630A_list.Add(tankVariant.tank);
                }
                else if (tankVariant.tank.Contains("1200"))
                {
                    TAG1_1200A_list.Add(tankVariant.tank);
                }
                else
                {
                    TAG1_630A_list.Add(tankVariant.tank);
                }
            }
        }

        public TankType TankType
        {
            get { return tankType; }
        }

        /// <summary>
        /// 630A accepts exactly one camera and 1200A exactly two; any other type accepts no count.
        /// </summary>
        public bool IsCameraCountOK(int cameraCount)
        {
            switch (tankType)
            {
                case TankType.Tank630A:
                    if (cameraCount == 1)
                    {
                        return true;
                    }
                    return false;
                case TankType.Tank1200A:
                    if (cameraCount == 2)
                    {
                        return true;
                    }
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns the list field for the current type itself, or null for any other type.
        /// </summary>
        public List<string> CameraIDArray
        {
            get
            {
                switch (tankType)
                {
                    case TankType.Tank630A:
                        return TAG1_630A_list;
                    case TankType.Tank1200A:
                        return TAG1_1200A_list;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// cameraID needs at least two entries, and a null second entry means one camera. For 630A,
        /// the one camera must be in the 630A list. For 1200A, there must be two cameras and both
        /// must be in the 1200A list.
        /// </summary>
        public bool BelongToTankType(string[] cameraID)
        {
            switch (tankType)
            {
                case TankType.Tank630A:
                    // Es darf keine zweite Kamera vorhanden sein
                    if (cameraID[1] != null)
                    {
                        return false;
                    }

                    foreach (string camID in TAG1_630A_list)
                    {
                        if (camID == cameraID[0])
                        {
                            return true;
                        }
                    }

                    return false;
                case TankType.Tank1200A:
                    // Es müssen zwei Kameras vorhanden sein
                    if (cameraID[1] == null)
                    {
                        return false;
                    }

                    // Because of the else-if, one list entry can set only one flag. If both camera
                    // IDs are equal, only the first flag is set and the result is false.
                    bool[] cameraFounded = new bool[2];
                    foreach (string camID in TAG1_1200A_list)
                    {
                        if (camID == cameraID[0])
                        {
                            cameraFounded[0] = true;
                        }
                        else if (camID == cameraID[1])
                        {
                            cameraFounded[1] = true;
                        }
                    }

                    // Wenn beide Kameras gefunden wurden
                    if (cameraFounded[0] && cameraFounded[1])
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns the slot order of the cameras, or null when they do not fit the type. For 630A,
        /// a single camera found in its list yields {0}. For 1200A the list is not consulted; CAM1
        /// and CAM2 are matched inside the IDs, ignoring case. Example: {"x_cam2", "x_cam1"} gives
        /// {1, 0}.
        /// </summary>
        public int[] CameraIndices(string[] cameraID)
        {
            switch (tankType)
            {
                case TankType.Tank630A:
                    // Es darf keine zweite Kamera vorhanden sein
                    if (cameraID[1] != null)
                    {
                        return null;
                    }

                    foreach (string camID in TAG1_630A_list)
                    {
                        if (camID == cameraID[0])
                        {
                            int[] intArray = new int[1];
                            return intArray;
                        }
                    }

                    return null;
                case TankType.Tank1200A:
                    if (cameraID[1] == null)
                    {
                        // A lone 1200A camera whose ID mentions CAM1 or CAM2 is accepted and gets
                        // {0}, since new int[1] holds a single zero.
                        if (cameraID[0].ToUpper().Contains("CAM1") || cameraID[0].ToUpper().Contains("CAM2"))
                        {
                            int[] array = new int[1];
                            return array;
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        // Es müssen zwei Kameras vorhanden sein
                        if (cameraID[0].ToUpper().Contains("CAM1") && cameraID[1].ToUpper().Contains("CAM2"))
                        {
                            return (new int[] { 0, 1 });
                        }
                        else if (cameraID[0].ToUpper().Contains("CAM2") && cameraID[1].ToUpper().Contains("CAM1"))
                        {
                            return (new int[] { 1, 0 });
                        }
                        else
                        {
                            return null;
                        }
                    }
                default:
                    return null;
            }
        }
    }
}
