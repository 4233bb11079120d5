using System;
using Welririx.Core;
using Welririx.Core.Business;
using System.Web.Security;

namespace Welririx.Core.Employee
{
	/// <summary>
	/// EmployeeByJobClassPopup
	/// </summary>
	public class EmployeeByJobClassPopup : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.EditBox ebEmployeeID;
		protected Welririx.UI.Web.Controls.EditBox ebLastName;
		protected Welririx.UI.Web.Controls.EditBox ebFirstName;
		protected Welririx.UI.Web.Controls.Grid gridEmployeeByJobClass;
		protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Code-behind for the employee-by-job-class popup; it declares the search fields and grid
		/// and adds no behaviour of its own.
		/// </summary>
		override protected void OnInit(System.EventArgs e)
		{
			// The Load handler is attached before base.OnInit runs, so Page_Load is subscribed
			// before the Load event can fire.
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
