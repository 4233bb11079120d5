/*
 * Code-behind for the employee creation page. It only declares the controls on the page, set out
 * in group boxes for department, contact, home address, budget, emergency and comment fields, and
 * wires an empty Load handler. ASP.NET binds each protected field to the markup control whose ID
 * equals the field name, so renaming either side leaves that field null. There is no page logic
 * here.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Resources
{
	/// <summary>
	/// EmployeeCreatePage.
	/// </summary>
	public class EmployeeCreatePage : Page
	{
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.EditBox ebEmployeeID;
		protected Welririx.UI.Web.Controls.EditBox ebLastName;
		protected Welririx.UI.Web.Controls.EditBox ebFirstName;
		protected Welririx.UI.Web.Controls.EditBox ebMiddleInitial;
		protected Welririx.UI.Web.Controls.EditBox ebDepartment;
		protected Welririx.UI.Web.Controls.EditBox ebSection;
		protected Welririx.UI.Web.Controls.EditBox ebSupervisor;
		/// <summary>
		/// The role flags are check boxes, so their values post as booleans, not as text like the
		/// edit boxes around them.
		/// </summary>
		protected Welririx.UI.Web.Controls.CheckBox cbInspector;
		protected Welririx.UI.Web.Controls.CheckBox cbSupervisor;
		protected Welririx.UI.Web.Controls.CheckBox cbCrewLeader;
		protected Welririx.UI.Web.Controls.GroupBox gbDepartmentInfo;
		protected Welririx.UI.Web.Controls.EditBox ebDayPhone;
		protected Welririx.UI.Web.Controls.EditBox ebMobileNumber;
		protected Welririx.UI.Web.Controls.EditBox ebPagerNumber;
		protected Welririx.UI.Web.Controls.EditBox ebPagerPIN;
		protected Welririx.UI.Web.Controls.EditBox ebFaxNumber;
		protected Welririx.UI.Web.Controls.EditBox ebEveningPhone;
		protected Welririx.UI.Web.Controls.EditBox ebEMailAddress;
		protected Welririx.UI.Web.Controls.GroupBox gbContactInfo;
		protected Welririx.UI.Web.Controls.EditBox ebHomeAddress;
		protected Welririx.UI.Web.Controls.EditBox ebCity;
		protected Welririx.UI.Web.Controls.EditBox ebState;
		protected Welririx.UI.Web.Controls.EditBox ebPostalCode;
		protected Welririx.UI.Web.Controls.GroupBox gbHomeAddressInfo;
		protected Welririx.UI.Web.Controls.EditBox ebHireDate;
		protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
		protected Welririx.UI.Web.Controls.EditBox ebRate;
		protected Welririx.UI.Web.Controls.EditBox ebBenefitRate;
		protected Welririx.UI.Web.Controls.EditBox ebSocialSecurityNumber;
		protected Welririx.UI.Web.Controls.GroupBox gbBudgetInfo;
		/// <summary>
		/// These three are Label controls despite the eb prefix the edit boxes use. They precede
		/// the three numbered rows of phone, name and relation edit boxes.
		/// </summary>
		protected Welririx.UI.Web.Controls.Label ebLabelContactPhone;
		protected Welririx.UI.Web.Controls.Label ebLabelContactName;
		protected Welririx.UI.Web.Controls.Label ebLabelContactRelation;
		/// <summary>
		/// Emergency contacts come as three numbered sets of phone, name and relation. A fourth
		/// contact would need three more fields and matching markup controls.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebEmergencyContactPhone1;
		protected Welririx.UI.Web.Controls.EditBox ebEmergencyContactName1;
		protected Welririx.UI.Web.Controls.EditBox ebEmergencyContactRelation1;
		protected Welririx.UI.Web.Controls.EditBox ebEmergencyContactPhone2;
		protected Welririx.UI.Web.Controls.EditBox ebEmergencyContactName2;
		protected Welririx.UI.Web.Controls.EditBox ebEmergencyContactRelation2;
		protected Welririx.UI.Web.Controls.EditBox ebEmergencyContactPhone3;
		protected Welririx.UI.Web.Controls.EditBox ebEmergencyContactName3;
		protected Welririx.UI.Web.Controls.EditBox ebEmergencyContactRelation3;
		protected Welririx.UI.Web.Controls.GroupBox gbEmergencyInfo;

		protected Welririx.UI.Web.Controls.GroupBox gbComments;
		/// <summary>
		/// An EditBox despite the heb prefix, unlike hebComments below, which is an HTMLComments
		/// control.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox hebEmergencyInformation;
		protected Welririx.UI.Web.Controls.GroupBox gbEmployeenfo;
		protected Welririx.UI.Web.Controls.HTMLComments hebComments;

		/// <summary>
		/// Attached by InitializeComponent and runs at each page load, but does nothing.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Attaches the Load handler during init, ahead of the load stage in which it runs.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
