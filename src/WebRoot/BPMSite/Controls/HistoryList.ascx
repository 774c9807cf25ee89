<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_HistoryList" %>
<%@ Register Assembly="BPM" Namespace="BPM.WebControls" TagPrefix="bpm" %>
<%@ Register Assembly="BPM" Namespace="XFormDesigner.Framework.Web.UI" TagPrefix="xf" %>
<h3><asp:Label id="_labTitle" runat="server" /></h3>
<asp:Panel id="_pnlResult" runat="server">
<asp:DropDownList id="_cmbProcessNames" runat="server" /> <asp:TextBox id="_schBox" runat="server" />
<asp:Button id="_btnSch" runat="server" Text="查找" OnClick="_btnSch_Click" CausesValidation="false" />
<asp:Button id="_btnAdvSch" runat="server" Text="高级查找" OnClick="_btnAdvSch_Click" CausesValidation="false" />
共<asp:Label id="_labCount" runat="server" />条
<asp:Image id="Image11" runat="server" Visible="false" /><asp:Image id="Image12" runat="server" Visible="false" /><asp:Image id="Image13" runat="server" Visible="false" />
<asp:Image id="Image14" runat="server" Visible="false" /><asp:Image id="Image15" runat="server" Visible="false" /><asp:Image id="Image16" runat="server" Visible="false" />
<asp:Image id="Image21" runat="server" Visible="false" /><asp:Image id="Image22" runat="server" Visible="false" /><asp:Image id="Image23" runat="server" Visible="false" />
<asp:Image id="Image24" runat="server" Visible="false" /><asp:Image id="Image25" runat="server" Visible="false" /><asp:Image id="Image26" runat="server" Visible="false" />
<asp:Image id="Image27" runat="server" Visible="false" /><asp:Image id="Image28" runat="server" Visible="false" /><asp:Image id="Image29" runat="server" Visible="false" />
<asp:Table id="_table1" runat="server" CssClass="HistoryList" />
<bpm:NavigateBar id="_navigateBar" runat="server" />
</asp:Panel>
<asp:Panel id="_pnlAdvSch" runat="server" Visible="false">
<h4><asp:Label id="_labCaption1" runat="server" /></h4>
<table>
<tr><td><asp:Label id="_labProcessName" runat="server" /></td><td><asp:DropDownList id="_cmbAdvProcessNames" runat="server" /> <asp:Label id="_labProcessNameDesc" runat="server" /></td></tr>
<tr><td><asp:Label id="_labSN" runat="server" /></td><td><asp:TextBox id="_edtSN" runat="server" /> <asp:Label id="_labSNDesc" runat="server" /></td></tr>
<tr><td><asp:Label id="_labPostUser" runat="server" /></td><td><asp:TextBox id="_edtPostUser" runat="server" /> <asp:Label id="_labPostUserDesc" runat="server" /></td></tr>
<tr><td><asp:Label id="_labDate" runat="server" /></td><td><asp:DropDownList id="_cmbDate" runat="server" /> <xf:XDateTimePicker id="_edtDate1" runat="server" /><asp:Label id="_labDateSp" runat="server" Text="-" /><xf:XDateTimePicker id="_edtDate2" runat="server" /> <asp:Label id="_labDateDesc" runat="server" /></td></tr>
<tr><td><asp:Label id="_labStatus" runat="server" /></td><td><asp:DropDownList id="_cmbStatus" runat="server" /> <asp:Label id="_labStatusDesc" runat="server" /></td></tr>
<tr><td><asp:Label id="_labKeyWord" runat="server" /></td><td><asp:TextBox id="_edtKeyWord" runat="server" /> <asp:Label id="_labKeyWordDesc" runat="server" /></td></tr>
</table>
<asp:Button id="_btnAdvSch1" runat="server" OnClick="_btnAdvSch1_Click" CausesValidation="false" /> <asp:Button id="_btnReset1" runat="server" OnClientClick="this.form.reset();return false;" CausesValidation="false" /> <asp:Button id="_btnAdvSchBack1" runat="server" CausesValidation="false" />
<h4><asp:Label id="_labCaption2" runat="server" /></h4>
<asp:Label id="_labRecpUser" runat="server" /> <asp:TextBox id="_edtRecpUser" runat="server" /> <asp:Label id="_labRecpUserDesc" runat="server" /><br />
<asp:Button id="_btnAdvSch2" runat="server" OnClick="_btnAdvSch2_Click" CausesValidation="false" /> <asp:Button id="_btnReset2" runat="server" OnClientClick="this.form.reset();return false;" CausesValidation="false" /> <asp:Button id="_btnAdvSchBack2" runat="server" CausesValidation="false" />
</asp:Panel>
