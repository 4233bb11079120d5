/*
 * Lists the employees assigned to one manager and lets the user add another through a popup.
 * SetDefaultValues registers an employee-manager collection under the m_EMPS key; InitViewEx
 * records the manager id, loads that collection and builds the view, and ReloadEmployeeGrid loads
 * it again later and refreshes the grids. Every handler works from m_ManagerId, which the three
 * state-setting overrides carry between requests, so InitViewEx has to run before AddEmployee or a
 * reload. AddEmployee opens the popup, and OnAddEmployee links the chosen employee to the manager
 * only if the availability check passes.
 */
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.ResourcesManager;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;

namespace Welririx.Resources
{
    /// <summary>
    /// ResourceEmployeesApplet
    /// </summary>
    public class ResourceEmployeesApplet : ContainedVisualApplet
    {
        #region Protected Members
        // manager id
        private string m_ManagerId = "";

        // constants
        protected const string m_EMPS = "EmployeeManagers";
        #endregion

        #region ContainedVisualApplet Overrides
        /// <summary>
        /// Gets the page url.
        /// </summary>
        protected override string PageUrl
        {
            get { return PagePath + "/ResourceEmployees.ascx"; }
        }

        /// <summary>
        /// Sets applet's default values.
        /// </summary>
        /// <returns>Result.Success</returns>
        protected override Result SetDefaultValues()
        {
            Result retVal = base.SetDefaultValues();

            // register component with main applet
            this.CompList.Add("Welririx.ResourcesManager.EmployeeManagerCollection", m_EMPS);

            return retVal;
        }

        /// <summary>
        /// Retrieves state settings.
        /// </summary>
        /// <returns>Result</returns>
        protected override Result RetrieveStateSettings()
        {
            Result retVal = base.RetrieveStateSettings();

            // Restores the id saved by SaveStateSettings under the same "_ManagerId" key, so
            // handlers on a later request use the same manager.
            m_ManagerId = GetStateValue("_ManagerId").ToString();

            return retVal;
        }

        /// <summary>
        /// Saves state settings.
        /// </summary>
        /// <param name="final">final</param>
        protected override void SaveStateSettings(bool final)
        {
            base.SaveStateSettings(final);

            this.SaveStateValue("_ManagerId", m_ManagerId);
        }

        /// <summary>
        /// Cleans up state settings.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();

            this.ClearStateValue("_ManagerId");
        }
        #endregion 

        #region Applets Events Handlers
        /// <summary>
        /// Initializes and loads the view.
        /// </summary>
        /// <param name="key">Primary key</param>
        ///<param name="id">Primary Id</param>
        ///<param name="ManagerId">ManagerId</param>
        /// <returns>Result</returns>
        public Result InitViewEx(object key, string id, string ManagerId)
        {
            Result retVal = Result.Success;

            // Stored first so the load below, the saved state and the add handler all refer to
            // this manager.
            m_ManagerId = ManagerId;

            // Looked up by the key registered in SetDefaultValues; if it returns null, the load is
            // skipped and only the base view is set up.
            IEmployeeManagerCollection emps =
                (IEmployeeManagerCollection)this.CompList.GetByID(m_EMPS);
            if (emps != null)
            {
                // Cleared before loading so rows from an earlier manager do not remain;
                // ReloadEmployeeGrid does not clear.
                emps.Clear();
                emps.Manager = m_ManagerId;
                retVal = emps.Load();
            }
         
            // This assignment replaces the load's Result, so the caller receives only the outcome
            // of the base InitViewEx.
            retVal = base.InitViewEx(key, id);
            
            return retVal;
        }

        /// <summary>
        /// Add Employee
        /// </summary>
        /// <returns>Result</returns>
        public Result AddEmployee()
        {
            return this.CallChildApplet("Welririx.Resources.EmployeePopupApplet", new EventDelegate(OnAddEmployee));
        }

        /// <summary>
        /// Handles the return value of a call to EmployeePopupApplet
        /// </summary>
        /// <param name="obj">result</param>
        /// <returns>Result</returns>
        public Result OnAddEmployee(params object[] obj)
        {
            Result retVal = Result.Success;

            // Any other return, such as no arguments or a first argument that is not a GridState,
            // changes nothing and returns Success.
            if (obj.Length > 0 && obj[0] is GridState)
            {
                string employeeId = ((GridState)obj[0]).SelectedKey.ToString();
                IEmployeeManager emp = (IEmployeeManager)this.NewComponent("Welririx.ResourcesManager.EmployeeManager");

                if (emp != null)
                {
                    // Manager and CurrentManager both get the stored manager id, and Employee gets
                    // the id selected in the popup grid.
                    emp.Manager.EmployeeID = m_ManagerId;
                    emp.Employee.EmployeeID = employeeId;
                    emp.CurrentManager.EmployeeID = m_ManagerId;

                    // If the check fails, nothing is added, a localized message is shown and the
                    // Result stays Success.
                    if (emp.IsEmployeeAvailable())
                    {
                        // The grid is reloaded only after a successful add, and the reload's
                        // Result is combined with the add's by +=.
                        retVal = emp.AddEmployeeManager();

                        if (retVal.IsSuccess)
                            retVal += this.ReloadEmployeeGrid();
                    }
                    else
                    {
                        string errMsg = "EmployeeNotAvailable";

                        // errMsg starts as the resource key and is passed by ref, so afterwards it
                        // holds the text the message box shows.
                        LoadLocalString(ref errMsg, errMsg);

                        OpenMessageBox(errMsg);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Reloads employee grid
        /// </summary>
        /// <param name="obj">result</param>
        /// <returns>Result</returns>
        public Result ReloadEmployeeGrid(params object[] obj)
        {
            Result retVal = Result.Success;
            
            IEmployeeManagerCollection emps =
                (IEmployeeManagerCollection)this.CompList.GetByID(m_EMPS);

            if (emps != null)
            {
                emps.Manager = m_ManagerId;
                retVal = emps.Load();
                if (retVal.IsSuccess)
                {
                    // Grid states are refreshed only when the load succeeds; on failure its Result
                    // is returned with the grids untouched.
                    this.UpdateGridStates();
                }
            }

            return retVal;
        }
        #endregion 
    } // End of class ResourceEmployeesApplet
} // Welririx.Resources
