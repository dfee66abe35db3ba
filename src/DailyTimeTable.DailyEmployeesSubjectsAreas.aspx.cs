/*
 * Fills a cascade of filter lists on a daily timetable page: each list reloads from the choices
 * made in the lists above it. Each bind method joins the selected values of the year, stream,
 * class and, for subjects, employee lists into comma-separated strings. A selected "0" is expanded
 * to every value in that list. The strings are passed with a flag to the MasterDailyTimeTable
 * stored procedure, and its first table becomes the next list. Event handlers link the chain from
 * year down to class, the class step branches on the report type, and loading employees also
 * reloads subjects. An exception becomes a browser alert instead of a page error.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using MyClassLibrary;


public partial class DailyTimeTable : System.Web.UI.Page
{
    #region Method
    /// <summary>
    /// Loads the employee list for the chosen years, streams and classes and the FromDate/ToDate
    /// window, then reloads the subject list so it matches the new employee selection.
    /// </summary>
    protected void DTTBindEmployee()
    {
        string selected = "";
        try
        {
            // With no class selected, this skips straight to clearing the employee list, and
            // DTTBindSubject still runs below.
            if (DLstddlClass.SelectedValue != null && !String.IsNullOrEmpty(DLstddlClass.SelectedValue))
            {
                try
                {
                    // This runs before the parameter array that passes FromDate and ToDate is
                    // built.
                    Getdate();

                    // Joins the selected values in list order, so selecting 2022 and 2023 gives
                    // "2022,2023". With nothing selected the result is "", which passes through
                    // the steps below unchanged.
                    selected = string.Join(",", DLstYear.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    string[] yearNumbers = selected.Split(',');
                    // A selected "0" means every entry. For example, with item values 0,5,7 and
                    // selections 0 and 7, the string becomes "0,5,7" and then "5,7" once the
                    // leading "0," is removed.
                    bool yearcontainsZero = yearNumbers.Any(number => number.Trim() == "0");
                    if (yearcontainsZero)
                    {
                        selected = string.Join(",", DLstYear.Items.Cast<ListItem>().Select(i => i.Value));
                    }
                    // This removes only a leading "0,". If the list holds just the "0" item, the
                    // value stays "0" and is sent as it is.
                    if (selected.StartsWith("0,"))
                    {
                        selected = selected.Substring(2);
                    }

                    // Streams are expanded the same way as years, so a selected "0" sends every
                    // stream value in the list.
                    string streamselected = string.Join(",", DLstddlStream.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    string[] streamNumbers = streamselected.Split(',');
                    bool streamcontainsZero = streamNumbers.Any(number => number.Trim() == "0");
                    if (streamcontainsZero)
                    {
                        streamselected = string.Join(",", DLstddlStream.Items.Cast<ListItem>().Select(i => i.Value));
                    }

                    if (streamselected.StartsWith("0,"))
                    {
                        streamselected = streamselected.Substring(2);
                    }

                    // Classes use the same expansion. The class string is the one checked for
                    // length before querying.
                    string classselectedValue = string.Join(",", DLstddlClass.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    string[] classNumbers = classselectedValue.Split(',');
                    bool classcontainsZero = classNumbers.Any(number => number.Trim() == "0");
                    if (classcontainsZero)
                    {

                        classselectedValue = string.Join(",", DLstddlClass.Items.Cast<ListItem>().Select(i => i.Value));
                    }
                    else
                    {
                        classselectedValue = string.Join(",", DLstddlClass.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                    }

                    if (classselectedValue.StartsWith("0,"))
                    {
                        classselectedValue = classselectedValue.Substring(2);
                    }


                    // An empty class string means there is nothing to filter by, so the employee
                    // list is cleared and disabled instead of queried.
                    if (classselectedValue.Length > 0)
                    {
                        // Only report types 0, 3 and 4 use an employee filter. Any other report
                        // type leaves the employee list empty and disabled, which also makes
                        // DTTBindSubject clear the subject list.
                        if (ddlDTTReport.SelectedIndex == 0 || ddlDTTReport.SelectedIndex == 3 || ddlDTTReport.SelectedIndex == 4)
                        {
                            // The @Flag value chooses which query the shared stored procedure
                            // runs. The remaining parameters carry the comma-separated ID strings
                            // built above and the date window.
                            SqlParameter[] p = new SqlParameter[6];
                            p[0] = new SqlParameter("@Flag", "DTTGetEmployees");
                            p[1] = new SqlParameter("@AcademicYear", selected);
                            p[2] = new SqlParameter("@StreamID", streamselected);
                            p[3] = new SqlParameter("@Fdate", FromDate);
                            p[4] = new SqlParameter("@Tdate", ToDate);
                            p[5] = new SqlParameter("@ClassId", classselectedValue);
                            // Only the first result table is used, and it must contain the EmpName
                            // and Empcode columns bound below.
                            DataTable dtEmployee = SqlHelper.ExecuteDataset(con, CommandType.StoredProcedure, "WelbeNia..MasterDailyTimeTable", p).Tables[0];
                            DLstddlEmp.DataSource = dtEmployee;
                            DLstddlEmp.DataTextField = "EmpName";
                            DLstddlEmp.DataValueField = "Empcode";
                            DLstddlEmp.DataBind();
                            // The random key makes this script distinct from others registered in
                            // the same request. The script reopens the class dropdown through its
                            // "chosen:open" trigger after the postback redraws it.
                            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), Guid.NewGuid().ToString(), "$('#ctl00_ContentPlaceHolder1_DLstddlClass').trigger('chosen:open');", true);
                            // The "ALL" item with value "0" goes in only when rows came back. That
                            // "0" is what the zero expansion in DTTBindSubject looks for.
                            if (dtEmployee.Rows.Count > 0)
                            {
                                DLstddlEmp.Items.Insert(0, new ListItem("ALL", "0"));
                                DLstddlEmp.Enabled = true;
                            }
                            else
                            {
                                // With no matching employees the list is emptied and disabled, so
                                // it cannot drive the subject query.
                                DLstddlEmp.Items.Clear();
                                DLstddlEmp.Enabled = false;
                            }
                        }
                        else
                        {
                            DLstddlEmp.Items.Clear();
                            DLstddlEmp.Enabled = false;
                        }
                    }
                    else
                    {
                        DLstddlEmp.Items.Clear();
                        DLstddlEmp.Enabled = false;
                    }

                }
                catch (Exception ex)
                {
                    // JavaScriptStringEncode with quoting turns the exception message into a
                    // quoted JavaScript string literal. A later registration with the same type
                    // and key "script" in the same request is ignored by ScriptManager.
                    ScriptManager.RegisterStartupScript(this.Page, GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
                }
            }
            else
            {
                DLstddlEmp.Items.Clear();
                DLstddlEmp.Enabled = false;
            }
            #region Bind Subject
            // Runs on every path, including after the employee list was cleared, so the subject
            // list never holds subjects for an earlier employee selection.
            DTTBindSubject();
            #endregion Bind Subject
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this.Page, GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
        }
    }

    #endregion Method

    /// <summary>
    /// Loads the subject list for the selected employees within the chosen years, streams, classes
    /// and date window. DTTBindEmployee calls it after rebuilding the employee list.
    /// </summary>
    protected void DTTBindSubject()
    {
        string selected = "";
        try
        {
            // SelectedValue is empty when no employee is selected, and that sends control to the
            // branch that empties and disables the subject list.
            if (DLstddlEmp.SelectedValue != null && !String.IsNullOrEmpty(DLstddlEmp.SelectedValue))
            {
                try
                {
                    // Refreshes FromDate and ToDate before they are placed in the parameters
                    // below.
                    Getdate();
                    selected = string.Join(",", DLstYear.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    string[] yearNumbers = selected.Split(',');
                    bool yearcontainsZero = yearNumbers.Any(number => number.Trim() == "0");
                    if (yearcontainsZero)
                    {
                        selected = string.Join(",", DLstYear.Items.Cast<ListItem>().Select(i => i.Value));
                    }
                    if (selected.StartsWith("0,"))
                    {
                        selected = selected.Substring(2);
                    }

                    string streamselected = string.Join(",", DLstddlStream.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    string[] streamNumbers = streamselected.Split(',');
                    bool streamcontainsZero = streamNumbers.Any(number => number.Trim() == "0");
                    if (streamcontainsZero)
                    {
                        streamselected = string.Join(",", DLstddlStream.Items.Cast<ListItem>().Select(i => i.Value));
                    }

                    if (streamselected.StartsWith("0,"))
                    {
                        streamselected = streamselected.Substring(2);
                    }
                    string classselectedValue = string.Join(",", DLstddlClass.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    string[] classNumbers = classselectedValue.Split(',');
                    bool classcontainsZero = classNumbers.Any(number => number.Trim() == "0");
                    if (classcontainsZero)
                    {
                        classselectedValue = string.Join(",", DLstddlClass.Items.Cast<ListItem>().Select(i => i.Value));
                    }
                    else
                    {
                        classselectedValue = string.Join(",", DLstddlClass.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    }

                    if (classselectedValue.StartsWith("0,"))
                    {
                        classselectedValue = classselectedValue.Substring(2);
                    }
                    // Employees are expanded like the other lists. Choosing the inserted "ALL"
                    // item gives every employee code, for example "0,E1,E2" becomes "E1,E2".
                    string empselectedValue = string.Join(",", DLstddlEmp.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    string[] empNumbers = empselectedValue.Split(',');
                    bool empcontainsZero = empNumbers.Any(number => number.Trim() == "0");
                    if (empcontainsZero)
                    {
                        empselectedValue = string.Join(",", DLstddlEmp.Items.Cast<ListItem>().Select(i => i.Value));
                    }
                    else
                    {
                        empselectedValue = string.Join(",", DLstddlEmp.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    }

                    if (empselectedValue.StartsWith("0,"))
                    {
                        empselectedValue = empselectedValue.Substring(2);
                    }

                    // Both a class string and an employee string are required. If either one is
                    // empty, the subject list is cleared rather than queried.
                    if (classselectedValue.Length > 0 && empselectedValue.Length > 0)
                    {
                        // This uses the same parameters as the employee query, plus @Empcode,
                        // under the subject flag.
                        SqlParameter[] p = new SqlParameter[7];
                        p[0] = new SqlParameter("@Flag", "DTTGetSubject");
                        p[1] = new SqlParameter("@AcademicYear", selected);
                        p[2] = new SqlParameter("@StreamID", streamselected);
                        p[3] = new SqlParameter("@Fdate", FromDate);
                        p[4] = new SqlParameter("@Tdate", ToDate);
                        p[5] = new SqlParameter("@ClassId", classselectedValue);
                        p[6] = new SqlParameter("@Empcode", empselectedValue);
                        // The first result table must contain the SubjectShortName and SubjectID
                        // columns bound below.
                        DataTable dtSubject = SqlHelper.ExecuteDataset(con, CommandType.StoredProcedure, "WelbeNia..MasterDailyTimeTable", p).Tables[0];
                        DLstddlsub.DataSource = dtSubject;
                        DLstddlsub.DataTextField = "SubjectShortName";
                        DLstddlsub.DataValueField = "SubjectID";
                        DLstddlsub.DataBind();
                        // Reopens the employee dropdown so the user can keep choosing employees
                        // after the postback.
                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), Guid.NewGuid().ToString(), "$('#ctl00_ContentPlaceHolder1_DLstddlEmp').trigger('chosen:open');", true);
                        // "ALL" with value "0" is added only when subjects were found. An empty
                        // result disables the list.
                        if (dtSubject.Rows.Count > 0)
                        {
                            DLstddlsub.Items.Insert(0, new ListItem("ALL", "0"));
                            DLstddlsub.Enabled = true;
                        }
                        else
                        {
                            DLstddlsub.Items.Clear();
                            DLstddlsub.Enabled = false;
                        }
                    }
                    else
                    {
                        DLstddlsub.Items.Clear();
                        DLstddlsub.Enabled = false;
                    }
                }
                catch (Exception ex)
                {
                    ScriptManager.RegisterStartupScript(this.Page, GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
                }
            }
            else
            {
                // No employee is selected, so no subjects can be shown.
                DLstddlsub.Items.Clear();
                DLstddlsub.Enabled = false;
            }
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this.Page, GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
        }
    }

    /// <summary>
    /// Loads the area list for the chosen years, streams and classes. Unlike the employee and
    /// subject queries, it passes no date parameters to the procedure.
    /// </summary>
    protected void DTTBindArea()
    {
        string selected = "";
        try
        {
            if (DLstddlClass.SelectedValue != null && !String.IsNullOrEmpty(DLstddlClass.SelectedValue))
            {
                try
                {
                    Getdate();

                    selected = string.Join(",", DLstYear.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    string[] yearNumbers = selected.Split(',');
                    bool yearcontainsZero = yearNumbers.Any(number => number.Trim() == "0");
                    if (yearcontainsZero)
                    {
                        selected = string.Join(",", DLstYear.Items.Cast<ListItem>().Select(i => i.Value));
                    }
                    if (selected.StartsWith("0,"))
                    {
                        selected = selected.Substring(2);
                    }

                    string streamselected = string.Join(",", DLstddlStream.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    string[] streamNumbers = streamselected.Split(',');
                    bool streamcontainsZero = streamNumbers.Any(number => number.Trim() == "0");
                    if (streamcontainsZero)
                    {
                        streamselected = string.Join(",", DLstddlStream.Items.Cast<ListItem>().Select(i => i.Value));
                    }

                    if (streamselected.StartsWith("0,"))
                    {
                        streamselected = streamselected.Substring(2);
                    }

                    string classselectedValue = string.Join(",", DLstddlClass.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    string[] classNumbers = classselectedValue.Split(',');
                    bool classcontainsZero = classNumbers.Any(number => number.Trim() == "0");
                    if (classcontainsZero)
                    {
                        classselectedValue = string.Join(",", DLstddlClass.Items.Cast<ListItem>().Select(i => i.Value));
                    }
                    else
                    {
                        classselectedValue = string.Join(",", DLstddlClass.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    }

                    if (classselectedValue.StartsWith("0,"))
                    {
                        classselectedValue = classselectedValue.Substring(2);
                    }

                    // Without at least one class value the area list is emptied and disabled.
                    if (classselectedValue.Length > 0)
                    {
                        // This query sends four parameters under the area flag and leaves out
                        // @Fdate and @Tdate.
                        SqlParameter[] p = new SqlParameter[4];
                        p[0] = new SqlParameter("@Flag", "DTTGetArea");
                        p[1] = new SqlParameter("@AcademicYear", selected);
                        p[2] = new SqlParameter("@StreamID", streamselected);
                        p[3] = new SqlParameter("@ClassId", classselectedValue);
                        // The first result table must contain the AreaDetails and AreaId columns
                        // bound below.
                        DataTable dtArea = SqlHelper.ExecuteDataset(con, CommandType.StoredProcedure, "WelbeNia..MasterDailyTimeTable", p).Tables[0];
                        DLstddlArea.DataSource = dtArea;
                        DLstddlArea.DataTextField = "AreaDetails";
                        DLstddlArea.DataValueField = "AreaId";
                        DLstddlArea.DataBind();
                        // Reopens the class dropdown after the area list is rebound.
                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), Guid.NewGuid().ToString(), "$('#ctl00_ContentPlaceHolder1_DLstddlClass').trigger('chosen:open');", true);
                        // "ALL" with value "0" is inserted only when areas came back, which
                        // matches the employee and subject lists.
                        if (dtArea.Rows.Count > 0)
                        {
                            DLstddlArea.Items.Insert(0, new ListItem("ALL", "0"));
                            DLstddlArea.Enabled = true;
                        }
                        else
                        {
                            DLstddlArea.Items.Clear();
                            DLstddlArea.Enabled = false;
                        }
                    }
                    else
                    {
                        DLstddlArea.Items.Clear();
                        DLstddlArea.Enabled = false;
                    }

                }
                catch (Exception ex)
                {
                    ScriptManager.RegisterStartupScript(this.Page, GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
                }
            }
            else
            {
                // No class is selected, so the area list is cleared and disabled.
                DLstddlArea.Items.Clear();
                DLstddlArea.Enabled = false;
            }
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this.Page, GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
        }
    }
    /// <summary>
    /// Each selection handler reloads only the next list down the chain (year, university,
    /// department, stream, semester, class). This one has no try/catch of its own.
    /// </summary>
    protected void DLstYear_SelectedIndexChanged(object sender, EventArgs e)
    {
        DTTBindUniversity();
    }
    /// <summary>
    /// A university change reloads departments. Any exception is shown as an alert instead of
    /// ending the request.
    /// </summary>
    protected void DLstddlUni_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            DTTBindDepartment();
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this.Page, GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
        }
    }
    /// <summary>
    /// The handler on the DLstddlInst list reloads streams.
    /// </summary>
    protected void DLstddlInst_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            DTTBindStream();
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this.Page, GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
        }
    }
    /// <summary>
    /// A stream change reloads semesters.
    /// </summary>
    protected void DLstddlStream_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            DTTBindSem();
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this.Page, GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
        }
    }
    /// <summary>
    /// A semester change reloads classes.
    /// </summary>
    protected void DLstddlSem_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            DTTBindClass();
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this.Page, GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
        }
    }
    /// <summary>
    /// The report type picks the list that follows class. Types 0, 3 and 4 load employees, and
    /// through them subjects. Type 1 loads areas.
    /// </summary>
    protected void DLstddlClass_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlDTTReport.SelectedIndex == 0 || ddlDTTReport.SelectedIndex == 3 || ddlDTTReport.SelectedIndex == 4)
        {
            DTTBindEmployee();
        }
        else if (ddlDTTReport.SelectedIndex == 1)
        {
            DTTBindArea();
        }
        else
        {
            // Other report types load nothing after class, so only the class dropdown is reopened.
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), Guid.NewGuid().ToString(), "$('#ctl00_ContentPlaceHolder1_DLstddlClass').trigger('chosen:open');", true);
        }
    }

    /// <summary>
    /// Returns the comma-separated class selection, expanded when "0" is among the selected values,
    /// but only while a semester is selected.
    /// </summary>
    private string DTTgetSelectedClass()
    {
        // This value is taken before the semester check, so the else branch below returns the
        // selection that existed before the list was cleared.
        string classselectedValue = string.Join(",", DLstddlClass.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
        try
        {

            // With a semester selected, the same zero expansion as the bind methods is applied.
            // For example, selections 0 and 12 from items 0,12,14 return "12,14".
            if (DLstddlSem.SelectedValue != null && !String.IsNullOrEmpty(DLstddlSem.SelectedValue))
            {
                string[] classNumbers = classselectedValue.Split(',');
                bool classcontainsZero = classNumbers.Any(number => number.Trim() == "0");
                if (classcontainsZero)
                {
                    classselectedValue = string.Join(",", DLstddlClass.Items.Cast<ListItem>().Select(i => i.Value));
                }
                else
                {
                    classselectedValue = string.Join(",", DLstddlClass.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                }

                if (classselectedValue.StartsWith("0,"))
                {
                    classselectedValue = classselectedValue.Substring(2);
                }

            }
            else
            {
                // With no semester selected, the class list is reset to a single placeholder item
                // with value "0" and disabled.
                DLstddlClass.Items.Clear();
                DLstddlClass.Items.Insert(0, new ListItem("Select Department", "0"));
                DLstddlClass.Enabled = false;
            }


        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this.Page, GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);

        }

        // The catch covers only the expansion step. When it fires, the value returned is whatever
        // the string held when the exception occurred.
        return classselectedValue;
    }
}
