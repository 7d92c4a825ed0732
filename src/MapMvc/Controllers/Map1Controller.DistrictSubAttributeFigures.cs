/*
 * Handles a POST that totals, for one sub-attribute, the values recorded in "Male" scenarios of
 * the chosen attribute across every location in a province and district, and returns the
 * sub-attribute name query with the sum as a two-element JSON array. It gathers each scenario's
 * Multi_Value rows, flattens them into one list, then picks every value whose position matches the
 * sub-attribute's slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using MapSuite_using_MVC.Models;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace MapSuite_using_MVC.Controllers
{
    public partial class Map1Controller : Controller
    {
        [HttpPost]
        public JsonResult OnlyProvinceAndDistrictWithSub_Attribute(helping hlp)
        {
            NDVEntities NDV = new NDVEntities();
            //u : For Getting Arrays of Location_Ids! 
            var Location_ids = NDV.Locations.Where(yy => yy.Province_ID == hlp.Prov_ID && yy.District_ID == hlp.Dist_ID).Select(yy => yy.Location_ID).ToList();
            // First throws if no attribute has this name.
            var attr = (NDV.Attributes.First(y => y.Attribute_Name == hlp.Attr_Name));
            //u : For Getting ArrayList of SubAttribtues ! 
            NDV.Sub_Attribute.First(y => y.SubAttr_ID == hlp.SubAttr && y.Attribute_ID == attr.Attribute_ID);
            var SubAttr_Names = NDV.Sub_Attribute.Where(x => (x.Attribute_ID == attr.Attribute_ID)).Select(x => x.SubAttr_Name).ToArray();
            var SubAttr_Name = NDV.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID && x.SubAttr_ID == hlp.SubAttr).Select(x => x.SubAttr_Name);

            //r : From Location_ids , We ll take all Scenerio_Ids whose gender is "Male"
            long Male_Sum = 0;
            List<Array> list = new List<Array>();
            for (int i = 0; i < Location_ids.Count; i++)
            {
                int Location_Ids = Location_ids.ElementAt(i);
                var Scenerio_IDs = NDV.Scenerios.Where(zz => zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Male") && zz.Location_ID == Location_Ids).Select(zz => zz.Scenerio_ID).ToList();
                for (int j = 0; j < Scenerio_IDs.Count; j++)
                {
                    int element1 = Scenerio_IDs.ElementAt(j);
                    var Multi_values = (NDV.Multi_Value.Where(x => x.Scenerio_ID == element1).Select(x => x.M_Attr_Value).ToArray());
                    list.Add(Multi_values);
                }
            }
            List<long> multi_values = new List<long>();
            // Flattens the per-scenario arrays in scenario order into one list of longs.
            for (int i = 0; i < list.Count; i++)
            {
                Array arr = list.ElementAt(i);
                for (int j = 0; j < arr.Length; j++)
                {
                    multi_values.Add(Convert.ToInt64(arr.GetValue(j)));
                }
            }

            // The start offset is how many sibling sub-attributes have a lower ID, and the step is
            // the sibling count. For example, with IDs 1, 2 and 3 and SubAttr 2, it sums indices
            // 1, 4, 7 and so on.
            for (int i = NDV.Sub_Attribute.Count(x => x.Attribute_ID == attr.Attribute_ID && x.SubAttr_ID < hlp.SubAttr); i < multi_values.Count; i = i + SubAttr_Names.Length)
            {
                Male_Sum += (multi_values.ElementAt(i));
            }
            object[] val = new object[2];

            val[0] = SubAttr_Name;
            val[1] = Male_Sum;
            return Json(val, JsonRequestBehavior.AllowGet);
        }

    }
}
