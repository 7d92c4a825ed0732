/*
 * Answers a POST by mapping the posted province and district IDs to NDV IDs, finding the matching
 * locations, and summing one named attribute's male scenario values per sub-attribute. All
 * scenarios' values are flattened into one list, and value j is added to sub-attribute j modulo
 * the sub-attribute count. The JSON reply is an array of year labels, sub-attribute names and the
 * sums, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using MapSuite_using_MVC.Models;
namespace MapSuite_using_MVC.Controllers
{
    public partial class Map1Controller : Controller
    {
        [HttpPost]
        public JsonResult OnlyProvinceAndDistrictWithAttribute(helping hlp)
        {
            NDVEntities objEFComp = new NDVEntities();
             // First throws if no DbfToNDVs row has the posted ID, so an unknown province or
             // district fails the request rather than returning empty data.
             var prov = objEFComp.DbfToNDVs.First(x => x.Dbf_ID ==hlp.Prov_ID);
             var dist = objEFComp.DbfToNDVs.First(x => x.Dbf_ID == hlp.Dist_ID);
            var MyLoc = objEFComp.Locations.Where(yy => yy.Province_ID == prov.NDV_ID && yy.District_ID==dist.NDV_ID).Select(yy => yy.Location_ID).ToList();
            var attr = objEFComp.Attributes.First(y => y.Attribute_Name == hlp.Attr_Name);
            var subAttr = objEFComp.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID).Select(x => x.SubAttr_Name).ToArray();
            
            var collec_list = new List<Array>();

            for (int i = 0; i < MyLoc.Count; i++)
            {
                var element = MyLoc.ElementAt(i);
                var _scen = objEFComp.Scenerios.Where(zz => zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Male")
                   && zz.Location_ID == element).Select(zz => zz.Scenerio_ID).ToList();

                for (int j=0; j <_scen.Count; j++)
                {
                    var element1 = _scen.ElementAt(j);
                    var values = objEFComp.Multi_Value.Where(x => x.Scenerio_ID == element1).Select(x => x.M_Attr_Value).ToArray();
                    collec_list.Add(values);
                }
            }
            var collec_list_2 = new List<long>();
            for(int i=0;i<collec_list.Count;i++)
            {
                var listing = collec_list.ElementAt(i);
                for (int j = 0; j < listing.Length; j++)
                    collec_list_2.Add(Convert.ToInt64(listing.GetValue(j)));
            }
            var collec_sum_list = new List<long>();
            for (int i = 0; i < subAttr.Length; i++)
            {
                long sum = 0;
                // The loop steps by the sub-attribute count: with 3 sub-attributes and 6 values,
                // sum 0 takes indexes 0 and 3, and sum 1 takes 1 and 4.
                for (int j = i; j < collec_list_2.Count; j = j + subAttr.Length)
                    sum= sum + collec_list_2.ElementAt(j);
                collec_sum_list.Add(sum);

            }
            // These year labels are fixed and are not read from the data.
            var year = new[] { "2007", "2008", "2009" };
            var data = new object[] { year, subAttr, collec_sum_list };
            return Json(data, JsonRequestBehavior.AllowGet);
        }
    }
}
