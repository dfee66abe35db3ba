/*
 * Builds and shows a timetable report from a remote report server when the print button is
 * clicked. A hidden field picks the Master or Daily branch, and a dropdown in that branch picks
 * the report type. Each branch checks its list boxes in a fixed order and stops at the first
 * missing choice with a client-side alert. It then turns each list box's selection into a
 * comma-separated value string, points ReportViewer1 at a report path, and sends the named
 * parameters. Any exception raised along the way is shown to the user as a browser alert.
 */
using Microsoft.Reporting.WebForms;
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class DailyTimeTable : System.Web.UI.Page
{
    /// <summary>
    /// Only the hidden field hdnTTType decides which block runs: "Master" uses the List* controls
    /// with ddlMTTReport, and "Daily" uses the DLst* controls with ddlDTTReport. With any other
    /// value, the method resets the viewer and does nothing else. Every path that reaches the
    /// report server sets its connection, report path and parameters after a fresh Reset, then
    /// calls Refresh to render.
    /// </summary>
    protected void btnPrint_Click(object sender, EventArgs e)
    {
        // Every call to the report server and to the configuration settings runs inside this try.
        // A missing app setting, a bad server URL or a rejected parameter ends up in the single
        // catch at the bottom instead of breaking the page.
        try
        {
            // The viewer is reset before validation runs. If a check below returns early, the
            // viewer no longer keeps the settings of the report shown on an earlier click.
            ReportViewer1.Reset();
            ReportViewer1.ServerReport.Refresh();

            // Master timetable branch. The checks run as one else-if chain, so only the first
            // missing choice is reported. The report-type checks are reached only once year,
            // university, institute, stream, semester and class all have a selection.
            if (hdnTTType.Value == "Master")
            {
                if (string.IsNullOrEmpty(ListYear.SelectedValue))
                {
                    // A ListControl's SelectedValue is an empty string when no item is selected.
                    // This check therefore means that no academic year is chosen at all. The
                    // registered script runs swal on the client after the postback, and the return
                    // skips all report work.
                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "info", "swal('Alert','Select Academic Year.','info')", true);
                    return;
                }
                else if (string.IsNullOrEmpty(LstddlUni.SelectedValue))
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "info", "swal('Alert','Please Select University','info')", true);
                    return;
                }
                else if (string.IsNullOrEmpty(LstddlInst.SelectedValue))
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "info", "swal('Alert','Please Select Institute','info')", true);
                    return;
                }
                else if (string.IsNullOrEmpty(LstddlStream.SelectedValue))
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "info", "swal('Alert','Please Select Stream','info')", true);
                    return;
                }
                else if (string.IsNullOrEmpty(LstddlSem.SelectedValue))
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "info", "swal('Alert','Please Select Semester','info')", true);
                    return;
                }
                else if (string.IsNullOrEmpty(LstddlClass.SelectedValue))
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "info", "swal('Alert','Please Select Class','info')", true);
                    return;
                }
                else if (ddlMTTReport.SelectedValue == "Employee Wise")
                {
                    if (string.IsNullOrEmpty(LstddlEmp.SelectedValue))
                    {
                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "info", "swal('Alert','Please Select Employee','info')", true);
                        return;

                    }
                }
                else if (ddlMTTReport.SelectedValue == "Location Wise")
                {
                    if (string.IsNullOrEmpty(LstArea.SelectedValue))
                    {
                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "info", "swal('Alert','Please Select Area','info')", true);
                        return;

                    }
                }
                else if (ddlMTTReport.SelectedValue == "Subject Wise")
                {
                    if (string.IsNullOrEmpty(LstddlEmp.SelectedValue))
                    {
                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "info", "swal('Alert','Please Select Employee','info')", true);
                        return;
                    }
                    else if (string.IsNullOrEmpty(Lstddlsub.SelectedValue))
                    {
                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "info", "swal('Alert','Please Select Subject','info')", true);
                        return;

                    }
                }
                // Each list box below goes through the same steps. The code joins the selected
                // values, expands to every item's value if "0" was among them, then drops a
                // leading "0,". Example: items 0,5,7 with 0 selected gives "0", then "0,5,7", then
                // "5,7". Selecting 5 and 7 gives "5,7", which is left unchanged.
                string SelectedYears = string.Join(",", ListYear.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                // With nothing selected, the join gives "", and Split returns a single empty
                // entry, so zeroYearExists stays false.
                string[] Years = SelectedYears.Split(',');
                bool zeroYearExists = Years.Any(number => number.Trim() == "0");

                if (zeroYearExists)
                {
                    SelectedYears = string.Join(",", ListYear.Items.Cast<ListItem>().Select(i => i.Value));
                }
                // Only a "0" at the very start is removed. If the list holds "0" as its only item
                // and it is selected, the result stays "0". A "0" that is not the first item stays
                // inside the joined string.
                if (SelectedYears.StartsWith("0,"))
                {
                    SelectedYears = SelectedYears.Substring(2).Trim();
                }
                // Stream follows the same rule. Validation has already made sure at least one
                // stream is selected, so the string is never empty here.
                string SelectedStream = string.Join(",", LstddlStream.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                string[] SelectedStreams = SelectedStream.Split(',');
                bool zeroStreamExists = SelectedStreams.Any(number => number.Trim() == "0");

                if (zeroStreamExists)
                {
                    SelectedStream = string.Join(",", LstddlStream.Items.Cast<ListItem>().Select(i => i.Value));
                }
                if (SelectedStream.StartsWith("0,"))
                {
                    SelectedStream = SelectedStream.Substring(2).Trim();
                }
                string SelectedSemesters = string.Join(",", LstddlSem.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                string[] Semesters = SelectedSemesters.Split(',');
                bool zeroSemExists = Semesters.Any(number => number.Trim() == "0");

                if (zeroSemExists)
                {
                    SelectedSemesters = string.Join(",", LstddlSem.Items.Cast<ListItem>().Select(i => i.Value));

                }
                if (SelectedSemesters.StartsWith("0,"))
                {
                    SelectedSemesters = SelectedSemesters.Substring(2).Trim();
                }
                // Subject may have no selection in every report type except Subject Wise. The
                // empty result is replaced by "0" just below, so the report always gets a value.
                string SelectedSubjects = string.Join(",", Lstddlsub.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                string[] Subjects = SelectedSubjects.Split(',');
                bool zeroSubExists = Subjects.Any(number => number.Trim() == "0");

                if (zeroSubExists)
                {
                    SelectedSubjects = string.Join(",", Lstddlsub.Items.Cast<ListItem>().Select(i => i.Value));
                }
                if (SelectedSubjects.StartsWith("0,"))
                {
                    // Unlike the other lists, this Substring result is not trimmed.
                    SelectedSubjects = SelectedSubjects.Substring(2);
                }
                // "0" stands in for "no subject" when the list had nothing selected. Example: no
                // subject picked gives "" after the join, which becomes "0".
                SelectedSubjects = SelectedSubjects == "" ? "0" : SelectedSubjects;

                string SelectedClasses = string.Join(",", LstddlClass.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                string[] Classes = SelectedClasses.Split(',');
                bool zeroClassExists = Classes.Any(number => number.Trim() == "0");

                if (zeroClassExists)
                {
                    // Trim here applies to the whole joined string, so it only removes spaces at
                    // its two ends.
                    SelectedClasses = string.Join(",", LstddlClass.Items.Cast<ListItem>().Select(i => i.Value)).Trim();
                }
                if (SelectedClasses.StartsWith("0,"))
                {
                    SelectedClasses = SelectedClasses.Substring(2).Trim();
                }
                // Employees are not defaulted in this branch, so SelectedEmps can stay "" when no
                // employee is selected. Employee Wise and Subject Wise cannot reach this point
                // that way, because their checks above return first.
                string SelectedEmps = string.Join(",", LstddlEmp.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                string[] EmpValues = SelectedEmps.Split(',');
                bool zeroEmpExists = EmpValues.Any(number => number.Trim() == "0");

                if (zeroEmpExists)
                {
                    SelectedEmps = string.Join(",", LstddlEmp.Items.Cast<ListItem>().Select(i => i.Value));
                }
                if (SelectedEmps.StartsWith("0,"))
                {
                    SelectedEmps = SelectedEmps.Substring(2).Trim();
                }
                // Area is needed only for Location Wise. In every other case an empty selection
                // falls back to "0" just below.
                string SelectedAreas = string.Join(",", LstArea.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                string[] Areas = SelectedAreas.Split(',');
                bool zeroAreaExists = Areas.Any(number => number.Trim() == "0");

                if (zeroAreaExists)
                {
                    SelectedAreas = string.Join(",", LstArea.Items.Cast<ListItem>().Select(i => i.Value));
                }
                if (SelectedAreas.StartsWith("0,"))
                {
                    SelectedAreas = SelectedAreas.Substring(2).Trim();
                }
                SelectedAreas = SelectedAreas == "" ? "0" : SelectedAreas;

                // Six slots, filled by whichever report-type branch matches below. The first four
                // always carry AcademicYear, StreamId, SemesterId and ClassId in that order, while
                // the last two change by report type. My Time Table replaces the array with one of
                // five slots.
                ReportParameter[] param = new ReportParameter[6];

                // Reset clears the control again, so the server URL and credentials must be set
                // after it and before ReportPath and SetParameters. Each value comes from
                // appSettings. If a key is missing, the indexer returns null and ToString throws,
                // which the catch turns into an alert.
                ReportViewer1.Reset();
                ReportViewer1.ServerReport.ReportServerUrl = new Uri(ConfigurationManager.AppSettings["ReportServerAddress"].ToString());
                // The report server user name and password come from configuration, and the third
                // argument passes an empty string.
                ReportViewer1.ServerReport.ReportServerCredentials = new CustomReportCredentials(ConfigurationManager.AppSettings["ReportServerUserName"].ToString(), ConfigurationManager.AppSettings["ReportServerPassword"].ToString(), "");


                if (ddlMTTReport.SelectedValue == "Employee Wise")
                {
                    // The report name is appended directly to the configured folder value, so that
                    // value has to end with the path separator the server expects.
                    ReportViewer1.ServerReport.ReportPath = ConfigurationManager.AppSettings["MELSARIXCampusReports"].ToString() + "CentralTimeTableMasterEmpWise";

                    param[0] = new ReportParameter("AcademicYear", SelectedYears);
                    param[1] = new ReportParameter("StreamId", SelectedStream);
                    param[2] = new ReportParameter("SemesterId", SelectedSemesters);
                    param[3] = new ReportParameter("ClassId", SelectedClasses);
                    param[4] = new ReportParameter("EmpCode", SelectedEmps);
                    param[5] = new ReportParameter("SubjectId", SelectedSubjects);
                }
                else if (ddlMTTReport.SelectedValue == "Location Wise")
                {
                    // Location Wise sends AreaId in the sixth slot instead of SubjectId, and sends
                    // EmpCode as the literal "0" whatever the employee list holds.
                    ReportViewer1.ServerReport.ReportPath = ConfigurationManager.AppSettings["MELSARIXCampusReports"].ToString() + "CentralTimeTableMasterLocationWise";

                    param[0] = new ReportParameter("AcademicYear", SelectedYears);
                    param[1] = new ReportParameter("StreamId", SelectedStream);
                    param[2] = new ReportParameter("SemesterId", SelectedSemesters);
                    param[3] = new ReportParameter("ClassId", SelectedClasses);
                    param[4] = new ReportParameter("EmpCode", "0");
                    param[5] = new ReportParameter("AreaId", SelectedAreas);
                }
                else if (ddlMTTReport.SelectedValue == "Stream Wise")
                {
                    // Stream Wise sends SubjectId as the literal "0", while it passes the employee
                    // string as built above.
                    ReportViewer1.ServerReport.ReportPath = ConfigurationManager.AppSettings["MELSARIXCampusReports"].ToString() + "CentralTimeTableMasterStreamWise";

                    param[0] = new ReportParameter("AcademicYear", SelectedYears);
                    param[1] = new ReportParameter("StreamId", SelectedStream);
                    param[2] = new ReportParameter("SemesterId", SelectedSemesters);
                    param[3] = new ReportParameter("ClassId", SelectedClasses);
                    param[4] = new ReportParameter("EmpCode", SelectedEmps);
                    param[5] = new ReportParameter("SubjectId", "0");
                }
                else if (ddlMTTReport.SelectedValue == "Subject Wise")
                {
                    ReportViewer1.ServerReport.ReportPath = ConfigurationManager.AppSettings["MELSARIXCampusReports"].ToString() + "CentralTimeTableMasterSubjectWise";

                    param[0] = new ReportParameter("AcademicYear", SelectedYears);
                    param[1] = new ReportParameter("StreamId", SelectedStream);
                    param[2] = new ReportParameter("SemesterId", SelectedSemesters);
                    param[3] = new ReportParameter("ClassId", SelectedClasses);
                    param[4] = new ReportParameter("EmpCode", SelectedEmps);
                    param[5] = new ReportParameter("SubjectId", SelectedSubjects);
                }
                else if (ddlMTTReport.SelectedValue == "My Time Table")
                {
                    // My Time Table targets a different report with five parameters. AcademicYear
                    // and SemTypeID are sent as empty strings, QueryID is fixed at "1", and
                    // EmpCode comes from the employee list.
                    param = new ReportParameter[5];
                    ReportViewer1.ServerReport.ReportPath = ConfigurationManager.AppSettings["MELSARIXCampusReports"].ToString() + "MasterTimeTableEmpWise";

                    param[0] = new ReportParameter("EmpCode", SelectedEmps);
                    param[1] = new ReportParameter("AcademicYear", string.Empty);
                    param[2] = new ReportParameter("SemTypeID", string.Empty);
                    param[3] = new ReportParameter("QueryID", "1");
                    param[4] = new ReportParameter("SubjectId", SelectedSubjects);
                }

                // SetParameters sends the whole array to the server report. Refresh then asks the
                // viewer to render it with those values.
                ReportViewer1.ServerReport.SetParameters(param);
                ReportViewer1.ServerReport.Refresh();
            }
            else if (hdnTTType.Value == "Daily")
            {
                if (string.IsNullOrEmpty(DLstYear.SelectedValue))
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "info", "swal('Alert','Please Select Academic Year','info')", true);
                    return;
                }
                else if (string.IsNullOrEmpty(DLstddlUni.SelectedValue))
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "info", "swal('Alert','Please Select University','info')", true);
                    return;
                }
                else if (string.IsNullOrEmpty(DLstddlInst.SelectedValue))
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "info", "swal('Alert','Please Select Institute','info')", true);
                    return;
                }
                else if (string.IsNullOrEmpty(DLstddlStream.SelectedValue))
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "info", "swal('Alert','Please Select Stream','info')", true);
                    return;
                }
                else if (string.IsNullOrEmpty(DLstddlSem.SelectedValue))
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "info", "swal('Alert','Please Select Semester','info')", true);
                    return;
                }
                else if (string.IsNullOrEmpty(DLstddlClass.SelectedValue))
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "info", "swal('Alert','Please Select Class','info')", true);
                    return;
                }
                else if (ddlDTTReport.SelectedValue == "Employee Wise")
                {
                    if (string.IsNullOrEmpty(DLstddlEmp.SelectedValue))
                    {
                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "info", "swal('Alert','Please Select Employee','info')", true);
                        return;

                    }
                }
                else if (ddlDTTReport.SelectedValue == "Location Wise")
                {
                    if (string.IsNullOrEmpty(DLstddlArea.SelectedValue))
                    {
                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "info", "swal('Alert','Please Select Area','info')", true);
                        return;

                    }
                }
                else if (ddlDTTReport.SelectedValue == "Subject Wise")
                {
                    if (string.IsNullOrEmpty(DLstddlEmp.SelectedValue))
                    {
                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "info", "swal('Alert','Please Select Employee','info')", true);
                        return;
                    }
                    else if (string.IsNullOrEmpty(DLstddlsub.SelectedValue))
                    {
                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "info", "swal('Alert','Please Select Subject','info')", true);
                        return;

                    }
                }
                // The same expand-on-"0" and strip-leading-"0," steps as the Master branch,
                // applied to the DLst* lists.
                string SelectedYears = string.Join(",", DLstYear.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                string[] Years = SelectedYears.Split(',');
                bool zeroYearExists = Years.Any(number => number.Trim() == "0");

                if (zeroYearExists)
                {
                    SelectedYears = string.Join(",", DLstYear.Items.Cast<ListItem>().Select(i => i.Value));
                }
                if (SelectedYears.StartsWith("0,"))
                {
                    SelectedYears = SelectedYears.Substring(2).Trim();
                }
                string SelectedStream = string.Join(",", DLstddlStream.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                string[] SelectedStreams = SelectedStream.Split(',');
                bool zeroStreamExists = SelectedStreams.Any(number => number.Trim() == "0");

                if (zeroStreamExists)
                {
                    SelectedStream = string.Join(",", DLstddlStream.Items.Cast<ListItem>().Select(i => i.Value));
                }
                if (SelectedStream.StartsWith("0,"))
                {
                    SelectedStream = SelectedStream.Substring(2).Trim();
                }
                string SelectedSemesters = string.Join(",", DLstddlSem.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                string[] Semesters = SelectedSemesters.Split(',');
                bool zeroSemExists = Semesters.Any(number => number.Trim() == "0");

                if (zeroSemExists)
                {
                    SelectedSemesters = string.Join(",", DLstddlSem.Items.Cast<ListItem>().Select(i => i.Value));

                }
                if (SelectedSemesters.StartsWith("0,"))
                {
                    SelectedSemesters = SelectedSemesters.Substring(2).Trim();
                }
                string SelectedSubjects = string.Join(",", DLstddlsub.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                string[] Subjects = SelectedSubjects.Split(',');
                bool zeroSubExists = Subjects.Any(number => number.Trim() == "0");

                if (zeroSubExists)
                {
                    SelectedSubjects = string.Join(",", DLstddlsub.Items.Cast<ListItem>().Select(i => i.Value));
                }
                if (SelectedSubjects.StartsWith("0,"))
                {
                    SelectedSubjects = SelectedSubjects.Substring(2);
                }
                // An empty subject selection becomes "0", as in the Master branch.
                SelectedSubjects = SelectedSubjects == "" ? "0" : SelectedSubjects;

                string SelectedClasses = string.Join(",", DLstddlClass.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
                string[] Classes = SelectedClasses.Split(',');
                bool zeroClassExists = Classes.Any(number => number.Trim() == "0");

                if (zeroClassExists)
                {
                    SelectedClasses = string.Join(",", DLstddlClass.Items.Cast<ListItem>().Select(i => i.Value)).Trim();
                }
                if (SelectedClasses.StartsWith("0,"))
                {
                    SelectedClasses = SelectedClasses.Substring(2).Trim();
                }
                string SelectedEmps = string.Join(",", DLstddlEmp.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                string[] EmpValues = SelectedEmps.Split(',');
                bool zeroEmpExists = EmpValues.Any(number => number.Trim() == "0");

                if (zeroEmpExists)
                {
                    SelectedEmps = string.Join(",", DLstddlEmp.Items.Cast<ListItem>().Select(i => i.Value));
                }
                if (SelectedEmps.StartsWith("0,"))
                {
                    SelectedEmps = SelectedEmps.Substring(2).Trim();
                }
                // Unlike the Master branch, the daily branch also turns an empty employee
                // selection into "0". Example: Stream Wise with no employee picked sends EmpCode
                // "0" instead of "".
                SelectedEmps = SelectedEmps == "" ? "0" : SelectedEmps;
                string SelectedAreas = string.Join(",", DLstddlArea.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));

                string[] Areas = SelectedAreas.Split(',');
                bool zeroAreaExists = Areas.Any(number => number.Trim() == "0");

                if (zeroAreaExists)
                {
                    SelectedAreas = string.Join(",", DLstddlArea.Items.Cast<ListItem>().Select(i => i.Value));
                }
                if (SelectedAreas.StartsWith("0,"))
                {
                    SelectedAreas = SelectedAreas.Substring(2).Trim();
                }
                SelectedAreas = SelectedAreas == "" ? "0" : SelectedAreas;

                // Eight slots. Each of the four list-based report types fills slots 0 to 5 with
                // the same names in the same order, and the shared code after the branches fills
                // slots 6 and 7 with FromDate and ToDate.
                ReportParameter[] param = new ReportParameter[8];

                ReportViewer1.Reset();
                ReportViewer1.ServerReport.ReportServerUrl = new Uri(ConfigurationManager.AppSettings["ReportServerAddress"].ToString());
                ReportViewer1.ServerReport.ReportServerCredentials = new CustomReportCredentials(ConfigurationManager.AppSettings["ReportServerUserName"].ToString(), ConfigurationManager.AppSettings["ReportServerPassword"].ToString(), "");


                // All four list-based daily reports send an identical set of six parameters. Only
                // the report path differs between them.
                if (ddlDTTReport.SelectedValue == "Employee Wise")
                {
                    ReportViewer1.ServerReport.ReportPath = ConfigurationManager.AppSettings["MELSARIXCampusReports"].ToString() + "TimeTableDailyEmpWise";

                    param[0] = new ReportParameter("EmpCode", SelectedEmps);
                    param[1] = new ReportParameter("AreaId", SelectedAreas);
                    param[2] = new ReportParameter("SubjectID", SelectedSubjects);
                    param[3] = new ReportParameter("StreamId", SelectedStream);
                    param[4] = new ReportParameter("SemesterId", SelectedSemesters);
                    param[5] = new ReportParameter("ClassId", SelectedClasses);
                }
                else if (ddlDTTReport.SelectedValue == "Location Wise")
                {
                    ReportViewer1.ServerReport.ReportPath = ConfigurationManager.AppSettings["MELSARIXCampusReports"].ToString() + "TimeTableDailyLocationWise";

                    param[0] = new ReportParameter("EmpCode", SelectedEmps);
                    param[1] = new ReportParameter("AreaId", SelectedAreas);
                    param[2] = new ReportParameter("SubjectID", SelectedSubjects);
                    param[3] = new ReportParameter("StreamId", SelectedStream);
                    param[4] = new ReportParameter("SemesterId", SelectedSemesters);
                    param[5] = new ReportParameter("ClassId", SelectedClasses);
                }
                else if (ddlDTTReport.SelectedValue == "Stream Wise")
                {
                    ReportViewer1.ServerReport.ReportPath = ConfigurationManager.AppSettings["MELSARIXCampusReports"].ToString() + "TimeTableDailyStreamWise";

                    param[0] = new ReportParameter("EmpCode", SelectedEmps);
                    param[1] = new ReportParameter("AreaId", SelectedAreas);
                    param[2] = new ReportParameter("SubjectID", SelectedSubjects);
                    param[3] = new ReportParameter("StreamId", SelectedStream);
                    param[4] = new ReportParameter("SemesterId", SelectedSemesters);
                    param[5] = new ReportParameter("ClassId", SelectedClasses);
                }
                else if (ddlDTTReport.SelectedValue == "Subject Wise")
                {
                    ReportViewer1.ServerReport.ReportPath = ConfigurationManager.AppSettings["MELSARIXCampusReports"].ToString() + "TimeTableDailySubjectWise";

                    param[0] = new ReportParameter("EmpCode", SelectedEmps);
                    param[1] = new ReportParameter("AreaId", SelectedAreas);
                    param[2] = new ReportParameter("SubjectID", SelectedSubjects);
                    param[3] = new ReportParameter("StreamId", SelectedStream);
                    param[4] = new ReportParameter("SemesterId", SelectedSemesters);
                    param[5] = new ReportParameter("ClassId", SelectedClasses);
                }
                else if (ddlDTTReport.SelectedValue == "My Time Table")
                {
                    // Getdate runs before FromDate and ToDate are read into the parameters below.
                    Getdate();

                    // This report takes six parameters. EmpCode comes from Session["EmpCode"]
                    // rather than from the employee list, so a session without that entry throws
                    // and lands in the catch. SemTypeID is given the semester string.
                    param = new ReportParameter[6];
                    ReportViewer1.ServerReport.ReportPath = ConfigurationManager.AppSettings["MELSARIXCampusReports"].ToString() + "DailyTimeTableEmpWise";
                    param[0] = new ReportParameter("EmpCode", Session["EmpCode"].ToString());
                    param[1] = new ReportParameter("AcademicYear", SelectedYears);
                    param[2] = new ReportParameter("SemTypeID", SelectedSemesters);
                    param[3] = new ReportParameter("FromDate", FromDate);
                    param[4] = new ReportParameter("ToDate", ToDate);
                    param[5] = new ReportParameter("QueryID", "1");


                    ReportViewer1.ServerReport.SetParameters(param);
                    ReportViewer1.ServerReport.Refresh();
                    // The early return is needed because this array has only six slots. Falling
                    // through to the shared date block would write param[6] and throw an
                    // IndexOutOfRangeException.
                    return;
                }
                // Shared tail for the four list-based daily reports. The dates are taken once here
                // and placed in the last two slots before the parameters are sent.
                Getdate();
                param[6] = new ReportParameter("FromDate", FromDate);
                param[7] = new ReportParameter("ToDate", ToDate);
                ReportViewer1.ServerReport.SetParameters(param);

                ReportViewer1.ServerReport.Refresh();
            }
        }
        catch (Exception ex)
        {
            // JavaScriptStringEncode escapes quotes and line breaks in the exception message, so
            // the message cannot end the alert string early. This path uses the key "script" and a
            // plain alert, while the validation messages use swal.
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "script", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');", true);
        }
    }

}
