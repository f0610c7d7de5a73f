<%@ Page Language="C#" AutoEventWireup="true" CodeFile="YX_UserEdit.aspx.cs" Inherits="Admin_YX_user_YX_UserEdit" %>
<html>
<head><title>修改会员</title>
<script src="../../Include/area.JS"></script>
<script>
function check_show() { document.getElementById('shop').style.display = document.getElementById('DropDownList1').value == '2' ? '' : 'none'; }
</script>
</head>
<body>
<form id="form1" runat="server">
用户名：<asp:Label ID="Label1" runat="server" /><br />
级别：<asp:DropDownList ID="DropDownList1" runat="server" /><br />
<span id="shop">店铺续费天数：<asp:DropDownList ID="DropDownList2" runat="server"><asp:ListItem>0</asp:ListItem><asp:ListItem>180</asp:ListItem></asp:DropDownList>
<asp:CheckBox ID="CheckBox2" runat="server" Text="更新开店时间" /></span><br />
新密码：<asp:TextBox ID="vippassword" runat="server" TextMode="Password" />（不填则不修改）<br />
真实姓名：<asp:TextBox ID="viprealname" runat="server" /><br />
性别：<asp:RadioButtonList ID="vipsex" runat="server" RepeatLayout="Flow"><asp:ListItem Value="0">男</asp:ListItem><asp:ListItem Value="1">女</asp:ListItem></asp:RadioButtonList><br />
密码问题：<asp:TextBox ID="vipquestion" runat="server" /> 答案：<asp:TextBox ID="vipanswer" runat="server" /><br />
E-mail：<asp:TextBox ID="vipemail" runat="server" /> 生日：<asp:TextBox ID="vipborn" runat="server" /><br />
地区：<select id="prov" name="prov" onchange="cityName(this.value,0)"><option value="0">不限</option></select>
<select id="city" name="city"></select>
<script>province('<%=prov%>'); cityName('<%=prov%>', '<%=city%>');</script><br />
地址：<asp:TextBox ID="vipaddr" runat="server" /> 邮编：<asp:TextBox ID="vippost" runat="server" /><br />
电话：<asp:TextBox ID="viptel" runat="server" /> 手机：<asp:TextBox ID="vipmobile" runat="server" /> 传真：<asp:TextBox ID="Fax" runat="server" /><br />
QQ：<asp:TextBox ID="vipqq" runat="server" /> MSN：<asp:TextBox ID="vipmsn" runat="server" /> 主页：<asp:TextBox ID="viphome" runat="server" /><br />
积分：<asp:TextBox ID="JF" runat="server" /> 余额：<asp:TextBox ID="txtMoney" runat="server" /><br />
身份证：<asp:TextBox ID="TextBox1" runat="server" /><br /><asp:Image ID="Image1" runat="server" /><br />
实名认证：<asp:RadioButtonList ID="CheckBox1" runat="server" RepeatLayout="Flow"><asp:ListItem Value="0">未认证</asp:ListItem><asp:ListItem Value="1">已认证</asp:ListItem><asp:ListItem Value="2">未通过</asp:ListItem></asp:RadioButtonList><br />
<asp:Button ID="modiinfo" runat="server" Text="保存" OnClick="modiinfo_Click1" />
</form>
<script>check_show();</script>
</body>
</html>
