/*
 * Drives the timetable page through real HTTP postbacks with WebForm and checks the HTML each
 * response renders. Two helpers walk a fresh form down the cascading lists of each tab, one
 * postback per change, so each list is refilled before the next is chosen. Tests then change a
 * list, report type or date and assert on the options, panels, alerts or report parameters that
 * come back. Each test opens its own WebForm, so no cookie or field state carries between tests.
 */
using Xunit;

/// <summary>
/// The current page, DailyTimeTable.aspx, driven as a user drives it.
/// </summary>
public class CurrentPageTests
{
    const string Page = "DailyTimeTable.aspx";

    /// <summary>
    /// Each Change posts back, and the next list only has options after that postback, so these
    /// calls must stay in top-down order; Choose throws if a text is not offered. The report type,
    /// when given, is set before the year so the lists below are filled for that type.
    /// </summary>
    static async Task<WebForm> MasterDownToClass(string year = "2039-40", string reportType = null)
    {
        WebForm form = await WebForm.Open(Page);
        if (reportType != null)
        {
            await form.Change("ddlMTTReport", reportType);
        }
        await form.Change("ListYear", year);
        await form.Change("LstddlUni", "State University");
        await form.Change("LstddlInst", "Engineering");
        await form.Change("LstddlStream", "B.Tech CS");
        await form.Change("LstddlSem", "Semester 1");
        return form;
    }

    /// <summary>
    /// Opens the daily tab and types both date boxes into the pending fields. Clicking the to-date
    /// box then posts both dates in one postback, before the lists, which depend on the range, are
    /// chosen. Year and university are taken as ALL.
    /// </summary>
    static async Task<WebForm> DailyDownToClass()
    {
        WebForm form = await WebForm.Open(Page);
        await form.Click("LnkPnlDtt");
        form.Type("txtDFromDate", "07-11-2039 08:00");
        form.Type("txtDtodate", "13-11-2039 18:00");
        await form.Click("txtDtodate");
        await form.Change("DLstYear", "ALL");
        await form.Change("DLstddlUni", "ALL");
        await form.Change("DLstddlInst", "Engineering");
        await form.Change("DLstddlStream", "B.Tech CS");
        await form.Change("DLstddlSem", "Semester 1");
        return form;
    }

    [Fact]
    public async Task OpeningThePageShowsTheMasterTabWithBothYearLists()
    {
        WebForm form = await WebForm.Open(Page);

        Assert.Equal("tab-pane active", form.Attribute("MTT", "class"));
        Assert.Equal("active", form.Attribute("MasterTT", "class"));
        Assert.Equal("Master", form.Attribute("hdnTTType", "value"));
        Assert.Equal(new[] { "ALL", "2020-21", "2039-40", "2040-41" }, form.Texts("ListYear"));
        Assert.Equal(new[] { "ALL", "2039-40" }, form.Texts("DLstYear"));
        // The university list stays empty and disabled until a year is chosen.
        Assert.Empty(form.Texts("LstddlUni"));
        Assert.True(form.Disabled("LstddlUni"));
    }

    [Fact]
    public async Task TheTabsSwitchBetweenMasterAndDaily()
    {
        WebForm form = await WebForm.Open(Page);

        await form.Click("LnkPnlDtt");
        Assert.Equal("tab-pane active", form.Attribute("DTT", "class"));
        Assert.Equal("active", form.Attribute("DailyTT", "class"));
        Assert.Equal("tab-pane", form.Attribute("MTT", "class"));
        // The inactive tab's item renders without a class attribute, so Attribute returns null
        // rather than an empty string.
        Assert.Null(form.Attribute("MasterTT", "class"));
        Assert.Equal("Daily", form.Attribute("hdnTTType", "value"));

        await form.Click("LnkPnlMtt");
        Assert.Equal("tab-pane active", form.Attribute("MTT", "class"));
        Assert.Equal("tab-pane", form.Attribute("DTT", "class"));
        Assert.Null(form.Attribute("DailyTT", "class"));
        Assert.Equal("Master", form.Attribute("hdnTTType", "value"));
    }

    [Fact]
    public async Task MasterListsOfferOnlyWhatFitsTheChoicesAbove()
    {
        WebForm form = await WebForm.Open(Page);

        await form.Change("ListYear", "2020-21");
        Assert.Equal(new[] { "ALL", "City University" }, form.Texts("LstddlUni"));
        await form.Change("ListYear", "ALL");
        Assert.Equal(new[] { "ALL", "City University", "State University" }, form.Texts("LstddlUni"));

        form = await MasterDownToClass();
        Assert.Equal(new[] { "ALL", "CS-1A", "CS-1B" }, form.Texts("LstddlClass"));
        Assert.Equal(new[] { "ALL", "B.Tech CS", "B.Tech ME" }, form.Texts("LstddlStream"));
    }

