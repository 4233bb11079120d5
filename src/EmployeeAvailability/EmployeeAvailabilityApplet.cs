/*
 * Drives a modal popup for adding or editing one employee availability rule. SetDefaultValues puts
 * a new availability component into CompList under the Availability bind, and every later step
 * fetches it from there. InitView(string) keeps the init string in state, reads its action, key
 * and empid attributes, loads an existing rule by key in edit mode and then opens the modal
 * window. SaveAvailabilityRule checks the day of week and alternate work week dropdowns, adds or
 * updates the component, and closes the window with it. CleanUpStateSettings clears the stored
 * init string.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Resources
{
	/// <summary>
	/// Visual applet to handle availability rules.
	/// </summary>
	public class EmployeeAvailabilityApplet : ChildVisualApplet
	{
		private const string cs_MainPage = "EmployeeAvailPopup.aspx";
		private const string cs_AvailabilityBind = "Availability";
		/// <summary>
		/// The moniker names the component type that SetDefaultValues creates and that the page
		/// collection lists. The bind is the key the component is stored and looked up under in
		/// CompList.
		/// </summary>
		private const string cs_AvailabilityMoniker = "Welririx.Resources.Availability";
		protected override string PageUrl
		{
			get { return PagePath + "/EmployeeAvailPopup.aspx"; }
		}	
		/// <summary>
		/// Holds the raw init string given to InitView, kept in state so that SaveAvailabilityRule
		/// can read its action and empid attributes on a later request.
		/// </summary>
		protected string InitString
		{
			get { return (string) GetStateValue("InitString"); }
			set { SaveStateValue("InitString", value); }
		}
		public override Result InitView()
		{
			return SetViewPage(PageUrl);
		}
		protected override Result SetDefaultValues()
		{
    		Result result = base.SetDefaultValues();
			if (result.IsSuccess)
			{
				// ASSIGN A NEW COMPONENT TO THE BO COLLECTION USING THE DEFAULT BIND.
				IAvailability availability = (IAvailability) NewComponent(cs_AvailabilityMoniker);
				CompList.Add(availability, cs_AvailabilityBind);
			}
			return result;
		}
		public Result InitView(string sInit)
		{
			Result result = Result.Success;
			string sTitle = "";
			InitString = sInit;

			// Any action other than add, including a missing one, is treated as an edit.
			if (GetAttribValue(sInit, "action").Equals("add"))
			{
				sTitle = LocalString("AddEmployeeAvailability");
			}
			else
			{
				sTitle = LocalString("EditEmployeeAvailability");
				string sKey = GetAttribValue(InitString, "key");
				try
				{
					// A record is loaded only for a positive key. Its load result is merged into
					// result, so a failed load keeps the window below from opening. Any exception
					// from the conversion or the load becomes a FailedLoadingMainObjBind error
					// instead of escaping.
					int avKey = Converter.CastToInt(sKey);
					IAvailability availability = (IAvailability) CompList.GetByID(cs_AvailabilityBind);
					if (availability != null && avKey > 0)
					{
						availability.ResourceAvailabilityKey = avKey;
						result += availability.LoadByKey();
					}
				}
				catch (Exception e)
				{
					result.Add(EmployeeAppletErrors.FailedLoadingMainObjBind, ResultSeverity.Error, e.Message);
				}
			}

			if (result.IsSuccess)
				result += OpenModalWindow(PageUrl, 425, 356, sTitle);
			return result;
		}
		protected override Result InitialLoad()
		{
			return Result.Success;
		}
		protected override Result InitialLoad(string id)
		{
			return Result.Success;
		}
		public override Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
		{
   			BusObjColl = new BusObjPageCollection();
			BusObjColl.Add(new BusObjPageItem(cs_MainPage, cs_AvailabilityMoniker, cs_AvailabilityBind));
			return Result.Success;				
		}
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("InitString");
		}
		public Result CancelAvailabilityRule()
		{
			return CloseModalView();
		}
		public Result SaveAvailabilityRule()
		{
			Result result  = Result.Success;
			// If page validation fails or either dropdown is empty, nothing is saved and the
			// Success result leaves the window open.
			if (ValidatePageControls())
			{
				// VALIDATE THAT WE HAVE BOTH
				// THE DAY OF WEEK AND THE ALTERNATE WORKWEEK CODE
				// THIS IS A REQUIRED FIELD
				string sDayOfWeek = (string) GetControlValue("ddb_DayOfWeek");
				if (sDayOfWeek != "")
				{
					string sAltWorkWeek = (string) GetControlValue("ddb_ALTWKDT");
					if (sAltWorkWeek != "")
					{
						IAvailability availability = (IAvailability) this.CompList.GetByID(cs_AvailabilityBind);
						if (availability != null)
						{
							if (GetAttribValue(InitString, "action").Equals("add"))
							{
								// In add mode the new rule is tied to the employee named by the
								// empid attribute before Add is called.
								availability.Employee.EmployeeID = GetAttribValue(InitString, "empid");
								result = availability.Add();
							}
							else
							{
								result = availability.Update();
							}
						}
						if (result.IsSuccess)
						{
							result += CloseModalView(true, availability);
						}
					}
				}
			}
			return result;
		}
		private string LocalString(string id, params string[] args)
		{
			string sRet = "";
			LoadLocalString(ref sRet, id, args);
			return sRet;
		}
		/// <summary>
		/// Returns the text between the next two single quotes after the first occurrence of
		/// sAttrib, or an empty string when the name is absent. Example: for "action='edit'
		/// key='12'" and sAttrib "key", nStart is the quote before 12, nEnd is the one after it,
		/// and the result is "12".
		/// </summary>
		private string GetAttribValue(string sAttribValues, string sAttrib)
		{
			string retVal = "";
			int nIndex = sAttribValues.IndexOf(sAttrib);
			if (nIndex > -1)
			{
				// find the first quote
				int nStart = sAttribValues.IndexOf("'", nIndex);
				// find the last quote
				int nEnd = sAttribValues.IndexOf("'", nStart + 1);
				// cut it out
				retVal = sAttribValues.Substring(nStart + 1, nEnd - nStart - 1); 
			}
			return retVal;
		}
	}
}
