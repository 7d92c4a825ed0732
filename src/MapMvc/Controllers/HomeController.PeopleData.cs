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
            string name_col = name;
            NDVEntities db = new NDVEntities();
            bool flag = false;
            List<string> variable = y;
            string[] res = variable.ElementAt(0).Split(',');//Column Names
            List<string> variable1 = z;
            string[] res1 = variable1.ElementAt(0).Split(',');//Values
            Models.Attribute attr=new Models.Attribute();
            try
            {
                attr = db.Attributes.First(aa => aa.Attribute_Name.Equals(name_col));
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
                a.Attribute_Name = name_col;
                a.Flag = 1;
                db.Attributes.Add(a);
                db.SaveChanges();
            }
            int Attribute_Ids = 8;
            try
            {
                attr = db.Attributes.First(aa => aa.Attribute_Name.Equals(name_col));
                Attribute_Ids = attr.Attribute_ID;
            }
            catch
            {
                attr = null;
                throw;
            }
            Sub_Attribute sub_att = new Sub_Attribute();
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
            List<int> info = new List<int>();

            for (int k = 0; k < res1.Length; k = k + res.Length)
            {
                int Scenerio_ID;
                Scenerio scn1=new Scenerio();
                scn1.Location_ID = 1;
                scn1.Age = res1.ElementAt(k + 1).ToString();
                scn1.Gender = res1.ElementAt(k + 2).ToString();
                scn1.Year=int.Parse(res1[k]);
                scn1.Attribute_ID=Attribute_Ids;
                Scenerio sc = new Scenerio();
                try
                {
                    Scenerio sc1 = new Scenerio();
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
                    info.Add(Scenerio_ID);
                }
                catch
                {
                    sc = null;
                }
                if (sc == null)
                {
                    try
                    {
                    Scenerio sc2 = null;
                    foreach (var j in db.Scenerios.Where(sel => sel.Year == scn1.Year && sel.Location_ID == scn1.Location_ID && sel.Age == scn1.Age && sel.Gender == scn1.Gender && sel.Attribute_ID == scn1.Attribute_ID))
                    {
                        sc2 = j;
                    }

                    Scenerio_ID = sc2.Scenerio_ID;
                    info.Add(Scenerio_ID);
                    }
                    catch
                    {
                        throw;
                    }
                        
                }
            }
            New_People_Data npd = new New_People_Data();
            List<List<string>> info1 = new List<List<string>>();
            for (int k = 3, l = 1; k <= res1.Length; k += res.Length, l++)
            {
                List<string> info2 = new List<string>();
                for (int i = k; i < res.Length * l; i++)
                {
                    info2.Add(res1[i]);
                }
                info1.Add(info2);
            }
            int j1 = 0;
            for (int k = 1; k <= res1.Length / res.Length; k += 1)
            {
                try
                {
                    int Scenerio_lidyt = info.ElementAt(j1++);
                    List<string> hlp = info1[k - 1];
                    for (int i = 0; i < hlp.Count; i++)
                    {
                        npd = new New_People_Data();
                        npd.Scenerio_ID = Scenerio_lidyt;
                        npd.Multi_Value_Name = res[i + 3];
                        npd.Multi_Value_Stats = int.Parse(hlp[i]);
                        db.New_People_Data.Add(npd);
                        db.SaveChanges();
                    }
                }
                catch
                {
                    throw;
                }
            }
            return Json(variable);
        }
        [HttpPost]
        public JsonResult getColumnNameOnly(int y)
        {
            NDVEntities db = new NDVEntities();
            int x=y;
            List<string> variable = (from xx in db.Sub_Attribute where xx.Attribute_ID == x select xx.SubAttr_Name).ToList();
            return Json(variable);
        }
    }
}
