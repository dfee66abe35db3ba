/*
 * Drives the earlier timetable page over HTTP with WebForm, checking tab panels, cascading lists
 * and the PDF that printing downloads. DownToClass picks the tab and report type, then walks the
 * lists from year to semester, each change a postback that refills the next list. Printing returns
 * a PDF rather than HTML, so WebForm keeps the previous Html and PdfText reads the raw Body
 * instead.
 */
using System.Text;
using Xunit;

/// <summary>
/// The earlier page, DailyTimeTablePdf.aspx, driven as a user drives it.
/// </summary>
public class EarlierPageTests
{
    const string Page = "DailyTimeTablePdf.aspx";

    /// <summary>
    /// The report type is chosen first because the year list stays empty until one is set. The
    /// daily tab is opened only when the daily report list is passed.
    /// </summary>
    static async Task<WebForm> DownToClass(string reportList, string reportType)
    {
        WebForm form = await WebForm.Open(Page);
        if (reportList == "ddlDTTReport")
        {
            await form.Click("LnkPnlDtt");
        }
        await form.Change(reportList, reportType);
        await form.Change("DLstYear", "2039-40");
        await form.Change("DLstddlUni", "State University");
        await form.Change("DLstddlInst", "Engineering");
        await form.Change("DLstddlStream", "B.Tech CS");
        await form.Change("DLstddlSem", "Semester 1");
        return form;
    }

    /// <summary>
    /// Latin-1 maps each byte to one character, so binary PDF content decodes without loss, and
    /// text drawn with Tj can be searched as plain strings. The end-marker check asserts that the
    /// document arrived whole.
    /// </summary>
    static string PdfText(WebForm form)
    {
        Assert.Equal("application/pdf", form.Response.Content.Headers.ContentType.MediaType);
        string pdf = Encoding.Latin1.GetString(form.Body);
        Assert.EndsWith("%%EOF\n", pdf);
        return pdf;
    }

    [Fact]
    public async Task TheTabsShowTheReportTypeOrTheDateBoxes()
    {
        WebForm form = await WebForm.Open(Page);

        await form.Click("LnkPnlDtt");
        Assert.Equal("2", form.Attribute("hdnTTType", "value"));
        Assert.Equal("height:auto;display:none", form.Attribute("ReportType", "style"));
        Assert.NotNull(form.Tag("txtDFromDate"));
        Assert.NotNull(form.Tag("btnShowToDt"));

        await form.Click("LnkPnlMtt");
        Assert.Equal("1", form.Attribute("hdnTTType", "value"));
        Assert.Equal("height:auto;display:block", form.Attribute("ReportType", "style"));
        Assert.Null(form.Tag("txtDFromDate"));
        Assert.Null(form.Tag("btnShowFromDt"));
        // On the master tab the year list stays empty until a report type is chosen.
        Assert.Empty(form.Texts("DLstYear"));
    }

    [Fact]
    public async Task AReportTypeFillsTheYearsNotYetOver()
    {
        WebForm form = await WebForm.Open(Page);

        await form.Change("ddlMTTReport", "Select");
        await form.Change("ddlMTTReport", "Available Slots");

        // The expected last entry is the year of the moment five months before now, a dash, then
        // the next year modulo 100; 2030 gives 2030-31. From January to May this lands on the
        // previous calendar year.
        int current = DateTime.Now.AddMonths(-5).Year;
        Assert.Equal(new[] { "2039-40", "2040-41", current + "-" + (current + 1) % 100 }, form.Texts("DLstYear"));
    }

    [Fact]
    public async Task TheFiltersCascadeDownToClassesEmployeesAndSubjects()
    {
        WebForm form = await DownToClass("ddlMTTReport", "Time Table Slot Structure");
        // An all-entry text and a blank option come before the real programs, so blank texts are
        // expected.
        Assert.Equal(new[] { "All Programs", "", "B.Tech CS", "B.Tech ME" }, form.Texts("DLstddlStream"));
        Assert.Equal(new[] { "", "CS-1A", "CS-1B" }, form.Texts("DLstddlClass"));
        await form.Change("DLstddlClass", "CS-1B");
        Assert.Equal(new[] { "", "Meera Iyer", "Ravi Kumar" }, form.Texts("DLstddlEmp"));
        // Option texts follow name(kind); the first option has both parts blank and shows as ().
        Assert.Equal(new[] { "()", "Lab A(Laboratory)", "Room 102(Classroom)" }, form.Texts("DLstddlsub"));

        // Switching the report type refills the same list with subjects. Switching back shows the
        // employee panel again with its employees, without choosing the lists again.
        await form.Change("ddlMTTReport", "Available Slots");
        Assert.Equal(new[] { "()", "DS(Data Structures)", "MATH1(Engineering Mathematics)" }, form.Texts("DLstddlsub"));
        await form.Change("ddlMTTReport", "Time Table Slot Structure");
        Assert.Equal("height:auto;display:block", form.Attribute("DEmp", "style"));
        Assert.Equal(new[] { "", "Meera Iyer", "Ravi Kumar" }, form.Texts("DLstddlEmp"));
    }

