using System.Windows.Forms;

namespace CrazyCalc
{
	/// <summary>
	/// Главное окно игры.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private MainControl mainControl1;
		/// <summary>
		/// Главное окно игры.
		/// </summary>
		public MainForm()
		{
			// The InitializeComponent() call is required for Windows Forms designer support.
			InitializeComponent();
		}
		/// <summary>
		/// Освободить все используемые ресурсы.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Designer-created components are released only on explicit disposal, not from the
			// finalizer.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.mainControl1 = new CrazyCalc.MainControl();
			this.SuspendLayout();
			// 
			// mainControl1
			// 
			resources.ApplyResources(this.mainControl1, "mainControl1");
			this.mainControl1.Name = "mainControl1";
			// 
			// MainForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.mainControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "MainForm";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