    [Fact]
    public async Task ClearingAChoiceEmptiesAndDisablesTheListsBelow()
    {
        WebForm form = await MasterDownToClass();

        // Change with no texts posts the list with no value, which the page treats as clearing the
        // choice.
        await form.Change("LstddlUni");

        foreach (string list in new[] { "LstddlInst", "LstddlStream", "LstddlSem", "LstddlClass", "LstddlEmp" })
        {
            Assert.Empty(form.Texts(list));
            Assert.True(form.Disabled(list), list);
        }
        Assert.NotEmpty(form.Texts("LstddlUni"));
    }

    [Fact]
    public async Task EachMasterReportTypeShowsItsPanelsAndFillsTheirLists()
    {
        WebForm form = await MasterDownToClass();
        await form.Change("LstddlClass", "CS-1A");
        Assert.Equal(new[] { "ALL", "Asha Rao", "Ravi Kumar" }, form.Texts("LstddlEmp"));
        // Tag returns null for a control that is not rendered, so the area panel is absent for the
        // default report type.
        Assert.Null(form.Tag("TTarea"));

        await form.Change("ddlMTTReport", "Location Wise");

        Assert.Null(form.Tag("TTEmp"));
        Assert.Null(form.Tag("TTsub"));
        Assert.Equal(new[] { "ALL", "Lab A", "Room 101" }, form.Texts("LstArea"));
    }

    [Fact]
    public async Task MyTimeTableListsTheSignedInEmployeeAloneWithHisSubjects()
    {
        WebForm form = await MasterDownToClass(reportType: "My Time Table");
        await form.Change("LstddlClass", "ALL");

        // The single employee has no ALL before it and the list is disabled, so Read leaves it out
        // of later posts.
        Assert.Equal(new[] { "Ravi Kumar" }, form.Texts("LstddlEmp"));
        Assert.True(form.Disabled("LstddlEmp"));
        Assert.Equal(new[] { "ALL", "MATH1" }, form.Texts("Lstddlsub"));
    }

    [Fact]
    public async Task AClassGivesItsEmployeesAndAnEmployeeHisSubjects()
    {
        WebForm form = await MasterDownToClass();
        await form.Change("ddlMTTReport", "Subject Wise");
        await form.Change("LstddlClass", "CS-1B");
        Assert.Equal(new[] { "ALL", "Meera Iyer", "Ravi Kumar" }, form.Texts("LstddlEmp"));

        await form.Change("LstddlEmp", "Meera Iyer");

        Assert.Equal(new[] { "ALL", "DS" }, form.Texts("Lstddlsub"));
    }

    [Fact]
    public async Task TheDailyListsHoldOnlyTheRowsBetweenTheTwoDates()
    {
        WebForm form = await DailyDownToClass();
        Assert.Equal(new[] { "ALL", "CS-1A", "CS-1B" }, form.Texts("DLstddlClass"));
        await form.Change("DLstddlClass", "CS-1B");
        Assert.Equal(new[] { "ALL", "Meera Iyer", "Ravi Kumar" }, form.Texts("DLstddlEmp"));

        // Date text without a time part is accepted. The click posts the new range, and the lists
        // from year down are chosen again so they refill for it.
        form.Type("txtDFromDate", "08-11-2039");
        form.Type("txtDtodate", "08-11-2039");
        await form.Click("txtDtodate");
        await form.Change("DLstYear", "ALL");
        await form.Change("DLstddlUni", "ALL");
        await form.Change("DLstddlInst", "ALL");

        Assert.Equal(new[] { "ALL", "B.Tech CS" }, form.Texts("DLstddlStream"));
    }

    [Fact]
    public async Task ClearingTheFromDateAsksForIt()
    {
        WebForm form = await DailyDownToClass();

        // An empty string replaces the typed date, and clicking the box posts it with the box as
        // event target.
        form.Type("txtDFromDate", "");
        await form.Click("txtDFromDate");

        Assert.Contains("swal('Alert','Please select From date!!!','error')", form.Html);
    }

