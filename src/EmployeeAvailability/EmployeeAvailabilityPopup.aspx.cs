using System;

namespace Welririx.Resources
{
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web;
	using Welririx.Core;
	using Welririx.Core.Business;
	using System.ComponentModel;

	/// <summary>
	/// Summary description for EmployeeAvailPopup.
	/// </summary>
	public class EmployeeAvailabilityPopup : Page
	{

		protected NavigationBar NavigationBar1;
		/// <summary>
		/// SaveAvailabilityRule reads ddb_DayOfWeek and ddb_ALTWKDT by these ids, so renaming them
		/// breaks validation.
		/// </summary>
		protected DropDownBox ddb_DayOfWeek;
		protected EditBox ebStartingTime;
		protected EditBox ebEndingTime;
		protected DropDownBox ddb_ALTWKDT;
		protected EditBox ebEffectiveDate;
		protected EditBox ebExpireDate;
		protected GroupBox GroupBox1;

		private void Page_Load(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Handlers and the header title are set before base initialization runs.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			HeaderTitle = "Employee Availability";
			this.Load += new System.EventHandler(this.Page_Load);

        }
    }
}
