/*
 * Builds a web map of administrative boundaries from shapefiles and answers map callbacks that
 * fill cascading dropdowns, highlight the chosen areas and zoom to them. Index creates three
 * overlays: named boundary layers in "StaticOverlay", a national outline in "StaticOverlay2", and
 * three empty in-memory highlight layers in "HightLightDynamicOverlay". Each [MapActionFilter]
 * action receives a Map and looks up overlays and layers by the same string keys Index registers,
 * so renaming a key in one place silently breaks the lookups elsewhere. Zooming actions move
 * map.CurrentExtent and return the shown box as "minX,minY,maxX,maxY|0" in invariant culture. The
 * last action reads attributes and sub-attributes from an entity context instead of the map.
 */
using MapSuite_using_MVC.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ThinkGeo.MapSuite.Core;
using ThinkGeo.MapSuite.MvcEdition;

namespace MapSuite_using_MVC.Controllers
{
    public partial class Map1Controller : Controller
    {
        /// <summary>
        /// Assembles the map, sets its starting view to the bounding box of the national outline
        /// shapefile, and hands the same Map instance to the view through ViewBag and to the
        /// session under "Map1".
        /// </summary>
        public ActionResult Index()
        {
            // Width is 100% of the container; the single-argument Unit gives a height of 510
            // pixels.
            Map Map1 = new Map("Map1", new System.Web.UI.WebControls.Unit(100, System.Web.UI.WebControls.UnitType.Percentage), new System.Web.UI.WebControls.Unit(510));
            // Decimal degrees means extents and the X/Y values parsed in ZoomToShape are
            // longitude/latitude in degrees.
            Map1.MapUnit = GeographyUnit.DecimalDegree;

            // The layer keys added here ("CapitalLayer", "DivisionLayer", "DistrictLayer",
            // "TahseelLayer") are the exact names the callback actions below index into.
            var staticOverlay = new LayerOverlay("StaticOverlay");
            staticOverlay.Layers.Add("CapitalLayer", new ShapeFileFeatureLayer(Server.MapPath("~/ShapeFiles/PAK_adm1.shp")));
            staticOverlay.Layers.Add("DivisionLayer", new ShapeFileFeatureLayer(Server.MapPath("~/ShapeFiles/PAK_adm2.shp")));
            staticOverlay.Layers.Add("DistrictLayer", new ShapeFileFeatureLayer(Server.MapPath("~/ShapeFiles/PAK_adm3.shp")));
            staticOverlay.Layers.Add("TahseelLayer", new ShapeFileFeatureLayer(Server.MapPath("~/ShapeFiles/Pak_Tehsil_Boundary.shp")));
            Map1.CustomOverlays.Add(staticOverlay);

            // Kept in a local variable because it is also opened below to compute the initial
            // extent.
            var pakLayer = new ShapeFileFeatureLayer(Server.MapPath("~/ShapeFiles2/PAK_adm0.shp"));
            var staticOverlay2 = new LayerOverlay("StaticOverlay2");
            staticOverlay2.Layers.Add("PakLayer", pakLayer);
            Map1.CustomOverlays.Add(staticOverlay2);

            // The highlight layers start with no features; the dropdown and find actions clear and
            // refill them with the features to emphasise.
            var hightLightDynamicOverlay = new LayerOverlay("HightLightDynamicOverlay");
            hightLightDynamicOverlay.Layers.Add("HighLightLayer", new InMemoryFeatureLayer());
            hightLightDynamicOverlay.Layers.Add("HighLightLayer2", new InMemoryFeatureLayer());
            hightLightDynamicOverlay.Layers.Add("HighLightLayer3", new InMemoryFeatureLayer());
            Map1.CustomOverlays.Add(hightLightDynamicOverlay);

            // The layer must be open for GetBoundingBox to read the shapefile; it is closed again
            // so the file is not held between requests.
            pakLayer.Open();
            Map1.CurrentExtent = pakLayer.GetBoundingBox();
            pakLayer.Close();

            ViewBag.map1 = Map1;

            Session["Map1"] = Map1;

            return View();
        }

