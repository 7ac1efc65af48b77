<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="rep_remitoControlPlaya.aspx.cs" Inherits="DalveDor.FrontEnd.WebUI.Reports.Remitos.rep_remitoControlPlaya" %>
<%@ Register Assembly="DalveDor.Stubs" Namespace="Microsoft.Reporting.WebForms" TagPrefix="rsweb" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Remito de control de playa</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <rsweb:ReportViewer ID="ReportViewer1" runat="server" />
        <asp:ObjectDataSource ID="ObjectDataSource1" runat="server" />
    </form>
</body>
</html>
