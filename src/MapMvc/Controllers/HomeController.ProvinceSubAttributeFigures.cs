/*
 * Sums male and female figures for one sub-attribute across all locations of a province and
 * returns them as JSON. The posted model supplies the province, the attribute name and the
 * sub-attribute ID. The attribute and sub-attribute lookups use First, so an unknown name or ID
 * throws. Scenario value rows are gathered per location, flattened into two parallel lists, and
 * then summed at a fixed stride.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using MapSuite_using_MVC.Models;

namespace MapSuite_using_MVC.Controllers
{
    public partial class HomeController : Controller
    {
        [HttpPost]
        public JsonResult OnlyProvinceWithSub_Attribute(helping hlp)
        {
            NDVEntities obj = new NDVEntities();
            var locationIds = obj.Locations.Where(yy => yy.Province_ID == hlp.Prov_ID).Select(yy => yy.Location_ID).ToList();
            var attr = obj.Attributes.First(y => y.Attribute_Name == hlp.Attr_Name);
            var subAttr = obj.Sub_Attribute.First(y => y.SubAttr_ID == hlp.SubAttr && y.Attribute_ID == attr.Attribute_ID);
            // The number of these names sets the stride used when summing below.
            var subAttrNames = obj.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID).Select(x => x.SubAttr_Name).ToArray();

            // This query is deferred and runs only when the result is serialized, producing an
            // array of names.
            var subAttrName = obj.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID && x.SubAttr_ID == hlp.SubAttr).Select(x => x.SubAttr_Name);

            List<Array> maleValues = new List<Array>();
            List<Array> femaleValues = new List<Array>();
            
            for (int yi = 0; yi < locationIds.Count; yi ++)
            {
                int locationId = locationIds.ElementAt(yi);
                var maleScenerio = (from zz in obj.Scenerios                               
                                    where zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Male") && zz.Location_ID == locationId
                                    select zz.Scenerio_ID).ToList();
                var femaleScenerio = (from zz in obj.Scenerios
                                      where zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Female") && zz.Location_ID == locationId
                                      select zz.Scenerio_ID).ToList();                
                // Male and female scenarios are paired by list position. A missing female scenario
                // gives ID 0, whose row is empty unless some value carries that ID.
                for (int i = 0; i < maleScenerio.Count; i++)
                {
                    int element1 = maleScenerio.ElementAt(i);
                    int element2 = femaleScenerio.ElementAtOrDefault(i);
                    long?[] maleRow = (from x in obj.Multi_Value
                                       where x.Scenerio_ID == element1
                                       select x.M_Attr_Value).ToArray();
                    long?[] femaleRow = (from x in obj.Multi_Value
                                      where x.Scenerio_ID == element2
                                      select x.M_Attr_Value).ToArray();

                    maleValues.Add(maleRow);
                    femaleValues.Add(femaleRow);
                }                
            }

            List<long> maleFigures = new List<long>();
            List<long> femaleFigures = new List<long>();

            
            for(int row = 0; row < maleValues.Count; row ++)
            {
                var maleRow = maleValues.ElementAt(row);
                var femaleRow = femaleValues.ElementAt(row);

                // The female list is kept the same length as the male one: a shorter female row is
                // padded with 0, and extra female values are dropped. Null values convert to 0.
                for(int column = 0; column < maleRow.Length; column ++)
                {
                    maleFigures.Add(Convert.ToInt64(maleRow.GetValue(column)));
                    femaleFigures.Add(column < femaleRow.Length ? Convert.ToInt64(femaleRow.GetValue(column)) : 0);
                }
            }          


            long sum1 = 0;
            long sum2 = 0;
            
            // The flattened lists are treated as rows holding one value per sub-attribute,
            // starting at the requested sub-attribute's position by ID. With 3 sub-attributes and
            // the requested one second, indexes 1, 4, 7 and so on are summed.
            for (int jj = obj.Sub_Attribute.Count(x => x.Attribute_ID == attr.Attribute_ID && x.SubAttr_ID < hlp.SubAttr); jj < maleFigures.Count; jj = jj + subAttrNames.Length)
            {
                sum1 = sum1 + maleFigures.ElementAt(jj);
                sum2 = sum2 + femaleFigures.ElementAt(jj);
            }

        // Serialized as a three-element array: the names, the male sum and the female sum.
        var v = new object[] { subAttrName, sum1, sum2 };
        return Json(v, JsonRequestBehavior.AllowGet);
        }
    }
}
