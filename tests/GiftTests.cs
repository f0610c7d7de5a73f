using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

[Collection("site")]
public class GiftTests
{
    const string Page = "YX_user/YX_AdminUserLp.aspx";

    /// <summary>
    /// sent is 0 for an open gift and 1 for a sent one.
    /// </summary>
    static int Gift(string user, int sent)
    {
        Site.Db("insert into YX_OKJp (YX_User, YX_LpName, YX_LpStat) values ('" + user + "', '茶杯', " + sent + ")");
        return Convert.ToInt32(Site.Db("select max(YX_ID) from YX_OKJp"));
    }

    [Fact]
    public void ListsAllOrSentOnlyAlsoWhenPaged()
    {
        Gift("gift_open", 0);
        // 21 rows at 20 per page make a second page, where the open gift is expected.
        for (int i = 0; i < 20; i++) Gift("gift_sent", 1);
        Assert.Contains("gift_open", Site.Get(Page + "?iPage=2").Body);
        // A 21st sent gift gives the Ok filter two pages, and its page 2 must still exclude open
        // gifts.
        Gift("gift_sent", 1);
        Assert.DoesNotContain("gift_open", Site.Get(Page + "?Cod=Ok&iPage=2").Body);
        Site.Answer sent = Site.Get(Page + "?Cod=Ok");
        Assert.Contains("gift_sent", sent.Body);
        // Paging through the picker postback must keep the Ok filter too.
        Assert.DoesNotContain("gift_open", Site.Post(sent, "__EVENTTARGET", "iPage", "iPage", "2").Body);
    }

    [Fact]
    public void SendsGiftAndMessagesTheMember()
    {
        int member = Site.Member("送礼会员", ",YX_UserID", ",50000"), gift = Gift("送礼会员", 0);
        // The user name in the send link is URL-encoded UTF-8.
        Assert.Contains("username=%e9%80%81", Site.Get(Page).Body);
        // Sending sets YX_LpStat to 1 and leaves a message whose Yx_SendID is the member's ID.
        Assert.Contains("操作成功", Site.Get(Page + "?Cod=Send&YX_MID=" + gift + "&username=%E9%80%81%E7%A4%BC%E4%BC%9A%E5%91%98").Body);
        Assert.Equal(1, Convert.ToInt32(Site.Db("select YX_LpStat from YX_OKJp where YX_ID=" + gift)));
        Assert.Equal(member, Convert.ToInt32(Site.Db("select Yx_SendID from Yx_Messages where Yx_UserName='送礼会员'")));
    }

    [Fact]
    public void DeletesGift()
    {
        int gift = 40000;
        Site.Db("insert into YX_OKJp (YX_ID, YX_User, YX_LpName, YX_LpStat) values (40000, 'gift_del', '茶杯', 0)");
        Site.Get(Page + "?YX_FS=Del&YX_MID=" + gift);
        Assert.Null(Site.Db("select YX_ID from YX_OKJp where YX_ID=" + gift));
    }

    [Fact]
    public void ListsAndDeletesFavourites()
    {
        string[] id = { "40000", "40001", "40002" };
        for (int i = 0; i < 3; i++)
            Site.Db("insert into YX_Collection (YX_ID, YX_User, YX_ProName) values (" + id[i] + ", 'fav_user', '收藏" + i + "')");
        Site.Answer list = Site.Get("YX_user/YX_UserCollection.aspx");
        Assert.Contains("收藏2", list.Body);
        Site.Get("YX_user/YX_UserCollection.aspx?YX_FS=Del&YX_MID=" + id[0]);
        Site.Post(list, "YX_CH", id[1], "Button2", "删除所选");
        Assert.Equal(id[2], Site.Db("select YX_ID from YX_Collection where YX_User='fav_user'").ToString());
        Assert.Equal(1, Convert.ToInt32(Site.Db("select count(*) from YX_Collection where YX_User='fav_user'")));
    }

    [Fact]
    public void UploadsPictureAndRefusesOtherTypes()
    {
        string page = "YX_Product/YX_Upfile.aspx", folder = Path.Combine(Site.Root, "src/YX_UpFile/UserJB");
        int before = Directory.GetFiles(folder).Length;
        // A non-image file is refused and nothing is written to the folder.
        Assert.Contains("图片只支持", Site.PostFile(Site.Get(page), "note.txt", new byte[] { 1, 2 }).Body);
        Assert.Equal(before, Directory.GetFiles(folder).Length);
        Site.Answer a = Site.PostFile(Site.Get(page), "photo.GIF", new byte[] { 71, 73, 70 });
        // An upper-case .GIF is stored under a numeric name with a lower-case .gif extension, and
        // its bytes are unchanged.
        string url = Regex.Match(a.Body, "imgUrl.value='(YX_UpFile/UserJB/\\d+\\.gif)'").Groups[1].Value;
        string file = Path.Combine(Site.Root, "src", url);
        Assert.Equal(new byte[] { 71, 73, 70 }, File.ReadAllBytes(file));
        File.Delete(file);
    }
}
