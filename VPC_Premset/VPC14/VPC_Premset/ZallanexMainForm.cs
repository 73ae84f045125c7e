/*
 * Hosts a one- or two-camera live viewer whose constructor runs start-up in a fixed order: ini
 * files, logger, registry admin flag, a password dialog that picks the ProcessType, camera search
 * and ID checks, a VariantManager and CamParamManager per slot, camera start, stored parameters,
 * reference bitmaps, then the controls for the process type. Each failure shows a message, starts
 * closeTimer and returns, so the form closes on the timer's first tick once the message loop runs.
 * Meanwhile a background worker shows an initialisation box that polls aboutStatusText.
 * Two-element arrays indexed by camera slot hold the per-camera state, and vpcIndex maps each slot
 * to a camera manager index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using de.belderio.VideoLibrary.Common;
using de.belderio.HORST.Controls.General;
using de.belderio.VideoLibrary.Helpers;
using de.belderio.VPC14.Image;

namespace de.belderio.VPC14.VPC_Premset
{
	/// <summary>
	/// Description of MainForm.
	/// </summary>
	public partial class ZallanexMainForm : Form
	{
		/// <summary>
		/// Index values for GetDeviceCaps; getScalingFactor passes VERTRES, DESKTOPVERTRES and
		/// LOGPIXELSX to compare logical and physical screen metrics.
		/// </summary>
		public enum DeviceCap
		{
			VERTRES = 10,
			LOGPIXELSX = 88,
			LOGPIXELSY = 90,
			DESKTOPVERTRES = 117
		}

		/// <summary>
		/// Platform call into GDI that returns the requested capability of the given device context
		/// as an integer.
		/// </summary>
		[DllImport("gdi32.dll")]
		static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

		/// <summary>
		/// Works out the display scaling in two ways and returns the larger: the
		/// physical-to-logical screen height ratio, and the horizontal DPI divided by 96. Example:
		/// a physical height of 1620 over a logical 1080 gives 1.5 and 120 DPI gives 1.25, so 1.5
		/// is returned; at 100 % scaling both values are 1.0.
		/// </summary>
		private float getScalingFactor()
		{
			// A Graphics for window handle zero stands for the screen; its device context is
			// borrowed for the three queries and handed back with ReleaseHdc.
			Graphics g = Graphics.FromHwnd(IntPtr.Zero);
			IntPtr desktop = g.GetHdc();
			int LogicalScreenHeight = GetDeviceCaps(desktop, (int)DeviceCap.VERTRES);
			int PhysicalScreenHeight = GetDeviceCaps(desktop, (int)DeviceCap.DESKTOPVERTRES);
			int LogicalScreenWidth = GetDeviceCaps(desktop, (int)DeviceCap.LOGPIXELSX);
			g.ReleaseHdc(desktop);
			// The float casts keep the fraction; integer division of 1620 by 1080 would give 1
			// instead of 1.5.
			float ScreenScalingFactor = (float)PhysicalScreenHeight / (float)LogicalScreenHeight;
			// 96 DPI is the 100 % baseline, so 144 DPI gives 1.5.
			float ScaleFactor1 = LogicalScreenWidth / 96.0f;
			float ScaleFactor2 = Math.Max(ScreenScalingFactor, ScaleFactor1);

			return ScaleFactor2;
		}

		/// <summary>
		/// Base name shared by the ini file names, the registry subkey, the logger, the password
		/// dialog and the manager forms; renaming it moves every file and key the application
		/// reads.
		/// </summary>
		public string appName = "VPC_Premset";

		/// <summary>
		/// Runs the initialisation box loop, which ends only after CancelAsync; every return in the
		/// constructor is preceded by a CancelAsync call.
		/// </summary>
		BackgroundWorker backgroundWorkerAbout;
		/// <summary>
		/// Status line shown in the box; the UI thread writes it during start-up and the worker
		/// reads it every 25 ms.
		/// </summary>
		protected string aboutStatusText;

		/// <summary>
		/// Logging defaults to on, but ReadIniFile overwrites it whenever the ini file opens, and a
		/// missing log key then reads as 0, which turns logging off.
		/// </summary>
		bool openLogger = true;
		/// <summary>
		/// Logger level until ReadIniFile replaces it; a missing level key reads as 1.
		/// </summary>
		short logLevel = -1;
		/// <summary>
		/// Stays true when the registry key is absent, so the password dialog appears; a registry
		/// read error sets it false and the form starts as User.
		/// </summary>
		bool admin = true;

		/// <summary>
		/// Chosen by the password dialog, or set to User when admin is false; almost every later
		/// step branches on it.
		/// </summary>
		ProcessType processType;

		/// <summary>
		/// One component per display slot; FindCameras fills a slot only when the manager reports a
		/// camera there. The fixed length of two caps every per-camera loop through Math.Min.
		/// </summary>
		VPC14Component_DualCamera[] vpcComponent = new VPC14Component_DualCamera[2];
		/// <summary>
		/// Null until FindCameras runs; FormClosing and imagePanel_SizeChanged check it because
		/// either can fire before the search or after an early start-up failure.
		/// </summary>
		VPC14_CameraManager vpcCameraManager = null;

		/// <summary>
		/// Tank built from the camera IDs, or in Production, Service and Parameter from the chosen
		/// field ID; buttonSetup hands it to SetupManager.
		/// </summary>
		Tank currentTank = null;

		/// <summary>
		/// Camera IDs, cut at the first space by FindCameras. The array always has length two, and
		/// a slot stays null when no camera was found for it.
		/// </summary>
		string[] cameraID = new string[2];
		/// <summary>
		/// Serial numbers per slot; the shown code uses them only for the start-up status text.
		/// </summary>
		string[] serialNumber = new string[2];
		/// <summary>
		/// Maps each display slot to a camera manager index. It stays {0, 0} unless User or
		/// Verification replaces it with the tank's mapping, which may be null.
		/// </summary>
		int[] vpcIndex = new int[2];
		ComponentResourceManager resources;

		//Image Control
		UserControlImage_DualCamera[] userControlImage = new UserControlImage_DualCamera[2];
		/// <summary>
		/// Image controls and their host panels per slot, filled from the designer controls in the
		/// constructor so AdjustImageSize can work by index.
		/// </summary>
		Panel[] imagePanel = new Panel[2];

		//LEDs
		de.belderio.HORST.Controls.General.StaticLED[] staticLEDLive = new StaticLED[2];
		/// <summary>
		/// Live and freeze LEDs per slot; SetLEDColor keeps exactly one LED of each pair lit.
		/// </summary>
		de.belderio.HORST.Controls.General.StaticLED[] staticLEDFreeze = new StaticLED[2];

		/// <summary>
		/// Upper and lower tag labels per slot, written by SetTags and SetFieldIDLabel.
		/// </summary>
		Label[] labelTag1 = new Label[2];
		Label[] labelTag2 = new Label[2];

		/// <summary>
		/// Live flag per slot, set by StartCamera and the live-stream events and polled by
		/// timerLed_Tick.
		/// </summary>
		bool[] isLive = new bool[2];

		//Gui
		CamParamManager[] camParamsManagerForm = new CamParamManager[2];
		/// <summary>
		/// Manager forms per slot. Slot 0's VariantManager also supplies the reference bitmaps,
		/// stores the chosen field ID and positions the extended-settings form.
		/// </summary>
		VariantManager[] variantManagerForm = new VariantManager[2];
		/// <summary>
		/// Created only in the Parameter process; whether it is null decides if extended settings
		/// come from this form or straight from the ini file.
		/// </summary>
		ExtendedSettingsForm extSettingsForm = null;

		/// <summary>
		/// Positions and texts of the phase labels painted over the connect image (suffix 1) and
		/// the ground image (suffix 2); GetExtendedSettings or GetExtendedSettingsFromIniFile
		/// replaces these start values.
		/// </summary>
		PointF pointPhaseA1 = new PointF(80, 30);
		string textPhaseA1 = "";
		PointF pointPhaseB1 = new PointF(130, 40);
		string textPhaseB1 = "";
		PointF pointPhaseC1 = new PointF(200, 50);
		string textPhaseC1 = "";

		PointF pointPhaseA2 = new PointF(80, 30);
		string textPhaseA2 = "";
		PointF pointPhaseB2 = new PointF(130, 40);
		string textPhaseB2 = "";
		PointF pointPhaseC2 = new PointF(200, 50);
		string textPhaseC2 = "";

		/// <summary>
		/// Read by ReadIniFile with a trailing backslash, then overwritten by each VariantManager's
		/// DatabaseFolder; buttonSetup passes the last value to SetupManager.
		/// </summary>
		string databaseFolder;
		/// <summary>
		/// Window bounds captured only while the state is Normal, so a maximised window still saves
		/// its restore bounds when it closes.
		/// </summary>
		Size normalStateSize;
		Point normalStateLocation;

		/// <summary>
		/// Filled by ReadProductNumberIniFiles before anything else; the tank checks and the
		/// product-number dialogs read them.
		/// </summary>
		List<TankVariant> tankVariantList;
		List<VariantProductNumber> productNumberList;

		#region Constructor / Destructor

		//**************** Konstruktor und Destruktor ****************

		//--------------------------------------------------------------
		public ZallanexMainForm()
		{
			// Cancellation support lets CancelAsync set CancellationPending, which is the only
			// exit from the worker's polling loop.
			backgroundWorkerAbout = new BackgroundWorker();
			backgroundWorkerAbout.WorkerSupportsCancellation = true;
			backgroundWorkerAbout.DoWork += new DoWorkEventHandler(backgroundWorkerAbout_DoWork);

			//Display Settings prüfen
			//-----------------------

			this.components = new Container();

			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();

			// A scaling above 100 % only triggers a warning; start-up continues.
			float ScaleFactor = getScalingFactor();

			// Writes, for example, 125 % for a factor of 1.25.
			System.Console.WriteLine((ScaleFactor * 100d).ToString() + " %");

			if (ScaleFactor > 1)
			{
				string message = "Please set Display settings to 100 %";
				string title = "Display settings are set to " + (ScaleFactor * 100d).ToString() + " %";
				KMessageBox.Show(message, title, KMessageBoxButtons.OK, KMessageBoxIcon.Warning);
			}

			// The arrays alias the designer controls, so the rest of the form addresses camera 1
			// and camera 2 as slot 0 and slot 1.
			userControlImage[0] = userControlImage1;
			imagePanel[0] = imagePanel1;
			staticLEDLive[0] = staticLEDLive1;
			staticLEDFreeze[0] = staticLEDFreeze1;
			labelTag1[0] = labelTag1_1;
			labelTag2[0] = labelTag2_1;

			userControlImage[1] = userControlImage2;
			imagePanel[1] = imagePanel2;
			staticLEDLive[1] = staticLEDLive2;
			staticLEDFreeze[1] = staticLEDFreeze2;
			labelTag1[1] = labelTag1_2;
			labelTag2[1] = labelTag2_2;

			// Replaces the designer's placeholder text with the running assembly's version.
			labelVersionSoftware.Text = "Software Version: " + Assembly.GetExecutingAssembly().GetName().Version.ToString();

			//Find IniFiles for Admin-Process
			//-------------------------------
			try
			{
				// Product numbers are read first and the application ini second; either one
				// throwing, for example because the product-number file is missing, closes the
				// application.
				ReadProductNumberIniFiles();

				ReadIniFile();
			}
			catch (Exception ex)
			{
				// Exit pattern used throughout: report the error, cancel the status box, start
				// closeTimer and return; the form then closes on the timer's first tick.
				KMessageBox.Show(ex.Message, "The Application will be closed!", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
				backgroundWorkerAbout.CancelAsync();
				closeTimer.Start();
				return;
			}

			//Prepare Logfile
			//---------------
			if (openLogger)
			{
				// Only opening the log file depends on the ini setting; the Logger calls below are
				// made either way.
				Logger.Open(appName, true);
				Logger.LogLevel = logLevel;
			}

			//ReadRegistry
			//------------
			Logger.Write("ReadRegistry:", Logger.Debug2);
			// Sets admin, which decides whether the password dialog is shown.
			ReadRegistry();

			//Determine ProcessType
			//---------------------
			if (admin)
			{
				// Counts failed passwords: the first two failures repeat the dialog and the third
				// closes the application. Cancelling at any attempt closes it at once.
				int count = 0;

				while (true)
				{
					PremsetPasswordDialog premsetPasswordDialog = new PremsetPasswordDialog(appName);

					DialogResult dialogResult = premsetPasswordDialog.ShowDialog();

					if (dialogResult != DialogResult.OK)
					{
						KMessageBox.Show("Password entry cancelled", "The Application will be closed!", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
						backgroundWorkerAbout.CancelAsync();
						closeTimer.Start();
						return;
					}
					else
					{
						processType = premsetPasswordDialog.ProcessType;

						// NoType marks a password that matched no process.
						if (processType == ProcessType.NoType)
						{
							count++;

							if (count < 3)
							{
								KMessageBox.Show("Wrong Password", "Please repeat", KMessageBoxButtons.OK, KMessageBoxIcon.Warning);
								continue;
							}
							else
							{
								KMessageBox.Show("Wrong Password", "The Application will be closed!", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
								backgroundWorkerAbout.CancelAsync();
								closeTimer.Start();
								return;
							}
						}

						break;
					}
				}
			}
			else
			{
				// Without the admin flag the form runs as User and never asks for a password.
				processType = ProcessType.User;
			}

			// User hides both LED panels; every other type shows them.
			if (processType == ProcessType.User)
			{
				panelLed1.Visible = false;
				panelLed2.Visible = false;
			}
			else
			{
				panelLed1.Visible = true;
				panelLed2.Visible = true;
			}

			//Starting AboutBox
			//-----------------
			backgroundWorkerAbout.RunWorkerAsync();
			// The status box is running from here on, so status text assignments become visible.
			aboutStatusText = "Search for Cameras...";

			DateTime timeNow = DateTime.Now;
			// Time parts are not zero-padded, so 9:05:03 is logged as 9:5:3.
			Logger.Write("Mainform", "Search for Cameras: " + timeNow.Hour.ToString() + ":" + timeNow.Minute.ToString() + ":" + timeNow.Second.ToString(),
													   1);

			//Search VPC Cameras
			//------------------
			int cameraCount = 0;

			try
			{
				// FindCameras builds the manager and one component per camera found; its count can
				// exceed two, although only two slots exist.
				cameraCount = FindCameras();
			}
			catch (Exception ex)
			{
				KMessageBox.Show(ex.Message, "The Application will be closed!", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
				backgroundWorkerAbout.CancelAsync();
				closeTimer.Start();
				return;
			}

			try
			{
				// Zero cameras always fail; Production, Service and Parameter also reject more
				// than one camera, while User and Verification accept several.
				if (cameraCount == 0)
				{
					throw new Exception("No camera connected");
				}

				switch (processType)
				{
					case ProcessType.Production:
					case ProcessType.Service:
					case ProcessType.Parameter:
						if (cameraCount > 1)
						{
							throw new Exception("Too many cameras connected");
						}
						break;

					case ProcessType.User:
					default:
						break;
				}
			}
			catch (Exception ex)
			{
				KMessageBox.Show(ex.Message, "The Application will be closed!", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
				backgroundWorkerAbout.CancelAsync();
				closeTimer.Start();
				return;
			}

			//Check ID's
			//---------
			timeNow = DateTime.Now;
			Logger.Write("Mainform", "Check Camera IDs: " + timeNow.Hour.ToString() + ":" + timeNow.Minute.ToString() + ":" + timeNow.Second.ToString(),
													   1);

			try
			{
				// Checks camera identity per process type before anything is started.
				switch (processType)
				{
					case ProcessType.Parameter:
						// Parameter binds manager camera 0 to slot 0 and clears its field ID when
						// the binding succeeds.
						if (vpcComponent[0].SetCamera(vpcCameraManager.VpcCamera[0], 0))
						{
							vpcComponent[0].CamParams.FieldID = "";
						}
						break;

					case ProcessType.Service:
					case ProcessType.Production:
						// Both paths break, so a failed binding does not stop start-up here; the
						// start loop below binds the camera again.
						if (!vpcComponent[0].SetCamera(vpcCameraManager.VpcCamera[0], 0))
						{
							break;
						}
						break;

					case ProcessType.Verification:
					case ProcessType.User:
						// User and Verification derive the tank from both camera ID entries; a
						// null entry stands for a camera that was not found.
						currentTank = new Tank(cameraID, tankVariantList);

						// The tank reports whether the IDs form a known type and which manager
						// index feeds each slot; a null mapping means it found none.
						bool correctTankType = currentTank.BelongToTankType(cameraID);
						vpcIndex = currentTank.CameraIndices(cameraID);

						if (correctTankType)
						{
							// A known type without a slot mapping is rejected; because cameraID
							// always has two entries, the cubicle-combination message is thrown at
							// once.
							if (vpcIndex == null)
							{
								string message = "";
								if (cameraID.Length == 1)
								{
									message = "Wrong camera connected.";
								}
								else if (cameraID.Length == 2)
								{
									throw new Exception("Wrong combination of Cubicles connected. Reconnect Cameras in the correct Cubicle and restart Application.");

									if (cameraID[vpcIndex[0]] == null)
									{
										message = "Connect 1st Camera and restart Application.";
									}
									else
									{
										if ((cameraID[vpcIndex[0]] == "Error:") || (cameraID[vpcIndex[0]] == ""))
										{
											message = "Connect 1st Camera and restart Application.";
										}
										else
										{
											if (cameraID[vpcIndex[1]] == null)
											{
												if (cameraID[vpcIndex[0]].ToUpper().Contains("CAM1"))
												{
													message = "Connect 2nd Camera and restart Application.";
												}

												if (cameraID[vpcIndex[0]].ToUpper().Contains("CAM2"))
												{
													message = "Connect 1st Camera and restart Application.";
												}
											}
											else
											{
												if ((cameraID[vpcIndex[1]] == "Error:") || (cameraID[vpcIndex[1]] == ""))
												{
													message = "Connect 2nd Camera and restart Application.";
												}
											}
										}
									}
								}

								throw new Exception(message);
							}
						}
						else
						{
							// An unknown type builds the most specific message it can and then
							// always throws it, even if the message stays empty.
							string message = "";
							if (cameraID.Length == 1)
							{
								message = "Wrong camera connected.";
							}
							else if (cameraID.Length == 2)
							{
								// Without a mapping, each empty ID is named; if both are empty the
								// message reads 'Wrong ID of 1st camera Wrong ID of 2nd camera '.
								if (vpcIndex == null)
								{
									if ((cameraID[0] == null) || (cameraID[0] == ""))
									{
										message = "Wrong ID of 1st camera ";
									}

									if ((cameraID[1] == null) || (cameraID[1] == ""))
									{
										message += "Wrong ID of 2nd camera ";
									}
								}
								else if (vpcIndex.Length != cameraID.Length)
								{
									// A mapping whose length differs from the ID array points at
									// the first missing camera.
									if (cameraID[0] == null)
									{
										message = "Connect 1st Camera and restart Application.";
									}
									else if (cameraID[1] == null)
									{
										message = "Connect 2nd Camera and restart Application.";
									}
								}
								else
								{
									// With a full mapping, the mapped first ID is checked before
									// the second; an 'Error:' or empty ID counts as not connected.
									if (cameraID[vpcIndex[0]] == null)
									{
										message = "Connect 1st Camera and restart Application.";
									}
									else
									{
										if ((cameraID[vpcIndex[0]] == "Error:") || (cameraID[vpcIndex[0]] == ""))
										{
											message = "Connect 1st Camera and restart Application.";
										}
										else
										{
											if (cameraID[vpcIndex[1]] == null)
											{
												// If only the first mapped camera is present, its ID
												// tells which camera is missing: an ID containing
												// CAM1 asks for the second camera, one containing
												// CAM2 for the first. ToUpper makes the match
												// case-insensitive.
												if (cameraID[vpcIndex[0]].ToUpper().Contains("CAM1"))
												{
													message = "Connect 2nd Camera and restart Application.";
												}

												if (cameraID[vpcIndex[0]].ToUpper().Contains("CAM2"))
												{
													message = "Connect 1st Camera and restart Application.";
												}
											}
											else
											{
												if ((cameraID[vpcIndex[1]] == "Error:") || (cameraID[vpcIndex[1]] == ""))
												{
													message = "Connect 2nd Camera and restart Application.";
												}
											}
										}
									}
								}

								// Fallback when no mapping exists and neither ID check produced a
								// message.
								if ((vpcIndex == null) && (message == ""))
								{
									message = "Wrong combination of Cubicles connected. Reconnect Cameras in the correct Cubicle and restart Application.";
								}
							}

							throw new Exception(message);
						}
						break;

					default:
						break;
				}
			}
			catch (Exception ex)
			{
				KMessageBox.Show(ex.Message, "The Application will be closed!", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
				backgroundWorkerAbout.CancelAsync();
				closeTimer.Start();
				return;
			}

			// A single camera collapses the grid to one column and hides the second camera's
			// panel.
			if (cameraCount == 1)
			{
				tableLayoutPanelCameras.ColumnCount = 1;
				tableLayoutPanelCamera2.Visible = false;
			}

			//Activate VariantManager
			//-----------------------
			timeNow = DateTime.Now;
			Logger.Write("Mainform", "Start Variant Manager: " + timeNow.Hour.ToString() + ":" + timeNow.Minute.ToString() + ":" + timeNow.Second.ToString(), 1);

			// Each slot gets its own VariantManager; databaseFolder ends up with the value from
			// the last manager created.
			for (int i = 0; i < Math.Min(vpcCameraManager.CameraCount, vpcComponent.Length); i++)
			{
				try
				{
					aboutStatusText = "Start Variant Manager ...";
					try
					{
						variantManagerForm[i] = new VariantManager(appName, processType, tankVariantList);
						variantManagerForm[i].WriteIniFileEvent += new VariantManager.IniFileEventHandler(variantManager_WriteIniFileEvent);
						variantManagerForm[i].ReadIniFileEvent += new VariantManager.IniFileEventHandler(variantManager_ReadIniFileEvent);
						databaseFolder = variantManagerForm[i].DatabaseFolder;
					}
					catch (Exception ex)
					{
						// A failing constructor is reported as an installation problem for the
						// current user.
						backgroundWorkerAbout.CancelAsync();
						KMessageBox.Show(ex.Message, "The Application has not properly been installed for this user. The Application will be closed!", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
						backgroundWorkerAbout.CancelAsync();
						closeTimer.Start();
						return;
					}

					// Only the Parameter process shows the Variant Manager button.
					switch (processType)
					{
						case ProcessType.Parameter:
							buttonVariantManager.Visible = true;
							break;

						case ProcessType.User:
						case ProcessType.Verification:
						case ProcessType.Production:
						default:
							buttonVariantManager.Visible = false;
							break;
					}
				}
				catch (Exception ex)
				{
					KMessageBox.Show(ex.Message, "The Application will be closed!", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
					backgroundWorkerAbout.CancelAsync();
					closeTimer.Start();
					return;
				}
			}

			//Activate CameraParameterManager
			//-------------------------------
			timeNow = DateTime.Now;
			Logger.Write("Mainform", "Start CameraParams Manager: " + timeNow.Hour.ToString() + ":" + timeNow.Minute.ToString() + ":" + timeNow.Second.ToString(),
													   1);

			for (int i = 0; i < Math.Min(vpcCameraManager.CameraCount, vpcComponent.Length); i++)
			{
				try
				{
					aboutStatusText = "Start CameraParams Manager ...";
					// Each CamParamManager is built on its slot's VariantManager, so this loop has
					// to run after the previous one.
					camParamsManagerForm[i] = new CamParamManager(variantManagerForm[i], processType);
					camParamsManagerForm[i].HideEvent += new EventHandler(camParamsManagerForm_HideEvent);

					// Every listed process type subscribes SaveImageEvent; only a type outside the
					// list skips it.
					switch (processType)
					{
						case ProcessType.User:
						case ProcessType.Service:
						case ProcessType.Verification:
						case ProcessType.Production:
						case ProcessType.Parameter:
							camParamsManagerForm[i].SaveImageEvent += new CamParamManager.SaveImageEventHandler(camParamsManager_SaveImageEvent);
							break;
						default:
							break;
					}
				}
				catch (Exception)
				{
					// Whatever failed, the message names only the slot.
					string message = "";
					if (i == 0)
					{
						message = "Connect 1st Camera and restart Application.";
					}
					else if (i == 1)
					{
						message = "Connect 2nd Camera and restart Application.";
					}

					KMessageBox.Show(message, "The Application will be closed!", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
					backgroundWorkerAbout.CancelAsync();
					closeTimer.Start();
					return;
				}
			}

			//Start VPC_Camera
			//----------------
			for (int i = 0; i < Math.Min(vpcCameraManager.CameraCount, vpcComponent.Length); i++)
			{
				try
				{
					// Cleared first; StartCamera sets it once the stream has started.
					isLive[i] = false;

					timeNow = DateTime.Now;
					Logger.Write("Mainform", "Set Camera " + i.ToString() + ": " + timeNow.Hour.ToString() + ":" + timeNow.Minute.ToString() + ":" + timeNow.Second.ToString(),
															   1);

					// Binds the manager camera chosen by vpcIndex to slot i. In Parameter, Service
					// and Production vpcIndex is {0, 0}, so slot 0 takes manager camera 0.
					if (!vpcComponent[i].SetCamera(vpcCameraManager.VpcCamera[vpcIndex[i]], i))
					{
						string message = "";
						if (i == 0)
						{
							message = "Connect 1st Camera and restart Application.";
						}
						else if (i == 1)
						{
							message = "Connect 2nd Camera and restart Application.";
						}

						throw new Exception(message);
					}

					timeNow = DateTime.Now;
					Logger.Write("Mainform", "Start Camera " + i.ToString() + ": " + timeNow.Hour.ToString() + ":" + timeNow.Minute.ToString() + ":" + timeNow.Second.ToString(),
															   1);

					// StartCamera turns any failure into the reconnect message for the slot.
					StartCamera(i);
				}
				catch (Exception ex)
				{
					KMessageBox.Show(ex.Message, "The Application will be closed!", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
					backgroundWorkerAbout.CancelAsync();
					closeTimer.Start();
					return;
				}
			}

			// In User with two cameras, both field IDs must carry the same product ID, which is
			// the text after their first space. Example: 'T1_CAM1 4711' and 'T1_CAM2 4711' both
			// give 4711 and pass. An empty or error field ID makes GetProductId throw, and the
			// result is recorded as null.
			switch (processType)
			{
				case ProcessType.User:
					if (Math.Min(vpcCameraManager.CameraCount, vpcComponent.Length) > 1)
					{
						string[] productIDs = new string[Math.Min(vpcCameraManager.CameraCount, vpcComponent.Length)];

						aboutStatusText = "Check product IDs ...";

						for (int i = 0; i < Math.Min(vpcCameraManager.CameraCount, vpcComponent.Length); i++)
						{
							try
							{
								productIDs[i] = GetProductId(i);
							}
							catch (Exception)
							{
								productIDs[i] = null;
							}
						}

						if (productIDs[0] == null)
						{
							KMessageBox.Show("Connect 1st Camera and restart Application.", "The Application will be closed!", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
							backgroundWorkerAbout.CancelAsync();
							closeTimer.Start();
							return;
						}

						if (productIDs[1] == null)
						{
							KMessageBox.Show("Connect 2nd Camera and restart Application.", "The Application will be closed!", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
							backgroundWorkerAbout.CancelAsync();
							closeTimer.Start();
							return;
						}

						// Two field IDs without a space both give '' and count as equal.
						if (productIDs[0] != productIDs[1])
						{
							KMessageBox.Show("Incompatible SDs: " + productIDs[0] + " - " + productIDs[1], "The Application will be closed!", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
							backgroundWorkerAbout.CancelAsync();
							closeTimer.Start();
							return;
						}
					}
					break;

				default:
					break;
			}

			timeNow = DateTime.Now;
			Logger.Write("Mainform", "Block IniFiles: " + timeNow.Hour.ToString() + ":" + timeNow.Minute.ToString() + ":" + timeNow.Second.ToString(), 1);

			// The ini files stay blocked while parameters load. A load error other than a
			// disconnect is caught inside the loop, so the unblock loop below still runs.
			for (int i = 0; i < Math.Min(vpcCameraManager.CameraCount, vpcComponent.Length); i++)
			{
				variantManagerForm[i].BlockIniFile();
			}

			timeNow = DateTime.Now;
			Logger.Write("Mainform", "Load CameraParams: " + timeNow.Hour.ToString() + ":" + timeNow.Minute.ToString() + ":" + timeNow.Second.ToString(),
													   1);

			aboutStatusText = "Load Camera Params ...";

			for (int i = 0; i < Math.Min(vpcCameraManager.CameraCount, vpcComponent.Length); i++)
			{
				try
				{
					// Only Verification and User load stored camera parameters; the other types
					// start without loading them.
					switch (processType)
					{
						case ProcessType.Verification:
						case ProcessType.User:
							variantManagerForm[i].LoadCameraParams();
							break;

						case ProcessType.Production:
							break;

						case ProcessType.Parameter:
							break;

						default:
							break;
					}
				}
				catch (Exception ex)
				{
					Logger.Write("Mainform", ex.Message, Logger.Error);

					// A disconnect is recognised only by the word 'disconnected' in the exception
					// message; other errors are logged and start-up goes on.
					if (ex.Message.Contains("disconnected"))
					{
						Logger.Write("vpcCameraManager_CameraPlugEvent:: PlugOut " + i.ToString(), 1);

						StopCamera(vpcIndex[i]);

						if (vpcComponent[vpcIndex[i]] != null)
						{
							vpcComponent[vpcIndex[i]].ImageControl.ShowBlackImage();
						}
						KMessageBox.Show("Camera unplugged - The Application will be closed!", "Please reconnect Cable and restart Application", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
						backgroundWorkerAbout.CancelAsync();
						closeTimer.Start();
						return;
					}
				}
			}

			timeNow = DateTime.Now;
			Logger.Write("Mainform", "Unblock IniFiles: " + timeNow.Hour.ToString() + ":" + timeNow.Minute.ToString() + ":" + timeNow.Second.ToString(), 1);

			for (int i = 0; i < Math.Min(vpcCameraManager.CameraCount, vpcComponent.Length); i++)
			{
				variantManagerForm[i].UnblockIniFile();
			}

			try
			{
				aboutStatusText = "Load Bitmaps ...";

				// Reference bitmaps come from slot 0 only. StartCamera has already subscribed
				// BitmapChanged, so any bitmap events raised here reach the reference picture
				// boxes.
				variantManagerForm[0].LoadBitmaps();
			}
			catch (Exception ex)
			{
				Logger.Write("Mainform", ex.Message, Logger.Error);

				if (ex.Message.Contains("disconnected"))
				{
					Logger.Write("vpcCameraManager_CameraPlugEvent:: PlugOut " + 0.ToString(), 1);

					StopCamera(vpcIndex[0]);

					if (vpcComponent[vpcIndex[0]] != null)
					{
						vpcComponent[vpcIndex[0]].ImageControl.ShowBlackImage();
					}
					KMessageBox.Show("Camera unplugged - The Application will be closed!", "Please reconnect Cable and restart Application", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
					backgroundWorkerAbout.CancelAsync();
					closeTimer.Start();
					return;
				}
			}
			finally
			{
				// Runs on every path, including a non-disconnect error that lets start-up
				// continue.
				aboutStatusText = "Bitmaps are loaded";
			}

			//Deactivate or activate controls due to process type
			//---------------------------------------------------
			aboutStatusText = "Activate controls ...";

			try
			{
				switch (processType)
				{
					// Parameter enables the admin tools but leaves reference images, Camera Params
					// and Setup off until variantManager_WriteIniFileEvent sees a saved field ID.
					case ProcessType.Parameter:
						groupBoxAdminTool.Enabled = true;
						groupBoxRefImages.Enabled = false;
						groupBoxDatabase.Visible = true;
						groupBoxDatabase.Enabled = true;
						groupBoxCamera.Enabled = true;

						groupBoxUserCameraTool.Visible = false;

						// The extended-settings form exists only in this process; its presence
						// switches variantManager_ReadIniFileEvent to settings taken from the
						// form.
						extSettingsForm = new ExtendedSettingsForm(this);
						extSettingsForm.SettingsChanged += new ExtendedSettingsForm.ExtSettingsChangedEventHandler(extSettingsDlg_SettingsChanged);

						this.Text = "View Port Camera Premset" + " - " + "Admin Module (PARAMETER PROCESS)";

						Logger.Write("Mainform", "Admin Module (PARAMETER PROCESS)", Logger.Info);

						break;

					case ProcessType.Production:
						groupBoxAdminTool.Visible = false;
						groupBoxUserCameraTool.Visible = true;

						this.Text = "View Port Camera Premset" + " - " + "Admin Module (PRESETTING PROCESS)";

						Logger.Write("Mainform", "Admin Module (PRESETTING PROCESS)", Logger.Info);

						// Production asks for a product number and maps it to a field ID. It then
						// clears the camera's field ID, stores the new one through slot 0's
						// VariantManager and rebuilds the tank from it; cancelling closes the
						// application.
						ProductNumberDialog productNumberDialog = new ProductNumberDialog(productNumberList, processType);

						if (productNumberDialog.ShowDialog() == DialogResult.OK)
						{
							string productNumber1 = productNumberDialog.ProductNumber;

							VariantProductNumberManager manager = new VariantProductNumberManager(productNumberList);

							string fieldID = manager.GetVariantFromProductNumber(productNumber1);

							vpcComponent[0].CamParams.FieldID = "";
							variantManagerForm[0].FieldID = fieldID;
							variantManagerForm[0].SaveFieldID_Click(this, new EventArgs());

							currentTank = new Tank(new string[] { fieldID }, tankVariantList);
						}
						else
						{
							Logger.Write("Label scan cancelled", 1);
							// Cancel path: stop the camera and show a black image before closing.
							StopCamera(vpcIndex[0]);

							if (vpcComponent[vpcIndex[0]] != null)
							{
								vpcComponent[vpcIndex[0]].ImageControl.ShowBlackImage();
							}
							KMessageBox.Show("Label scan cancelled - The Application will be closed!", "Please restart Process", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
							backgroundWorkerAbout.CancelAsync();
							closeTimer.Start();
							return;
						}
						break;

					case ProcessType.Verification:
						groupBoxAdminTool.Visible = false;
						groupBoxUserCameraTool.Visible = true;

						this.Text = "View Port Camera Premset" + " - " + "Admin Module (VERIFICATION PROCESS)";

						Logger.Write("Mainform", "Admin Module (VERIFICATION PROCESS)", Logger.Info);

						// Verification needs a scanned data matrix code: for each slot, the
						// reference number of its camera's tank must occur in the code. Otherwise
						// 'Wrong Label scanned' closes the application.
						string productNumberCode = null;
						string productNumber = "";

						try
						{
							ProductSerialNumberDialog productSerialNumberDialog = new ProductSerialNumberDialog(processType);

							if (productSerialNumberDialog.ShowDialog() == DialogResult.OK)
							{
								productNumber = productSerialNumberDialog.ProductSerialNumber;
								productNumberCode = productSerialNumberDialog.DataMatrixCode;

								// When a code is present, the full code is shown below the images.
								if (productNumberCode != null)
								{
									labelDataMatrixCode.Visible = true;
									labelDataMatrixCode.Text = "Complete SN Product = " + productNumberCode;
								}
								else
								{
									labelDataMatrixCode.Visible = false;
									labelDataMatrixCode.Text = "";
								}

								VariantProductNumberManager manager = new VariantProductNumberManager(productNumberList);

								for (int i = 0; i < Math.Min(vpcCameraManager.CameraCount, vpcComponent.Length); i++)
								{
									if (productNumberCode != null)
									{
										string referenceNumber = manager.GetReferenceNumberFromTank(cameraID[vpcIndex[i]]);

										if ((referenceNumber == null) || !productNumberCode.Contains(referenceNumber))
										{
											throw new Exception("Wrong Label scanned");
										}

										// The field ID becomes the camera ID, a space and the
										// product serial, for example 'T1_CAM1 4711'; SetTags and
										// GetProductId split it at the first space.
										vpcComponent[i].CamParams.FieldID = cameraID[vpcIndex[i]] + " " + productNumber;

										// Called directly so the tags update at once, as if the
										// camera had reported a field ID change.
										camParamChanged(vpcComponent[i].CamParams, new ValueChangedEventArgs("fieldid"));
									}
									else
									{
										throw new Exception("Wrong Label scanned");
									}
								}
							}
							else
							{
								throw new Exception("Label scan cancelled");
							}
						}
						catch (Exception ex)
						{
							// The log records whether a code was scanned at all; the shown message
							// carries the exception text.
							if (productNumberCode == null)
							{
								Logger.Write("No Label scanned", 1);
							}
							else
							{
								Logger.Write("Wrong Label scanned: " + productNumberCode, 1);
							}

							StopCamera(vpcIndex[0]);

							if (vpcComponent[vpcIndex[0]] != null)
							{
								vpcComponent[vpcIndex[0]].ImageControl.ShowBlackImage();
							}
							KMessageBox.Show(ex.Message + " - The Application will be closed!", "Please restart Process", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
							backgroundWorkerAbout.CancelAsync();
							closeTimer.Start();
							return;
						}
						break;

					// Service repeats the Production flow with its own dialog type.
					case ProcessType.Service:
						groupBoxAdminTool.Visible = false;
						groupBoxUserCameraTool.Visible = true;

						this.Text = "View Port Camera Premset" + " - " + "Admin Module (SERVICE PROCESS)";

						Logger.Write("Mainform", "Admin Module (SERVICE PROCESS)", Logger.Info);

						ProductNumberDialog productNumberDialog2 = new ProductNumberDialog(productNumberList, processType);

						if (productNumberDialog2.ShowDialog() == DialogResult.OK)
						{
							string productNumber2 = productNumberDialog2.ProductNumber;

							VariantProductNumberManager manager = new VariantProductNumberManager(productNumberList);

							string fieldID = manager.GetVariantFromProductNumber(productNumber2);

							vpcComponent[0].CamParams.FieldID = "";
							variantManagerForm[0].FieldID = fieldID;
							variantManagerForm[0].SaveFieldID_Click(this, new EventArgs());
							currentTank = new Tank(new string[] { fieldID }, tankVariantList);
						}
						else
						{
							Logger.Write("Label scan cancelled", 1);
							StopCamera(vpcIndex[0]);

							if (vpcComponent[vpcIndex[0]] != null)
							{
								vpcComponent[vpcIndex[0]].ImageControl.ShowBlackImage();
							}
							KMessageBox.Show("Label scan cancelled - The Application will be closed!", "Please restart Process", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
							backgroundWorkerAbout.CancelAsync();
							closeTimer.Start();
							return;
						}

						break;

					// User only swaps the toolboxes and sets the title.
					case ProcessType.User:
						groupBoxAdminTool.Visible = false;
						groupBoxUserCameraTool.Visible = true;

						this.Text = "View Port Camera Premset" + " - " + "User Module";

						Logger.Write("Mainform", "User Module", Logger.Info);

						aboutStatusText = "Controls activated";
						break;

					default:
						break;
				}

				// Runs for every process type; any exception in this block ends in the generic
				// error message.
				AdjustAdminUserToolbox();
			}
			catch (Exception)
			{
				KMessageBox.Show("An Error has occurred", "The Application will be closed!", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
				backgroundWorkerAbout.CancelAsync();
				closeTimer.Start();
				return;
			}

			// Start-up succeeded; closing the status box is the last step.
			backgroundWorkerAbout.CancelAsync();
			return;
		}

		//--------------------------------------------------------------
		private void MainForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Saves window bounds and state to the application ini whenever the file opens on
			// close, including closes after a failed start-up. normalStateLocation changes only in
			// MainForm_MouseMove.
			Inifile settingsContent = new Inifile();
			if (settingsContent.Open(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Belderio\\" + appName + ".ini", Inifile.Modes.Write))
			{
				settingsContent.WriteInt("Settings", "Location.X", normalStateLocation.X);
				settingsContent.WriteInt("Settings", "Location.Y", normalStateLocation.Y);
				settingsContent.WriteInt("Settings", "Size.Width", normalStateSize.Width);
				settingsContent.WriteInt("Settings", "Size.Height", normalStateSize.Height);
				settingsContent.WriteInt("Settings", "WindowState", (int)WindowState);
				settingsContent.Close();
			}

			// Start-up failed before FindCameras, so there is no camera to stop.
			if (vpcCameraManager == null)
			{
				return;
			}

			// Handlers are detached before Stop so no camera event reaches the closing form. Each
			// slot has its own try, so a failure in one slot does not skip the other; Logger.Close
			// runs once per slot.
			for (int i = 0; i < Math.Min(vpcCameraManager.CameraCount, vpcComponent.Length); i++)
			{
				try
				{
					if (vpcComponent[i] != null)
					{
						vpcComponent[i].LiveStreamChanged -= this.LiveStreamChangedEvent;
						vpcComponent[i].LiveStreamError -= this.LiveStreamErrorEvent;
						vpcComponent[i].RoaChanged -= this.vpcComponent_RoaValueChanged;
						if (vpcComponent[i].CamParams != null)
						{
							vpcComponent[i].CamParams.ValueChanged -= this.camParamChanged;
						}

						vpcComponent[i].Stop();
					}

					Logger.Close();
				}
				catch (Exception)
				{
				}
			}
		}

		#endregion

		#region Background worker

		//**************** BackgroundWorker ****************

		private void backgroundWorkerAbout_DoWork(object sender, DoWorkEventArgs e)
		{
			// Runs on the worker thread: the box is created and shown there, then every 25 ms it
			// gets the current status and DoEvents pumps its messages. This repeats until
			// CancelAsync sets CancellationPending; the using block disposes the box afterwards.
			using (InitializeBox initBox = new InitializeBox())
			{
				initBox.Show();

				do
				{
					Thread.Sleep(25);
					initBox.SetStatus(aboutStatusText);
					Application.DoEvents();
				} while (!backgroundWorkerAbout.CancellationPending);

				initBox.Hide();
			}
		}

		/// <summary>
		/// Started by each failure path and by a camera unplug. Stop comes first so the timer does
		/// not tick again, and with no Interval set it fires after the default 100 ms.
		/// </summary>
		private void closeTimer_Tick(object sender, EventArgs e)
		{
			try
			{
				closeTimer.Stop();
				this.Close();
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// Records the window position only in Normal state, for saving when the form closes.
		/// </summary>
		private void MainForm_MouseMove(object sender, MouseEventArgs e)
		{
			if (WindowState == FormWindowState.Normal)
			{
				normalStateLocation = Location;
			}
		}

		/// <summary>
		/// Records the size the same way; a size change from SetBounds in ReadIniFile also arrives
		/// here.
		/// </summary>
		private void MainForm_Resize(object sender, EventArgs e)
		{
			if (WindowState == FormWindowState.Normal)
			{
				normalStateSize = Size;
			}
		}

		/// <summary>
		/// Both image panels share this handler, and any resize refits every slot. The ROA check
		/// skips zero sizes, which AdjustImageSize would divide by.
		/// </summary>
		private void imagePanel_SizeChanged(object sender, EventArgs e)
		{
			if (vpcCameraManager == null)
			{
				return;
			}

			for (int i = 0; i < Math.Min(vpcCameraManager.CameraCount, vpcComponent.Length); i++)
			{
				if ((vpcComponent[i] != null) && (vpcComponent[i].CamParams != null))
				{
					Rectangle roa = vpcComponent[i].CamParams.CurrentRoa;

					if ((roa.Width > 0) && (roa.Height > 0))
					{
						AdjustImageSize(i, roa);
					}
				}
			}
		}

		#endregion

		#region Private Methods

		//**************** Private Methods ****************

		//--------------------------------------------------------------
		private void AdjustImageSize(int cameraIndex, Rectangle roa)
		{
			// Fits the image control inside its panel with the ROA's aspect ratio and centres it.
			// Example: a 640x480 ROA (1.33) in a 344x70 panel (4.91) is bound by height, so the
			// control is 70 high and 640*70/480 = 93.3, rounded to 93, wide, placed at (125, 0).
			double RoaRelation = (double)roa.Width / roa.Height;

			// A panel wider than the ROA ratio sets the height; otherwise the width is used.
			// Example: a 300x400 panel with a 640x480 ROA gives a 300x225 control at (0, 87).
			if ((double)imagePanel[cameraIndex].Width / imagePanel[cameraIndex].Height > RoaRelation)
			{
				userControlImage[cameraIndex].Height = imagePanel[cameraIndex].Height;
				userControlImage[cameraIndex].Width = Convert.ToInt32((double)roa.Width * imagePanel[cameraIndex].Height / roa.Height);
			}
			else
			{
				userControlImage[cameraIndex].Width = imagePanel[cameraIndex].Width;
				userControlImage[cameraIndex].Height = Convert.ToInt32((double)roa.Height * imagePanel[cameraIndex].Width / roa.Width);
			}

			// picBoxTop holds the horizontal offset and picBoxLeft the vertical one, matching
			// Point(x, y); integer division drops half pixels.
			Int32 picBoxTop = (imagePanel[cameraIndex].Width - userControlImage[cameraIndex].Width) / 2;
			Int32 picBoxLeft = (imagePanel[cameraIndex].Height - userControlImage[cameraIndex].Height) / 2;
			userControlImage[cameraIndex].Location = new Point(picBoxTop, picBoxLeft);
		}

		//--------------------------------------------------------------
		private void AdjustAdminUserToolbox()
		{
			//Verschieben der Buttons Camera Params / Database / Reference Image an die rechte Seite (Panel im Scrollpanel)
			//------------------------------------------------------------------------------------------------------------

			groupBoxUserCameraTool.Location = new Point(panelAdminTool.Width - groupBoxUserCameraTool.Width - 12, groupBoxUserCameraTool.Location.Y);

			// The user toolbox is first moved to the panel's right edge with a 12-pixel margin.
			// With two cameras it shows both buttons at height 100; with one it shrinks to 58 and
			// the first button loses its number.
			buttonCameraParams1.Enabled = true;
			buttonCameraParams1.Visible = true;

			if (Math.Min(vpcCameraManager.CameraCount, vpcComponent.Length) > 1)
			{
				buttonCameraParams2.Enabled = true;
				buttonCameraParams2.Visible = true;

				buttonCameraParams1.Text = "Camera Params 1";
				groupBoxUserCameraTool.Size = new Size(154, 100);
			}
			else
			{
				buttonCameraParams2.Enabled = false;
				buttonCameraParams2.Visible = false;

				buttonCameraParams1.Text = "Camera Params";
				groupBoxUserCameraTool.Size = new Size(154, 58);
			}
		}

		/// <summary>
		/// Reads the product-number ini on its own: a Product/Versions list, then the Types of each
		/// version, then each type's product numbers, all as numbered multi-string entries starting
		/// at 1. ReadProductNumberIniFiles does the same and adds reference numbers; the
		/// constructor calls that one.
		/// </summary>
		void ReadProductNumberIniFile()
		{
			string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + "Belderio";

			string iniFileName = folder + "\\" + appName + "_ProductNumbers.ini";

			Inifile fileContent = new Inifile();

			if (!fileContent.Open(iniFileName, Inifile.Modes.Read))
			{
				throw new Exception(iniFileName + " could not be opened");
			}

			try
			{
				int count = 1;
				List<string> versions = new List<string>();

				while (true)
				{
					// In this loop the first empty value ends the list.
					string version = fileContent.ReadMultiString("Product", "Versions", count, "");

					if (version == "")
					{
						break;
					}

					versions.Add(version);
					count++;
				}

				tankVariantList = new List<TankVariant>();

				for (int i = 0; i < versions.Count; i++)
				{
					count = 1;

					while (true)
					{
						string type = fileContent.ReadMultiString(versions[i], "Types", count, "");

						if (type == "")
						{
							break;
						}

						type = type.Trim();

						tankVariantList.Add(new TankVariant(versions[i], type));

						count++;
					}
				}

				productNumberList = new List<VariantProductNumber>();

				foreach (TankVariant tankVariant in tankVariantList)
				{
					count = 1;

					while (true)
					{
						// Here 'x' is the default for a missing entry, and it ends the list.
						string productNumber = fileContent.ReadMultiString(tankVariant.version, tankVariant.tank, count, "x");

						if (productNumber == "x")
						{
							break;
						}

						productNumber = productNumber.Trim();

						productNumberList.Add(new VariantProductNumber(tankVariant.tank, productNumber));

						count++;
					}
				}
			}
			catch (Exception)
			{
				// Parse errors return quietly and leave the lists as far as they got.
				return;
			}
			finally
			{
				fileContent.Close();
			}
		}

		/// <summary>
		/// Works like ReadProductNumberIniFile but pairs the n-th product number of each version
		/// and type with the n-th entry of the reference-number file. Failing to open either file
		/// throws; parse errors leave partial lists.
		/// </summary>
		void ReadProductNumberIniFiles()
		{
			string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + "Belderio";

			string iniFileName = folder + "\\" + appName + "_ProductNumbers.ini";

			Inifile fileContent = new Inifile();

			string productReferenceIniFileName = folder + "\\" + appName + "_ProductReferenceNumbers.ini";

			Inifile referenceContent = new Inifile();

			if (!fileContent.Open(iniFileName, Inifile.Modes.Read))
			{
				throw new Exception(iniFileName + " or " + productReferenceIniFileName + " could not be opened");
			}

			if (!referenceContent.Open(productReferenceIniFileName, Inifile.Modes.Read))
			{
				throw new Exception(iniFileName + " or " + productReferenceIniFileName + " could not be opened");
			}

			try
			{
				int count = 1;
				List<string> versions = new List<string>();

				while (true)
				{
					string version = fileContent.ReadMultiString("Product", "Versions", count, "");

					if (version == "")
					{
						break;
					}

					versions.Add(version);
					count++;
				}

				tankVariantList = new List<TankVariant>();

				for (int i = 0; i < versions.Count; i++)
				{
					count = 1;

					while (true)
					{
						string type = fileContent.ReadMultiString(versions[i], "Types", count, "");

						if (type == "")
						{
							break;
						}

						type = type.Trim();

						tankVariantList.Add(new TankVariant(versions[i], type));

						count++;
					}
				}

				productNumberList = new List<VariantProductNumber>();

				foreach (TankVariant tankVariant in tankVariantList)
				{
					count = 1;

					while (true)
					{
						string productNumber = fileContent.ReadMultiString(tankVariant.version, tankVariant.tank, count, "x");
						// Both files are read with the same version, type and index, so entries
						// pair by position.
						string referenceNumber = referenceContent.ReadMultiString(tankVariant.version, tankVariant.tank, count, "x");

						// A product number without a reference is kept with a null reference; a
						// reference without a product number, or neither, ends the type's list.
						// Example: three product numbers and two references give three entries,
						// the last with a null reference.
						if ((productNumber != "x") && (referenceNumber != "x"))
						{
							productNumber = productNumber.Trim();
							referenceNumber = referenceNumber.Trim();

							productNumberList.Add(new VariantProductNumber(tankVariant.tank, productNumber, referenceNumber));

							count++;
						}
						else if ((productNumber != "x") && (referenceNumber == "x"))
						{
							productNumber = productNumber.Trim();

							productNumberList.Add(new VariantProductNumber(tankVariant.tank, productNumber, null));

							count++;

						}
						else
						{
							break;
						}
					}
				}
			}
			catch (Exception)
			{
				return;
			}
			finally
			{
				fileContent.Close();
				referenceContent.Close();
			}
		}

		//--------------------------------------------------------------
		private void ReadIniFile()
		{
			// -99 means no Logger level was found, which triggers writing the defaults back to the
			// file.
			int readAgain = -99;
			string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + "Belderio";

			// Creates the common data folder on first run, before the file is opened for reading
			// or writing.
			if (!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}

			string iniFileName = folder + "\\" + appName + ".ini";

			Inifile fileContent = new Inifile();

			if (fileContent.Open(iniFileName, Inifile.Modes.Read))
			{
				try
				{
					// Only a probe for the key; the real level is read next, with 1 as default.
					readAgain = fileContent.ReadInt("Logger", "level", -99);

					// A missing log key reads as 0 and switches logging off.
					this.openLogger = Convert.ToBoolean(fileContent.ReadInt("Logger", "log", 0));
					this.logLevel = Convert.ToInt16(fileContent.ReadInt("Logger", "level", 1));

					databaseFolder = fileContent.ReadString("Database", "folder", @"C:\SE");

					// Guarantees a trailing backslash so file names can be appended directly.
					if (!databaseFolder.EndsWith(@"\"))
					{
						databaseFolder = databaseFolder + @"\";
					}

					// Restores the saved bounds, defaulting to position 0,0 and size 1022x736,
					// followed by the saved window state.
					this.SetBounds(fileContent.ReadInt("Settings", "Location.X", 0), fileContent.ReadInt("Settings", "Location.Y", 0), fileContent.ReadInt("Settings", "Size.Width", 1022), fileContent.ReadInt("Settings", "Size.Height", 736), System.Windows.Forms.BoundsSpecified.All);

					int windowState = fileContent.ReadInt("Settings", "WindowState", (int)FormWindowState.Normal);
					this.WindowState = (FormWindowState)windowState;
				}
				catch (Exception) { }
				finally { fileContent.Close(); }
			}
			// Runs when the file could not be opened or had no Logger level, and writes the log
			// flag, level and database folder into it.
			if (readAgain == -99)  // Inifile already read ?
			{
				Console.WriteLine("MainForm - ReadIniFile: IniFileName = " + iniFileName);
				if (fileContent.Open(iniFileName, Inifile.Modes.Write))
				{
					try
					{
						fileContent.WriteInt("Logger", "log", Convert.ToInt32(openLogger));
						fileContent.WriteInt("Logger", "level", logLevel);
						fileContent.WriteString("Database", "folder", databaseFolder);
					}
					catch (Exception) { return; }
					finally { fileContent.Close(); }
				}
			}
		}

		//--------------------------------------------------------------
		private void variantManager_WriteIniFileEvent(object sender, IniFileNameEventArgs args)
		{
			// Only the Parameter process reacts when a VariantManager writes its ini file.
			switch (processType)
			{
				case ProcessType.User:
				case ProcessType.Service:
				case ProcessType.Verification:
				case ProcessType.Production:
					break;

				case ProcessType.Parameter:
					// Extended settings are written to the same special ini file first.
					if (extSettingsForm != null)
					{
						extSettingsForm.SpecialIniFile = args.iniFileName;
						extSettingsForm.WriteSpecialIniFile();
					}

					//VariantManager
					int cameraIndex = (sender as VariantManager).VpcComponent.CameraIndex;

					// The sender's component index picks the slot whose current values and ROA are
					// saved into the field-ID ini file.
					CamParamValues values = vpcComponent[cameraIndex].CamParams.CurrentCamParamValues;
					Rectangle roa = vpcComponent[cameraIndex].CamParams.CurrentRoa;

					variantManagerForm[cameraIndex].SaveCameraParamsToFieldIdIniFile(values, roa);

					// A non-empty field ID rebuilds the tank from that ID and unlocks Camera
					// Params, Setup and the reference images; until then they stay disabled.
					if (values.fieldID != "")
					{
						currentTank = new Tank(new string[] { values.fieldID }, tankVariantList);

						buttonCameraParams.Enabled = true;
						buttonSetup.Enabled = true;
						groupBoxRefImages.Enabled = true;
					}
					break;

				default:
					break;
			}
		}

		//--------------------------------------------------------------
		private void variantManager_ReadIniFileEvent(object sender, IniFileNameEventArgs args)
		{
			//VariantManager
			int cameraIndex = (sender as VariantManager).VpcComponent.CameraIndex;

			// With the extended-settings form present, the form loads the file and its controls
			// are copied in; otherwise the file is read directly with built-in defaults.
			if (extSettingsForm != null)
			{
				extSettingsForm.SpecialIniFile = args.iniFileName;
				extSettingsForm.ReadSpecialIniFile();
				GetExtendedSettings();
			}
			else
			{
				GetExtendedSettingsFromIniFile(args.iniFileName);
			}
		}

		//--------------------------------------------------------------
		private void GetExtendedSettings()
		{
			// Copies label texts and positions from the extended-settings form and loads the four
			// symbol images from embedded resources; without the form nothing changes.
			if (extSettingsForm == null)
			{
				return;
			}

			pointPhaseA1.X = extSettingsForm.trackBarLabelA1PosX.Value;
			pointPhaseA1.Y = extSettingsForm.trackBarLabelA1PosY.Value;
			textPhaseA1 = extSettingsForm.textBoxA1Text.Text;

			pointPhaseB1.X = extSettingsForm.trackBarLabelB1PosX.Value;
			pointPhaseB1.Y = extSettingsForm.trackBarLabelB1PosY.Value;
			textPhaseB1 = extSettingsForm.textBoxB1Text.Text;

			pointPhaseC1.X = extSettingsForm.trackBarLabelC1PosX.Value;
			pointPhaseC1.Y = extSettingsForm.trackBarLabelC1PosY.Value;
			textPhaseC1 = extSettingsForm.textBoxC1Text.Text;

			pointPhaseA2.X = extSettingsForm.trackBarLabelA2PosX.Value;
			pointPhaseA2.Y = extSettingsForm.trackBarLabelA2PosY.Value;
			textPhaseA2 = extSettingsForm.textBoxA2Text.Text;

			pointPhaseB2.X = extSettingsForm.trackBarLabelB2PosX.Value;
			pointPhaseB2.Y = extSettingsForm.trackBarLabelB2PosY.Value;
			textPhaseB2 = extSettingsForm.textBoxB2Text.Text;

			pointPhaseC2.X = extSettingsForm.trackBarLabelC2PosX.Value;
			pointPhaseC2.Y = extSettingsForm.trackBarLabelC2PosY.Value;
			textPhaseC2 = extSettingsForm.textBoxC2Text.Text;

			// Label positions come from the form's track bars, and AutoSize lets the text set each
			// label's width.
			labelConnect.Text = extSettingsForm.textBoxLabel1.Text;
			labelConnect.AutoSize = true;
			int x = extSettingsForm.trackBarLabel1PosX.Value;
			int y = extSettingsForm.trackBarLabel1PosY.Value;
			labelConnect.Location = new System.Drawing.Point(x, y);

			labelGround.Text = extSettingsForm.textBoxLabel2.Text;
			labelGround.AutoSize = true;
			x = extSettingsForm.trackBarLabel2PosX.Value;
			y = extSettingsForm.trackBarLabel2PosY.Value;
			labelGround.Location = new System.Drawing.Point(x, y);

			Assembly _assembly;
			Stream imageStream;
			string imageString;

			// Resource names are the namespace prefix plus the symbol file name; a name with no
			// matching resource hides its box.
			_assembly = Assembly.GetExecutingAssembly();
			imageString = "de.belderio.VPC14.VPC_Premset." + extSettingsForm.connect1Symbol;
			imageStream = _assembly.GetManifestResourceStream(imageString);

			if (imageStream != null)
			{
				Bitmap symbol = new Bitmap(imageStream);
				if (symbol != null)
				{
					x = extSettingsForm.trackBarConnectSymbol1PosX.Value;
					y = extSettingsForm.trackBarConnectSymbol1PosY.Value;
					pictureBoxConnect1.Visible = true;
					pictureBoxConnect1.BackgroundImage = symbol;
					pictureBoxConnect1.Location = new System.Drawing.Point(x, y);
				}
			}
			else
			{
				pictureBoxConnect1.Visible = false;
			}

			// The suffix names the reference image, not the box: the ground symbol of image 1 goes
			// into pictureBoxConnect2, and the connect symbol of image 2 into pictureBoxGround1.
			imageString = "de.belderio.VPC14.VPC_Premset." + extSettingsForm.ground1Symbol;
			imageStream = _assembly.GetManifestResourceStream(imageString);

			if (imageStream != null)
			{
				Bitmap symbol = new Bitmap(imageStream);
				if (symbol != null)
				{
					x = extSettingsForm.trackBarGroundSymbol1PosX.Value;
					y = extSettingsForm.trackBarGroundSymbol1PosY.Value;
					pictureBoxConnect2.Visible = true;

					pictureBoxConnect2.BackgroundImage = symbol;
					pictureBoxConnect2.Location = new System.Drawing.Point(x, y);
				}
			}
			else
			{
				pictureBoxConnect2.Visible = false;
			}
			
			imageString = "de.belderio.VPC14.VPC_Premset." + extSettingsForm.connect2Symbol;
			imageStream = _assembly.GetManifestResourceStream(imageString);

			if (imageStream != null)
			{
				Bitmap symbol = new Bitmap(imageStream);
				if (symbol != null)
				{
					x = extSettingsForm.trackBarConnectSymbol2PosX.Value;
					y = extSettingsForm.trackBarConnectSymbol2PosY.Value;
					pictureBoxGround1.Visible = true;

					pictureBoxGround1.BackgroundImage = symbol;
					pictureBoxGround1.Location = new System.Drawing.Point(x, y);
				}
			}
			else
			{
				pictureBoxGround1.Visible = false;
			}

			imageString = "de.belderio.VPC14.VPC_Premset." + extSettingsForm.ground2Symbol;
			imageStream = _assembly.GetManifestResourceStream(imageString);

			if (imageStream != null)
			{
				Bitmap symbol = new Bitmap(imageStream);
				if (symbol != null)
				{
					x = extSettingsForm.trackBarGroundSymbol2PosX.Value;
					y = extSettingsForm.trackBarGroundSymbol2PosY.Value;
					pictureBoxGround2.Visible = true;

					pictureBoxGround2.BackgroundImage = symbol;
					pictureBoxGround2.Location = new System.Drawing.Point(x, y);
				}
			}
			else
			{
				pictureBoxGround2.Visible = false;
			}
		}

		//--------------------------------------------------------------
		private void GetExtendedSettingsFromIniFile(string iniFileName)
		{
			// Reads the same settings as GetExtendedSettings from the ini's ConnectImage and
			// GroundImage sections; 'No Text' stands for an empty text. Example: a missing
			// PhaseA.Text gives 'PhaseA', and 'No Text' gives ''. A file that cannot be opened
			// changes nothing.
			Inifile fileContent = new Inifile();

			if (fileContent.Open(iniFileName, Inifile.Modes.Read))
			{
				try
				{
					// Each value is applied as soon as it is read, so an exception part way
					// through leaves the earlier values in place.
					pointPhaseA1.X = fileContent.ReadInt("ConnectImage", "PhaseA.X", 90);
					pointPhaseA1.Y = fileContent.ReadInt("ConnectImage", "PhaseA.Y", 45);
					string value1 = fileContent.ReadString("ConnectImage", "PhaseA.Text", "PhaseA");

					if (value1 == "No Text")
					{
						textPhaseA1 = "";
					}
					else
					{
						textPhaseA1 = value1;
					}

					pointPhaseB1.X = fileContent.ReadInt("ConnectImage", "PhaseB.X", 145);
					pointPhaseB1.Y = fileContent.ReadInt("ConnectImage", "PhaseB.Y", 55);
					value1 = fileContent.ReadString("ConnectImage", "PhaseB.Text", "PhaseB");

					if (value1 == "No Text")
					{
						textPhaseB1 = "";
					}
					else
					{
						textPhaseB1 = value1;
					}

					pointPhaseC1.X = fileContent.ReadInt("ConnectImage", "PhaseC.X", 210);
					pointPhaseC1.Y = fileContent.ReadInt("ConnectImage", "PhaseC.Y", 65);
					value1 = fileContent.ReadString("ConnectImage", "PhaseC.Text", "PhaseC");

					if (value1 == "No Text")
					{
						textPhaseC1 = "";
					}
					else
					{
						textPhaseC1 = value1;
					}

					pointPhaseA2.X = fileContent.ReadInt("GroundImage", "PhaseA.X", 90);
					pointPhaseA2.Y = fileContent.ReadInt("GroundImage", "PhaseA.Y", 45);
					value1 = fileContent.ReadString("GroundImage", "PhaseA.Text", "PhaseA");

					if (value1 == "No Text")
					{
						textPhaseA2 = "";
					}
					else
					{
						textPhaseA2 = value1;
					}

					pointPhaseB2.X = fileContent.ReadInt("GroundImage", "PhaseB.X", 145);
					pointPhaseB2.Y = fileContent.ReadInt("GroundImage", "PhaseB.Y", 55);
					value1 = fileContent.ReadString("GroundImage", "PhaseB.Text", "PhaseB");

					if (value1 == "No Text")
					{
						textPhaseB2 = "";
					}
					else
					{
						textPhaseB2 = value1;
					}

					pointPhaseC2.X = fileContent.ReadInt("GroundImage", "PhaseC.X", 210);
					pointPhaseC2.Y = fileContent.ReadInt("GroundImage", "PhaseC.Y", 65);
					value1 = fileContent.ReadString("GroundImage", "PhaseC.Text", "PhaseC");

					if (value1 == "No Text")
					{
						textPhaseC2 = "";
					}
					else
					{
						textPhaseC2 = value1;
					}

					value1 = fileContent.ReadString("ConnectImage", "Label.Text", "Connect");

					// Label defaults are 'Connect' at (94, 2) and 'Ground' at (102, 2).
					int x = fileContent.ReadInt("ConnectImage", "Label.X", 94);
					int y = fileContent.ReadInt("ConnectImage", "Label.Y", 2);

					labelConnect.AutoSize = true;
					labelConnect.Location = new System.Drawing.Point(x, y);

					if (value1 == "No Text")
					{
						labelConnect.Text = "";
					}
					else
					{
						labelConnect.Text = value1;
					}

					value1 = fileContent.ReadString("GroundImage", "Label.Text", "Ground");

					x = fileContent.ReadInt("GroundImage", "Label.X", 102);
					y = fileContent.ReadInt("GroundImage", "Label.Y", 2);

					labelGround.AutoSize = true;
					labelGround.Location = new System.Drawing.Point(x, y);

					if (value1 == "No Text")
					{
						labelGround.Text = "";
					}
					else
					{
						labelGround.Text = value1;
					}

					Assembly _assembly = Assembly.GetExecutingAssembly();
					string value = fileContent.ReadString("ConnectImage", "ConnectSymbol.Name", "ConnectOnSymbol.png");
					int x1 = fileContent.ReadInt("ConnectImage", "ConnectSymbol.X", 1);
					int y1 = fileContent.ReadInt("ConnectImage", "ConnectSymbol.Y", 2);

					string imageString = "de.belderio.VPC14.VPC_Premset." + value;
					Stream imageStream = _assembly.GetManifestResourceStream(imageString);

					if (imageStream != null)
					{
						Bitmap symbol = new Bitmap(imageStream);
						if (symbol != null)
						{
							pictureBoxConnect1.Visible = true;
							pictureBoxConnect1.BackgroundImage = symbol;
							pictureBoxConnect1.Location = new System.Drawing.Point(x1, y1);
						}
					}
					else
					{
						pictureBoxConnect1.Visible = false;
					}

					// The connect image's ground symbol defaults to 'No Symbol'; unless a resource
					// has that name, its box is hidden.
					value = fileContent.ReadString("ConnectImage", "GroundSymbol.Name", "No Symbol");
					x1 = fileContent.ReadInt("ConnectImage", "GroundSymbol.X", 1);
					y1 = fileContent.ReadInt("ConnectImage", "GroundSymbol.Y", 60);

					imageString = "de.belderio.VPC14.VPC_Premset." + value;
					imageStream = _assembly.GetManifestResourceStream(imageString);

					if (imageStream != null)
					{
						Bitmap symbol = new Bitmap(imageStream);
						if (symbol != null)
						{
							pictureBoxConnect2.Visible = true;
							pictureBoxConnect2.BackgroundImage = symbol;
							pictureBoxConnect2.Location = new System.Drawing.Point(x1, y1);
						}
					}
					else
					{
						pictureBoxConnect2.Visible = false;
					}

					value = fileContent.ReadString("GroundImage", "ConnectSymbol.Name", "ConnectOffSymbol.png");
					x1 = fileContent.ReadInt("GroundImage", "ConnectSymbol.X", 1);
					y1 = fileContent.ReadInt("GroundImage", "ConnectSymbol.Y", 2);

					imageString = "de.belderio.VPC14.VPC_Premset." + value;
					imageStream = _assembly.GetManifestResourceStream(imageString);

					if (imageStream != null)
					{
						Bitmap symbol = new Bitmap(imageStream);
						if (symbol != null)
						{
							pictureBoxGround1.Visible = true;
							pictureBoxGround1.BackgroundImage = symbol;
							pictureBoxGround1.Location = new System.Drawing.Point(x1, y1);
						}
					}
					else
					{
						pictureBoxGround1.Visible = false;
					}

					value = fileContent.ReadString("GroundImage", "GroundSymbol.Name", "GroundOffSymbol.png");
					x1 = fileContent.ReadInt("GroundImage", "GroundSymbol.X", 1);
					y1 = fileContent.ReadInt("GroundImage", "GroundSymbol.Y", 60);

					imageString = "de.belderio.VPC14.VPC_Premset." + value;
					imageStream = _assembly.GetManifestResourceStream(imageString);

					if (imageStream != null)
					{
						Bitmap symbol = new Bitmap(imageStream);
						if (symbol != null)
						{
							pictureBoxGround2.Visible = true;
							pictureBoxGround2.BackgroundImage = symbol;
							pictureBoxGround2.Location = new System.Drawing.Point(x1, y1);
						}
					}
					else
					{
						pictureBoxGround2.Visible = false;
					}
				}
				catch (Exception)
				{ return; }
				finally
				{
					fileContent.Close();
				}
			}
		}

		//--------------------------------------------------------------
		private void ReadRegistry()
		{
			// Reads the Admin value from the vendor's key under the local machine hive; on 64-bit
			// Windows it reads the Wow6432Node branch, which is the 32-bit registry view.
			try
			{
				Microsoft.Win32.RegistryKey registryKey = null;

				if (Environment.Is64BitOperatingSystem)
				{
					registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\" + "Zallanex Electric" + "\\" + appName);
				}
				else
				{
					registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\" + "Zallanex Electric" + "\\" + appName);
				}

				// A missing key leaves admin at its default of true. A missing Admin value comes
				// back from GetValue as null, and Convert.ToBoolean turns null into false.
				if (registryKey != null)
				{
					Logger.Write("ReadRegistry: SubKey = " + registryKey.Name, Logger.Debug2);

					admin = Convert.ToBoolean(registryKey.GetValue("Admin"));

					Logger.Write("ReadRegistry: Admin = " + admin.ToString(), -1);
				}
				else
				{
					Logger.Write("ReadRegistry: SubKey = null", Logger.Debug2);
				}
			}
			catch (Exception ex)
			{
				// Any registry error, such as missing access rights, falls back to User.
				admin = false;
				Logger.Write("ReadRegistry: Admin = " + admin.ToString() + " (" + ex.Message + ")", Logger.Error);
			}
		}

		//--------------------------------------------------------------
		private int FindCameras()
		{
			// Creates the camera manager and subscribes the plug event before searching. It then
			// creates a component for every camera found in the first two manager positions, with
			// mirroring, reticles and rectangle switched off.
			try
			{
				vpcCameraManager = new VPC14_CameraManager();

				vpcCameraManager.CameraPlugEvent += new CameraPlugEventHandler(vpcCameraManager_CameraPlugEvent);

				vpcCameraManager.SearchForCameras();

				int cameraCount = vpcCameraManager.CameraCount;

				for (int i = 0; i < Math.Min(cameraCount, vpcComponent.Length); i++)
				{
					if (vpcCameraManager.VpcCamera[i] == null)
					{
						vpcComponent[i] = null;
					}
					else
					{
						vpcComponent[i] = new VPC14Component_DualCamera(this.components);

						vpcComponent[i].ImageControl = null;
						vpcComponent[i].MirrorHorizontal = false;
						vpcComponent[i].MirrorVertical = false;
						vpcComponent[i].ShowReticle1 = false;
						vpcComponent[i].ShowReticle2 = false;
						vpcComponent[i].ShowRectangle = false;

						cameraID[i] = vpcCameraManager.CameraID[i];

						// Keeps the ID up to the first space, so 'T1_CAM1 rev' becomes 'T1_CAM1';
						// a space at index 0 keeps the whole string.
						int j = cameraID[i].IndexOf(' ');
						if (j > 0)
						{
							cameraID[i] = cameraID[i].Substring(0, j);
						}

						serialNumber[i] = vpcCameraManager.SerialNumber[i];

						aboutStatusText = "Camera " + (i + 1).ToString() + ": " + serialNumber[i];
					}
				}
				// Returns the manager's full count, which may be larger than the two slots.
				return cameraCount;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		//--------------------------------------------------------------
		private void StartCamera(int index)
		{
			// Start order for a slot: bind the image control, subscribe the stream events and
			// start the stream. Then bind both manager forms, write the tags, fit the image to the
			// ROA, start the live image, and subscribe ROA and parameter events. Any failure,
			// wherever it happens, is rethrown as the slot's reconnect message.
			try
			{
				this.Cursor = Cursors.WaitCursor;

				// Only slots 0 and 1 exist.
				if ((index < 0) || (index > 1))
				{
					throw new Exception("Wrong Camera Index");
				}

				userControlImage[index].VpcComponent = vpcComponent[index];

				aboutStatusText = "Start Camera " + (index + 1).ToString() + " ...";

				try
				{
					vpcComponent[index].LiveStreamChanged += this.LiveStreamChangedEvent;
					vpcComponent[index].LiveStreamError += this.LiveStreamErrorEvent;

					vpcComponent[index].Start(appName, true);

					isLive[index] = true;

					// timerLed is shared by both slots; starting it while it already runs keeps it
					// running.
					timerLed.Start();
				}
				catch (Exception)
				{
					string message = "";
					if (index == 0)
					{
						message = "Connect 1st Camera and restart Application.";
					}
					else if (index == 1)
					{
						message = "Connect 2nd Camera and restart Application.";
					}
					throw new Exception(message);
				}

				if (camParamsManagerForm[index] != null)
				{
					camParamsManagerForm[index].VpcComponent = vpcComponent[index];
				}

				if (variantManagerForm[index] != null)
				{
					variantManagerForm[index].VpcComponent = vpcComponent[index];
					// Each call adds these handlers again; StopCamera removes them.
					variantManagerForm[index].BitmapChanged += new ValueChangedEventHandler(variantManager_BitmapChanged);
					variantManagerForm[index].CamParamsChanged += new ValueChangedEventHandler(variantManager_CamParamsChanged);
					variantManagerForm[index].DeleteFileEvent += new ValueChangedEventHandler(variantManager_DeleteFileEvent);
				}

				// Marks the slot as connected: live LED on and tags taken from the field ID.
				SetFieldIDLabel(index, true);

				aboutStatusText = "Update Parameters ...";
				vpcComponent[index].CamParams.UpdateUserControls();

				if (vpcComponent[index] != null)
				{
					Rectangle roa = vpcComponent[index].CamParams.CurrentRoa;

					Console.WriteLine("StartCamera: ROA " + index.ToString() + ": " + roa.Width.ToString() + "/" + roa.Height.ToString());

					if ((roa.Width > 0) && (roa.Height > 0))
					{
						AdjustImageSize(index, roa);
					}
				}

				aboutStatusText = "Start Live Image ...";
				vpcComponent[index].StartLiveImage();
				vpcComponent[index].StartLiveImageTimer();

				vpcComponent[index].RoaChanged += this.vpcComponent_RoaValueChanged;
				vpcComponent[index].BeforeRoaChange += vpcComponent_BeforeRoaChange;
				vpcComponent[index].AfterRoaChange += vpcComponent_AfterRoaChange;

				vpcComponent[index].CamParams.ValueChanged += new ValueChangedEventHandler(camParamChanged);
			}
			catch (Exception)
			{
				string message = "";
				if (index == 0)
				{
					message = "Connect 1st Camera and restart Application.";
				}
				else if (index == 1)
				{
					message = "Connect 2nd Camera and restart Application.";
				}
				throw new Exception(message);
			}
			finally
			{
				// The wait cursor is reset on every path.
				this.Cursor = Cursors.Default;
			}
		}

		//--------------------------------------------------------------
		private void StopCamera(int index)
		{
			// Stops the shared LED timer for both slots, marks this slot unconnected, stops and
			// releases its component and detaches handlers. Errors are swallowed, and the image
			// control and manager forms lose their component reference either way.
			try
			{
				timerLed.Stop();

				SetFieldIDLabel(index, false);

				vpcComponent[index].Stop();
				vpcComponent[index].LiveStreamChanged -= this.LiveStreamChangedEvent;
				vpcComponent[index].LiveStreamError -= this.LiveStreamErrorEvent;
				vpcComponent[index].RoaChanged -= this.vpcComponent_RoaValueChanged;
				vpcComponent[index].CamParams.ValueChanged -= this.camParamChanged;
				vpcComponent[index].Release();

				if (variantManagerForm[index] != null)
				{
					// Removing a freshly created delegate works because delegate equality compares
					// target and method.
					variantManagerForm[index].BitmapChanged -= new ValueChangedEventHandler(variantManager_BitmapChanged);
					variantManagerForm[index].CamParamsChanged -= new ValueChangedEventHandler(variantManager_CamParamsChanged);
					variantManagerForm[index].DeleteFileEvent -= new ValueChangedEventHandler(variantManager_DeleteFileEvent);
				}
			}
			catch (Exception)
			{ }

			userControlImage[index].VpcComponent = null;

			if (camParamsManagerForm[index] != null)
			{
				camParamsManagerForm[index].VpcComponent = null;
			}

			if (variantManagerForm[index] != null)
			{
				variantManagerForm[index].VpcComponent = null;
			}
		}

		//--------------------------------------------------------------
		private void variantManager_DeleteFileEvent(object sender, ValueChangedEventArgs args)
		{
			// paramName carries a file path. A path that holds the current field ID and '_Connect'
			// or '_Ground' clears that reference picture first; an empty field ID matches every
			// path, since Contains of an empty string is true.
			int cameraIndex = (sender as VariantManager).VpcComponent.CameraIndex;

			if (args.paramName.Contains(vpcComponent[cameraIndex].CamParams.FieldID))
			{
				if (args.paramName.Contains("_Connect"))
				{
					pictureBoxConnect.Image = null;
				}
				else if (args.paramName.Contains("_Ground"))
				{
					pictureBoxGround.Image = null;
				}
			}

			// Deletion errors are ignored.
			try
			{
				if (File.Exists(args.paramName))
				{
					File.Delete(args.paramName);
				}
			}
			catch (Exception)
			{ }
		}

		//--------------------------------------------------------------
		private void variantManager_CamParamsChanged(object sender, ValueChangedEventArgs args)
		{
			// Only the 'camparams' notification copies exposure, gain and mirroring from the
			// VariantManager into the camera and then applies its ROA; a missing component,
			// parameter set or value set ends the handler quietly.
			int cameraIndex = (sender as VariantManager).VpcComponent.CameraIndex;

			if ((vpcComponent[cameraIndex] == null) || (vpcComponent[cameraIndex].CamParams == null) || (variantManagerForm[cameraIndex].CamParamValues == null))
			{
				return;
			}

			if (args.paramName == "camparams")
			{
				vpcComponent[cameraIndex].CamParams.AET = variantManagerForm[cameraIndex].CamParamValues.aet;
				vpcComponent[cameraIndex].CamParams.ShutterRegValue = variantManagerForm[cameraIndex].CamParamValues.shutter_regValue;

				vpcComponent[cameraIndex].CamParams.AGC = variantManagerForm[cameraIndex].CamParamValues.agc;
				vpcComponent[cameraIndex].CamParams.GainRegValue = variantManagerForm[cameraIndex].CamParamValues.gain_regValue;

				vpcComponent[cameraIndex].CamParams.MirrorHorizontal = variantManagerForm[cameraIndex].CamParamValues.mirrorHorizontal;
				vpcComponent[cameraIndex].CamParams.MirrorVertical = variantManagerForm[cameraIndex].CamParamValues.mirrorVertical;

				Console.WriteLine("CamParamsChanged: ROA " + cameraIndex.ToString() + ": " +
									variantManagerForm[cameraIndex].CurrentRoa.Width.ToString() + "/" + variantManagerForm[cameraIndex].CurrentRoa.Height.ToString());

				// The ROA is applied last, after exposure, gain and mirroring have been set.
				vpcComponent[cameraIndex].ChangeRoa(variantManagerForm[cameraIndex].CurrentRoa, false);
			}
		}

		//--------------------------------------------------------------
		private void variantManager_BitmapChanged(object sender, ValueChangedEventArgs args)
		{
			// 'Connect' and 'Ground' load the matching bitmap from the sender slot's
			// VariantManager; if the property throws, the picture is cleared.
			int cameraIndex = (sender as VariantManager).VpcComponent.CameraIndex;

			if (args.paramName == "Connect")
			{
				try
				{
					Bitmap newBitmap = variantManagerForm[cameraIndex].ConnectBitmap;
					pictureBoxConnect.Image = newBitmap;
				}
				catch (Exception)
				{
					pictureBoxConnect.Image = null;
				}
			}
			else if (args.paramName == "Ground")
			{
				try
				{
					Bitmap newBitmap = variantManagerForm[cameraIndex].GroundBitmap;
					pictureBoxGround.Image = newBitmap;
				}
				catch (Exception)
				{
					pictureBoxGround.Image = null;
				}
			}
		}

		/// <summary>
		/// Signature used to marshal plug events onto the UI thread.
		/// </summary>
		private delegate void PlugEventDelegate(CameraPlugEventArgs args);

		//--------------------------------------------------------------
		private void vpcCameraManager_CameraPlugEvent(object sender, CameraPlugEventArgs args)
		{
			// BeginInvoke queues the handling on the form's thread and returns at once, so the
			// camera manager does not wait for the message box.
			this.BeginInvoke(new PlugEventDelegate(CameraPlugEvent), new object[] { args });
		}

		//--------------------------------------------------------------
		private void CameraPlugEvent(CameraPlugEventArgs args)
		{
			// Only PlugOut is handled: the event's camera index is mapped through vpcIndex, the
			// camera is stopped and shown black, and the application closes. Plug-in events are
			// ignored.
			if (args.plugAction == PlugAction.PlugOut)
			{
				Logger.Write("vpcCameraManager_CameraPlugEvent:: PlugOut " + args.cameraIndex.ToString(), 1);

				StopCamera(vpcIndex[args.cameraIndex]);

				if (vpcComponent[vpcIndex[args.cameraIndex]] != null)
				{
					vpcComponent[vpcIndex[args.cameraIndex]].ImageControl.ShowBlackImage();
				}

				KMessageBox.Show("Camera unplugged - The Application will be closed!", "Please reconnect Cable and restart Application", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
				closeTimer.Start();
			}
		}

		//--------------------------------------------------------------
		private void SetTags(int index)
		{
			// Handles three field ID cases: empty, containing 'error' in any letter case, or
			// 'cameraID productSerial'. Only the last case turns the labels black and rearranges
			// the layout.
			if (vpcComponent[index].CamParams.FieldID == "")
			{
				// Admin types show the camera serial, while User sees only a warning.
				switch (processType)
				{
					case ProcessType.Service:
					case ProcessType.Production:
					case ProcessType.Parameter:
						labelTag1[index].Text = "";
						labelTag2[index].Text = "SN Camera = " + vpcComponent[index].CamParams.SerialNumber;
						break;

					case ProcessType.Verification:
						labelTag1[index].Text = "No Camera ID!";
						labelTag2[index].Text = "SN Camera = " + vpcComponent[index].CamParams.SerialNumber;
						break;

					case ProcessType.User:
						labelTag1[index].Text = "No Camera ID!";
						labelTag2[index].Text = "";
						break;

					default:
						break;
				}

				labelTag1[index].ForeColor = Color.FromArgb(167, 0, 36);
				labelTag2[index].ForeColor = Color.FromArgb(167, 0, 36);
			}
			else if (vpcComponent[index].CamParams.FieldID.ToLower().Contains("error"))
			{
				switch (processType)
				{
					case ProcessType.Service:
					case ProcessType.Production:
					case ProcessType.Parameter:
						labelTag1[index].Text = "";
						labelTag2[index].Text = "SN Camera = " + vpcComponent[index].CamParams.SerialNumber;
						break;

					case ProcessType.Verification:
						labelTag1[index].Text = "";
						labelTag2[index].Text = "SN Camera = " + vpcComponent[index].CamParams.SerialNumber;
						break;

					case ProcessType.User:
						labelTag1[index].Text = "";
						labelTag2[index].Text = "";
						break;

					default:
						break;
				}

				labelTag1[index].ForeColor = Color.FromArgb(167, 0, 36);
				labelTag2[index].ForeColor = Color.FromArgb(167, 0, 36);
			}
			else
			{
				// Splits at the first space: 'T1_CAM1 4711' gives 'Camera ID = T1_CAM1' and 'SN
				// Product = 4711, SN Camera = …'. Without a space, the product serial is shown as
				// n.a.
				int j = vpcComponent[index].CamParams.FieldID.IndexOf(' ');
				int k = vpcComponent[index].CamParams.FieldID.Length;

				if (j > 0)
				{
					string s0 = vpcComponent[index].CamParams.FieldID.Substring(0, j);
					string s1 = vpcComponent[index].CamParams.FieldID.Substring(j + 1, k - j - 1);

					labelTag1[index].Text = "Camera ID = " + s0;
					labelTag2[index].Text = "SN Product = " + s1 + ", SN Camera = " + vpcComponent[index].CamParams.SerialNumber;
				}
				else
				{
					labelTag1[index].Text = "Camera ID = " + vpcComponent[index].CamParams.FieldID;
					labelTag2[index].Text = "SN Product n.a., SN Camera = " + vpcComponent[index].CamParams.SerialNumber;
				}

				labelTag1[index].ForeColor = Color.Black;
				labelTag2[index].ForeColor = Color.Black;

				// The layout depends on the process type. The header row becomes 167 pixels
				// (Parameter) or 115; the footer becomes 35, or 150 with the warning picture in
				// User. Row styles are replaced by RemoveAt and Insert at the same index, and both
				// camera panels change whichever slot called.
				switch (processType)
				{
					case ProcessType.Parameter:
						tableLayoutPanelLeft.RowStyles.RemoveAt(0);
						tableLayoutPanelLeft.RowStyles.Insert(0, new RowStyle(SizeType.Absolute, 167));

						tableLayoutPanelLeft.RowStyles.RemoveAt(2);
						tableLayoutPanelLeft.RowStyles.Insert(2, new RowStyle(SizeType.Absolute, 35));

						pictureBoxDangerPic.Visible = false;

						tableLayoutPanelCamera1.RowStyles.RemoveAt(0);
						tableLayoutPanelCamera1.RowStyles.Insert(0, new RowStyle(SizeType.Absolute, 55));

						tableLayoutPanelCamera2.RowStyles.RemoveAt(0);
						tableLayoutPanelCamera2.RowStyles.Insert(0, new RowStyle(SizeType.Absolute, 55));

						labelTag2[index].Visible = true;
						break;

					case ProcessType.Service:
					case ProcessType.Verification:
					case ProcessType.Production:
						tableLayoutPanelLeft.RowStyles.RemoveAt(0);
						tableLayoutPanelLeft.RowStyles.Insert(0, new RowStyle(SizeType.Absolute, 115));

						pictureBoxPresetLogo.Width = 170;

						tableLayoutPanelLeft.RowStyles.RemoveAt(2);
						tableLayoutPanelLeft.RowStyles.Insert(2, new RowStyle(SizeType.Absolute, 35));

						pictureBoxDangerPic.Visible = false;

						tableLayoutPanelCamera1.RowStyles.RemoveAt(0);
						tableLayoutPanelCamera1.RowStyles.Insert(0, new RowStyle(SizeType.Absolute, 55));

						tableLayoutPanelCamera2.RowStyles.RemoveAt(0);
						tableLayoutPanelCamera2.RowStyles.Insert(0, new RowStyle(SizeType.Absolute, 55));

						labelTag2[index].Visible = true;
						break;

					case ProcessType.User:
						tableLayoutPanelLeft.RowStyles.RemoveAt(0);
						tableLayoutPanelLeft.RowStyles.Insert(0, new RowStyle(SizeType.Absolute, 115));

						pictureBoxPresetLogo.Width = 170;

						tableLayoutPanelLeft.RowStyles.RemoveAt(2);
						tableLayoutPanelLeft.RowStyles.Insert(2, new RowStyle(SizeType.Absolute, 150));

						pictureBoxDangerPic.Visible = true;

						tableLayoutPanelCamera1.RowStyles.RemoveAt(0);
						tableLayoutPanelCamera1.RowStyles.Insert(0, new RowStyle(SizeType.Absolute, 28));

						// User also drops the LED row style of each camera panel; the count check
						// stops a second SetTags call from removing the image row.
						if (tableLayoutPanelCamera1.RowStyles.Count > 2)
						{
							tableLayoutPanelCamera1.RowStyles.RemoveAt(2);
						}

						tableLayoutPanelCamera2.RowStyles.RemoveAt(0);
						tableLayoutPanelCamera2.RowStyles.Insert(0, new RowStyle(SizeType.Absolute, 28));

						if (tableLayoutPanelCamera2.RowStyles.Count > 2)
						{
							tableLayoutPanelCamera2.RowStyles.RemoveAt(2);
						}

						labelTag2[index].Visible = false;

						break;

					default:
						break;
				}
			}
		}

		//--------------------------------------------------------------
		private string GetProductId(int index)
		{
			// Returns the product serial after the first space of the field ID, so 'T1_CAM1 4711'
			// gives '4711'. An empty or error ID throws, and an ID without a space gives ''.
			if ((vpcComponent[index].CamParams.FieldID == "") || (vpcComponent[index].CamParams.FieldID.ToLower().Contains("error")))
			{
				throw new Exception();
			}
			else
			{
				int j = vpcComponent[index].CamParams.FieldID.IndexOf(' ');
				int k = vpcComponent[index].CamParams.FieldID.Length;

				if (j > 0)
				{
					return vpcComponent[index].CamParams.FieldID.Substring(j + 1, k - j - 1);
				}
			}

			return "";
		}

		//--------------------------------------------------------------
		private void camParamChanged(object sender, ValueChangedEventArgs args)
		{
			// The sender must be the camera's parameter object. Only a 'fieldid' change refreshes
			// the tags, after a 100 ms wait on the calling thread; SetTags touches controls
			// without Invoke, so the event has to arrive on the UI thread.
			int index = (sender as VPC14CamParams).CameraIndex;

			if (args.paramName == "fieldid")
			{
				Thread.Sleep(100);
				SetTags(index);
			}
		}

		//--------------------------------------------------------------
		private void vpcComponent_RoaValueChanged(object sender, RoaChangedEventArgs args)
		{
			// Refits the image whenever the ROA changes.
			int index = (sender as VPC14Component_DualCamera).CameraIndex;

			AdjustImageSize(index, args.roa);
		}

		//--------------------------------------------------------------
		private void vpcComponent_BeforeRoaChange(object sender, EventArgs args)
		{
			int index = (sender as VPC14Component_DualCamera).CameraIndex;
		}

		//--------------------------------------------------------------
		private void vpcComponent_AfterRoaChange(object sender, EventArgs args)
		{
			int index = (sender as VPC14Component_DualCamera).CameraIndex;
		}

		//--------------------------------------------------------------
		private void LiveStreamChangedEvent(object sender, LiveStreamEventArgs args)
		{
			// Stores the live state, logs only changes to not live, and updates the LEDs.
			int cameraIndex = (sender as VPC14Component_DualCamera).CameraIndex;

			isLive[cameraIndex] = args.isLive;

			if (!isLive[cameraIndex])
			{
				Logger.Write("MainForm", "LiveStreamChangedEvent: IsLive " + cameraIndex.ToString() + " = " + isLive[cameraIndex].ToString(), 1);
			}

			SetLEDColor(cameraIndex, isLive[cameraIndex]);
		}

		//--------------------------------------------------------------
		private void LiveStreamErrorEvent(object sender, LiveStreamEventArgs args)
		{
			int cameraIndex = (sender as VPC14Component_DualCamera).CameraIndex;

			// Logged before the update, so the log shows the state from before the error.
			Logger.Write("MainForm", "LiveStreamErrorEvent: IsLive " + cameraIndex.ToString() + " = " + isLive[cameraIndex].ToString(), 1);

			isLive[cameraIndex] = args.isLive;

			SetLEDColor(cameraIndex, isLive[cameraIndex]);
		}

		/// <summary>
		/// Shared by SetFieldIDLabel and SetLEDColor, which both take an int and a bool.
		/// </summary>
		private delegate void FieldIDDelegate(int i, bool p);

		//--------------------------------------------------------------
		private void SetFieldIDLabel(int cameraIndex, bool isConnected)
		{
			// Invoke calls this method again on the UI thread and waits for it to finish.
			if (this.InvokeRequired)
			{
				this.Invoke(new FieldIDDelegate(SetFieldIDLabel), new object[] { cameraIndex, isConnected });
			}
			else
			{
				try
				{
					// Connected: live LED on and tags derived from the field ID. Disconnected:
					// freeze LED on and 'unconnected' in the warning colour. Errors are only
					// logged.
					if (isConnected)
					{
						staticLEDLive[cameraIndex]._Luminious = true;

						SetTags(cameraIndex);

						Logger.Write("Mainform", labelTag1[cameraIndex].Text, Logger.Info);
						Logger.Write("Mainform", labelTag2[cameraIndex].Text, Logger.Info);
					}
					else
					{
						SetLEDColor(cameraIndex, false);

						labelTag1[cameraIndex].Text = "unconnected";
						labelTag2[cameraIndex].Text = "";
						labelTag1[cameraIndex].ForeColor = Color.FromArgb(167, 0, 36);
						labelTag2[cameraIndex].ForeColor = Color.FromArgb(167, 0, 36);

						Logger.Write("Mainform", labelTag1[cameraIndex].Text, Logger.Info);

						aboutStatusText = "Unload Bitmaps ...";
					}
				}
				catch (Exception ex)
				{
					Logger.Write("Mainform", ex.Message, -1);
				}
			}
		}

		//--------------------------------------------------------------
		private void SetLEDColor(int cameraIndex, bool active)
		{
			// Lights exactly one LED of the pair: live when active, freeze otherwise.
			if (this.InvokeRequired)
			{
				this.Invoke(new FieldIDDelegate(SetLEDColor), new object[] { cameraIndex, active });
			}
			else
			{
				staticLEDLive[cameraIndex]._Luminious = active;
				staticLEDFreeze[cameraIndex]._Luminious = !active;
			}
		}

		private delegate void BoolDelegate(bool p);

		//--------------------------------------------------------------
		private void timerLed_Tick(object sender, EventArgs e)
		{
			// Runs every 50 ms. Live slots have their LEDs reasserted and other slots get a black
			// image; StartCamera starts the timer, so vpcCameraManager exists by then.
			for (int cameraIndex = 0; cameraIndex < Math.Min(vpcCameraManager.CameraCount, vpcComponent.Length); cameraIndex++)
			{
				if (isLive[cameraIndex])
				{
					SetLEDColor(cameraIndex, isLive[cameraIndex]);
				}
				else
				{
					if ((vpcComponent[cameraIndex] != null) && (vpcComponent[cameraIndex].ImageControl != null))
					{
						vpcComponent[cameraIndex].ImageControl.ShowBlackImage();
					}
				}
			}
		}

		//--------------------------------------------------------------
		private void pictureBoxConnect_Paint(object sender, PaintEventArgs e)
		{
			// Draws the three phase texts in red on the connect image, but only when a picture is
			// loaded. Positions are control pixels and do not follow the Zoom scaling; the font
			// and brush are created on each paint.
			if (pictureBoxConnect.Image == null)
			{
				return;
			}

			try
			{
				e.Graphics.DrawString(this.textPhaseA1, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.Red), pointPhaseA1);
				e.Graphics.DrawString(this.textPhaseB1, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.Red), pointPhaseB1);
				e.Graphics.DrawString(this.textPhaseC1, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.Red), pointPhaseC1);
			}
			catch (Exception) { }
		}

		//--------------------------------------------------------------
		private void pictureBoxGround_Paint(object sender, PaintEventArgs e)
		{
			// Ground-image counterpart, using the suffix-2 texts and positions.
			if (pictureBoxGround.Image == null)
			{
				return;
			}
			try
			{
				e.Graphics.DrawString(this.textPhaseA2, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.Red), pointPhaseA2);
				e.Graphics.DrawString(this.textPhaseB2, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.Red), pointPhaseB2);
				e.Graphics.DrawString(this.textPhaseC2, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.Red), pointPhaseC2);
			}
			catch (Exception) { }
		}

		//--------------------------------------------------------------
		private void camParamsManagerForm_HideEvent(object sender, EventArgs e)
		{
			// Hides the ROA rectangle on that slot's image when its parameter form is hidden.
			int cameraIndex = (sender as CamParamManager).VpcComponent.CameraIndex;

			userControlImage[cameraIndex].ShowRectangle = false;
		}

		//--------------------------------------------------------------
		private void camParamsManager_SaveImageEvent(object sender, EventArgs args)
		{
			// Saves the slot's current image with JPEG quality 100 for all users; failures are
			// shown in a message box rather than thrown.
			int cameraIndex = (sender as CamParamManager).VpcComponent.CameraIndex;

			try
			{
				AppParams appParams = new AppParams();

				appParams.allUsers = true;
				appParams.autoFilename = false;
				appParams.jpegQuality = 100;
				appParams.loadSizeIndex = 0;

				userControlImage[cameraIndex].SaveImage(ref appParams);
			}
			catch (Exception ex)
			{
				KMessageBox.Show("Image could not be saved (" + ex.Message + ")", "Error!", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
			}
		}

		#endregion

		#region Buttons

		//**************** Buttons ****************

		//--------------------------------------------------------------
		private void buttonCameraParams_Click(object sender, EventArgs e)
		{
			// Opens slot 0's parameter form and aligns its top with the main form while keeping
			// its own X.
			try
			{
				if (camParamsManagerForm[0] != null)
				{
					camParamsManagerForm[0].Show();
					Point pMainForm = this.Location;
					Point pCamParamsManagerForm = camParamsManagerForm[0].Location;
					camParamsManagerForm[0].Location = new Point(pCamParamsManagerForm.X, pMainForm.Y);
				}
			}
			catch (Exception ex)
			{
				Logger.Write("ZallanexMainForm", ex.Message, -1);
			}
		}

		//--------------------------------------------------------------
		private void buttonVariantManager_Click(object sender, EventArgs e)
		{
			// Same placement for slot 0's VariantManager.
			if (variantManagerForm[0] != null)
			{
				variantManagerForm[0].Show();
				Point pMainForm = this.Location;
				Point pCamParamsManagerForm = variantManagerForm[0].Location;
				variantManagerForm[0].Location = new Point(pCamParamsManagerForm.X, pMainForm.Y);
			}
		}

		//--------------------------------------------------------------
		private void buttonExit_Click(object sender, EventArgs e)
		{
			// Closing runs MainForm_FormClosing, which saves the bounds and stops the cameras.
			this.Close();
		}

		//--------------------------------------------------------------
		private void SaveConnectBitmap_Click(object sender, EventArgs e)
		{
			// Clones slot 0's current frame so the reference picture keeps a copy separate from
			// the live image, shows it, and saves it as the 'Connect' bitmap.
			if ((vpcComponent[0] == null) || (vpcComponent[0].ImageControl == null))
			{
				return;
			}

			Bitmap newBitmap = (Bitmap)vpcComponent[0].ImageControl.Bitmap.Clone();
			pictureBoxConnect.Image = newBitmap;

			variantManagerForm[0].SaveBitmap(newBitmap, "Connect");
		}

		//--------------------------------------------------------------
		private void SaveGroundedBitmap_Click(object sender, EventArgs e)
		{
			// Same steps for the 'Ground' bitmap.
			if ((vpcComponent[0] == null) || (vpcComponent[0].ImageControl == null))
			{
				return;
			}

			Bitmap newBitmap = (Bitmap)vpcComponent[0].ImageControl.Bitmap.Clone();
			pictureBoxGround.Image = newBitmap;

			variantManagerForm[0].SaveBitmap(newBitmap, "Ground");
		}

		//--------------------------------------------------------------
		private void buttonExtSettings_Click(object sender, EventArgs e)
		{
			// Only the Parameter process has this form. Defaults are loaded the first time it
			// opens; its X follows the VariantManager form and its top follows the main form.
			if (extSettingsForm == null)
			{
				return;
			}

			if (!extSettingsForm.SettingsLoaded)
			{
				extSettingsForm.ReadDefaultFromDortelinIni();
			}

			extSettingsForm.Show();

			Point pMainForm = this.Location;
			Point pExtSettingsForm = variantManagerForm[0].Location;
			extSettingsForm.Location = new Point(pExtSettingsForm.X, pMainForm.Y);
		}

		//--------------------------------------------------------------
		private void extSettingsDlg_SettingsChanged(object sender, EventArgs args)
		{
			// Reapplies label texts, positions and symbols, then reassigns both reference bitmaps
			// so the boxes repaint with the new labels; if a property throws, that picture is
			// cleared.
			GetExtendedSettings();

			try
			{
				pictureBoxConnect.Image = variantManagerForm[0].ConnectBitmap;
			}
			catch (Exception)
			{
				pictureBoxConnect.Image = null;
			}

			try
			{
				pictureBoxGround.Image = variantManagerForm[0].GroundBitmap;
			}
			catch (Exception)
			{
				pictureBoxGround.Image = null;
			}
		}

		//--------------------------------------------------------------
		private void buttonSetup_Click(object sender, EventArgs e)
		{
			// Builds a setup folder from the current tank and slot 0's field ID; a false result
			// means no folder was created.
			try
			{
				this.Cursor = Cursors.WaitCursor;

				SetupManager setupManager = new SetupManager(appName, databaseFolder);

				if (!setupManager.FillSetupFolder(this, currentTank, vpcComponent[0].CamParams.FieldID))
				{
					KMessageBox.Show("No SetupFolder created", "Create Setup", KMessageBoxButtons.OK, KMessageBoxIcon.Information);
				}
			}
			catch (Exception ex)
			{
				KMessageBox.Show(ex.Message, "Create Setup", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		//--------------------------------------------------------------
		private void buttonCameraParams1_Click(object sender, EventArgs e)
		{
			try
			{
				if (camParamsManagerForm[0] != null)
				{
					camParamsManagerForm[0].Show();
					Point pMainForm = this.Location;
					Point pCamParamsManagerForm = camParamsManagerForm[0].Location;
					camParamsManagerForm[0].Location = new Point(pCamParamsManagerForm.X, pMainForm.Y);
				}
			}
			catch (Exception ex)
			{
				Logger.Write("ZallanexMainForm", ex.Message, -1);
			}
		}

		//--------------------------------------------------------------
		private void buttonCameraParams2_Click(object sender, EventArgs e)
		{
			try
			{
				if (camParamsManagerForm[1] != null)
				{
					camParamsManagerForm[1].Show();
					Point pMainForm = this.Location;
					Point pCamParamsManagerForm = camParamsManagerForm[1].Location;
					camParamsManagerForm[1].Location = new Point(pCamParamsManagerForm.X, pMainForm.Y);
				}
			}
			catch (Exception ex)
			{
				Logger.Write("ZallanexMainForm", ex.Message, -1);
			}
		}

		#endregion

		private void MainForm_SizeChanged(object sender, EventArgs e)
		{

		}
	}
}
