using System;
using Xunit;

[Collection("site")]
public class RankTests
{
    const string Page = "YX_user/YX_UserRank.aspx";

    /// <summary>
    /// Highest rank id. It serves as the rank count because deleting renumbers the ranks to stay
    /// gapless.
    /// </summary>
    static int Ranks()
    {
        return Convert.ToInt32(Site.Db("select max(YX_ID) from YX_UserRank"));
    }

    /// <summary>
    /// The discount is posted in YX_fcurl, and YX_fctel is stored as YX_MaxMoney.
    /// </summary>
    static int AddRank(string name, string discount)
    {
        Site.Post(Site.Get(Page + "?YX_FS=Add"), "YX_fcname", name, "YX_fcurl", discount, "YX_fctel", "50000", "Button1", "添加");
        return Convert.ToInt32(Site.Db("select YX_ID from YX_UserRank where YX_Rankname='" + name + "'"));
    }

    /// <summary>
    /// Builds one discount per rank, each equal to its rank id so that removals show, e.g. n=3
    /// gives "1,2,3".
    /// </summary>
    static string Discounts(int n)
    {
        string s = "1";
        for (int i = 2; i <= n; i++) s += "," + i;
        return s;
    }

    [Fact]
    public void ListsRanksAndSwitchesUpgradeFlag()
    {
        Assert.Contains("店铺会员", Site.Get(Page).Body);
        // SJ sets YX_SFSJ to 1 and JJ clears it.
        Assert.EndsWith("YX_user/YX_UserRank.aspx", Site.Get(Page + "?YX_FS=SJ&YX_MID=2").Location);
        Assert.Equal(1, Convert.ToInt32(Site.Db("select YX_SFSJ from YX_UserRank where YX_ID=2")));
        Site.Get(Page + "?YX_FS=JJ&YX_MID=2");
        Assert.Equal(0, Convert.ToInt32(Site.Db("select YX_SFSJ from YX_UserRank where YX_ID=2")));
    }

    [Fact]
    public void AddsRankWithDiscountForEveryProductAndRefusesTakenName()
    {
        int n = Ranks();
        // A new rank must append its discount to every product's list.
        Site.Db("insert into YX_Product (YX_ProDZ) values ('" + Discounts(n) + "')");
        int product = Convert.ToInt32(Site.Db("select max(YX_ID) from YX_Product"));
        Assert.Equal(n + 1, AddRank("金牌会员", "9.5"));
        Assert.Equal(50000, Convert.ToInt32(Site.Db("select YX_MaxMoney from YX_UserRank where YX_ID=" + (n + 1))));
        Assert.Equal(Discounts(n) + ",9.5", Site.Db("select YX_ProDZ from YX_Product where YX_ID=" + product));
        Assert.Contains("此会员级别已经存在", Site.Post(Site.Get(Page + "?YX_FS=Add"), "YX_fcname", "金牌会员", "YX_fcurl", "8", "Button1", "添加").Body);
        Assert.Equal(n + 1, Ranks());
    }

    [Fact]
    public void EditsRankAndRefusesTakenName()
    {
        int id = AddRank("edit_rank", "9");
        Site.Answer form = Site.Get(Page + "?YX_FS=Edit&YX_MID=" + id);
        Assert.Contains("value=\"edit_rank\"", form.Body);
        // A ticked CheckBox1 sets YX_SFSJ.
        Site.Post(form, "TextBox1", "edited_rank", "TextBox2", "8.5", "CheckBox1", "on", "Button3", "修改");
        Assert.Equal(8.5, Convert.ToDouble(Site.Db("select YX_Zk from YX_UserRank where YX_Rankname='edited_rank'")));
        Assert.Equal(1, Convert.ToInt32(Site.Db("select YX_SFSJ from YX_UserRank where YX_ID=" + id)));
        Assert.Contains("此会员级别已经存在", Site.Post(form, "TextBox1", "注册会员", "Button3", "修改").Body);
        Assert.Equal("edited_rank", Site.Db("select YX_Rankname from YX_UserRank where YX_ID=" + id));
    }

    [Fact]
    public void DeletesRankWithItsDiscountAndRenumbersTheRest()
    {
        int third = AddRank("del_rank3", "7");
        AddRank("del_rank4", "6");
        int n = Ranks();
        Site.Db("insert into YX_Product (YX_ProDZ) values ('" + Discounts(n) + "')");
        int product = Convert.ToInt32(Site.Db("select max(YX_ID) from YX_Product"));
        // A product with an empty discount list must not stop the delete.
        Site.Db("insert into YX_Product (YX_ProDZ) values ('')");
        Assert.EndsWith("YX_user/YX_UserRank.aspx", Site.Get(Page + "?YX_FS=Del&YX_MID=" + third).Location);
        Assert.Null(Site.Db("select YX_ID from YX_UserRank where YX_Rankname='del_rank3'"));
        // Later ranks move down one id.
        Assert.Equal(third, Convert.ToInt32(Site.Db("select YX_ID from YX_UserRank where YX_Rankname='del_rank4'")));
        // For n=5 and third=3, "1,2,3,4,5" becomes "1,2,4,5".
        Assert.Equal(Discounts(n).Replace("," + third + ",", ","), Site.Db("select YX_ProDZ from YX_Product where YX_ID=" + product));
        // Rank 1 is refused.
        Assert.Contains("该项目不准删除", Site.Get(Page + "?YX_FS=Del&YX_MID=1").Body);
        Assert.Equal(n - 1, Ranks());
        // With nothing ticked, the post still redirects and deletes nothing.
        Assert.EndsWith("YX_user/YX_UserRank.aspx", Site.Post(Site.Get(Page), "Button2", "删除所选").Location);
        Assert.Equal(n - 1, Ranks());
        Site.Post(Site.Get(Page), "YX_CH", third.ToString(), "Button2", "删除所选");
        Assert.Null(Site.Db("select YX_ID from YX_UserRank where YX_Rankname='del_rank4'"));
    }
}
