namespace Welririx.Resources
{
	using System;
	using Welririx.UI.Web.Controls;
	using Welririx.Core.Business;

	public abstract class EmployeeAttachments : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.AttachmentsCtl AttachmentsCtl1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// InitializeComponent runs before base.OnInit, so Page_Load is attached before the
		/// control's Load event can fire.
		/// </summary>
		override protected void OnInit(System.EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
