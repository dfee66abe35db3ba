-- The stored procedures the pages call. Id lists arrive as comma-separated text.
USE WelbeNia;
DELIMITER //

-- Whether a value fits a choice: NULL, an empty text, 'Null' and a list holding -1 mean every
-- value; otherwise the value must be in the comma-separated list.
CREATE FUNCTION Fits(v VARCHAR(100), choice TEXT) RETURNS INT DETERMINISTIC
RETURN choice IS NULL OR TRIM(choice) IN ('', 'Null') OR FIND_IN_SET('-1', choice) > 0 OR FIND_IN_SET(v, choice) > 0//

-- A date box's text ("dd-MM-yyyy", "M/d/yyyy" or "yyyy-MM-dd", a time after a space ignored).
CREATE FUNCTION DayOf(d VARCHAR(50)) RETURNS DATE DETERMINISTIC
RETURN CASE
    WHEN TRIM(d) REGEXP '^[0-9]{1,2}-[0-9]{1,2}-[0-9]{4}' THEN STR_TO_DATE(SUBSTRING_INDEX(TRIM(d), ' ', 1), '%d-%m-%Y')
    WHEN TRIM(d) REGEXP '^[0-9]{1,2}/[0-9]{1,2}/[0-9]{4}' THEN STR_TO_DATE(SUBSTRING_INDEX(TRIM(d), ' ', 1), '%m/%d/%Y')
    WHEN TRIM(d) REGEXP '^[0-9]{4}-[0-9]{1,2}-[0-9]{1,2}' THEN STR_TO_DATE(SUBSTRING_INDEX(TRIM(d), ' ', 1), '%Y-%m-%d')
    END//

-- The current page's lists. Each flag returns what fits every choice passed: MTT flags from the
-- master timetable, DTT flags from the daily timetable between Fdate and Tdate ('1900-01-01' sets
-- no bound).
CREATE PROCEDURE MasterDailyTimeTable(IN Flag VARCHAR(50), IN AcademicYear TEXT, IN UniversityId TEXT, IN InstituteId TEXT, IN StreamID TEXT,
    IN SemesterId TEXT, IN ClassId TEXT, IN Empcode TEXT, IN Fdate VARCHAR(50), IN Tdate VARCHAR(50))
BEGIN
    DROP TEMPORARY TABLE IF EXISTS tt;
    IF Flag LIKE 'MT%' THEN
        CREATE TEMPORARY TABLE tt AS
        SELECT * FROM vMasterTimeTable v
        WHERE Fits(v.AcademicYear, AcademicYear) AND Fits(v.UniversityID, UniversityId) AND Fits(v.InstituteId, InstituteId) AND Fits(v.StreamID, StreamID)
          AND Fits(v.SemesterID, SemesterId) AND Fits(v.ClassID, ClassId) AND Fits(v.Empcode, Empcode);
    ELSE
        CREATE TEMPORARY TABLE tt AS
        SELECT * FROM vDailyTimeTable v
        WHERE Fits(v.AcademicYear, AcademicYear) AND Fits(v.UniversityID, UniversityId) AND Fits(v.InstituteId, InstituteId) AND Fits(v.StreamID, StreamID)
          AND Fits(v.SemesterID, SemesterId) AND Fits(v.ClassID, ClassId) AND Fits(v.Empcode, Empcode)
          AND (IFNULL(Fdate, '1900-01-01') = '1900-01-01' OR v.TTDate >= Fdate)
          AND (IFNULL(Tdate, '1900-01-01') = '1900-01-01' OR v.TTDate <= Tdate);
    END IF;

    CASE
    WHEN Flag IN ('MTTGetAcademicYear', 'DTTGetAcademicYear') THEN
        SELECT DISTINCT t.AcademicYear, t.AcademicYearPrint FROM tt t ORDER BY t.AcademicYearPrint;
    WHEN Flag = 'MTTGetUinversity' THEN
        SELECT DISTINCT t.UniversityID, t.University FROM tt t ORDER BY t.University;
    WHEN Flag = 'DTTGetUinversity' THEN
        SELECT DISTINCT t.UniversityID AS UniversityId, t.University FROM tt t ORDER BY t.University;
    WHEN Flag IN ('MTTGetInstitute', 'DTTGetInstitute') THEN
        SELECT DISTINCT t.InstituteId, t.InstAlias FROM tt t ORDER BY t.InstAlias;
    WHEN Flag IN ('MTTGetStream', 'DTTGetStream') THEN
        SELECT DISTINCT t.StreamID, t.StreamShortName FROM tt t ORDER BY t.StreamShortName;
    WHEN Flag IN ('MTTGetSemester', 'DTTGetSemester') THEN
        SELECT DISTINCT t.SemesterID, t.SemesterName FROM tt t ORDER BY t.SemesterName, t.SemesterID;
    WHEN Flag IN ('MTGetClass', 'DTTGetClass') THEN
        SELECT DISTINCT t.ClassID, t.ClassName FROM tt t ORDER BY t.ClassName;
    WHEN Flag IN ('MTTGetEmployee', 'DTTGetEmployees') THEN
        SELECT DISTINCT t.Empcode, t.EmpName FROM tt t ORDER BY t.EmpName;
    WHEN Flag IN ('MTTGetSubject', 'DTTGetSubject') THEN
        SELECT DISTINCT t.SubjectID, t.SubjectShortName FROM tt t ORDER BY t.SubjectShortName;
    WHEN Flag IN ('MTTGetArea', 'DTTGetArea') THEN
        SELECT DISTINCT t.AreaId, t.AreaDetails FROM tt t ORDER BY t.AreaDetails;
    END CASE;
    DROP TEMPORARY TABLE tt;
