/*
 * Shows a modal, top-most dialog with a message, an optional coloured LED glyph and one to three
 * buttons, and returns the pressed button as a DialogResult. The static Show creates a fresh
 * instance. Its constructor sets the Yes, No and Cancel captions from the UI culture and starts
 * the LED blinking. InitBox then picks the glyph, sizes the form from the measured message and the
 * button count, and centres and reveals only the needed buttons. Each click handler stores its
 * DialogResult and closes the form, which ends ShowDialog.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using de.belderio.HORST.Controls.General;
using System.Threading;
using System.Globalization;

namespace de.belderio.HORST.Controls.General
{	
	/// <summary>
	/// Modal message box with LED icon and localized buttons.
	/// </summary>
	public class KMessageBox : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private Panel panelIcon;
		private Label labelMessage;
		private Panel panelButtons;
		private TableLayoutPanel tableLayoutPanel1;
		private Panel panelMessage;
		private Button buttonOk;
		private Button buttonNo;
		private Button buttonCancel;
		private Button buttonYes;
		private StaticLED staticLED;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only on an explicit Dispose call, not during
			// finalization.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KMessageBox));
			this.panelIcon = new System.Windows.Forms.Panel();
			this.staticLED = new de.belderio.HORST.Controls.General.StaticLED();
			this.labelMessage = new System.Windows.Forms.Label();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonNo = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonYes = new System.Windows.Forms.Button();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.panelMessage = new System.Windows.Forms.Panel();
			this.panelIcon.SuspendLayout();
			this.panelButtons.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.panelMessage.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelIcon
			// 
			this.panelIcon.BackColor = System.Drawing.Color.White;
			this.panelIcon.Controls.Add(this.staticLED);
			this.panelIcon.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelIcon.Location = new System.Drawing.Point(3, 3);
			this.panelIcon.Name = "panelIcon";
			this.panelIcon.Size = new System.Drawing.Size(122, 118);
			this.panelIcon.TabIndex = 1;
			// 
			// staticLED
			// 
			this.staticLED._ForeColor = System.Drawing.Color.Lime;
			this.staticLED._MouseHighlight = false;
			this.staticLED._Opacity = ((byte)(255));
			this.staticLED._Text = "?";
			this.staticLED.Font = new System.Drawing.Font("Times New Roman", 60F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.staticLED.Location = new System.Drawing.Point(13, 11);
			this.staticLED.Name = "staticLED";
			this.staticLED.Size = new System.Drawing.Size(96, 96);
			this.staticLED.TabIndex = 0;
			// 
			// labelMessage
			// 
			this.labelMessage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelMessage.Font = new System.Drawing.Font("Verdana", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelMessage.Location = new System.Drawing.Point(0, 0);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Padding = new System.Windows.Forms.Padding(10);
			this.labelMessage.Size = new System.Drawing.Size(650, 118);
			this.labelMessage.TabIndex = 3;
			this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panelButtons
			// 
			this.tableLayoutPanel1.SetColumnSpan(this.panelButtons, 2);
			this.panelButtons.Controls.Add(this.buttonOk);
			this.panelButtons.Controls.Add(this.buttonNo);
			this.panelButtons.Controls.Add(this.buttonCancel);
			this.panelButtons.Controls.Add(this.buttonYes);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelButtons.Location = new System.Drawing.Point(3, 127);
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(778, 86);
			this.panelButtons.TabIndex = 0;
			// 
			// buttonOk
			// 
			this.buttonOk.Font = new System.Drawing.Font("Verdana", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonOk.Location = new System.Drawing.Point(80, 30);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(150, 35);
			this.buttonOk.TabIndex = 0;
			this.buttonOk.Text = "Ok";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Visible = false;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonNo
			// 
			this.buttonNo.Font = new System.Drawing.Font("Verdana", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonNo.Location = new System.Drawing.Point(585, 30);
			this.buttonNo.Name = "buttonNo";
			this.buttonNo.Size = new System.Drawing.Size(150, 35);
			this.buttonNo.TabIndex = 3;
			this.buttonNo.Text = "&Nein";
			this.buttonNo.UseVisualStyleBackColor = true;
			this.buttonNo.Visible = false;
			this.buttonNo.Click += new System.EventHandler(this.buttonNo_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Font = new System.Drawing.Font("Verdana", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonCancel.Location = new System.Drawing.Point(248, 30);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(150, 35);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Abbruch";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Visible = false;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonYes
			// 
			this.buttonYes.Font = new System.Drawing.Font("Verdana", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonYes.Location = new System.Drawing.Point(418, 30);
			this.buttonYes.Name = "buttonYes";
			this.buttonYes.Size = new System.Drawing.Size(150, 35);
			this.buttonYes.TabIndex = 2;
			this.buttonYes.Text = "&Ja";
			this.buttonYes.UseVisualStyleBackColor = true;
			this.buttonYes.Visible = false;
			this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 128F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.panelButtons, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.panelIcon, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.panelMessage, 1, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 92F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(784, 216);
			this.tableLayoutPanel1.TabIndex = 5;
			// 
			// panelMessage
			// 
			this.panelMessage.Controls.Add(this.labelMessage);
			this.panelMessage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMessage.Location = new System.Drawing.Point(131, 3);
			this.panelMessage.Name = "panelMessage";
			this.panelMessage.Size = new System.Drawing.Size(650, 118);
			this.panelMessage.TabIndex = 2;
			// 
			// KMessageBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(784, 216);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(800, 800);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(250, 250);
			this.Name = "KMessageBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "KMessageBox";
			this.TopMost = true;
			this.panelIcon.ResumeLayout(false);
			this.panelButtons.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.panelMessage.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// KMessageBox constructor with initialization of controls
		/// </summary>
		public KMessageBox()
		{
			// Must run first so the buttons and LED exist before their texts and animation are
			// changed below.
			InitializeComponent();

			//Localization of dialog texts
			CultureInfo cultInfo = Thread.CurrentThread.CurrentUICulture;
			// The match is case-sensitive on the full culture name, so "de-DE" gets the German
			// captions while "de" or "de-AT" fall to English; the OK button keeps its designer
			// text "Ok" in both cases.
			if (cultInfo.Name.Contains("DE"))
			{
				this.buttonCancel.Text = "Abbruch";
				this.buttonNo.Text = "Nein" ;
				this.buttonYes.Text = "Ja" ;
			}
			else
			{
				this.buttonCancel.Text = "Cancel";
				this.buttonNo.Text = "No";
				this.buttonYes.Text = "Yes";
			}
			// Every dialog blinks; InitBox may hide the LED but never changes the animation.
			staticLED._Animation = StaticLED.Animations.Blinking;
		}


		/// <summary>
		/// Method for initializing the whole form
		/// </summary>
		/// <param name="text">Message to be displayed</param>
		/// <param name="caption">Window title of form</param>
		/// <param name="buttons">Buttons to be displayed</param>
		/// <param name="icon">Icon to be displayed</param>
		public void InitBox (string text, string caption, KMessageBoxButtons buttons, KMessageBoxIcon icon)
		{
			this.Text = caption;
			labelMessage.Text = text;

			// Background and text colours are reset for every icon; only the glyph colour,
			// character and font vary per case below.
			staticLED._BackColor = Color.Black;
			staticLED._BackColorText = Color.Black;
			staticLED._ForeColorText = Color.White;

			// Choice of icon and icon color
			switch (icon)
			{
				// With no icon the LED is hidden, but its fixed 128-pixel table column stays, so
				// the message is still offset to the right.
				case KMessageBoxIcon.None :
					staticLED.Visible = false ;
					break;
				case KMessageBoxIcon.Error : 
					staticLED._ForeColor = Color.Red ;
					staticLED._Text = "X";
					// The error cross uses a smaller Verdana font than the other glyphs; an icon
					// value not listed here keeps the designer's lime "?" in Times New Roman.
					staticLED.Font = new Font("Verdana", 48, FontStyle.Bold, GraphicsUnit.Point, 0) ;
					break;
				case KMessageBoxIcon.Question : 
					staticLED._ForeColor = Color.GreenYellow ;
					staticLED._Text = "?";
					staticLED.Font = new Font("Times New Roman", 60, FontStyle.Bold, GraphicsUnit.Point, 0) ;
					break;
				case KMessageBoxIcon.Warning :
					staticLED._ForeColor = Color.Gold ;
					staticLED._Text = "!";
					staticLED.Font = new Font("Times New Roman", 60, FontStyle.Bold, GraphicsUnit.Point, 0) ;
					break;
				case KMessageBoxIcon.Information : 
					staticLED._ForeColor = Color.DodgerBlue ;
					staticLED._Text = "i";
					staticLED.Font = new Font("Times New Roman", 60, FontStyle.Bold, GraphicsUnit.Point, 0) ;
					break;
			}

			// Calculation of minimum needed width for form
			int gap = buttonOk.Size.Width / 4 ;
			// With the designer button width of 150 the gap is 37, so minWidth is 224 for one
			// button, 411 for two and 598 for three: the buttons plus a gap between each pair and
			// on both outer sides.
			int minWidth = 0;

			// Depending on buttons to be displayed minimum width of form is calculated
			switch (buttons)
			{
				case KMessageBoxButtons.OK : minWidth = buttonOk.Size.Width + 2 * gap ;
					break;
				case KMessageBoxButtons.OKCancel : minWidth = 2 * buttonOk.Size.Width + 3 * gap;
					break;
				case KMessageBoxButtons.YesNoCancel : minWidth = 3 * buttonOk.Size.Width + 4 * gap;
					break;
				case KMessageBoxButtons.YesNo : minWidth = 2 * buttonOk.Size.Width + 3 * gap;
					break;
				// Any other button value gets the one-button width, but the positioning switch
				// below then shows no button at all.
				default : minWidth = buttonOk.Size.Width + 2 * gap ;
					break;
			}
	
			// Replacement for TextRenderer.MeasureText(...)
			Graphics g = Graphics.FromHwnd(labelMessage.Handle);
			// Reading the label's Handle creates its window before the dialog is shown;
			// MeasureString gets no width limit here, so only explicit line breaks add height.
			SizeF sf = g.MeasureString(text, labelMessage.Font);
			// The Graphics holds a device context and is released right after measuring.
			g.Dispose();
		
			// Choice of form size with calculated width for buttons and actual size for message 
			Size = new Size(Math.Max((int)sf.Width + 180, minWidth), (int)sf.Height + 220);

			// Depending on buttons to be displayed the buttons are positioned and made visible
			switch (buttons)
			{
				// Positions use half the form's outer width, which MinimumSize 250x250 and
				// MaximumSize 800x800 may already have clamped; the single OK button is centred at
				// Width/2 - 75.
				case KMessageBoxButtons.OK : 
					buttonOk.Location = new Point(Size.Width/2 - buttonOk.Size.Width/2, buttonOk.Location.Y);
					buttonOk.Visible = true ;
					break;

				// The two buttons sit gap/2 = 18 pixels either side of the centre, leaving 36
				// pixels between them.
				case KMessageBoxButtons.OKCancel :
					buttonOk.Location = new Point((Size.Width/2) - buttonOk.Size.Width - gap/2, buttonOk.Location.Y);
					buttonCancel.Location = new Point((Size.Width/2) + gap/2, buttonOk.Location.Y) ;
					buttonOk.Visible = true ;
					buttonCancel.Visible = true ;
					break;

				// Example: a 400x26 measured message gives a form of max(580, 598) = 598 by 246,
				// raised to 250 high by the minimum size; Yes lands at 299-225-37 = 37, No at 224
				// and Cancel at 411, all on the designer row Y of 30.
				case KMessageBoxButtons.YesNoCancel :
					buttonYes.Location = new Point((Size.Width/2) - (3*buttonOk.Size.Width/2) - gap, buttonOk.Location.Y);
					buttonNo.Location = new Point((Size.Width/2) - buttonOk.Size.Width/2, buttonOk.Location.Y);
					buttonCancel.Location = new Point((Size.Width/2) + buttonOk.Size.Width/2 + gap, buttonOk.Location.Y);
					buttonYes.Visible = true ;
					buttonNo.Visible = true ;
					buttonCancel.Visible = true ;
					break;
				// Same two-slot layout as OKCancel, with Yes on the left.
				case KMessageBoxButtons.YesNo :
					buttonYes.Location = new Point((Size.Width/2) - buttonOk.Size.Width - gap/2, buttonOk.Location.Y);
					buttonNo.Location = new Point((Size.Width/2) + gap/2, buttonOk.Location.Y) ;
					buttonYes.Visible = true ;
					buttonNo.Visible = true ;
					break;
			}
		}
		
	#region events
		/// <summary>
		/// Show-Method displaying the dialog box and returning DialogResult
		/// </summary>
		/// <param name="text">Message to be displayed</param>
		/// <param name="caption">Window title of form</param>
		/// <param name="buttons">Buttons to be displayed</param>
		/// <param name="icon">Icon to be displayed</param>
		/// <returns>DialogResult: OK, Cancel, Yes, No</returns>
		public static DialogResult Show(string text, string caption, KMessageBoxButtons buttons, KMessageBoxIcon icon)
		{
			// A new dialog per call, so visibility and positions from earlier calls never carry
			// over.
			KMessageBox dlg = new KMessageBox();
			dlg.InitBox(text , caption, buttons, icon);	
			// Closing through the title bar also ends ShowDialog, which then yields Cancel.
			return dlg.ShowDialog();
		}
	#endregion

	#region button_methods
		/// <summary>
		/// Yes button returning DialogResult
		/// </summary>
		private void buttonYes_Click(object sender, EventArgs e)
		{
			// The value set here is what ShowDialog returns to the caller of Show.
			this.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.Close();
		}
		
		/// <summary>
		/// No button returning DialogResult
		/// </summary>
		private void buttonNo_Click(object sender, EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.No;
			this.Close();
		}
		
		/// <summary>
		/// OK button returning DialogResult
		/// </summary>
		private void buttonOk_Click(object sender, EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Cancel button returning DialogResult
		/// </summary>
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// The designer also gives this button DialogResult.Cancel, so the result is Cancel
			// either way.
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}
	#endregion

	}
}
