/*
 * Totals the male and female values of one sub-attribute across every location in a province and
 * district, and returns them as JSON. It finds the matching locations and the attribute, then
 * pairs male and female scenarios by position for each location. It flattens their value arrays
 * into two parallel lists and sums every entry that falls at the chosen sub-attribute's slot.
 */
using MapSuite_using_MVC.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Attribute = MapSuite_using_MVC.Models.Attribute;

namespace MapSuite_using_MVC.Controllers
{
    public partial class HomeController : Controller
    {
        [HttpPost]
        public JsonResult OnlyProvinceAndDistrictWithSub_Attribute(helping hlp)
        {
            NDVEntities obj = new NDVEntities();
            List<int> loc_List = obj.Locations.Where(yy => yy.Province_ID == hlp.Prov_ID && yy.District_ID == hlp.Dist_ID).Select(yy => yy.Location_ID).ToList();
            // First throws if no attribute has this name. The next line does the same if the
            // sub-attribute ID does not belong to it, so a bad request ends here with an
            // exception.
            Attribute attr = obj.Attributes.First(y => y.Attribute_Name == hlp.Attr_Name);
            obj.Sub_Attribute.First(y => y.SubAttr_ID == hlp.SubAttr && y.Attribute_ID == attr.Attribute_ID);
            string[] subAttrNames = obj.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID).Select(x => x.SubAttr_Name).ToArray();
            // This query is not run yet. It is enumerated when the JSON result is serialized,
            // giving an array of matching names.
            var subAttrName = obj.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID && x.SubAttr_ID == hlp.SubAttr).Select(x => x.SubAttr_Name);
            List<Array> listOfMarkerValue_M = new List<Array>();
            List<Array> listOfMarkerValue_F = new List<Array>();

            for (int h = 0; h < loc_List.Count; h++)
            {
                var Location_Ids = loc_List.ElementAt(h);
                List<int> listL_M = obj.Scenerios.Where(zz => zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Male") && zz.Location_ID == Location_Ids).Select(zz => zz.Scenerio_ID).ToList();
                List<int> listL_F = obj.Scenerios.Where(zz => zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Female") && zz.Location_ID == Location_Ids).Select(zz => zz.Scenerio_ID).ToList();
                for (int hi = 0; hi < listL_M.Count; hi++)
                {
                    var element1 = listL_M.ElementAt(hi);
                    // When a location has fewer female scenarios than male ones, this yields 0.
                    // The query below then looks up scenario ID 0.
                    var element2 = listL_F.ElementAtOrDefault(hi);
                    long?[] marker_val_M = obj.Multi_Value.Where(x => x.Scenerio_ID == element1).Select(x => x.M_Attr_Value).ToArray();
                    long?[] marker_val_F = obj.Multi_Value.Where(x => x.Scenerio_ID == element2).Select(x => x.M_Attr_Value).ToArray();
                    listOfMarkerValue_M.Add(marker_val_M);
                    listOfMarkerValue_F.Add(marker_val_F);
                }
            }


            //-------for the arrays
            List<long> marker_valsFinal_M = new List<long>();
            List<long> marker_valsFinal_F = new List<long>();

            for (int j = 0; j < listOfMarkerValue_M.Count; j++)
            {
                Array element_M = listOfMarkerValue_M.ElementAt(j);
                Array element_F = listOfMarkerValue_F.ElementAt(j);

                for (int s = 0; s < element_M.Length; s++)
                {
                    marker_valsFinal_M.Add(Convert.ToInt64(element_M.GetValue(s)));
                    // Null values become 0 through Convert.ToInt64. Female values are padded with
                    // 0 up to the male length, and extra female values are dropped, so both lists
                    // keep equal length.
                    marker_valsFinal_F.Add(s < element_F.Length ? Convert.ToInt64(element_F.GetValue(s)) : 0);
                }
            }

            long sum_M = 0;
            long sum_F = 0;

            // The lists are read as repeating blocks, one value per sub-attribute. With 3
            // sub-attributes and the chosen one second by ID, the start is 1 and the loop sums
            // indices 1, 4, 7 and so on.
            for (int hM = obj.Sub_Attribute.Count(x => x.Attribute_ID == attr.Attribute_ID && x.SubAttr_ID < hlp.SubAttr); hM < marker_valsFinal_M.Count; hM = hM + subAttrNames.Length)
            {
                sum_M = sum_M + marker_valsFinal_M.ElementAt(hM);
                sum_F = sum_F + marker_valsFinal_F.ElementAt(hM);
            }
            object[] result = new object[] { subAttrName, sum_M, sum_F };
            return Json(result, JsonRequestBehavior.AllowGet);
        }
    }
}
