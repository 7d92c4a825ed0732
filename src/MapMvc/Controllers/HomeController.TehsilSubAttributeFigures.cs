/*
 * Sums male and female figures for one sub-attribute across all locations of a tehsil, reading
 * scenario value rows from the entity model. Location IDs drive scenario lookups, and each male
 * scenario is paired by position with a female one. Their value arrays are flattened side by side,
 * then every row's entry at the requested sub-attribute's position is added up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using MapSuite_using_MVC.Models;
using System.Data;
using System.Data.Entity;

namespace MapSuite_using_MVC.Controllers
{
    public partial class HomeController : Controller
    {
        [HttpPost]
        //This Action method provides a json object having male and female totals on the basis of attribute, sub attribute, district and tehsil provided
        public JsonResult ProvinceDistrictTehsilWithSub_Attribute(helping hlp)
        {
            NDVEntities ent = new NDVEntities();
            List<int> list = ent.Locations.Where(yy => yy.Province_ID == hlp.Prov_ID && yy.District_ID == hlp.Dist_ID && yy.Tehsil_ID == hlp.Teh_ID).Select(yy => yy.Location_ID).ToList();
            var attr = ent.Attributes.First(y => y.Attribute_Name == hlp.Attr_Name);
            // First throws when the sub-attribute does not belong to this attribute, which also
            // guarantees colNames has at least one name, so the stride loop below always advances.
            var subattr = ent.Sub_Attribute.First(y => y.SubAttr_ID == hlp.SubAttr && y.Attribute_ID == attr.Attribute_ID);
            var colNames = ent.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID).Select(x => x.SubAttr_Name).ToArray();
            var subAttrQuery1 = ent.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID && x.SubAttr_ID == hlp.SubAttr).Select(x => x.SubAttr_Name);
            List<Array> list1 = new List<Array>();
            List<Array> list2 = new List<Array>();
            for(int i =0; i < list.Count; i++)
            {
                int l_id = list.ElementAt(i);
                var result1 = ent.Scenerios.Where(zz => zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Male") && zz.Location_ID == l_id).Select(zz => zz.Scenerio_ID).ToList();
                var result2 = ent.Scenerios.Where(zz => zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Female") && zz.Location_ID == l_id).Select(zz => zz.Scenerio_ID).ToList();
                // Male scenarios drive the pairing: extra female scenarios are skipped, and a
                // missing one becomes ID 0 through ElementAtOrDefault.
                for(int index =0; index < result1.Count; index++)
                {
                    int element1 = result1.ElementAt(index);
                    int element2 = result2.ElementAtOrDefault(index);
                    Array result3 = ent.Multi_Value.Where(x => x.Scenerio_ID == element1).Select(x => x.M_Attr_Value).ToArray();
                    Array result4 = ent.Multi_Value.Where(x => x.Scenerio_ID == element2).Select(x => x.M_Attr_Value).ToArray();
                    list1.Add(result3);
                    list2.Add(result4);
                }
            }

            List<long> combinedresult1 = new List<long>();
            List<long> combinedresult2 = new List<long>();
            for (int i = 0; i < list1.Count; i++)
            {
                Array element1 = list1.ElementAt(i);
                Array element2 = list2.ElementAt(i);
                for (int j = 0; j < element1.Length; j++)
                {
                    combinedresult1.Add(Convert.ToInt64(element1.GetValue(j)));
                    // Pads female values with 0 so both lists stay the same length and one index
                    // reads both.
                    combinedresult2.Add(j < element2.Length ? Convert.ToInt64(element2.GetValue(j)) : 0);
                }
            }
            long sum1 = 0; long sum2 = 0;
            // Counts sibling sub-attributes with smaller IDs to get the requested one's offset
            // inside each row.
            int counter = ent.Sub_Attribute.Count(x => x.Attribute_ID == attr.Attribute_ID && x.SubAttr_ID < hlp.SubAttr);
            // Steps through the rows with a stride of the sibling count; e.g. with 3
            // sub-attributes and counter 2, indices 2, 5, 8 and so on are summed.
            while (counter < combinedresult1.Count)
            {
                sum1 += combinedresult1.ElementAt(counter);
                sum2 += combinedresult2.ElementAt(counter);
                counter = counter + colNames.Length;
            }
            // subAttrQuery1 is still a query here; serializing it yields the matching name.
            object[] finalResult = { subAttrQuery1, sum1, sum2 };
            return Json(finalResult, JsonRequestBehavior.AllowGet);
        }
    }
}
