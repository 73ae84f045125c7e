using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace de.belderio.VideoLibrary.Preview.Controls
{
	/// <summary>
	/// Summary description for Monitor.
	/// </summary>
	public class ScrollableMonitor : System.Windows.Forms.Form
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private ScrollableVideoPanel previewControl;

		public ScrollableMonitor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public Preview.PreviewComponent PreviewComponent
		{
			get { return previewControl.PreviewComponent; }
			set 
			{
				// Setting the panel's component also points the component's HWnd at the panel's
				// window.
				previewControl.PreviewComponent = value; 
				this.Text = "Monitor";
			}
		}

		private void previewControl_Load(object sender, System.EventArgs e)
		{
				
		}

		/// <summary>
		/// Clears the component's window handle before the form and its panel go away. A monitor
		/// closed with no component set skips this.
		/// </summary>
		private void Monitor_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{		
			if (previewControl.PreviewComponent != null)
				previewControl.PreviewComponent.HWnd = IntPtr.Zero;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are disposed only on an explicit Dispose, not from the finalizer.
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
			this.previewControl = new de.belderio.VideoLibrary.Preview.Controls.ScrollableVideoPanel();
			this.SuspendLayout();
			// 
			// previewControl
			// 
			this.previewControl.BackColor = System.Drawing.Color.Black;
			this.previewControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.previewControl.Location = new System.Drawing.Point(0, 0);
			this.previewControl.Name = "previewControl";
			this.previewControl.PreviewComponent = null;
			this.previewControl.Size = new System.Drawing.Size(386, 271);
			this.previewControl.TabIndex = 0;
			// 
			// Monitor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(386, 271);
			this.Controls.Add(this.previewControl);
			this.Name = "Monitor";
			this.Text = "Monitor";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Monitor_FormClosing);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
