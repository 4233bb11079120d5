/*
 * Lists the vehicles assigned to one manager and lets the user add one picked from an asset popup.
 * SetDefaultValues registers a vehicle-manager collection under the m_VEHS key; InitViewEx stores
 * the manager id, clears and loads that collection, then builds the view, and ReloadVehicleGrid
 * loads it again after an add. The manager id in m_ManagerId is shared by all handlers and kept
 * between requests through the state-setting overrides. OnAddVehicle takes the popup's selected
 * asset, checks that the vehicle is available and then adds the link and reloads, or shows a
 * localized message instead.
 */
using System;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.ResourcesManager;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Resources
{
    /// <summary>
    /// ResourceVehiclesApplet
    /// </summary>
    public class ResourceVehiclesApplet : ContainedVisualApplet
    {
        #region Protected Members
        // manager id
        private string m_ManagerId = "";

        // constants
        protected const string m_VEHS = "VehicleManagers";
        #endregion

        #region ContainedVisualApplet Overrides
        /// <summary>
        /// Gets the page url.
        /// </summary>
        protected override string PageUrl
        {
            get { return PagePath + "/ResourceVehicles.ascx"; }
        }

        /// <summary>
        /// Sets applet's default values.
        /// </summary>
        /// <returns>Result.Success</returns>
        protected override Result SetDefaultValues()
        {
            // The base defaults run before the vehicle collection is registered, and their Result
            // is returned as is.
            Result retVal = base.SetDefaultValues();

            // register component with main applet
            this.CompList.Add("Welririx.ResourcesManager.VehicleManagerCollection", m_VEHS);

            return retVal;
        }

        /// <summary>
        /// Retrieves state settings.
        /// </summary>
        /// <returns>Result</returns>
        protected override Result RetrieveStateSettings()
        {
            Result retVal = base.RetrieveStateSettings();

            // Restores the manager id stored under "_ManagerId" by SaveStateSettings on an earlier
            // request.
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

            // Set first because the load, the saved state and OnAddVehicle all read this field.
            m_ManagerId = ManagerId;
            IVehicleManagerCollection vehs =
                (IVehicleManagerCollection)CompList.GetByID(m_VEHS);
            // If the lookup by m_VEHS returns null, the load is skipped and only the base view is
            // initialised.
            if (vehs != null)
            {
                // Clearing before the load drops rows from any earlier manager; ReloadVehicleGrid
                // loads without clearing.
                vehs.Clear();
                vehs.Manager = m_ManagerId;
                retVal = vehs.Load();
            }

            // This replaces the load's Result, so the caller gets only the base InitViewEx
            // outcome.
            retVal = base.InitViewEx(key, id);
          
            return retVal;
        }

        /// <summary>
        /// Add Vehicle
        /// </summary>
        /// <returns>Result</returns>
        public Result AddVehicle()
        {
            // OnAddVehicle is the callback for the popup's return values, and the fixed value 37
            // is passed as its third argument.
            return this.CallChildApplet("Welririx.Resources.AssetPopupApplet", new EventDelegate(OnAddVehicle), 37);
        }

        /// <summary>
        /// Handles the return value of a call to AssetPopupApplet
        /// </summary>
        /// <param name="obj">result</param>
        /// <returns>Result</returns>
        public Result OnAddVehicle(params object[] obj)
        {
            Result retVal = Result.Success;

            // Returns other than a GridState first argument add nothing and leave the Result as
            // Success.
            if (obj.Length > 0 && obj[0] is GridState)
            {
                // The selected key is converted to an Int32 and used as the asset key.
                Int32 assetId = Converter.CastToInt(((GridState)obj[0]).SelectedKey);
                IVehicleManager veh = (IVehicleManager)this.NewComponent("Welririx.ResourcesManager.VehicleManager");

                if (veh != null)
                {
                    veh.Manager.EmployeeID = m_ManagerId;
                    veh.Asset.AssetKey = assetId;

                    // When the vehicle is unavailable, no link is added and the Result stays
                    // Success while a message is shown.
                    if (veh.IsVehicleAvailable())
                    {
                        // The grid is reloaded only after a successful add, with both Results
                        // combined by +=.
                        retVal = veh.AddVehicleManager();

                        if (retVal.IsSuccess)
                            retVal += this.ReloadVehicleGrid();
                    }
                    else
                    {
                        string errMsg = "VehicleNotAvailable";

                        // errMsg goes in as the resource key and, passed by ref, comes back as the
                        // text for the message box.
                        LoadLocalString(ref errMsg, errMsg);
                        OpenMessageBox(errMsg);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Reloads Vehicle grid
        /// </summary>
        /// <param name="obj">result</param>
        /// <returns>Result</returns>
        public Result ReloadVehicleGrid(params object[] obj)
        {
            Result retVal = Result.Success;

            IVehicleManagerCollection vehs =
                (IVehicleManagerCollection)CompList.GetByID(m_VEHS);

            if (vehs != null)
            {
                vehs.Manager = m_ManagerId;
                retVal = vehs.Load();
                if (retVal.IsSuccess)
                {
                    // Grid states are refreshed only on a successful load; otherwise the failed
                    // Result is returned unchanged.
                    this.UpdateGridStates();
                }
            }

            return retVal;
        }
        #endregion
    } // End of class ResourceVehiclesApplet
} // Welririx.Resources
