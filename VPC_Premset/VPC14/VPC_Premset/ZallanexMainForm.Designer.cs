namespace de.belderio.VPC14.VPC_Premset
{
	partial class ZallanexMainForm
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZallanexMainForm));
			this.tableLayoutPanelLeft = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanelCameras = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanelCamera1 = new System.Windows.Forms.TableLayoutPanel();
			this.imagePanel1 = new System.Windows.Forms.Panel();
			this.userControlImage1 = new de.belderio.VPC14.Image.UserControlImage_DualCamera();
			this.panelLed1 = new System.Windows.Forms.Panel();
			this.labelOn1 = new System.Windows.Forms.Label();
			this.labelOff1 = new System.Windows.Forms.Label();
			this.staticLEDLive1 = new de.belderio.HORST.Controls.General.StaticLED();
			this.staticLEDFreeze1 = new de.belderio.HORST.Controls.General.StaticLED();
			this.panelTags1 = new System.Windows.Forms.Panel();
			this.labelTag2_1 = new System.Windows.Forms.Label();
			this.labelTag1_1 = new System.Windows.Forms.Label();
			this.tableLayoutPanelCamera2 = new System.Windows.Forms.TableLayoutPanel();
			this.panelLed2 = new System.Windows.Forms.Panel();
			this.labelOn2 = new System.Windows.Forms.Label();
			this.labelOff2 = new System.Windows.Forms.Label();
			this.staticLEDLive2 = new de.belderio.HORST.Controls.General.StaticLED();
			this.staticLEDFreeze2 = new de.belderio.HORST.Controls.General.StaticLED();
			this.imagePanel2 = new System.Windows.Forms.Panel();
			this.userControlImage2 = new de.belderio.VPC14.Image.UserControlImage_DualCamera();
			this.panelTags2 = new System.Windows.Forms.Panel();
			this.labelTag2_2 = new System.Windows.Forms.Label();
			this.labelTag1_2 = new System.Windows.Forms.Label();
			this.panelAdminTool = new System.Windows.Forms.Panel();
			this.groupBoxUserCameraTool = new System.Windows.Forms.GroupBox();
			this.buttonCameraParams2 = new System.Windows.Forms.Button();
			this.buttonCameraParams1 = new System.Windows.Forms.Button();
			this.groupBoxAdminTool = new System.Windows.Forms.GroupBox();
			this.groupBoxDatabase = new System.Windows.Forms.GroupBox();
			this.buttonSetup = new System.Windows.Forms.Button();
			this.groupBoxCamera = new System.Windows.Forms.GroupBox();
			this.buttonVariantManager = new System.Windows.Forms.Button();
			this.buttonCameraParams = new System.Windows.Forms.Button();
			this.groupBoxRefImages = new System.Windows.Forms.GroupBox();
			this.buttonExtSettings = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonGrounded = new System.Windows.Forms.Button();
			this.pictureBoxPresetLogo = new System.Windows.Forms.PictureBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.labelDataMatrixCode = new System.Windows.Forms.Label();
			this.pictureBoxDangerPic = new System.Windows.Forms.PictureBox();
			this.labelVersionSoftware = new System.Windows.Forms.Label();
			this.pictureBoxZallanexLogo = new System.Windows.Forms.PictureBox();
			this.timerLed = new System.Windows.Forms.Timer(this.components);
			this.closeTimer = new System.Windows.Forms.Timer(this.components);
			this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanelImage2 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanelReferenceImages = new System.Windows.Forms.TableLayoutPanel();
			this.panel7 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.panelRefImage1 = new System.Windows.Forms.Panel();
			this.pictureBoxConnect = new System.Windows.Forms.PictureBox();
			this.pictureBoxConnect2 = new System.Windows.Forms.PictureBox();
			this.pictureBoxConnect1 = new System.Windows.Forms.PictureBox();
			this.labelConnect = new System.Windows.Forms.Label();
			this.panelRefImage2 = new System.Windows.Forms.Panel();
			this.pictureBoxGround = new System.Windows.Forms.PictureBox();
			this.labelGround = new System.Windows.Forms.Label();
			this.pictureBoxGround1 = new System.Windows.Forms.PictureBox();
			this.pictureBoxGround2 = new System.Windows.Forms.PictureBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.buttonExit = new System.Windows.Forms.Button();
			this.tableLayoutPanelLeft.SuspendLayout();
			this.tableLayoutPanelCameras.SuspendLayout();
			this.tableLayoutPanelCamera1.SuspendLayout();
			this.imagePanel1.SuspendLayout();
			this.panelLed1.SuspendLayout();
			this.panelTags1.SuspendLayout();
			this.tableLayoutPanelCamera2.SuspendLayout();
			this.panelLed2.SuspendLayout();
			this.imagePanel2.SuspendLayout();
			this.panelTags2.SuspendLayout();
			this.panelAdminTool.SuspendLayout();
			this.groupBoxUserCameraTool.SuspendLayout();
			this.groupBoxAdminTool.SuspendLayout();
			this.groupBoxDatabase.SuspendLayout();
			this.groupBoxCamera.SuspendLayout();
			this.groupBoxRefImages.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPresetLogo)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxDangerPic)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxZallanexLogo)).BeginInit();
			this.tableLayoutPanelMain.SuspendLayout();
			this.tableLayoutPanelImage2.SuspendLayout();
			this.tableLayoutPanelReferenceImages.SuspendLayout();
			this.panel7.SuspendLayout();
			this.panelRefImage1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnect)).BeginInit();
			this.pictureBoxConnect.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnect2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnect1)).BeginInit();
			this.panelRefImage2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxGround)).BeginInit();
			this.pictureBoxGround.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxGround1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxGround2)).BeginInit();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanelLeft
			// 
			this.tableLayoutPanelLeft.BackColor = System.Drawing.Color.White;
			this.tableLayoutPanelLeft.ColumnCount = 1;
			this.tableLayoutPanelLeft.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelLeft.Controls.Add(this.tableLayoutPanelCameras, 0, 1);
			this.tableLayoutPanelLeft.Controls.Add(this.panelAdminTool, 0, 0);
			this.tableLayoutPanelLeft.Controls.Add(this.panel1, 0, 2);
			this.tableLayoutPanelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelLeft.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutPanelLeft.Name = "tableLayoutPanelLeft";
			this.tableLayoutPanelLeft.RowCount = 3;
			this.tableLayoutPanelLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 167F));
			this.tableLayoutPanelLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 150F));
			this.tableLayoutPanelLeft.Size = new System.Drawing.Size(718, 510);
			this.tableLayoutPanelLeft.TabIndex = 0;
			// 
			// tableLayoutPanelCameras
			// 
			this.tableLayoutPanelCameras.BackColor = System.Drawing.Color.White;
			this.tableLayoutPanelCameras.ColumnCount = 2;
			this.tableLayoutPanelCameras.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanelCameras.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanelCameras.Controls.Add(this.tableLayoutPanelCamera1, 0, 0);
			this.tableLayoutPanelCameras.Controls.Add(this.tableLayoutPanelCamera2, 1, 0);
			this.tableLayoutPanelCameras.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelCameras.Location = new System.Drawing.Point(3, 170);
			this.tableLayoutPanelCameras.Name = "tableLayoutPanelCameras";
			this.tableLayoutPanelCameras.RowCount = 1;
			this.tableLayoutPanelCameras.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelCameras.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 187F));
			this.tableLayoutPanelCameras.Size = new System.Drawing.Size(712, 187);
			this.tableLayoutPanelCameras.TabIndex = 0;
			// 
			// tableLayoutPanelCamera1
			// 
			this.tableLayoutPanelCamera1.BackColor = System.Drawing.Color.White;
			this.tableLayoutPanelCamera1.ColumnCount = 1;
			this.tableLayoutPanelCamera1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelCamera1.Controls.Add(this.imagePanel1, 0, 1);
			this.tableLayoutPanelCamera1.Controls.Add(this.panelLed1, 0, 2);
			this.tableLayoutPanelCamera1.Controls.Add(this.panelTags1, 0, 0);
			this.tableLayoutPanelCamera1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelCamera1.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutPanelCamera1.Name = "tableLayoutPanelCamera1";
			this.tableLayoutPanelCamera1.RowCount = 3;
			this.tableLayoutPanelCamera1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
			this.tableLayoutPanelCamera1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelCamera1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
			this.tableLayoutPanelCamera1.Size = new System.Drawing.Size(350, 181);
			this.tableLayoutPanelCamera1.TabIndex = 0;
			// 
			// imagePanel1
			// 
			this.imagePanel1.Controls.Add(this.userControlImage1);
			this.imagePanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.imagePanel1.Location = new System.Drawing.Point(3, 58);
			this.imagePanel1.Name = "imagePanel1";
			this.imagePanel1.Size = new System.Drawing.Size(344, 70);
			this.imagePanel1.TabIndex = 0;
			this.imagePanel1.SizeChanged += new System.EventHandler(this.imagePanel_SizeChanged);
			// 
			// userControlImage1
			// 
			this.userControlImage1.BackColor = System.Drawing.Color.Black;
			this.userControlImage1.Location = new System.Drawing.Point(0, 0);
			this.userControlImage1.MirrorHorizontal = false;
			this.userControlImage1.MirrorVertical = false;
			this.userControlImage1.Name = "userControlImage1";
			this.userControlImage1.ShowRectangle = false;
			this.userControlImage1.ShowReticle1 = false;
			this.userControlImage1.ShowReticle2 = false;
			this.userControlImage1.Size = new System.Drawing.Size(435, 334);
			this.userControlImage1.TabIndex = 0;
			// 
			// panelLed1
			// 
			this.panelLed1.BackColor = System.Drawing.Color.White;
			this.panelLed1.Controls.Add(this.labelOn1);
			this.panelLed1.Controls.Add(this.labelOff1);
			this.panelLed1.Controls.Add(this.staticLEDLive1);
			this.panelLed1.Controls.Add(this.staticLEDFreeze1);
			this.panelLed1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelLed1.Location = new System.Drawing.Point(3, 134);
			this.panelLed1.Name = "panelLed1";
			this.panelLed1.Size = new System.Drawing.Size(344, 44);
			this.panelLed1.TabIndex = 1;
			// 
			// labelOn1
			// 
			this.labelOn1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelOn1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelOn1.Location = new System.Drawing.Point(26, 2);
			this.labelOn1.Name = "labelOn1";
			this.labelOn1.Size = new System.Drawing.Size(63, 41);
			this.labelOn1.TabIndex = 2;
			this.labelOn1.Text = "ON";
			this.labelOn1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelOff1
			// 
			this.labelOff1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelOff1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelOff1.Location = new System.Drawing.Point(153, 2);
			this.labelOff1.Name = "labelOff1";
			this.labelOff1.Size = new System.Drawing.Size(144, 41);
			this.labelOff1.TabIndex = 1;
			this.labelOff1.Text = "OFF / FREEZE";
			this.labelOff1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// staticLEDLive1
			// 
			this.staticLEDLive1._BackColorText = System.Drawing.Color.Lime;
			this.staticLEDLive1._ForeColor = System.Drawing.Color.Lime;
			this.staticLEDLive1._ForeColorText = System.Drawing.Color.Black;
			this.staticLEDLive1._Luminious = false;
			this.staticLEDLive1._MouseHighlight = false;
			this.staticLEDLive1._Opacity = ((byte)(255));
			this.staticLEDLive1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.staticLEDLive1.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.staticLEDLive1.Location = new System.Drawing.Point(97, 7);
			this.staticLEDLive1.Name = "staticLEDLive1";
			this.staticLEDLive1.Size = new System.Drawing.Size(32, 32);
			this.staticLEDLive1.TabIndex = 0;
			// 
			// staticLEDFreeze1
			// 
			this.staticLEDFreeze1._BackColorText = System.Drawing.Color.Red;
			this.staticLEDFreeze1._ForeColorText = System.Drawing.Color.Black;
			this.staticLEDFreeze1._Luminious = false;
			this.staticLEDFreeze1._MouseHighlight = false;
			this.staticLEDFreeze1._Opacity = ((byte)(255));
			this.staticLEDFreeze1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.staticLEDFreeze1.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.staticLEDFreeze1.Location = new System.Drawing.Point(306, 7);
			this.staticLEDFreeze1.Name = "staticLEDFreeze1";
			this.staticLEDFreeze1.Size = new System.Drawing.Size(32, 32);
			this.staticLEDFreeze1.TabIndex = 0;
			// 
			// panelTags1
			// 
			this.panelTags1.BackColor = System.Drawing.Color.White;
			this.panelTags1.Controls.Add(this.labelTag2_1);
			this.panelTags1.Controls.Add(this.labelTag1_1);
			this.panelTags1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTags1.Location = new System.Drawing.Point(3, 3);
			this.panelTags1.Name = "panelTags1";
			this.panelTags1.Size = new System.Drawing.Size(344, 49);
			this.panelTags1.TabIndex = 2;
			// 
			// labelTag2_1
			// 
			this.labelTag2_1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.labelTag2_1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.labelTag2_1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelTag2_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTag2_1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(167)))), ((int)(((byte)(0)))), ((int)(((byte)(36)))));
			this.labelTag2_1.Location = new System.Drawing.Point(0, 24);
			this.labelTag2_1.Name = "labelTag2_1";
			this.labelTag2_1.Size = new System.Drawing.Size(344, 25);
			this.labelTag2_1.TabIndex = 9;
			this.labelTag2_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelTag1_1
			// 
			this.labelTag1_1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.labelTag1_1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.labelTag1_1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelTag1_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTag1_1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(167)))), ((int)(((byte)(0)))), ((int)(((byte)(36)))));
			this.labelTag1_1.Location = new System.Drawing.Point(0, 0);
			this.labelTag1_1.Name = "labelTag1_1";
			this.labelTag1_1.Size = new System.Drawing.Size(344, 25);
			this.labelTag1_1.TabIndex = 8;
			this.labelTag1_1.Text = "unconnected";
			this.labelTag1_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tableLayoutPanelCamera2
			// 
			this.tableLayoutPanelCamera2.ColumnCount = 1;
			this.tableLayoutPanelCamera2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelCamera2.Controls.Add(this.panelLed2, 0, 2);
			this.tableLayoutPanelCamera2.Controls.Add(this.imagePanel2, 0, 1);
			this.tableLayoutPanelCamera2.Controls.Add(this.panelTags2, 0, 0);
			this.tableLayoutPanelCamera2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelCamera2.Location = new System.Drawing.Point(359, 3);
			this.tableLayoutPanelCamera2.Name = "tableLayoutPanelCamera2";
			this.tableLayoutPanelCamera2.RowCount = 3;
			this.tableLayoutPanelCamera2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
			this.tableLayoutPanelCamera2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelCamera2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
			this.tableLayoutPanelCamera2.Size = new System.Drawing.Size(350, 181);
			this.tableLayoutPanelCamera2.TabIndex = 1;
			// 
			// panelLed2
			// 
			this.panelLed2.BackColor = System.Drawing.Color.White;
			this.panelLed2.Controls.Add(this.labelOn2);
			this.panelLed2.Controls.Add(this.labelOff2);
			this.panelLed2.Controls.Add(this.staticLEDLive2);
			this.panelLed2.Controls.Add(this.staticLEDFreeze2);
			this.panelLed2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelLed2.Location = new System.Drawing.Point(3, 134);
			this.panelLed2.Name = "panelLed2";
			this.panelLed2.Size = new System.Drawing.Size(344, 44);
			this.panelLed2.TabIndex = 2;
			// 
			// labelOn2
			// 
			this.labelOn2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelOn2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelOn2.Location = new System.Drawing.Point(26, 2);
			this.labelOn2.Name = "labelOn2";
			this.labelOn2.Size = new System.Drawing.Size(63, 41);
			this.labelOn2.TabIndex = 4;
			this.labelOn2.Text = "ON";
			this.labelOn2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelOff2
			// 
			this.labelOff2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelOff2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelOff2.Location = new System.Drawing.Point(153, 2);
			this.labelOff2.Name = "labelOff2";
			this.labelOff2.Size = new System.Drawing.Size(144, 41);
			this.labelOff2.TabIndex = 3;
			this.labelOff2.Text = "OFF / FREEZE";
			this.labelOff2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// staticLEDLive2
			// 
			this.staticLEDLive2._BackColorText = System.Drawing.Color.Lime;
			this.staticLEDLive2._ForeColor = System.Drawing.Color.Lime;
			this.staticLEDLive2._ForeColorText = System.Drawing.Color.Black;
			this.staticLEDLive2._Luminious = false;
			this.staticLEDLive2._MouseHighlight = false;
			this.staticLEDLive2._Opacity = ((byte)(255));
			this.staticLEDLive2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.staticLEDLive2.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.staticLEDLive2.Location = new System.Drawing.Point(97, 7);
			this.staticLEDLive2.Name = "staticLEDLive2";
			this.staticLEDLive2.Size = new System.Drawing.Size(32, 32);
			this.staticLEDLive2.TabIndex = 0;
			// 
			// staticLEDFreeze2
			// 
			this.staticLEDFreeze2._BackColorText = System.Drawing.Color.Red;
			this.staticLEDFreeze2._ForeColorText = System.Drawing.Color.Black;
			this.staticLEDFreeze2._Luminious = false;
			this.staticLEDFreeze2._MouseHighlight = false;
			this.staticLEDFreeze2._Opacity = ((byte)(255));
			this.staticLEDFreeze2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.staticLEDFreeze2.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.staticLEDFreeze2.Location = new System.Drawing.Point(306, 7);
			this.staticLEDFreeze2.Name = "staticLEDFreeze2";
			this.staticLEDFreeze2.Size = new System.Drawing.Size(32, 32);
			this.staticLEDFreeze2.TabIndex = 0;
			// 
			// imagePanel2
			// 
			this.imagePanel2.Controls.Add(this.userControlImage2);
			this.imagePanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.imagePanel2.Location = new System.Drawing.Point(3, 58);
			this.imagePanel2.Name = "imagePanel2";
			this.imagePanel2.Size = new System.Drawing.Size(344, 70);
			this.imagePanel2.TabIndex = 1;
			this.imagePanel2.SizeChanged += new System.EventHandler(this.imagePanel_SizeChanged);
			// 
			// userControlImage2
			// 
			this.userControlImage2.BackColor = System.Drawing.Color.Black;
			this.userControlImage2.Location = new System.Drawing.Point(0, 0);
			this.userControlImage2.MirrorHorizontal = false;
			this.userControlImage2.MirrorVertical = false;
			this.userControlImage2.Name = "userControlImage2";
			this.userControlImage2.ShowRectangle = false;
			this.userControlImage2.ShowReticle1 = false;
			this.userControlImage2.ShowReticle2 = false;
			this.userControlImage2.Size = new System.Drawing.Size(435, 334);
			this.userControlImage2.TabIndex = 0;
			// 
			// panelTags2
			// 
			this.panelTags2.BackColor = System.Drawing.Color.White;
			this.panelTags2.Controls.Add(this.labelTag2_2);
			this.panelTags2.Controls.Add(this.labelTag1_2);
			this.panelTags2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTags2.Location = new System.Drawing.Point(3, 3);
			this.panelTags2.Name = "panelTags2";
			this.panelTags2.Size = new System.Drawing.Size(344, 49);
			this.panelTags2.TabIndex = 3;
			// 
			// labelTag2_2
			// 
			this.labelTag2_2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.labelTag2_2.BackColor = System.Drawing.Color.WhiteSmoke;
			this.labelTag2_2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelTag2_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTag2_2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(167)))), ((int)(((byte)(0)))), ((int)(((byte)(36)))));
			this.labelTag2_2.Location = new System.Drawing.Point(0, 24);
			this.labelTag2_2.Name = "labelTag2_2";
			this.labelTag2_2.Size = new System.Drawing.Size(344, 25);
			this.labelTag2_2.TabIndex = 10;
			this.labelTag2_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelTag1_2
			// 
			this.labelTag1_2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.labelTag1_2.BackColor = System.Drawing.Color.WhiteSmoke;
			this.labelTag1_2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelTag1_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTag1_2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(167)))), ((int)(((byte)(0)))), ((int)(((byte)(36)))));
			this.labelTag1_2.Location = new System.Drawing.Point(0, 0);
			this.labelTag1_2.Name = "labelTag1_2";
			this.labelTag1_2.Size = new System.Drawing.Size(344, 25);
			this.labelTag1_2.TabIndex = 9;
			this.labelTag1_2.Text = "unconnected";
			this.labelTag1_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// panelAdminTool
			// 
			this.panelAdminTool.BackColor = System.Drawing.Color.White;
			this.panelAdminTool.Controls.Add(this.groupBoxUserCameraTool);
			this.panelAdminTool.Controls.Add(this.groupBoxAdminTool);
			this.panelAdminTool.Controls.Add(this.pictureBoxPresetLogo);
			this.panelAdminTool.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelAdminTool.Location = new System.Drawing.Point(3, 3);
			this.panelAdminTool.Name = "panelAdminTool";
			this.panelAdminTool.Size = new System.Drawing.Size(712, 161);
			this.panelAdminTool.TabIndex = 2;
			// 
			// groupBoxUserCameraTool
			// 
			this.groupBoxUserCameraTool.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxUserCameraTool.Controls.Add(this.buttonCameraParams2);
			this.groupBoxUserCameraTool.Controls.Add(this.buttonCameraParams1);
			this.groupBoxUserCameraTool.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBoxUserCameraTool.Location = new System.Drawing.Point(552, 3);
			this.groupBoxUserCameraTool.Name = "groupBoxUserCameraTool";
			this.groupBoxUserCameraTool.Size = new System.Drawing.Size(154, 100);
			this.groupBoxUserCameraTool.TabIndex = 5;
			this.groupBoxUserCameraTool.TabStop = false;
			this.groupBoxUserCameraTool.Text = "Camera Tool";
			this.groupBoxUserCameraTool.Visible = false;
			// 
			// buttonCameraParams2
			// 
			this.buttonCameraParams2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonCameraParams2.Location = new System.Drawing.Point(6, 61);
			this.buttonCameraParams2.Name = "buttonCameraParams2";
			this.buttonCameraParams2.Size = new System.Drawing.Size(142, 31);
			this.buttonCameraParams2.TabIndex = 6;
			this.buttonCameraParams2.Text = "Camera Params 2";
			this.buttonCameraParams2.UseVisualStyleBackColor = true;
			this.buttonCameraParams2.Click += new System.EventHandler(this.buttonCameraParams2_Click);
			// 
			// buttonCameraParams1
			// 
			this.buttonCameraParams1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonCameraParams1.Location = new System.Drawing.Point(6, 21);
			this.buttonCameraParams1.Name = "buttonCameraParams1";
			this.buttonCameraParams1.Size = new System.Drawing.Size(142, 31);
			this.buttonCameraParams1.TabIndex = 5;
			this.buttonCameraParams1.Text = "Camera Params 1";
			this.buttonCameraParams1.UseVisualStyleBackColor = true;
			this.buttonCameraParams1.Click += new System.EventHandler(this.buttonCameraParams1_Click);
			// 
			// groupBoxAdminTool
			// 
			this.groupBoxAdminTool.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxAdminTool.Controls.Add(this.groupBoxDatabase);
			this.groupBoxAdminTool.Controls.Add(this.groupBoxCamera);
			this.groupBoxAdminTool.Controls.Add(this.groupBoxRefImages);
			this.groupBoxAdminTool.Enabled = false;
			this.groupBoxAdminTool.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBoxAdminTool.Location = new System.Drawing.Point(115, 3);
			this.groupBoxAdminTool.Name = "groupBoxAdminTool";
			this.groupBoxAdminTool.Size = new System.Drawing.Size(431, 155);
			this.groupBoxAdminTool.TabIndex = 4;
			this.groupBoxAdminTool.TabStop = false;
			this.groupBoxAdminTool.Text = "Administrator Tool";
			// 
			// groupBoxDatabase
			// 
			this.groupBoxDatabase.Controls.Add(this.buttonSetup);
			this.groupBoxDatabase.Location = new System.Drawing.Point(143, 17);
			this.groupBoxDatabase.Name = "groupBoxDatabase";
			this.groupBoxDatabase.Size = new System.Drawing.Size(129, 61);
			this.groupBoxDatabase.TabIndex = 12;
			this.groupBoxDatabase.TabStop = false;
			this.groupBoxDatabase.Text = "Database";
			// 
			// buttonSetup
			// 
			this.buttonSetup.Enabled = false;
			this.buttonSetup.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonSetup.Location = new System.Drawing.Point(6, 22);
			this.buttonSetup.Name = "buttonSetup";
			this.buttonSetup.Size = new System.Drawing.Size(117, 31);
			this.buttonSetup.TabIndex = 10;
			this.buttonSetup.Text = "Prepare Setup";
			this.buttonSetup.UseVisualStyleBackColor = true;
			this.buttonSetup.Click += new System.EventHandler(this.buttonSetup_Click);
			// 
			// groupBoxCamera
			// 
			this.groupBoxCamera.Controls.Add(this.buttonVariantManager);
			this.groupBoxCamera.Controls.Add(this.buttonCameraParams);
			this.groupBoxCamera.Location = new System.Drawing.Point(8, 17);
			this.groupBoxCamera.Name = "groupBoxCamera";
			this.groupBoxCamera.Size = new System.Drawing.Size(129, 99);
			this.groupBoxCamera.TabIndex = 11;
			this.groupBoxCamera.TabStop = false;
			this.groupBoxCamera.Text = "Camera";
			// 
			// buttonVariantManager
			// 
			this.buttonVariantManager.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonVariantManager.Location = new System.Drawing.Point(6, 22);
			this.buttonVariantManager.Name = "buttonVariantManager";
			this.buttonVariantManager.Size = new System.Drawing.Size(117, 31);
			this.buttonVariantManager.TabIndex = 1;
			this.buttonVariantManager.Text = "Variant Manager";
			this.buttonVariantManager.UseVisualStyleBackColor = true;
			this.buttonVariantManager.Click += new System.EventHandler(this.buttonVariantManager_Click);
			// 
			// buttonCameraParams
			// 
			this.buttonCameraParams.Enabled = false;
			this.buttonCameraParams.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonCameraParams.Location = new System.Drawing.Point(6, 59);
			this.buttonCameraParams.Name = "buttonCameraParams";
			this.buttonCameraParams.Size = new System.Drawing.Size(117, 31);
			this.buttonCameraParams.TabIndex = 4;
			this.buttonCameraParams.Text = "Camera Params";
			this.buttonCameraParams.UseVisualStyleBackColor = true;
			this.buttonCameraParams.Click += new System.EventHandler(this.buttonCameraParams_Click);
			// 
			// groupBoxRefImages
			// 
			this.groupBoxRefImages.Controls.Add(this.buttonExtSettings);
			this.groupBoxRefImages.Controls.Add(this.buttonClose);
			this.groupBoxRefImages.Controls.Add(this.buttonGrounded);
			this.groupBoxRefImages.Enabled = false;
			this.groupBoxRefImages.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBoxRefImages.Location = new System.Drawing.Point(278, 17);
			this.groupBoxRefImages.Name = "groupBoxRefImages";
			this.groupBoxRefImages.Size = new System.Drawing.Size(150, 133);
			this.groupBoxRefImages.TabIndex = 9;
			this.groupBoxRefImages.TabStop = false;
			this.groupBoxRefImages.Text = "Reference Image";
			// 
			// buttonExtSettings
			// 
			this.buttonExtSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonExtSettings.Location = new System.Drawing.Point(6, 96);
			this.buttonExtSettings.Name = "buttonExtSettings";
			this.buttonExtSettings.Size = new System.Drawing.Size(138, 31);
			this.buttonExtSettings.TabIndex = 9;
			this.buttonExtSettings.Text = "Extended Settings";
			this.buttonExtSettings.UseVisualStyleBackColor = true;
			this.buttonExtSettings.Click += new System.EventHandler(this.buttonExtSettings_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonClose.Location = new System.Drawing.Point(6, 22);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(138, 31);
			this.buttonClose.TabIndex = 6;
			this.buttonClose.Text = "\"Closed\"";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.SaveConnectBitmap_Click);
			// 
			// buttonGrounded
			// 
			this.buttonGrounded.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonGrounded.Location = new System.Drawing.Point(6, 59);
			this.buttonGrounded.Name = "buttonGrounded";
			this.buttonGrounded.Size = new System.Drawing.Size(138, 31);
			this.buttonGrounded.TabIndex = 8;
			this.buttonGrounded.Text = "\"Open / Grounded\"";
			this.buttonGrounded.UseVisualStyleBackColor = true;
			this.buttonGrounded.Click += new System.EventHandler(this.SaveGroundedBitmap_Click);
			// 
			// pictureBoxPresetLogo
			// 
			this.pictureBoxPresetLogo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBoxPresetLogo.BackColor = System.Drawing.Color.White;
			this.pictureBoxPresetLogo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxPresetLogo.BackgroundImage")));
			this.pictureBoxPresetLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.pictureBoxPresetLogo.ErrorImage = null;
			this.pictureBoxPresetLogo.Location = new System.Drawing.Point(8, 0);
			this.pictureBoxPresetLogo.MaximumSize = new System.Drawing.Size(200, 161);
			this.pictureBoxPresetLogo.Name = "pictureBoxPresetLogo";
			this.pictureBoxPresetLogo.Size = new System.Drawing.Size(101, 161);
			this.pictureBoxPresetLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxPresetLogo.TabIndex = 2;
			this.pictureBoxPresetLogo.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this.labelDataMatrixCode);
			this.panel1.Controls.Add(this.pictureBoxDangerPic);
			this.panel1.Controls.Add(this.labelVersionSoftware);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(3, 363);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(712, 144);
			this.panel1.TabIndex = 2;
			// 
			// labelDataMatrixCode
			// 
			this.labelDataMatrixCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.labelDataMatrixCode.BackColor = System.Drawing.Color.WhiteSmoke;
			this.labelDataMatrixCode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelDataMatrixCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelDataMatrixCode.ForeColor = System.Drawing.Color.Black;
			this.labelDataMatrixCode.Location = new System.Drawing.Point(100, 116);
			this.labelDataMatrixCode.Name = "labelDataMatrixCode";
			this.labelDataMatrixCode.Size = new System.Drawing.Size(609, 28);
			this.labelDataMatrixCode.TabIndex = 10;
			this.labelDataMatrixCode.Text = "Complete SN Product";
			this.labelDataMatrixCode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.labelDataMatrixCode.Visible = false;
			// 
			// pictureBoxDangerPic
			// 
			this.pictureBoxDangerPic.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBoxDangerPic.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxDangerPic.Image")));
			this.pictureBoxDangerPic.Location = new System.Drawing.Point(100, 3);
			this.pictureBoxDangerPic.Name = "pictureBoxDangerPic";
			this.pictureBoxDangerPic.Size = new System.Drawing.Size(609, 139);
			this.pictureBoxDangerPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBoxDangerPic.TabIndex = 6;
			this.pictureBoxDangerPic.TabStop = false;
			this.pictureBoxDangerPic.Visible = false;
			// 
			// labelVersionSoftware
			// 
			this.labelVersionSoftware.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelVersionSoftware.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelVersionSoftware.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelVersionSoftware.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(167)))), ((int)(((byte)(0)))), ((int)(((byte)(36)))));
			this.labelVersionSoftware.Location = new System.Drawing.Point(0, 116);
			this.labelVersionSoftware.Name = "labelVersionSoftware";
			this.labelVersionSoftware.Size = new System.Drawing.Size(95, 28);
			this.labelVersionSoftware.TabIndex = 6;
			this.labelVersionSoftware.Text = "Software Version: 1.0.0.10081";
			this.labelVersionSoftware.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pictureBoxZallanexLogo
			// 
			this.pictureBoxZallanexLogo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pictureBoxZallanexLogo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxZallanexLogo.BackgroundImage")));
			this.pictureBoxZallanexLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.pictureBoxZallanexLogo.Location = new System.Drawing.Point(0, 0);
			this.pictureBoxZallanexLogo.Name = "pictureBoxZallanexLogo";
			this.pictureBoxZallanexLogo.Size = new System.Drawing.Size(155, 75);
			this.pictureBoxZallanexLogo.TabIndex = 1;
			this.pictureBoxZallanexLogo.TabStop = false;
			// 
			// timerLed
			// 
			this.timerLed.Interval = 50;
			this.timerLed.Tick += new System.EventHandler(this.timerLed_Tick);
			// 
			// closeTimer
			// 
			this.closeTimer.Tick += new System.EventHandler(this.closeTimer_Tick);
			// 
			// tableLayoutPanelMain
			// 
			this.tableLayoutPanelMain.BackColor = System.Drawing.Color.White;
			this.tableLayoutPanelMain.ColumnCount = 1;
			this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanelImage2, 0, 0);
			this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
			this.tableLayoutPanelMain.RowCount = 1;
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 522F));
			this.tableLayoutPanelMain.Size = new System.Drawing.Size(1008, 522);
			this.tableLayoutPanelMain.TabIndex = 1;
			// 
			// tableLayoutPanelImage2
			// 
			this.tableLayoutPanelImage2.ColumnCount = 2;
			this.tableLayoutPanelImage2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelImage2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 278F));
			this.tableLayoutPanelImage2.Controls.Add(this.tableLayoutPanelReferenceImages, 1, 0);
			this.tableLayoutPanelImage2.Controls.Add(this.tableLayoutPanelLeft, 0, 0);
			this.tableLayoutPanelImage2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelImage2.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutPanelImage2.Name = "tableLayoutPanelImage2";
			this.tableLayoutPanelImage2.RowCount = 1;
			this.tableLayoutPanelImage2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelImage2.Size = new System.Drawing.Size(1002, 516);
			this.tableLayoutPanelImage2.TabIndex = 0;
			// 
			// tableLayoutPanelReferenceImages
			// 
			this.tableLayoutPanelReferenceImages.BackColor = System.Drawing.Color.White;
			this.tableLayoutPanelReferenceImages.ColumnCount = 1;
			this.tableLayoutPanelReferenceImages.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelReferenceImages.Controls.Add(this.panel7, 0, 0);
			this.tableLayoutPanelReferenceImages.Controls.Add(this.panelRefImage1, 0, 1);
			this.tableLayoutPanelReferenceImages.Controls.Add(this.panelRefImage2, 0, 2);
			this.tableLayoutPanelReferenceImages.Controls.Add(this.panel2, 0, 3);
			this.tableLayoutPanelReferenceImages.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelReferenceImages.Location = new System.Drawing.Point(727, 3);
			this.tableLayoutPanelReferenceImages.Name = "tableLayoutPanelReferenceImages";
			this.tableLayoutPanelReferenceImages.RowCount = 4;
			this.tableLayoutPanelReferenceImages.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanelReferenceImages.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 200F));
			this.tableLayoutPanelReferenceImages.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 200F));
			this.tableLayoutPanelReferenceImages.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelReferenceImages.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanelReferenceImages.Size = new System.Drawing.Size(272, 510);
			this.tableLayoutPanelReferenceImages.TabIndex = 2;
			// 
			// panel7
			// 
			this.panel7.BackColor = System.Drawing.Color.Transparent;
			this.panel7.Controls.Add(this.label1);
			this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel7.Location = new System.Drawing.Point(3, 3);
			this.panel7.Name = "panel7";
			this.panel7.Size = new System.Drawing.Size(266, 24);
			this.panel7.TabIndex = 5;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.Black;
			this.label1.Location = new System.Drawing.Point(38, 2);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(162, 20);
			this.label1.TabIndex = 6;
			this.label1.Text = "Reference Images:";
			// 
			// panelRefImage1
			// 
			this.panelRefImage1.BackColor = System.Drawing.Color.Black;
			this.panelRefImage1.Controls.Add(this.pictureBoxConnect);
			this.panelRefImage1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelRefImage1.Location = new System.Drawing.Point(3, 33);
			this.panelRefImage1.Name = "panelRefImage1";
			this.panelRefImage1.Size = new System.Drawing.Size(266, 194);
			this.panelRefImage1.TabIndex = 6;
			// 
			// pictureBoxConnect
			// 
			this.pictureBoxConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBoxConnect.BackColor = System.Drawing.Color.Black;
			this.pictureBoxConnect.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxConnect.BackgroundImage")));
			this.pictureBoxConnect.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.pictureBoxConnect.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxConnect.Controls.Add(this.pictureBoxConnect2);
			this.pictureBoxConnect.Controls.Add(this.pictureBoxConnect1);
			this.pictureBoxConnect.Controls.Add(this.labelConnect);
			this.pictureBoxConnect.Location = new System.Drawing.Point(0, 0);
			this.pictureBoxConnect.Name = "pictureBoxConnect";
			this.pictureBoxConnect.Size = new System.Drawing.Size(266, 194);
			this.pictureBoxConnect.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBoxConnect.TabIndex = 2;
			this.pictureBoxConnect.TabStop = false;
			this.pictureBoxConnect.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxConnect_Paint);
			// 
			// pictureBoxConnect2
			// 
			this.pictureBoxConnect2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxConnect2.BackgroundImage")));
			this.pictureBoxConnect2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.pictureBoxConnect2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxConnect2.Location = new System.Drawing.Point(1, 60);
			this.pictureBoxConnect2.Name = "pictureBoxConnect2";
			this.pictureBoxConnect2.Size = new System.Drawing.Size(37, 83);
			this.pictureBoxConnect2.TabIndex = 9;
			this.pictureBoxConnect2.TabStop = false;
			this.pictureBoxConnect2.Visible = false;
			// 
			// pictureBoxConnect1
			// 
			this.pictureBoxConnect1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxConnect1.BackgroundImage")));
			this.pictureBoxConnect1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.pictureBoxConnect1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxConnect1.Location = new System.Drawing.Point(1, 2);
			this.pictureBoxConnect1.Name = "pictureBoxConnect1";
			this.pictureBoxConnect1.Size = new System.Drawing.Size(37, 52);
			this.pictureBoxConnect1.TabIndex = 5;
			this.pictureBoxConnect1.TabStop = false;
			// 
			// labelConnect
			// 
			this.labelConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelConnect.BackColor = System.Drawing.Color.WhiteSmoke;
			this.labelConnect.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelConnect.ForeColor = System.Drawing.Color.Black;
			this.labelConnect.Location = new System.Drawing.Point(97, 2);
			this.labelConnect.Name = "labelConnect";
			this.labelConnect.Size = new System.Drawing.Size(64, 24);
			this.labelConnect.TabIndex = 4;
			this.labelConnect.Text = "Closed";
			this.labelConnect.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelConnect.UseMnemonic = false;
			// 
			// panelRefImage2
			// 
			this.panelRefImage2.BackColor = System.Drawing.Color.Black;
			this.panelRefImage2.Controls.Add(this.pictureBoxGround);
			this.panelRefImage2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelRefImage2.Location = new System.Drawing.Point(3, 233);
			this.panelRefImage2.Name = "panelRefImage2";
			this.panelRefImage2.Size = new System.Drawing.Size(266, 194);
			this.panelRefImage2.TabIndex = 7;
			// 
			// pictureBoxGround
			// 
			this.pictureBoxGround.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBoxGround.BackColor = System.Drawing.Color.Black;
			this.pictureBoxGround.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxGround.BackgroundImage")));
			this.pictureBoxGround.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.pictureBoxGround.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxGround.Controls.Add(this.labelGround);
			this.pictureBoxGround.Controls.Add(this.pictureBoxGround1);
			this.pictureBoxGround.Controls.Add(this.pictureBoxGround2);
			this.pictureBoxGround.Location = new System.Drawing.Point(0, 0);
			this.pictureBoxGround.Name = "pictureBoxGround";
			this.pictureBoxGround.Size = new System.Drawing.Size(266, 194);
			this.pictureBoxGround.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBoxGround.TabIndex = 3;
			this.pictureBoxGround.TabStop = false;
			this.pictureBoxGround.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxGround_Paint);
			// 
			// labelGround
			// 
			this.labelGround.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelGround.BackColor = System.Drawing.Color.WhiteSmoke;
			this.labelGround.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelGround.ForeColor = System.Drawing.Color.Black;
			this.labelGround.Location = new System.Drawing.Point(60, 2);
			this.labelGround.Name = "labelGround";
			this.labelGround.Size = new System.Drawing.Size(139, 24);
			this.labelGround.TabIndex = 5;
			this.labelGround.Text = "Open / Grounded";
			this.labelGround.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelGround.UseMnemonic = false;
			// 
			// pictureBoxGround1
			// 
			this.pictureBoxGround1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxGround1.BackgroundImage")));
			this.pictureBoxGround1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.pictureBoxGround1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxGround1.Location = new System.Drawing.Point(1, 2);
			this.pictureBoxGround1.Name = "pictureBoxGround1";
			this.pictureBoxGround1.Size = new System.Drawing.Size(37, 52);
			this.pictureBoxGround1.TabIndex = 9;
			this.pictureBoxGround1.TabStop = false;
			this.pictureBoxGround1.Visible = false;
			// 
			// pictureBoxGround2
			// 
			this.pictureBoxGround2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxGround2.BackgroundImage")));
			this.pictureBoxGround2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.pictureBoxGround2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxGround2.Location = new System.Drawing.Point(1, 60);
			this.pictureBoxGround2.Name = "pictureBoxGround2";
			this.pictureBoxGround2.Size = new System.Drawing.Size(37, 83);
			this.pictureBoxGround2.TabIndex = 7;
			this.pictureBoxGround2.TabStop = false;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.buttonExit);
			this.panel2.Controls.Add(this.pictureBoxZallanexLogo);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(3, 433);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(266, 74);
			this.panel2.TabIndex = 8;
			// 
			// buttonExit
			// 
			this.buttonExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonExit.BackColor = System.Drawing.Color.Gainsboro;
			this.buttonExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonExit.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonExit.Location = new System.Drawing.Point(154, 44);
			this.buttonExit.Name = "buttonExit";
			this.buttonExit.Size = new System.Drawing.Size(113, 31);
			this.buttonExit.TabIndex = 7;
			this.buttonExit.Text = "Exit";
			this.buttonExit.UseVisualStyleBackColor = false;
			this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
			// 
			// ZallanexMainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1008, 522);
			this.Controls.Add(this.tableLayoutPanelMain);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(1024, 560);
			this.Name = "ZallanexMainForm";
			this.Text = "View Port Camera Premset - User Module";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseMove);
			this.Resize += new System.EventHandler(this.MainForm_Resize);
			this.tableLayoutPanelLeft.ResumeLayout(false);
			this.tableLayoutPanelCameras.ResumeLayout(false);
			this.tableLayoutPanelCamera1.ResumeLayout(false);
			this.imagePanel1.ResumeLayout(false);
			this.panelLed1.ResumeLayout(false);
			this.panelTags1.ResumeLayout(false);
			this.tableLayoutPanelCamera2.ResumeLayout(false);
			this.panelLed2.ResumeLayout(false);
			this.imagePanel2.ResumeLayout(false);
			this.panelTags2.ResumeLayout(false);
			this.panelAdminTool.ResumeLayout(false);
			this.groupBoxUserCameraTool.ResumeLayout(false);
			this.groupBoxAdminTool.ResumeLayout(false);
			this.groupBoxDatabase.ResumeLayout(false);
			this.groupBoxCamera.ResumeLayout(false);
			this.groupBoxRefImages.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPresetLogo)).EndInit();
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxDangerPic)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxZallanexLogo)).EndInit();
			this.tableLayoutPanelMain.ResumeLayout(false);
			this.tableLayoutPanelImage2.ResumeLayout(false);
			this.tableLayoutPanelReferenceImages.ResumeLayout(false);
			this.panel7.ResumeLayout(false);
			this.panel7.PerformLayout();
			this.panelRefImage1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnect)).EndInit();
			this.pictureBoxConnect.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnect2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnect1)).EndInit();
			this.panelRefImage2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxGround)).EndInit();
			this.pictureBoxGround.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxGround1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxGround2)).EndInit();
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelLeft;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelCameras;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelCamera1;
		private de.belderio.VPC14.Image.UserControlImage_DualCamera userControlImage1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelCamera2;
		private de.belderio.VPC14.Image.UserControlImage_DualCamera userControlImage2;
		private System.Windows.Forms.Panel imagePanel1;
		private System.Windows.Forms.Panel imagePanel2;
		private System.Windows.Forms.Timer timerLed;
		private de.belderio.HORST.Controls.General.StaticLED staticLEDLive1;
		private de.belderio.HORST.Controls.General.StaticLED staticLEDFreeze1;
		private de.belderio.HORST.Controls.General.StaticLED staticLEDLive2;
		private de.belderio.HORST.Controls.General.StaticLED staticLEDFreeze2;
		private System.Windows.Forms.Panel panelLed1;
		private System.Windows.Forms.Panel panelLed2;
		private System.Windows.Forms.Panel panelTags1;
		private System.Windows.Forms.Label labelTag1_1;
		private System.Windows.Forms.Panel panelTags2;
		private System.Windows.Forms.Label labelTag1_2;
		private System.Windows.Forms.Panel panelAdminTool;
		private System.Windows.Forms.GroupBox groupBoxAdminTool;
		private System.Windows.Forms.GroupBox groupBoxDatabase;
		private System.Windows.Forms.Button buttonSetup;
		private System.Windows.Forms.GroupBox groupBoxCamera;
		private System.Windows.Forms.Button buttonVariantManager;
		private System.Windows.Forms.Button buttonCameraParams;
		private System.Windows.Forms.GroupBox groupBoxRefImages;
		private System.Windows.Forms.Button buttonExtSettings;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.Button buttonGrounded;
		private System.Windows.Forms.PictureBox pictureBoxPresetLogo;
		private System.Windows.Forms.PictureBox pictureBoxZallanexLogo;
		private System.Windows.Forms.Timer closeTimer;
		private System.Windows.Forms.Label labelTag2_1;
		private System.Windows.Forms.Label labelTag2_2;
		private System.Windows.Forms.Label labelOn1;
		private System.Windows.Forms.Label labelOff1;
		private System.Windows.Forms.Label labelOn2;
		private System.Windows.Forms.Label labelOff2;
		private System.Windows.Forms.GroupBox groupBoxUserCameraTool;
		private System.Windows.Forms.Button buttonCameraParams2;
		private System.Windows.Forms.Button buttonCameraParams1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button buttonExit;
		private System.Windows.Forms.Label labelVersionSoftware;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelImage2;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelReferenceImages;
		private System.Windows.Forms.Panel panel7;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panelRefImage1;
		public System.Windows.Forms.PictureBox pictureBoxConnect;
		private System.Windows.Forms.PictureBox pictureBoxConnect2;
		private System.Windows.Forms.PictureBox pictureBoxConnect1;
		private System.Windows.Forms.Label labelConnect;
		private System.Windows.Forms.Panel panelRefImage2;
		public System.Windows.Forms.PictureBox pictureBoxGround;
		private System.Windows.Forms.Label labelGround;
		private System.Windows.Forms.PictureBox pictureBoxGround1;
		private System.Windows.Forms.PictureBox pictureBoxGround2;
		private System.Windows.Forms.PictureBox pictureBoxDangerPic;
		private System.Windows.Forms.Label labelDataMatrixCode;
		private System.Windows.Forms.Panel panel2;
	}
}
