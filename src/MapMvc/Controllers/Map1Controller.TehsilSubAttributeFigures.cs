/*
 * Sums one sub-attribute's figures over all locations in a given province, district and tehsil,
 * and returns the sub-attribute's name with the total as JSON. It finds the matching locations,
 * then each location's "Male" scenarios for the named attribute, and gathers every stored value of
 * those scenarios into one flat list. It then adds up the value at the chosen sub-attribute's
 * position in each repeating group of that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ThinkGeo.MapSuite.MvcEdition;
using ThinkGeo.MapSuite.Core;
using MapSuite_using_MVC.Models;
using System.Data.Entity;
using System.Data.Entity.Validation;




namespace MapSuite_using_MVC.Controllers
{
    public partial class Map1Controller : Controller
    {
        [HttpPost]
        public JsonResult ProvinceDistrictTehsilWithSub_Attribute(helping hlp)
        {
            List<int> LocationIds_list;



            string[] subattributeNames;

            NDVEntities dbEntities = new NDVEntities();


            LocationIds_list = dbEntities.Locations.Where(yy => yy.Province_ID == hlp.Prov_ID && yy.District_ID == hlp.Dist_ID && yy.Tehsil_ID == hlp.Teh_ID).Select(yy => yy.Location_ID).ToList();

            // First throws if no attribute has this name, so the request fails rather than
            // returning an empty figure.
            var attr = dbEntities.Attributes.First(y => y.Attribute_Name == hlp.Attr_Name);

            // The result is not kept; the call only makes the request fail when the sub-attribute
            // id does not belong to this attribute.
            dbEntities.Sub_Attribute.First(y => y.SubAttr_ID == hlp.SubAttr && y.Attribute_ID == attr.Attribute_ID);

            subattributeNames = dbEntities.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID).Select(x => x.SubAttr_Name).ToArray();


            var subAttribute1 = dbEntities.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID && x.SubAttr_ID == hlp.SubAttr).Select(x => x.SubAttr_Name);



            // Availablecount
            long availablecount = 0;

            List<Array> valueArrays = new List<Array>();
            for (int i = 0; i < LocationIds_list.Count; i++)
            {
                var k = LocationIds_list.ElementAt(i);

                var sc2_list = dbEntities.Scenerios.Where(zz => zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Male") && zz.Location_ID == k).Select(zz => zz.Scenerio_ID).ToList();

                for (int w = 0; w < sc2_list.Count; w++)
                {
                    var l = sc2_list.ElementAt(w);


                    var av = dbEntities.Multi_Value.Where(x => x.Scenerio_ID == l).Select(x => x.M_Attr_Value);

                    valueArrays.Add(av.ToArray());
                }
            }


            List<long> innerval = new List<long>();

            for (int i = 0; i < valueArrays.Count; i++)
            {
                Array aa = valueArrays.ElementAt(i);
                for (int j = 0; j < aa.Length; j++)
                {
                    // Every value must convert to a long, or Convert.ToInt64 throws.
                    innerval.Add(Convert.ToInt64(aa.GetValue(j)));
                }
            }
            for (int z = dbEntities.Sub_Attribute.Count(x => x.Attribute_ID == attr.Attribute_ID && x.SubAttr_ID < hlp.SubAttr); z < innerval.Count; z = z + subattributeNames.Length)
            {
                availablecount = availablecount + innerval.ElementAt(z);
            }
            object[] d = new object[2];
            // The name is still an unexecuted query and is serialized as a list of names.
            d[0] = subAttribute1;
            d[1] = availablecount;




            return Json(d, JsonRequestBehavior.AllowGet);
        }
    }



}
