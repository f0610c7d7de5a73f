<%@ Application Language="C#" %>
<script runat="server">
    void Application_Start(object sender, EventArgs e)
    {
        Application["http"] = System.Configuration.ConfigurationManager.AppSettings["http"];
    }
</script>
