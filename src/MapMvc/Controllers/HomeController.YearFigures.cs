/*
 * Serves two POST actions that feed a yearly chart. Each resolves a location and an attribute by
 * name, then returns a seven-element JSON array: the years 2007–2009, followed by a labels array
 * and a values array for each year. Labels and values come from separate queries and are matched
 * by position, so each action depends on those queries returning rows in the same order.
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
        public JsonResult changeAttribute(helping hlp)
        {
            NDVEntities db = new NDVEntities();
            // First throws when no row matches; requiring UC_ID to be null picks the location row
            // that has no UC_ID set.
            Location loc = db.Locations.First(z => z.Province_ID == hlp.Prov_ID && z.District_ID == hlp.Dist_ID && z.Tehsil_ID == hlp.Teh_ID && z.UC_ID == null);
            Attribute attr = db.Attributes.First(y => y.Attribute_Name == hlp.Attr_Name);
            // A year with no scenario falls back to an unsaved Scenerio, so the Multi_Value
            // lookups below run against its default ID instead of throwing.
            Scenerio sc1 = db.Scenerios.FirstOrDefault(y => y.Attribute_ID == attr.Attribute_ID && y.Location_ID == loc.Location_ID && y.Year == 2007) ?? new Scenerio();
            Scenerio sc2 = db.Scenerios.FirstOrDefault(y => y.Attribute_ID == attr.Attribute_ID && y.Location_ID == loc.Location_ID && y.Year == 2008) ?? new Scenerio();
            Scenerio sc3 = db.Scenerios.FirstOrDefault(y => y.Attribute_ID == attr.Attribute_ID && y.Location_ID == loc.Location_ID && y.Year == 2009) ?? new Scenerio();

            string[] defName1 = db.Multi_Value.Where(x => x.Scenerio_ID == sc1.Scenerio_ID).Select(x => x.M_Attr_Name).ToArray();
            long?[] defValue1 = db.Multi_Value.Where(x => x.Scenerio_ID == sc1.Scenerio_ID).Select(x => x.M_Attr_Value).ToArray();
            string[] defName2 = db.Multi_Value.Where(x => x.Scenerio_ID == sc2.Scenerio_ID).Select(x => x.M_Attr_Name).ToArray();
            long?[] defValue2 = db.Multi_Value.Where(x => x.Scenerio_ID == sc2.Scenerio_ID).Select(x => x.M_Attr_Value).ToArray();
            string[] defName3 = db.Multi_Value.Where(x => x.Scenerio_ID == sc3.Scenerio_ID).Select(x => x.M_Attr_Name).ToArray();
            long?[] defValue3 = db.Multi_Value.Where(x => x.Scenerio_ID == sc3.Scenerio_ID).Select(x => x.M_Attr_Value).ToArray();
            string[] year = { "2007", "2008", "2009" };
            // The client reads the result by index: 0 holds the year labels, and 1–2, 3–4 and 5–6
            // are the name/value pairs for 2007, 2008 and 2009.
            return Json(new object[] { year, defName1, defValue1, defName2, defValue2, defName3, defValue3 }, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public JsonResult changeSubAttribute(helping hlp)
        {
            NDVEntities db = new NDVEntities();
            Location loc = db.Locations.First(z => z.Province_ID == hlp.Prov_ID && z.District_ID == hlp.Dist_ID && z.Tehsil_ID == hlp.Teh_ID && z.UC_ID == null);
            Sub_Attribute sat = db.Sub_Attribute.First(z => z.SubAttr_ID == hlp.SubAttr);
            Attribute attr = db.Attributes.First(y => y.Attribute_Name == hlp.Attr_Name);
            // This query and the two below share one filter and are read as parallel lists, so
            // index i of the ids, ages and years describes the same male scenario.
            List<int> maleScenerioIds=db.Scenerios.Where(zz=>zz.Attribute_ID==attr.Attribute_ID&&zz.Gender.Equals("Male")&&zz.Location_ID==loc.Location_ID).Select(zz=>zz.Scenerio_ID).ToList<int>();
            string[] defName1 = db.Scenerios.Where(zz => zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Male") && zz.Location_ID == loc.Location_ID).Select(zz => zz.Age).ToArray();
            int?[] defYear1 = db.Scenerios.Where(zz => zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Male") && zz.Location_ID == loc.Location_ID).Select(zz => zz.Year).ToArray();
            List<long> defValue1 = new List<long>();

            foreach (int scenerioId in maleScenerioIds)
            {
                // First throws if a male scenario has no Multi_Value row for the chosen
                // sub-attribute; a null value is sent as 0.
                Multi_Value mlv = db.Multi_Value.First(y => y.Scenerio_ID == scenerioId && y.M_Attr_Name.Equals(sat.SubAttr_Name));
                defValue1.Add(mlv.M_Attr_Value.GetValueOrDefault());
            }
            Scenerio sc2 = db.Scenerios.First(y => y.Attribute_ID == attr.Attribute_ID && y.Location_ID == loc.Location_ID && y.Gender.Equals("Male"));

            string[] defName = db.Multi_Value.Where(x => x.Scenerio_ID == sc2.Scenerio_ID).Select(x => x.M_Attr_Name).ToArray();

            string[] year = { "2007", "2008", "2009" };
            // The index-based Where keeps entries whose scenario year equals y1. For example,
            // years {2007, 2008, 2007} with ages {a, b, c} give agesOf(2007) = {a, c}, and
            // valuesOf picks the values at the same indexes.
            Func<int, string[]> agesOf = y1 => defName1.Where((a, i) => defYear1[i] == y1).ToArray();
            Func<int, long[]> valuesOf = y1 => defValue1.Where((v, i) => defYear1[i] == y1).ToArray();
            // Uses the same seven-slot layout as changeAttribute, with ages as the labels.
            return Json(new object[] { year, agesOf(2007), valuesOf(2007), agesOf(2008), valuesOf(2008), agesOf(2009), valuesOf(2009) }, JsonRequestBehavior.AllowGet);
        }
	}
}
