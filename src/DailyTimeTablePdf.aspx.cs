using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ExportToPDF;
using Microsoft.Reporting.WebForms;
using System.IO;
using System.Data.SqlClient;
using CReposit;

public partial class DailyTimeTablePdf : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    #region MASTER TIMETABLE
    /// <summary>
    /// Switches to master mode. hdnTTType "1" sends btnPrint_Click down its master branch, and
    /// hiding btnShowFromDt is how Tt_Area later recognises master mode. The DLst chain is emptied
    /// so that no selection from the other tab carries over.
    /// </summary>
    protected void LnkPnlMtt_Click(object sender, EventArgs e)
    {
        hdnTTType.Value = "1";
        ReportType.Attributes.Add("style", "height:auto;display:block");
        DailyTT.Attributes.Add("style", "height:auto;display:inline");
        MasterTT.Attributes.Add("style", "height:auto;display:inline");
        DLstYear.Items.Clear();
        DLstddlUni.Items.Clear();
        DLstddlInst.Items.Clear();
        DLstddlStream.Items.Clear();
        DLstddlSem.Items.Clear();
        DLstddlClass.Items.Clear();
        // For LstArea only the selection is cleared; its items stay, whereas Lstddlsub loses its
        // items.
        LstArea.SelectedIndex = -1;
        Lstddlsub.Items.Clear();
        DLstddlEmp.Items.Clear();
        btnShowFromDt.Visible = false;
        btnShowToDt.Visible =false;
        txtDFromDate.Visible = false;
        txtDtodate.Visible = false;
        ddlMTTReport.SelectedIndex = 0;

    }
    #endregion
    /// <summary>
    /// The master report choice decides which extra list is prepared. Index 0 only refills the
    /// years; index 1 fills the employee list through Tt_Emp; index 2 fills the subject list
    /// through Tt_Area. Reset runs last in every case, so the area, subject and DTT panels end
    /// hidden even when Tt_Emp or Tt_Area has just shown DTT.
    /// </summary>
    protected void ddlMTTReport_SelectedIndexChanged(object sender, EventArgs e)
    {
        switch (ddlMTTReport.SelectedIndex)
        {
            case 0:
               
                FillYear();
                Reset();

                break;

            case 1:
                FillYear();
                Tt_Emp(DLstYear,DLstddlUni, DLstddlInst, DLstddlStream ,DLstddlSem ,DLstddlClass,DLstddlEmp, DEmp, DTT);
                
                Reset();

                break;


            case 2:
                FillYear();
                Tt_Area(DLstYear,DLstddlUni, DLstddlInst, DLstddlStream, DLstddlSem, DLstddlClass, DLstddlsub, DArea, DSub, DTT);
               
                Reset();

                break;


        }
    }


    /// <summary>
    /// Fills DLstYear with the active academic years whose one-year window starting on 1 June has
    /// not yet ended. The query sorts by ID descending and the loop walks the rows from last to
    /// first. An expired row clears every item added so far. Example: a Year of "2023-24" gives
    /// 2023-06-01, plus one year is 2024-06-01; after that date the row counts as expired. Each
    /// Year must begin with a four-digit year, or Substring or ToDateTime throws.
    /// </summary>
    public void FillYear()
    {
        int i = 0;
        DateTime Dt = System.DateTime.Now;
        DataTable dt = CClass.GetDatatable("Select Convert(Varchar(100),Id)As ID,Year Year from tblAcademicYear where Status=1 Order By ID Desc");
        for (i = dt.Rows.Count - 1; i >= 0; i--)
        {
        if (((Convert.ToDateTime(dt.Rows[i]["Year"].ToString().Substring(0, 4) + "-06-01").AddYears(1))) < Dt)
            {
                DLstYear.Items.Clear();

            }
            else
                {
                    if (DLstYear.Items.Contains(new ListItem(dt.Rows[i]["Year"].ToString())) == false)
                    {
                        // The year text becomes the item's display text, and the row's ID, set on
                        // the next line, becomes its value. The ID is what later reaches
                        // ProcTimeTable as @AcademicYear.
                        DLstYear.Items.Add(dt.Rows[i]["Year"].ToString());
                        DLstYear.Items[DLstYear.Items.Count - 1].Value = dt.Rows[i]["ID"].ToString();
                    }
                }
        }




       
    }

   

   


    #region selectedIndex Change DailyTimeTable
    /// <summary>
    /// Switches to daily mode: hdnTTType "2" and visible date controls. The visible btnShowFromDt
    /// makes Tt_Area take its daily branch. Both report dropdowns go back to their first entry and
    /// the DLst chain is emptied.
    /// </summary>
    protected void LnkPnlDtt_Click(object sender, EventArgs e)
    {
        
        btnShowFromDt.Visible = true;
        btnShowToDt.Visible = true;
        txtDFromDate.Visible = true;
        txtDtodate.Visible = true;
        hdnTTType.Value = "2";
        ReportType.Attributes.Add("style", "height:auto;display:none");
        MasterTT.Attributes.Add("style", "height:auto;display:none");
        DailyTT.Attributes.Add("style", "height:auto;display:inline");
        ddlDTTReport.SelectedIndex = 0;
        ddlMTTReport.SelectedIndex = 0;
        LstArea.SelectedIndex = -1;
        Lstddlsub.Items.Clear();
        DLstddlEmp.Items.Clear();
        DLstYear.Items.Clear();
        DLstddlUni.Items.Clear();
        DLstddlInst.Items.Clear();
        DLstddlStream.Items.Clear();
        DLstddlSem.Items.Clear();
        DLstddlClass.Items.Clear();
    }

    #endregion



     /// <summary>
     /// Fills lstEmp with the employees for the classes chosen in the given chain, using
     /// ProcTimeTable SelectionMode 3, and shows or hides EmpDiv accordingly. It works on whichever
     /// controls are passed in; both callers pass the DLst chain with DEmp and DTT.
     /// </summary>
     public void Tt_Emp(ListBox LstYear, ListBox lstUni, ListBox lstInst, ListBox lstStream, ListBox lstsem, ListBox lstClass, ListBox lstEmp, HtmlGenericControl EmpDiv, HtmlGenericControl NextDiv)
    {

        // A list that has items contributes Utilities.RemoveDuplicateSelection(list, false). An
        // empty list contributes the literal text Null, which reaches SQL quoted as 'Null', not as
        // a SQL NULL.
        string Year = LstYear.Items.Count > 0 ? Utilities.RemoveDuplicateSelection(LstYear, false) : "Null";
        string Uni = lstUni.Items.Count > 0 ? Utilities.RemoveDuplicateSelection(lstUni, false) : "Null";
        string Inst = lstInst.Items.Count > 0 ? Utilities.RemoveDuplicateSelection(lstInst, false) : "Null";
        string Stream = lstStream.Items.Count > 0 ? Utilities.RemoveDuplicateSelection(lstStream, false) : "Null";
        string Sem = lstsem.Items.Count > 0 ? Utilities.RemoveDuplicateSelection(lstsem, false) : "Null";
        string Class = lstClass.Items.Count > 0 ? Utilities.RemoveDuplicateSelection(lstClass, false) : "Null";
        
        
        // The query runs only when the class list has a selection; otherwise the employee list is
        // emptied and hidden.
        if (lstClass.SelectedIndex > -1)
        {
            DataTable dt = CClass.GetDatatable("EXEC [ProcTimeTable] @SelectionMode=3,@AcademicYear='" + SqlText(Year) + "',@LevelId='" + SqlText(Uni) + "',@FacultyId='" + SqlText(Inst) + "',@CourseId='" + SqlText(Stream) + "',@SemType='" + SqlText(Sem) + "',@ClassId='" + SqlText(Class) + "'");
            if (dt.Rows.Count > 1)
            {
                // single row shows only blank item
                CClass.BindListToDropdown(lstEmp, dt, dt.Columns[1].ColumnName, dt.Columns[0].ColumnName);
                EmpDiv.Attributes.Add("style", "height:auto;display:block");
            }
            else
            {
                lstEmp.Items.Clear();
                EmpDiv.Attributes.Add("style", "height:auto;display:none");
            }
        }
        else
        {
            lstEmp.Items.Clear();
            EmpDiv.Attributes.Add("style", "height:auto;display:none");
        }
        // NextDiv is shown in every case, including when no employees were found.
        NextDiv.Attributes.Add("style", "height:auto;display:inline");

    
}


    /// <summary>
    /// Fills lstsubject for the selected class with ProcTimeTable SelectionMode 2.
    /// btnShowFromDt.Visible tells master (false) from daily (true). Both modes run the same query
    /// and binding and differ only in the style given to AreaDiv. Unlike Tt_Emp, it uses
    /// SelectedValue, so only the first selected item of each list is sent.
    /// </summary>
    public void Tt_Area(ListBox LstYear, ListBox lstUni, ListBox lstInst, ListBox lstStream, ListBox lstsem, ListBox lstClass, ListBox lstsubject, HtmlGenericControl AreaDiv, HtmlGenericControl SubDiv, HtmlGenericControl NextDiv)
    {
        if (btnShowFromDt.Visible == false) // it is for Master timetable..
        {
            if (lstClass.SelectedIndex > -1)
            {
                    AreaDiv.Attributes.Add("style", "height:auto;display:block");
                   
                NextDiv.Attributes.Add("style", "height:auto;display:inline");
                DataTable dt = CClass.GetDatatable("EXEC [ProcTimeTable] @SelectionMode=2,@AcademicYear='" + SqlText(LstYear.SelectedValue) + "',@LevelId='" + SqlText(lstUni.SelectedValue) + "',@FacultyId='" + SqlText(lstInst.SelectedValue) + "',@CourseId='" + SqlText(lstStream.SelectedValue) + "',@SemType='" + SqlText(lstsem.SelectedValue) + "',@ClassId='" + SqlText(lstClass.SelectedValue) + "'");
                // The text field handed to BindListToDropdown is made from the names of columns 1
                // and 3 in the form name(name). The result must therefore have at least four
                // columns, or Columns[3] throws.
                CClass.BindListToDropdown(lstsubject, dt, dt.Columns[1].ColumnName + "(" + dt.Columns[3].ColumnName + ")", dt.Columns[0].ColumnName);
            }
            else
            {
                // With no class selected, the area, subject and next panels are all hidden.
                AreaDiv.Attributes.Add("style", "height:auto;display:none");
                SubDiv.Attributes.Add("style", "height:auto;display:none");
                NextDiv.Attributes.Add("style", "height:auto;display:none");
            }
        }
        else // it is for Daily Time Table
        {
            if (lstClass.SelectedIndex > -1)
            {
                    AreaDiv.Attributes.Add("style", "height:auto;display:display"); // shows single subject area...
                    
                    
                NextDiv.Attributes.Add("style", "height:auto;display:inline");
                DataTable dt = CClass.GetDatatable("EXEC [ProcTimeTable] @SelectionMode=2,@AcademicYear='" + SqlText(LstYear.SelectedValue) + "',@LevelId='" + SqlText(lstUni.SelectedValue) + "',@FacultyId='" + SqlText(lstInst.SelectedValue) + "',@CourseId='" + SqlText(lstStream.SelectedValue) + "',@SemType='" + SqlText(lstsem.SelectedValue) + "',@ClassId='" + SqlText(lstClass.SelectedValue) + "'");
                CClass.BindListToDropdown(lstsubject, dt, dt.Columns[1].ColumnName + "(" + dt.Columns[3].ColumnName + ")", dt.Columns[0].ColumnName);

            }
            else
            {
                AreaDiv.Attributes.Add("style", "height:auto;display:none");
                SubDiv.Attributes.Add("style", "height:auto;display:none");
                NextDiv.Attributes.Add("style", "height:auto;display:none");
            }
        }
    }


    /// <summary>
    /// Renders the chosen report as a PDF attachment. hdnTTType must parse as an integer; "1" takes
    /// the master branch and any other number takes the daily branch. TimeTableType is the report
    /// dropdown's value, or "0" when its first entry is selected. It is compared with
    /// global::ReportType values to choose the .rdlc file.
    /// </summary>
    protected void btnPrint_Click(object sender, EventArgs e)
    {
        

        string TimeTableType = string.Empty;
        if (Convert.ToInt32(hdnTTType.Value) == 1)
        {
            TimeTableType = ddlMTTReport.SelectedIndex > 0 ? ddlMTTReport.SelectedValue : "0";
        }
        else
        {
            TimeTableType = ddlDTTReport.SelectedIndex > 0 ? ddlDTTReport.SelectedValue : "0";
        }
        DataTable dttemp;

        string SelectionMode="0";

        if (Convert.ToInt32(hdnTTType.Value) == 1)
        {
            // BGValue is filled from row 0 of this result, or with an empty string when it has no
            // rows.
            dttemp = CClass.GetDatatable("Select 11 ID,'Master Time Table' Name union all Select [ID],Name from Department  where IsAcademic='Academic' and Active=1");

            // Master report index to ProcTimeTable mode: 0 gives 1, 1 gives 4, 2 gives 2. Any
            // other index leaves SelectionMode at "0".
            if (ddlMTTReport.SelectedIndex == 0)
            {
                SelectionMode = "1";
            }
            else if (ddlMTTReport.SelectedIndex == 1)
            {
                SelectionMode = "4";
            }
            else if (ddlMTTReport.SelectedIndex == 2)
            {
                SelectionMode = "2";
            }
                // The master query sends the DLst chain's first selected values, plus every
                // employee through RemoveDuplicateSelection and the first selected subject as
                // @AreaId. No date range is sent.
                DataTable dtData = CClass.GetDatatable("EXEC [ProcTimeTable] @SelectionMode=" + SelectionMode + ",@AcademicYear='" + SqlText(DLstYear.SelectedValue) + "',@LevelId='" + SqlText(DLstddlUni.SelectedValue) + "',@FacultyId='" + SqlText(DLstddlInst.SelectedValue) + "',@CourseId='" + SqlText(DLstddlStream.SelectedValue) + "',@SemType='" + SqlText(DLstddlSem.SelectedValue) + "',@ClassId='" + SqlText(DLstddlClass.SelectedValue) + "',@EmployeeId='" + SqlText(Utilities.RemoveDuplicateSelection(DLstddlEmp, false)) + "',@AreaId='" + SqlText(DLstddlsub.SelectedValue) + "'  ");

                ReportDataSource Datasrc = new ReportDataSource();
                // The master reports receive nine parameters; FromDt and Todt are always empty
                // here because the master view has no date range.
                ReportParameter[] parameter = new ReportParameter[9];
                parameter[0] = new ReportParameter("Value", TimeTableType);
                parameter[1] = new ReportParameter("BGValue", dttemp.Rows.Count > 0 ? dttemp.Rows[0]["Name"].ToString().Trim() : "");
                parameter[2] = new ReportParameter("DtCheck", System.DateTime.Now.ToString("dd-MM-yyyy"));
                // The ?. operators turn a list with no selection into an empty segment, so for
                // example the label becomes "2023-24---" when only the year is chosen.
                parameter[3] = new ReportParameter("AreaName", DLstYear.SelectedItem?.Text + "-" + DLstddlUni.SelectedItem?.Text + "-" + DLstddlInst.SelectedItem?.Text + "-" + DLstddlStream.SelectedItem?.Text);
                parameter[4] = new ReportParameter("ClassNSem", DLstddlSem.SelectedItem?.Text + "-" + DLstddlClass.SelectedItem?.Text); // Department is Class
                parameter[5] = new ReportParameter("Emp", DLstddlEmp.Items.Count > 0 ? Utilities.RemoveDuplicateSelection(DLstddlEmp, true) : "");
                parameter[6] = new ReportParameter("SubArea", Utilities.RemoveDuplicateSelection(DLstddlsub, true));
                parameter[7] = new ReportParameter("FromDt", "");
                parameter[8] = new ReportParameter("Todt", "");

               
                Datasrc.Name = "InstituteDS";
                // Every branch binds the same dtData and differs only in ReportPath. A
                // TimeTableType that matches no listed report value leaves ReportPath as it
                // already was on the viewer.
                if (Convert.ToInt32(TimeTableType) == (int)global::ReportType.TTSlotStructure)
                {
                    Datasrc.Value = dtData;
                    ReportViewer1.LocalReport.ReportPath = "Reports/rptTTSlotStructuree.rdlc";
                }
                else if (Convert.ToInt32(TimeTableType) == (int)global::ReportType.TTAvailableSlot)
                {
                    Datasrc.Value = dtData;
                    ReportViewer1.LocalReport.ReportPath = "Reports/rptTTAvailableSlot.rdlc";
                }
                else if (Convert.ToInt32(TimeTableType) == (int)global::ReportType.TTAllocationReport)
                {
                    Datasrc.Value = dtData;
                    ReportViewer1.LocalReport.ReportPath = "Reports/rptAllTTAllocationReport.rdlc";
                }
                else if (Convert.ToInt32(TimeTableType) == (int)global::ReportType.TTViewStructure)
                {
                    Datasrc.Value = dtData;
                    ReportViewer1.LocalReport.ReportPath = "Reports/rptShowAreaDays.rdlc";
                }
                else if (Convert.ToInt32(TimeTableType) == (int)global::ReportType.TTAreadetail)
                {
                    Datasrc.Value = dtData;
                    ReportViewer1.LocalReport.ReportPath = "Reports/rptAreaNature.rdlc";
                }
                else if (Convert.ToInt32(TimeTableType) == (int)global::ReportType.TTSubjectReport)
                {
                    Datasrc.Value = dtData;
                    ReportViewer1.LocalReport.ReportPath = "Reports/rptTTSubjectReport.rdlc";
                }
                else if (Convert.ToInt32(TimeTableType) == (int)global::ReportType.Employeecount)
                {
                    Datasrc.Value = dtData;
                    ReportViewer1.LocalReport.ReportPath = "Reports/rptEmpcount.rdlc";
                }
                else if (Convert.ToInt32(TimeTableType) == (int)global::ReportType.TTExcessAreareport)
                {
                    Datasrc.Value = dtData;
                    ReportViewer1.LocalReport.ReportPath = "Reports/rptTTExcessAreareport.rdlc";
                }
                else if (Convert.ToInt32(TimeTableType) == (int)global::ReportType.EmployeeWorkload)
                {
                    Datasrc.Value = dtData;
                    ReportViewer1.LocalReport.ReportPath = "Reports/rptEmployeeWorkload.rdlc";
                }
                else if (Convert.ToInt32(TimeTableType) == (int)global::ReportType.TTEmployeeReport)
                {
                    Datasrc.Value = dtData;
                    ReportViewer1.LocalReport.ReportPath = "Reports/rptTTEmployeereport.rdlc";
                }
                else if (Convert.ToInt32(TimeTableType) == (int)global::ReportType.Lessonmasterreport)
                {
                    Datasrc.Value = dtData;
                    ReportViewer1.LocalReport.ReportPath = "Reports/rptlessonplannerreport.rdlc";
                }
                // ReportPath is assigned before SetParameters because local report parameters are
                // checked against the loaded report definition.
                ReportViewer1.LocalReport.SetParameters(parameter);
                ReportViewer1.LocalReport.DataSources.Clear();
                ReportViewer1.LocalReport.DataSources.Add(Datasrc);
          
                Warning[] warnings;
                string[] streamIds;
                string contentType, encoding;
                string extension;
                // A null device-info argument renders with the PDF renderer's default settings;
                // the out values are required by the signature and are not used afterwards.
                byte[] bytes  = ReportViewer1.LocalReport.Render("PDF", null, out contentType, out encoding, out extension, out streamIds, out warnings);
                Response.Buffer = true;
                Response.Clear();
                Response.Charset = "";
                // The download name is the selected report value plus .pdf; for example, a value
                // of 12 gives 12.pdf.
                Response.AddHeader("Content-Disposition", "attachment; filename=" + ddlMTTReport.SelectedValue+".pdf");
                Response.ContentType = "application/pdf";
                Response.BinaryWrite(bytes);
                // Response.End stops the page lifecycle, so no page markup is written after the
                // PDF bytes.
                Response.End();
        }
        else
        {
            dttemp = CClass.GetDatatable("Select 11 ID,'Daily Time Table' Name union all Select [ID],Name from Department  where IsAcademic='Academic' and Active=1");
            #region TimeTableType!=1
            // Daily report index to ProcTimeTable mode: 0 gives 1, 1 gives 5, 2 gives 3, 3 gives
            // 2. Any later index gives 7 and disables Div1 instead of showing the date controls.
            if (ddlDTTReport.SelectedIndex == 0)
            {
                btnShowToDt.Visible = true;
                btnShowFromDt.Visible = true;
                txtDFromDate.Visible = true;
                txtDtodate.Visible = true;
                SelectionMode = "1";
            }

            else if (ddlDTTReport.SelectedIndex == 1)
            {
                btnShowToDt.Visible = true;
                btnShowFromDt.Visible = true;
                txtDFromDate.Visible = true;
                txtDtodate.Visible = true;
                SelectionMode = "5";
            }
            else if (ddlDTTReport.SelectedIndex == 2)
            {
                btnShowToDt.Visible = true;
                btnShowFromDt.Visible = true;
                txtDFromDate.Visible = true;
                txtDtodate.Visible = true;
                SelectionMode = "3";
            }
            else if (ddlDTTReport.SelectedIndex == 3)
            {
                btnShowToDt.Visible = true;
                btnShowFromDt.Visible = true;
                txtDFromDate.Visible = true;
                txtDtodate.Visible = true;
                SelectionMode = "2";
            }
            else
            {
                Div1.Disabled=true;
                SelectionMode = "7";
            }
                // Like the master query, but it adds the date range. The from date is sent as
                // typed, while the to date first passes through CClass.checknulldate and is then
                // converted to a string.
                DataTable dtData = CClass.GetDatatable("EXEC [ProcTimeTable] @SelectionMode=" + SelectionMode + ",@AcademicYear='" + SqlText(DLstYear.SelectedValue) + "',@LevelId='" + SqlText(DLstddlUni.SelectedValue) + "',@FacultyId='" + SqlText(DLstddlInst.SelectedValue) + "',@CourseId='" + SqlText(DLstddlStream.SelectedValue) + "',@SemType='" + SqlText(DLstddlSem.SelectedValue) + "',@ClassId='" + SqlText(DLstddlClass.SelectedValue) + "',@EmployeeId='" + SqlText(Utilities.RemoveDuplicateSelection(DLstddlEmp, false)) + "',@AreaId='" + SqlText(DLstddlsub.SelectedValue) + "',@FromDate='" + SqlText(txtDFromDate.Text) + "',@ToDate='" + SqlText(Convert.ToString(CClass.checknulldate(txtDtodate.Text))) + "'");
                ReportDataSource Datasrc = new ReportDataSource();
                // The daily reports get only six parameters; SubArea, FromDt and Todt are not set
                // here.
                ReportParameter[] parameter = new ReportParameter[6];
                parameter[0] = new ReportParameter("Value", TimeTableType);
                parameter[1] = new ReportParameter("BGValue", dttemp.Rows.Count > 0 ? dttemp.Rows[0]["Name"].ToString().Trim() : "");
                parameter[2] = new ReportParameter("DtCheck", System.DateTime.Now.ToString("dd-MM-yyyy"));
                parameter[3] = new ReportParameter("AreaName", DLstYear.SelectedItem?.Text + "-" + DLstddlUni.SelectedItem?.Text + "-" + DLstddlInst.SelectedItem?.Text + "-" + DLstddlStream.SelectedItem?.Text);
                parameter[4] = new ReportParameter("ClassNSem", DLstddlSem.SelectedItem?.Text + "-" + DLstddlClass.SelectedItem?.Text); // Department is Class
                parameter[5] = new ReportParameter("Emp", DLstddlEmp.Items.Count > 0 ? Utilities.RemoveDuplicateSelection(DLstddlEmp, true) : "");


                Datasrc.Name = "InstituteDS";
                // The data source is assigned once, because all daily reports bind the same
                // dtData.
                Datasrc.Value = dtData;
                if (Convert.ToInt32(TimeTableType) == (int)global::ReportType.TTListingAreaWise)
                {
                    ReportViewer1.LocalReport.ReportPath = "Reports/RptAreaWiseListingStructure.rdlc";
                }
                else if (Convert.ToInt32(TimeTableType) == (int)global::ReportType.TTListingProgramWise)
                {
                    ReportViewer1.LocalReport.ReportPath = "Reports/RptProgramWiseListingStructure.rdlc";
                }
                else if (Convert.ToInt32(TimeTableType) == (int)global::ReportType.TTListingFacultyWise)
                {
                    ReportViewer1.LocalReport.ReportPath = "Reports/RptInstWiseListingStructure.rdlc";
                }
                else if (Convert.ToInt32(TimeTableType) == (int)global::ReportType.Teacherentryreport)
                {
                    ReportViewer1.LocalReport.ReportPath = "Reports/RptTeacherEntry.rdlc";
                }
                ReportViewer1.LocalReport.SetParameters(parameter);
                ReportViewer1.LocalReport.DataSources.Clear();
                ReportViewer1.LocalReport.DataSources.Add(Datasrc);
                Warning[] warnings;
                string[] streamIds;
                string contentType, encoding;
                string extension;
                byte[] bytes = ReportViewer1.LocalReport.Render("PDF", null, out contentType, out encoding, out extension, out streamIds, out warnings);
                Response.Buffer = true;
                Response.Clear();
                Response.Charset = "";
                Response.AddHeader("Content-Disposition", "attachment; filename=" + ddlDTTReport.SelectedValue + ".pdf");
                Response.ContentType = "application/pdf";
                Response.BinaryWrite(bytes);
                Response.End();
           }
        #endregion
    }

    #region ListBox Events used...
    /// <summary>
    /// Rebinds LstddlUni when a year is chosen. The query does not include the year, so the level
    /// list is the same for every year. A cleared year empties the whole Lstddl chain below it.
    /// </summary>
    protected void ListYear_SelectedIndexChanged(object sender, EventArgs e)
    {
        LstddlUni.Items.Clear();
        // event for selectionIndexChange(Year)...Begin
         Reset();
        if (ListYear.SelectedIndex > -1)
        {
            DataTable dt = CClass.GetDatatable("Exec ProcTimeTable @SelectionMode =1,@FacultyId = NULL,@CourseId = NULL,@ClassId = NULL");
            CClass.BindListToDropdown(LstddlUni, dt, dt.Columns[1].ColumnName, dt.Columns[0].ColumnName);
        }
        else
        {
            LstddlUni.Items.Clear();
            LstddlInst.Items.Clear();
            LstddlStream.Items.Clear();
            LstddlSem.Items.Clear();
            LstddlClass.Items.Clear();
            LstddlEmp.Items.Clear();
        }
        // event for selectionIndexChange(Year)...End


        DLstddlSem.Items.Clear();
        DLstddlStream.Items.Clear();
    }
    /// <summary>
    /// Index 0 counts as no choice, the same as -1. Any other choice rebinds the faculty list with
    /// SelectionMode 2 and puts "All Faculty" (value -1) at index 0.
    /// </summary>
    protected void LstddlUni_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (LstddlUni.SelectedIndex > 0)
        {
            DataTable dt = CClass.GetDatatable("Exec ProcTimeTable @SelectionMode =2,@LevelId='" + SqlText(LstddlUni.SelectedValue) + "',@CourseId = NULL,@ClassId = NULL");
            CClass.BindListToDropdown(LstddlInst, dt, dt.Columns[1].ColumnName, dt.Columns[0].ColumnName);
            // Because "All Faculty" sits at index 0, choosing it falls into
            // LstddlInst_SelectedIndexChanged's else branch, which clears every list below
            // faculty.
            LstddlInst.Items.Insert(0, new ListItem("All Faculty", "-1"));
            Reset();
        }
        else
        {
            // When no level is chosen, every list below it in both chains is emptied, and LstArea
            // loses only its selection.
            LstddlInst.Items.Clear();
            LstddlStream.Items.Clear();
            LstddlSem.Items.Clear();
            LstddlClass.Items.Clear();
            LstddlEmp.Items.Clear();
            LstArea.SelectedIndex = -1;
            Lstddlsub.Items.Clear();
            DLstddlInst.Items.Clear();
            DLstddlStream.Items.Clear();
            DLstddlSem.Items.Clear();
            DLstddlClass.Items.Clear();
            DLstddlEmp.Items.Clear();

        }
    }

    /// <summary>
    /// Rebinds the course list with SelectionMode 3 for the chosen faculty and puts "All Programs"
    /// (value -1) first. Reset runs after either branch.
    /// </summary>
    protected void LstddlInst_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (LstddlInst.SelectedIndex > 0)
        {
            DataTable dt = CClass.GetDatatable("Exec ProcTimeTable @SelectionMode =3,@FacultyId='" + SqlText(LstddlInst.SelectedValue) + "',@ClassId = NULL");
            CClass.BindListToDropdown(LstddlStream, dt, dt.Columns[1].ColumnName, dt.Columns[0].ColumnName);
            LstddlStream.Items.Insert(0, new ListItem("All Programs", "-1"));
        }
        else
        {
            LstddlStream.Items.Clear();
            LstddlSem.Items.Clear();
            LstddlClass.Items.Clear();
            LstddlEmp.Items.Clear();
            LstArea.SelectedIndex = -1;
            Lstddlsub.Items.Clear();
            DLstddlStream.Items.Clear();
            DLstddlSem.Items.Clear();
            DLstddlClass.Items.Clear();
            DLstddlEmp.Items.Clear();
        }
        Reset();
    }
    /// <summary>
    /// Turns the course choice into parameters. Index 0 ("All Programs") gives courseid "Null". The
    /// value -1 clears every list below course, while a real course binds LstddlSem.
    /// </summary>
    protected void LstddlStream_SelectedIndexChanged(object sender, EventArgs e)
    {
        string levelid = LstddlUni.SelectedIndex > 0 ? Utilities.RemoveDuplicateSelection(LstddlUni, false) : "Null";
        string faculty = LstddlInst.SelectedIndex > 0 ? Utilities.RemoveDuplicateSelection(LstddlInst, false) : "Null";
        string courseid;
        if (LstddlStream.SelectedIndex == 0)
        {
            courseid = "Null";
            Lstddlsub.Items.Clear();
        }
        else
        {
            courseid = LstddlStream.SelectedIndex > 0 ? LstddlStream.SelectedValue : "Null";
        }

        if (LstddlStream.SelectedValue == "-1")
        {
            LstddlSem.Items.Clear();
            LstddlClass.Items.Clear();
            LstddlEmp.Items.Clear();
            LstArea.SelectedIndex = -1;
            Lstddlsub.Items.Clear();
            DLstddlSem.Items.Clear();
            DLstddlClass.Items.Clear();
            DLstddlEmp.Items.Clear();
        }
        else
        {
            DataTable dt = CClass.GetDatatable("Exec ProcTimeTable @SelectionMode =5,@LevelId='" + SqlText(levelid) + "',@FacultyId='" + SqlText(faculty) + "',@CourseId='" + SqlText(LstddlStream.SelectedValue) + "',@ClassId = NULL");
            CClass.BindListToDropdown(LstddlSem, dt, dt.Columns[1].ColumnName, dt.Columns[0].ColumnName);
            Reset();
        }

        // This runs after either branch and rebinds the DLst chain's semester list with courseid,
        // so after "All Programs" it is filled with @CourseId='Null'.
        DataTable dt2 = CClass.GetDatatable("EXEC [ProcTimeTable] @SelectionMode=5,@LevelId='" + SqlText(levelid) + "',@FacultyId='" + SqlText(faculty) + "',@CourseId='" + SqlText(courseid) + "',@ClassId = NULL");
        CClass.BindListToDropdown(DLstddlSem, dt2 , dt2.Columns[1].ColumnName, dt2.Columns[0].ColumnName);
    }
    /// <summary>
    /// Uses the semester choice to rebind three lists: LstArea with mode 10, LstddlClass with mode
    /// 5 and LstddlEmp with mode 3. Each text value falls back to "Null" when its list is at index
    /// 0 or unselected.
    /// </summary>
    protected void LstddlSem_SelectedIndexChanged(object sender, EventArgs e)
    {
        string levelid = LstddlUni.SelectedIndex > 0 ? Utilities.RemoveDuplicateSelection(LstddlUni, false) : "Null";
        string faculty = LstddlInst.SelectedIndex > 0 ? Utilities.RemoveDuplicateSelection(LstddlInst, false) : "Null";
        string courseid = LstddlStream.SelectedIndex > 0 ? LstddlStream.SelectedValue : "Null";
        string semtype = LstddlSem.SelectedIndex > 0 ? Utilities.RemoveDuplicateSelection(LstddlSem, true) : "Null";
        DataTable dt = CClass.GetDatatable("Exec ProcTimeTable @SelectionMode =10,@LevelId='" + SqlText(levelid) + "',@FacultyId='" + SqlText(faculty) + "',@CourseId='" + SqlText(courseid) + "',@SemType='" + SqlText(semtype) + "'");
        CClass.BindListToDropdown(LstArea, dt, dt.Columns[1].ColumnName + "(" + dt.Columns[3].ColumnName + ")", dt.Columns[0].ColumnName);


        DataTable dt1 = CClass.GetDatatable("Exec ProcTimeTable @SelectionMode =5,@LevelId='" + SqlText(levelid) + "',@FacultyId='" + SqlText(faculty) + "',@CourseId='" + SqlText(courseid) + "',@SemType='" + SqlText(semtype) + "'");
        CClass.BindListToDropdown(LstddlClass, dt1, dt1.Columns[1].ColumnName, dt1.Columns[0].ColumnName);
        // Every class is selected after binding, so later steps see all classes of the semester as
        // chosen unless the user narrows them.
        for (int i = 0; i < LstddlClass.Items.Count; i++)
        {
            LstddlClass.Items[i].Selected = true;
        }

        // This query sends LstddlInst.SelectedValue and LstddlSem.SelectedValue directly, not the
        // "Null"-defaulted values built above.
        DataTable dt2 = CClass.GetDatatable("EXEC [ProcTimeTable] @SelectionMode=3,@FacultyId='" + SqlText(LstddlInst.SelectedValue) + "',@CourseId='" + SqlText(courseid) + "',@SemType='" + SqlText(LstddlSem.SelectedValue) + "'");
        CClass.BindListToDropdown(LstddlEmp, dt2, dt2.Columns[1].ColumnName, dt2.Columns[0].ColumnName);
        Reset();
    }



    /// <summary>
    /// Shows TTarea and then rebinds LstArea with SelectionMode 10 for the chosen class. The
    /// employee list is rebound only when the class index is above 0.
    /// </summary>
    protected void LstddlClass_SelectedIndexChanged(object sender, EventArgs e)
    {
        TTarea.Attributes.Add("style", "height:auto;display:block");
        string levelid = LstddlUni.SelectedIndex > 0 ? Utilities.RemoveDuplicateSelection(LstddlUni, false) : "Null";
        string faculty = LstddlInst.SelectedIndex > 0 ? Utilities.RemoveDuplicateSelection(LstddlInst, false) : "Null";
        string courseid = LstddlStream.SelectedIndex > 0 ? LstddlStream.SelectedValue : "Null";
        string semtype = LstddlSem.SelectedIndex > 0 ? LstddlSem.SelectedValue : "Null";
        if (LstddlClass.SelectedIndex > 0)
        {
            DataTable dt = CClass.GetDatatable("Exec ProcTimeTable @SelectionMode =3,@FacultyId='" + SqlText(LstddlInst.SelectedValue) + "',@CourseId='" + SqlText(LstddlStream.SelectedValue) + "',@SemType='" + SqlText(LstddlSem.SelectedValue) + "',@ClassId='" + SqlText(LstddlClass.SelectedValue) + "'");
            CClass.BindListToDropdown(LstddlEmp, dt, dt.Columns[1].ColumnName, dt.Columns[0].ColumnName);
        }
        // This runs even with no class chosen, in which case SelectedValue is an empty string and
        // @ClassId is sent as ''.
        DataTable dt1 = CClass.GetDatatable("EXEC [ProcTimeTable] @SelectionMode=10,@LevelId='" + SqlText(levelid) + "',@FacultyId='" + SqlText(faculty) + "',@CourseId='" + SqlText(courseid) + "',@SemType='" + SqlText(semtype) + "',@ClassId='" + SqlText(LstddlClass.SelectedValue) + "'");
        CClass.BindListToDropdown(LstArea, dt1, dt1.Columns[1].ColumnName + "(" + dt1.Columns[3].ColumnName + ")", dt1.Columns[0].ColumnName);





         
    }

    /// <summary>
    /// Rebinds LstArea with SelectionMode 3 from the raw selected values of level, faculty, course
    /// and semester, with no "Null" defaults. The employee choice itself is not passed to the
    /// query.
    /// </summary>
    protected void LstddlEmp_SelectedIndexChanged(object sender, EventArgs e)
    {
        
        string levelid = LstddlUni.SelectedValue;
        string faculty = LstddlInst.SelectedValue;
        string Courseid = LstddlStream.SelectedValue;
        string sem = LstddlSem.SelectedValue;
        DataTable dt2 = CClass.GetDatatable("EXEC [ProcTimeTable] @SelectionMode=3,@LevelId='"+SqlText(levelid)+"',@FacultyId='"+SqlText(faculty)+"',@CourseId='"+SqlText(Courseid)+"',@SemType='"+SqlText(sem)+"'");
        CClass.BindListToDropdown(LstArea, dt2, dt2.Columns[1].ColumnName + "(" + dt2.Columns[3].ColumnName + ")", dt2.Columns[0].ColumnName);
    }
    #region LstArea_SelectedIndexChanged
    /// <summary>
    /// Dispatches on the master report choice: index 1 refills the DLst employee list and index 2
    /// the DLst subject list. Index 0 does nothing.
    /// </summary>
    protected void LstArea_SelectedIndexChanged(object sender, EventArgs e)
    {
        
       
        switch (ddlMTTReport.SelectedIndex)
        {
            case 1:
                Tt_Emp(DLstYear, DLstddlUni, DLstddlInst, DLstddlStream, DLstddlSem, DLstddlClass, DLstddlEmp, DEmp, DTT);
                break;

            case 2:
                Tt_Area(DLstYear, DLstddlUni, DLstddlInst, DLstddlStream, DLstddlSem, DLstddlClass, DLstddlsub, DArea, DSub, DTT);
                break;
        }
    }
    #endregion

    /// <summary>
    /// DLst counterpart of ListYear_SelectedIndexChanged. Here Reset runs after either branch, not
    /// before the binding.
    /// </summary>
    protected void DLstYear_SelectedIndexChanged(object sender, EventArgs e)
    {
        DLstddlUni.Items.Clear();
        // event for selectionIndexChange(Year)...Begin
        if (DLstYear.SelectedIndex > -1)
        {
            DataTable dt = CClass.GetDatatable("Exec ProcTimeTable @SelectionMode =1,@FacultyId = NULL,@CourseId = NULL,@ClassId = NULL");
												   
				   
            CClass.BindListToDropdown(DLstddlUni, dt, dt.Columns[1].ColumnName, dt.Columns[0].ColumnName);
        }
        else
        {
            DLstddlUni.Items.Clear(); 
            DLstddlInst.Items.Clear();
            DLstddlStream.Items.Clear();
            DLstddlSem.Items.Clear();
            DLstddlClass.Items.Clear();
            DLstddlEmp.Items.Clear();
        }
        // event for selectionIndexChange(Year)...End
        Reset();
    }
    /// <summary>
    /// DLst counterpart of LstddlUni_SelectedIndexChanged: index 0 or none clears every list below.
    /// Choosing "All Faculty" (index 0) in DLstddlInst triggers the same clearing there.
    /// </summary>
    protected void DLstddlUni_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (DLstddlUni.SelectedIndex > 0)
        {
            DataTable dt = CClass.GetDatatable("Exec ProcTimeTable @SelectionMode =2,@LevelId='" + SqlText(DLstddlUni.SelectedValue) + "',@CourseId = NULL,@ClassId = NULL");
            CClass.BindListToDropdown(DLstddlInst, dt, dt.Columns[1].ColumnName, dt.Columns[0].ColumnName);
            DLstddlInst.Items.Insert(0, new ListItem("All Faculty", "-1"));

        }
        else
        {
            DLstddlInst.Items.Clear();
            DLstddlStream.Items.Clear();
            DLstddlSem.Items.Clear();
            DLstddlClass.Items.Clear();
            DLstddlEmp.Items.Clear();
            DLstddlArea.SelectedIndex = -1;
            DLstddlsub.Items.Clear();
            DLstddlStream.Items.Clear();
            DLstddlSem.Items.Clear();
            DLstddlClass.Items.Clear();
            DLstddlEmp.Items.Clear();

        }
    }

    protected void DLstddlInst_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (DLstddlInst.SelectedIndex > 0)
        {
            DataTable dt = CClass.GetDatatable("Exec ProcTimeTable @SelectionMode =3,@FacultyId='" + SqlText(DLstddlInst.SelectedValue) + "',@ClassId = NULL");
            CClass.BindListToDropdown(DLstddlStream, dt, dt.Columns[1].ColumnName, dt.Columns[0].ColumnName);
            DLstddlStream.Items.Insert(0, new ListItem("All Programs", "-1"));
        }
        else
        {
            DLstddlStream.Items.Clear();
            DLstddlSem.Items.Clear();
            DLstddlClass.Items.Clear();
            DLstddlEmp.Items.Clear();
            DLstddlArea.SelectedIndex = -1;
            DLstddlsub.Items.Clear();
            DLstddlSem.Items.Clear();
            DLstddlClass.Items.Clear();
            DLstddlEmp.Items.Clear();
        }
    }
    protected void DLstddlStream_SelectedIndexChanged(object sender, EventArgs e)
    {
        string levelid = DLstddlUni.SelectedIndex > 0 ? Utilities.RemoveDuplicateSelection(DLstddlUni, false) : "Null";
        string faculty = DLstddlInst.SelectedIndex > 0 ? Utilities.RemoveDuplicateSelection(DLstddlInst, false) : "Null";
        string courseid;
        if (DLstddlStream.SelectedIndex == 0)
        {
            courseid = "Null";
            DLstddlsub.Items.Clear();
        }
        else
        {
            courseid = DLstddlStream.SelectedIndex > 0 ? DLstddlStream.SelectedValue : "Null";
        }

        if (DLstddlStream.SelectedValue == "-1")
        {
            DLstddlSem.Items.Clear();
            DLstddlClass.Items.Clear();
            DLstddlEmp.Items.Clear();
            DLstddlsub.Items.Clear();
        }
        else
        {
            DataTable dt = CClass.GetDatatable("Exec ProcTimeTable @SelectionMode =5,@LevelId='" + SqlText(levelid) + "',@FacultyId='" + SqlText(faculty) + "',@CourseId='" + SqlText(DLstddlStream.SelectedValue) + "',@ClassId = NULL");
            CClass.BindListToDropdown(DLstddlSem, dt, dt.Columns[1].ColumnName, dt.Columns[0].ColumnName);
        }
        Reset();
        
          DataTable dt2 = CClass.GetDatatable("EXEC [ProcTimeTable] @SelectionMode=5,@LevelId='" + SqlText(levelid) + "',@FacultyId='" + SqlText(faculty) + "',@CourseId='" + SqlText(courseid) + "',@ClassId = NULL");
          CClass.BindListToDropdown(DLstddlSem, dt2, dt2.Columns[1].ColumnName, dt2.Columns[0].ColumnName);
        
        
    }
    /// <summary>
    /// DLst counterpart of LstddlSem_SelectedIndexChanged. Subjects (mode 10) go into DLstddlsub,
    /// classes (mode 5) are all preselected, and employees use SelectionMode 4 instead of 3.
    /// </summary>
    protected void DLstddlSem_SelectedIndexChanged(object sender, EventArgs e)
    {
        string levelid = DLstddlUni.SelectedIndex > 0 ? Utilities.RemoveDuplicateSelection(DLstddlUni, false) : "Null";
        string faculty = DLstddlInst.SelectedIndex > 0 ? Utilities.RemoveDuplicateSelection(DLstddlInst, false) : "Null";
        string courseid = DLstddlStream.SelectedIndex > 0 ? DLstddlStream.SelectedValue : "Null";
        string semtype = DLstddlSem.SelectedIndex > 0 ? Utilities.RemoveDuplicateSelection(DLstddlSem,true) : "Null";
        DataTable dt = CClass.GetDatatable("Exec ProcTimeTable @SelectionMode =10,@LevelId='" + SqlText(levelid) + "',@FacultyId='" + SqlText(faculty) + "',@CourseId='" + SqlText(courseid) + "',@SemType='" + SqlText(semtype) + "'");
        CClass.BindListToDropdown(DLstddlsub, dt, dt.Columns[1].ColumnName + "(" + dt.Columns[3].ColumnName + ")", dt.Columns[0].ColumnName);


        DataTable dt1 = CClass.GetDatatable("Exec ProcTimeTable @SelectionMode =5,@LevelId='" + SqlText(levelid) + "',@FacultyId='" + SqlText(faculty) + "',@CourseId='" + SqlText(courseid) + "',@SemType='" + SqlText(semtype) + "'");
        CClass.BindListToDropdown(DLstddlClass, dt1, dt1.Columns[1].ColumnName, dt1.Columns[0].ColumnName);
        for (int i = 0; i < DLstddlClass.Items.Count; i++)
        {
            DLstddlClass.Items[i].Selected = true;
        }

        DataTable dt2 = CClass.GetDatatable("EXEC [ProcTimeTable] @SelectionMode=4,@FacultyId='" + SqlText(DLstddlInst.SelectedValue) + "',@CourseId='" + SqlText(courseid) + "',@SemType='" + SqlText(DLstddlSem.SelectedValue) + "'");
        CClass.BindListToDropdown(DLstddlEmp, dt2, dt2.Columns[1].ColumnName, dt2.Columns[0].ColumnName);
        Reset();

    }



    /// <summary>
    /// Shows the DTT and TTsub panels, then rebinds employees (mode 4) and subjects (mode 10) only
    /// when the class index is above 0. A later Reset from an upstream change hides these panels
    /// again.
    /// </summary>
    protected void DLstddlClass_SelectedIndexChanged(object sender, EventArgs e)
    {
        DTT.Attributes.Add("style", "height:auto;display:block");
        TTsub.Attributes.Add("style", "height:auto;display:block");
        string levelid = DLstddlUni.SelectedIndex > 0 ? Utilities.RemoveDuplicateSelection(DLstddlUni, false) : "Null";
        string faculty = DLstddlInst.SelectedIndex > 0 ? Utilities.RemoveDuplicateSelection(DLstddlInst, false) : "Null";
        string courseid = DLstddlStream.SelectedIndex > 0 ? DLstddlStream.SelectedValue : "Null";
        string semtype = DLstddlSem.SelectedIndex > 0 ? DLstddlSem.SelectedValue : "Null";
        if (DLstddlClass.SelectedIndex > 0)
        {
            
            DataTable dt = CClass.GetDatatable("Exec ProcTimeTable @SelectionMode =4,@FacultyId='" + SqlText(DLstddlInst.SelectedValue) + "',@CourseId='" + SqlText(DLstddlStream.SelectedValue) + "',@SemType='" + SqlText(DLstddlSem.SelectedValue) + "',@ClassId='" + SqlText(DLstddlClass.SelectedValue) + "'");
            CClass.BindListToDropdown(DLstddlEmp, dt, dt.Columns[1].ColumnName, dt.Columns[0].ColumnName);

            DataTable dt1 = CClass.GetDatatable("EXEC [ProcTimeTable] @SelectionMode=10,@LevelId='" + SqlText(levelid) + "',@FacultyId='" + SqlText(faculty) + "',@CourseId='" + SqlText(courseid) + "',@SemType='" + SqlText(semtype) + "',@ClassId='" + SqlText(DLstddlClass.SelectedValue) + "'");
            CClass.BindListToDropdown(DLstddlsub, dt1, dt1.Columns[1].ColumnName + "(" + dt1.Columns[3].ColumnName + ")", dt1.Columns[0].ColumnName);
        }

    }



    protected void DLstddlsub_SelectedIndexChanged(object sender, EventArgs e)
    {
    }
    #endregion
    protected void btnShowFromDt_Click(object sender, EventArgs e)
    {
        // Both date buttons pass their own text box to RptMaster.ShowCalendar; the chosen dates
        // are read from these boxes in btnPrint_Click.
        RptMaster.ShowCalendar(txtDFromDate);
    }
    protected void btnShowToDt_Click(object sender, EventArgs e)
    {
        RptMaster.ShowCalendar(txtDtodate);
    }







    #region reset function applied to all listbox
    /// <summary>
    /// Called after most upstream changes so that area and subject choices from an earlier
    /// selection do not remain. It clears the selection of LstArea but keeps its items, empties
    /// Lstddlsub, and hides the TTarea, TTsub and DTT panels.
    /// </summary>
    public void Reset()
    {
        LstArea.SelectedIndex = -1;
        TTarea.Attributes.Add("style", "height:auto;display:none");
        Lstddlsub.Items.Clear();
        TTsub.Attributes.Add("style", "height:auto;display:none");
        DTT.Attributes.Add("style", "height:auto;display:none");
    }
    #endregion

    /// <summary>
    /// Doubles each single quote so the value stays inside the quoted SQL literal it is spliced
    /// into; for example, O'Neil becomes O''Neil. A null input returns null, which string
    /// concatenation turns into an empty string, so the query receives ''.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }
   

    
}
