<%@ Control Language="C#" Inherits="View_Page_ServicePlan_UserControl_PolicyDetail" %>
<h3><%= isPageDetail ? "정책 수정" : "정책 추가" %></h3>
<asp:HiddenField ID="PolicyID" runat="server" Value="-1" />
정책명 <asp:TextBox ID="PolicyName" runat="server" />
<asp:CheckBox ID="ConnAuth" runat="server" Text="접속 권한" />
<asp:CheckBox ID="DriveAuth" runat="server" Text="드라이브 권한" />
<asp:CheckBox ID="AutoUpate" runat="server" Text="자동 업데이트" />
<asp:CheckBox ID="ClipBoard" runat="server" Text="클립보드" />
<asp:Button ID="Save" runat="server" Text="저장" OnClick="Save_Click" />
