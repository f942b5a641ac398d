<%@ Page Language="C#" Inherits="View_Page_ServicePlan_PolicyManage" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<%@ Register Src="PolicyDetail.ascx" TagPrefix="uc" TagName="PolicyDetail" %>
<!DOCTYPE html>
<html>
<head runat="server">
<meta charset="utf-8" />
<title>정책 관리</title>
<script>
// Loads the row of the clicked modify button into the detail form.
function loadPolicy(button, id) {
    var cells = button.parentNode.parentNode.cells, field = function (name) { return document.getElementById('policyDetails_' + name); };
    field('PolicyID').value = id;
    field('PolicyName').value = cells[0].innerText;
    ['ConnAuth', 'DriveAuth', 'AutoUpate', 'ClipBoard'].forEach(function (name, i) { field(name).checked = cells[i + 1].innerText == 'True'; });
}
</script>
</head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
<telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel1" runat="server" />
<telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" />
<h2>정책 관리</h2>
<a href="javascript:__doPostBack('RadAjaxManager1','')">새로고침</a>
<telerik:RadButton ID="RadExportExcel" runat="server" Text="엑셀로 내보내기" OnClick="RadExportExcel_Click" />
<telerik:RadGrid ID="PolicyGrid" runat="server" AutoGenerateColumns="false" ShowHeaderWhenEmpty="true" SelectedRowStyle-BackColor="LightBlue"
    OnNeedDataSource="PolicyGrid_NeedDataSource" OnItemCommand="PolicyGrid_ItemCommand" OnSelectedIndexChanged="PolicyGrid_SelectedIndexChanged"
    OnDataBound="PolicyGrid_DataBound" OnLoad="PolicyGrid_Load">
<Columns>
<telerik:GridBoundColumn UniqueName="PolicyName" DataField="PolicyName" HeaderText="정책명" />
<telerik:GridBoundColumn UniqueName="ConnAuth" DataField="ConnAuth" HeaderText="접속 권한" />
<telerik:GridBoundColumn UniqueName="DriveAuth" DataField="DriveAuth" HeaderText="드라이브 권한" />
<telerik:GridBoundColumn UniqueName="AutoUpate" DataField="AutoUpate" HeaderText="자동 업데이트" />
<telerik:GridBoundColumn UniqueName="ClipBoard" DataField="ClipBoard" HeaderText="클립보드" />
<telerik:GridTemplateColumn UniqueName="ModifyPolicy" HeaderText="수정"><ItemTemplate>
<input type="button" value="수정" onclick="loadPolicy(this, <%# Eval("PolicyID") %>)" />
</ItemTemplate></telerik:GridTemplateColumn>
<telerik:GridTemplateColumn UniqueName="DetailButton" HeaderText="선택"><ItemTemplate>
<asp:LinkButton runat="server" CommandName="Select" Text="선택" />
</ItemTemplate></telerik:GridTemplateColumn>
</Columns>
</telerik:RadGrid>
<telerik:RadTabStrip ID="ViewChooser" runat="server" OnTabClick="ViewChooser_TabClick">
<Tabs>
<telerik:RadTab Text="정책 수정" Value="PolicyDetail.ascx" />
<telerik:RadTab Text="정책 추가" Value="PolicyAdd" />
</Tabs>
</telerik:RadTabStrip>
<asp:Panel ID="Content" runat="server">
<uc:PolicyDetail ID="policyDetails" runat="server" />
드라이브 <telerik:RadComboBox ID="RadComboBoxDrive" runat="server" OnInit="RadComboBoxDrive_Init" />
</asp:Panel>
<telerik:RadAjaxLoadingPanel ID="ContentLoadingPanel" runat="server" />
</form>
</body>
</html>
