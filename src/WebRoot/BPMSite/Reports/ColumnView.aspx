<%@ Page Language="C#" AutoEventWireup="true" Inherits="Reports_ColumnView" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>
<%@ Register Assembly="System.Web.DataVisualization" Namespace="System.Web.UI.DataVisualization.Charting" TagPrefix="chart" %>
<!DOCTYPE html>
<html>
<head runat="server">
<meta charset="utf-8" />
<title>报表</title>
<bpm:CSSLink id="CSSLink1" runat="server" />
</head>
<body>
<form id="form1" runat="server">
<bpm:BPMDataSource ID="_dsBPMDataSource" runat="server" />
<bpm:DataSourceToExcel ID="_dataSourceToExcel" runat="server" DataSourceID="_dsBPMDataSource" />
<div id="_pnlSearch" runat="server">
<bpm:QuickSearch ID="_quickSearch" runat="server" DisplayModel="Tile" />
</div>
<div id="_pnlResult" runat="server">
<div><asp:Label ID="_labReport" runat="server" /> <asp:Label ID="_labKeyWords" runat="server" /></div>
<bpm:PeriodPicker ID="_periodPicker" runat="server" />
<div><asp:Label ID="_labPeriod" runat="server" /></div>
<div><asp:DropDownList ID="_cmbChartType" runat="server" /> <asp:Button ID="_btnChangeChartType" runat="server" /></div>
<chart:Chart ID="_chart1" runat="server" />
<div>从第<asp:TextBox ID="_edtExpStartRow" runat="server" Text="1" Columns="5" />行起导出<asp:TextBox ID="_edtExpRows" runat="server" Text="1000" Columns="5" />行
<asp:Button ID="_Export" runat="server" Text="导出到Excel" OnClick="_Export_Click" /></div>
</div>
</form>
</body>
</html>
