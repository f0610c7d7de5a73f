using System;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

[Collection("site")]
public class MemberTests
{
    const string Page = "YX_user/YX_AdminUser.aspx";

    /// <summary>
    /// Counts list rows by their YX_CH tick boxes, one per member shown.
    /// </summary>
    static int Rows(Site.Answer a)
    {
        return Regex.Matches(a.Body, "name=\"YX_CH\"").Count;
    }

    [Fact]
    public void ListsAllWaitingConfirmedAndSearched()
    {
        // Extra columns and values start with a comma because Site.Member adds them after YX_User
        // and the name. The asserts below show that YX_Authentication 2 lists under Stat=reging
        // and 1 lists under Stat=regOk.
        Site.Member("list_wait", ",YX_Authentication", ",2");
        Site.Member("list_ok", ",YX_Authentication", ",1");
        string all = Site.Get(Page).Body, waiting = Site.Get(Page + "?Stat=reging").Body, confirmed = Site.Get(Page + "?Stat=regOk").Body;
        Assert.Contains("list_wait", all);
        Assert.Contains("list_ok", all);
        Assert.Contains("list_wait", waiting);
        Assert.DoesNotContain("list_ok", waiting);
        Assert.Contains("list_ok", confirmed);
        Assert.DoesNotContain("list_wait", confirmed);
        // With searchtype=2 the keyword matches names, and list_w is a prefix of list_wait only.
        string found = Site.Get(Page + "?Stat=search&searchtype=2&keyword=list_w").Body;
        Assert.Contains("list_wait", found);
        Assert.DoesNotContain("list_ok", found);
    }

    [Fact]
    public void SearchAndWaitingListStayFilteredOnLaterPages()
    {
        // With 21 hits, page one is full at 20 rows and page two holds one. YX_SHE=1 also counts
        // them in the approved total used at the end.
        for (int i = 0; i < 21; i++) Site.Member("page_hit" + i, ",YX_Authentication,YX_SHE", ",2,1");
        Site.Member("page_other");
        Site.Answer first = Site.Get(Page + "?Stat=search&searchtype=2&keyword=page_hit");
        Assert.Equal(20, Rows(first));
        // The next-page link is read from the page itself, relative to the Admin base, and
        // HTML-decoded so that &amp; becomes &.
        string next = HttpUtility.HtmlDecode(Regex.Match(first.Body, "id=\"next\" href=\"/Admin/([^\"]*)\"").Groups[1].Value);
        Site.Answer second = Site.Get(next);
        Assert.Equal(1, Rows(second));
        Assert.DoesNotContain("page_other", second.Body);
        // Posting a page number back must keep the same filter as following the link.
        Site.Answer picked = Site.Post(first, "__EVENTTARGET", "iPage", "iPage", "2");
        Assert.Equal(1, Rows(picked));
        Assert.DoesNotContain("page_other", picked.Body);
        // Other tests share this database, so expected counts come from the table. Page two shows
        // whatever follows the first 20.
        int waiting = Convert.ToInt32(Site.Db("select count(*) from YX_UserInfo where YX_Authentication=2"));
        Assert.Equal(waiting - 20, Rows(Site.Post(Site.Get(Page + "?Stat=reging"), "__EVENTTARGET", "iPage", "iPage", "2")));
        int approved = Convert.ToInt32(Site.Db("select count(*) from YX_UserInfo where YX_SHE=1"));
        // The expected count is YX_SHE=1 members less the first 20, so this search is counted by
        // that column, not by the keyword.
        Assert.Equal(approved - 20, Rows(Site.Post(Site.Get(Page + "?Stat=search&searchtype=3&keyword=page_other"), "__EVENTTARGET", "iPage", "iPage", "2")));
    }

