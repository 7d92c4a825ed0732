/*
 * Handles Excel uploads, generates a sample Excel template and lists problem posts for the user in
 * the session. An upload goes through process, which checks the MIME type and extension and saves
 * the file to ~/deletefiles. It then runs isvalid, which opens the file with Excel interop and
 * checks the layout of the first sheet, and only a file that passes is saved again to ~/file.
 * generateFile and getColumnNamemy both build the same column list: four fixed headers, then the
 * Sub_Attribute names of the named attribute. Index and AllProblemPosts need an int in
 * Session["UID"], and HomePage stores empty strings there, so those pages redirect to HomePage
 * until something stores an int.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.IO;
using Excel = Microsoft.Office.Interop.Excel;
using MapSuite_using_MVC.Models;
using System.Reflection;

namespace MapSuite_using_MVC.Controllers
{
    public partial class HomeController : Controller
    {
        /// <summary>
        /// Set from Session["UID"] by Index and AllProblemPosts just before it filters the user's
        /// posts.
        /// </summary>
        public int uid;

        public ActionResult AttachFile()
        {
            return View();
        }


        /// <summary>
        /// Matches exactly and case-sensitively against the .xlsx and .xls MIME types, so any other
        /// content type gives false.
        /// </summary>
        private bool isValidExtention (string contentType)
        {
            if (contentType.Equals("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet")  || contentType.Equals("application/vnd.ms-excel"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false at the first failing row and closes the workbook before every return.
        /// </summary>
        private bool isvalid(string fileaddress)
           
        {
            Excel.Application xlApp = new Excel.Application();
            Excel.Workbook xlWorkbook = xlApp.Workbooks.Open(fileaddress);
            Excel.Worksheet xlWorksheet = (Excel.Worksheet)xlWorkbook.Sheets[1];
            Excel.Range xlRange = xlWorksheet.UsedRange;
            // get_Value gives a 1-based array, so [1,1] is the top-left used cell. Empty cells
            // come back as null.
            object[,] valueArray = (object[,])xlRange.get_Value(Excel.XlRangeValueDataType.xlRangeValueDefault);

            int checksr;
            int rowcount = xlWorksheet.UsedRange.Rows.Count;
            // Turns the used row count into the last used sheet row. For example, 5 used rows
            // starting at row 3 give 5 + 3 - 1 = 7.
            rowcount =rowcount+ xlWorksheet.UsedRange.Row - 1;
            string sr = "sr";
            string year = "year";
            string gender = "gender";
            string ageGroup = "age group";
            string male = "male";
            string female = "female";
            
            for (int i = 1; i <= rowcount; i++)
            {
                
                string header1, header2, header3, header4;
                header1 = valueArray[1, 1].ToString().ToLower();
                header2 = valueArray[1, 2].ToString().ToLower();
                header3 = valueArray[1, 3].ToString().ToLower();
                header4 = valueArray[1, 4].ToString().ToLower();

                // Headers are lowercased before comparison, so "Age Group" matches but "Age
                // Group" with two spaces does not. A null header cell throws at ToString.
                if (i == 1)
                {
                    if (!(sr == valueArray[1,1].ToString().ToLower() && year ==valueArray[1, 2].ToString().ToLower() && gender == valueArray[1,3].ToString().ToLower()
                        && ageGroup == valueArray[1, 4].ToString().ToLower()))
                    { 
                        xlWorkbook.Close(Missing.Value, Missing.Value, Missing.Value);
                        return false;
                    }
                     
                }
                else
                {
                    // checksr is only a scratch output for both TryParse calls. Convert.ToString
                    // turns a null cell into "", so an empty cell fails the parse instead of
                    // throwing.
                    if(int.TryParse(Convert.ToString(valueArray[i,1]),out checksr) && int.TryParse(Convert.ToString(valueArray[i, 2]), out checksr))
                    {
                        // The upper bound follows the server clock: 1998 passes, while 1946 or
                        // next year fails.
                        if (int.Parse(valueArray[i, 2].ToString()) >= 1947 && int.Parse(valueArray[i, 2].ToString()) <= DateTime.Now.Year)
                        {
                            if(male == Convert.ToString(valueArray[i, 3]).ToLower() || female== Convert.ToString(valueArray[i, 3]).ToLower())
                            {
                                // Every cell from column 5 to the last used column must parse as
                                // an int, so a blank or decimal value rejects the file.
                                for (int j = 5; j <= xlWorksheet.UsedRange.Columns.Count; j++)
                                {
                                    if(!int.TryParse(Convert.ToString(valueArray[i,j]),out checksr))
                                    {
                                        xlWorkbook.Close(Missing.Value, Missing.Value, Missing.Value);
                                        return false;
                                    }
                                        
                                }
                            }
                            else
                            {
                                xlWorkbook.Close(Missing.Value, Missing.Value, Missing.Value);
                                return false;
                            }
                        }
                        else
                        {
                            xlWorkbook.Close(Missing.Value, Missing.Value, Missing.Value);
                            return false;
                        }
                    }
                    else
                    {
                        xlWorkbook.Close(Missing.Value, Missing.Value, Missing.Value);
                        return false;
                    }
                            

                }
            }
            xlWorkbook.Close(Missing.Value, Missing.Value, Missing.Value);
            return true;
            

        }



        


        /// <summary>
        /// Model binding fills the parameter from the form field named "photo". Both the client
        /// MIME type and the file extension must match for the file to be accepted.
        /// </summary>
        [HttpPost]
        public ActionResult process(HttpPostedFileBase photo)
        {
          
            bool validExtention = isValidExtention(photo.ContentType) && new[] { ".xls", ".xlsx" }.Contains(Path.GetExtension(photo.FileName).ToLower());
            if (validExtention == true)
            {
                ViewBag.extention = photo.ContentType;
                // Path.GetFileName strips any client-side directory from the name.
                var fileName1 = Path.GetFileName(photo.FileName);
                var path1 = Path.Combine(Server.MapPath("~/deletefiles"), fileName1);
                var path2 = Path.Combine(Server.MapPath("~/file"), fileName1);
                // The first copy is only for checking. The copy in ~/file is written only after
                // isvalid passes, and either save replaces an earlier file with the same name.
                photo.SaveAs(path1);
                if (isvalid(path1))
                {
                    ViewBag.success = "Succesfully uploaded";
                    photo.SaveAs(path2);
                }
                else
                {
                    ViewBag.fail = "Don't use special character / , ? . ect";
                }
            }
            else
            {
                ViewBag.error = "Invalid Entention olny excel file";
            }
            return View ("AttachFile");
        }

        /// <summary>
        /// First throws InvalidOperationException when no Attribute has the name y. The result is
        /// then written over ~/file/template.xls on the server.
        /// </summary>
        public ActionResult generateFile(string y)
        {
            NDVEntities mydb = new NDVEntities();
            int attr = (from x in mydb.Attributes where x.Attribute_Name.Equals(y) select x.Attribute_ID).First();
            List<string> attrlist = (from x in mydb.Sub_Attribute where x.Attribute_ID == attr select x.SubAttr_Name).ToList();

            // These four labels, lowercased, are the headers isvalid expects, so a generated file
            // passes the header check.
            attrlist.Insert(0, "sr");
            attrlist.Insert(1, "Year");
            attrlist.Insert(2, "Gender");
            attrlist.Insert(3, "Age Group");

            string templatePath = Server.MapPath("~/file/template.xls");
            Random random = new Random();

            Excel.Application xlApp = new Excel.Application();
            Excel.Workbook xlWorkbook = xlApp.Workbooks.Open(templatePath);
            Excel.Worksheet xlWorksheet = (Excel.Worksheet)xlWorkbook.Sheets[1];
            for (int i=1; i <= xlWorksheet.UsedRange.Rows.Count; i++)
            {



                for (int j=1; j<=xlWorksheet.UsedRange.Columns.Count; j++)
                {
                    // Deletes whole rows 1 to 6000 so that old contents are cleared before the new
                    // headers go in.
                    Excel.Range r = xlWorksheet["A1", "A6000"];


                    Excel.Range rows = r.EntireRow;
                    rows.Delete();
                   
                }
            }
            int hk = 1;
            // Writes the headers across row 1 starting at column A, so the fifth name lands in
            // column E.
            foreach(string d in attrlist)
            {
                xlWorksheet.Cells[1, hk] = d;
                hk = hk + 1;
            }

            // 15 labels give 15 sample rows. age runs 1 to 15 and is used both as the sr value
            // and, minus one, as the index here.
            string[] agename ={ "2", "18 plus", "15 - 19", "20 - 24", "25 - 29", "30 - 34", "35 - 39", "40 - 44", "45 - 49", "50 - 54", "55 - 59", "60 - 64", "65 - 69", "70 - 74", "75 & ABOVE" };

            int xr = 2,age=1;
             for (int i=0; i < agename.Length; i++)
            {
                xlWorksheet.Cells[xr, 1] = age;
                // Every sample row gets year "1998" and the placeholder gender "Male/Female",
                // which isvalid itself would reject.
                xlWorksheet.Cells[xr, 2] = "1998";

                xlWorksheet.Cells[xr, 3] = "Male/Female";
                xlWorksheet.Cells[xr, 4] = agename[age-1];
                age = age + 1;
                 hk = 5;

                // Count - 4 is the number of Sub_Attribute columns. random.Next(700, 7000) gives
                // values from 700 to 6999.
                for (int j = 0; j < attrlist.Count-4; j++)
                {
                    xlWorksheet.Cells[xr, hk] = random.Next(700, 7000);
                    hk = hk + 1;
                }
               

               xr = xr + 1; 



            }
           
            // Saves in place, overwriting template.xls.
            xlWorkbook.Save();
            xlWorkbook.Close(Missing.Value, Missing.Value, Missing.Value);
            return Json("Done", JsonRequestBehavior.AllowGet);


        }

        /// <summary>
        /// Uses the same lookup as generateFile, but every label ends in a period. For example, it
        /// returns ["sr.","Year.","Gender.","Age Group.", …] as JSON, with GET allowed.
        /// </summary>
        public JsonResult getColumnNamemy(string y)
        {
            NDVEntities mydb = new NDVEntities();
            int attr = (from x in mydb.Attributes where x.Attribute_Name.Equals(y) select x.Attribute_ID).First();
            List<string> attrlist = (from x in mydb.Sub_Attribute where x.Attribute_ID == attr select x.SubAttr_Name).ToList();

            attrlist.Insert(0, "sr.");
            attrlist.Insert(1, "Year.");
            attrlist.Insert(2, "Gender.");
            attrlist.Insert(3, "Age Group.");
            return Json(attrlist, JsonRequestBehavior.AllowGet);

        }
        public ActionResult Index()
        {
            // The is-int test also catches the empty string that HomePage stores.
            if (!(Session["UID"] is int)) return RedirectToAction("HomePage");
            uid = (int)Session["UID"];
            NDVEntities context = new NDVEntities();
            List<Problem_Post> data = (from x1 in context.Problem_Post where x1.User_ID == uid select x1).ToList();
            // Alldata holds every post without a filter, while data holds only the current user's
            // posts.
            List<Problem_Post> Alldata = (from x2 in context.Problem_Post select x2).ToList();
            ViewBag.data = data;
            ViewBag.Alldata = Alldata;
            ViewBag.uname = Session["UN"];
            ViewBag.ud = Session["UID"];
            return View();
        }
        public ActionResult HomePage()
        {
            // Putting empty strings in these keys clears the login values, which makes the int
            // check in Index fail.
            Session["MailID"] = "";
            Session["UN"] = "";
            Session["UID"] = "";
            return View();
        }
        public ActionResult ManualDataEntry()
        {
            return View();
        }

        public ActionResult AllProblemPosts()
        {
            // Same session check and queries as Index, but the result goes to this action's own
            // view.
            if (!(Session["UID"] is int)) return RedirectToAction("HomePage");
            uid = (int)Session["UID"];
            NDVEntities context = new NDVEntities();
            List<Problem_Post> data = (from x1 in context.Problem_Post where x1.User_ID == uid select x1).ToList();
            List<Problem_Post> Alldata = (from x2 in context.Problem_Post select x2).ToList();
            ViewBag.data = data;
            ViewBag.Alldata = Alldata;
            ViewBag.uname = Session["UN"];
            ViewBag.ud = Session["UID"];
            return View();
        }
    }
}
