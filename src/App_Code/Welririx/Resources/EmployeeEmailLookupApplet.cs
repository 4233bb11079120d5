/*
 * Runs a modal employee lookup on the EmployeeEmailLookup control and returns the chosen grid row
 * to the caller. The PerformSearch override adds an email test and an expire-date group to
 * whatever criteria arrive, then hands them to the base search. OnSelect finds the result grid by
 * the end of its control key and closes the modal view with it.
 */
using System;
using System.Collections;
using System.Security;
using System.Security.Cryptography;
using System.Web.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Data;

namespace Welririx.Resources
{
	/// <summary>
	/// Summary description for EmployeeLookUp Applet.
	/// </summary>
	public class EmployeeEmailLookupApplet: Welririx.Search.SearchApplet
	{
		public EmployeeEmailLookupApplet()
		{
		}
		#region Vars and Constants
		/// <summary>
		/// Only the tail of the key: GetControlName matches it as a suffix, so a key with any
		/// prefix before it is found.
		/// </summary>
		private const string m_Search_Grid_ID = "gdEmailSearch";
		#endregion
		#region Ledger Override Members
		public override Result InitView()
		{
			this.DefaultTitle = "Employee Lookup";
			// initialize the applet when main app page loads: use this page
			return InitView(true, true, this.PagePath + "/EmployeeEmailLookup.ascx");
		}
		#endregion
		#region Protected Methods

		protected override Result PerformSearch(DBOperativeCollection oWhere, bool substitute)
		{
			// A null criteria collection is replaced, not rejected; a non-null one is extended in
			// place.
			if(oWhere == null)
			{
				
				oWhere = new DBOperativeCollection();
			}
            // Compares the email address with a single-space string through NotEqual, not with an
            // empty string.
            oWhere.Add(new IDOperativeByCommonID( "Resources","Employee.Contact.EMailAddress",ComparisonOperator.NotEqual, " " ) );         
			DBOperativeCollection oExpireWhere = new DBOperativeCollection();
			oExpireWhere.Add(new IDOperativeByCommonID( "Resources","Employee.ExpireDate",ComparisonOperator.IsNull,"null" ) );   

			oExpireWhere.Add(new IDOperativeByCommonID( "Resources","Employee.ExpireDate",ComparisonOperator.GreaterThanOrEqualTo,ServerApplication.GetDateToday() ) );
			// The IsNull test and the on-or-after-today test go into one nested entry, built with
			// the AND and OR concatenators, not into two separate entries of oWhere.
			oWhere.Add(new IDOpNestCollection(oExpireWhere, Concatinator.AND, Concatinator.OR));		
			return base.PerformSearch(oWhere, substitute);
		}
		#endregion
		#region Private Methods
		public Result OnSelect()
		{
			Result oResult = Result.Success;
			string gridname = GetControlName(m_Search_Grid_ID);
			Welririx.UI.Web.Controls.GridState grid = GetControlValue(gridname) as GridState;
			// Without a grid or a selected key the method returns Success and the view stays open.
			if (grid != null && grid.SelectedKey != null)
			{
				oResult = CloseModalView(true, grid);
			}
			return oResult;
		}
		private string GetControlName(string sName) 
		{
			string s = "";
			// Returns the first key the enumerator yields that ends with sName, or an empty string
			// when none does.
			IDictionaryEnumerator oControlIDs = this.VContext.ControlValues.GetEnumerator();
			if ( oControlIDs != null )
			{
				while (oControlIDs.MoveNext()) 
				{
					if(oControlIDs.Key.ToString().EndsWith(sName))
					{
						s = oControlIDs.Key.ToString();
						break;
					}
				}
			}
			return s;	
		}

		#endregion
	}
}
