/*
 * Both POST actions total the stored values of one named attribute over a set of locations and
 * return them as JSON. One action selects locations by province, the other by province and
 * district. After that the steps match: look the attribute up by name, read its sub-attribute
 * names, and collect the value rows of every male scenario at each location. Those rows are
 * flattened into one list of longs and summed by position modulo the sub-attribute count. The
 * reply is a two-element array: the sub-attribute names, then their totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.Data.Entity;
using MapSuite_using_MVC.Models;

namespace MapSuite_using_MVC.Controllers
{
    public partial class HomeController : Controller
    {
        [HttpPost]
        public JsonResult OnlyProvinceWithAttribute(helping hlp)
        {
            var db = new NDVEntities();
            var Location_IDs = db.Locations.Where(yy => yy.Province_ID == hlp.Prov_ID).Select(yy => yy.Location_ID).ToList();
            // First throws if no attribute has this name, so an unknown name fails the request
            // instead of returning empty totals.
            var attr = db.Attributes.First(y => y.Attribute_Name == hlp.Attr_Name);
            var Attributes_SubAttr = db.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID).Select(x => x.SubAttr_Name).ToArray();
            var MAttr = new List<Array>();

            for(int i = 0; i < Location_IDs.Count; i++)
            {
                int Location_Ids = Location_IDs.ElementAt(i);

                // Only scenarios whose Gender is "Male" are read, and each scenario's values are
                // kept as one array in query order.
                var Scenerio_IDs = db.Scenerios.Where(zz => zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Male") && zz.Location_ID == Location_Ids).Select(zz => zz.Scenerio_ID).ToList();
                for(int j = 0; j < Scenerio_IDs.Count; j++)
                {
                    int element1 = Scenerio_IDs.ElementAt(j);
                    var values = db.Multi_Value.Where(x => x.Scenerio_ID == element1).Select(x => x.M_Attr_Value).ToArray();
                    MAttr.Add(values);
                }
            }
            var ResultList = new List<long>();
            for(int k = 0; k < MAttr.Count; k++)
            {
                Array element = MAttr.ElementAt(k);
                for (int l = 0; l < element.Length; l++)
                {
                    // Values from every scenario are concatenated into a single flat list, so the
                    // scenario boundaries are lost here.
                    ResultList.Add(Convert.ToInt64(element.GetValue(l)));
                }
            }
            List<long> Total = new List<long>();
            // With no sub-attributes this loop never runs and Total is empty, so the zero stride
            // below is never used.
            for (int m = 0; m < Attributes_SubAttr.Length; m++)
            {
                long sum = 0;
                // Stepping by the sub-attribute count gathers positions m, m+S, m+2S and so on,
                // treating each scenario's values as one per sub-attribute in the same order. For
                // example, 3 sub-attributes and values [1,2,3,4,5,6] give totals [5,7,9].
                for (int n = m; n < ResultList.Count; n=n+Attributes_SubAttr.Length)
                {
                    sum += ResultList.ElementAt(n);
                }

                Total.Add(sum);
            }
            // Index 0 holds the names and index 1 the totals, matched by position.
            var result2 = new object[2];
            result2[0] = Attributes_SubAttr;
            result2[1] = Total;

           return Json(result2, JsonRequestBehavior.AllowGet);
        }




        [HttpPost]
        public JsonResult OnlyProvinceAndDistrictWithAttribute(helping hlp)
        {
            var db = new NDVEntities();
            // Locations must match both the province and the district, unlike the province-only
            // action above.
            var Location_IDs = db.Locations.Where(yy => yy.Province_ID == hlp.Prov_ID && yy.District_ID == hlp.Dist_ID).Select(yy => yy.Location_ID).ToList();
            var attr = db.Attributes.First(y => y.Attribute_Name == hlp.Attr_Name);
            var Attributes_SubAttr = db.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID).Select(x => x.SubAttr_Name).ToArray();
            var MAttr = new List<Array>();

            for (int i = 0; i < Location_IDs.Count; i++)
            {
                int element = Location_IDs.ElementAt(i);

                var Scenerio_IDs = db.Scenerios.Where(zz => zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Male") && zz.Location_ID == element).Select(zz => zz.Scenerio_ID).ToList();
                for (int j = 0; j < Scenerio_IDs.Count; j++)
                {
                    int element1 = Scenerio_IDs.ElementAt(j);
                    var values = db.Multi_Value.Where(x => x.Scenerio_ID == element1).Select(x => x.M_Attr_Value).ToArray();
                    MAttr.Add(values);
                }
            }
            var ResultList = new List<long>();
            for (int k = 0; k < MAttr.Count; k++)
            {
                Array element = MAttr.ElementAt(k);
                for (int l = 0; l < element.Length; l++)
                {
                    ResultList.Add(Convert.ToInt64(element.GetValue(l)));
                }
            }
            List<long> Total = new List<long>();
            for (int m = 0; m < Attributes_SubAttr.Length; m++)
            {
                long sum = 0;
                // Totals are built with the same positional stride as in the province-only action.
                for (int n = m; n < ResultList.Count; n = n + Attributes_SubAttr.Length)
                {
                    sum += ResultList.ElementAt(n);
                }

                Total.Add(sum);
            }
            var result3 = new object[2];
            result3[0] = Attributes_SubAttr;
            result3[1] = Total;

            return Json(result3, JsonRequestBehavior.AllowGet);
        }

    }
}
