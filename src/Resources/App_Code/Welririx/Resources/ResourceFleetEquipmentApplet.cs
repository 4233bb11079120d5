/*
 * Lists the fleet equipment assets assigned to one manager and lets the user add another from an
 * asset popup. SetDefaultValues registers a fleet-equipment-manager collection under the m_FEQS
 * key, which InitViewEx and ReloadEquipmentGrid both look up to load rows for the current manager.
 * The manager id lives in m_ManagerId, is set by InitViewEx and is kept between requests by the
 * save, retrieve and clean-up overrides. AddEquipment opens the popup with OnAddEquipment as its
 * callback, and that handler adds the selected asset only when it is available, then reloads the
 * grid.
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
    /// ResourceFleetEquipmentApplet
    /// </summary>
    public class ResourceFleetEquipmentApplet : ContainedVisualApplet
    {
        #region Protected Members
        // manager id
        private string m_ManagerId = "";

        // constants
        protected const string m_FEQS = "FleetEquipmentManagers";
        #endregion 

        #region ContainedVisualApplet Overrides
        /// <summary>
        /// Gets the page url.
        /// </summary>
        protected override string PageUrl
        {
            get { return PagePath + "/ResourceFleetEquipment.ascx"; }
        }

        /// <summary>
        /// Sets applet's default values.
        /// </summary>
        /// <returns>Result.Success</returns>
        protected override Result SetDefaultValues()
        {
            // The base defaults are set up before this applet's collection is added, and the base
            // Result is what gets returned.
            Result retVal = base.SetDefaultValues();

            // register component with main applet
            this.CompList.Add("Welririx.ResourcesManager.FleetEquipmentManagerCollection", m_FEQS);

            return retVal;
        }

        /// <summary>
        /// Retrieves state settings.
        /// </summary>
        /// <returns>Result</returns>
        protected override Result RetrieveStateSettings()
        {
            Result retVal = base.RetrieveStateSettings();

            // Reads back the value written by SaveStateSettings; the same "_ManagerId" key is
            // cleared in CleanUpStateSettings.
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

            // Kept in the field so the add and reload handlers, and the saved state, use this
            // manager.
            m_ManagerId = ManagerId;
            IFleetEquipmentManagerCollection feqs =
                (IFleetEquipmentManagerCollection)this.CompList.GetByID(m_FEQS);
            // A null lookup skips the load and leaves only the base view initialisation.
            if (feqs != null)
            {
                // Clear runs before Load so an earlier manager's rows are dropped; the reload
                // method loads without clearing.
                feqs.Clear();
                feqs.Manager = m_ManagerId;
                retVal = feqs.Load();
            }

            // Overwrites the load's Result, so only the base InitViewEx outcome reaches the
            // caller.
            retVal = base.InitViewEx(key, id);
            
            return retVal;
        }

        /// <summary>
        /// Add Equipment
        /// </summary>
        /// <returns>Result</returns>
        public Result AddEquipment()
        {
            // The popup gets OnAddEquipment as the callback for its return values, plus the fixed
            // value 110 as a third argument.
            return this.CallChildApplet("Welririx.Resources.AssetPopupApplet", new EventDelegate(OnAddEquipment), 110);
        }

        /// <summary>
        /// Handles the return value of a call to AssetPopupApplet
        /// </summary>
        /// <param name="obj">result</param>
        /// <returns>Result</returns>
        public Result OnAddEquipment(params object[] obj)
        {
            Result retVal = Result.Success;

            // Only a first argument that is a GridState leads to an add; anything else returns
            // Success with no change.
            if (obj.Length > 0 && obj[0] is GridState)
            {
                // The grid's selected key is converted to an Int32 asset key, unlike the string id
                // used for employees.
                Int32 assetId = Converter.CastToInt(((GridState)obj[0]).SelectedKey);
                IFleetEquipmentManager feq = (IFleetEquipmentManager)this.NewComponent("Welririx.ResourcesManager.FleetEquipmentManager");

                if (feq != null)
                {
                    // Only the manager and the asset are set before the availability check; no
                    // current manager is assigned here.
                    feq.Manager.EmployeeID = m_ManagerId;
                    feq.Asset.AssetKey = assetId;

                    if (feq.IsFleetEquipmentAvailable())
                    {
                        // The grid is reloaded only on a successful add, and both Results are
                        // merged with +=.
                        retVal = feq.AddFleetEquipmentManager();

                        if (retVal.IsSuccess)
                            retVal += this.ReloadEquipmentGrid();
                    }
                    else
                    {
                        string errMsg = "FleetEquipmentNotAvailable";

                        // errMsg is passed by ref holding the resource key and comes back with the
                        // localized text for the message box.
                        LoadLocalString(ref errMsg, errMsg);
                        OpenMessageBox(errMsg);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Reloads Equipment grid
        /// </summary>
        /// <param name="obj">result</param>
        /// <returns>Result</returns>
        public Result ReloadEquipmentGrid(params object[] obj)
        {
            Result retVal = Result.Success;

            IFleetEquipmentManagerCollection feqs =
                (IFleetEquipmentManagerCollection)this.CompList.GetByID(m_FEQS);

            if (feqs != null)
            {
                feqs.Manager = m_ManagerId;
                retVal = feqs.Load();
                if (retVal.IsSuccess)
                {
                    // Grid states are refreshed only after a successful load; a failed load's
                    // Result is returned as is.
                    this.UpdateGridStates();
                }
            }

            return retVal;
        }
        #endregion 
    } // End of class ResourceFleetEquipmentApplet
} // Welririx.Resources
