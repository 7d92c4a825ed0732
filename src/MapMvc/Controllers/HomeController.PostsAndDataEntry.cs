/*
 * Serves JSON actions that total stored figures per sub-attribute, delete the caller's own post,
 * save comments, build table column headers and import a comma-separated table of figures. Each
 * JSON action creates its own NDVEntities context, and the post and comment actions read the
 * current user from Session["UID"]. PlaceData does the most work: it finds or creates the
 * attribute and, for a new one, its sub-attributes, then finds or creates one scenario per row
 * keyed on year, and finally saves one New_Place_Data record per cell.
 */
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
  
      

        /// <summary>
        /// Returns a two-element array: the sub-attribute names of the named attribute, and for
        /// each name the sum of its values across every "Male" scenario at the first location whose
        /// Tehsil_ID is 1. First throws if no such location or attribute exists.
        /// </summary>
        [HttpPost]
        public JsonResult UserRelatedData(helping hlp)
        {
            NDVEntities ndv = new NDVEntities();
            Location loc = ndv.Locations.First(x=>x.Tehsil_ID==1);
           
                
                    
               



            MapSuite_using_MVC.Models.Attribute attr = ndv.Attributes.First(y => y.Attribute_Name.Equals(hlp.Attr_Name));
                var sub_Attributes_list = (from x in ndv.Sub_Attribute where x.Attribute_ID == attr.Attribute_ID select x.SubAttr_Name).ToArray();
             var array_List = new List<Array>();
               // Only scenarios matching attribute, gender "Male" and this location are included,
               // so figures for other genders or places never enter the totals.
               var ids_List = (from zz in ndv.Scenerios where zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Male") && zz.Location_ID == loc.Location_ID select zz.Scenerio_ID).ToList();
                 for (int i = 0; i < ids_List.Count; i++)
                    {
                        int scenerioId = ids_List.ElementAt(i);
                   
                    var ss_Value_Desaggregated = (from x in ndv.Multi_Value where x.Scenerio_ID == scenerioId select x.M_Attr_Value).ToArray();
                   
                    
                    array_List.Add(ss_Value_Desaggregated);

                }
            // Flattens the per-scenario value arrays into one list in scenario order, converting
            // each value to long.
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
            // Sums column-wise, assuming the flattened list is whole groups of n values, n being
            // the number of sub-attributes. With two sub-attributes and values [3,5,4,6], index 0
            // gives 3+4=7 and index 1 gives 5+6=11, so the result is [7,11]. With no
            // sub-attributes the loop never runs and the sums list is empty.
            for (int i = 0; i < sub_Attributes_list.Length; i++)
            {
                sum2 = 0;
                for (int j = i; j< aggregated_values_list.Count; j = j + sub_Attributes_list.Length)
                {
                    sum2 += aggregated_values_list.ElementAt(j);
                    
                }
                dataPassing.Add(sum2);

            }
            // The client gets names and sums as parallel arrays, so index i of one matches index i
            // of the other.
            object[] result = {sub_Attributes_list, dataPassing};

            return Json(result, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Deletes a post only when its stored User_ID equals the session user, and returns true on
        /// deletion and false otherwise.
        /// </summary>
        [HttpPost]
        public JsonResult deletePost(Problem_Post pp)
        {
            bool q = false;
            NDVEntities ndv = new NDVEntities();
            Problem_Post po = ndv.Problem_Post.Find(pp.Id);

            // A missing post or one owned by another user falls to the else branch, so nothing is
            // removed.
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



        /// <summary>
        /// Creates a comment for the given post from the client's text only; the client cannot set
        /// the owner, counters or timestamp.
        /// </summary>
        [HttpPost]
        public JsonResult saveComment(Coment co)
        {

            NDVEntities ndv = new NDVEntities();


            Coment c = new Coment();
            c.Coment_Text = co.Coment_Text;
            // The as-cast yields null when the session has no UID or holds a non-int value, so the
            // comment is then saved with no user.
            c.User_ID = Session["UID"] as int?;
            c.Post_ID = co.Post_ID;

            c.Like = 0;
            c.Dislike = 0;
            c.Rating = 0;
            // Date and time of day are stored in separate columns, both taken from the server's
            // local clock.
            c.Date = DateTime.Now.Date;
            c.Time = DateTime.Now.TimeOfDay;


            ndv.Coments.Add(c);
            ndv.SaveChanges();
            return Json(true, JsonRequestBehavior.AllowGet);
        }


        /// <summary>
        /// Renders the runtime graphs page; its data comes from the JSON actions.
        /// </summary>
        public ActionResult RuntimeGraphs()
        {
            return View();
        }

        /// <summary>
        /// Returns header names for attribute 1's sub-attributes, preceded by four fixed leading
        /// columns.
        /// </summary>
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

        /// <summary>
        /// Returns column headers for attribute y: four fixed leading columns followed by that
        /// attribute's sub-attribute names, in the order the query returns them.
        /// </summary>
        [HttpPost]
        public JsonResult getColumnName(int y)
        {
            NDVEntities ndv = new NDVEntities();
            var dyn_table_Attributes = (from x in ndv.Sub_Attribute where x.Attribute_ID == y select x.SubAttr_Name).ToList();

            dyn_table_Attributes.Insert(0, "Sr#");
            dyn_table_Attributes.Insert(1, "Year");
            dyn_table_Attributes.Insert(2, "Gender");
            dyn_table_Attributes.Insert(3, "Age Group");
            return Json(dyn_table_Attributes, JsonRequestBehavior.AllowGet);
        }


        /// <summary>
        /// Imports a table: y[0] holds comma-separated headers whose first entry is the year
        /// column, z[0] holds the cells row by row, and name is the attribute to file them under.
        /// Each row is n cells, n being the header count, starting with its year. Returns y
        /// unchanged.
        /// </summary>
        [HttpPost]
        public JsonResult PlaceData(List<string> y, List<string> z, string name,string loc)
        {

            

            NDVEntities ndv = new NDVEntities();
            bool check = false;
            var name_split_values = y.ElementAt(0).Split(',');
            var values = z.ElementAt(0).Split(',');
            var numbers = new List<int>();
            for (int i = 0; i < values.Length; i++)
            {

                // A cell that does not parse as an int is stored as 0, so the cell count always
                // matches the input.
                try
                {

                    numbers.Add(int.Parse(values[i]));

                }
                catch
                {

                    numbers.Add(0);
                }

            }

            var length = numbers.Count;






            MapSuite_using_MVC.Models.Attribute att = new MapSuite_using_MVC.Models.Attribute();

            // First throws when no attribute has this name; the catch turns that into null so a
            // new attribute is created below.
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



            // Re-reads the attribute by name to get its database ID, which is needed for newly
            // created ones; if it is still missing, the exception is rethrown.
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


            // Sub-attributes are added only for a newly created attribute, one per header after
            // the year column; an existing attribute keeps its current sub-attributes.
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



            var scenerioIds = new List<int>();

            // Visits the first cell of each row, which holds the year, by stepping n cells at a
            // time, and finds or creates a scenario with location 1, age "A" and gender "B" for
            // that year. scenerioIds ends up holding one ID per row in row order.
            for (int i = 0; i < numbers.Count;)
            {
                var sc = new MapSuite_using_MVC.Models.Scenerio();
                sc.Location_ID = 1;
                sc.Age = "A";
                sc.Gender = "B";
                sc.Year = numbers.ElementAt(i);
                sc.Attribute_ID = Attr_id;
                

                var ab = new MapSuite_using_MVC.Models.Scenerio();

              

                int scenerioId = 0;
                try
                {
                    ab = (from sel in ndv.Scenerios
                               where (sel.Year == sc.Year && sel.Location_ID == sc.Location_ID && sel.Age == "A" && sel.Gender == "B" && sel.Attribute_ID == sc.Attribute_ID) 
                    
                          select sel).First<MapSuite_using_MVC.Models.Scenerio>();
                    scenerioId = ab.Scenerio_ID;
                    scenerioIds.Add(scenerioId);
                }
                catch
                {
                   
                    ab = null;
                    
                  

                }




                // When no scenario matched, it is saved and queried again to read the ID the
                // database assigned.
                if (ab == null)
                {
                    ndv.Scenerios.Add(sc);
                    ndv.SaveChanges();
                    try
                    {

                        ab = (from sel in ndv.Scenerios
                              where (sel.Year == sc.Year && sel.Location_ID == sc.Location_ID && sel.Age == "A" && sel.Gender == "B" && sel.Attribute_ID == sc.Attribute_ID)

                              select sel).First<MapSuite_using_MVC.Models.Scenerio>();
                        scenerioId = ab.Scenerio_ID;
                        scenerioIds.Add(scenerioId);
                    }
                    catch
                    {

                        throw;
                    }


                }
                i = i + name_split_values.Length;
                


            }


         
            var placeData = new MapSuite_using_MVC.Models.New_Place_Data();
        
                var ListColl = new List<List<int>>();
               

                // Cuts each row's cells after the year into a list. With n=3 and cells
                // [2010,5,6,2011,7,8], the first pass takes indexes 1 to 2 giving [5,6], the
                // second takes 4 to 5 giving [7,8], and p then becomes 7, past the 6 cells, ending
                // the loop.
                int p = 1;
                int mul = 1;

                while (p <= length)
                {
                    var ll = new List<int>();

                    for (int jj = p; jj < name_split_values.Length * mul; jj++)
                    {
                        ll.Add(numbers.ElementAt(jj));


                    }
                    ListColl.Add(ll);
                    p = p + name_split_values.Length;
                    mul++;

                }

               

                int row = 0;

            
                    // Pairs row k with the k-th scenario ID and the k-th value list. Each cell
                    // becomes a record named after its header, offset by one to skip the year
                    // column, and is saved individually.
                    for (int k = 1; k <= numbers.Count / name_split_values.Length; k++)
                    {
                        try
                        {
                            var scenerioId = scenerioIds.ElementAt(row++);


                            var dyn_values = ListColl.ElementAt(k - 1);


                            for (int column = 0; column < dyn_values.Count; column++)
                            {
                                placeData = new MapSuite_using_MVC.Models.New_Place_Data();
                                placeData.Scenerio_ID = scenerioId;
                                placeData.Multi_Value_Name = name_split_values[column + 1];
                                placeData.Multi_Value_Stats = dyn_values.ElementAt(column);
                                ndv.New_Place_Data.Add(placeData);
                                ndv.SaveChanges();

                               
                            }



                        }
                        catch
                        {

                            throw;
                        }

                    }

                    
                    return Json(y, JsonRequestBehavior.AllowGet);

        }


    }
}
