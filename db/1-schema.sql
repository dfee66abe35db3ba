-- The timetable databases: WelbeNia (web.config's connection string) holds the tables and the
-- procedures; MELSARIXCampus holds a MasterDailyTimeTable that passes its calls on to WelbeNia.
DROP DATABASE IF EXISTS WelbeNia;
DROP DATABASE IF EXISTS MELSARIXCampus;
CREATE DATABASE WelbeNia;
CREATE DATABASE MELSARIXCampus;
CREATE USER IF NOT EXISTS 'timetable'@'localhost' IDENTIFIED BY 'timetable';
GRANT ALL ON WelbeNia.* TO 'timetable'@'localhost';
GRANT ALL ON MELSARIXCampus.* TO 'timetable'@'localhost';

USE WelbeNia;

CREATE TABLE tblAcademicYear (Id INT PRIMARY KEY, Year VARCHAR(20), Status INT);
CREATE TABLE University (UniversityID INT PRIMARY KEY, University VARCHAR(100));
-- The institutes.
CREATE TABLE Department (ID INT PRIMARY KEY, UniversityID INT, Name VARCHAR(100), IsAcademic VARCHAR(20), Active INT);
CREATE TABLE Stream (StreamID INT PRIMARY KEY, InstituteId INT, StreamShortName VARCHAR(50));
CREATE TABLE Semester (SemesterID INT PRIMARY KEY, StreamID INT, SemesterName VARCHAR(50));
CREATE TABLE Class (ClassID INT PRIMARY KEY, SemesterID INT, ClassName VARCHAR(50));
CREATE TABLE Employee (Empcode VARCHAR(20) PRIMARY KEY, EmpName VARCHAR(100));
CREATE TABLE Subject (SubjectID INT PRIMARY KEY, SubjectShortName VARCHAR(50), SubjectName VARCHAR(100));
CREATE TABLE Area (AreaId INT PRIMARY KEY, AreaDetails VARCHAR(100), AreaType VARCHAR(50));
CREATE TABLE MasterTimeTable (Id INT AUTO_INCREMENT PRIMARY KEY, AcademicYear INT, ClassID INT, Day VARCHAR(10), Slot INT, SubjectID INT, Empcode VARCHAR(20), AreaId INT);
CREATE TABLE DailyTimeTable (Id INT AUTO_INCREMENT PRIMARY KEY, TTDate DATE, ClassID INT, Slot INT, SubjectID INT, Empcode VARCHAR(20), AreaId INT);

CREATE VIEW vClass AS
SELECT c.ClassID, c.ClassName, s.SemesterID, s.SemesterName, st.StreamID, st.StreamShortName,
       d.ID AS InstituteId, d.Name AS InstAlias, u.UniversityID, u.University
FROM Class c
JOIN Semester s ON s.SemesterID = c.SemesterID
JOIN Stream st ON st.StreamID = s.StreamID
JOIN Department d ON d.ID = st.InstituteId
JOIN University u ON u.UniversityID = d.UniversityID;

CREATE VIEW vMasterTimeTable AS
SELECT m.AcademicYear, y.Year AS AcademicYearPrint, m.Day, m.Slot, c.*, m.SubjectID, sb.SubjectShortName, sb.SubjectName,
       m.Empcode, e.EmpName, m.AreaId, a.AreaDetails, a.AreaType
FROM MasterTimeTable m
JOIN tblAcademicYear y ON y.Id = m.AcademicYear
JOIN vClass c ON c.ClassID = m.ClassID
JOIN Subject sb ON sb.SubjectID = m.SubjectID
JOIN Employee e ON e.Empcode = m.Empcode
JOIN Area a ON a.AreaId = m.AreaId;

-- A daily row belongs to the academic year that runs from 1 June of its first year.
CREATE VIEW vDailyTimeTable AS
SELECT y.Id AS AcademicYear, y.Year AS AcademicYearPrint, t.TTDate, t.Slot, c.*, t.SubjectID, sb.SubjectShortName, sb.SubjectName,
       t.Empcode, e.EmpName, t.AreaId, a.AreaDetails, a.AreaType
FROM DailyTimeTable t
JOIN tblAcademicYear y ON t.TTDate >= CONCAT(LEFT(y.Year, 4), '-06-01') AND t.TTDate < CONCAT(LEFT(y.Year, 4) + 1, '-06-01')
JOIN vClass c ON c.ClassID = t.ClassID
JOIN Subject sb ON sb.SubjectID = t.SubjectID
JOIN Employee e ON e.Empcode = t.Empcode
JOIN Area a ON a.AreaId = t.AreaId;