    [Fact]
    public async Task DailyClassAndEmployeeChoicesFollowTheDailyReportType()
    {
        WebForm form = await DailyDownToClass();
        await form.Change("ddlDTTReport", "Subject Wise");
        await form.Change("DLstddlClass", "CS-1A");
        await form.Change("DLstddlEmp", "Asha Rao");
        Assert.Equal(new[] { "ALL", "DS" }, form.Texts("DLstddlsub"));

        await form.Change("ddlDTTReport", "Location Wise");
        Assert.Null(form.Tag("DEmp"));
        Assert.Equal(new[] { "ALL", "Lab A", "Room 101" }, form.Texts("DLstddlArea"));

        await form.Change("ddlDTTReport", "My Time Table");
        Assert.Null(form.Tag("DEmp"));
        Assert.Null(form.Tag("DSub"));
        Assert.Null(form.Tag("DArea"));
    }

    [Fact]
    public async Task MasterPrintStopsAtTheFirstEmptyList()
    {
        WebForm form = await WebForm.Open(Page);
        // With nothing chosen, the year is the first check to fail, so its alert is the one
        // expected.
        await form.Press("btnPrint");
        Assert.Contains("swal('Alert','Select Academic Year.','info')", form.Html);

        form = await MasterDownToClass();
        await form.Press("btnPrint");
        // Every list down to semester is set but class is left empty, so the class alert appears
        // and no report path is rendered.
        Assert.Contains("swal('Alert','Please Select Class','info')", form.Html);
        Assert.DoesNotContain("report-path", form.Html);
    }

    [Fact]
    public async Task MasterPrintShowsTheServerReportWithAllExpanded()
    {
        // Year and employee are left at ALL. The expected parameters show ALL sent as comma-joined
        // ids rather than the word itself: ListYear has three entries after ALL, and AcademicYear
        // carries three ids.
        WebForm form = await MasterDownToClass("ALL", "Subject Wise");
        await form.Change("LstddlClass", "CS-1A");
        await form.Change("LstddlEmp", "ALL");
        // Choose only sets the subject in the pending fields; the print postback carries it.
        form.Choose("Lstddlsub", "DS");

        await form.Press("btnPrint");

        // The report path appears inside a span, and its parameters appear as two-cell table rows,
        // which ReportParameters reads.
        Assert.Contains("<span class=\"report-path\">/MELSARIXCampusReports/CentralTimeTableMasterSubjectWise</span>", form.Html);
        Assert.Equal(new Dictionary<string, string>
        {
            ["AcademicYear"] = "1,2,3", ["StreamId"] = "1", ["SemesterId"] = "1", ["ClassId"] = "1", ["EmpCode"] = "E101,E103,E102", ["SubjectId"] = "1"
        }, ReportParameters(form));
    }

    [Fact]
    public async Task DailyPrintSendsTheDateRange()
    {
        WebForm form = await DailyDownToClass();
        await form.Change("DLstddlClass", "CS-1A");
        form.Choose("DLstddlEmp", "Asha Rao");

        await form.Press("btnPrint");

        // The trailing < pins the path to the end of the span, so a longer report name sharing
        // this prefix would not match.
        Assert.Contains("/MELSARIXCampusReports/TimeTableDailyEmpWise<", form.Html);
        Dictionary<string, string> parameters = ReportParameters(form);
        Assert.Equal("E101", parameters["EmpCode"]);
        // No area was chosen, so the area parameter is expected as 0.
        Assert.Equal("0", parameters["AreaId"]);
        // The helper types the dates as day-month-year with a time; they arrive as year-month-day
        // with the time dropped.
        Assert.Equal("2039-11-07", parameters["FromDate"]);
        Assert.Equal("2039-11-13", parameters["ToDate"]);
    }

    [Fact]
    public async Task DailyPrintOfMyTimeTableSendsTheSignedInEmployee()
    {
        WebForm form = await DailyDownToClass();
        await form.Change("ddlDTTReport", "My Time Table");
        await form.Change("DLstddlClass", "CS-1A");

        await form.Press("btnPrint");

        Assert.Contains("/MELSARIXCampusReports/DailyTimeTableEmpWise<", form.Html);
        Dictionary<string, string> parameters = ReportParameters(form);
        // No employee was chosen, yet an employee code is sent. The year ALL from DailyDownToClass
        // is sent as one id, matching DLstYear's one entry after ALL.
        Assert.Equal("E102", parameters["EmpCode"]);
        Assert.Equal("2", parameters["AcademicYear"]);
        Assert.Equal("2039-11-07", parameters["FromDate"]);
    }

    /// <summary>
    /// Maps each two-cell table row of the response to a name and a value. A repeated name makes
    /// ToDictionary throw, and cells that contain markup are not matched.
    /// </summary>
    static Dictionary<string, string> ReportParameters(WebForm form)
    {
        return System.Text.RegularExpressions.Regex.Matches(form.Html, "<tr><td>([^<]*)</td><td>([^<]*)</td></tr>").ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
    }
}
