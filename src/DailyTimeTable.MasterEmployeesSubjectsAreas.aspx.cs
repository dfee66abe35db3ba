/*
 * Fills the cascading filter lists of the daily timetable page. When the class selection changes,
 * it loads employees or areas for the chosen years, streams, semesters and classes; when the
 * employee selection changes, it loads subjects. Each loader turns the multi-select lists into
 * comma-separated ID strings, where a selected item with value "0" (the inserted "ALL" row) stands
 * for every item in that list. It passes these strings, with a flag, to one stored procedure. Each
 * result is bound to the next list, which gets its own "ALL" row when rows come back, so the same
 * expansion works one step further down.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using MyClassLibrary;

public partial class DailyTimeTable : System.Web.UI.Page
{

    /// <summary>
    /// Rebuilds the employee list from the current class selection and ends by rebinding subjects,
    /// so the subject list follows whatever employee list this method leaves. An exception in the
    /// personal branch skips that final call; the outer catch shows it as an alert.
    /// </summary>
    protected void MTTBindEmployee()
    {
        try
        {
            // This branch tests the selected value of the report list, while the class handler
            // tests its index. In this mode the employee list holds only the signed-in user.
            if (ddlMTTReport.SelectedValue == "My Time Table")
            {


                // SelectedValue is the value of the first selected class and is empty when none is
                // selected, so this gate means at least one class is chosen. Otherwise the
                // employee list is left as it was.
                if (LstddlClass.SelectedValue != null && !string.IsNullOrEmpty(LstddlClass.SelectedValue))
                {


                    // Clearing first leaves exactly one item, built from the session's name and
                    // code. If either session key is missing, ToString throws and the outer catch
                    // shows the alert.
                    LstddlEmp.Items.Clear();
                    LstddlEmp.Items.Insert(0, new ListItem(Session["EmpName"].ToString(), Session["EmpCode"].ToString()));
                    LstddlEmp.SelectedIndex = 0;
                    LstddlEmp.Enabled = false;
                    // A fresh Guid key keeps each registration distinct, so it is not dropped as a
                    // duplicate. The script reopens the employee list on the client after the
                    // postback.
                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), Guid.NewGuid().ToString(), "$('#ctl00_ContentPlaceHolder1_LstddlEmp').trigger('chosen:open');", true);
                    // Subjects load here for this single employee, and the call after the if/else
                    // runs the same binding a second time.
                    MTTBindSubject();

                }

            }
            else
            {
            if (LstddlClass.SelectedValue !=null && !string.IsNullOrEmpty(LstddlClass.SelectedValue))
            {
                try
                {
                    // Joins the selected class values. With no selection this is the empty string,
                    // Split then yields one empty element, and the zero check is false.
                    string selectedClass = string.Join(",",
                   LstddlClass.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                    string[] classnumbers = selectedClass.Split(',');
                    // A selected "0" is the ALL row, so every item's value replaces the selection.
                    // Example: items 0, 12 and 15 with 0 and 12 chosen give "0,12", which becomes
                    // "0,12,15".
                    bool containsClassZero = classnumbers.Any(number => number.Trim() == "0");
                    if (containsClassZero)
                    {
                        selectedClass = string.Join(",",
                               LstddlClass.Items.Cast<ListItem>().Select(i => i.Value));

                    }
                    // Drops the ALL value so only real IDs reach the query: "0,12,15" becomes
                    // "12,15". A list holding only "0" stays "0", because no comma follows it.
                    if (selectedClass.StartsWith("0,"))
                    {
                        selectedClass = selectedClass.Substring(2).Trim();
                    }
                    // After the gate above this is normally true; the else branch empties the
                    // employee list.
                    if (selectedClass.Length > 0)
                    {

                        // Years, streams and semesters go through the same ALL expansion. An empty
                        // selection is passed to the procedure as an empty string rather than
                        // being rejected.
                        string selectedYear = string.Join(",",
                  ListYear.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                        string[] yearnumbers = selectedYear.Split(',');
                        bool containsYearZero = yearnumbers.Any(number => number.Trim() == "0");
                        if (containsYearZero)
                        {
                            selectedYear = string.Join(",",
                                   ListYear.Items.Cast<ListItem>().Select(i => i.Value));

                        }
                        if (selectedYear.StartsWith("0,"))
                        {
                            selectedYear = selectedYear.Substring(2).Trim();
                        }

                        string selectedStream = string.Join(",",
                      LstddlStream.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                        string[] streamnumbers = selectedStream.Split(',');
                        bool containsStreamZero = streamnumbers.Any(number => number.Trim() == "0");
                        if (containsStreamZero)
                        {
                            selectedStream = string.Join(",",
                                   LstddlStream.Items.Cast<ListItem>().Select(i => i.Value));

                        }
                        if (selectedStream.StartsWith("0,"))
                        {
                            selectedStream = selectedStream.Substring(2).Trim();
                        }

                        string selectedSemId = string.Join(",",
                LstddlSem.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                        string[] semnumbers = selectedSemId.Split(',');
                        bool containsSemZero = semnumbers.Any(number => number.Trim() == "0");
                        if (containsSemZero)
                        {
                            selectedSemId = string.Join(",",
                                   LstddlSem.Items.Cast<ListItem>().Select(i => i.Value));

                        }
                        if (selectedSemId.StartsWith("0,"))
                        {
                            selectedSemId = selectedSemId.Substring(2).Trim();
                        }

                        // One stored procedure serves every lookup on this page. The @Flag value
                        // picks the employee query, and every other parameter carries a
                        // comma-separated ID list.
                        SqlParameter[] param = new SqlParameter[5];
                        param[0] = new SqlParameter("@Flag", "MTTGetEmployee");
                        param[1] = new SqlParameter("@AcademicYear", selectedYear);
                        param[2] = new SqlParameter("@StreamID", selectedStream);
                        param[3] = new SqlParameter("@SemesterId", selectedSemId);
                        param[4] = new SqlParameter("@ClassId", selectedClass.Trim());

                        // Only the first result table is used. The EmpName and Empcode columns
                        // bound below must exist in it, or DataBind throws and the inner catch
                        // turns the error into an alert.
                        DataTable dt = SqlHelper.ExecuteDataset(con, CommandType.StoredProcedure, "WelbeNia..MasterDailyTimeTable", param).Tables[0];

                        LstddlEmp.DataSource = dt;
                        LstddlEmp.DataTextField = "EmpName";
                        LstddlEmp.DataValueField = "Empcode";
                        LstddlEmp.DataBind();
                        // Reopens the class list on the client, so the user can keep adjusting
                        // classes after the postback.
                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), Guid.NewGuid().ToString(), "$('#ctl00_ContentPlaceHolder1_LstddlClass').trigger('chosen:open');", true);
                        // The ALL row with value "0" is added only when real rows exist, and the
                        // subject loader's zero expansion relies on it. With no rows the list is
                        // emptied and its Enabled state is left as it was.
                        if (dt.Rows.Count > 0)
                        {
                            LstddlEmp.Items.Insert(0, new ListItem("ALL", "0"));
                            LstddlEmp.Enabled = true;
                        }
                        else
                        {
                            LstddlEmp.Items.Clear();
                        }

                    }
                    else
                    {
                        LstddlEmp.Items.Clear();
                    }

                }
              catch (Exception ex)
                {
                    // JavaScriptStringEncode with true wraps the message in quotes, so it forms a
                    // valid alert argument. Under the fixed key "script", later registrations of
                    // the same type and key in one request are ignored, so at most one such alert
                    // appears.
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
                }

            }
            else
            {
                // With no class chosen, the employee list is emptied and disabled until classes
                // are picked again.
                LstddlEmp.Items.Clear();
                LstddlEmp.Enabled = false;
              }
            }


            // Both report modes reach this call. When the employee list was just emptied, no
            // employee is selected and the subject list is cleared and disabled.
            MTTBindSubject();
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
        }
    }

    /// <summary>
    /// Builds the subject list for the chosen employees within the chosen classes. It is called by
    /// the employee loader and by the employee list's change event. When no employee or class is
    /// available, it leaves the subject list empty and disabled.
    /// </summary>
    protected void MTTBindSubject()
    {
        try
        {

            // Requires at least one selected employee. In personal mode the single session entry
            // is preselected, so this check passes.
            if (LstddlEmp.SelectedValue != null && !string.IsNullOrEmpty(LstddlEmp.SelectedValue))
            {

                try
                {
                    string selectedClass = string.Join(",",
                                          LstddlClass.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                    string[] classnumbers = selectedClass.Split(',');
                    bool containsClassZero = classnumbers.Any(number => number.Trim() == "0");
                    if (containsClassZero)
                    {
                        selectedClass = string.Join(",",
                               LstddlClass.Items.Cast<ListItem>().Select(i => i.Value));

                    }
                    if (selectedClass.StartsWith("0,"))
                    {
                        selectedClass = selectedClass.Substring(2).Trim();
                    }

                    // Choosing ALL expands to every employee code on the list, including codes not
                    // ticked individually. Example: items 0, A and B with 0 ticked give "A,B".
                    string selectedEmp = string.Join(",",
           LstddlEmp.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                    string[] empnumbers = selectedEmp.Split(',');
                    bool containsEmpZero = empnumbers.Any(number => number.Trim() == "0");
                    if (containsEmpZero)
                    {
                        selectedEmp = string.Join(",",
                               LstddlEmp.Items.Cast<ListItem>().Select(i => i.Value));

                    }
                    if (selectedEmp.StartsWith("0,"))
                    {
                        selectedEmp = selectedEmp.Substring(2).Trim();
                    }



                    // Both lists must contribute IDs; otherwise subjects are cleared and disabled
                    // rather than queried.
                    if (selectedClass.Length > 0 && selectedEmp.Length > 0)
                    {
                        string selectedYear = string.Join(",",
                                             ListYear.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                        string[] yearnumbers = selectedYear.Split(',');
                        bool containsYearZero = yearnumbers.Any(number => number.Trim() == "0");
                        if (containsYearZero)
                        {
                            selectedYear = string.Join(",",
                                   ListYear.Items.Cast<ListItem>().Select(i => i.Value));

                        }
                        if (selectedYear.StartsWith("0,"))
                        {
                            selectedYear = selectedYear.Substring(2).Trim();
                        }

                        string selectedStream = string.Join(",",
                      LstddlStream.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                        string[] streamnumbers = selectedStream.Split(',');
                        bool containsStreamZero = streamnumbers.Any(number => number.Trim() == "0");
                        if (containsStreamZero)
                        {
                            selectedStream = string.Join(",",
                                   LstddlStream.Items.Cast<ListItem>().Select(i => i.Value));

                        }
                        if (selectedStream.StartsWith("0,"))
                        {
                            selectedStream = selectedStream.Substring(2).Trim();
                        }

                        string selectedSemId = string.Join(",",
                LstddlSem.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                        string[] semnumbers = selectedSemId.Split(',');
                        bool containsSemZero = semnumbers.Any(number => number.Trim() == "0");
                        if (containsSemZero)
                        {
                            selectedSemId = string.Join(",",
                                   LstddlSem.Items.Cast<ListItem>().Select(i => i.Value));

                        }
                        if (selectedSemId.StartsWith("0,"))
                        {
                            selectedSemId = selectedSemId.Substring(2).Trim();
                        }


                        // The employee codes are added to the same filters the employee query
                        // used, and the flag selects the subject query.
                        SqlParameter[] param = new SqlParameter[6];
                        param[0] = new SqlParameter("@Flag", "MTTGetSubject");
                        param[1] = new SqlParameter("@AcademicYear", selectedYear);
                        param[2] = new SqlParameter("@StreamID", selectedStream);
                        param[3] = new SqlParameter("@Empcode", selectedEmp);
                        param[4] = new SqlParameter("@SemesterId", selectedSemId);
                        param[5] = new SqlParameter("@ClassId", selectedClass);

                        // Only the first result table is used. Its SubjectShortName and SubjectID
                        // columns feed the subject list's text and values.
                        DataTable dt = SqlHelper.ExecuteDataset(con, CommandType.StoredProcedure, "WelbeNia..MasterDailyTimeTable", param).Tables[0];

                        Lstddlsub.DataSource = dt;
                        Lstddlsub.DataTextField = "SubjectShortName";
                        Lstddlsub.DataValueField = "SubjectID";
                        Lstddlsub.DataBind();
                        // Keeps the employee list open on the client while the subjects refresh.
                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), Guid.NewGuid().ToString(), "$('#ctl00_ContentPlaceHolder1_LstddlEmp').trigger('chosen:open');", true);
                        // The subject list gets its own ALL row with value "0", which the
                        // selected-subject reader expands into every subject ID.
                        if (dt.Rows.Count > 0)
                        {
                            Lstddlsub.Items.Insert(0, new ListItem("ALL", "0"));
                            Lstddlsub.Enabled = true;
                        }
                        else
                        {
                            Lstddlsub.Items.Clear();
                        }

                    }
                    else
                    {
                        Lstddlsub.Items.Clear();
                        Lstddlsub.Enabled = false;
                    }
                }
                catch (Exception ex)
                {
                    // Errors from building parameters, the query or binding end here, leaving the
                    // subject list as it was before the failure.
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
                }
            }
            else
            {
                Lstddlsub.Items.Clear();
                Lstddlsub.Enabled = false;
            }

        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
        }
    }

    /// <summary>
    /// Area counterpart of the employee loader, chosen by the class handler for index 1 of the
    /// report list. It has no personal mode and filters only by year, stream, class and semester.
    /// </summary>
    protected void MTTBindArea()
    {
        try
        {

            // The same first-selected-class gate as the employee loader; with no class chosen, the
            // area list is emptied and disabled.
            if (LstddlClass.SelectedValue != null && !string.IsNullOrEmpty(LstddlClass.SelectedValue))
            {
                try
                {
                    string selectedclass = string.Join(",",
                                        LstddlClass.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                    string[] classnumbers = selectedclass.Split(',');
                    bool containsClassZero = classnumbers.Any(number => number.Trim() == "0");
                    if (containsClassZero)
                    {
                        selectedclass = string.Join(",",
                               LstddlClass.Items.Cast<ListItem>().Select(i => i.Value));

                    }
                    if (selectedclass.StartsWith("0,"))
                    {
                        selectedclass = selectedclass.Substring(2).Trim();
                    }

                    // When the expanded class string is empty, the area list is cleared but keeps
                    // its Enabled state.
                    if (selectedclass.Length > 0)
                    {

                        string selectedYear = string.Join(",",
                                           ListYear.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                        string[] yearnumbers = selectedYear.Split(',');
                        bool containsYearZero = yearnumbers.Any(number => number.Trim() == "0");
                        if (containsYearZero)
                        {
                            selectedYear = string.Join(",",
                                   ListYear.Items.Cast<ListItem>().Select(i => i.Value));

                        }
                        if (selectedYear.StartsWith("0,"))
                        {
                            selectedYear = selectedYear.Substring(2).Trim();
                        }

                        string selectedStream = string.Join(",",
                      LstddlStream.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                        string[] streamnumbers = selectedStream.Split(',');
                        bool containsStreamZero = streamnumbers.Any(number => number.Trim() == "0");
                        if (containsStreamZero)
                        {
                            selectedStream = string.Join(",",
                                   LstddlStream.Items.Cast<ListItem>().Select(i => i.Value));

                        }
                        if (selectedStream.StartsWith("0,"))
                        {
                            selectedStream = selectedStream.Substring(2).Trim();
                        }

                        string selectedSemId = string.Join(",",
                LstddlSem.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                        string[] semnumbers = selectedSemId.Split(',');
                        bool containsSemZero = semnumbers.Any(number => number.Trim() == "0");
                        if (containsSemZero)
                        {
                            selectedSemId = string.Join(",",
                                   LstddlSem.Items.Cast<ListItem>().Select(i => i.Value));

                        }
                        if (selectedSemId.StartsWith("0,"))
                        {
                            selectedSemId = selectedSemId.Substring(2).Trim();
                        }

                        SqlParameter[] param = new SqlParameter[5];
                        // The flag selects the area query. The parameter order differs from the
                        // employee call, but with a stored procedure command the parameters are
                        // matched by name.
                        param[0] = new SqlParameter("@Flag", "MTTGetArea");
                        param[1] = new SqlParameter("@AcademicYear", selectedYear);
                        param[2] = new SqlParameter("@StreamID", selectedStream);
                        param[3] = new SqlParameter("@ClassId", selectedclass);
                        param[4] = new SqlParameter("@SemesterId", selectedSemId);

                        // The first result table must supply AreaDetails and AreaId for the
                        // binding below.
                        DataTable dt = SqlHelper.ExecuteDataset(con, CommandType.StoredProcedure, "WelbeNia..MasterDailyTimeTable", param).Tables[0];

                        LstArea.DataSource = dt;
                        LstArea.DataTextField = "AreaDetails";
                        LstArea.DataValueField = "AreaId";
                        LstArea.DataBind();
                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), Guid.NewGuid().ToString(), "$('#ctl00_ContentPlaceHolder1_LstddlClass').trigger('chosen:open');", true);
                        // As with employees, the ALL row is added only when areas came back, and
                        // it is what the area reader's zero expansion depends on.
                        if (dt.Rows.Count > 0)
                        {
                            LstArea.Items.Insert(0, new ListItem("ALL", "0"));
                            LstArea.Enabled = true;
                        }
                        else
                        {
                            LstArea.Items.Clear();
                        }
                    }
                    else
                    {
                        LstArea.Items.Clear();
                    }

                }
                catch (Exception ex)
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
                }
            }
            else
            {
                LstArea.Items.Clear();
                LstArea.Enabled = false;

            }



        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
        }

    }

    /// <summary>
    /// Each selection change rebinds the next list down the chain: year, then university,
    /// department, stream, semester and class.
    /// </summary>
    protected void ListYear_SelectedIndexChanged(object sender, EventArgs e)
    {
        MTTBindUniversity();
    }

    protected void LstddlUni_SelectedIndexChanged(object sender, EventArgs e)
    {
        MTTBindDepartment();
    }
    protected void LstddlInst_SelectedIndexChanged(object sender, EventArgs e)
    {
        MTTBindStream();
    }
    protected void LstddlStream_SelectedIndexChanged(object sender, EventArgs e)
    {
        MTTBindSem();
    }
    protected void LstddlSem_SelectedIndexChanged(object sender, EventArgs e)
    {
        MTTBindClass();
    }

    /// <summary>
    /// Indexes 0, 3 and 4 of the report list load employees and index 1 loads areas; any other
    /// index only reopens the class list. Which report each index means follows the item order of
    /// that list.
    /// </summary>
    protected void LstddlClass_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlMTTReport.SelectedIndex == 0 || ddlMTTReport.SelectedIndex == 3 || ddlMTTReport.SelectedIndex == 4)
        {
            MTTBindEmployee();
        }
        else if(ddlMTTReport.SelectedIndex == 1) // Area wise 
       {
            MTTBindArea();
        }
        else
        {
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), Guid.NewGuid().ToString(), "$('#ctl00_ContentPlaceHolder1_LstddlClass').trigger('chosen:open');", true);
        }
    }

    /// <summary>
    /// Re-queries subjects whenever the employee selection changes, including when ALL is ticked or
    /// unticked.
    /// </summary>
    protected void LstddlEmp_SelectedIndexChanged(object sender, EventArgs e)
    {
        MTTBindSubject();
    }

    /// <summary>
    /// Returns the selected subject IDs as a comma-separated string, with ALL expanded and its "0"
    /// removed, in the same form the loaders pass to the procedure. Unlike the loaders, it does not
    /// trim after removing the prefix, and with nothing selected it returns the empty string.
    /// </summary>
    private string MTTgetSelectedSubject()
    {
        var selected = String.Join(",",
         Lstddlsub.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

        try
        {
            // Split on the empty string yields one empty element, so an empty selection never
            // counts as ALL.
            string[] numbers = selected.Split(',');
            bool containsId = numbers.Any(number => number.Trim() == "0");
            if (containsId)
            {
               selected = String.Join(",",
               Lstddlsub.Items.Cast<ListItem>().Select(i => i.Value));

            }
            // Example: subjects 0, 3 and 9 with ALL ticked give "0,3,9", which becomes "3,9". A
            // lone "0" is returned unchanged.
            if (selected.StartsWith("0,"))
            {
                selected = selected.Substring(2);
            }
        }

        catch (Exception ex)
        {
            // If anything here throws, the alert is registered and the string built so far is
            // still returned.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
        }

        return selected;
    }
    /// <summary>
    /// Area counterpart of the subject reader. It applies the same ALL expansion and "0," removal
    /// to the area list and returns the empty string when no area is selected.
    /// </summary>
    private string MTTgetSelectedArea()
    {
        var selected = String.Join(",",
         LstArea.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

        try
        {
            // As with subjects, an empty selection produces one empty element, so the zero check
            // stays false.
            string[] numbers = selected.Split(',');
            bool containsId = numbers.Any(number => number.Trim() == "0");
            if (containsId)
            {
                selected = String.Join(",",
                LstArea.Items.Cast<ListItem>().Select(i => i.Value));

            }
            // Example: areas 0, 4 and 6 with ALL ticked give "0,4,6", which becomes "4,6".
            if (selected.StartsWith("0,"))
            {
                selected = selected.Substring(2);
            }
        }

        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
        }

        return selected;
    }
}
