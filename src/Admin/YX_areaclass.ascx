<%@ Control Language="C#" ClassName="YX_areaclass" %>
<%@ Import Namespace="System.Data" %>
<script runat="server">
    //NOSet=1：本地区是省份，只能选顶级；SelectID：选中的上级地区
    public int NOSet = 0;
    public int SelectID = 0;
</script>
<select name="yx_parentid">
<option value="0">顶级地区</option>
<% if (NOSet != 1) foreach (DataRow dr in new ChangeHope.ChangHope_DB().Db_ds("select * from YX_area where YX_parentID=0", "YX_area").Tables[0].Rows) { %>
<option value="<%= dr[0] %>"<%= Convert.ToInt32(dr[0]) == SelectID ? " selected" : "" %>><%= Server.HtmlEncode(dr[2].ToString()) %></option>
<% } %>
</select>
