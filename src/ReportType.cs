/// <summary>
/// The earlier page's report types; each value is the value of its item in the report dropdowns.
/// </summary>
public enum ReportType
{
    TTSlotStructure = 1,
    TTAvailableSlot,
    TTAllocationReport,
    TTViewStructure,
    TTAreadetail,
    TTSubjectReport,
    Employeecount,
    TTExcessAreareport,
    EmployeeWorkload,
    TTEmployeeReport,
    Lessonmasterreport,
    TTListingAreaWise,
    TTListingProgramWise,
    TTListingFacultyWise,
    Teacherentryreport
}
