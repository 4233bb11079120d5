using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using System.Data.SqlClient;
using Welririx.Core;
using Welririx.Core.Data;

namespace Welririx.Core.Employee
{
	/// <summary>
	///		Summary description for EmployeeEmailLookup.
	/// </summary>
	public class EmployeeEmailLookup : System.Web.UI.UserControl
	{
		/// <summary>
		/// Field names must match the control IDs in the markup so ASP.NET can assign them. This
		/// class lives in Welririx.Core.Employee, not Welririx.Resources.
		/// </summary>
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.EditBox ebEmployeeID;
		protected Welririx.UI.Web.Controls.EditBox ebLastName;
		protected Welririx.UI.Web.Controls.EditBox ebFirstName;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.EditBox ebEmailAddress;
		/// <summary>
		/// This ID must match m_Search_Grid_ID in EmployeeEmailLookupApplet, which finds the grid
		/// by this suffix.
		/// </summary>
		protected Welririx.UI.Web.Controls.Grid gdEmailSearch;
		protected Welririx.UI.Web.Controls.Button button1;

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
			// The Load handler is attached before base initialization.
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
