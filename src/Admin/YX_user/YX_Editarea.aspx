<%@ Page Language="C#" AutoEventWireup="true" CodeFile="YX_Editarea.aspx.cs" Inherits="Admin_YX_user_YX_Editarea" %>
<%@ Register Src="../YX_areaclass.ascx" TagName="YX_areaclass" TagPrefix="uc1" %>
<html>
<head><title>修改地区</title></head>
<body>
<form id="form1" runat="server">
地区名称：<asp:TextBox ID="TextBox1" runat="server" /> 上级：<uc1:YX_areaclass ID="areaclass1" runat="server" />
<asp:HiddenField ID="HiddenField1" runat="server" />
<asp:Button ID="Button3" runat="server" Text="修改" OnClick="Button3_Click1" />
</form>
</body>
</html>
