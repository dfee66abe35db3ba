/*
 * Drives the timetable report filters: two report-type selectors toggle the daily (DEmp, DSub,
 * DArea) and master (TTEmp, TTsub, TTarea) panels and bind the matching lists, and a chain of
 * multi-select lists is filled level by level from the MasterDailyTimeTable stored procedure. The
 * chain runs year, university, institute, stream, semester, class, and then calls MTTBindEmployee
 * and MTTBindArea. Each binder reads its parent lists' current selections, turns them into
 * comma-separated ID strings (an "ALL" item with value "0" expands to every ID), queries the
 * procedure with a flag, rebinds its own list and then calls the next binder. Because every level
 * rebinds everything below it, calling BindMTTYear rebuilds the whole chain. Any exception is
 * shown to the user as a browser alert instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MyClassLibrary;
using System.Data;
using System.Data.SqlClient;
using System.IO;

public partial class DailyTimeTable : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Shows or hides the daily timetable filter panels for the chosen report type and binds
    /// employees or locations where that panel is shown. A value that matches none of the five
    /// types changes nothing.
    /// </summary>
    protected void ddlDTTReport_SelectedIndexChanged(object sender, EventArgs e)    
    {
        try
        {
            // The comparisons are exact and case-sensitive, so these texts must match the item
            // values of ddlDTTReport.
            if (ddlDTTReport.SelectedValue == "Employee Wise")
            {
                        DEmp.Visible = true;
                        DSub.Visible = false;
                        DArea.Visible = false;

                 DTTBindEmployee();
            }
            else if (ddlDTTReport.SelectedValue == "Location Wise")
            {
                         DEmp.Visible = false;
                         DSub.Visible = false;
                         DArea.Visible = true;

                DTTBindArea();
            }
            else if (ddlDTTReport.SelectedValue == "Stream Wise")
            {
                         // Stream Wise hides all three panels, so none of the employee, subject or
                         // location filters apply.
                         DEmp.Visible = false;
                        DSub.Visible = false;
                        DArea.Visible = false;

            }
            else if (ddlDTTReport.SelectedValue == "Subject Wise")
            {
                        // Subject Wise shows both the employee and subject panels but binds
                        // neither list here, so they keep whatever items they already hold.
                        DEmp.Visible = true;
                        DSub.Visible = true;
                        DArea.Visible = false;
            }
            else if (ddlDTTReport.SelectedValue == "My Time Table")
            {
                        DEmp.Visible = false;
                        DSub.Visible = false;
                        DArea.Visible = false;
            }
          

            
        }
        catch (Exception ex)
        {
            // JavaScriptStringEncode with true wraps the message in quotes and escapes it, so the
            // message becomes a valid JavaScript string literal inside alert(...). Every handler
            // registers under the same "script" key, so only the first such alert is emitted in a
            // response.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
        }

    }

    /// <summary>
    /// Master counterpart of the daily report selector. It uses its own panels and binds the
    /// matching list when a type is picked.
    /// </summary>
    protected void ddlMTTReport_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if (ddlMTTReport.SelectedValue == "Employee Wise")
            {
                TTEmp.Visible = true;
                TTsub.Visible = false;
                TTarea.Visible = false;
                MTTBindEmployee();

            }
            else if (ddlMTTReport.SelectedValue == "Location Wise")
            {
                TTEmp.Visible = false;
                TTsub.Visible = false;
                TTarea.Visible = true;
                MTTBindArea();

            }
            else if (ddlMTTReport.SelectedValue == "Stream Wise")
            {
                TTEmp.Visible = false;
                TTsub.Visible = false;
                TTarea.Visible = false;
                
            }
            else if (ddlMTTReport.SelectedValue == "Subject Wise")
            {
                // Unlike the daily selector, Subject Wise here also binds the subject list.
                TTEmp.Visible = true;
                TTsub.Visible = true;
                TTarea.Visible = false;
                MTTBindSubject();
            }
            else if (ddlMTTReport.SelectedValue == "My Time Table")
            {
                // My Time Table shows the employee and subject panels, like Subject Wise, but
                // binds only the employee list.
                TTEmp.Visible = true;
                TTsub.Visible = true;
                TTarea.Visible = false;
                MTTBindEmployee();
            }


           
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
        }
    }




    /// <summary>
    /// Starts the master cascade by loading the academic years into ListYear and then calling
    /// MTTBindUniversity, which triggers every binder down the chain.
    /// </summary>
    protected void BindMTTYear()
    {
        try
        {
            SqlParameter[] strArr = {
                                new SqlParameter("@Flag", "MTTGetAcademicYear")
                            };
            // Only the first table of the returned data set is used. Its AcademicYearPrint column
            // is displayed, and AcademicYear is the value that later binders send back as IDs.
            DataTable dtYear = SqlHelper.ExecuteDataset(con, CommandType.StoredProcedure, "MELSARIXCampus..MasterDailyTimeTable", strArr).Tables[0];
            ListYear.DataSource = dtYear;
            ListYear.DataTextField = "AcademicYearPrint";
            ListYear.DataValueField = "AcademicYear";
            ListYear.DataBind();
            // The "ALL" item with value "0" is added only when there are real years. The later
            // binders rely on this value to mean "every item in the list". For example, the items
            // become ALL(0), 2023, 2024.
            if (dtYear.Rows.Count > 0)
            {
                ListYear.Items.Insert(0, new ListItem("ALL", "0"));
                ListYear.Enabled = true;
                MTTBindUniversity();
            }
            else
            {
                // With no years the list is emptied, so MTTBindUniversity finds no selection and
                // empties the university list, and each lower level is then emptied as well.
                ListYear.Items.Clear();
               MTTBindUniversity();
            }
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
        }

    }

    /// <summary>
    /// Fills the university list from the selected academic years and then always moves on to
    /// MTTBindDepartment, unless an exception occurs first. If no year is selected, the list is
    /// cleared and disabled, and that empty state flows down the chain.
    /// </summary>
    protected void MTTBindUniversity()
    {
       try
        {
           
            


                // For a list control, SelectedValue is the value of the first selected item, or an
                // empty string when nothing is selected. This check therefore means "at least one
                // year is selected". The null test is only a guard.
                if (ListYear.SelectedValue != null && !string.IsNullOrEmpty(ListYear.SelectedValue))
                {
                    // Builds a comma-separated string of every selected value. For example,
                    // selecting 2023 and 2024 gives "2023,2024".
                    string AcadId = string.Join(",", ListYear.Items.Cast<ListItem>()
                                                          .Where(i => i.Selected)
                                                          .Select(i => i.Value));

                    String[] YearNumbers = AcadId.Split(',');
                    // If "ALL" is among the selected items, the selection is replaced by every
                    // item in the list, so ALL overrides any other picks. For example, ALL plus
                    // 2023 becomes "0,2023,2024".
                    bool containsYearZero = YearNumbers.Any(number => number.Trim() == "0");

                    if (containsYearZero == true)
                    {
                        AcadId = string.Join(",", ListYear.Items.Cast<ListItem>()
                                                    .Select(i => i.Value));

                    }

                    // Because ALL is always the first item, the expanded string starts with "0,".
                    // Stripping that prefix leaves only real IDs, for example "2023,2024".
                    if (AcadId.StartsWith("0,")) AcadId = AcadId.Substring(2);

                    // The string is empty only when nothing usable is left after the "0," prefix
                    // is removed, and in that case the university list is cleared and disabled.
                    if (AcadId.Length > 0)
                    {
                        SqlParameter[] strArr = {    
                                         
                                                    new SqlParameter("@Flag", "MTTGetUinversity"),                          
                                                    new SqlParameter("@AcademicYear", AcadId)
                                                };
                        DataTable dtUni = SqlHelper.ExecuteDataset(con, CommandType.StoredProcedure, "MELSARIXCampus..MasterDailyTimeTable", strArr).Tables[0];
                        LstddlUni.DataSource = dtUni;
                        LstddlUni.DataTextField = "University";
                        LstddlUni.DataValueField = "UniversityID";
                        LstddlUni.DataBind();

                        // Sends script that opens the Chosen dropdown of the year list again after
                        // the response. The control is addressed by its rendered client ID, so the
                        // ID must change if the control moves to a different naming container. A
                        // new GUID key is used each time, so this registration is never merged
                        // with another script registered in the same response.
                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), Guid.NewGuid().ToString(), "$('#ctl00_ContentPlaceHolder1_ListYear').trigger('chosen:open');", true);

                        // This uses the same rule as the years: "ALL" is added only when there are
                        // results, and an empty result clears and disables the list.
                        if (dtUni.Rows.Count > 0)
                        {
                            LstddlUni.Items.Insert(0, new ListItem("ALL", "0"));
                            LstddlUni.Enabled = true;
                        }
                        else
                        {
                            LstddlUni.Items.Clear();
                            LstddlUni.Enabled = false;
                        }
                    }
                    else
                    {
                        LstddlUni.Items.Clear();
                        LstddlUni.Enabled = false;
                    }
                }
                else
                {
                    LstddlUni.Items.Clear();
                    LstddlUni.Enabled = false;
                }

                // The institute level is always rebuilt, including after the university list has
                // been cleared, so a stale lower selection cannot outlive a changed parent.
                MTTBindDepartment();
            
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
        }
    }

    /// <summary>
    /// Despite its name, this method fills the institute list (LstddlInst). It uses the selected
    /// universities together with the selected academic years and then calls MTTBindStream.
    /// </summary>
    protected void MTTBindDepartment()
    {
        try
        {
            if (LstddlUni.SelectedValue != null && !string.IsNullOrEmpty(LstddlUni.SelectedValue))
                {
                    // The university IDs are collected with the same ALL-expansion and "0,"
                    // stripping as the years. For example, ALL plus U1 with items 0, U1, U2
                    // becomes "U1,U2".
                    string UniId = string.Join(",", LstddlUni.Items.Cast<ListItem>()
                                                          .Where(i => i.Selected)
                                                          .Select(i => i.Value));

                    String[] UniNumbers = UniId.Split(',');
                    bool containsUniZero = UniNumbers.Any(number => number.Trim() == "0");

                    if (containsUniZero == true)
                    {
                        UniId = string.Join(",", LstddlUni.Items.Cast<ListItem>()
                                                    .Select(i => i.Value));

                    }

                    if (UniId.StartsWith("0,")) UniId = UniId.Substring(2).Trim();

                    // The years are read again from ListYear rather than passed in, so each binder
                    // depends only on the current state of the controls.
                    string AcademicId = string.Join(",", ListYear.Items.Cast<ListItem>()
                                                          .Where(i => i.Selected)
                                                          .Select(i => i.Value));

                    String[] YearNumbers = AcademicId.Split(',');
                    bool containsYearZero = YearNumbers.Any(number => number.Trim() == "0");

                    if (containsYearZero == true)
                    {
                        AcademicId = string.Join(",", ListYear.Items.Cast<ListItem>()
                                                    .Select(i => i.Value));

                    }

                    if (AcademicId.StartsWith("0,")) AcademicId = AcademicId.Substring(2);


                    // Only the university string decides whether to query. An empty year string is
                    // still sent as the @AcademicYear parameter.
                    if (UniId.Length > 0 && !string.IsNullOrEmpty(UniId))
                    {
                        List<SqlParameter> lstSqlParameter = new List<SqlParameter>();
                        lstSqlParameter.Add(new SqlParameter("@Flag", "MTTGetInstitute"));
                        lstSqlParameter.Add(new SqlParameter("@UniversityId", UniId));
                        lstSqlParameter.Add(new SqlParameter("@AcademicYear", AcademicId));
                        // The procedure receives the ID lists as single comma-separated strings
                        // and must split them itself.
                        DataTable dtInst = SqlHelper.ExecuteDataset(con, CommandType.StoredProcedure, "MELSARIXCampus..MasterDailyTimeTable", lstSqlParameter.ToArray()).Tables[0];
                        LstddlInst.DataSource = dtInst;
                        LstddlInst.DataTextField = "InstAlias";
                        LstddlInst.DataValueField = "InstituteId";
                        LstddlInst.DataBind();

                        
                        // This reopens the university dropdown, which is the list the user is
                        // presumably editing when this level is rebuilt.
                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), Guid.NewGuid().ToString(), "$('#ctl00_ContentPlaceHolder1_LstddlUni').trigger('chosen:open');", true);

                        if (dtInst.Rows.Count > 0)
                        {
                            LstddlInst.Items.Insert(0, new ListItem("ALL", "0"));
                            LstddlInst.Enabled = true;
                        }
                        else
                        {
                            LstddlInst.Items.Clear();
                            LstddlInst.Enabled = false;
                        }
                    }
                    else
                    {
                        LstddlInst.Items.Clear();
                        LstddlInst.Enabled = false;
                    }
                }
                else
                {
                    LstddlInst.Items.Clear();
                    LstddlInst.Enabled = false;
                }
                // Moves on to the stream level whether or not institutes were found.
                MTTBindStream();
            
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
        }
    }

    /// <summary>
    /// Fills the stream list from the selected institutes, universities and academic years, each
    /// expanded from ALL in the same way, and then calls MTTBindSem.
    /// </summary>
    protected void MTTBindStream()
    {
        try
        {
            if (LstddlInst.SelectedValue != null && !string.IsNullOrEmpty(LstddlInst.SelectedValue))
                {
                    string InstId = string.Join(",", LstddlInst.Items.Cast<ListItem>()
                                                          .Where(i => i.Selected)
                                                          .Select(i => i.Value));

                    String[] InstNumbers = InstId.Split(',');
                    bool containsInstZero = InstNumbers.Any(number => number.Trim() == "0");

                    if (containsInstZero == true)
                    {
                        InstId = string.Join(",", LstddlInst.Items.Cast<ListItem>()
                                                    .Select(i => i.Value));

                    }

                    if (InstId.StartsWith("0,")) InstId = InstId.Substring(2).Trim();


                    string UniId = string.Join(",", LstddlUni.Items.Cast<ListItem>()
                                                          .Where(i => i.Selected)
                                                          .Select(i => i.Value));

                    String[] UniNumbers = UniId.Split(',');
                    bool containsUniZero = UniNumbers.Any(number => number.Trim() == "0");

                    if (containsUniZero == true)
                    {
                        UniId = string.Join(",", LstddlUni.Items.Cast<ListItem>()
                                                    .Select(i => i.Value));

                    }

                    if (UniId.StartsWith("0,")) UniId = UniId.Substring(2).Trim();


                    string AcademicId = string.Join(",", ListYear.Items.Cast<ListItem>()
                                                          .Where(i => i.Selected)
                                                          .Select(i => i.Value));

                    String[] YearNumbers = AcademicId.Split(',');
                    bool containsYearZero = YearNumbers.Any(number => number.Trim() == "0");

                    if (containsYearZero == true)
                    {
                        AcademicId = string.Join(",", ListYear.Items.Cast<ListItem>()
                                                    .Select(i => i.Value));

                    }

                    if (AcademicId.StartsWith("0,")) AcademicId = AcademicId.Substring(2);

                  
                    // Only an empty institute string skips the query. The university and year
                    // strings are sent as they are, even if they are empty.
                    if (InstId.Length > 0)
                    {
                        List<SqlParameter> lstSqlParameter = new List<SqlParameter>();
                        lstSqlParameter.Add(new SqlParameter("@Flag", "MTTGetStream"));
                        lstSqlParameter.Add(new SqlParameter("@InstituteId", InstId));
                        lstSqlParameter.Add(new SqlParameter("@UniversityId", UniId));
                        lstSqlParameter.Add(new SqlParameter("@AcademicYear", AcademicId));
                        // StreamShortName is displayed and StreamID becomes the value that
                        // MTTBindSem and MTTBindClass read back.
                        DataTable dtStream = SqlHelper.ExecuteDataset(con, CommandType.StoredProcedure, "MELSARIXCampus..MasterDailyTimeTable", lstSqlParameter.ToArray()).Tables[0];
                        LstddlStream.DataSource = dtStream;
                        LstddlStream.DataTextField = "StreamShortName";
                        LstddlStream.DataValueField = "StreamID";
                        LstddlStream.DataBind();

                        // This reopens the institute dropdown on the client after the response.
                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), Guid.NewGuid().ToString(), "$('#ctl00_ContentPlaceHolder1_LstddlInst').trigger('chosen:open');", true);
                        
                        if (dtStream.Rows.Count > 0)
                        {
                            LstddlStream.Items.Insert(0, new ListItem("ALL", "0"));
                            LstddlStream.Enabled = true;
                        }
                        else
                        {
                            LstddlStream.Items.Clear();
                            LstddlStream.Enabled = false;
                        }
                    }
                    else
                    {
                        LstddlStream.Items.Clear();
                        LstddlStream.Enabled = false;
                    }
                }
                else
                {
                    LstddlStream.Items.Clear();
                    LstddlStream.Enabled = false;
                }

                // Moves on to the semester level whether or not streams were found.
                MTTBindSem();
            
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
        }
    }

    /// <summary>
    /// Fills the semester list from the selected streams and academic years, then calls
    /// MTTBindClass. Universities and institutes are not sent at this level.
    /// </summary>
    protected void MTTBindSem()
    {
        try
        {
            if (LstddlStream.SelectedValue != null && !string.IsNullOrEmpty(LstddlStream.SelectedValue))
            {
                // This inner try catches errors from the semester query, so MTTBindClass still
                // runs after a failure here. The outer handler only sees errors raised outside
                // this block.
                try
                {
                    string StreamId = string.Join(",", LstddlStream.Items.Cast<ListItem>()
                                                          .Where(i => i.Selected)
                                                          .Select(i => i.Value));

                    String[] StreamNumbers = StreamId.Split(',');
                    bool containsStreamZero = StreamNumbers.Any(number => number.Trim() == "0");

                    if (containsStreamZero == true)
                    {
                        StreamId = string.Join(",", LstddlStream.Items.Cast<ListItem>()
                                                    .Select(i => i.Value));

                    }

                    if (StreamId.StartsWith("0,")) StreamId = StreamId.Substring(2).Trim();

                    string AcademicId = string.Join(",", ListYear.Items.Cast<ListItem>()
                                                          .Where(i => i.Selected)
                                                          .Select(i => i.Value));

                    String[] YearNumbers = AcademicId.Split(',');
                    bool containsYearZero = YearNumbers.Any(number => number.Trim() == "0");

                    if (containsYearZero == true)
                    {
                        AcademicId = string.Join(",", ListYear.Items.Cast<ListItem>()
                                                    .Select(i => i.Value));

                    }

                    if (AcademicId.StartsWith("0,")) AcademicId = AcademicId.Substring(2);

                    // An empty stream string clears and disables the semester list without
                    // querying.
                    if (StreamId.Length > 0)
                    {
                        List<SqlParameter> lstSqlParameter = new List<SqlParameter>();
                        lstSqlParameter.Add(new SqlParameter("@Flag", "MTTGetSemester"));

                        lstSqlParameter.Add(new SqlParameter("@StreamID", StreamId));
                        lstSqlParameter.Add(new SqlParameter("@AcademicYear", AcademicId));
                        DataTable dtSem = SqlHelper.ExecuteDataset(con, CommandType.StoredProcedure, "MELSARIXCampus..MasterDailyTimeTable", lstSqlParameter.ToArray()).Tables[0];
                        LstddlSem.DataSource = dtSem;
                        LstddlSem.DataTextField = "SemesterName";
                        LstddlSem.DataValueField = "SemesterID";
                        LstddlSem.DataBind();


                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), Guid.NewGuid().ToString(), "$('#ctl00_ContentPlaceHolder1_LstddlStream').trigger('chosen:open');", true);
                        


                        // When semesters are found, "ALL" is added and the list is enabled.
                        if (dtSem.Rows.Count > 0)
                        {
                            LstddlSem.Items.Insert(0, new ListItem("ALL", "0"));
                            LstddlSem.Enabled = true;
                        }
                        else
                        {
                            // On an empty result the items are only cleared here, and the Enabled
                            // state of the list is left as it was.
                            LstddlSem.Items.Clear();
                        }
                    }
                    else
                    {
                        LstddlSem.Items.Clear();
                        LstddlSem.Enabled = false;
                    }
                }
                catch (Exception ex)
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
                }
            }
            else
            {
                LstddlSem.Items.Clear();
                LstddlSem.Enabled = false;
            };
            // Runs after both the bound and the cleared semester branches, so the class level is
            // always recomputed.
            MTTBindClass();
        
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
        }
    }

    /// <summary>
    /// Fills the class list from the selected semesters, academic years and streams, then calls
    /// MTTBindEmployee and MTTBindArea. These last two calls are made even when the class list ends
    /// up empty.
    /// </summary>
    protected void MTTBindClass()
    {
        try
        {
            // With no semester selected, the class list is cleared and disabled and no query is
            // made.
            if (LstddlSem.SelectedValue != null && !string.IsNullOrEmpty(LstddlSem.SelectedValue))
            {
                try
                {

                    string SemId = string.Join(",", LstddlSem.Items.Cast<ListItem>()
                                                          .Where(i => i.Selected)
                                                          .Select(i => i.Value));

                    String[] SemNumbers = SemId.Split(',');
                    bool containsSemZero = SemNumbers.Any(number => number.Trim() == "0");

                    if (containsSemZero == true)
                    {
                        SemId = string.Join(",", LstddlSem.Items.Cast<ListItem>()
                                                    .Select(i => i.Value));

                    }

                    if (SemId.StartsWith("0,")) SemId = SemId.Substring(2).Trim();

                    // The year and stream strings are built only after a non-empty semester string
                    // is confirmed, so no work is done for an empty selection.
                    if (SemId.Length > 0)
                    {


                        string AcademicId = string.Join(",", ListYear.Items.Cast<ListItem>()
                                                             .Where(i => i.Selected)
                                                             .Select(i => i.Value));

                        String[] YearNumbers = AcademicId.Split(',');
                        bool containsYearZero = YearNumbers.Any(number => number.Trim() == "0");

                        if (containsYearZero == true)
                        {
                            AcademicId = string.Join(",", ListYear.Items.Cast<ListItem>()
                                                        .Select(i => i.Value));

                        }

                        // Unlike the other binders, this one trims the year string after stripping
                        // the "0," prefix.
                        if (AcademicId.StartsWith("0,")) AcademicId = AcademicId.Substring(2).Trim();


                        string StreamId = string.Join(",", LstddlStream.Items.Cast<ListItem>()
                                                   .Where(i => i.Selected)
                                                   .Select(i => i.Value));

                        String[] StreamNumbers = StreamId.Split(',');
                        bool containsStreamZero = StreamNumbers.Any(number => number.Trim() == "0");

                        if (containsStreamZero == true)
                        {
                            StreamId = string.Join(",", LstddlStream.Items.Cast<ListItem>()
                                                        .Select(i => i.Value));

                        }

                        if (StreamId.StartsWith("0,")) StreamId = StreamId.Substring(2).Trim();


                        // Note the flag text "MTGetClass". It differs in prefix from the other
                        // flags and must match what the procedure expects.
                        SqlParameter[] lstSqlParameter = {
                                                                new SqlParameter("@Flag", "MTGetClass"),
                                                                new SqlParameter("@AcademicYear", AcademicId),
                                                                new SqlParameter("@StreamID", StreamId),
                                                                new SqlParameter("@SemesterId", SemId)
                                                            };

                        // ClassName is displayed and ClassID is used as the value.
                        DataTable dtClass = SqlHelper.ExecuteDataset(con, CommandType.StoredProcedure, "MELSARIXCampus..MasterDailyTimeTable", lstSqlParameter).Tables[0];
                        LstddlClass.DataSource = dtClass;
                        LstddlClass.DataTextField = "ClassName";
                        LstddlClass.DataValueField = "ClassID";
                        LstddlClass.DataBind();

                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), Guid.NewGuid().ToString(), "$('#ctl00_ContentPlaceHolder1_LstddlSem').trigger('chosen:open');", true);
                        

                        if (dtClass.Rows.Count > 0)
                        {
                            LstddlClass.Items.Insert(0, new ListItem("ALL", "0"));
                            LstddlClass.Enabled = true;
                        }
                        else
                        {
                            // As with semesters, an empty result only clears the items, and the
                            // empty-string branch below does the same.
                            LstddlClass.Items.Clear();
                        }
                    }
                    else
                    {
                        LstddlClass.Items.Clear();
                    }
                }
                catch (Exception ex)
                {
                    // A failure in the class query is shown as an alert here, and the employee and
                    // area binders still run afterwards.
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
                }
            }
            else
            {
                LstddlClass.Items.Clear();
                LstddlClass.Enabled = false;
            };
           

            // These calls end the cascade. They run whenever the code above did not throw outside
            // the inner try, even if the class list was just cleared.
            MTTBindEmployee();
            MTTBindArea();
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "script", "alert(" + HttpUtility.JavaScriptStringEncode(ex.Message, true) + " );", true);
        }
    }


}
