/*
 * Sums one sub-attribute's values over a province's male scenarios and returns the total as JSON.
 * The POST action finds the province's locations and the named attribute, then collects every
 * Multi_Value of each matching scenario into one flat list of Int64. It reads that list as groups
 * of one value per sub-attribute and adds the value at the selected sub-attribute's position in
 * each group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using MapSuite_using_MVC.Models;


namespace MapSuite_using_MVC.Controllers
{
    public partial class Map1Controller : Controller
    {
        [HttpPost]
        public JsonResult OnlyProvinceWithSub_Attribute(helping hlp)
        {
            
                NDVEntities db = new NDVEntities();
                var locationIds = db.Locations.Where(yy => yy.Province_ID == hlp.Prov_ID).Select(yy => yy.Location_ID).ToList();
                var attr = db.Attributes.First(y => y.Attribute_Name== hlp.Attr_Name);
                // The result is discarded, but First throws if the requested sub-attribute is not
                // under this attribute, which also keeps subA non-empty so the summing stride is
                // at least one.
                db.Sub_Attribute.First(y => y.SubAttr_ID == hlp.SubAttr && y.Attribute_ID == attr.Attribute_ID);
                var subA = db.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID).Select(x => x.SubAttr_Name).ToArray();
                var subA1 = db.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID && x.SubAttr_ID==hlp.SubAttr).Select(x => x.SubAttr_Name);
                Int64 sum = 0;
                List<Array> arr = new List<Array>();
                for (int i = 0; i < locationIds.Count; i++)
                {
                    int locationId = locationIds.ElementAt(i);
                    var scenIds = db.Scenerios.Where(zz => (zz.Attribute_ID== attr.Attribute_ID) && (zz.Gender.Equals("Male")) && (zz.Location_ID==locationId)).Select(zz => zz.Scenerio_ID).ToList();
                    for (int j = 0; j < scenIds.Count; j++)
                    {
                        int scenId = scenIds.ElementAt(j);
                        var attrValue = db.Multi_Value.Where(x => x.Scenerio_ID== scenId).Select(x => x.M_Attr_Value).ToArray();
                        arr.Add(attrValue);
                    }
                }
                List<Int64> list = new List<Int64>();
                for (int j = 0; j < arr.Count; j++)
                { 
                    Array arr1 = arr.ElementAt(j);
                    for (int k = 0; k < arr1.Length; k++)
                    {
                        list.Add(Convert.ToInt64(arr1.GetValue(k)));

                    }
                }
                // The start is the selected sub-attribute's position among its siblings by ID and
                // the stride is the sibling count; for example, with three sub-attributes and the
                // second selected, indices 1, 4, 7 and so on are added.
                for (int i = db.Sub_Attribute.Count(x => x.Attribute_ID == attr.Attribute_ID && x.SubAttr_ID < hlp.SubAttr); i < list.Count; i = i + subA.Length)
                {
                    sum = sum + list.ElementAt(i);
                }
                
                // subA1 is passed as a query, so the selected sub-attribute's name is read when
                // the response is serialized.
                return Json(new object[]{subA1,sum},JsonRequestBehavior.AllowGet);
        }

    }
}
