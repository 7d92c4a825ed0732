/*
 * Totals the male values of one named attribute across every location matching a province,
 * district and tehsil, grouped under that attribute's sub-attribute names, and returns them as
 * JSON to a POST request. Matching location IDs lead to male scenarios for the attribute. Each
 * scenario's values are gathered in query order into one flat list, and that list is summed per
 * sub-attribute by position. The result is a two-element array: the names, then a parallel array
 * of totals.
 */
namespace MapSuite_using_MVC.Controllers
{
    public partial class Map1Controller : System.Web.Mvc.Controller
    {
        [System.Web.Mvc.HttpPostAttribute()]
        public System.Web.Mvc.JsonResult ProvinceDistrictTehsilWithAttribute(MapSuite_using_MVC.Models.helping hlp)
        {
            MapSuite_using_MVC.Models.NDVEntities entities = new MapSuite_using_MVC.Models.NDVEntities();
            System.Collections.Generic.List<int> li = System.Linq.Enumerable.ToList<int>(System.Linq.Queryable.Select<MapSuite_using_MVC.Models.Location, int>(System.Linq.Queryable.Where<MapSuite_using_MVC.Models.Location>(entities.Locations, (yy => (((yy.Province_ID == hlp.Prov_ID) 
                            && (yy.District_ID == hlp.Dist_ID)) 
                            && (yy.Tehsil_ID == hlp.Teh_ID)))), (yy => yy.Location_ID)));
            // First throws if no attribute has the requested name, so an unknown name fails the
            // request instead of returning empty totals.
            MapSuite_using_MVC.Models.Attribute attr = System.Linq.Queryable.First<MapSuite_using_MVC.Models.Attribute>(entities.Attributes, (y => (y.Attribute_Name == hlp.Attr_Name)));
            // The order of these names decides which positions of the flat value list each total
            // reads from.
            string[] atnames = System.Linq.Enumerable.ToArray<string>(System.Linq.Queryable.Select<MapSuite_using_MVC.Models.Sub_Attribute, string>(System.Linq.Queryable.Where<MapSuite_using_MVC.Models.Sub_Attribute>(entities.Sub_Attribute, (x => (x.Attribute_ID == attr.Attribute_ID))), (x => x.SubAttr_Name)));
            System.Collections.Generic.List<System.Array> ids = new System.Collections.Generic.List<System.Array>();
            for (int i = 0; (i < li.Count); i = (i + 1))
            {
                int element = System.Linq.Enumerable.ElementAt<int>(li, i);
                System.Collections.Generic.List<int> scenerio_id = System.Linq.Enumerable.ToList<int>(System.Linq.Queryable.Select<MapSuite_using_MVC.Models.Scenerio, int>(System.Linq.Queryable.Where<MapSuite_using_MVC.Models.Scenerio>(entities.Scenerios, (zz => ((zz.Attribute_ID == attr.Attribute_ID) 
                                && (zz.Gender.Equals("Male") 
                                && (zz.Location_ID == element))))), (zz => zz.Scenerio_ID)));
                for (int j = 0; (j < scenerio_id.Count); j = (j + 1))
                {
                    int element1 = System.Linq.Enumerable.ElementAt<int>(scenerio_id, j);
                    // Each scenario adds one array, and a scenario with no value rows adds an
                    // empty one.
                    System.Nullable<long>[] mvs = System.Linq.Enumerable.ToArray<System.Nullable<long>>(System.Linq.Queryable.Select<MapSuite_using_MVC.Models.Multi_Value, System.Nullable<long>>(System.Linq.Queryable.Where<MapSuite_using_MVC.Models.Multi_Value>(entities.Multi_Value, (x => (x.Scenerio_ID == element1))), (x => x.M_Attr_Value)));
                    ids.Add(mvs);
                }
            }
            System.Collections.Generic.List<long> allValues = new System.Collections.Generic.List<long>();
            for (int i3 = 0; (i3 < ids.Count); i3 = (i3 + 1))
            {
                System.Array current = System.Linq.Enumerable.ElementAt<System.Array>(ids, i3);
                for (int j3 = 0; (j3 < current.Length); j3 = (j3 + 1))
                {
                    // Convert.ToInt64 turns a null value into 0, so missing values count as zero
                    // in the sums.
                    allValues.Add(System.Convert.ToInt64(current.GetValue(j3)));
                }
            }
            System.Collections.Generic.List<long> def = new System.Collections.Generic.List<long>();
            for (int j4 = 0; (j4 < atnames.Length); j4 = (j4 + 1))
            {
                long def1 = 0;
                // Sub-attribute j4 takes every value whose position leaves remainder j4 when
                // divided by the name count. With two names and values 3, 5, 4, 1, the totals are
                // 7 and 6. With no names, the totals list stays empty.
                for (int i4 = j4; (i4 < allValues.Count); i4 = (i4 + atnames.Length))
                {
                    def1 = (def1 + System.Linq.Enumerable.ElementAt<long>(allValues, i4));
                }
                def.Add(def1);
            }
            object[] values = new object[] {
                    atnames,
                    def};
            // DenyGet keeps this JSON from being served to GET requests, matching the POST-only
            // attribute.
            return this.Json(values, System.Web.Mvc.JsonRequestBehavior.DenyGet);
        }
    }
}
