<%@ Page Language="C#" AutoEventWireup="true" CodeFile="YX_UserCollection.aspx.cs" Inherits="Admin_YX_user_YX_UserCollection" %>
<html>
<head><title>会员收藏</title></head>
<body>
<form id="form1" runat="server">
<asp:DataGrid ID="dg1" runat="server" AutoGenerateColumns="False" OnItemDataBound="dg1_ItemDataBound">
<Columns>
<asp:TemplateColumn HeaderText="选择"><ItemTemplate><input type="checkbox" name="YX_CH" value="<%# Eval("YX_ID") %>" /></ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="YX_ID" HeaderText="编号" />
<asp:BoundColumn DataField="YX_User" HeaderText="会员" />
<asp:BoundColumn DataField="YX_ProName" HeaderText="收藏商品" />
<asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href="?YX_FS=Del&YX_MID=<%# Eval("YX_ID") %>" onclick="return confirm('确定删除？')">删除</a></ItemTemplate></asp:TemplateColumn>
</Columns>
</asp:DataGrid>
<asp:Label ID="Label1" runat="server" /> <asp:Label ID="Label2" runat="server" />
<asp:HyperLink ID="start" runat="server">首页</asp:HyperLink> <asp:HyperLink ID="prev" runat="server">上一页</asp:HyperLink>
<asp:HyperLink ID="next" runat="server">下一页</asp:HyperLink> <asp:HyperLink ID="max" runat="server">尾页</asp:HyperLink>
<asp:DropDownList ID="iPage" runat="server" AutoPostBack="True" OnSelectedIndexChanged="sic" />
<asp:Button ID="Button2" runat="server" Text="删除所选" OnClick="Button2_Click" />
</form>
</body>
</html>
