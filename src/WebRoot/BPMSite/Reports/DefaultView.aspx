<%@ Page Language="C#" AutoEventWireup="true" Inherits="Reports_DefaultView" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>
<!DOCTYPE html>
<html>
<head runat="server">
<meta charset="utf-8" />
<title>报表</title>
<bpm:CSSLink id="CSSLink1" runat="server" />
<script type="text/javascript">
function OpenForm(url) { window.open(url, "_blank"); }
</script>
</head>
<body>
<form id="form1" runat="server">
<bpm:BPMDataSource ID="_dsBPMDataSource" runat="server" />
<bpm:DataSourceToExcel ID="_dataSourceToExcel" runat="server" DataSourceID="_dsBPMDataSource" />
<div id="_pnlSearch" runat="server">
<bpm:QuickSearch ID="_quickSearch" runat="server" DisplayModel="Search" />
</div>
<div id="_pnlResult" runat="server">
<div><asp:Label ID="_labReport" runat="server" /> <asp:Label ID="_labKeyWords" runat="server" /></div>
<bpm:PeriodPicker ID="_periodPicker" runat="server" />
<div><asp:Label ID="_labPeriod" runat="server" /></div>
<asp:GridView ID="_gridMain" runat="server" DataSourceID="_dsBPMDataSource" AutoGenerateColumns="false" AllowPaging="true" AllowSorting="true"
    OnPageIndexChanged="_gridMain_PageIndexChanged" OnDataBound="_gridMain_DataBound" />
<div>
<asp:Label ID="_labExpStartRow" runat="server" Text="从第" /><asp:TextBox ID="_edtExpStartRow" runat="server" Text="1" Columns="5" />
<asp:RangeValidator ID="RangeValidator1" runat="server" ControlToValidate="_edtExpStartRow" Type="Integer" MinimumValue="1" MaximumValue="1000000" ErrorMessage="*" />
<asp:Label ID="_labExpRows" runat="server" Text="行起导出" /><asp:TextBox ID="_edtExpRows" runat="server" Text="1000" Columns="5" />
<asp:RangeValidator ID="RangeValidator2" runat="server" ControlToValidate="_edtExpRows" Type="Integer" MinimumValue="1" MaximumValue="1000000" ErrorMessage="*" />
<asp:Button ID="_Export" runat="server" Text="导出到Excel" OnClick="_Export_Click" CausesValidation="false" />
</div>
</div>
</form>
</body>
</html>
