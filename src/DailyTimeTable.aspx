<%@ Page Title="Time Table" Language="C#" MasterPageFile="~/Site.master" AutoEventWireup="true" CodeBehind="DailyTimeTable.aspx.cs" Inherits="DailyTimeTable" %>

<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <asp:HiddenField ID="hdnTTType" runat="server" />
            <ul class="nav nav-tabs">
                <li id="MasterTT" runat="server"><asp:LinkButton ID="LnkPnlMtt" runat="server" OnClick="LnkPnlMtt_Click">Master Time Table</asp:LinkButton></li>
                <li id="DailyTT" runat="server"><asp:LinkButton ID="LnkPnlDtt" runat="server" OnClick="LnkPnlDtt_Click">Daily Time Table</asp:LinkButton></li>
            </ul>
            <div class="tab-content">
            <div id="MTT" runat="server" class="tab-pane">
                <div class="form-group col-md-4">
                    <label>Report Type</label>
                    <asp:DropDownList ID="ddlMTTReport" runat="server" CssClass="form-control report-type" AutoPostBack="true" OnSelectedIndexChanged="ddlMTTReport_SelectedIndexChanged">
                        <asp:ListItem>Employee Wise</asp:ListItem>
                        <asp:ListItem>Location Wise</asp:ListItem>
                        <asp:ListItem>Stream Wise</asp:ListItem>
                        <asp:ListItem>Subject Wise</asp:ListItem>
                        <asp:ListItem>My Time Table</asp:ListItem>
                    </asp:DropDownList>
                </div>
                <div class="form-group col-md-4">
                    <label>Academic Year</label>
                    <asp:ListBox ID="ListYear" runat="server" SelectionMode="Multiple" CssClass="form-control chosen" AutoPostBack="true" OnSelectedIndexChanged="ListYear_SelectedIndexChanged"></asp:ListBox>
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
                    <label>Stream</label>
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
                <div id="TTEmp" runat="server" class="form-group col-md-4">
                    <label>Employee</label>
                    <asp:ListBox ID="LstddlEmp" runat="server" SelectionMode="Multiple" CssClass="form-control chosen" AutoPostBack="true" OnSelectedIndexChanged="LstddlEmp_SelectedIndexChanged"></asp:ListBox>
                </div>
                <div id="TTsub" runat="server" class="form-group col-md-4" visible="false">
                    <label>Subject</label>
                    <asp:ListBox ID="Lstddlsub" runat="server" SelectionMode="Multiple" CssClass="form-control chosen"></asp:ListBox>
                </div>
                <div id="TTarea" runat="server" class="form-group col-md-4" visible="false">
                    <label>Area</label>
                    <asp:ListBox ID="LstArea" runat="server" SelectionMode="Multiple" CssClass="form-control chosen"></asp:ListBox>
                </div>
            </div>
            <div id="DTT" runat="server" class="tab-pane">
                <div class="form-group col-md-4">
                    <label>From Date</label>
                    <asp:TextBox ID="txtDFromDate" runat="server" CssClass="form-control" AutoPostBack="true" OnTextChanged="txtDFromDate_TextChanged"></asp:TextBox>
                </div>
                <div class="form-group col-md-4">
                    <label>To Date</label>
                    <asp:TextBox ID="txtDtodate" runat="server" CssClass="form-control" AutoPostBack="true" OnTextChanged="txtDtodate_TextChanged"></asp:TextBox>
                </div>
                <div class="form-group col-md-4">
                    <label>Report Type</label>
                    <asp:DropDownList ID="ddlDTTReport" runat="server" CssClass="form-control report-type" AutoPostBack="true" OnSelectedIndexChanged="ddlDTTReport_SelectedIndexChanged">
                        <asp:ListItem>Employee Wise</asp:ListItem>
                        <asp:ListItem>Location Wise</asp:ListItem>
                        <asp:ListItem>Stream Wise</asp:ListItem>
                        <asp:ListItem>Subject Wise</asp:ListItem>
                        <asp:ListItem>My Time Table</asp:ListItem>
                    </asp:DropDownList>
                </div>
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
                    <label>Stream</label>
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
                    <asp:ListBox ID="DLstddlEmp" runat="server" SelectionMode="Multiple" CssClass="form-control chosen" AutoPostBack="true" OnSelectedIndexChanged="DLstddlEmp_SelectedIndexChanged"></asp:ListBox>
                </div>
                <div id="DSub" runat="server" class="form-group col-md-4" visible="false">
                    <label>Subject</label>
                    <asp:ListBox ID="DLstddlsub" runat="server" SelectionMode="Multiple" CssClass="form-control chosen"></asp:ListBox>
                </div>
                <div id="DArea" runat="server" class="form-group col-md-4" visible="false">
                    <label>Area</label>
                    <asp:ListBox ID="DLstddlArea" runat="server" SelectionMode="Multiple" CssClass="form-control chosen"></asp:ListBox>
                </div>
            </div>
            </div>
            <div style="clear: both">
                <asp:Button ID="btnPrint" runat="server" Text="Print" CssClass="btn btn-primary" OnClick="btnPrint_Click" />
            </div>
            <rsweb:ReportViewer ID="ReportViewer1" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
