<%@ Page Language="C#" AutoEventWireup="true" CodeFile="YX_UserRank.aspx.cs" Inherits="Admin_YX_user_YX_UserRank" %>
<html>
<head><title>会员级别</title></head>
<body>
<a href="YX_UserRank.aspx">会员级别</a> | <a href="YX_UserRank.aspx?YX_FS=Add">添加级别</a>
<form id="form1" runat="server">
<asp:Panel ID="Panel1" runat="server">
<asp:DataGrid ID="dg1" runat="server" AutoGenerateColumns="False" OnItemDataBound="dg1_ItemDataBound">
<Columns>
<asp:TemplateColumn HeaderText="选择"><ItemTemplate><input type="checkbox" name="YX_CH" value="<%# Eval("YX_ID") %>" /></ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="YX_ID" HeaderText="编号" />
<asp:BoundColumn DataField="YX_Rankname" HeaderText="级别名称" />
<asp:BoundColumn DataField="YX_Zk" HeaderText="折扣" />
<asp:BoundColumn DataField="YX_SJMoney" HeaderText="升级金额" />
<asp:BoundColumn DataField="YX_MaxMoney" HeaderText="最高金额" />
<asp:TemplateColumn HeaderText="自动升级"><ItemTemplate><%# Ret_stat(Convert.ToInt32(Eval("YX_SFSJ"))) %>
<a href="?YX_FS=SJ&YX_MID=<%# Eval("YX_ID") %>">开启</a> <a href="?YX_FS=JJ&YX_MID=<%# Eval("YX_ID") %>">关闭</a></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href="?YX_FS=Edit&YX_MID=<%# Eval("YX_ID") %>">修改</a>
<a href="?YX_FS=Del&YX_MID=<%# Eval("YX_ID") %>" onclick="return confirm('确定删除？')">删除</a></ItemTemplate></asp:TemplateColumn>
</Columns>
</asp:DataGrid>
<asp:Label ID="Label1" runat="server" /> <asp:Label ID="Label2" runat="server" />
<asp:HyperLink ID="start" runat="server">首页</asp:HyperLink> <asp:HyperLink ID="prev" runat="server">上一页</asp:HyperLink>
<asp:HyperLink ID="next" runat="server">下一页</asp:HyperLink> <asp:HyperLink ID="max" runat="server">尾页</asp:HyperLink>
<asp:DropDownList ID="iPage" runat="server" AutoPostBack="True" OnSelectedIndexChanged="sic" />
<asp:Button ID="Button2" runat="server" Text="删除所选" OnClick="Button2_Click" />
</asp:Panel>
<asp:Panel ID="Panel2" runat="server" Visible="False">
级别名称：<asp:TextBox ID="YX_fcname" runat="server" /><br />
折扣：<asp:TextBox ID="YX_fcurl" runat="server" /><br />
升级金额：<asp:TextBox ID="YX_fclxs" runat="server" /><br />
最高金额：<asp:TextBox ID="YX_fctel" runat="server" /><br />
<asp:CheckBox ID="tj" runat="server" Text="自动升级" /><br />
<asp:Button ID="Button1" runat="server" Text="添加" OnClick="Button1_Click" />
</asp:Panel>
<asp:Panel ID="Panel3" runat="server" Visible="False">
级别名称：<asp:TextBox ID="TextBox1" runat="server" /><br />
折扣：<asp:TextBox ID="TextBox2" runat="server" /><br />
升级金额：<asp:TextBox ID="TextBox3" runat="server" /><br />
最高金额：<asp:TextBox ID="TextBox4" runat="server" /><br />
<asp:CheckBox ID="CheckBox1" runat="server" Text="自动升级" /><br />
<asp:Button ID="Button3" runat="server" Text="修改" OnClick="Button3_Click" />
</asp:Panel>
</form>
</body>
</html>