        #region Cascading dropdown
        /// <summary>
        /// Returns the divisions of a province for the next dropdown and highlights matching
        /// divisions. args[0] is an ID_1 value used to pick features from DivisionLayer; args[1] is
        /// the province name matched against Name_1.
        /// </summary>
        [MapActionFilter]
        public JsonResult provinceToDivision(Map map, GeoCollection<object> args)
        {
            List<object> lstReturnValue = new List<object>();
            string sqlCmmd = null;
            DataTable DT = null;
            // Doubling single quotes keeps the name inside the SQL string literal, e.g. the name
            // A'B becomes 'A''B'.
            sqlCmmd = "select ID_2, NAME_2 from PAK_adm2 where Name_1 ='" + args[1].ToString().Replace("'", "''") + "'";
            ShapeFileFeatureSource ss = new ShapeFileFeatureSource(Server.MapPath("~/ShapeFiles/PAK_adm2.shp"));
            ss.Open();
            // ExecuteQuery runs the SQL against the shapefile's attribute table and returns the
            // rows as a DataTable.
            DT = ss.ExecuteQuery(sqlCmmd);
            ss.Close();

            foreach (DataRow row in DT.Rows)
            {
                // Anonymous objects serialize to JSON objects such as {"ID_2":"…","NAME_2":"…"},
                // which is the shape the client receives.
                var kvp = new { ID_2 = row["ID_2"].ToString(), NAME_2 = row["NAME_2"].ToString() };
                lstReturnValue.Add(kvp);
            }
            // Division highlights go to HighLightLayer2, which is also switched visible here.
            InMemoryFeatureLayer hightlightLayer = ((map.CustomOverlays["HightLightDynamicOverlay"] as LayerOverlay).Layers["HighLightLayer2"]) as InMemoryFeatureLayer;
            hightlightLayer.IsVisible = true;
            FeatureLayer countriesLayer = ((map.CustomOverlays["StaticOverlay"] as LayerOverlay).Layers["DivisionLayer"]) as FeatureLayer;
            countriesLayer.Open();
            // args[0] as string yields null when the argument is not a string, so the value lookup
            // then runs with null.
            Collection<Feature> feature = countriesLayer.QueryTools.GetFeaturesByColumnValue("ID_1", args[0] as string, ReturningColumnsType.AllColumns);
            countriesLayer.Close();
            // Clearing first makes each call replace the previous highlight instead of adding to
            // it.
            hightlightLayer.InternalFeatures.Clear();
            foreach (Feature countryFeature in feature)
                hightlightLayer.InternalFeatures.Add(countryFeature.Id, countryFeature);
            return Json(lstReturnValue.ToArray(), JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Same pattern one level down: lists the districts whose NAME_2 equals args[1] and puts
        /// the DistrictLayer features whose ID_2 equals args[0] into HighLightLayer3.
        /// </summary>
        [MapActionFilter]
        public JsonResult DivisionToDistrict(Map map, GeoCollection<object> args)
        {
            List<object> lstReturnValue = new List<object>();
            string sqlCmmd = null;
            DataTable DT = null;
            sqlCmmd = "select ID_3, NAME_3 from PAK_adm3 where NAME_2 ='" + args[1].ToString().Replace("'", "''") + "'";
            ShapeFileFeatureSource ss = new ShapeFileFeatureSource(Server.MapPath("~/ShapeFiles/PAK_adm3.shp"));
            ss.Open();
            DT = ss.ExecuteQuery(sqlCmmd);
            ss.Close();

            foreach (DataRow row in DT.Rows)
            {
                var kvp = new { ID_3 = row["ID_3"].ToString(), NAME_3 = row["NAME_3"].ToString() };
                lstReturnValue.Add(kvp);
            }
            InMemoryFeatureLayer hightlightLayer = ((map.CustomOverlays["HightLightDynamicOverlay"] as LayerOverlay).Layers["HighLightLayer3"]) as InMemoryFeatureLayer;
            FeatureLayer countriesLayer = ((map.CustomOverlays["StaticOverlay"] as LayerOverlay).Layers["DistrictLayer"]) as FeatureLayer;
            countriesLayer.Open();
            Collection<Feature> feature = countriesLayer.QueryTools.GetFeaturesByColumnValue("ID_2", args[0] as string, ReturningColumnsType.AllColumns);
            countriesLayer.Close();
            hightlightLayer.InternalFeatures.Clear();
            foreach (Feature countryFeature in feature)
                hightlightLayer.InternalFeatures.Add(countryFeature.Id, countryFeature);
            return Json(lstReturnValue.ToArray(), JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// Lists only tehsil names for the district named in args[1]; unlike the two actions above
        /// it changes no highlight layer.
        /// </summary>
        [MapActionFilter]
        public JsonResult DistrictToTahsil(Map map, GeoCollection<object> args)
        {
            List<object> lstReturnValue = new List<object>();
            string sqlCmmd = null;
            DataTable DT = null;
            sqlCmmd = "select TEHSIL from Pak_Tehsil_Boundary where DISTRICT ='" + args[1].ToString().Replace("'", "''") + "'";
            ShapeFileFeatureSource ss = new ShapeFileFeatureSource(Server.MapPath("~/ShapeFiles/Pak_Tehsil_Boundary.shp"));
            ss.Open();
            DT = ss.ExecuteQuery(sqlCmmd);
            ss.Close();

            foreach (DataRow row in DT.Rows)
            {
                var kvp = new { TEHSIL = row["TEHSIL"].ToString() };
                lstReturnValue.Add(kvp);
            }
            return Json(lstReturnValue.ToArray(), JsonRequestBehavior.AllowGet);
        }
        #endregion
        #region Zoom To Shape
        /// <summary>
        /// Zooms to the province polygon under a clicked point. args[0] and args[1] are parsed as X
        /// and Y with the current culture, while the returned box is formatted with the invariant
        /// culture.
        /// </summary>
        [MapActionFilter]
        public string ZoomToShape(Map map, GeoCollection<object> args)
        {
            PointShape selectedShape = new PointShape(Double.Parse(args[0].ToString()), Double.Parse(args[1].ToString()));



            #region dynamic zoom to the specific capital point
            LayerOverlay tileOverlay = (LayerOverlay)map.CustomOverlays["StaticOverlay"];
            ShapeFileFeatureLayer counties = (ShapeFileFeatureLayer)tileOverlay.Layers["CapitalLayer"];
            counties.Open();
            // Finds the CapitalLayer polygons that contain the point; only the first one is used
            // below.
            Collection<Feature> features = counties.QueryTools.GetFeaturesContaining(selectedShape, ReturningColumnsType.AllColumns);
            counties.Close();
            // Starts from the current extent so a point outside every polygon leaves the view
            // unchanged and reports the existing box.
            RectangleShape boundingBox = map.CurrentExtent;
            if (features.Count > 0)
            {
                //zoom to the shape
                map.CurrentExtent = ExtentHelper.GetDrawingExtent(features[0].GetBoundingBox(), map.WidthInPixels, map.HeightInPixels);
                // The returned box is the feature's own bounding box, whereas the map extent was
                // widened by GetDrawingExtent to match the map's pixel width-to-height ratio.
                boundingBox = features[0].GetBoundingBox();
            }
            // For example a box from (60.5, 23.5) to (77.5, 37.0) becomes "60.5,23.5,77.5,37";
            // invariant culture keeps "." as the decimal point so the commas stay separators.
            string result = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}", boundingBox.LowerLeftPoint.X, boundingBox.LowerLeftPoint.Y, boundingBox.UpperRightPoint.X, boundingBox.UpperRightPoint.Y);
            // Appends "|0", so the client gets "60.5,23.5,77.5,37|0".
            result = result + "|" + 0;
            return result;
            #endregion
        }
        #endregion
        #region Find Shape
        /// <summary>
        /// Zooms to a feature chosen by id. args[0] is the value and args[1] picks the layer and
        /// key column: NAME_1 uses CapitalLayer by ID_1, NAME_2 DivisionLayer by ID_2, NAME_3
        /// DistrictLayer by ID_3, and TEHSIL TahseelLayer by the TEHSIL name. Any other column
        /// leaves boundingValue null, so the result is just "|0".
        /// </summary>
        [MapActionFilter]
        public string FindFeature(Map map, GeoCollection<object> args)
        {

            string boundingValue = null;
            //get the selected shape
            string shapeId = args[0] as string;

            string columnName = args[1] as string;
            // The branches are independent ifs, but the values compared are distinct, so at most
            // one runs per call.
            if (columnName == "NAME_1")
            {
                //Get the selected layers
                LayerOverlay tileOverlay = (LayerOverlay)map.CustomOverlays["StaticOverlay"];
                ShapeFileFeatureLayer counties = (ShapeFileFeatureLayer)tileOverlay.Layers["CapitalLayer"];
                counties.Open();
                Collection<Feature> features = counties.QueryTools.GetFeaturesByColumnValue("ID_1", shapeId, ReturningColumnsType.AllColumns);
                counties.Close();
                // With no match the extent stays and the current extent is reported, as in
                // ZoomToShape.
                RectangleShape boundingBox = map.CurrentExtent;
                if (features.Count > 0)
                {
                    //zoom to the shape
                    map.CurrentExtent = ExtentHelper.GetDrawingExtent(features[0].GetBoundingBox(), map.WidthInPixels, map.HeightInPixels);
                    boundingBox = features[0].GetBoundingBox();
                }
                boundingValue = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}", boundingBox.LowerLeftPoint.X, boundingBox.LowerLeftPoint.Y, boundingBox.UpperRightPoint.X, boundingBox.UpperRightPoint.Y);
            }
            if (columnName == "NAME_2")
            {
                //Get the selected layers
                LayerOverlay tileOverlay = (LayerOverlay)map.CustomOverlays["StaticOverlay"];
                ShapeFileFeatureLayer counties = (ShapeFileFeatureLayer)tileOverlay.Layers["DivisionLayer"];
                counties.Open();
                Collection<Feature> features = counties.QueryTools.GetFeaturesByColumnValue("ID_2", shapeId, ReturningColumnsType.AllColumns);
                counties.Close();
                RectangleShape boundingBox = map.CurrentExtent;
                if (features.Count > 0)
                {
                    //zoom to the shape
                    map.CurrentExtent = ExtentHelper.GetDrawingExtent(features[0].GetBoundingBox(), map.WidthInPixels, map.HeightInPixels);
                    boundingBox = features[0].GetBoundingBox();
                }
                boundingValue = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}", boundingBox.LowerLeftPoint.X, boundingBox.LowerLeftPoint.Y, boundingBox.UpperRightPoint.X, boundingBox.UpperRightPoint.Y);
            }
            if (columnName == "NAME_3")
            {
                //Get the selected layers
                LayerOverlay tileOverlay = (LayerOverlay)map.CustomOverlays["StaticOverlay"];
                ShapeFileFeatureLayer counties = (ShapeFileFeatureLayer)tileOverlay.Layers["DistrictLayer"];
                counties.Open();
                Collection<Feature> features = counties.QueryTools.GetFeaturesByColumnValue("ID_3", shapeId, ReturningColumnsType.AllColumns);
                counties.Close();
                RectangleShape boundingBox = map.CurrentExtent;
                if (features.Count > 0)
                {
                    //zoom to the shape
                    map.CurrentExtent = ExtentHelper.GetDrawingExtent(features[0].GetBoundingBox(), map.WidthInPixels, map.HeightInPixels);
                    boundingBox = features[0].GetBoundingBox();
                }
                boundingValue = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}", boundingBox.LowerLeftPoint.X, boundingBox.LowerLeftPoint.Y, boundingBox.UpperRightPoint.X, boundingBox.UpperRightPoint.Y);
            }
            if (columnName == "TEHSIL")
            {
                //Get the selected layers
                LayerOverlay tileOverlay = (LayerOverlay)map.CustomOverlays["StaticOverlay"];
                ShapeFileFeatureLayer counties = (ShapeFileFeatureLayer)tileOverlay.Layers["TahseelLayer"];
                counties.Open();
                Collection<Feature> features = counties.QueryTools.GetFeaturesByColumnValue("TEHSIL", shapeId, ReturningColumnsType.AllColumns);
                counties.Close();
                // Tehsil highlights reuse HighLightLayer3, so they replace any district highlight
                // put there by DivisionToDistrict.
                InMemoryFeatureLayer hightlightLayer = ((map.CustomOverlays["HightLightDynamicOverlay"] as LayerOverlay).Layers["HighLightLayer3"]) as InMemoryFeatureLayer;
                hightlightLayer.InternalFeatures.Clear();
                RectangleShape boundingBox = map.CurrentExtent;
                if (features.Count > 0)
                {
                    //zoom to the shape
                    map.CurrentExtent = ExtentHelper.GetDrawingExtent(features[0].GetBoundingBox(), map.WidthInPixels, map.HeightInPixels);
                    boundingBox = features[0].GetBoundingBox();
                }
                // Every matching tehsil is highlighted, although only the first one decided the
                // zoom.
                foreach (Feature feature in features)
                    hightlightLayer.InternalFeatures.Add(feature.Id, feature);
                boundingValue = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}", boundingBox.LowerLeftPoint.X, boundingBox.LowerLeftPoint.Y, boundingBox.UpperRightPoint.X, boundingBox.UpperRightPoint.Y);
            }
            string result = boundingValue + "|" + 0;
            return result;

        }
        #endregion
        #region Find Shape WITHOUT Zooming
        /// <summary>
        /// Zooms to the whole extent of a layer rather than to one feature; args[0] is the column
        /// name that picks the layer, with the same name-to-layer mapping as FindFeature, but
        /// looked up in "StaticOverlay2".
        /// </summary>
        [MapActionFilter]
        public string FindFeature2(Map map, GeoCollection<object> args)
        {
            string boundingValue = null;
            //get the selected shape
            string columnName = args[0] as string;
            if (columnName == "NAME_1")
            {
                //Get the selected layers
                LayerOverlay tileOverlay = (LayerOverlay)map.CustomOverlays["StaticOverlay2"];
                // Contains guards the indexer: when the overlay holds no layer under that key,
                // counties is null and the extent is left alone.
                ShapeFileFeatureLayer counties = tileOverlay.Layers.Contains("CapitalLayer") ? (ShapeFileFeatureLayer)tileOverlay.Layers["CapitalLayer"] : null;
                RectangleShape boundingBox = map.CurrentExtent;
                if (counties != null)
                {
                    counties.Open();
                    // The layer's overall bounding box is read while it is open; it is read a
                    // second time for the returned value, which is not adjusted to the map's
                    // aspect ratio.
                    map.CurrentExtent = ExtentHelper.GetDrawingExtent(counties.GetBoundingBox(), map.WidthInPixels, map.HeightInPixels);
                    boundingBox = counties.GetBoundingBox();
                    counties.Close();
                }
                boundingValue = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}", boundingBox.LowerLeftPoint.X, boundingBox.LowerLeftPoint.Y, boundingBox.UpperRightPoint.X, boundingBox.UpperRightPoint.Y);
            }
            if (columnName == "NAME_2")
            {
                //Get the selected layers
                LayerOverlay tileOverlay = (LayerOverlay)map.CustomOverlays["StaticOverlay2"];
                ShapeFileFeatureLayer counties = tileOverlay.Layers.Contains("DivisionLayer") ? (ShapeFileFeatureLayer)tileOverlay.Layers["DivisionLayer"] : null;
                RectangleShape boundingBox = map.CurrentExtent;
                if (counties != null)
                {
                    counties.Open();
                    map.CurrentExtent = ExtentHelper.GetDrawingExtent(counties.GetBoundingBox(), map.WidthInPixels, map.HeightInPixels);
                    boundingBox = counties.GetBoundingBox();
                    counties.Close();
                }
                boundingValue = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}", boundingBox.LowerLeftPoint.X, boundingBox.LowerLeftPoint.Y, boundingBox.UpperRightPoint.X, boundingBox.UpperRightPoint.Y);
            }
            if (columnName == "NAME_3")
            {
                //Get the selected layers
                LayerOverlay tileOverlay = (LayerOverlay)map.CustomOverlays["StaticOverlay2"];
                ShapeFileFeatureLayer counties = tileOverlay.Layers.Contains("DistrictLayer") ? (ShapeFileFeatureLayer)tileOverlay.Layers["DistrictLayer"] : null;
                RectangleShape boundingBox = map.CurrentExtent;
                if (counties != null)
                {
                    counties.Open();
                    map.CurrentExtent = ExtentHelper.GetDrawingExtent(counties.GetBoundingBox(), map.WidthInPixels, map.HeightInPixels);
                    boundingBox = counties.GetBoundingBox();
                    counties.Close();
                }
                boundingValue = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}", boundingBox.LowerLeftPoint.X, boundingBox.LowerLeftPoint.Y, boundingBox.UpperRightPoint.X, boundingBox.UpperRightPoint.Y);
            }
            if (columnName == "TEHSIL")
            {
                //Get the selected layers
                LayerOverlay tileOverlay = (LayerOverlay)map.CustomOverlays["StaticOverlay2"];
                ShapeFileFeatureLayer counties = tileOverlay.Layers.Contains("TahseelLayer") ? (ShapeFileFeatureLayer)tileOverlay.Layers["TahseelLayer"] : null;
                RectangleShape boundingBox = map.CurrentExtent;
                if (counties != null)
                {
                    counties.Open();
                    map.CurrentExtent = ExtentHelper.GetDrawingExtent(counties.GetBoundingBox(), map.WidthInPixels, map.HeightInPixels);
                    boundingBox = counties.GetBoundingBox();
                    counties.Close();
                }
                boundingValue = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}", boundingBox.LowerLeftPoint.X, boundingBox.LowerLeftPoint.Y, boundingBox.UpperRightPoint.X, boundingBox.UpperRightPoint.Y);
            }
            // If no branch matched, boundingValue is null and the client receives "|0".
            string result = boundingValue + "|" + 0;
            return result;
        }
        #endregion
        #region Attribute to Sub Attribute
        /// <summary>
        /// Looks up an attribute by name and returns its sub-attributes as two parallel arrays,
        /// e.g. {"NamesArray":["x","y"],"idArray":[4,7]}; name and id share an index.
        /// </summary>
        [HttpPost]
        public JsonResult attToSubAttr(Models.Attribute a)
        {
            NDVEntities db = new NDVEntities();
            // First throws InvalidOperationException when no attribute has this name, so an
            // unknown name fails the request instead of returning empty arrays.
            var attr = db.Attributes.First(y => y.Attribute_Name == a.Attribute_Name);
            // Names and ids come from two separate queries with the same filter; the client pairs
            // them by position.
            string[] NamesArray = db.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID).Select(x => x.SubAttr_Name).ToArray();
            int[] idArray = db.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID).Select(x => x.SubAttr_ID).ToArray();

            var t = new { NamesArray, idArray };
            return Json(t, JsonRequestBehavior.AllowGet);
        }
        #endregion
    }
}
