-- A small sample campus. The academic years from 2039-40 on lie ahead; 2020-21 is past, and year 4
-- is the one under way (from June) on the day the data is loaded.
USE WelbeNia;

INSERT INTO tblAcademicYear VALUES (1, '2020-21', 1), (2, '2039-40', 1), (3, '2040-41', 1);
INSERT INTO tblAcademicYear SELECT 4, CONCAT(y, '-', RIGHT(y + 1, 2)), 1 FROM (SELECT YEAR(CURDATE() - INTERVAL 5 MONTH) AS y) d;
INSERT INTO University VALUES (1, 'State University'), (2, 'City University');
INSERT INTO Department VALUES (1, 1, 'Engineering', 'Academic', 1), (2, 1, 'Science', 'Academic', 1), (3, 2, 'Commerce', 'Academic', 1), (4, 2, 'Arts', 'Academic', 1);
INSERT INTO Stream VALUES (1, 1, 'B.Tech CS'), (2, 1, 'B.Tech ME'), (3, 2, 'B.Sc Physics'), (4, 3, 'B.Com'), (5, 4, 'BA English');
INSERT INTO Semester VALUES (1, 1, 'Semester 1'), (2, 1, 'Semester 3'), (3, 2, 'Semester 1'), (4, 3, 'Semester 1'), (5, 4, 'Semester 2'), (6, 5, 'Semester 2');
INSERT INTO Class VALUES (1, 1, 'CS-1A'), (2, 1, 'CS-1B'), (3, 2, 'CS-3A'), (4, 3, 'ME-1A'), (5, 4, 'PHY-1A'), (6, 5, 'COM-2A'), (7, 6, 'ENG-2A');
INSERT INTO Employee VALUES ('E101', 'Asha Rao'), ('E102', 'Ravi Kumar'), ('E103', 'Meera Iyer'), ('E104', 'John Mathew'), ('E105', 'Farah Khan'), ('E106', 'Vikram Singh');
INSERT INTO Subject VALUES (1, 'DS', 'Data Structures'), (2, 'MATH1', 'Engineering Mathematics'), (3, 'OS', 'Operating Systems'), (4, 'THERMO', 'Thermodynamics'),
    (5, 'MECH', 'Mechanics'), (6, 'ACC', 'Accountancy'), (7, 'ECO', 'Economics'), (8, 'LIT', 'English Literature');
INSERT INTO Area VALUES (1, 'Room 101', 'Classroom'), (2, 'Room 102', 'Classroom'), (3, 'Lab A', 'Laboratory'), (4, 'Hall 1', 'Lecture Hall'), (5, 'Room 201', 'Classroom');

INSERT INTO MasterTimeTable (AcademicYear, ClassID, Day, Slot, SubjectID, Empcode, AreaId) VALUES
    (2, 1, 'Monday', 1, 1, 'E101', 1), (2, 1, 'Monday', 2, 2, 'E102', 1), (2, 1, 'Tuesday', 1, 1, 'E101', 3),
    (2, 2, 'Monday', 1, 2, 'E102', 2), (2, 2, 'Tuesday', 2, 1, 'E103', 3),
    (2, 3, 'Wednesday', 1, 3, 'E103', 3),
    (2, 4, 'Monday', 3, 4, 'E104', 4), (2, 4, 'Thursday', 1, 2, 'E102', 4),
    (2, 5, 'Friday', 1, 5, 'E104', 2),
    (2, 6, 'Monday', 1, 6, 'E105', 5),
    (3, 1, 'Monday', 1, 1, 'E103', 1), (3, 6, 'Tuesday', 2, 7, 'E105', 5), (3, 7, 'Wednesday', 1, 8, 'E106', 5),
    (1, 6, 'Monday', 1, 7, 'E105', 5), (1, 7, 'Friday', 2, 8, 'E106', 5);

-- Three weeks of daily rows from 7 November 2039 following the 2039-40 master timetable, and one
-- substitution.
INSERT INTO DailyTimeTable (TTDate, ClassID, Slot, SubjectID, Empcode, AreaId)
SELECT d.TTDate, m.ClassID, m.Slot, m.SubjectID, m.Empcode, m.AreaId
FROM MasterTimeTable m
JOIN (SELECT DATE '2039-11-07' + INTERVAL seq DAY AS TTDate FROM seq_0_to_20) d ON DAYNAME(d.TTDate) = m.Day
WHERE m.AcademicYear = 2
ORDER BY d.TTDate, m.ClassID, m.Slot;
INSERT INTO DailyTimeTable (TTDate, ClassID, Slot, SubjectID, Empcode, AreaId) VALUES ('2039-11-22', 6, 2, 7, 'E106', 5);