    [Fact]
    public void AddsMemberWithChosenRankAndRefusesTakenName()
    {
        Site.Answer form = Site.Get(Page + "?Flag=Add");
        // DropDownList2 is stored as YX_UserRank.
        Site.Post(form, "AddUserName", "add_new", "DropDownList2", "2", "Button1", "添加");
        Assert.Equal(2, Convert.ToInt32(Site.Db("select YX_UserRank from YX_UserInfo where YX_User='add_new'")));
        // No password is posted, so this is the stored default hash.
        Assert.Equal("E1DB6F0379E148A24BE84916D1457BD0", Site.Db("select YX_UserPassWd from YX_UserInfo where YX_User='add_new'"));
        // Adding a member also adds a forum row in bbs_user.
        Assert.Equal(1, Convert.ToInt32(Site.Db("select count(*) from bbs_user where name='add_new'")));
        string taken = Site.Post(form, "AddUserName", "add_new", "DropDownList2", "1", "Button1", "添加").Body;
        Assert.Contains("该用户名已经存在", taken);
        Assert.DoesNotContain("操作成功", taken);
        Assert.Equal(1, Convert.ToInt32(Site.Db("select count(*) from YX_UserInfo where YX_User='add_new'")));
        // A refused add must leave no second forum row and no row with an empty name.
        Assert.Equal(1, Convert.ToInt32(Site.Db("select count(*) from bbs_user where name in ('add_new', '')")));
    }

    [Fact]
    public void ApprovesShopAndFreezesOneMember()
    {
        // The member gets a fixed YX_UserID of 40000 and starts with YX_SHE=1.
        int id = Site.Member("zz_member", ",YX_UserID,YX_SHE", ",40000,1");
        // Flag=1 sets YX_ShopOkDay to 180, clears YX_SHE and redirects back to the list.
        Assert.EndsWith("YX_user/YX_AdminUser.aspx", Site.Get(Page + "?YX_FS=ZZ&Flag=1&YX_MID=" + id).Location);
        Assert.Equal(180, Convert.ToInt32(Site.Db("select YX_ShopOkDay from YX_UserInfo where YX_UserID=" + id)));
        Assert.Equal(0, Convert.ToInt32(Site.Db("select YX_SHE from YX_UserInfo where YX_UserID=" + id)));
        // Flag=2 sets YX_DJ to 1.
        Site.Get(Page + "?YX_FS=ZZ&Flag=2&YX_MID=" + id);
        Assert.Equal(1, Convert.ToInt32(Site.Db("select YX_DJ from YX_UserInfo where YX_UserID=" + id)));
    }

    [Fact]
    public void ConfirmsWaitingMember()
    {
        int id = Site.Member("ok_member", ",YX_UserRank,YX_Authentication", ",2,2");
        Assert.Contains("Action=Ok&UserId=" + id, Site.Get(Page + "?Stat=reging").Body);
        Assert.Contains("操作成功", Site.Get(Page + "?Action=Ok&UserId=" + id).Body);
        Assert.Equal(1, Convert.ToInt32(Site.Db("select YX_Authentication from YX_UserInfo where YX_UserID=" + id)));
    }

    [Fact]
    public void EntersStorefrontAsMember()
    {
        int id = Site.Member("goin_member");
        Site.Answer a = Site.Get(Page + "?Action=goin&YX_MID=" + id);
        // Entering the storefront sets cookies by id only, and the member name must not appear in
        // them.
        Assert.Equal("http://127.0.0.1:8080/vipuser/default_vip.aspx", a.Location);
        Assert.Contains("YX_ShopUser=", a.Cookie);
        Assert.Contains("CH_userid=" + id, a.Cookie);
        Assert.DoesNotContain("goin_member", a.Cookie);
    }

    [Fact]
    public void DeletesMemberAndForumAccount()
    {
        int id = Site.Member("del_member");
        // The forum account is matched by user name, so deleting the member must remove it too.
        Site.Db("insert into DNT_users (username, password) values ('del_member', 'x')");
        Assert.Contains("删除用户成功", Site.Get(Page + "?YX_FS=Del&YX_MID=" + id).Body);
        Assert.Null(Site.Db("select YX_UserID from YX_UserInfo where YX_UserID=" + id));
        Assert.Null(Site.Db("select username from DNT_users where username='del_member'"));
    }

