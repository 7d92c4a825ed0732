using MapSuite_using_MVC.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity.Migrations.History;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data.SqlClient;

namespace MapSuite_using_MVC.Controllers
{
    public partial class HomeController : Controller
    {
  
      

        [HttpPost]
        public JsonResult UserRelatedData(helping hlp)
        {
            NDVEntities ndv = new NDVEntities();
            string aatt =hlp.Attr_Name.ToString() ;
            Location loc = ndv.Locations.First(x=>x.Tehsil_ID==1);
           
                
                    
               



            MapSuite_using_MVC.Models.Attribute attr = ndv.Attributes.First(y => y.Attribute_Name.Equals(aatt));
                var sub_Attributes_list = (from x in ndv.Sub_Attribute where x.Attribute_ID == attr.Attribute_ID select x.SubAttr_Name).ToArray();
             var array_List = new List<Array>();
               var ids_List = (from zz in ndv.Scenerios where zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Male") && zz.Location_ID == loc.Location_ID select zz.Scenerio_ID).ToList();
                 for (int i = 0; i < ids_List.Count; i++)
                    {
                        int co = ids_List.ElementAt(i);
                   
                    var ss_Value_Desaggregated = (from x in ndv.Multi_Value where x.Scenerio_ID == co select x.M_Attr_Value).ToArray();
                   
                    
                    array_List.Add(ss_Value_Desaggregated);

                }
            List<long> aggregated_values_list = new List<long>();
            for (int j = 0; j < array_List.Count; j++)
            {
                
                Array myArray = array_List.ElementAt(j);
               
                for (int k = 0; k < myArray.Length; k++)
                {
                   
                    aggregated_values_list.Add(Convert.ToInt64(myArray.GetValue(k)));
                }
                
                
            }
            long sum2 = 0;
            List<long> dataPassing = new List<long>();
            for (int i = 0; i < sub_Attributes_list.Length; i++)
            {
                sum2 = 0;
                for (int j = i; j< aggregated_values_list.Count; j = j + sub_Attributes_list.Length)
                {
                    sum2 += aggregated_values_list.ElementAt(j);
                    
                }
                dataPassing.Add(sum2);

            }
            object[] result = {sub_Attributes_list, dataPassing};

            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public JsonResult deletePost(Problem_Post pp)
        {
            bool q = false;
            NDVEntities ndv = new NDVEntities();
            Problem_Post po = ndv.Problem_Post.Find(pp.Id);

            if (po != null && po.Id == pp.Id && po.User_ID.Equals(Session["UID"]))
            {
                ndv.Problem_Post.Remove(po);
                ndv.SaveChanges();
                q = true;
            }
            else
            {
                q = false;
            }
            return Json(q, JsonRequestBehavior.AllowGet);

        }



        [HttpPost]
        public JsonResult saveComment(Coment co)
        {

            NDVEntities ndv = new NDVEntities();


            Coment c = new Coment();
            c.Coment_Text = co.Coment_Text;
            c.User_ID = Session["UID"] as int?;
            c.Post_ID = co.Post_ID;

            c.Like = 0;
            c.Dislike = 0;
            c.Rating = 0;
            c.Date = DateTime.Now.Date;
            c.Time = DateTime.Now.TimeOfDay;


            ndv.Coments.Add(c);
            ndv.SaveChanges();
            return Json(true, JsonRequestBehavior.AllowGet);
        }


        public ActionResult RuntimeGraphs()
        {
            return View();
        }

        [HttpPost]
        public JsonResult insertManualData(int l)
        {
            NDVEntities ndv = new NDVEntities();
            var dyn_table_Attributes = (from x in ndv.Sub_Attribute where x.Attribute_ID == 1 select x.SubAttr_Name).ToList();
          
            dyn_table_Attributes.Insert(0, "sr.");
            dyn_table_Attributes.Insert(1, "Year.");
            dyn_table_Attributes.Insert(2, "Gender.");
            dyn_table_Attributes.Insert(3, "Age Group.");
            return Json(dyn_table_Attributes, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public JsonResult getColumnName(int y)
        {
            NDVEntities ndv = new NDVEntities();
            int Att_Name = y;
            var dyn_table_Attributes = (from x in ndv.Sub_Attribute where x.Attribute_ID == Att_Name select x.SubAttr_Name).ToList();

            dyn_table_Attributes.Insert(0, "Sr#");
            dyn_table_Attributes.Insert(1, "Year");
            dyn_table_Attributes.Insert(2, "Gender");
            dyn_table_Attributes.Insert(3, "Age Group");
            return Json(dyn_table_Attributes, JsonRequestBehavior.AllowGet);
        }


        [HttpPost]
        public JsonResult PlaceData(List<string> y, List<string> z, string name,string loc)
        {

            

            NDVEntities ndv = new NDVEntities();
            bool check = false;
            var names = y;
            var name_split_values = names.ElementAt(0).Split(',');
            var year = z;
            var year_split_value = year.ElementAt(0).Split(',');
            var yearconv = new List<int>();
            for (int i = 0; i < year_split_value.Length; i++)
            {

                try
                {

                    yearconv.Add(int.Parse(year_split_value[i]));

                }
                catch
                {

                    yearconv.Add(0);
                }

            }

            var length = yearconv.Count;






            MapSuite_using_MVC.Models.Attribute att = new MapSuite_using_MVC.Models.Attribute();

            try
            {
                att = ndv.Attributes.First(yy => yy.Attribute_Name.Equals(name));
                check = true;

            }
            catch
            {

                att = null;
            }


            if (att == null)
            {
                check = false;
                var Attr_1 = new MapSuite_using_MVC.Models.Attribute();
                Attr_1.Attribute_Name = name;
                Attr_1.Flag = 1;
                ndv.Attributes.Add(Attr_1);
                ndv.SaveChanges();

            }



            int Attr_id = 8;
            try
            {
                att = ndv.Attributes.First(yy => yy.Attribute_Name.Equals(name));
                Attr_id = att.Attribute_ID;
            }
            catch
            {

                att = null;
                throw;

            }
           
            var subattr_new = new MapSuite_using_MVC.Models.Sub_Attribute();


            if (!check)
            {
                for (int i = 1; i < name_split_values.Length; i++)
                {
                    subattr_new = new MapSuite_using_MVC.Models.Sub_Attribute();
                    subattr_new.Attribute_ID = Attr_id;
                    subattr_new.SubAttr_Name = name_split_values.ElementAt(i);
                    ndv.Sub_Attribute.Add(subattr_new);
                    ndv.SaveChanges();
                   

                }
            }



            var new_Attr_List = new List<int>();

            for (int i = 0; i < yearconv.Count;)
            {
                var sc = new MapSuite_using_MVC.Models.Scenerio();
                sc.Location_ID = 1;
                sc.Age = "A";
                sc.Gender = "B";
                sc.Year = yearconv.ElementAt(i);
                sc.Attribute_ID = Attr_id;
                

                var ab = new MapSuite_using_MVC.Models.Scenerio();

              

                int attr_ID = 0;
                try
                {
                    ab = (from sel in ndv.Scenerios
                               where (sel.Year == sc.Year && sel.Location_ID == sc.Location_ID && sel.Age == "A" && sel.Gender == "B" && sel.Attribute_ID == sc.Attribute_ID) 
                    
                          select sel).First<MapSuite_using_MVC.Models.Scenerio>();
                    attr_ID = ab.Scenerio_ID;
                    new_Attr_List.Add(attr_ID);
                }
                catch
                {
                   
                    ab = null;
                    
                  

                }




                if (ab == null)
                {
                    ndv.Scenerios.Add(sc);
                    ndv.SaveChanges();
                    try
                    {

                        ab = (from sel in ndv.Scenerios
                              where (sel.Year == sc.Year && sel.Location_ID == sc.Location_ID && sel.Age == "A" && sel.Gender == "B" && sel.Attribute_ID == sc.Attribute_ID)

                              select sel).First<MapSuite_using_MVC.Models.Scenerio>();
                        attr_ID = ab.Scenerio_ID;
                        new_Attr_List.Add(attr_ID);
                    }
                    catch
                    {

                        throw;
                    }


                }
                i = i + name_split_values.Length;
                


            }


         
            var nnn = new MapSuite_using_MVC.Models.New_Place_Data();
        
                var ListColl = new List<List<int>>();
               

                int p = 1;
                int mul = 1;

                while (p <= length)
                {
                    var ll = new List<int>();

                    for (int jj = p; jj < name_split_values.Length * mul; jj++)
                    {
                        ll.Add(yearconv.ElementAt(jj));


                    }
                    ListColl.Add(ll);
                    p = p + name_split_values.Length;
                    mul++;

                }

               

                int rowwwww = 0;

            
                    for (int kkkk = 1; kkkk <= yearconv.Count / name_split_values.Length; kkkk++)
                    {
                        try
                        {
                            var valll = new_Attr_List.ElementAt(rowwwww++);


                            var dyn_values = ListColl.ElementAt(kkkk - 1);


                            for (int jjj = 0; jjj < dyn_values.Count; jjj++)
                            {
                                nnn = new MapSuite_using_MVC.Models.New_Place_Data();
                                nnn.Scenerio_ID = valll;
                                nnn.Multi_Value_Name = name_split_values[jjj + 1];
                                nnn.Multi_Value_Stats = dyn_values.ElementAt(jjj);
                                ndv.New_Place_Data.Add(nnn);
                                ndv.SaveChanges();

                               
                            }



                        }
                        catch
                        {

                            throw;
                        }

                    }

                    
                    return Json(names, JsonRequestBehavior.AllowGet);

        }


    }
}
