/*
 * Fills a chain of filter lists for the daily timetable from one stored procedure, with a
 * different @Flag for each list. A change in either date box starts BindDTTYear, which loads
 * academic years and then calls DTTBindUniversity. That leads on through DTTBindDepartment
 * (institutes), DTTBindStream, DTTBindSem and DTTBindClass, and the last one calls
 * DTTBindEmployee, DTTBindSubject and DTTBindArea. From the university level down, each method
 * reads the selections in the lists above it and calls Getdate to refresh the static FromDate and
 * ToDate before querying. Each then binds its own list, puts an "ALL" item with value "0" first
 * when rows came back, and otherwise clears and disables the list. Each method catches its own
 * errors and shows them as a browser alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using MyClassLibrary;
using System.Data.SqlClient;

public partial class DailyTimeTable : System.Web.UI.Page
{
    /// <summary>
    /// Static, so one pair of values is held for every instance of the page rather than per
    /// request. Every method that sends them to the procedure calls Getdate first so that they
    /// match the current date boxes.
    /// </summary>
    public static string FromDate;
    public static string ToDate;

    /// <summary>
    /// Converts the two date boxes from "dd-MM-yyyy", with anything after the first space such as a
    /// time ignored, into "yyyy-MM-dd" strings in FromDate and ToDate for the stored procedure. For
    /// example "05-03-2024 10:30" becomes "2024-03-05". An empty box becomes "1900-01-01".
    /// </summary>
    protected void Getdate()
    {
        try
        {
            // FromDate and ToDate first take the raw text. If parsing throws, they keep that
            // unconverted text and only an alert is raised, so callers go on to query with it.
            FromDate = txtDFromDate.Text;

            // Keeps the text before the first space. An empty box gives an empty string here, but
            // the empty check below chooses MinValue before ParseExact could see it.
            string onlyDate = FromDate.Split(' ')[0];

            // The hyphens in the format are literal, so text such as "05/03/2024" throws a
            // FormatException that lands in the catch below.
            DateTime fromDate = string.IsNullOrEmpty(txtDFromDate.Text) ? DateTime.MinValue : DateTime.ParseExact(onlyDate, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);

            // MinValue is never formatted; an empty box is mapped straight to the literal
            // "1900-01-01".
            FromDate = string.IsNullOrEmpty(txtDFromDate.Text) ? "1900-01-01" : fromDate.ToString("yyyy-MM-dd");

            ToDate = txtDtodate.Text;

            string ToonlyDate = ToDate.Split(' ')[0];

            DateTime toDate = string.IsNullOrEmpty(txtDtodate.Text) ? DateTime.MinValue : DateTime.ParseExact(ToonlyDate, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);

            ToDate = string.IsNullOrEmpty(txtDtodate.Text) ? "1900-01-01" : toDate.ToString("yyyy-MM-dd");
        }
        catch (Exception Ex)
        {
            // JavaScriptStringEncode with true wraps the message in double quotes, so it becomes a
            // quoted script literal inside alert(). The fixed key "script" means ScriptManager
            // registers only the first such alert for a given type in one response.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(Ex.Message, true) + " );", true);
        }
    }

    /// <summary>
    /// The from date alone is enough to rebuild the whole cascade; an empty to date then reaches
    /// the procedure as "1900-01-01" through Getdate.
    /// </summary>
    protected void txtDFromDate_TextChanged(object sender, EventArgs e)
    {
        try
        {
            // TextBox.Text does not return null, so the IsNullOrEmpty test is the check that
            // decides between rebinding and the warning.
            if (txtDFromDate.Text != null && !string.IsNullOrEmpty(txtDFromDate.Text))
            {
                BindDTTYear();
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "info", "swal('Alert','Please select From date!!!','error')", true);
            }          
        }
        catch (Exception Ex)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(Ex.Message, true) + " );", true);
        }
    }

    /// <summary>
    /// Unlike the from-date handler, this one rebuilds the cascade only when both date boxes hold
    /// text. Either box empty gives the same warning.
    /// </summary>
    protected void txtDtodate_TextChanged(object sender, EventArgs e)
    {
        try
        {            
            if (txtDFromDate.Text != null && !string.IsNullOrEmpty(txtDFromDate.Text))
            {
                if (txtDtodate.Text != null && !string.IsNullOrEmpty(txtDtodate.Text))
                {
                    BindDTTYear();
                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "info", "swal('Alert','Please Select','error')", true);
                }
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "info", "swal('Alert','Please Select','error')", true);
            }           
        }
        catch (Exception Ex)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(Ex.Message, true) + " );", true);
        }
    }

    /// <summary>
    /// Loads the academic years without any date filter and then always calls DTTBindUniversity,
    /// whether years were found or not. This lets the rest of the chain refill or clear itself.
    /// </summary>
    protected void BindDTTYear()
    {
        try
        {
            SqlParameter[] parms = { new SqlParameter("@Flag", "DTTGetAcademicYear") };
            DataTable dtYear = SqlHelper.ExecuteDataset(con, CommandType.StoredProcedure, "WelbeNia..MasterDailyTimeTable", parms).Tables[0];
            DLstYear.DataSource = dtYear;
            DLstYear.DataTextField = "AcademicYearPrint";
            DLstYear.DataValueField = "AcademicYear";
            DLstYear.DataBind();
            // "ALL" always goes at index 0. The later StartsWith("0,") trimming depends on that
            // position when every value of a list is joined.
            if (dtYear.Rows.Count > 0)
            {
                DLstYear.Items.Insert(0, new ListItem("ALL", "0"));
                DLstYear.Enabled = true;
            }
            else
            {
                // An empty, disabled list has an empty SelectedValue, which makes
                // DTTBindUniversity clear and disable its own list in turn, and so on down the
                // chain.
                DLstYear.Items.Clear();
                DLstYear.Enabled = false;
            }
            DTTBindUniversity();
        }
        catch (Exception Ex)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(Ex.Message, true) + " );", true);
        }
    }

    /// <summary>
    /// Universities are filtered only by the date range. The year selection just decides whether
    /// the query runs at all, because no year value is sent.
    /// </summary>
    protected void DTTBindUniversity()
    {
        try
        {
            // Refreshes FromDate and ToDate from the boxes so that the query below uses the dates
            // now on screen.
            Getdate();
            // SelectedValue is the first selected item's value, or an empty string when nothing is
            // selected. Choosing "ALL" in the year list therefore also passes this check.
            if (DLstYear.SelectedValue != null && !string.IsNullOrEmpty(DLstYear.SelectedValue))
            {
                SqlParameter[] parms = { new SqlParameter("@Flag", "DTTGetUinversity"), new SqlParameter("@Fdate", FromDate), new SqlParameter("@Tdate", ToDate) };
                DataTable dtUni = SqlHelper.ExecuteDataset(con, CommandType.StoredProcedure, "WelbeNia..MasterDailyTimeTable", parms).Tables[0];
                DLstddlUni.DataSource = dtUni;
                DLstddlUni.DataTextField = "University";
                DLstddlUni.DataValueField = "UniversityId";
                DLstddlUni.DataBind();
                // A new Guid for the key keeps this script from being dropped as a duplicate when
                // several cascade levels register one in the same response. The script reopens the
                // Chosen dropdown of the year list the user was working in.
                ScriptManager.RegisterStartupScript(this.Page, this.GetType(), Guid.NewGuid().ToString(), "$('#ctl00_ContentPlaceHolder1_DLstYear').trigger('chosen:open');", true);
                if (dtUni.Rows.Count > 0)
                {
                    DLstddlUni.Items.Insert(0, new ListItem("ALL", "0"));
                    DLstddlUni.Enabled = true;
                }
                else
                {
                    DLstddlUni.Items.Clear();
                    DLstddlUni.Enabled = false;
                }
            }
            else
            {
                DLstddlUni.Items.Clear();
                DLstddlUni.Enabled = false;
            }
            // Runs after every branch, including the cleared one, so lower lists never keep items
            // built from a university list that no longer exists.
            DTTBindDepartment();
        }
        catch (Exception Ex)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(Ex.Message, true) + " );", true);
        }
    }

    /// <summary>
    /// Fills the institute list from the selected universities. The university list's own
    /// selections, not only its first value, decide which institutes are fetched.
    /// </summary>
    protected void DTTBindDepartment()
    {
        try
        {
            if (DLstddlUni.SelectedValue != null && !string.IsNullOrEmpty(DLstddlUni.SelectedValue))
            {
                // This inner catch shows the error but lets the method continue to DTTBindStream, so
                // a failed institute load does not stop the rest of the cascade.
                try
                {
                    Getdate();
                    // Joins the values of all selected items. For example, universities 12 and 15
                    // both selected give "12,15".
                    string selectedValue = string.Join(",", DLstddlUni.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    if (DLstYear.SelectedValue != null && !string.IsNullOrEmpty(DLstYear.SelectedValue))
                    {
                        string[] numbers = selectedValue.Split(',');
                        // "ALL" is detected by a "0" among the selected values, even when it is
                        // selected together with real items.
                        bool containsZero = numbers.Any(number => number.Trim() == "0");
                        if (containsZero)
                        {
                            // Replaces the selection with every value in the list. With items
                            // ALL(0), 12 and 15 this gives "0,12,15", and the trim below turns it
                            // into "12,15".
                            selectedValue = string.Join(",", DLstddlUni.Items.Cast<ListItem>().Select(i => i.Value));
                        }
                        else
                        {
                             selectedValue = string.Join(",", DLstddlUni.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                        }
                        // Drops the leading "0," left by the ALL item, so the procedure receives
                        // only real ids. A plain selection such as "12" never starts with "0," and
                        // passes through unchanged.
                        if (selectedValue.StartsWith("0,"))
                        {
                            selectedValue = selectedValue.Substring(2);
                        }
                        if (!string.IsNullOrEmpty(selectedValue))
                        {
                            Getdate();                           
                            List<SqlParameter> parms = new List<SqlParameter>();
                            parms.Add(new SqlParameter("@Flag", "DTTGetInstitute"));
                            // The whole comma-separated id list goes as one string parameter, for
                            // example "12,15", rather than as one parameter per university.
                            parms.Add(new SqlParameter("@UniversityId", selectedValue));
                            parms.Add(new SqlParameter("@Fdate", FromDate));
                            parms.Add(new SqlParameter("@Tdate", ToDate));
                            DataTable dtInst = SqlHelper.ExecuteDataset(con, CommandType.StoredProcedure, "WelbeNia..MasterDailyTimeTable", parms.ToArray()).Tables[0];
                            DLstddlInst.DataSource = dtInst;
                            DLstddlInst.DataTextField = "InstAlias";
                            DLstddlInst.DataValueField = "InstituteId";
                            DLstddlInst.DataBind();
                            // Reopens the university list's Chosen dropdown so the user can go on
                            // picking there after the postback.
                            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), Guid.NewGuid().ToString(), "$('#ctl00_ContentPlaceHolder1_DLstddlUni').trigger('chosen:open');", true);
                            if (dtInst.Rows.Count > 0)
                            {
                                DLstddlInst.Items.Insert(0, new ListItem("ALL", "0"));
                                DLstddlInst.Enabled = true;
                            }
                            else
                            {
                                DLstddlInst.Items.Clear();
                                DLstddlInst.Enabled = false;
                            }
                        }
                        else
                        {
                            DLstddlInst.Items.Clear();
                            DLstddlInst.Enabled = false;
                        }
                    }
                    else
                    {
                        // Without a selected year this clears the university list itself. The
                        // institute list is not touched here, and DTTBindStream then reads
                        // whatever it holds.
                        DLstddlUni.Items.Clear();
                        DLstddlUni.Enabled = false;
                    }
                }
                catch (Exception Ex)
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(Ex.Message, true) + " );", true);
                }
            }
            else
            {
                DLstddlInst.Items.Clear();
                DLstddlInst.Enabled = false;
            }
            // Runs after the inner catch as well, so a failed institute query still lets the
            // stream level clear or rebind.
            DTTBindStream();
        }
        catch (Exception Ex)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(Ex.Message, true) + " );", true);
        }
    }

    /// <summary>
    /// Fills the stream list from the selected institutes and academic years. Both lists are
    /// expanded the same way, with "ALL" replaced by every value in the list.
    /// </summary>
    protected void DTTBindStream()
    {
        try
        {
            if (DLstddlInst.SelectedValue != null && !string.IsNullOrEmpty(DLstddlInst.SelectedValue))
            {
                try
                {
                    Getdate();
                    // The institute selection is turned into a comma list by the same steps as the
                    // university list in DTTBindDepartment: join the selected values, expand them
                    // to every value when "0" is among them, then drop a leading "0,".
                    string selectedInstValue = string.Join(",", DLstddlInst.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    string[] InstNumbers = selectedInstValue.Split(',');
                    bool containsInstZero = InstNumbers.Any(number => number.Trim() == "0");
                    if (containsInstZero)
                    {
                        selectedInstValue = string.Join(",", DLstddlInst.Items.Cast<ListItem>().Select(i => i.Value));
                    }
                    else
                    {
                        selectedInstValue = string.Join(",", DLstddlInst.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    }
                    if (selectedInstValue.StartsWith("0,"))
                    {
                        selectedInstValue = selectedInstValue.Substring(2);
                    }
                    // The year list is read directly, not through its own cascade level. If no
                    // year is selected, this stays an empty string and is still sent as
                    // @AcademicYear.
                    string selectedYearValue = string.Join(",", DLstYear.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    string[] YearNumbers = selectedYearValue.Split(',');
                    bool containsYearZero = YearNumbers.Any(number => number.Trim() == "0");
                    if (containsYearZero)
                    {
                        selectedYearValue = string.Join(",", DLstYear.Items.Cast<ListItem>().Select(i => i.Value));
                    }
                    else
                    {
                        selectedYearValue = string.Join(",", DLstYear.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    }
                    if (selectedYearValue.StartsWith("0,"))
                    {
                        selectedYearValue = selectedYearValue.Substring(2);
                    }
                    // Only the institute list decides whether the query runs; an empty year list
                    // does not stop it.
                    if (selectedInstValue.Length>0)
                    {
                        Getdate();
                        List<SqlParameter> parms = new List<SqlParameter>();
                        parms.Add(new SqlParameter("@Flag", "DTTGetStream"));
                        parms.Add(new SqlParameter("@InstituteId", selectedInstValue));
                        // Years go as one comma string in the same way. For example, with ALL
                        // selected among ALL(0), 2023 and 2024, the string becomes "2023,2024".
                        parms.Add(new SqlParameter("@AcademicYear", selectedYearValue));
                        parms.Add(new SqlParameter("@Fdate", FromDate));
                        parms.Add(new SqlParameter("@Tdate", ToDate));
                        DataTable dtStream = SqlHelper.ExecuteDataset(con, CommandType.StoredProcedure, "WelbeNia..MasterDailyTimeTable", parms.ToArray()).Tables[0];
                        DLstddlStream.DataSource = dtStream;
                        DLstddlStream.DataTextField = "StreamShortName";
                        DLstddlStream.DataValueField = "StreamID";
                        DLstddlStream.DataBind();
                        // Reopens the institute list's Chosen dropdown, the list the user changed
                        // last in this branch of the cascade.
                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), Guid.NewGuid().ToString(), "$('#ctl00_ContentPlaceHolder1_DLstddlInst').trigger('chosen:open');", true);
                        if (dtStream.Rows.Count > 0)
                        {
                            DLstddlStream.Items.Insert(0, new ListItem("ALL", "0"));
                            DLstddlStream.Enabled = true;
                        }
                        else
                        {
                            DLstddlStream.Items.Clear();
                            DLstddlStream.Enabled = false;
                        }
                    }
                    else
                    {
                        DLstddlStream.Items.Clear();
                        DLstddlStream.Enabled = false;
                    }
                }
                catch (Exception Ex)
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(Ex.Message, true) + " );", true);
                }
            }
            else
            {
                DLstddlStream.Items.Clear();
                DLstddlStream.Enabled = false;
            }
            // Always reached unless this outer try fails, so the semester level follows the stream
            // list's new state.
            DTTBindSem();
        }
        catch (Exception Ex)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(Ex.Message, true) + " );", true);
        }
    }

    /// <summary>
    /// Fills the semester list from the selected streams and years, expanding "ALL" in both lists
    /// the same way as the levels above.
    /// </summary>
    protected void DTTBindSem()
    {
        try
        {
            if (DLstddlStream.SelectedValue != null && !string.IsNullOrEmpty(DLstddlStream.SelectedValue))
            {
                try
                {
                    Getdate();
                    string selectedStreamValue = string.Join(",", DLstddlStream.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    string[] StreamNumbers = selectedStreamValue.Split(',');
                    bool containsStreamZero = StreamNumbers.Any(number => number.Trim() == "0");
                    if (containsStreamZero)
                    {
                        selectedStreamValue = string.Join(",", DLstddlStream.Items.Cast<ListItem>().Select(i => i.Value));
                    }
                    else
                    {
                        selectedStreamValue = string.Join(",", DLstddlStream.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    }
                    if (selectedStreamValue.StartsWith("0,"))
                    {
                        selectedStreamValue = selectedStreamValue.Substring(2);
                    }
                    string selectedYearValue = string.Join(",", DLstYear.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    string[] YearNumbers = selectedYearValue.Split(',');
                    bool containsYearZero = YearNumbers.Any(number => number.Trim() == "0");
                    if (containsYearZero)
                    {
                        selectedYearValue = string.Join(",", DLstYear.Items.Cast<ListItem>().Select(i => i.Value));
                    }
                    else
                    {
                        selectedYearValue = string.Join(",", DLstYear.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    }
                    if (selectedYearValue.StartsWith("0,"))
                    {
                        selectedYearValue = selectedYearValue.Substring(2);
                    }
                    // FromDate and ToDate were already refreshed by the Getdate call at the top of
                    // this try, so the query reuses those values.
                    if (selectedStreamValue.Length>0)
                    {
                        List<SqlParameter> parms = new List<SqlParameter>();
                        parms.Add(new SqlParameter("@Flag", "DTTGetSemester"));
                        parms.Add(new SqlParameter("@StreamID", selectedStreamValue));
                        parms.Add(new SqlParameter("@AcademicYear", selectedYearValue));
                        parms.Add(new SqlParameter("@Fdate", FromDate));
                        parms.Add(new SqlParameter("@Tdate", ToDate));
                        DataTable dtSem = SqlHelper.ExecuteDataset(con, CommandType.StoredProcedure, "WelbeNia..MasterDailyTimeTable", parms.ToArray()).Tables[0];
                        DLstddlSem.DataSource = dtSem;
                        DLstddlSem.DataTextField = "SemesterName";
                        DLstddlSem.DataValueField = "SemesterID";
                        DLstddlSem.DataBind();
                        // Reopens the stream list's Chosen dropdown after the semester list is
                        // rebound.
                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), Guid.NewGuid().ToString(), "$('#ctl00_ContentPlaceHolder1_DLstddlStream').trigger('chosen:open');", true);
                        if (dtSem.Rows.Count > 0)
                        {
                            DLstddlSem.Items.Insert(0, new ListItem("ALL", "0"));
                            DLstddlSem.Enabled = true;
                        }
                        else
                        {
                            DLstddlSem.Items.Clear();
                            DLstddlSem.Enabled = false;
                        }
                    }
                    else
                    {
                        DLstddlSem.Items.Clear();
                        DLstddlSem.Enabled = false;
                    }
                }
                catch (Exception Ex)
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(Ex.Message, true) + " );", true);
                }
            }
            else
            {
                DLstddlSem.Items.Clear();
                DLstddlSem.Enabled = false;
            }
            // Called after every branch, so the class list and the three lists after it are
            // rebuilt or cleared to match the semesters.
            DTTBindClass();
        }
        catch (Exception Ex)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(Ex.Message, true) + " );", true);
        }
    }


    /// <summary>
    /// Fills the class list from three selections at once: years, streams and semesters. Only the
    /// semester list must be non-empty for the query to run.
    /// </summary>
    protected void DTTBindClass()
    {
        try
        {
            if (DLstddlSem.SelectedValue != null && !string.IsNullOrEmpty(DLstddlSem.SelectedValue))
            {
                try
                {
                    Getdate();
                    string selectedYearValue = string.Join(",", DLstYear.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    string[] YearNumbers = selectedYearValue.Split(',');
                    bool containsYearZero = YearNumbers.Any(number => number.Trim() == "0");
                    // There is no else branch. When "ALL" is not selected, the value joined above
                    // is kept, which is already the selected values.
                    if (containsYearZero)
                    {
                        selectedYearValue = string.Join(",", DLstYear.Items.Cast<ListItem>().Select(i => i.Value));
                    }
                    if (selectedYearValue.StartsWith("0,"))
                    {
                        selectedYearValue = selectedYearValue.Substring(2);
                    }
                    string selectedStreamValue = string.Join(",", DLstddlStream.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    string[] StreamNumbers = selectedStreamValue.Split(',');
                    bool containsStreamZero = StreamNumbers.Any(number => number.Trim() == "0");
                    // Same expansion for streams. For example, with ALL selected among ALL(0), 3
                    // and 8, the joined values "0,3,8" become "3,8" after the trim below.
                    if (containsStreamZero)
                    {
                        selectedStreamValue = string.Join(",", DLstddlStream.Items.Cast<ListItem>().Select(i => i.Value));
                    }
                    if (selectedStreamValue.StartsWith("0,"))
                    {
                        selectedStreamValue = selectedStreamValue.Substring(2);
                    }

                    string selectedSemValue = string.Join(",", DLstddlSem.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    string[] SemNumbers = selectedSemValue.Split(',');
                    bool containsSemZero = SemNumbers.Any(number => number.Trim() == "0");
                    // The semester list keeps the explicit else branch. Both branches give the
                    // same result when "0" is not selected.
                    if (containsSemZero)
                    {
                        selectedSemValue = string.Join(",", DLstddlSem.Items.Cast<ListItem>().Select(i => i.Value));
                    }
                    else
                    {
                        selectedSemValue = string.Join(",", DLstddlSem.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                    }
                    if (selectedSemValue.StartsWith("0,"))
                    {
                        selectedSemValue = selectedSemValue.Substring(2);
                    }
                    // Year and stream strings may be empty here and are sent as they are; only an
                    // empty semester string clears the class list.
                    if (selectedSemValue.Length>0)
                    {
                        // Unlike the other levels, this one passes the parameters as an array
                        // rather than as a list.
                        SqlParameter[] parms = { new SqlParameter("@Flag", "DTTGetClass"), new SqlParameter("@AcademicYear", selectedYearValue), new SqlParameter("@StreamID", selectedStreamValue), new SqlParameter("@Fdate", FromDate), new SqlParameter("@Tdate", ToDate), new SqlParameter("@SemesterID", selectedSemValue) };
                        DataTable dtClass = SqlHelper.ExecuteDataset(con, CommandType.StoredProcedure, "WelbeNia..MasterDailyTimeTable", parms).Tables[0];
                        DLstddlClass.DataSource = dtClass;
                        DLstddlClass.DataTextField = "ClassName";
                        DLstddlClass.DataValueField = "ClassID";
                        DLstddlClass.DataBind();
                        // Reopens the semester list's Chosen dropdown after the class list is
                        // rebound.
                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), Guid.NewGuid().ToString(), "$('#ctl00_ContentPlaceHolder1_DLstddlSem').trigger('chosen:open');", true);
                        if (dtClass.Rows.Count > 0)
                        {
                            DLstddlClass.Items.Insert(0, new ListItem("ALL", "0"));
                            DLstddlClass.Enabled = true;
                        }
                        else
                        {
                            DLstddlClass.Items.Clear();
                            DLstddlClass.Enabled = false;
                        }
                    }
                    else
                    {
                        DLstddlClass.Items.Clear();
                        DLstddlClass.Enabled = false;
                    }
                }
                catch (Exception Ex)
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(Ex.Message, true) + " );", true);
                }
            }
            else
            {
                DLstddlClass.Items.Clear();
                DLstddlClass.Enabled = false;
            }
            // These three bindings run after the class list in every branch, each inside this
            // outer try. An exception they raise skips the calls that follow and shows one alert.
            DTTBindEmployee();
            DTTBindSubject();
            DTTBindArea();
        }
        catch (Exception Ex)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(Ex.Message, true) + " );", true);
        }
    }
}
