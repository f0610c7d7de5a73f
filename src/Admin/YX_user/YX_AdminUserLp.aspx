<%@ Page Language="C#" AutoEventWireup="true" CodeFile="YX_AdminUserLp.aspx.cs" Inherits="Admin_YX_user_YX_AdminUserLp" %>
<html>
<head><title>礼品兑换</title></head>
<body>
<a href="YX_AdminUserLp.aspx">全部兑换</a> | <a href="YX_AdminUserLp.aspx?Cod=Ok">已处理</a>
<form id="form1" runat="server">
<asp:DataGrid ID="dg1" runat="server" AutoGenerateColumns="False" OnItemDataBound="dg1_ItemDataBound">
<Columns>
<asp:BoundColumn DataField="YX_ID" HeaderText="编号" />
<asp:BoundColumn DataField="YX_User" HeaderText="会员" />
<asp:BoundColumn DataField="YX_LpName" HeaderText="礼品" />
<asp:TemplateColumn HeaderText="状态"><ItemTemplate><%# stat(Convert.ToInt32(Eval("YX_LpStat"))) %></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href="?Cod=Send&YX_MID=<%# Eval("YX_ID") %>&username=<%# Server.UrlEncode(Eval("YX_User").ToString()) %>"><%# stat(Convert.ToInt32(Eval("YX_LpStat")), 1) %></a>
<a href="?YX_FS=Del&YX_MID=<%# Eval("YX_ID") %>" onclick="return confirm('确定删除？')">删除</a></ItemTemplate></asp:TemplateColumn>
</Columns>
</asp:DataGrid>
<asp:Label ID="Label1" runat="server" /> <asp:Label ID="Label2" runat="server" />
<asp:HyperLink ID="start" runat="server">首页</asp:HyperLink> <asp:HyperLink ID="prev" runat="server">上一页</asp:HyperLink>
<asp:HyperLink ID="next" runat="server">下一页</asp:HyperLink> <asp:HyperLink ID="max" runat="server">尾页</asp:HyperLink>
<asp:DropDownList ID="iPage" runat="server" AutoPostBack="True" OnSelectedIndexChanged="sic" />
</form>
</body>
</html>