END//

-- The earlier page's lists and report rows. A call that passes EmployeeId is a Print call and
-- gets the timetable rows (the daily ones when it passes FromDate). Lists come with a blank item
-- first. Mode 2 gives institutes, or subjects once ClassId is passed; mode 3 programs, or
-- employees once CourseId is passed; mode 5 semesters, or classes once SemType is passed.
-- Semesters are known by their name.
CREATE PROCEDURE ProcTimeTable(IN SelectionMode VARCHAR(10), IN AcademicYear TEXT, IN LevelId TEXT, IN FacultyId TEXT, IN CourseId TEXT,
    IN SemType TEXT, IN ClassId TEXT, IN EmployeeId TEXT, IN AreaId TEXT, IN FromDate VARCHAR(50), IN ToDate VARCHAR(50))
BEGIN
    IF EmployeeId IS NOT NULL AND FromDate IS NULL THEN
        SELECT v.AcademicYearPrint, v.Day, v.Slot, v.ClassName, v.SubjectShortName, v.EmpName, v.AreaDetails
        FROM vMasterTimeTable v
        WHERE Fits(v.AcademicYear, AcademicYear) AND Fits(v.UniversityID, LevelId) AND Fits(v.InstituteId, FacultyId) AND Fits(v.StreamID, CourseId)
          AND Fits(v.SemesterName, SemType) AND Fits(v.ClassID, ClassId) AND Fits(v.Empcode, EmployeeId) AND Fits(v.AreaId, AreaId)
        ORDER BY v.ClassName, FIELD(v.Day, 'Monday', 'Tuesday', 'Wednesday', 'Thursday', 'Friday', 'Saturday'), v.Slot;
    ELSEIF EmployeeId IS NOT NULL THEN
        SELECT DATE_FORMAT(v.TTDate, '%d-%m-%Y') AS TTDate, v.Slot, v.ClassName, v.SubjectShortName, v.EmpName, v.AreaDetails
        FROM vDailyTimeTable v
        WHERE Fits(v.AcademicYear, AcademicYear) AND Fits(v.UniversityID, LevelId) AND Fits(v.InstituteId, FacultyId) AND Fits(v.StreamID, CourseId)
          AND Fits(v.SemesterName, SemType) AND Fits(v.ClassID, ClassId) AND Fits(v.Empcode, EmployeeId) AND Fits(v.AreaId, AreaId)
          AND (DayOf(FromDate) IS NULL OR v.TTDate >= DayOf(FromDate)) AND (DayOf(ToDate) IS NULL OR v.TTDate <= DayOf(ToDate))
        ORDER BY v.TTDate, v.ClassName, v.Slot;
    ELSEIF SelectionMode = '1' THEN
        SELECT '' AS ID, '' AS Name UNION SELECT u.UniversityID, u.University FROM University u ORDER BY Name;
    ELSEIF SelectionMode = '2' AND ClassId IS NULL THEN
        SELECT '' AS ID, '' AS Name UNION SELECT d.ID, d.Name FROM Department d WHERE Fits(d.UniversityID, LevelId) AND d.Active = 1 ORDER BY Name;
    ELSEIF SelectionMode = '2' THEN
        SELECT '' AS ID, '' AS Name, '' AS ClassName, '' AS SubjectName
        UNION SELECT v.SubjectID, v.SubjectShortName, v.ClassName, v.SubjectName FROM vMasterTimeTable v
        WHERE Fits(v.AcademicYear, AcademicYear) AND Fits(v.UniversityID, LevelId) AND Fits(v.InstituteId, FacultyId) AND Fits(v.StreamID, CourseId)
          AND Fits(v.SemesterName, SemType) AND Fits(v.ClassID, ClassId)
        ORDER BY Name, ClassName;
    ELSEIF SelectionMode = '3' AND CourseId IS NULL THEN
        SELECT '' AS ID, '' AS Name UNION SELECT s.StreamID, s.StreamShortName FROM Stream s WHERE Fits(s.InstituteId, FacultyId) ORDER BY Name;
    ELSEIF SelectionMode IN ('3', '4') THEN
        SELECT '' AS ID, '' AS Name, '' AS Kind, '' AS Empcode
        UNION SELECT v.Empcode, v.EmpName, 'Master', v.Empcode FROM vMasterTimeTable v
        WHERE SelectionMode = '3' AND Fits(v.AcademicYear, AcademicYear) AND Fits(v.UniversityID, LevelId) AND Fits(v.InstituteId, FacultyId)
          AND Fits(v.StreamID, CourseId) AND Fits(v.SemesterName, SemType) AND Fits(v.ClassID, ClassId)
        UNION SELECT v.Empcode, v.EmpName, 'Daily', v.Empcode FROM vDailyTimeTable v
        WHERE SelectionMode = '4' AND Fits(v.AcademicYear, AcademicYear) AND Fits(v.UniversityID, LevelId) AND Fits(v.InstituteId, FacultyId)
          AND Fits(v.StreamID, CourseId) AND Fits(v.SemesterName, SemType) AND Fits(v.ClassID, ClassId)
        ORDER BY Name;
    ELSEIF SelectionMode = '5' AND SemType IS NULL THEN
        SELECT '' AS ID, '' AS Name UNION SELECT v.SemesterName, v.SemesterName FROM vClass v
        WHERE Fits(v.UniversityID, LevelId) AND Fits(v.InstituteId, FacultyId) AND Fits(v.StreamID, CourseId) ORDER BY Name;
    ELSEIF SelectionMode = '5' THEN
        SELECT '' AS ID, '' AS Name UNION SELECT v.ClassID, v.ClassName FROM vClass v
        WHERE Fits(v.UniversityID, LevelId) AND Fits(v.InstituteId, FacultyId) AND Fits(v.StreamID, CourseId) AND Fits(v.SemesterName, SemType) ORDER BY Name;
    ELSEIF SelectionMode = '10' THEN
        SELECT '' AS ID, '' AS Name, '' AS ClassName, '' AS AreaType
        UNION SELECT DISTINCT v.AreaId, v.AreaDetails, '', v.AreaType FROM vMasterTimeTable v
        WHERE Fits(v.UniversityID, LevelId) AND Fits(v.InstituteId, FacultyId) AND Fits(v.StreamID, CourseId) AND Fits(v.SemesterName, SemType) AND Fits(v.ClassID, ClassId)
        ORDER BY Name;
    END IF;
END//

DELIMITER ;

USE MELSARIXCampus;
DELIMITER //
CREATE PROCEDURE MasterDailyTimeTable(IN Flag VARCHAR(50), IN AcademicYear TEXT, IN UniversityId TEXT, IN InstituteId TEXT, IN StreamID TEXT,
    IN SemesterId TEXT, IN ClassId TEXT, IN Empcode TEXT, IN Fdate VARCHAR(50), IN Tdate VARCHAR(50))
BEGIN
    CALL WelbeNia.MasterDailyTimeTable(Flag, AcademicYear, UniversityId, InstituteId, StreamID, SemesterId, ClassId, Empcode, Fdate, Tdate);
END//
DELIMITER ;
