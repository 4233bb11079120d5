/*
 * Shows a modal employee popup filtered by the start of a job classification and sends the chosen
 * employee's ID back to the opener. The job class given to InitView(string) is kept in
 * m_strJobClass, shown in the title and turned into a StartsWith filter by PerformSearch. It is
 * saved to and restored from state under the key "m_strJobClass", so it lasts between requests.
 * SelectRecord finds the result grid through up to three lookups and closes the view as modal or
 * not according to a session flag.
 */
using System;
using System.Collections;
using System.Security;
using System.Security.Cryptography;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Data;


namespace Welririx.Resources
{
    public class EmployeeByJobClassPopupApplet:Welririx.Search.SearchApplet
    {
       /// <summary>
       /// Empty by default. That means no job-class filter, and the title ends in "Employee Popup -
       /// ".
       /// </summary>
       public string m_strJobClass = "";

       protected override string PageUrl
       {
          get
          {
             return this.PagePath + "/EmployeeByJobClassPopup.ascx";
          }
       }

       protected override string DefaultTitle
       {
          get
          {
              return "Employee Popup - " + m_strJobClass;
          }
       }

       public EmployeeByJobClassPopupApplet()
       {
       }

       public override Result InitView()
       {
          return base.InitView(true,true, PageUrl);
       }

       public Result InitView(string strJobClass)
       {
          // Set before the base call so the title and any search the base InitView starts can read
          // it.
          m_strJobClass = strJobClass;
          return base.InitView(true, true, PageUrl);
       }

       public override Result PerformSearch()
       {
          DBOperativeCollection oWhere = new DBOperativeCollection();
          // A single space is treated like an empty string and adds no filter. Example: "ELEC"
          // adds a StartsWith "ELEC" test on Employee.JobClassifications.JobClassification.
          if (m_strJobClass.Length > 0 && !m_strJobClass.Equals(" "))
             oWhere.Add(new IDOperativeByCommonID("Resources", "Employee.JobClassifications.JobClassification", ComparisonOperator.StartsWith, m_strJobClass));

          return base.PerformSearch(oWhere, false);
       }

       protected override Result SetDefaultValues()
       {
          Result oResult = base.SetDefaultValues();

          if (oResult.IsSuccess)
          {
             // Adds an Address component under the "Address" bind name next to the base defaults.
             this.CompList.Add("Welririx.Property.Address", "Address");

          }
          return oResult;
       }

       protected override Result RetrieveStateSettings()
       {
          Result oResult = base.RetrieveStateSettings();
          if (oResult.IsSuccess)
          {
             // Reads back what SaveStateSettings stored; the key string must be the same in all
             // three state methods.
             this.m_strJobClass = (System.String)this.GetStateValue("m_strJobClass");
          }
          return oResult;
       }

       protected override void SaveStateSettings(bool final)
       {
          base.SaveStateSettings(final);
          this.SaveStateValue("m_strJobClass", this.m_strJobClass);
       }
       protected override void CleanUpStateSettings()
       {
          base.CleanUpStateSettings();
          this.ClearStateValue("m_strJobClass");
       }

       public override Result SelectRecord()
       {
          Result oResult = Result.Success;
          // The grid is looked up in order: by the system search grid name, then by GetGridName(),
          // then through the value of the first control whose key contains EditBoxGridName. That
          // value holds the grid's name, not the grid.
          GridState oGrid = this.GetControlValue(Welririx.Search.SearchApplet.SystemSearchGridName) as GridState;
          if (oGrid == null)
          {
             String sGridName = GetGridName();
             if (sGridName == null)
             {
                IDictionaryEnumerator oControls = VContext.ControlValues.GetEnumerator();
                while (oControls.MoveNext())
                {
                   if (oControls.Key.ToString().IndexOf(Welririx.Search.SearchApplet.EditBoxGridName) != -1)
                   {
                      sGridName = oControls.Value.ToString();
                      break;
                   }
                }
             }

             if (sGridName != null)
                oGrid = this.GetControlValue(sGridName) as GridState;

          }

          // With no grid or no selected row nothing closes, and Success is returned.
          if (oGrid != null && oGrid.SelectedRows.Count > 0)
          {
             // A missing session flag counts as modal; a stored value must be a bool for the cast.
             if (VContext.Session[this.SessionModal] == null || (bool)VContext.Session[this.SessionModal] == true)
             {

                // When the flag is missing and no parent delegate is set, one is created that
                // points at the SearchApplet class's "SystemPopupClosed" handler.
                if (VContext.Session[this.SessionModal] == null && ParentDelegate == null)
                   ParentDelegate = new Welririx.UI.Web.VisualDelegate(null, Welririx.Search.SearchApplet.ClassName, "SystemPopupClosed");

                oResult = this.CloseModalView(oGrid, "Employee.EmployeeID");
              
                // Overwrites the CloseModalView result, so the method returns SetControlValue's
                // outcome. That call receives the first cell of the first selected row as a
                // string.
                oResult = SetControlValue("", Welririx.Core.Converter.CastToString(oGrid.SelectedRows[0].Cells[0].Value));

             }
             else
                oResult = this.CloseView(oGrid, "Employee.EmployeeID");
          }

          return oResult;
       }
    }
    
}
