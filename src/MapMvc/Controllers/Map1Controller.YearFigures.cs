/*
 * Two POST actions that turn province and district IDs plus an attribute name into per-year chart
 * data for 2007, 2008 and 2009. Both translate the incoming DBF IDs to NDV IDs, find the
 * district-level Location row, look up the attribute by name, then read Multi_Value rows through
 * Scenerio records. Each returns a seven-element JSON array: the year labels, then a names array
 * and a values array for each year in turn.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using MapSuite_using_MVC.Models;

namespace MapSuite_using_MVC.Controllers
{
    public partial class Map1Controller : Controller
    {
        [HttpPost]
        public JsonResult changeAttribute(MapSuite_using_MVC.Models.helping hlp)
        {
            NDVEntities db = new NDVEntities();
            // First throws if either ID has no DbfToNDV mapping, so an unknown province or
            // district fails the request instead of returning empty data.
            DbfToNDV prov = db.DbfToNDVs.First(p => p.Dbf_ID == hlp.Prov_ID);
            DbfToNDV dis = db.DbfToNDVs.First(d => d.Dbf_ID == hlp.Dist_ID);
            // Tehsil_ID 1 with no UC_ID picks the district-level location row for the chosen
            // province and district.
            Location loc = db.Locations.First(z => z.Province_ID == prov.NDV_ID && z.District_ID == dis.NDV_ID && z.Tehsil_ID==1 && z.UC_ID==null);
            Models.Attribute attr = db.Attributes.First(y => y.Attribute_Name == hlp.Attr_Name);

            // A missing year falls back to a new Scenerio instead of null, so the Multi_Value
            // queries below still run and the year keeps its slot in the result.
            Scenerio sc1 = db.Scenerios.FirstOrDefault(y => y.Attribute_ID == attr.Attribute_ID && y.Location_ID == loc.Location_ID && y.Year == 2007) ?? new Scenerio();
            long?[] vals1 = (db.Multi_Value.Where(x => x.Scenerio_ID == sc1.Scenerio_ID).Select(x => x.M_Attr_Value)).ToArray();
            string[] vals11 = (db.Multi_Value.Where(x => x.Scenerio_ID == sc1.Scenerio_ID).Select(x => x.M_Attr_Name)).ToArray();

            Scenerio sc2 = db.Scenerios.FirstOrDefault(y => y.Attribute_ID == attr.Attribute_ID && y.Location_ID == loc.Location_ID && y.Year == 2008) ?? new Scenerio();
            long?[] vals2 = (db.Multi_Value.Where(x => x.Scenerio_ID == sc2.Scenerio_ID).Select(x => x.M_Attr_Value)).ToArray();
            string[] vals21 = (db.Multi_Value.Where(x => x.Scenerio_ID == sc2.Scenerio_ID).Select(x => x.M_Attr_Name)).ToArray();

            Scenerio sc3 = db.Scenerios.FirstOrDefault(y => y.Attribute_ID == attr.Attribute_ID && y.Location_ID == loc.Location_ID && y.Year == 2009) ?? new Scenerio();
            long?[] vals3 = (db.Multi_Value.Where(x => x.Scenerio_ID == sc3.Scenerio_ID).Select(x => x.M_Attr_Value)).ToArray();
            string[] vals31 = (db.Multi_Value.Where(x => x.Scenerio_ID == sc3.Scenerio_ID).Select(x => x.M_Attr_Name)).ToArray();
            string[] arr = { "2007", "2008", "2009" };
            // The caller depends on this order: year labels first, then names and values for 2007,
            // 2008 and 2009.
            var collection = new object[] { arr, vals11,vals1, vals21, vals2, vals31, vals3 };
            return Json(collection, JsonRequestBehavior.AllowGet);
        }


        [HttpPost]
        public JsonResult changeSubAttribute2(MapSuite_using_MVC.Models.helping hlp)
        {
            NDVEntities db = new NDVEntities();
            DbfToNDV prov = db.DbfToNDVs.First(p => p.Dbf_ID == hlp.Prov_ID);
            DbfToNDV dis = db.DbfToNDVs.First(d => d.Dbf_ID == hlp.Dist_ID);
            Location loc = db.Locations.First(z => z.Province_ID == prov.NDV_ID && z.District_ID == dis.NDV_ID && z.Tehsil_ID == 1 && z.UC_ID == null);
            Models.Attribute attr = db.Attributes.First(y => y.Attribute_Name == hlp.Attr_Name);

            Sub_Attribute sat = db.Sub_Attribute.First(z => z.SubAttr_ID == hlp.SubAttr);
            // The IDs, ages and years come from three separate queries over the same male
            // scenarios and are later paired by index position.
            List<int> lis =  db.Scenerios.Where(zz => zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Male") && zz.Location_ID == loc.Location_ID).Select(zz => zz.Scenerio_ID).ToList() ;
            string[] ages = db.Scenerios.Where(zz => zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Male") && zz.Location_ID == loc.Location_ID).Select(zz => zz.Age).ToArray();
            int?[] years = db.Scenerios.Where(zz => zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Male") && zz.Location_ID == loc.Location_ID).Select(zz => zz.Year).ToArray();

            List<long> maleHigher = new List<long>();
            // Every male scenario must hold a Multi_Value named after the sub-attribute or First
            // throws; a null value becomes 0.
            foreach (int xy in lis)
                maleHigher.Add(db.Multi_Value.First(y => y.Scenerio_ID == xy && y.M_Attr_Name.Equals(sat.SubAttr_Name)).M_Attr_Value.GetValueOrDefault());


            Scenerio sc2 = db.Scenerios.First(y => y.Attribute_ID == attr.Attribute_ID && y.Location_ID == loc.Location_ID && y.Gender.Equals("Male"));
          
            var maleHigherAges = db.Multi_Value.Where(x => x.Scenerio_ID == sc2.Scenerio_ID).Select(x => x.M_Attr_Name).ToArray();

            string[] arr = { "2007", "2008", "2009" };
            // Filters by position: with years {2007, 2008, 2007} and ages {A, B, C}, agesOf(2007)
            // gives {A, C}, and valuesOf picks the maleHigher entries at the same positions.
            Func<int, string[]> agesOf = y1 => ages.Where((a, i) => years[i] == y1).ToArray();
            Func<int, long[]> valuesOf = y1 => maleHigher.Where((v, i) => years[i] == y1).ToArray();
            var collection = new object[] { arr, agesOf(2007), valuesOf(2007), agesOf(2008), valuesOf(2008), agesOf(2009), valuesOf(2009) };
            return Json(collection, JsonRequestBehavior.AllowGet);
        }
    }
}