    [Fact]
    public async Task TheMasterListsCascadeFromTheBoundYears()
    {
        WebForm form = await WebForm.Open(Page);
        await form.Change("ListYear", "2039-40");
        await form.Change("LstddlUni", "City University");
        Assert.Equal(new[] { "All Faculty", "", "Arts", "Commerce" }, form.Texts("LstddlInst"));
        await form.Change("LstddlInst", "Commerce");
        await form.Change("LstddlStream", "B.Com");
        await form.Change("LstddlSem", "Semester 2");

        Assert.Equal(new[] { "", "COM-2A" }, form.Texts("LstddlClass"));
        Assert.Equal(new[] { "", "Farah Khan" }, form.Texts("LstddlEmp"));
        Assert.Equal(new[] { "()", "Room 201(Classroom)" }, form.Texts("LstArea"));
    }

    [Fact]
    public async Task ACalendarButtonOpensThePickerOnItsBox()
    {
        WebForm form = await WebForm.Open(Page);
        await form.Click("LnkPnlDtt");

        await form.Press("btnShowToDt");

        // The returned script names the text box by its client id, which is the underscore form of
        // the posted field name.
        Assert.Contains("setCalenderDateTime('ctl00_ContentPlaceHolder1_txtDtodate'); $('#ctl00_ContentPlaceHolder1_txtDtodate').datetimepicker('show');", form.Html);
    }

    [Fact]
    public async Task MasterPrintDownloadsThePdfOfTheChosenReport()
    {
        // A print with only the report type chosen still returns a PDF, with the area header shown
        // as dashes.
        WebForm early = await WebForm.Open(Page);
        await early.Change("ddlMTTReport", "Available Slots");
        await early.Press("btnPrint");
        Assert.Contains("(AreaName: ---) Tj", PdfText(early));

        WebForm form = await DownToClass("ddlMTTReport", "Available Slots");
        await form.Change("DLstddlClass", "CS-1A");
        form.Choose("DLstddlEmp", "Asha Rao");
        form.Choose("DLstddlsub", "Lab A(Laboratory)");

        await form.Press("btnPrint");

        string pdf = PdfText(form);
        Assert.Equal("attachment; filename=2.pdf", form.Response.Content.Headers.ContentDisposition.ToString());
        Assert.StartsWith("%PDF-1.4", pdf);
        // PDF literal strings escape parentheses with a backslash, so the option text is expected
        // with its parentheses escaped.
        Assert.Contains(@"(SubArea: Lab A\(Laboratory\)) Tj", pdf);
        Assert.DoesNotContain("Room 101) Tj", pdf);
        Assert.Contains("(rptTTAvailableSlot) Tj", pdf);
        Assert.Contains("(AreaName: 2039-40-State University-Engineering-B.Tech CS) Tj", pdf);
        Assert.Contains("(ClassNSem: Semester 1-CS-1A) Tj", pdf);
        Assert.Contains("(Emp: Asha Rao) Tj", pdf);
        Assert.Contains("(2039-40 | Tuesday | 1 | CS-1A | DS | Asha Rao | Lab A) Tj", pdf);
        Assert.DoesNotContain("Ravi Kumar |", pdf);
    }

    [Fact]
    public async Task DailyPrintListsTheRowsBetweenTheDates()
    {
        WebForm form = await DownToClass("ddlDTTReport", "Program Wise Listing");
        // The dates are only typed, not posted; the print postback carries them with the other
        // fields.
        form.Type("txtDFromDate", "08-11-2039 00:00");
        form.Type("txtDtodate", "14-11-2039 00:00");

        await form.Press("btnPrint");

        string pdf = PdfText(form);
        Assert.Equal("attachment; filename=13.pdf", form.Response.Content.Headers.ContentDisposition.ToString());
        Assert.Contains("(RptProgramWiseListingStructure) Tj", pdf);
        Assert.Contains("(BGValue: Daily Time Table) Tj", pdf);
        Assert.Contains("(14-11-2039 | 1 | CS-1B | MATH1 | Ravi Kumar | Room 102) Tj", pdf);
        // A day just outside each end of the range must not appear in any row.
        Assert.DoesNotContain("07-11-2039", pdf);
        Assert.DoesNotContain("15-11-2039", pdf);
    }
}
