<%@ Control Language="C#" ClassName="YX_CheckLogin" %>
<%-- Stand-in: the admin sign-in check of an admin column (_Column) is not part of this module; this control checks nothing. --%>
<script runat="server">
    public int _Column;
</script>
