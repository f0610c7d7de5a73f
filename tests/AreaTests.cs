using System;
using System.IO;
using Xunit;

/// <summary>
/// Tests in the "site" collection never run in parallel, so max(YX_ID) reads this test's own row.
/// </summary>
[Collection("site")]
public class AreaTests
{
    const string Page = "YX_user/YX_Adminarea.aspx";

    /// <summary>
    /// Parent 0 marks a province. The new row's ID is returned.
    /// </summary>
    static int Area(string name, int parent)
    {
        Site.Db("insert into YX_area (YX_parentID, YX_areaName) values (" + parent + ", '" + name + "')");
        return Convert.ToInt32(Site.Db("select max(YX_ID) from YX_area"));
    }

    [Fact]
    public void ListsProvincesAndAProvincesCities()
    {
        int province = Area("列表省", 0);
        Area("列表市", province);
        string provinces = Site.Get(Page).Body;
        // Provinces link to their own city list through yx_parentid.
        Assert.Contains("<a href=?YX_FS=s_area&yx_parentid=" + province + ">列表省</a>", provinces);
        Assert.DoesNotContain("列表市", provinces);
        string cities = Site.Get(Page + "?YX_FS=s_area&yx_parentid=" + province).Body;
        Assert.Contains("列表市", cities);
        Assert.DoesNotContain("列表省", cities);
    }

    [Fact]
    public void AddsProvinceAndCityUnderIt()
    {
        Site.Answer form = Site.Get(Page + "?YX_FS=Add");
        Assert.Contains("操作成功", Site.Post(form, "YX_pp", "新省", "yx_parentid", "0", "Button1", "添加").Body);
        int province = Convert.ToInt32(Site.Db("select YX_ID from YX_area where YX_areaName='新省' and YX_parentID=0"));
        form = Site.Get(Page + "?YX_FS=Add");
        Assert.Contains("<option value=\"" + province + "\">新省</option>", form.Body);
        Site.Post(form, "YX_pp", "新市", "yx_parentid", province.ToString(), "Button1", "添加");
        Assert.Equal(province, Convert.ToInt32(Site.Db("select YX_parentID from YX_area where YX_areaName='新市'")));
    }

    [Fact]
    public void DeletesAreaWithCitiesUnlessProductsOrMembersAreThere()
    {
        int province = Area("删除省", 0), city = Area("删除市", province);
        // A product whose yx_sf is the province blocks deleting it.
        Site.Db("insert into YX_Product (yx_sf) values (" + province + ")");
        Assert.Contains("还有商品", Site.Get(Page + "?YX_FS=Del&YX_MID=" + province).Body);
        Site.Db("delete from YX_Product where yx_sf=" + province);
        // A member tied to the city through yx_cs blocks deleting the city.
        int member = Site.Member("area_member", ",yx_cs", "," + city);
        Assert.Contains("还有会员", Site.Get(Page + "?YX_FS=Del&YX_MID=" + city).Body);
        // Both refusals leave the province and the city in place.
        Assert.Equal(2, Convert.ToInt32(Site.Db("select count(*) from YX_area where YX_ID in (" + province + "," + city + ")")));
        Site.Db("delete from YX_UserInfo where YX_UserID=" + member);
        // Deleting a province also removes its cities.
        Site.Get(Page + "?YX_FS=Del&YX_MID=" + province);
        Assert.Equal(0, Convert.ToInt32(Site.Db("select count(*) from YX_area where YX_ID in (" + province + "," + city + ")")));
    }

    [Fact]
    public void WritesAreaScriptWithEachProvincesCities()
    {
        int province = Area("脚本省", 0), city = Area("脚本\"市", province);
        Assert.Contains("操作成功", Site.Get(Page + "?YX_FS=JS").Body);
        string js = File.ReadAllText(Path.Combine(Site.Root, "src/Include/area.JS"));
        Assert.Contains("\"脚本省\"", js);
        // Each province gets a city name array and a matching city ID array.
        Assert.Contains("var city" + province + "=[\"脚本\\u0022市\"];", js);
        Assert.Contains("var cityint" + province + "=[" + city + "];", js);
    }

    [Fact]
    public void RenamesAreaAndMovesCity()
    {
        int first = Area("原省", 0), second = Area("另省", 0), city = Area("原市", first);
        Site.Answer form = Site.Get("YX_user/YX_Editarea.aspx?YX_MID=" + city);
        // The edit page preselects the current parent.
        Assert.Contains("<option value=\"" + first + "\" selected>原省</option>", form.Body);
        Assert.Contains("YX_Adminarea.aspx?YX_FS=admin", Site.Post(form, "TextBox1", "新名市", "yx_parentid", second.ToString(), "Button3", "修改").Body);
        Assert.Equal(second, Convert.ToInt32(Site.Db("select YX_parentID from YX_area where YX_areaName='新名市'")));
        // Editing a province offers no other province as its parent.
        Assert.DoesNotContain("另省", Site.Get("YX_user/YX_Editarea.aspx?YX_MID=" + first).Body);
    }
}
