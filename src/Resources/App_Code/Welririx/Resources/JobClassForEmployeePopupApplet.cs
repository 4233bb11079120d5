using System;
using Welririx.Core;
using Welririx.UI.Web.Events;

namespace Welririx.Resources
{
    /// <summary>
    /// JobClassForEmployeePopupApplet
    /// </summary>
    public class JobClassForEmployeePopupApplet : Welririx.Search.SearchApplet
    {
        #region ContainedVisualApplet Overrides
        /// <summary>
        /// Initialize applet View.
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>Result</returns>
        public override Result InitView(object key)
        {
            Result retVal = Result.Success;

            System.Data.DataTable dt = new System.Data.DataTable();
            //Columns
            dt.Columns.Add("gcCode", typeof(string));
            // The captions name the JobClass fields. The column order must match the value order
            // in each row added below.
            dt.Columns[0].Caption = "JobClass.Code";
            dt.Columns.Add("gcDescription", typeof(string));
            dt.Columns[1].Caption = "JobClass.Description";
            dt.Columns.Add("gcEffective", typeof(System.DateTime));
            dt.Columns[2].Caption = "JobClass.EffectiveDate";
            dt.Columns.Add("gcExpire", typeof(System.DateTime));
            dt.Columns[3].Caption = "JobClass.ExpireDate";

            IEmployee emp = (IEmployee)this.NewComponent("Welririx.Resources.Employee");
            if (emp != null)
            {
                //Load Emp
                emp.EmployeeID = key.ToString();
                // key is the employee id, and key.ToString() throws if key is null.
                retVal = emp.LoadByKey();
                if (retVal.IsSuccess)
                {
                    //Load Job Data
                    foreach (IJobClassification jc in emp.JobClassifications)
                    {
                        dt.Rows.Add(new object[]
                        {
                            jc.JobClassification.Code,
                            jc.JobClassification.Description,
                            jc.JobClassification.EffectiveDate,
                            jc.JobClassification.ExpireDate
                        });
                    }
                }
            }

            // The view is initialised even when the employee load fails, in which case it shows an
            // empty table. The two results are combined.
            retVal += base.InitView(true, true, PagePath + "/JobClassForEmployeePopup.ascx", dt);

            return retVal;
        }
        #endregion ContainedVisualApplet Overrides
    }

    /// <summary>
    /// Error constants.
    /// </summary>
    public struct EmployeeAppletErrors
    {
        //Error Codes
        public const Int64
            FailedLoadingMainObjBind = 0x101EF3;       //Failed loading the binding for the main object for an applet class.
        public const Int64
            FailedLoadingEmployeeById = 0x101EF2;       //Failed loading employee using key.
        public const Int64
            FailedLoadingChildNodes = 0x101EF0;       //Failed loading child nodes for tree view.
        public const Int64
            FailedDeletingObjByKey = 0x101EF1;       //Failed to delete the object using the specified key value.

        //Error Messages
        public const string ErrorMessages = "";
    } //End of struct EmployeeAppletErrors
} //Welririx.Resources
