using Xunit;

[Collection("site")]
public class CheckTests
{
    [Fact]
    public void UserNameCheckAnswersTrueWhenTaken()
    {
        Site.Member("check_o''user");
        // The answer is the plain text True or False. A name with a single quote must still be
        // found.
        Assert.Equal("True", Site.Get("YX_user/CheckUserName.aspx?Uname=check_o'user").Body);
        Assert.Equal("False", Site.Get("YX_user/CheckUserName.aspx?Uname=check_free").Body);
    }

    [Fact]
    public void EmailCheckAnswersTrueWhenTaken()
    {
        Site.Member("check_mail", ",YX_UserEmail", ",'o''taken@mail.example'");
        Assert.Equal("True", Site.Get("YX_user/CheckUserEmail.aspx?UEmail=o'taken@mail.example").Body);
        Assert.Equal("False", Site.Get("YX_user/CheckUserEmail.aspx?UEmail=free@mail.example").Body);
    }
}
