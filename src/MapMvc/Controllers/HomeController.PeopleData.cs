/*
 * Imports a table of people statistics posted as comma-separated text, and lets clients read back
 * an attribute's column names. PeopleData splits a header line and a flat value list, then finds
 * or creates the named attribute. It registers the value columns as sub-attributes only when the
 * attribute is new. It then finds or creates one scenario per row and stores each row's values
 * against that scenario, relying on the scenario ids being collected in row order.
 * getColumnNameOnly returns the sub-attribute names that PeopleData stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using MapSuite_using_MVC.Models;

namespace MapSuite_using_MVC.Controllers
{
    public partial class HomeController : Controller
    {

        [HttpPost]
        public JsonResult PeopleData(List<string> y, List<string> z, string name, string loc)
        {
            NDVEntities db = new NDVEntities();
            bool flag = false;
            // Only the first element of each list is used. In the header, the first three columns
            // are read as year, age and gender, and the rest name value columns; z holds every
            // row's cells in one row-major list, res.Length cells per row.
            string[] res = y.ElementAt(0).Split(',');//Column Names
            string[] res1 = z.ElementAt(0).Split(',');//Values
            Models.Attribute attr=new Models.Attribute();
            try
            {
                // First throws when no attribute has this name, and the catch turns that into null
                // so a new attribute is created below; flag records whether it already existed.
                attr = db.Attributes.First(aa => aa.Attribute_Name.Equals(name));
                flag = true;
            }
            catch
            {
                attr = null;
            }
            if (attr == null)
            {
                flag = false;
                Models.Attribute a = new Models.Attribute();
                a.Attribute_Name = name;
                a.Flag = 1;
                db.Attributes.Add(a);
                db.SaveChanges();
            }
            int Attribute_Ids = 8;
            try
            {
                // Re-reads the attribute so that a newly saved one yields its database id.
                attr = db.Attributes.First(aa => aa.Attribute_Name.Equals(name));
                Attribute_Ids = attr.Attribute_ID;
            }
            catch
            {
                attr = null;
                throw;
            }
            Sub_Attribute sub_att = new Sub_Attribute();
            // Sub-attributes are added only for a newly created attribute, one per header column
            // from index 3 on.
            if (!flag)
            {
                for (int i = 3; i < res.Length; i++)
                {
                    sub_att = new Sub_Attribute();
                    sub_att.Attribute_ID = Attribute_Ids;
                    sub_att.SubAttr_Name = res.ElementAt(i);
                    db.Sub_Attribute.Add(sub_att);
                    db.SaveChanges();
                }
            }
            List<int> scenerioIds = new List<int>();

            // k advances one row at a time; with a 5-column header, rows start at indexes 0, 5 and
            // 10.
            for (int k = 0; k < res1.Length; k = k + res.Length)
            {
                int Scenerio_ID;
                Scenerio scn1=new Scenerio();
                scn1.Location_ID = 1;
                scn1.Age = res1.ElementAt(k + 1);
                scn1.Gender = res1.ElementAt(k + 2);
                scn1.Year=int.Parse(res1[k]);
                scn1.Attribute_ID=Attribute_Ids;
                Scenerio sc = new Scenerio();
                try
                {
                    Scenerio sc1 = new Scenerio();
                    // The loop keeps the last matching scenario. If none matches, sc1 stays a
                    // fresh object with id 0, so scn1 is inserted and its saved id is used.
                    foreach(var j in db.Scenerios.Where(sel => sel.Year == scn1.Year && sel.Location_ID == scn1.Location_ID && sel.Age == scn1.Age && sel.Gender == scn1.Gender && sel.Attribute_ID == scn1.Attribute_ID))
                    {
                        sc1 = j;
                    }
                    if (sc1.Scenerio_ID == 0)
                    {
                        db.Scenerios.Add(scn1);
                        db.SaveChanges();
                        sc1 = scn1;
                    }
                            Scenerio_ID = sc1.Scenerio_ID;
                    scenerioIds.Add(Scenerio_ID);
                }
                catch
                {
                    sc = null;
                }
                if (sc == null)
                {
                    try
                    {
                    // Repeats the lookup after a failure in the first attempt; if nothing matches,
                    // sc2 stays null and the rethrow ends the request.
                    Scenerio sc2 = null;
                    foreach (var j in db.Scenerios.Where(sel => sel.Year == scn1.Year && sel.Location_ID == scn1.Location_ID && sel.Age == scn1.Age && sel.Gender == scn1.Gender && sel.Attribute_ID == scn1.Attribute_ID))
                    {
                        sc2 = j;
                    }

                    Scenerio_ID = sc2.Scenerio_ID;
                    scenerioIds.Add(Scenerio_ID);
                    }
                    catch
                    {
                        throw;
                    }
                        
                }
            }
            New_People_Data npd = new New_People_Data();
            List<List<string>> rows = new List<List<string>>();
            // Builds each row's value cells and skips the first three. For example, a 5-column
            // header with 10 values gives rows from indexes 3–4 and 8–9, and k then reaches 13 and
            // stops.
            for (int k = 3, l = 1; k <= res1.Length; k += res.Length, l++)
            {
                List<string> row = new List<string>();
                for (int i = k; i < res.Length * l; i++)
                {
                    row.Add(res1[i]);
                }
                rows.Add(row);
            }
            int j1 = 0;
            // Row k-1 is paired with the scenario id collected for the same row, because both
            // lists were filled in row order.
            for (int k = 1; k <= res1.Length / res.Length; k += 1)
            {
                try
                {
                    int scenerioId = scenerioIds.ElementAt(j1++);
                    List<string> values = rows[k - 1];
                    for (int i = 0; i < values.Count; i++)
                    {
                        npd = new New_People_Data();
                        npd.Scenerio_ID = scenerioId;
                        // Value i sits in header column i+3, which supplies its name; the cell
                        // must parse as an int.
                        npd.Multi_Value_Name = res[i + 3];
                        npd.Multi_Value_Stats = int.Parse(values[i]);
                        db.New_People_Data.Add(npd);
                        db.SaveChanges();
                    }
                }
                catch
                {
                    throw;
                }
            }
            // Echoes the posted header list back to the caller.
            return Json(y);
        }
        [HttpPost]
        public JsonResult getColumnNameOnly(int y)
        {
            NDVEntities db = new NDVEntities();
            // Returns the sub-attribute names stored for attribute id y; an unknown id yields an
            // empty list.
            List<string> variable = (from xx in db.Sub_Attribute where xx.Attribute_ID == y select xx.SubAttr_Name).ToList();
            return Json(variable);
        }
    }
}
