/*
 * Colours one administrative area on the map and returns the centre of that area as JSON. The
 * action reads up to three arguments: a province record id, a district record id and a tehsil
 * name. Together they pick one of three branches: province, district or tehsil. Each branch checks
 * that the name exists in the matching shapefile, hides one highlight layer in
 * "HightLightDynamicOverlay", and replaces the custom styles at one zoom level of a layer in
 * "StaticOverlay" so only that name gets a fill. It then reports the bounding-box centre of the
 * first matching feature.
 */
using System.Web.Mvc;
using ThinkGeo.MapSuite.Core;
using ThinkGeo.MapSuite.MvcEdition;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;


namespace MapSuite_using_MVC.Controllers
{
    public partial class Map1Controller : Controller
    {
        /// <summary>
        /// The arguments are compared as the literal text "null", not as null references. Any other
        /// pattern, such as a missing province or a tehsil without a district, matches no branch
        /// and returns an empty string.
        /// </summary>
        [MapActionFilter]
        public JsonResult changeSubAttribute(Map map, GeoCollection<object> args)
        {

            Models.NDVEntities entity = new Models.NDVEntities();
            string strcenter = "";
            // Province only. For example, ["5","null","null"] enters here and no later branch.
            if (args[0].ToString() != "null" && args[1].ToString() == "null" && args[2].ToString() == "null")
            {
                int provid = int.Parse(args[0].ToString());
                // First throws when no record has this Dbf_ID, so an unknown id ends the request
                // with an exception.
                Models.DbfToNDV objdbfndv = entity.DbfToNDVs.First(p => p.Dbf_ID == provid);
                List<string> stlist = new List<string>();
                string strquery = null;
                System.Data.DataTable dtrec = null;
                // Doubling single quotes keeps a name such as one containing an apostrophe inside
                // the string literal of the shapefile query. A null location name becomes an empty
                // string.
                strquery = "select NAME_1 from PAK_adm1 where NAME_1 ='" + (objdbfndv.Dbf_Loc_Name ?? "").Replace("'", "''") + "'";


                // The feature source must be open while ExecuteQuery runs, and it is closed right
                // after the rows are read.
                ShapeFileFeatureSource shp_PAK_adm1 = new ShapeFileFeatureSource(Server.MapPath(@"~/ShapeFiles/PAK_adm1.shp"));
                shp_PAK_adm1.Open();
                dtrec = shp_PAK_adm1.ExecuteQuery(strquery);
                shp_PAK_adm1.Close();

                // Each returned row adds its name, so stlist holds the location name once per
                // matching record, or nothing if the name is absent.
                foreach (System.Data.DataRow dr in dtrec.Rows)
                {

                    stlist.Add(dr["NAME_1"].ToString());
                }

                // The highlight layer is hidden so the new fill is not covered by an earlier
                // highlight.
                InMemoryFeatureLayer hightlightDynamicLayer = ((InMemoryFeatureLayer)((LayerOverlay)map.CustomOverlays["HightLightDynamicOverlay"]).Layers["HighLightLayer3"]);
                hightlightDynamicLayer.IsVisible = false;

                var MapToolOverlay_LayerOverlay = (LayerOverlay)map.CustomOverlays["StaticOverlay"];
                ShapeFileFeatureLayer shape_pro_COLUMN_capital = ((ShapeFileFeatureLayer)MapToolOverlay_LayerOverlay.Layers["CapitalLayer"]);
                shape_pro_COLUMN_capital.Open();
                // These matching features are used only to find the returned centre point.
                Collection<Feature> features = shape_pro_COLUMN_capital.QueryTools.GetFeaturesByColumnValue("NAME_1", objdbfndv.Dbf_Loc_Name, ReturningColumnsType.AllColumns);
                // Clearing first stops styles from earlier calls building up at this zoom level.
                shape_pro_COLUMN_capital.ZoomLevelSet.ZoomLevel07.CustomStyles.Clear();

                // One colour is requested per list entry, so GeoColors[i] lines up with stlist[i]
                // in the loop below.
                Collection<GeoColor> GeoColors = GeoColor.GetColorsInQualityFamily(GeoColor.StandardColors.GreenYellow, stlist.Count);
                ValueStyle valuestylecolumn = new ValueStyle();
                valuestylecolumn.ColumnName = "NAME_1";
                for (int i = 0; i < stlist.Count; i++)
                {
                    // Only features whose NAME_1 equals a listed value get this fill, so only the
                    // chosen province is coloured.
                    valuestylecolumn.ValueItems.Add(new ValueItem(stlist[i], new AreaStyle(new GeoSolidBrush(GeoColors[i]))));
                }
                shape_pro_COLUMN_capital.ZoomLevelSet.ZoomLevel07.CustomStyles.Add(valuestylecolumn);
                // The style set at level 7 also draws at level 8.
                shape_pro_COLUMN_capital.ZoomLevelSet.ZoomLevel07.ApplyUntilZoomLevel = ApplyUntilZoomLevel.Level08;
                shape_pro_COLUMN_capital.Close();

                // Indexing [0] throws if the capital layer has no feature with this name, even
                // when the query above found it.
                strcenter = features[0].GetBoundingBox().GetCenterPoint().ToString();
            }
            // Province plus district. For example, ["5","12","null"] lands here, and record 12's
            // location name is used.
            if (args[0].ToString() != "null" && args[1].ToString() != "null" && args[2].ToString() == "null")
            {
                int provid = int.Parse(args[0].ToString());
                Models.DbfToNDV objdbfndv = entity.DbfToNDVs.First(p => p.Dbf_ID == provid);
                int disid = int.Parse(args[1].ToString());
                // The district record replaces the province record, so every later step uses the
                // district's name. The province lookup still throws if that id is missing.
                objdbfndv = entity.DbfToNDVs.First(d => d.Dbf_ID == disid);
                List<string> stlist = new List<string>();
                string strquery = null;
                System.Data.DataTable dtrec = null;
                // This uses the same quote doubling as the province branch, now against NAME_3 in
                // PAK_adm3.
                strquery = "select NAME_3 from PAK_adm3 where NAME_3 ='" + (objdbfndv.Dbf_Loc_Name ?? "").Replace("'", "''") + "'";


                ShapeFileFeatureSource shp_PAK_adm3_districts = new ShapeFileFeatureSource(Server.MapPath(@"~/ShapeFiles/PAK_adm3.shp"));
                shp_PAK_adm3_districts.Open();
                dtrec = shp_PAK_adm3_districts.ExecuteQuery(strquery);
                shp_PAK_adm3_districts.Close();

                foreach (System.Data.DataRow dr in dtrec.Rows)
                {

                    stlist.Add(dr["NAME_3"].ToString());
                }

                InMemoryFeatureLayer hightlightDynamicLayer = ((InMemoryFeatureLayer)((LayerOverlay)map.CustomOverlays["HightLightDynamicOverlay"]).Layers["HighLightLayer2"]);
                hightlightDynamicLayer.IsVisible = false;

                var MapToolOverlay_LayerOverlay = (LayerOverlay)map.CustomOverlays["StaticOverlay"];
                ShapeFileFeatureLayer shape_pro_COLUMN_districts = ((ShapeFileFeatureLayer)MapToolOverlay_LayerOverlay.Layers["DistrictLayer"]);
                shape_pro_COLUMN_districts.Open();
                Collection<Feature> features = shape_pro_COLUMN_districts.QueryTools.GetFeaturesByColumnValue("NAME_3", objdbfndv.Dbf_Loc_Name, ReturningColumnsType.AllColumns);
                // The district style lives at level 10 on "DistrictLayer", not at the province
                // branch's level 7.
                shape_pro_COLUMN_districts.ZoomLevelSet.ZoomLevel10.CustomStyles.Clear();

                Collection<GeoColor> GeoColors = GeoColor.GetColorsInQualityFamily(GeoColor.StandardColors.GreenYellow, stlist.Count);
                ValueStyle valuestylecolumn = new ValueStyle();
                valuestylecolumn.ColumnName = "NAME_3";
                for (int i = 0; i < stlist.Count; i++)
                {
                    valuestylecolumn.ValueItems.Add(new ValueItem(stlist[i], new AreaStyle(new GeoSolidBrush(GeoColors[i]))));
                }
                shape_pro_COLUMN_districts.ZoomLevelSet.ZoomLevel10.CustomStyles.Add(valuestylecolumn);
                // The district fill draws at zoom levels 10 and 11.
                shape_pro_COLUMN_districts.ZoomLevelSet.ZoomLevel10.ApplyUntilZoomLevel = ApplyUntilZoomLevel.Level11;
                shape_pro_COLUMN_districts.Close();

                strcenter = features[0].GetBoundingBox().GetCenterPoint().ToString();
            }

            // All three are present. The tehsil is given by name in args[2], not by record id.
            if (args[0].ToString() != "null" && args[1].ToString() != "null" && args[2].ToString() != "null")
            {
                int provid = int.Parse(args[0].ToString());
                Models.DbfToNDV objdbfndv = entity.DbfToNDVs.First(p => p.Dbf_ID == provid);
                int disid = int.Parse(args[1].ToString());
                // Both id lookups must succeed even though neither record's name is used below.
                objdbfndv = entity.DbfToNDVs.First(d => d.Dbf_ID == disid);
                string tehsilname=args[2].ToString();
                List<string> stlist = new List<string>();
                string strquery = null;
                System.Data.DataTable dtrec = null;
                // The raw argument text is escaped and matched against TEHSIL in
                // Pak_Tehsil_Boundary.
                strquery = "select TEHSIL from Pak_Tehsil_Boundary where TEHSIL ='" + args[2].ToString().Replace("'", "''") + "'";


                ShapeFileFeatureSource shp_Pak_Tehsil_Boundary = new ShapeFileFeatureSource(Server.MapPath(@"~/ShapeFiles/Pak_Tehsil_Boundary.shp"));
                shp_Pak_Tehsil_Boundary.Open();
                dtrec = shp_Pak_Tehsil_Boundary.ExecuteQuery(strquery);
                shp_Pak_Tehsil_Boundary.Close();

                foreach (System.Data.DataRow dr in dtrec.Rows)
                {

                    stlist.Add(dr["TEHSIL"].ToString());
                }

                InMemoryFeatureLayer hightlightDynamicLayer = ((InMemoryFeatureLayer)((LayerOverlay)map.CustomOverlays["HightLightDynamicOverlay"]).Layers["HighLightLayer"]);
                hightlightDynamicLayer.IsVisible = false;

                var MapToolOverlay_LayerOverlay = (LayerOverlay)map.CustomOverlays["StaticOverlay"];
                ShapeFileFeatureLayer shape_pro_COLUMN_districts = ((ShapeFileFeatureLayer)MapToolOverlay_LayerOverlay.Layers["TahseelLayer"]);
                shape_pro_COLUMN_districts.Open();
                // Features are looked up with the unescaped tehsil name, since quote doubling is
                // needed only inside the query string.
                Collection<Feature> features = shape_pro_COLUMN_districts.QueryTools.GetFeaturesByColumnValue("TEHSIL", tehsilname, ReturningColumnsType.AllColumns);
                shape_pro_COLUMN_districts.ZoomLevelSet.ZoomLevel11.CustomStyles.Clear();

                Collection<GeoColor> GeoColors = GeoColor.GetColorsInQualityFamily(GeoColor.StandardColors.GreenYellow, stlist.Count);
                ValueStyle valuestylecolumn = new ValueStyle();
                valuestylecolumn.ColumnName = "TEHSIL";
                for (int i = 0; i < stlist.Count; i++)
                {
                    valuestylecolumn.ValueItems.Add(new ValueItem(stlist[i], new AreaStyle(new GeoSolidBrush(GeoColors[i]))));
                }
                shape_pro_COLUMN_districts.ZoomLevelSet.ZoomLevel11.CustomStyles.Add(valuestylecolumn);
                // The tehsil fill holds from level 11 through level 20.
                shape_pro_COLUMN_districts.ZoomLevelSet.ZoomLevel11.ApplyUntilZoomLevel = ApplyUntilZoomLevel.Level20;
                shape_pro_COLUMN_districts.Close();

                strcenter = features[0].GetBoundingBox().GetCenterPoint().ToString();
            }
            // The result is the centre point's string form, or an empty string when no branch ran.
            // AllowGet lets a GET request receive it.
            return Json(strcenter, JsonRequestBehavior.AllowGet);
        }
    }
}
