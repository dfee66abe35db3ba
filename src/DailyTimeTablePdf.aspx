<%@ Page Title="Time Table Reports" Language="C#" MasterPageFile="~/Site.master" AutoEventWireup="true" CodeBehind="DailyTimeTablePdf.aspx.cs" Inherits="DailyTimeTablePdf" %>

<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <Triggers>
            <asp:PostBackTrigger ControlID="btnPrint" />
        </Triggers>
        <ContentTemplate>
            <asp:HiddenField ID="hdnTTType" runat="server" Value="1" />
            <ul class="nav nav-tabs">
                <li><asp:LinkButton ID="LnkPnlMtt" runat="server" OnClick="LnkPnlMtt_Click">Master Time Table</asp:LinkButton></li>
                <li><asp:LinkButton ID="LnkPnlDtt" runat="server" OnClick="LnkPnlDtt_Click">Daily Time Table</asp:LinkButton></li>
            </ul>
            <div id="ReportType" runat="server" class="row">
                <div class="form-group col-md-4">
                    <label>Report Type</label>
                    <asp:DropDownList ID="ddlMTTReport" runat="server" CssClass="form-control report-type" AutoPostBack="true" OnSelectedIndexChanged="ddlMTTReport_SelectedIndexChanged">
                        <asp:ListItem Value="0">Select</asp:ListItem>
                        <asp:ListItem Value="1">Time Table Slot Structure</asp:ListItem>
                        <asp:ListItem Value="2">Available Slots</asp:ListItem>
                        <asp:ListItem Value="3">Allocation Report</asp:ListItem>
                        <asp:ListItem Value="4">Area Days</asp:ListItem>
                        <asp:ListItem Value="5">Area Detail</asp:ListItem>
                        <asp:ListItem Value="6">Subject Report</asp:ListItem>
                        <asp:ListItem Value="7">Employee Count</asp:ListItem>
                        <asp:ListItem Value="8">Excess Area Report</asp:ListItem>
                        <asp:ListItem Value="9">Employee Workload</asp:ListItem>
                        <asp:ListItem Value="10">Employee Report</asp:ListItem>
                        <asp:ListItem Value="11">Lesson Planner Report</asp:ListItem>
                    </asp:DropDownList>
                </div>
            </div>
            <div id="Div1" runat="server" class="row">
                <div class="form-group col-md-4">
                    <label>From Date</label>
                    <asp:TextBox ID="txtDFromDate" runat="server" CssClass="form-control" Visible="false"></asp:TextBox>
                    <asp:Button ID="btnShowFromDt" runat="server" Text="Calendar" CssClass="btn btn-default" Visible="false" OnClick="btnShowFromDt_Click" />
                </div>
                <div class="form-group col-md-4">
                    <label>To Date</label>
                    <asp:TextBox ID="txtDtodate" runat="server" CssClass="form-control" Visible="false"></asp:TextBox>
                    <asp:Button ID="btnShowToDt" runat="server" Text="Calendar" CssClass="btn btn-default" Visible="false" OnClick="btnShowToDt_Click" />
                </div>
                <div class="form-group col-md-4">
                    <label>Daily Report Type</label>
                    <asp:DropDownList ID="ddlDTTReport" runat="server" CssClass="form-control report-type" AutoPostBack="true" OnSelectedIndexChanged="ddlMTTReport_SelectedIndexChanged">
                        <asp:ListItem Value="0">Select</asp:ListItem>
                        <asp:ListItem Value="12">Area Wise Listing</asp:ListItem>
                        <asp:ListItem Value="13">Program Wise Listing</asp:ListItem>
                        <asp:ListItem Value="14">Institute Wise Listing</asp:ListItem>
                        <asp:ListItem Value="15">Teacher Entry Report</asp:ListItem>
                    </asp:DropDownList>
                </div>
            </div>
            <div id="MasterTT" runat="server" class="row">
                <asp:SqlDataSource ID="YearSource" runat="server" ConnectionString="<%$ ConnectionStrings:WelbeNiaConnectionString %>" SelectCommand="Select Id, Year from tblAcademicYear where Status=1 Order By Id" />
                <div class="form-group col-md-4">
                    <label>Academic Year</label>
                    <asp:ListBox ID="ListYear" runat="server" SelectionMode="Multiple" CssClass="form-control chosen" AutoPostBack="true" OnSelectedIndexChanged="ListYear_SelectedIndexChanged" DataSourceID="YearSource" DataTextField="Year" DataValueField="Id"></asp:ListBox>
                </div>
                <div class="form-group col-md-4">
                    <label>University</label>
                    <asp:ListBox ID="LstddlUni" runat="server" SelectionMode="Multiple" CssClass="form-control chosen" AutoPostBack="true" OnSelectedIndexChanged="LstddlUni_SelectedIndexChanged"></asp:ListBox>
                </div>
                <div class="form-group col-md-4">
                    <label>Institute</label>
                    <asp:ListBox ID="LstddlInst" runat="server" SelectionMode="Multiple" CssClass="form-control chosen" AutoPostBack="true" OnSelectedIndexChanged="LstddlInst_SelectedIndexChanged"></asp:ListBox>
                </div>
                <div class="form-group col-md-4">
                    <label>Program</label>
                    <asp:ListBox ID="LstddlStream" runat="server" SelectionMode="Multiple" CssClass="form-control chosen" AutoPostBack="true" OnSelectedIndexChanged="LstddlStream_SelectedIndexChanged"></asp:ListBox>
                </div>
                <div class="form-group col-md-4">
                    <label>Semester</label>
                    <asp:ListBox ID="LstddlSem" runat="server" SelectionMode="Multiple" CssClass="form-control chosen" AutoPostBack="true" OnSelectedIndexChanged="LstddlSem_SelectedIndexChanged"></asp:ListBox>
                </div>
                <div class="form-group col-md-4">
                    <label>Class</label>
                    <asp:ListBox ID="LstddlClass" runat="server" SelectionMode="Multiple" CssClass="form-control chosen" AutoPostBack="true" OnSelectedIndexChanged="LstddlClass_SelectedIndexChanged"></asp:ListBox>
                </div>
                <div class="form-group col-md-4">
                    <label>Employee</label>
                    <asp:ListBox ID="LstddlEmp" runat="server" SelectionMode="Multiple" CssClass="form-control chosen" AutoPostBack="true" OnSelectedIndexChanged="LstddlEmp_SelectedIndexChanged"></asp:ListBox>
                </div>
                <div id="TTarea" runat="server" class="form-group col-md-4">
                    <label>Area</label>
                    <asp:ListBox ID="LstArea" runat="server" SelectionMode="Multiple" CssClass="form-control chosen" AutoPostBack="true" OnSelectedIndexChanged="LstArea_SelectedIndexChanged"></asp:ListBox>
                </div>
                <div id="TTsub" runat="server" class="form-group col-md-4">
                    <label>Subject</label>
                    <asp:ListBox ID="Lstddlsub" runat="server" SelectionMode="Multiple" CssClass="form-control chosen"></asp:ListBox>
                </div>
            </div>
            <div id="DailyTT" runat="server" class="row">
                <div class="form-group col-md-4">
                    <label>Academic Year</label>
                    <asp:ListBox ID="DLstYear" runat="server" SelectionMode="Multiple" CssClass="form-control chosen" AutoPostBack="true" OnSelectedIndexChanged="DLstYear_SelectedIndexChanged"></asp:ListBox>
                </div>
                <div class="form-group col-md-4">
                    <label>University</label>
                    <asp:ListBox ID="DLstddlUni" runat="server" SelectionMode="Multiple" CssClass="form-control chosen" AutoPostBack="true" OnSelectedIndexChanged="DLstddlUni_SelectedIndexChanged"></asp:ListBox>
                </div>
                <div class="form-group col-md-4">
                    <label>Institute</label>
                    <asp:ListBox ID="DLstddlInst" runat="server" SelectionMode="Multiple" CssClass="form-control chosen" AutoPostBack="true" OnSelectedIndexChanged="DLstddlInst_SelectedIndexChanged"></asp:ListBox>
                </div>
                <div class="form-group col-md-4">
                    <label>Program</label>
                    <asp:ListBox ID="DLstddlStream" runat="server" SelectionMode="Multiple" CssClass="form-control chosen" AutoPostBack="true" OnSelectedIndexChanged="DLstddlStream_SelectedIndexChanged"></asp:ListBox>
                </div>
                <div class="form-group col-md-4">
                    <label>Semester</label>
                    <asp:ListBox ID="DLstddlSem" runat="server" SelectionMode="Multiple" CssClass="form-control chosen" AutoPostBack="true" OnSelectedIndexChanged="DLstddlSem_SelectedIndexChanged"></asp:ListBox>
                </div>
                <div class="form-group col-md-4">
                    <label>Class</label>
                    <asp:ListBox ID="DLstddlClass" runat="server" SelectionMode="Multiple" CssClass="form-control chosen" AutoPostBack="true" OnSelectedIndexChanged="DLstddlClass_SelectedIndexChanged"></asp:ListBox>
                </div>
                <div id="DEmp" runat="server" class="form-group col-md-4">
                    <label>Employee</label>
                    <asp:ListBox ID="DLstddlEmp" runat="server" SelectionMode="Multiple" CssClass="form-control chosen"></asp:ListBox>
                </div>
                <div id="DArea" runat="server" class="form-group col-md-4">
                    <label>Area</label>
                    <asp:ListBox ID="DLstddlArea" runat="server" SelectionMode="Multiple" CssClass="form-control chosen"></asp:ListBox>
                </div>
                <div id="DSub" runat="server" class="form-group col-md-4">
                    <label>Subject / Area</label>
                    <asp:ListBox ID="DLstddlsub" runat="server" SelectionMode="Multiple" CssClass="form-control chosen" AutoPostBack="true" OnSelectedIndexChanged="DLstddlsub_SelectedIndexChanged"></asp:ListBox>
                </div>
            </div>
            <div id="DTT" runat="server" class="row">
                <asp:Button ID="btnPrint" runat="server" Text="Print" CssClass="btn btn-primary" OnClick="btnPrint_Click" />
            </div>
            <rsweb:ReportViewer ID="ReportViewer1" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
