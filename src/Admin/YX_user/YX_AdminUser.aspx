<%@ Page Language="C#" AutoEventWireup="true" CodeFile="YX_AdminUser.aspx.cs" Inherits="Admin_YX_user_YX_AdminUser" %>
<%@ Register Src="../YX_CheckLogin.ascx" TagName="YX_CheckLogin" TagPrefix="uc1" %>
<html>
<head runat="server"><title></title></head>
<body>
<a href="YX_AdminUser.aspx">全部会员</a> | <a href="YX_AdminUser.aspx?Stat=reging">等待审核</a> | <a href="YX_AdminUser.aspx?Stat=regOk">已审核</a> | <a href="YX_AdminUser.aspx?Flag=Add">添加会员</a>
<form action="YX_AdminUser.aspx" method="get">
<input type="hidden" name="Stat" value="search" />
<input type="text" name="keyword" />
<select name="searchtype">
<option value="1">编号</option><option value="2">用户名</option><option value="3">已审核</option><option value="4">未审核</option>
<option value="5">已冻结</option><option value="6">未冻结</option><option value="7">注册会员</option><option value="8">店铺会员</option>
</select>
<input type="submit" value="搜索" />
</form>
<form id="form1" runat="server">
<uc1:YX_CheckLogin ID="chk1" runat="server" />
<asp:Panel ID="Panel1" runat="server">
<asp:DataGrid ID="dg1" runat="server" AutoGenerateColumns="False" OnItemDataBound="dg1_ItemDataBound">
<Columns>
<asp:TemplateColumn HeaderText="选择"><ItemTemplate><input type="checkbox" name="YX_CH" value="<%# Eval("YX_UserID") %>" /></ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="YX_UserID" HeaderText="编号" />
<asp:BoundColumn DataField="YX_User" HeaderText="用户名" />
<asp:TemplateColumn HeaderText="级别"><ItemTemplate><%# SelRank(Convert.ToInt32(Eval("YX_UserRank"))) %></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="审核"><ItemTemplate><%# Ret_stat(Convert.ToInt32(Eval("YX_SHE")), "") %></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="冻结"><ItemTemplate><%# Ret_stat(Convert.ToInt32(Eval("YX_DJ")), "") %></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="店铺"><ItemTemplate><%# GetSringStat(Eval("YX_Authentication"), Convert.ToInt32(Eval("YX_UserID")), Eval("YX_UserRank")) %></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="操作"><ItemTemplate>
<a href="YX_UserEdit.aspx?YX_MID=<%# Eval("YX_UserID") %>&YX_Rank=<%# Eval("YX_UserRank") %>">修改</a>
<a href="?YX_FS=ZZ&Flag=1&YX_MID=<%# Eval("YX_UserID") %>">开通店铺</a>
<a href="?YX_FS=ZZ&Flag=2&YX_MID=<%# Eval("YX_UserID") %>">冻结</a>
<a href="?Action=goin&YX_MID=<%# Eval("YX_UserID") %>">进入前台</a>
<a href="?YX_FS=Del&YX_MID=<%# Eval("YX_UserID") %>" onclick="return confirm('确定删除？')">删除</a>
</ItemTemplate></asp:TemplateColumn>
</Columns>
</asp:DataGrid>
<asp:Label ID="Label1" runat="server" /> <asp:Label ID="Label2" runat="server" />
<asp:HyperLink ID="start" runat="server">首页</asp:HyperLink> <asp:HyperLink ID="prev" runat="server">上一页</asp:HyperLink>
<asp:HyperLink ID="next" runat="server">下一页</asp:HyperLink> <asp:HyperLink ID="max" runat="server">尾页</asp:HyperLink>
<asp:DropDownList ID="iPage" runat="server" AutoPostBack="True" OnSelectedIndexChanged="sic" />
<asp:DropDownList ID="DropDownList1" runat="server">
<asp:ListItem Value="0">审核所选</asp:ListItem><asp:ListItem Value="1">删除所选</asp:ListItem>
<asp:ListItem Value="2">删除全部</asp:ListItem><asp:ListItem Value="3">审核全部</asp:ListItem>
<asp:ListItem Value="4">解冻所选</asp:ListItem><asp:ListItem Value="5">冻结所选</asp:ListItem>
</asp:DropDownList>
<asp:Button ID="Button2" runat="server" Text="执行" OnClick="Button2_Click" />
</asp:Panel>
添加会员：用户名 <input type="text" id="AddUserName" runat="server" /> 级别 <asp:DropDownList ID="DropDownList2" runat="server" />
<asp:Button ID="Button1" runat="server" Text="添加" OnClick="Button1_Click2" />（初始密码123456）
</form>
</body>
</html>
