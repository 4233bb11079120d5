using System;

namespace Welririx.Resources
{
	/// <summary>
	///		Summary description for EmployeeLookup.
	/// </summary>
	public class EmployeeLookupControl : System.Web.UI.UserControl
	{
		/// <summary>
		/// Field names must match the control IDs in the markup. ASP.NET assigns controls to fields
		/// by ID.
		/// </summary>
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.EditBox ebEmployeeID;
		protected Welririx.UI.Web.Controls.EditBox ebLastName;
		protected Welririx.UI.Web.Controls.EditBox ebFirstName;
		protected Welririx.UI.Web.Controls.EditBox ebDepartment;
		protected Welririx.UI.Web.Controls.EditBox ebSection;
		protected Welririx.UI.Web.Controls.EditBox ebSupervisor;
		protected Welririx.UI.Web.Controls.EditBox ebJobClass;
		protected Welririx.UI.Web.Controls.CheckBox cbIsCrewLeader;
		protected Welririx.UI.Web.Controls.CheckBox cbIsSupervisor;
		protected Welririx.UI.Web.Controls.CheckBox cbIsInspector;
		/// <summary>
		/// EmployeeLookupApplet.PerformSearch looks for a posted key containing "cbActive".
		/// Renaming this ID silently drops the active-employee filter.
		/// </summary>
		protected Welririx.UI.Web.Controls.CheckBox cbActive;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.Grid EmployeeGrid1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs first, so Load is wired before base initialization.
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
		#endregion
	}
}
