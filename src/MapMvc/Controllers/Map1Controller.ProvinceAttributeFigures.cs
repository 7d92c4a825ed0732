/*
 * Totals one attribute's values across a province for a JSON client. The posted Dbf province ID is
 * mapped to an NDV province. Each location in that province supplies its Male scenarios for the
 * named attribute, and those scenarios supply Multi_Value rows. The values are flattened in query
 * order and summed per sub-attribute.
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
        public JsonResult OnlyProvinceWithAttribute(helping hlp)
        {
            NDVEntities ae = new NDVEntities();
            // First throws if no mapping row matches the posted ID; the attribute lookup below
            // behaves the same way.
            var prov = ae.DbfToNDVs.First(b => b.Dbf_ID == hlp.Prov_ID);
            List<int> Location_Ids = ae.Locations.Where(yy => yy.Province_ID == prov.NDV_ID).Select(yy => yy.Location_ID).ToList();
            var attr = ae.Attributes.First(y => y.Attribute_Name == hlp.Attr_Name);
            // The count of sub-attribute names sets the stride of the sums below.
            string[] attrnames = ae.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID).Select(x => x.SubAttr_Name).ToArray();
            List<Array> multivalues = new List<Array>();
            for (int i = 0; i < Location_Ids.Count; i++)
            {
                var locationId = Location_Ids.ElementAt(i);
                List<int> scen_ids = ae.Scenerios.Where(zz => zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Male") && zz.Location_ID == locationId).Select(zz => zz.Scenerio_ID).ToList();
                for (int j = 0; j < scen_ids.Count; j++)
                {
                    var element1 = scen_ids.ElementAt(j);
                    Array valuesofmul = ae.Multi_Value.Where(x => x.Scenerio_ID == element1).Select(x => x.M_Attr_Value).ToArray();
                    multivalues.Add(valuesofmul);
                }
            }
            List<long> values = new List<long>();
            for (int i = 0; i < multivalues.Count; i++)
            {
                var k = multivalues.ElementAt(i);
                for (int j = 0; j < k.Length; j++)
                {
                    values.Add(Convert.ToInt64(k.GetValue(j)));
                }
            }
            List<long> values_toApp = new List<long>();
            for (int i = 0; i < attrnames.Length; i++)
            {
                long total = 0;
                // Sums every attrnames.Length-th value starting at offset i. With 3 names and
                // values [a1,b1,c1,a2,b2,c2], index 0 gives a1+a2. The totals line up only if each
                // scenario yields one value per sub-attribute, in that order.
                for (int j = i; j < values.Count; j += attrnames.Length)
                {
                    total += values.ElementAt(j);
                }
                values_toApp.Add(total);
            }

            // The names go at index 0 and the matching totals at index 1; if there are no names,
            // the totals list is empty.
            object[] objarray = new object[2];
            objarray[0] = attrnames;
            objarray[1] = values_toApp;
            return Json(objarray, JsonRequestBehavior.DenyGet);
        }
    }
}
