/*
 * Drives the employee lookup page. It puts an empty Employee object into CompList as the form
 * default, maps the main page to that object, deletes an employee removed in a grid, and builds
 * search criteria from an active-only checkbox. PerformSearch reads the posted control values and
 * passes either the date groups it built or null to the two-argument PerformSearch. Both
 * DeleteEmployeeRule and PerformSearch read VContext, so they work on the current request's
 * control values.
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
	public class EmployeeLookupApplet : Welririx.Search.SearchApplet	
	{
		#region Vars and Constants
        /// <summary>
        /// Appended straight to PagePath, so it keeps its leading slash.
        /// </summary>
        private const string cs_MainPage = "/EmployeeLookup.ascx";
        private const string cs_ExpireConfirmPage = "ExpireConfirm.aspx";
        private const string cs_MainContainer = "UserControlContainer1";
        private const string cs_EmployeeBind = "Employee";
        private const string cs_EmployeesBind = "Employees";
        /// <summary>
        /// Used by SetDefaultValues, GetMainBusObjPageCollection and DeleteEmployeeRule; the object
        /// NewComponent builds from it is cast to IEmployee.
        /// </summary>
        private const string cs_EmployeeMoniker = "Welririx.Resources.Employee";
		#endregion     
		#region Ledger Override Members
		public override Result InitView()
        { 
            return base.InitView(false, this.PagePath + cs_MainPage); 
        }
        protected override Result SetDefaultValues()
        {
            Result oResult=base.SetDefaultValues();
            // Defaults are added only when the base step succeeded; a failed result is returned
            // unchanged.
            if(oResult.IsSuccess)
            {
                IEmployee oEmployee=(IEmployee)NewComponent(cs_EmployeeMoniker);
                oEmployee.Supervisor.EmployeeID=""; //Added this line to be able to enter the Selected Supervisor data into the field
                // Registered under the same bind name that the page item in
                // GetMainBusObjPageCollection uses.
                CompList.Add(oEmployee, cs_EmployeeBind);
            }

            return oResult;
        }

        public override Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
        { 
            // A single entry ties the main .ascx page to the Employee moniker and bind name; the
            // method always reports success.
            BusObjColl = new BusObjPageCollection();

            BusObjColl.Add(new BusObjPageItem(cs_MainPage, cs_EmployeeMoniker, cs_EmployeeBind));

            return Result.Success; 
        }
		#endregion
        #region Protected Methods
        public Result DeleteEmployeeRule()
        {
            Result oResult = Result.Success;
            // The control that raised the request is found by VContext.SourceID; a value that is
            // not a GridState deletes nothing and leaves Success.
            object oValue = GetControlValue(VContext.SourceID);
            if (oValue is GridState)
            {
                System.Collections.ArrayList keys = ((GridState)oValue).DeletedKeys;
                IEmployee oEmployee = (IEmployee)NewComponent(cs_EmployeeMoniker);
                // Only the first deleted key is used: a new component carrying that ID goes to
                // StaticMethods.DeleteTransaction, and its result is returned.
                oEmployee.EmployeeID = keys[0].ToString();               
                oResult = StaticMethods.DeleteTransaction(oEmployee);

            }

            return oResult;
        }
        #endregion
        #region Public Methods

        public override Result PerformSearch()
        {
            DBOperativeCollection oWhere = new DBOperativeCollection();
            foreach (DictionaryEntry oItem in VContext.ControlValues)
            {
                string sKey = oItem.Key.ToString();
                // IndexOf greater than zero needs at least one character before "cbActive", so a
                // key that starts with it is skipped. Example: "ctl00_cbActive" gives 6 and
                // matches.
                if (sKey.IndexOf("cbActive") > 0)
                {
                    // The value is cast to bool, so the matched control must post a boolean. The
                    // loop stops at the first matching key, whether it is ticked or not.
                    if ((bool)oItem.Value == true)
                    {
                        DBOperativeCollection oExpireWhere = new DBOperativeCollection();
                        oExpireWhere.Add(new IDOperativeByCommonID( "Resources","Employee.ExpireDate",ComparisonOperator.IsNull,"null" ) );
                        oExpireWhere.Add(new IDOperativeByCommonID( "Resources","Employee.ExpireDate",ComparisonOperator.GreaterThanOrEqualTo,ServerApplication.GetDateToday() ) );
                        oWhere.Add(new IDOpNestCollection(oExpireWhere, Concatinator.AND, Concatinator.OR));

                        DBOperativeCollection oHireWhere = new DBOperativeCollection();
                        // Hire-date group, built the same way as the expire group but with a
                        // Before-today test; a ticked box leaves two nested entries in oWhere.
                        oHireWhere.Add(new IDOperativeByCommonID( "Resources","Employee.HireDate",ComparisonOperator.IsNull,"null" ) );
                        oHireWhere.Add(new IDOperativeByCommonID( "Resources","Employee.HireDate", ComparisonOperator.Before, ServerApplication.GetDateToday() ) );
                        oWhere.Add(new IDOpNestCollection(oHireWhere, Concatinator.AND, Concatinator.OR));

                        break;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            // An unticked or missing checkbox leaves oWhere empty, and null is passed instead of
            // the empty collection.
            if (oWhere.Count > 0)
                return PerformSearch(oWhere, false);

            return PerformSearch(null, false);
        }

        #endregion
    }
}
