/*
 * Shows a fixed-size about dialog that cannot be resized. The constructor first builds the
 * controls, then swaps their captions for strings from the supplied ResourceManager. It then fills
 * in the picture from an embedded image resource, the developer names and a shortened product
 * version. The OK button, or the Enter key through AcceptButton, closes the dialog with an OK
 * result, and clicking the link label opens the project home page.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace Take6.Client {
	/// <summary>
	/// Summary description for AboutForm.
	/// </summary>
	public class AboutForm : System.Windows.Forms.Form {
		private System.Windows.Forms.PictureBox picture;
		private System.Windows.Forms.Button ok;
		private System.Windows.Forms.Label versionInfo;
		private System.Windows.Forms.Label authorInfo;
		private System.Windows.Forms.Label versionLabel;
		private System.Windows.Forms.Label developersLabel;
		private System.Windows.Forms.Label projectHomeLabel;
		private System.Windows.Forms.LinkLabel projectHome;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Kept only for LocalizeForm, and the constructor assigns it before calling that method,
		/// so a null manager makes localization throw.
		/// </summary>
		private ResourceManager rm = null;

		public AboutForm(ResourceManager rm) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.rm = rm;
			// Must come after InitializeComponent, because it overwrites the captions the designer
			// code set; run earlier, the controls would still be null.
			LocalizeForm();

			picture.Image = Image.FromStream(this.GetType().Assembly.GetManifestResourceStream("Take6.Client.Images.55.gif"));
			authorInfo.Text = "Jane Doe" + Environment.NewLine + "John Roe";
			versionInfo.Text = Application.ProductVersion.Substring(0, Application.ProductVersion.LastIndexOf('.'));
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.picture = new System.Windows.Forms.PictureBox();
			this.ok = new System.Windows.Forms.Button();
			this.versionInfo = new System.Windows.Forms.Label();
			this.authorInfo = new System.Windows.Forms.Label();
			this.developersLabel = new System.Windows.Forms.Label();
			this.versionLabel = new System.Windows.Forms.Label();
			this.projectHomeLabel = new System.Windows.Forms.Label();
			this.projectHome = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// picture
			// 
			this.picture.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.picture.Location = new System.Drawing.Point(8, 8);
			this.picture.Name = "picture";
			this.picture.Size = new System.Drawing.Size(56, 84);
			this.picture.TabIndex = 0;
			this.picture.TabStop = false;
			// 
			// ok
			// 
			this.ok.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.ok.Location = new System.Drawing.Point(144, 104);
			this.ok.Name = "ok";
			this.ok.TabIndex = 7;
			this.ok.Text = "OK";
			this.ok.Click += new System.EventHandler(this.ok_Click);
			// 
			// versionInfo
			// 
			this.versionInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.versionInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.versionInfo.Location = new System.Drawing.Point(160, 50);
			this.versionInfo.Name = "versionInfo";
			this.versionInfo.Size = new System.Drawing.Size(192, 16);
			this.versionInfo.TabIndex = 8;
			// 
			// authorInfo
			// 
			this.authorInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.authorInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.authorInfo.Location = new System.Drawing.Point(160, 8);
			this.authorInfo.Name = "authorInfo";
			this.authorInfo.Size = new System.Drawing.Size(192, 32);
			this.authorInfo.TabIndex = 9;
			// 
			// developersLabel
			// 
			this.developersLabel.Location = new System.Drawing.Point(80, 8);
			this.developersLabel.Name = "developersLabel";
			this.developersLabel.Size = new System.Drawing.Size(72, 16);
			this.developersLabel.TabIndex = 10;
			this.developersLabel.Text = "Developers:";
			// 
			// versionLabel
			// 
			this.versionLabel.Location = new System.Drawing.Point(80, 50);
			this.versionLabel.Name = "versionLabel";
			this.versionLabel.Size = new System.Drawing.Size(72, 16);
			this.versionLabel.TabIndex = 11;
			this.versionLabel.Text = "Version:";
			// 
			// projectHomeLabel
			// 
			this.projectHomeLabel.Location = new System.Drawing.Point(80, 76);
			this.projectHomeLabel.Name = "projectHomeLabel";
			this.projectHomeLabel.Size = new System.Drawing.Size(80, 16);
			this.projectHomeLabel.TabIndex = 12;
			this.projectHomeLabel.Text = "Project home:";
			// 
			// projectHome
			// 
			this.projectHome.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.projectHome.Location = new System.Drawing.Point(160, 76);
			this.projectHome.Name = "projectHome";
			this.projectHome.Size = new System.Drawing.Size(192, 16);
			this.projectHome.TabIndex = 13;
			this.projectHome.TabStop = true;
			this.projectHome.Text = "http://take6.example/";
			this.projectHome.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.projectHome_LinkClicked);
			// 
			// AboutForm
			// 
			this.AcceptButton = this.ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(362, 135);
			this.Controls.Add(this.projectHome);
			this.Controls.Add(this.projectHomeLabel);
			this.Controls.Add(this.versionLabel);
			this.Controls.Add(this.developersLabel);
			this.Controls.Add(this.authorInfo);
			this.Controls.Add(this.versionInfo);
			this.Controls.Add(this.ok);
			this.Controls.Add(this.picture);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.Text = "About Take 6";
			this.ResumeLayout(false);
		}
		#endregion
		
		private void LocalizeForm() {
			this.Text = rm.GetString("About");
			this.ok.Text = rm.GetString("OK");

			developersLabel.Text = rm.GetString("Developers");
			versionLabel.Text = rm.GetString("Version");
			projectHomeLabel.Text = rm.GetString("ProjectHome");
		}

		private void projectHome_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			System.Diagnostics.Process.Start("http://take6.example/");
		}

		private void ok_Click(object sender, System.EventArgs e) {
			// Setting DialogResult closes a form shown with ShowDialog and hands OK back to the
			// caller.
			this.DialogResult = DialogResult.OK;
		}
	}
}
