/*
 * Drives the site's home, map and data-entry controllers through fake requests and sessions, then
 * checks their JSON, views, redirects and the rows they leave in the database. Helpers build a
 * controller with an optional session and form, invoke one action, and turn a JsonResult into the
 * text a browser would get, so most checks compare whole JSON strings. Expected figures are worked
 * from the sample-data formula, so any sum can be traced back to places, sub-attributes, age
 * groups and sexes. The tests read fixed ids and counts, which hold only on freshly loaded data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Helpers;
using System.Web.Script.Serialization;
using System.Web.Mvc;
using MapSuite_using_MVC.Controllers;
using MapSuite_using_MVC.Models;
using Xunit;

namespace NDV.Tests
{
    // Accounts, posts, figures and data entry on the sample data of App_Data/sample.sql. A figure there is
    // 1000*place + 100*sub-attribute + 10*age group + sex (0 male, 1 female), for places 1-5 (Lahore City,
    // Lahore Cantt, Kasur, Okara, Karachi South) in two age groups.
    [Collection("db")]
    public class HomeTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so the database is reset before each one.
        /// Tests rely on this for fixed values such as a new user getting id 3 and a new post
        /// getting id 3.
        /// </summary>
        public HomeTests() { Db.Fresh(); }

        // The JSON text the site sends for a JsonResult.
        static string Json(ActionResult result)
        {
            // JavaScriptSerializer is the serializer behind MVC's Json results, so a bare bool
            // comes out as "true" or "false" and anonymous objects keep their property names as
            // keys. Passing a result that is not a JsonResult fails the cast.
            return new JavaScriptSerializer().Serialize(((JsonResult)result).Data);
        }

        /// <summary>
        /// Invokes the action on a new controller of type T with no session and the given
        /// name/value form pairs, and returns the JSON text. It suits only actions that need no
        /// logged-in user.
        /// </summary>
        static string Post<T>(string action, params string[] form) where T : Controller, new()
        {
            return Json(new T().With(null, Site.Form(form)).Invoke(action));
        }

        /// <summary>
        /// A session as it stands after user 1 logs in, holding the three keys UserLogin sets.
        /// Tests that need a logged-in user start from it.
        /// </summary>
        static FakeSession Ali()
        {
            var session = new FakeSession();
            session["UID"] = 1; session["UN"] = "Ali Khan"; session["MailID"] = "ali@example.com";
            return session;
        }

        /// <summary>
        /// Form fields for province 1, district 1 and tehsil 1, which is Lahore City. Figures
        /// splits this text into form pairs.
        /// </summary>
        const string Lahore = "Prov_ID=1&Dist_ID=1&Teh_ID=1";
        const string EducationNames = "[\"Primary\",\"Middle\",\"Matric\",\"Graduate\"]";

        // Lahore City's Education figures per year: 2007 (males 15 - 19), 2008 (20 - 24), 2009 none; all, then Middle's.
        const string LahoreCityByYear = "[[\"2007\",\"2008\",\"2009\"]," + EducationNames + ",[1100,1200,1300,1400]," + EducationNames + ",[1110,1210,1310,1410],[],[]]";
        /// <summary>
        /// For Middle alone, each year gives one age-group label and the male figure. For example,
        /// 2007's 1200 is 1000·1 (place) + 100·2 (Middle) + 10·0 (15 - 19) + 0 (male).
        /// </summary>
        const string LahoreCityMiddleByYear = "[[\"2007\",\"2008\",\"2009\"],[\"15 - 19\"],[1200],[\"20 - 24\"],[1210],[],[]]";

        /// <summary>
        /// The form starts with the attribute name and the sub-attribute id, which is 0 when not
        /// given, followed by each name=value pair of the place. For example, Lahore adds Prov_ID
        /// 1, Dist_ID 1 and Teh_ID 1.
        /// </summary>
        static string Figures<T>(string action, string place, string attribute, int sub = 0) where T : Controller, new()
        {
            var form = new List<string> { "Attr_Name", attribute, "SubAttr", sub.ToString() };
            foreach (var pair in place.Split('&')) form.AddRange(pair.Split('='));
            return Post<T>(action, form.ToArray());
        }

        [Fact]
        public void RegisterStoresTheUserAndLogsIn()
        {
            // The new user gets id 3 because the sample holds two users. The date of birth is
            // joined from date, month and year in that order. The password is stored as a hash
            // that Crypto.VerifyHashedPassword accepts, not as the plain text.
            var session = new FakeSession();
            var result = (RedirectToRouteResult)new HomeController().With(session, Site.Form("fname", "Bilal", "lname", "Aslam", "email", "bilal@example.com",
                "phone", "0333", "pswd", "pw1", "cnic", "1", "job", "Clerk", "loc", "Okara", "qualification", "BA", "date", "1", "month", "2", "year", "1995")).Invoke("GetRegistered");
            Assert.Equal("Index", result.RouteValues["action"]);
            Assert.Equal(3, session["UID"]);
            Assert.Equal("Bilal Aslam", session["UN"]);
            var user = new NDVEntities().User_Info.Find(3);
            Assert.Equal("bilal@example.com", user.Email);
            Assert.Equal("1/2/1995", user.DOB);
            Assert.True(Crypto.VerifyHashedPassword(user.Password, "pw1"));
        }

        [Fact]
        public void LoginNeedsTheRightPassword()
        {
            var session = new FakeSession();
            // A wrong password answers "false" and leaves the session without a user. The same
            // session then takes a right password, and all three keys are set.
            Assert.Equal("false", Json(new HomeController().With(session, Site.Form("Email", "ali@example.com", "Password", "sara12345")).Invoke("UserLogin")));
            Assert.Null(session["UID"]);
            Assert.Equal("true", Json(new HomeController().With(session, Site.Form("Email", "ali@example.com", "Password", "ali12345")).Invoke("UserLogin")));
            Assert.Equal(1, session["UID"]);
            Assert.Equal("Ali Khan", session["UN"]);
            Assert.Equal("ali@example.com", session["MailID"]);
        }

        [Fact]
        public void UserExistTellsWhetherAnEmailIsTaken()
        {
            // The email goes in the form field "n". The answer is "true" when an existing user
            // already has that email.
            Assert.Equal("true", Post<HomeController>("UserExist", "n", "sara@example.com"));
            Assert.Equal("false", Post<HomeController>("UserExist", "n", "nobody@example.com"));
        }

        [Fact]
        public void EditProfileChangesTheLoggedInUser()
        {
            var session = Ali();
            // RealPost(true) builds a POST carrying the site's own form. The user count stays at
            // 2, so the action updates user 1 instead of adding a user. The session's display name
            // follows the new last name while UID stays the same.
            var result = new HomeController().With(session, Site.RealPost(true, "fname", "Ali", "lname", "Butt", "email", "ali.butt@example.com", "phone", "0301",
                "pswd", "new1", "cnic", "9", "job", "Farmer", "loc", "Kasur", "gender", "Male")).Invoke("EditProfile");
            Assert.IsType<RedirectToRouteResult>(result);
            var db = new NDVEntities();
            Assert.Equal(2, db.User_Info.Count());
            var user = db.User_Info.Find(1);
            Assert.Equal(new[] { "Butt", "ali.butt@example.com", "Farmer", "Kasur" }, new[] { user.Last_Name, user.Email, user.Job, user.Location });
            Assert.True(Crypto.VerifyHashedPassword(user.Password, "new1"));
            Assert.Equal("Ali Butt", session["UN"]);
            Assert.Equal(1, session["UID"]);
        }

        [Fact]
        public void EditProfileTakesOnlyAPostOfTheSitesOwnForm()
        {
            var form = Site.Form("fname", "Ali", "lname", "Butt", "email", "ali@example.com", "pswd", "new1");
            // The same form sent as a GET throws InvalidOperationException. A post built with
            // RealPost(false) fails the anti-forgery check. Either way, user 1's stored last name
            // stays as it was.
            var controller = new HomeController().With(Ali(), form);
            ((FakeRequest)controller.Request).Method = "GET";
            Assert.Throws<InvalidOperationException>(() => controller.Invoke("EditProfile"));
            Assert.Throws<HttpAntiForgeryException>(() => new HomeController().With(Ali(), Site.RealPost(false, "lname", "Butt", "pswd", "new1")).Invoke("EditProfile"));
            Assert.Equal("Khan", new NDVEntities().User_Info.Find(1).Last_Name);
        }

        [Fact]
        public void PostPagesListTheUsersAndAllPosts()
        {
            // Both pages fill the same view data: "data" holds the logged-in user's posts (only
            // post 1), and "Alldata" holds every post.
            foreach (var page in new[] { "Index", "AllProblemPosts" })
            {
                var view = (ViewResult)new HomeController().With(Ali()).Invoke(page);
                Assert.Equal(new[] { 1 }, ((List<Problem_Post>)view.ViewData["data"]).Select(p => p.Id));
                Assert.Equal(new[] { 1, 2 }, ((List<Problem_Post>)view.ViewData["Alldata"]).Select(p => p.Id));
                Assert.Equal("Ali Khan", view.ViewData["uname"]);
                // With a session that holds no user, each page redirects to HomePage instead of
                // returning a view.
                var loggedOut = new FakeSession();
                new HomeController().With(loggedOut).Invoke("HomePage");
                Assert.Equal("HomePage", ((RedirectToRouteResult)new HomeController().With(loggedOut).Invoke(page)).RouteValues["action"]);
            }
            // MyProblemPosts lists only user 1's posts, and the sample has one of them.
            var mine = (ViewResult)new HomeController().With(Ali()).Invoke("MyProblemPosts");
            Assert.Equal("The 2017 figures for Kasur look too low.", ((List<Problem_Post>)mine.ViewData["data"]).Single().Problem);
        }

        [Fact]
        public void SaveProblemPostStoresThePost()
        {
            // The saved post gets the next id, 3. Its owner comes from the session's UID, its
            // likes start at 0, and its time is the current time.
            var result = (RedirectToRouteResult)new HomeController().With(Ali(), Site.Form("msg1", "Where are the 2023 figures?")).Invoke("saveProblemPost");
            Assert.Equal("Index", result.RouteValues["action"]);
            var post = new NDVEntities().Problem_Post.Find(3);
            Assert.Equal(1, post.User_ID);
            Assert.Equal("Where are the 2023 figures?", post.Problem);
            Assert.Equal(0, post.Like);
            Assert.Equal(DateTime.Today, post.Time.Value.Date);
        }

        [Fact]
        public void SaveCommentStoresDateAndTime()
        {
            // The form names user 2, but the stored comment has User_ID 1 from the session, while
            // Post_ID 2 is taken from the form.
            Assert.Equal("true", Json(new HomeController().With(Ali(), Site.Form("Coment_Text", "Soon", "User_ID", "2", "Post_ID", "2")).Invoke("saveComment")));
            var comment = new NDVEntities().Coments.Single(c => c.Coment_ID == 2);
            Assert.Equal("Soon", comment.Coment_Text);
            Assert.Equal(new int?[] { 1, 2 }, new[] { comment.User_ID, comment.Post_ID });
            Assert.Equal(DateTime.Today, comment.Date);
            // Time is stored as a time of day, so a new comment falls within the last minute of
            // DateTime.Now.TimeOfDay. Comment 1 keeps its sample 12:15.
            Assert.InRange(comment.Time.Value, DateTime.Now.TimeOfDay.Add(TimeSpan.FromMinutes(-1)), DateTime.Now.TimeOfDay);
            Assert.Equal(new TimeSpan(12, 15, 0), new NDVEntities().Coments.Find(1).Time);
        }

        [Fact]
        public void DeletePostRemovesAnExistingPostOfTheUser()
        {
            // Each call posts one id under a new controller with user 1's session.
            Func<string, string> delete = id => Json(new HomeController().With(Ali(), Site.Form("Id", id)).Invoke("deletePost"));
            Assert.Equal("true", delete("1"));
            Assert.Null(new NDVEntities().Problem_Post.Find(1));
            // A missing id (99) and post 2, which belongs to the other user, both answer "false"
            // and delete nothing, so exactly one post is left.
            Assert.Equal("false", delete("99"));
            Assert.Equal("false", delete("2"));
            Assert.Equal(1, new NDVEntities().Problem_Post.Count());
        }

        [Fact]
        public void SaveMessagesStoresTheContactMessage()
        {
            // No session is passed, so a contact message needs no logged-in user.
            Assert.IsType<RedirectToRouteResult>(new HomeController().With(null, Site.Form("un", "Bilal", "em", "b@example.com", "ph", "123", "msg", "Hello")).Invoke("SaveMessages"));
            var message = new NDVEntities().UserMessages.Single();
            Assert.Equal(new[] { "Bilal", "b@example.com", "123", "Hello" }, new[] { message.Username, message.Email, message.PhoneNo, message.Message });
        }

        [Fact]
        public void LocationCascadeGoesDownToUnionCouncils()
        {
            // For locationToLocation, Province_ID picks the level rather than a parent: 1 lists
            // provinces, 2 districts and 3 tehsils. The later actions filter by the parent id they
            // are given.
            Assert.Equal("{\"name\":[\"Punjab\",\"Sindh\",\"Khyber Pakhtunkhwa\",\"Balochistan\"],\"id\":[1,2,3,4]}", Post<HomeController>("locationToLocation", "Province_ID", "1"));
            Assert.Equal("{\"name\":[\"Lahore\",\"Kasur\",\"Okara\",\"Karachi\",\"Hyderabad\"],\"id\":[1,2,3,4,5]}", Post<HomeController>("locationToLocation", "Province_ID", "2"));
            Assert.Contains("\"Hyderabad City\"],\"id\":[1,2,3,4,5,6]}", Post<HomeController>("locationToLocation", "Province_ID", "3"));
            Assert.Equal("{\"name\":[\"Karachi\",\"Hyderabad\"],\"id\":[4,5]}", Post<HomeController>("provinceToDistrict", "Province_ID", "2"));
            Assert.Equal("{\"name\":[\"Lahore City\",\"Lahore Cantt\"],\"id\":[1,2]}", Post<HomeController>("districtToTehsil", "District_ID", "1"));
            Assert.Equal("{\"name\":[\"Gulberg\",\"Model Town\"],\"id\":[1,2]}", Post<HomeController>("tehsilToTown", "Tehsil_ID", "1"));
            Assert.Equal("{\"name\":[\"UC 1 Gulberg\",\"UC 2 Gulberg\"],\"id\":[1,2]}", Post<HomeController>("townToUC", "Town_ID", "1"));
        }

        [Fact]
        public void AttributeListsNameTheSubAttributes()
        {
            // The three controllers answer the same sub-attribute list under different key pairs.
            // getColumnName takes attribute id 2 (Religion) and prefixes the table headers, while
            // getColumnNamemy takes the attribute by name.
            Assert.Equal("{\"name\":[\"Primary\",\"Middle\",\"Matric\",\"Graduate\"],\"id\":[1,2,3,4]}", Post<HomeController>("attToSubAttr", "Attribute_Name", "Education"));
            Assert.Equal("{\"NamesArray\":[\"Muslim\",\"Christian\",\"Hindu\"],\"idArray\":[5,6,7]}", Post<Map1Controller>("attToSubAttr", "Attribute_Name", "Religion"));
            Assert.Equal("{\"a\":[\"Muslim\",\"Christian\",\"Hindu\"],\"b\":[5,6,7]}", Post<MapController>("attToSubAttr", "Attribute_Name", "Religion"));
            Assert.Equal("[\"Sr#\",\"Year\",\"Gender\",\"Age Group\",\"Muslim\",\"Christian\",\"Hindu\"]", Post<HomeController>("getColumnName", "y", "2"));
            Assert.Equal("[\"Muslim\",\"Christian\",\"Hindu\"]", Post<HomeController>("getColumnNameOnly", "y", "2"));
            Assert.Equal("[\"sr.\",\"Year.\",\"Gender.\",\"Age Group.\",\"Primary\",\"Middle\",\"Matric\",\"Graduate\"]", Post<HomeController>("insertManualData", "l", "5"));
            Assert.Equal("[\"sr.\",\"Year.\",\"Gender.\",\"Age Group.\",\"Muslim\",\"Christian\",\"Hindu\"]", Post<HomeController>("getColumnNamemy", "y", "Religion"));
        }

        [Fact]
        public void AttributeFiguresSumEachSubAttributeOverTheMaleScenerios()
        {
            const string names = "[\"Primary\",\"Middle\",\"Matric\",\"Graduate\"]";
            // Punjab: places 1-4; Lahore: 1 and 2; Lahore City: place 1 (its union council place 6 has no figures)
            Assert.Equal("[" + names + ",[20840,21640,22440,23240]]", Figures<HomeController>("OnlyProvinceWithAttribute", "Prov_ID=1", "Education"));
            // Lahore covers places 1 and 2: 2000·3 + 4·100 + 2·10 = 6420.
            Assert.Equal("[" + names + ",[6420,6820,7220,7620]]", Figures<HomeController>("OnlyProvinceAndDistrictWithAttribute", Lahore, "Education"));
            Assert.Equal("[" + names + ",[2210,2410,2610,2810]]", Figures<HomeController>("ProvinceDistrictTehsilWithAttribute", Lahore, "Education"));
            // Muslim is Religion's first column, so its sub-attribute term is 100 even though its
            // id is 5. For Sindh, place 5: 2000·5 + 2·100 + 10 = 10210.
            Assert.Equal("[[\"Muslim\",\"Christian\",\"Hindu\"],[10210,10410,10610]]", Figures<HomeController>("OnlyProvinceWithAttribute", "Prov_ID=2", "Religion"));
        }

        [Fact]
        public void SubAttributeFiguresGiveMaleAndFemaleTotals()
        {
            // The second number is the female total. Each of the eight female figures is its male
            // figure plus 1, so 21640 + 8 = 21648.
            Assert.Equal("[[\"Middle\"],21640,21648]", Figures<HomeController>("OnlyProvinceWithSub_Attribute", "Prov_ID=1", "Education", 2));
            Assert.Equal("[[\"Middle\"],6820,6824]", Figures<HomeController>("OnlyProvinceAndDistrictWithSub_Attribute", Lahore, "Education", 2));
            Assert.Equal("[[\"Graduate\"],2810,2812]", Figures<HomeController>("ProvinceDistrictTehsilWithSub_Attribute", Lahore, "Education", 4));
        }

        [Fact]
        public void SubAttributeFiguresTakeTheColumnOfTheSubAttributeInItsAttribute()
        {
            // Christian (id 6) is Religion's second sub-attribute
            Assert.Equal("[[\"Christian\"],10410,10412]", Figures<HomeController>("OnlyProvinceWithSub_Attribute", "Prov_ID=2", "Religion", 6));
            Assert.Equal("[[\"Christian\"],6820,6824]", Figures<HomeController>("OnlyProvinceAndDistrictWithSub_Attribute", Lahore, "Religion", 6));
            Assert.Equal("[[\"Christian\"],2410,2412]", Figures<HomeController>("ProvinceDistrictTehsilWithSub_Attribute", Lahore, "Religion", 6));
            // Map1 answers only the male total.
            Assert.Equal("[[\"Christian\"],10410]", Figures<Map1Controller>("OnlyProvinceWithSub_Attribute", "Prov_ID=2", "Religion", 6));
            Assert.Equal("[[\"Christian\"],6820]", Figures<Map1Controller>("OnlyProvinceAndDistrictWithSub_Attribute", Lahore, "Religion", 6));
            Assert.Equal("[[\"Christian\"],2410]", Figures<Map1Controller>("ProvinceDistrictTehsilWithSub_Attribute", Lahore, "Religion", 6));
            // a sub-attribute of another attribute (and so of an attribute without sub-attributes) has no figures
            Assert.Throws<InvalidOperationException>(() => Figures<HomeController>("OnlyProvinceAndDistrictWithSub_Attribute", Lahore, "Education", 6));
            Assert.Throws<InvalidOperationException>(() => Figures<Map1Controller>("OnlyProvinceAndDistrictWithSub_Attribute", Lahore, "Education", 6));
        }

        [Fact]
        public void MissingFemaleFiguresAndEmptyFiguresCountAsNone()
        {
            // Lahore City, Education: no female 20 - 24 scenerio, no female Graduate figure of 15 - 19, an empty male Middle figure of 15 - 19
            new NDVEntities().Database.ExecuteSqlCommand("DELETE FROM \"Scenerio\" WHERE \"Scenerio_ID\" = 4; DELETE FROM \"Multi_Value\" WHERE \"Scenerio_ID\" = 4 OR \"ID\" = 12;" +
                " UPDATE \"Multi_Value\" SET \"M_Attr_Value\" = NULL WHERE \"ID\" = 2");
            // Both of Lahore City's female Graduate figures are gone, so the female total is 0.
            Assert.Equal("[[\"Graduate\"],2810,0]", Figures<HomeController>("ProvinceDistrictTehsilWithSub_Attribute", Lahore, "Education", 4));
            // For Lahore, the female Graduate total becomes 7624 − (1401 + 1411) = 4812. Punjab's
            // below drops by the same 2812.
            Assert.Equal("[[\"Graduate\"],7620,4812]", Figures<HomeController>("OnlyProvinceAndDistrictWithSub_Attribute", Lahore, "Education", 4));
            Assert.Equal("[[\"Graduate\"],23240,20436]", Figures<HomeController>("OnlyProvinceWithSub_Attribute", "Prov_ID=1", "Education", 4));
            // The NULL male Middle figure for 15 - 19 counts as none, leaving 1210. On the female
            // side only the 15 - 19 figure is left: 1000 + 200 + 0 + 1 = 1201.
            Assert.Equal("[[\"Middle\"],1210,1201]", Figures<HomeController>("ProvinceDistrictTehsilWithSub_Attribute", Lahore, "Education", 2));
            Assert.Equal("[" + EducationNames + ",[2210,1210,2610,2810]]", Figures<HomeController>("ProvinceDistrictTehsilWithAttribute", Lahore, "Education"));
            // Map1's district total loses the NULL figure: 6820 − 1200 = 5620. The next line
            // reaches the same district through shapefile id 11.
            Assert.Equal("[[\"Middle\"],5620]", Figures<Map1Controller>("OnlyProvinceAndDistrictWithSub_Attribute", Lahore, "Education", 2));
            Assert.Contains(EducationNames + ",[6420,5620,", Figures<Map1Controller>("OnlyProvinceAndDistrictWithAttribute", "Prov_ID=1&Dist_ID=11", "Education"));
        }

        [Fact]
        public void ChangeAttributeShowsTheTehsilPlacesFigures()
        {
            // These actions look only at the tehsil's place and split the figures by year.
            // UserRelatedData gives the same sums as ProvinceDistrictTehsilWithAttribute.
            Assert.Equal(LahoreCityByYear, Figures<HomeController>("changeAttribute", Lahore, "Education"));
            Assert.Equal(LahoreCityMiddleByYear, Figures<HomeController>("changeSubAttribute", Lahore, "Education", 2));
            Assert.Equal("[" + EducationNames + ",[2210,2410,2610,2810]]", Figures<HomeController>("UserRelatedData", Lahore, "Education"));
        }

        [Fact]
        public void UnknownAttributeHasNoFigures()
        {
            // Health is not among the attributes, so both controllers throw.
            Assert.Throws<InvalidOperationException>(() => Figures<HomeController>("OnlyProvinceWithAttribute", "Prov_ID=1", "Health"));
            Assert.Throws<InvalidOperationException>(() => Figures<Map1Controller>("OnlyProvinceWithAttribute", "Prov_ID=1", "Health"));
        }

        [Fact]
        public void Map1FiguresTakeShapefileIdsThroughDbfToNDV()
        {
            // shapefile ids: provinces 1 Punjab, 2 Sindh; districts 11 Lahore, 13 Okara, 14 Karachi
            Assert.Equal("[[\"Primary\",\"Middle\",\"Matric\",\"Graduate\"],[10210,10410,10610,10810]]", Figures<Map1Controller>("OnlyProvinceWithAttribute", "Prov_ID=2", "Education"));
            Assert.Equal("[[\"2007\",\"2008\",\"2009\"],[\"Muslim\",\"Christian\",\"Hindu\"],[8210,8410,8610]]", Figures<Map1Controller>("OnlyProvinceAndDistrictWithAttribute", "Prov_ID=1&Dist_ID=13", "Religion"));
            Assert.Equal(LahoreCityByYear, Figures<Map1Controller>("changeAttribute", "Prov_ID=1&Dist_ID=11", "Education"));
            Assert.Equal(LahoreCityMiddleByYear, Figures<Map1Controller>("changeSubAttribute2", "Prov_ID=1&Dist_ID=11", "Education", 2));
        }

        [Fact]
        public void Map1AndMapFiguresByNDVIds()
        {
            // With NDV ids, Map1's sub-attribute actions give only the male total.
            Assert.Equal("[[\"Middle\"],21640]", Figures<Map1Controller>("OnlyProvinceWithSub_Attribute", "Prov_ID=1", "Education", 2));
            Assert.Equal("[[\"Middle\"],6820]", Figures<Map1Controller>("OnlyProvinceAndDistrictWithSub_Attribute", Lahore, "Education", 2));
            Assert.Equal("[[\"Primary\",\"Middle\",\"Matric\",\"Graduate\"],[2210,2410,2610,2810]]", Figures<Map1Controller>("ProvinceDistrictTehsilWithAttribute", Lahore, "Education"));
            Assert.Equal("[[\"Middle\"],2410]", Figures<Map1Controller>("ProvinceDistrictTehsilWithSub_Attribute", Lahore, "Education", 2));
            // MapController answers a bare figures array with no names. Kasur is place 3: 6000 +
            // 210 = 6210.
            Assert.Equal("[6210,6410,6610,6810]", Figures<MapController>("OnlyProvinceAndDistrictWithAttribute", "Prov_ID=1&Dist_ID=2", "Education"));
        }

        [Fact]
        public void PeopleDataStoresANewAttributeAndItsValues()
        {
            Assert.IsType<ViewResult>(new HomeController().With().Invoke("ManualDataEntry"));
            // "y" holds the header and "z" the values flattened in rows of the header's length, so
            // 10 values over 5 columns make 2 rows. The new attribute Wealth gets id 3 with Flag
            // 1, and its sub-attributes come from the columns after Year, Age and Gender.
            Post<HomeController>("PeopleData", "y", "Year,Age,Gender,Rich,Poor", "z", "2007,15 - 19,Female,110,70,2018,20 - 24,Male,5,6", "name", "Wealth", "loc", "1");
            var db = new NDVEntities();
            Assert.Equal(1, db.Attributes.Single(a => a.Attribute_Name == "Wealth").Flag);
            Assert.Equal(new[] { "Rich", "Poor" }, db.Sub_Attribute.Where(s => s.Attribute_ID == 3).Select(s => s.SubAttr_Name));
            var scenerio = db.Scenerios.Single(s => s.Year == 2018);
            // Each row becomes a scenerio at location "loc" with that row's year, age and gender.
            Assert.Equal(new object[] { 1, "20 - 24", "Male", 3 }, new object[] { scenerio.Location_ID, scenerio.Age, scenerio.Gender, scenerio.Attribute_ID });
            var rows = db.New_People_Data.OrderBy(n => n.Id).ToList();
            // Each value of a row becomes its own New_People_Data row, named by its column, in
            // posting order.
            Assert.Equal(new[] { "Rich 110", "Poor 70", "Rich 5", "Poor 6" }, rows.Select(n => n.Multi_Value_Name + " " + n.Multi_Value_Stats));
            Assert.Equal(scenerio.Scenerio_ID, rows[3].Scenerio_ID);
            Assert.All(rows, n => Assert.Equal(3, db.Scenerios.Find(n.Scenerio_ID).Attribute_ID));
            // A value that is not a number ("many") throws FormatException.
            Assert.Throws<FormatException>(() => Post<HomeController>("PeopleData", "y", "Year,Age,Gender,Rich,Poor", "z", "2019,15 - 19,Male,many,6", "name", "Wealth", "loc", "1"));
        }

        [Fact]
        public void PlaceDataStoresRowsAndAddsSubAttributesOnlyForANewAttribute()
        {
            // The first post sends 6 values over 3 columns, which makes 2 rows. Place scenerios
            // carry the fixed Age "A" and Gender "B", which is how the check below picks them out.
            Post<HomeController>("PlaceData", "y", "Year,Roads,Schools", "z", "2016,12,3,2017,14,5", "name", "Facilities", "loc", "1");
            Post<HomeController>("PlaceData", "y", "Year,Roads,Schools", "z", "2017,15,6", "name", "Facilities", "loc", "1");
            var db = new NDVEntities();
            // The second post of Facilities adds no attribute or sub-attribute, so there are still
            // 3 attributes. It also reuses the 2017 scenerio, since only two scenerios exist, but
            // its rows are still appended.
            Assert.Equal(3, db.Attributes.Count());
            Assert.Equal(new[] { "Roads", "Schools" }, db.Sub_Attribute.Where(s => s.Attribute_ID == 3).Select(s => s.SubAttr_Name));
            var years = db.Scenerios.Where(s => s.Age == "A" && s.Gender == "B").ToDictionary(s => s.Scenerio_ID, s => s.Year);
            Assert.Equal(new[] { 2016, 2017 }, years.Values.Select(y => y.Value).OrderBy(y => y));
            Assert.Equal(new[] { "2016 Roads 12", "2016 Schools 3", "2017 Roads 14", "2017 Schools 5", "2017 Roads 15", "2017 Schools 6" },
                db.New_Place_Data.OrderBy(n => n.Id).ToList().Select(n => years[n.Scenerio_ID.Value] + " " + n.Multi_Value_Name + " " + n.Multi_Value_Stats));

            // another new attribute in a year that Facilities has: a scenerio of its own
            Post<HomeController>("PlaceData", "y", "Year,Wells", "z", "2017,7", "name", "Water", "loc", "1");
            db = new NDVEntities();
            // Water gets attribute id 4 and its own 2017 scenerio, separate from Facilities' one.
            Assert.Equal(4, db.Scenerios.Find(db.New_Place_Data.Single(n => n.Multi_Value_Name == "Wells").Scenerio_ID).Attribute_ID);
        }

        [Fact]
        public void RuntimeGraphsIsAPage()
        {
            Assert.IsType<ViewResult>(new HomeController().With().Invoke("RuntimeGraphs"));
        }
    }
}
