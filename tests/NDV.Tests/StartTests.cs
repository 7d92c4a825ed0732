/*
 * Checks that HomeController's HomePage blanks the MailID, UN and UID session values while
 * ErrorPage blanks UN alone; both return a ViewResult, captured and not rendered.
 */
using System.Web.Mvc;
using MapSuite_using_MVC.Controllers;
using Xunit;

namespace NDV.Tests
{
    public class StartTests
    {
        [Fact]
        public void HomePageLogsTheSessionOut()
        {
            var session = new FakeSession();
            session["MailID"] = "ali@ndv.pk"; session["UN"] = "Ali Khan"; session["UID"] = 1;
            // The session given to With is the one asserted on below, so the action's writes show
            // here.
            var result = new HomeController().With(session).Invoke("HomePage");
            Assert.IsType<ViewResult>(result);
            Assert.Equal("", session["MailID"]);
            Assert.Equal("", session["UN"]);
            Assert.Equal("", session["UID"]);
        }

        [Fact]
        public void ErrorPageClearsTheUserName()
        {
            var session = new FakeSession();
            session["UN"] = "Ali Khan"; session["UID"] = 1;
            Assert.IsType<ViewResult>(new HomeController().With(session).Invoke("ErrorPage"));
            Assert.Equal("", session["UN"]);
            // UID still holding 1 shows ErrorPage leaves it alone.
            Assert.Equal(1, session["UID"]);
        }
    }
}
