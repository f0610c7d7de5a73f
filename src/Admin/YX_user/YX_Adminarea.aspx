<%@ Page Language="C#" AutoEventWireup="true" CodeFile="YX_Adminarea.aspx.cs" Inherits="Admin_YX_user_YX_Adminarea" %>
<%@ Register Src="../YX_areaclass.ascx" TagName="YX_areaclass" TagPrefix="uc1" %>
<html>
<head><title>地区管理</title></head>
<body>
<a href="YX_Adminarea.aspx">省份</a> | <a href="YX_Adminarea.aspx?YX_FS=Add">添加地区</a> | <a href="YX_Adminarea.aspx?YX_FS=JS">生成地区JS</a>
<form id="form1" runat="server">
<asp:Panel ID="Panel1" runat="server">
<asp:DataGrid ID="dg1" runat="server" AutoGenerateColumns="False">
<Columns>
<asp:BoundColumn DataField="YX_ID" HeaderText="编号" />
<asp:BoundColumn DataField="YX_parentID" HeaderText="上级" />
<asp:TemplateColumn HeaderText="地区"><ItemTemplate><%# Displaycsz(Convert.ToInt32(Eval("YX_ID")), Eval("YX_areaName").ToString()) %></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href="YX_Editarea.aspx?YX_MID=<%# Eval("YX_ID") %>">修改</a>
<a href="?YX_FS=Del&YX_MID=<%# Eval("YX_ID") %>" onclick="return confirm('将同时删除下级地区，确定删除？')">删除</a></ItemTemplate></asp:TemplateColumn>
</Columns>
</asp:DataGrid>
<asp:Label ID="Label1" runat="server" /> <asp:Label ID="Label2" runat="server" />
<asp:HyperLink ID="start" runat="server">首页</asp:HyperLink> <asp:HyperLink ID="prev" runat="server">上一页</asp:HyperLink>
<asp:HyperLink ID="next" runat="server">下一页</asp:HyperLink> <asp:HyperLink ID="max" runat="server">尾页</asp:HyperLink>
<asp:DropDownList ID="iPage" runat="server" AutoPostBack="True" OnSelectedIndexChanged="sic" />
</asp:Panel>
<asp:Panel ID="Panel2" runat="server" Visible="False">
地区名称：<asp:TextBox ID="YX_pp" runat="server" /> 上级：<uc1:YX_areaclass ID="areaclass1" runat="server" />
<asp:Button ID="Button1" runat="server" Text="添加" OnClick="Button1_Click" />
</asp:Panel>
</form>
</body>
</html>
