// Stand-in for the VPC14 camera SDK (VPCSpacev1_4_1_0) and the cameras on the bus, which can't be had here.
// The cameras are the lines of the text file named by the environment variable VPC_CAMERAS, one camera a line:
//     <serial number>,<field ID>
// (blank lines and lines starting with '#' are skipped). No variable or no file: no camera. Init takes the cameras
// present; about once a second the file is read again and the plug delegate is called with PlugIn for an added line
// and PlugOut for a removed one. A field ID or serial number set on a camera is written back to its line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace VPCSpacev1_4_1_0
{
	public enum PlugAction { PlugIn, PlugOut }

	public enum CameraClassDecoder { Vpc, BelderioUsbDevice, CameraDeviceDriver, BelderioDeviceDriver }

	public class CamObject
	{
		public CameraClassDecoder camclass;
		public object cameraObject;
	}

	public static class VpcCameraManager
	{
		public delegate void delPnPCallback(PlugAction plugAction, CamObject[] camObjects);

		public static string driverGUID = "";

		static readonly object sync = new object();
		static List<CamObject> present = new List<CamObject>();
		static delPnPCallback pnpCallback;
		static Thread pollThread;

		public static void Init(delPnPCallback callback)
		{
			lock (sync)
			{
				pnpCallback = callback;
				present = new List<CamObject>();
				foreach (string[] line in ReadLines())
					present.Add(NewCamera(line[0], line[1]));
				if (pollThread == null)
				{
					pollThread = new Thread(Poll);
					pollThread.IsBackground = true;
					pollThread.Start();
				}
			}
		}

		public static CamObject[] VpcCameraObjects
		{
			get { lock (sync) { return present.ToArray(); } }
		}

		static CamObject NewCamera(string serialNumber, string fieldID)
		{
			CamObject camObject = new CamObject();
			camObject.camclass = CameraClassDecoder.Vpc;
			camObject.cameraObject = new VPC(serialNumber, fieldID);
			return camObject;
		}

		static VPC Camera(CamObject camObject)
		{
			return (VPC)camObject.cameraObject;
		}

		/// <summary>serial number and field ID of each camera line of the file</summary>
		static List<string[]> ReadLines()
		{
			List<string[]> cameras = new List<string[]>();
			string path = Environment.GetEnvironmentVariable("VPC_CAMERAS");
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
				return cameras;
			foreach (string line in File.ReadAllLines(path))
			{
				string text = line.Trim();
				if (text.Length == 0 || text.StartsWith("#"))
					continue;
				int comma = text.IndexOf(',');
				if (comma < 0)
					cameras.Add(new string[] { text, "" });
				else
					cameras.Add(new string[] { text.Substring(0, comma).Trim(), text.Substring(comma + 1).Trim() });
			}
			return cameras;
		}

		static void Poll()
		{
			while (true)
			{
				Thread.Sleep(1000);
				List<CamObject> added = new List<CamObject>();
				List<CamObject> removed = new List<CamObject>();
				delPnPCallback callback;
				lock (sync)
				{
					List<string[]> lines;
					try { lines = ReadLines(); }
					catch (IOException) { continue; }
					List<CamObject> now = new List<CamObject>();
					foreach (string[] line in lines)
					{
						CamObject found = present.Find(delegate(CamObject c) { return Camera(c).SerialNumber == line[0]; });
						if (found == null)
						{
							found = NewCamera(line[0], line[1]);
							added.Add(found);
						}
						else
							Camera(found).FieldID = line[1];
						now.Add(found);
					}
					foreach (CamObject camObject in present)
						if (!now.Contains(camObject))
						{
							Camera(camObject).Unplug();
							removed.Add(camObject);
						}
					present = now;
					callback = pnpCallback;
				}
				if (callback == null)
					continue;
				if (removed.Count > 0)
					callback(PlugAction.PlugOut, removed.ToArray());
				if (added.Count > 0)
					callback(PlugAction.PlugIn, added.ToArray());
			}
		}

		/// <summary>writes the camera's new serial number and field ID to the line of its old serial number</summary>
		internal static bool WriteBack(VPC camera, string serialNumber, string fieldID)
		{
			lock (sync)
			{
				string path = Environment.GetEnvironmentVariable("VPC_CAMERAS");
				if (string.IsNullOrEmpty(path) || !File.Exists(path))
					return false;
				string[] lines = File.ReadAllLines(path);
				for (int i = 0; i < lines.Length; i++)
				{
					string text = lines[i].Trim();
					int comma = text.IndexOf(',');
					if (!text.StartsWith("#") && (comma < 0 ? text : text.Substring(0, comma).Trim()) == camera.SerialNumber)
					{
						lines[i] = serialNumber + "," + fieldID;
						File.WriteAllLines(path, lines);
						camera.SerialNumber = serialNumber;
						camera.FieldID = fieldID;
						return true;
					}
				}
				return false;
			}
		}
	}

	public static class CStates
	{
		public enum ApiCStateSettingOnLoad { LoadVAIO }

		static ApiCStateSettingOnLoad setting;

		public static void CstatesSettingSet(ApiCStateSettingOnLoad value)
		{
			setting = value;
		}
	}
}
