/*
 * Handles a POST that sums male figures for one attribute across all locations matching the given
 * province, district and tehsil. It reads the attribute's sub-attribute names, gathers the values
 * of each matching male scenario into one flat list, then totals that list column by column, one
 * column per sub-attribute, and returns names and totals as JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data.Entity;
using MapSuite_using_MVC.Models;
using Attribute = MapSuite_using_MVC.Models.Attribute;
using System.Data.Entity.Core.Common;

namespace MapSuite_using_MVC.Controllers
{
    public partial class HomeController : Controller
    {
       
        [HttpPost]
        public JsonResult ProvinceDistrictTehsilWithAttribute(helping hlp)
        {
            NDVEntities Db = new NDVEntities();
            List<int> loc_id = Db.Locations.Where(yy => yy.Province_ID == hlp.Prov_ID && yy.District_ID == hlp.Dist_ID && yy.Tehsil_ID == hlp.Teh_ID).Select(yy => yy.Location_ID).ToList();
            // First throws if no attribute has this name.
            Attribute attr = Db.Attributes.First(y => y.Attribute_Name == hlp.Attr_Name);
            string[] sattribute_names = Db.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID).Select(x => x.SubAttr_Name).ToArray();

          List<Array> output = new List<Array>();
          for (int i = 0; i < loc_id.Count; i++) 
          {
              int loc = loc_id.ElementAt(i);
              List<int> scene_id = Db.Scenerios.Where(zz => zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Male") && zz.Location_ID == loc).Select(zz => zz.Scenerio_ID).ToList();
              for (int j = 0; j < scene_id.Count; j++)
              {
                  int scen = scene_id.ElementAt(j);
                  // The column totals below rely on each scenario's values appearing one per
                  // sub-attribute, in the same order as the names.
                  Nullable<long>[] arr_Q1 = Db.Multi_Value.Where(x => x.Scenerio_ID == scen).Select(x => x.M_Attr_Value).ToArray();        
                  output.Add(arr_Q1);
                  
              }
          }

          List<Int64> Male_num = new List<Int64>();
          for (int k = 0; k < output.Count; k++)
          {
              Array arr_Q = output.ElementAt(k);
              for (int m = 0; m < arr_Q.Length; m++)
              {
                  // Convert.ToInt64 turns a null value into 0.
                  Male_num.Add(Convert.ToInt64(arr_Q.GetValue(m)));
              }
          }

          List<Int64> totals = new List<Int64>();       
            for(int r=0;r<sattribute_names.Length;r++)
            {
                Int64 sum = 0;
                // Stride example: with 3 names and 6 values, column 0 sums indexes 0 and 3, and
                // column 1 sums indexes 1 and 4. With no names the outer loop never runs and
                // totals stays empty.
                for (int s = r; s < Male_num.Count;s = s+sattribute_names.Length)
                {
                     sum =sum+ Male_num.ElementAt(s);
                       
                }
                totals.Add(sum);
            }

            // Serialized as a two-element JSON array: names first, then totals in matching order.
            Object[] arr3 = new Object[] { sattribute_names, totals };


            return Json(arr3, JsonRequestBehavior.AllowGet);
       
          
        }
    }
}