    [Fact]
    public void BatchActsOnTickedOrAllMembers()
    {
        int a = Site.Member("batch_a"), b = Site.Member("batch_b"), c = Site.Member("batch_c");
        // YX_CH carries the ticked ids comma-joined, as several ticked boxes of one name arrive.
        string ticked = a + "," + b, where = " from YX_UserInfo where YX_UserID in (" + ticked + ")";
        // DropDownList1 codes: 5 sets YX_DJ, 4 clears it, 0 sets YX_SHE and 1 deletes the ticked
        // members. With nothing ticked, 3 sets YX_SHE on all members and 2 deletes all of them.
        Site.Post(Site.Get(Page), "YX_CH", ticked, "DropDownList1", "5", "Button2", "执行");
        Assert.Equal(2, Convert.ToInt32(Site.Db("select sum(YX_DJ)" + where)));
        Assert.Equal(0, Convert.ToInt32(Site.Db("select YX_DJ from YX_UserInfo where YX_UserID=" + c)));
        Site.Post(Site.Get(Page), "YX_CH", ticked, "DropDownList1", "4", "Button2", "执行");
        Assert.Equal(0, Convert.ToInt32(Site.Db("select sum(YX_DJ)" + where)));
        Site.Post(Site.Get(Page), "YX_CH", ticked, "DropDownList1", "0", "Button2", "执行");
        Assert.Equal(2, Convert.ToInt32(Site.Db("select sum(YX_SHE)" + where)));
        Site.Post(Site.Get(Page), "YX_CH", ticked, "DropDownList1", "1", "Button2", "执行");
        Assert.Equal(0, Convert.ToInt32(Site.Db("select count(*)" + where)));
        Site.Post(Site.Get(Page), "DropDownList1", "3", "Button2", "执行");
        Assert.Equal(1, Convert.ToInt32(Site.Db("select YX_SHE from YX_UserInfo where YX_UserID=" + c)));
        // This step empties YX_UserInfo, so it stays last.
        Site.Post(Site.Get(Page), "DropDownList1", "2", "Button2", "执行");
        Assert.Equal(0, Convert.ToInt32(Site.Db("select count(*) from YX_UserInfo")));
    }

    [Fact]
    public void EditsMemberAndKeepsForumPasswordInStep()
    {
        int id = Site.Member("edit_member", ",YX_UserPassWd", ",'OLD'");
        Site.Db("insert into DNT_users (username, password) values ('edit_member', 'OLD')");
        string url = "YX_user/YX_UserEdit.aspx?YX_MID=" + id + "&YX_Rank=1";
        Site.Answer form = Site.Get(url);
        Assert.Contains("edit_member", form.Body);
        Assert.EndsWith("YX_user/YX_AdminUser.aspx", Site.Post(form, "vipemail", "new@mail.example", "JF", "40000", "modiinfo", "保存").Location);
        Assert.Equal(40000, Convert.ToInt32(Site.Db("select YX_JF from YX_UserInfo where YX_UserID=" + id)));
        // A points value that is not whole is refused.
        Assert.Contains("积分格式不正确", Site.Post(Site.Get(url), "JF", "1.5", "modiinfo", "保存").Body);
        Assert.Equal("new@mail.example", Site.Db("select YX_UserEmail from YX_UserInfo where YX_UserID=" + id));
        // A blank password field leaves both stored passwords unchanged.
        Assert.Equal("OLD", Site.Db("select YX_UserPassWd from YX_UserInfo where YX_UserID=" + id));
        Assert.Equal("OLD", Site.Db("select password from DNT_users where username='edit_member'"));
        Site.Post(Site.Get(url), "vippassword", "secret", "modiinfo", "保存");
        // The hash expected for the posted password, the same in both tables.
        string md5 = "5EBE2294ECD0E0F08EAB7690D2A6EE69";
        Assert.Equal(md5, Site.Db("select YX_UserPassWd from YX_UserInfo where YX_UserID=" + id));
        Assert.Equal(md5, Site.Db("select password from DNT_users where username='edit_member'"));
    }

    [Fact]
    public void ConfirmingShopMemberOpensItsShopOnce()
    {
        int id = Site.Member("shop_member", ",YX_UserRank", ",2");
        string url = "YX_user/YX_UserEdit.aspx?YX_MID=" + id + "&YX_Rank=2";
        // Saving twice must still create a single YX_Shop row. Confirming keeps the rank and sets
        // YX_Authentication to 1.
        Site.Post(Site.Get(url), "CheckBox1", "1", "modiinfo", "保存");
        Site.Post(Site.Get(url), "CheckBox1", "1", "modiinfo", "保存");
        Assert.Equal(1, Convert.ToInt32(Site.Db("select count(*) from YX_Shop where YX_SHOPUserID=" + id)));
        Assert.Equal("shop_member", Site.Db("select YX_SHOPuser from YX_Shop where YX_SHOPUserID=" + id));
        Assert.Equal(2, Convert.ToInt32(Site.Db("select YX_UserRank from YX_UserInfo where YX_UserID=" + id)));
        Assert.Equal(1, Convert.ToInt32(Site.Db("select YX_Authentication from YX_UserInfo where YX_UserID=" + id)));
    }
}
