/*
 * Holds the account and location actions of the controller, all backed by a new NDVEntities
 * context per call. Login, registration and profile editing record the signed-in user in Session
 * under "MailID", "UN" and "UID", and the post-related actions need an int in Session["UID"] or
 * they redirect to HomePage. The location actions return cascading lookup lists (province to
 * district to tehsil to town to union council, and attribute to sub-attribute) as JSON. Each
 * lookup returns parallel name and id arrays built by two queries with the same filter.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Helpers;
using System.Data.SqlClient;
using MapSuite_using_MVC.Models;
using System.Data.Entity;
using System.Data.SqlTypes;
using Attribute = MapSuite_using_MVC.Models.Attribute;



namespace MapSuite_using_MVC.Controllers
{
    public partial class HomeController : Controller
    {
        public ActionResult MyProblemPosts()
        {
            // The "is int" test rejects both a missing key and any non-int value, so only a
            // logged-in user reaches the query.
            if (!(Session["UID"] is int)) return RedirectToAction("HomePage");
            uid = (int)Session["UID"];
            NDVEntities data = new NDVEntities();
            
            // Hands the view this user's problem posts as a materialized list, filtered by the uid
            // just read from Session.
            ViewBag.data = data.Problem_Post.Where(x1 => x1.User_ID == uid).ToList();
            ViewBag.uname = Session["UN"];
            ViewBag.ud = Session["UID"];
            return View();
        }

        
        public ActionResult ErrorPage()
        {

            // Blanks the display name kept in Session; UID and MailID are left as they were.
            Session["UN"] = "";

            return View();

            
        }

        [HttpPost]
        public ActionResult saveProblemPost()
        {
            NDVEntities data = new NDVEntities();

            Problem_Post problem_pos = new Problem_Post();
            if (!(Session["UID"] is int)) return RedirectToAction("HomePage");
            uid = (int)Session["UID"];
            // The user ID is looked up again in User_Info rather than taken straight from Session,
            // so a session UID with no matching row leaves the array empty and the indexing below
            // throws.
            int[] userIds = data.User_Info.Where(x => (x.User_ID == uid)).Select(x => x.User_ID).ToArray();


            problem_pos.User_ID = userIds[0];
            problem_pos.Problem = Request["msg1"];
            // A new post starts with zero likes, dislikes and reports and is stamped with the
            // server's local time.
            problem_pos.Like = 0;
            problem_pos.Dislike = 0;
            problem_pos.Report = 0;
            problem_pos.Time = DateTime.Now;
            data.Problem_Post.Add(problem_pos);

            data.SaveChanges();

            return RedirectToAction("Index");
        }
        [HttpPost]
        public ActionResult SaveMessages()
        {
            NDVEntities data = new NDVEntities();
            // Stores a contact message from form fields "un", "em", "ph" and "msg" as they arrive,
            // with no session check.
            UserMessage message = new UserMessage();
            message.Username = Request["un"];
            message.Email = Request["em"];
            message.PhoneNo = Request["ph"];
            message.Message = Request["msg"];
            data.UserMessages.Add(message);
            data.SaveChanges();


            return RedirectToAction("Index");
        }

        [HttpPost]
        public JsonResult UserLogin(User_Info userInfo)
        {
            bool valid = false;


            NDVEntities data = new NDVEntities();
            string mail = userInfo.Email;
            string word = userInfo.Password;

            // ToList pulls the rows matching the email into memory before the password check,
            // because Crypto.VerifyHashedPassword cannot be translated to SQL by LINQ to Entities.
            // Only rows whose stored hash verifies against the supplied password remain.
            var y = data.User_Info.Where(z => z.Email.Equals(mail)).ToList().Where(z => Crypto.VerifyHashedPassword(z.Password, word));


            // If nothing matches, the loop never runs, valid stays false and Session is left
            // untouched. Each matching row overwrites the session values, so with several matches
            // the last one enumerated wins.
            foreach (var x in y)
            {
                if (x.Email.Equals(mail))
                {
                    ViewBag.EmailAdd = x.Email;
                    Session["MailID"] = x.Email;
                    Session["UN"] = x.First_Name + " " + x.Last_Name;
                    Session["UID"] = x.User_ID;
                    uid = x.User_ID;
                    valid = true;

                }
                else
                {
                    Session["MailID"] = "";
                    Session["UN"] = "";
                    Session["UID"] = 0;
                    valid = false;
                }

            }
            if (valid == true)
            {

                // Both branches return the same JSON boolean, so the client only learns true or
                // false.
                return Json(valid, JsonRequestBehavior.AllowGet);
            }
            return Json(valid, JsonRequestBehavior.AllowGet);
            
        }
        
        /// <summary>
        /// Returns the User_ID of the last row enumerated with this exact email, or 0 when no row
        /// matches.
        /// </summary>
        public int idFromEmail(string nm)
        {

            NDVEntities data = new NDVEntities();
            int id = 0;

            var y = data.User_Info.Where(z => (z.Email.Equals(nm)));

            
            foreach (var x in y)
            {
                id = x.User_ID;
            }
            return id;
        }


        [HttpPost]
        public ActionResult GetRegistered()
        {
            NDVEntities data = new NDVEntities();

            User_Info user = new User_Info();
            user.First_Name = Request["fname"];
            user.Last_Name = Request["lname"];
            user.Email = Request["email"];
            user.Phone_No = Request["phone"];
            // Only the salted hash from Crypto.HashPassword is stored, never the plain password.
            user.Password = Crypto.HashPassword(Request["pswd"]);
            user.CNIC_No = Request["cnic"];


            user.Job = Request["job"];
            user.Location = Request["loc"];
            // Request.Form returns null for an absent field, so calling ToString here throws when
            // "qualification", "date", "month" or "year" is missing.
            user.Qualification = Request.Form["qualification"].ToString();

            // The birth date is stored as text in day/month/year order, e.g. date 5, month 3, year
            // 1990 gives "5/3/1990".
            user.DOB = Request.Form["date"].ToString() + "/" + Request.Form["month"].ToString() + "/" + Request.Form["year"].ToString();

            data.User_Info.Add(user);
            data.SaveChanges();
            // The new ID is read back by email after SaveChanges, and that ID becomes the session
            // UID.
            int id = idFromEmail(user.Email);


            Session["MailID"] = user.Email;
            Session["UN"] = user.First_Name + " " + user.Last_Name;
            Session["UID"] = id;


            return RedirectToAction("Index");
        }
        /// <summary>
        /// Rejects any post that lacks a valid anti-forgery token before the body runs.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditProfile()
        {
            NDVEntities data = new NDVEntities();

            if (!(Session["UID"] is int)) return RedirectToAction("HomePage");
            // Loads the current user's row by primary key, so the assignments below update it in
            // place when SaveChanges runs.
            User_Info user = data.User_Info.Find((int)Session["UID"]);
            user.First_Name = Request["fname"];
            user.Last_Name = Request["lname"];
            user.Email = Request["email"];
            user.Phone_No = Request["phone"];
            // Every edit rehashes whatever arrives in "pswd", so the stored password is always
            // replaced.
            user.Password = Crypto.HashPassword(Request["pswd"]);
            user.CNIC_No = Request["cnic"];


            user.Job = Request["job"];
            user.Location = Request["loc"];
            user.Gender = Request["gender"];


            data.SaveChanges();
            // The session is rebuilt from the possibly changed email, so UID is looked up again
            // and not just copied.
            int id = idFromEmail(user.Email);


            Session["MailID"] = user.Email;
            Session["UN"] = user.First_Name + " " + user.Last_Name;
            Session["UID"] = id;


            return RedirectToAction("Index");
        }

        public JsonResult UserExist(string n)
        {

            Console.WriteLine(n);
            NDVEntities data = new NDVEntities();
            bool f = true;

            // Returns true when a User_Info row with exactly this email exists; FirstOrDefault
            // gives null and false otherwise.
            var x = data.User_Info.Where(y => (y.Email.Equals(n))).FirstOrDefault();

            if(x != null && x.Email.Equals(n))
            {
                f = true;
            }
            else
            {
                f = false;
            }

            return Json(f, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public JsonResult locationToLocation(Province pid)
        {
            NDVEntities data = new NDVEntities();

            Array Names;
            Array IDS;

            // The incoming Province_ID selects a level, not a province: 1 lists all provinces, 2
            // lists all districts, and any other value (e.g. 7) lists all tehsils, each without a
            // filter.
            if (pid.Province_ID == 1)
            {
                Names = data.Provinces.Select(x => x.Province_Name).ToArray();
                IDS = data.Provinces.Select(x => x.Province_ID).ToArray();
            }
            else if (pid.Province_ID == 2)
            {
                Names = data.Districts.Select(x => x.District_Name).ToArray();
                IDS = data.Districts.Select(x => x.District_ID).ToArray();
            }
            else
            {
                Names = data.Tehsils.Select(x => x.Tehsil_Name).ToArray();
                IDS = data.Tehsils.Select(x => x.Tehsil_ID).ToArray();
            }

            var jsonData = new { name = Names, id = IDS };

            return Json(jsonData, JsonRequestBehavior.AllowGet);

        }

        [HttpPost]
        public JsonResult provinceToDistrict(District pid)
        {
            NDVEntities data = new NDVEntities();

            string[] Names;
            int[] IDS;

            // Lists the districts whose Province_ID equals the posted one; an unknown ID yields
            // two empty arrays.
            Names = data.Districts.Where(x => x.Province_ID == pid.Province_ID).Select(x => x.District_Name).ToArray();
            IDS = data.Districts.Where(x => x.Province_ID == pid.Province_ID).Select(x => x.District_ID).ToArray();

            var jsonData = new { name = Names, id = IDS };

            return Json(jsonData, JsonRequestBehavior.AllowGet);

        }

        [HttpPost]
        public JsonResult districtToTehsil(Tehsil did)
        {
            NDVEntities data = new NDVEntities();

            string[] Names;
            int[] IDS;

            // Same pattern one level down: the tehsils of the posted District_ID.
            Names = data.Tehsils.Where(x => x.District_ID == did.District_ID).Select(x => x.Tehsil_Name).ToArray();
            IDS = data.Tehsils.Where(x => x.District_ID == did.District_ID).Select(x => x.Tehsil_ID).ToArray();
             
            var jsonData = new { name = Names, id = IDS };

            return Json(jsonData, JsonRequestBehavior.AllowGet);

        }

        [HttpPost]
        public JsonResult tehsilToTown(Town tid)
        {
            NDVEntities data = new NDVEntities();

            string[] Names;
            int[] IDS;

            // The towns that belong to the posted Tehsil_ID.
            Names = data.Towns.Where(x => x.Tehsil_ID == tid.Tehsil_ID).Select(x => x.Town_Name).ToArray();
            IDS = data.Towns.Where(x => x.Tehsil_ID == tid.Tehsil_ID).Select(x => x.Town_ID).ToArray();

            var jsonData = new { name = Names, id = IDS };

            return Json(jsonData, JsonRequestBehavior.AllowGet);

        }
        [HttpPost]
        public JsonResult attToSubAttr (Attribute a)
        {
            NDVEntities data = new NDVEntities();

            // Finds the attribute by name, not ID; First throws when no attribute has that name.
            Attribute attr = data.Attributes.First(y=> y.Attribute_Name == a.Attribute_Name);

            string[] Names;
            int[] IDS;

            // The sub-attributes are filtered by the ID of the attribute found above.
            Names = data.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID).Select(x => x.SubAttr_Name).ToArray();
            IDS = data.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID).Select(x => x.SubAttr_ID).ToArray();

            var jsonData = new { name = Names, id = IDS };

            return Json(jsonData, JsonRequestBehavior.AllowGet);

        }

        [HttpPost]
        public JsonResult townToUC(Union_Council uid)
        {
            NDVEntities data = new NDVEntities();

            // The union councils of the posted Town_ID. The parameter is named uid but is a
            // Union_Council model and has nothing to do with the user ID.
            string[] Names = data.Union_Council.Where(x => x.Town_ID == uid.Town_ID).Select(x => x.UC_Name).ToArray();
            int[] IDS = data.Union_Council.Where(x => x.Town_ID == uid.Town_ID).Select(x => x.UC_ID).ToArray();

            return Json(new { name = Names, id = IDS }, JsonRequestBehavior.AllowGet);

        }
    }
}
