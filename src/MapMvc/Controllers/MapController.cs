/*
 * Serves a ThinkGeo MVC map of Pakistan's administrative boundaries and recolours it from
 * statistics read through the NDVEntities database context. NDVMap builds the map with one
 * shapefile layer inside the overlay keyed "StaticOverlay" and stores it in session state. The
 * MapActionFilter actions then receive a Map, replace the first layer of a named overlay with the
 * boundary level named in args[0], and append a ValueStyle keyed on that level's name column.
 * Features are coloured either from a shared palette or, for provinces and districts in the
 * showDataOnMap actions, by the percentage one sub-attribute holds of its attribute's total. Those
 * totals come from helpers that gather each male scenario's value array per location and sum the
 * arrays column by column.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Timers;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using System.Data;
using System.Linq;

using ThinkGeo.MapSuite.Core;
using ThinkGeo.MapSuite.MvcEdition;
using MapSuite_using_MVC.Models;


namespace MapSuite_using_MVC.Controllers
{
    /// <summary>
    /// Controller instances do not outlive a request, so the Map2 field holds the map only while
    /// NDVMap runs. Later requests reach the map through the Session["map"] entry that NDVMap
    /// writes, not through this field.
    /// </summary>
    public class MapController : System.Web.Mvc.Controller
    {

        /* This example illustrates how to developing ASP.NET MVC web application using ThinkGeo MVC map control */

        //
        // GET: /Map/

        Map Map2;

        /// <summary>
        /// Renders the default view with no model or ViewBag data; the map itself is built only by
        /// NDVMap.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// Builds a new map on each call, so any layers or styles that the filtered actions added
        /// to an earlier session map are replaced once this runs and stores the new instance.
        /// </summary>
        public ActionResult NDVMap()

        {
          
            // The control id "map" is the name the view uses to find this map; it spans the full
            // page width and is 510 pixels high.
            Map2 = new Map("map", new Unit(100, UnitType.Percentage), new Unit(510));

            //this example use the imageURI to feed image to this Overlay
            Map2.MapTools.LoadingImage.ImageUri = new Uri(Server.MapPath("~/ShapeFiles/loading_logofinal_by_sampleartist-d60eb1v.gif"));
            // The loading image is sized to 64 by 64 pixels, which is presumably the size of the
            // GIF loaded on the line above.
            Map2.MapTools.LoadingImage.Enabled = true;
            Map2.MapTools.LoadingImage.Height = 64;
            Map2.MapTools.LoadingImage.Width = 64;
            Map2.MapTools.ScaleLine.Enabled = true;
            // Decimal degrees must match the shapefiles, whose bounding boxes become the map
            // extent further down.
            Map2.MapUnit = GeographyUnit.DecimalDegree;
            // The mouse-coordinate readout and the scale line both depend on the decimal-degree
            // unit set just above.
            Map2.MapTools.MouseCoordinate.MouseCoordinateType = MouseCoordinateType.Default;
            Map2.MapTools.MouseCoordinate.Enabled = true;

            Map2.Cursor = CursorType.Default;
            // Slate grey fills any part of the map that the country polygon does not cover.
            Map2.MapBackground.BackgroundBrush = new GeoSolidBrush(GeoColor.StandardColors.SlateGray);

            // adm0 is the country outline and is the same file that changeLoction loads for its
            // "Pakistan" case.
            var vectorLayer = new ShapeFileFeatureLayer(Server.MapPath("~/ShapeFiles/PAK_adm0.shp"));
            // The styles go on zoom level 04 and, through ApplyUntilZoomLevel, extend to level 06,
            // so the layer draws only between those levels.
            vectorLayer.ZoomLevelSet.ZoomLevel04.DefaultAreaStyle = AreaStyles.Country1;
            vectorLayer.ZoomLevelSet.ZoomLevel04.DefaultTextStyle = TextStyles.CreateSimpleTextStyle("NAME_ENGLI", "Arial", 8, DrawingFontStyles.Underline, GeoColor.StandardColors.Crimson, 3, 3);

            // Beyond level 06 no style applies to this layer at this setup; changeLoction later
            // widens the range per level, for example to Level07 or Level14.
            vectorLayer.ZoomLevelSet.ZoomLevel04.ApplyUntilZoomLevel = ApplyUntilZoomLevel.Level06;


            // Creates the index files for the shapefile before the layer is opened. It runs on
            // every NDVMap request, not once.
            ShapeFileFeatureLayer.BuildIndexFile(Server.MapPath("~/ShapeFiles/PAK_adm0.shp"));




            //build layeroverlay as background layer.
            var backgroundLayer = new LayerOverlay("StaticOverlay");
            // Marked as a non-base overlay, it is drawn as a custom layer overlay rather than as
            // the map's base background.
            backgroundLayer.IsBaseOverlay = false;

            // The key "PakLayer" lets showDataOnMap remove this layer by name, while the other
            // actions address the first layer by index 0.
            backgroundLayer.Layers.Add("PakLayer", vectorLayer);

            // The layer must be open before GetBoundingBox can read the shapefile's extent on the
            // next line.
            vectorLayer.Open();
            // The map starts framed on the whole country, and the popup below is centred on this
            // extent.
            Map2.CurrentExtent = vectorLayer.GetBoundingBox();

            // Adding the overlay under the name "StaticOverlay" is what changeLoction,
            // changeAttribute and showDataOnMap2 rely on when they look it up by key.
            Map2.CustomOverlays.Add(backgroundLayer);

            //set the popup overlay to store the Popup

            Map2.Popups.Add(new CloudPopup("information", Map2.CurrentExtent.GetCenterPoint())
            {
                AutoSize = true,
                IsVisible = false
            });


            // The view reads the map from ViewBag to render it during this request.
            ViewBag.map2 = Map2;

            // Keeping the instance in session lets the same Map object survive after this request
            // ends; the Map argument of the filtered actions is expected to be this session copy.
            Session["map"] = Map2;

            // Renders the NDVMap view, which draws the map passed through ViewBag.
            return View();

        }


        //This function do the Location stuff

        [MapActionFilter]
        public int changeLoction(Map map, GeoCollection<object> args)
        {
            // Returns 1 when no exception occurs and 0 on any exception. A missing "StaticOverlay"
            // key, an empty layer list at RemoveAt(0), or a missing args[0] all give 0. A value of
            // args[0] that matches no case changes nothing and still returns 1.
            try
            {

                // The cast assumes the overlay created by NDVMap; any other overlay type under
                // this key throws and returns 0.
                var backgroundLayer = (LayerOverlay)map.CustomOverlays["StaticOverlay"];

                // Each case first drops layer 0 and then appends the new level, so the overlay
                // keeps one layer only as long as it held exactly one before the call.
                if (args[0].ToString() == "Pakistan")
                {
                    // If the overlay is empty, RemoveAt(0) throws before the new layer is added,
                    // and the call returns 0 with nothing changed.
                    backgroundLayer.Layers.RemoveAt(0);
                    var vectorLayer = new ShapeFileFeatureLayer(Server.MapPath("~/ShapeFiles/PAK_adm0.shp"));
                    // This case sets DefaultAreaStyle and DefaultTextStyle. The other levels add
                    // to CustomStyles instead, and changeAttribute later appends its ValueStyle to
                    // that same zoom level.
                    vectorLayer.ZoomLevelSet.ZoomLevel04.DefaultAreaStyle = AreaStyles.CreateSimpleAreaStyle(GeoColor.SimpleColors.Silver, GeoColor.FromArgb(100, GeoColor.SimpleColors.BrightOrange));
                    vectorLayer.ZoomLevelSet.ZoomLevel04.DefaultTextStyle = TextStyles.CreateSimpleTextStyle("NAME_ENGLI", "Arial", 8, DrawingFontStyles.Underline, GeoColor.StandardColors.Green, 3, 3);
                    vectorLayer.ZoomLevelSet.ZoomLevel04.ApplyUntilZoomLevel = ApplyUntilZoomLevel.Level07;


                    backgroundLayer.Layers.Add(vectorLayer);

                }

                // Provinces come from adm1, labelled from the NAME_1 column and drawn through
                // level 09.
                if (args[0].ToString() == "Provinces")
                {
                    backgroundLayer.Layers.RemoveAt(0);
                    var vectorLayer = new ShapeFileFeatureLayer(Server.MapPath("~/ShapeFiles/PAK_adm1.shp"));

                    // The area style goes into CustomStyles before the text style, so labels draw
                    // over the filled polygons.
                    vectorLayer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(AreaStyles.CreateSimpleAreaStyle(GeoColor.SimpleColors.PaleGreen, GeoColor.FromArgb(100, GeoColor.SimpleColors.BrightOrange)));

                    vectorLayer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(TextStyles.CreateSimpleTextStyle("NAME_1", "Arial", 8, DrawingFontStyles.Underline, GeoColor.StandardColors.Green, 3, 3));
                    vectorLayer.ZoomLevelSet.ZoomLevel04.ApplyUntilZoomLevel = ApplyUntilZoomLevel.Level09;

                    backgroundLayer.Layers.Add(vectorLayer);


                }


                // Districts use adm3 and the NAME_3 column, drawn through level 14 so the smaller
                // polygons remain visible when zoomed in.
                if (args[0].ToString() == "Districts")
                {
                    backgroundLayer.Layers.RemoveAt(0);
                    var vectorLayer = new ShapeFileFeatureLayer(Server.MapPath("~/ShapeFiles/PAK_adm3.shp"));

                    vectorLayer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(AreaStyles.CreateSimpleAreaStyle(GeoColor.SimpleColors.LightYellow, GeoColor.FromArgb(100, GeoColor.SimpleColors.BrightOrange)));

                    vectorLayer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(TextStyles.CreateSimpleTextStyle("NAME_3", "Arial", 8, DrawingFontStyles.Underline, GeoColor.StandardColors.Green, 3, 3));
                    vectorLayer.ZoomLevelSet.ZoomLevel04.ApplyUntilZoomLevel = ApplyUntilZoomLevel.Level14;

                    backgroundLayer.Layers.Add(vectorLayer);


                }


                // Tehsils use a separate boundary shapefile labelled from its TEHSIL column, in a
                // smaller 6-point black font.
                if (args[0].ToString() == "Tehsils")
                {
                    backgroundLayer.Layers.RemoveAt(0);

                    var vectorLayer = new ShapeFileFeatureLayer(Server.MapPath("~/ShapeFiles/PAK_Tehsil_Boundary.shp"));

                    // Here the text style is added before the area style, so the fill is drawn
                    // after the labels in this custom-style list.
                    vectorLayer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(TextStyles.CreateSimpleTextStyle("TEHSIL", "Arial", 6, DrawingFontStyles.Underline, GeoColor.StandardColors.Black, 3, 3));
                    vectorLayer.ZoomLevelSet.ZoomLevel04.ApplyUntilZoomLevel = ApplyUntilZoomLevel.Level14;

                    vectorLayer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(AreaStyles.CreateSimpleAreaStyle(GeoColor.SimpleColors.PastelOrange, GeoColor.FromArgb(100, GeoColor.SimpleColors.Black)));
                    backgroundLayer.Layers.Add(vectorLayer);

                }

            }
            catch (Exception)
            {
                // 0 tells the caller that the level switch failed. The exception itself is
                // discarded.
                return 0;
            }
            // Also reached when args[0] matched none of the four levels.
            return 1;
        }

        /// <summary>
        /// Colours the current level's features with a shared palette, keyed by each feature's
        /// name. Unlike changeLoction it has no try block, so a missing overlay, an empty layer
        /// list or a missing shapefile throws to the caller. "Pakistan" and unknown levels do
        /// nothing. Each call appends another ValueStyle without removing earlier ones.
        /// </summary>
        [MapActionFilter]
        public void changeAttribute(Map map, GeoCollection<object> args)
        {
            // Provinces read their names from the adm1 attribute table. This assumes layer 0 of
            // "StaticOverlay" is the adm1 layer that changeLoction put there.
            if (args[0].ToString() == "Provinces")
            {
                var location = new List<string>();
                string strSQL = null;
                DataTable results = null;

                // The table name in the query matches the shapefile's base name, which
                // ExecuteQuery uses as the table for the attribute data.
                strSQL = "select * from PAK_adm1";
                var SrcProv = new ShapeFileFeatureSource(Server.MapPath("~/ShapeFiles/PAK_adm1.shp"));

                // The source must be open for ExecuteQuery to run; it is closed right after, since
                // only the returned DataTable is used.
                SrcProv.Open();
                results = SrcProv.ExecuteQuery(strSQL);
                SrcProv.Close();
                // One name is collected per record, in file order, and duplicate names stay in the
                // list.
                foreach (DataRow row in results.Rows)
                {

                    location.Add(row["NAME_1"].ToString());
                }

                // Looks up the overlay by key and takes its first layer, which after changeLoction
                // is the only one.
                var backgroundLayer = (LayerOverlay)map.CustomOverlays["StaticOverlay"];
                // The cast requires a ShapeFileFeatureLayer; both NDVMap and changeLoction add
                // that type.
                var layer = (ShapeFileFeatureLayer)backgroundLayer.Layers[0];


                //colors
                Collection<GeoColor> colors = GeoColor.GetColorsInQualityFamily(GeoColor.StandardColors.GreenYellow, 255);

                //value Style
                var valueStyle = new ValueStyle();
                // The ValueStyle picks, for each feature, the item whose value equals the
                // feature's NAME_1 field.
                valueStyle.ColumnName = "NAME_1";


                // (i + 1) / 2 gives palette indexes 0, 1, 1, 2, 2, 3 for i = 0 to 5, so after the
                // first name each adjacent pair of names shares a colour.
                for (int i = 0; i < location.Count; i++)
                {
                    // A repeated name gets a second item for the same value; the first matching
                    // item is the one the style is likely to use.
                    valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(colors[(i + 1) / 2]))));

                }

                // Appended after the layer's existing area and text styles, so it is drawn after
                // them on the same zoom level range.
                layer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(valueStyle);
            }

            // The same steps for districts, using adm3 and its NAME_3 column.
            if (args[0].ToString() == "Districts")
            {
                var location = new List<string>();
                string strSQL = null;
                DataTable results = null;

                strSQL = "select * from PAK_adm3";
                var SrcDist = new ShapeFileFeatureSource(Server.MapPath("~/ShapeFiles/PAK_adm3.shp"));

                SrcDist.Open();
                results = SrcDist.ExecuteQuery(strSQL);
                SrcDist.Close();
                foreach (DataRow row in results.Rows)
                {

                    location.Add(row["NAME_3"].ToString());
                }

                var backgroundLayer = (LayerOverlay)map.CustomOverlays["StaticOverlay"];
                var layer = (ShapeFileFeatureLayer)backgroundLayer.Layers[0];


                //colors
                Collection<GeoColor> colors = GeoColor.GetColorsInQualityFamily(GeoColor.StandardColors.GreenYellow, 255);

                //value Style
                var valueStyle = new ValueStyle();
                valueStyle.ColumnName = "NAME_3";


                for (int i = 0; i < location.Count; i++)
                {
                    valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(colors[(i + 1) / 2]))));

                }

                layer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(valueStyle);
            }

            // The same steps for tehsils, keyed on the TEHSIL column of the tehsil boundary
            // shapefile.
            if (args[0].ToString() == "Tehsils")
            {
                var location = new List<string>();
                string strSQL = null;
                DataTable results = null;

                // The table name uses a different letter case from the file name used by
                // changeLoction; the file path on the next line matches this casing.
                strSQL = "select * from Pak_Tehsil_Boundary";
                var SrcPak = new ShapeFileFeatureSource(Server.MapPath("~/ShapeFiles/Pak_Tehsil_Boundary.shp"));

                SrcPak.Open();
                results = SrcPak.ExecuteQuery(strSQL);
                SrcPak.Close();
                foreach (DataRow row in results.Rows)
                {

                    location.Add(row["TEHSIL"].ToString());
                }

                var backgroundLayer = (LayerOverlay)map.CustomOverlays["StaticOverlay"];
                var layer = (ShapeFileFeatureLayer)backgroundLayer.Layers[0];


                //colors
                Collection<GeoColor> colors = GeoColor.GetColorsInQualityFamily(GeoColor.StandardColors.GreenYellow, 255);

                //value Style
                var valueStyle = new ValueStyle();
                valueStyle.ColumnName = "TEHSIL";


                for (int i = 0; i < location.Count; i++)
                {
                    valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(colors[(i + 1) / 2]))));

                }

                layer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(valueStyle);
            }
        }

        /// <summary>
        /// Switches the level in the overlay keyed "StaticOverlay2", using shapefiles from
        /// ~/ShapeFiles2, then adds a percentage-banded ValueStyle for provinces and districts.
        /// args[0] is the level, args[1] the attribute name, args[2] a sub-attribute ID and args[3]
        /// the sub-attribute name. NDVMap does not create "StaticOverlay2", so the map passed in
        /// must already contain it.
        /// </summary>
        [MapActionFilter]
        public void showDataOnMap(Map map, GeoCollection<object> args)
        {
            // args[1] and args[3] are read before the try block, so fewer than four arguments
            // throws before the map is touched.
            var Attribute = args[1].ToString();
            // Matched by string equality against the sub-attribute names returned by the helpers
            // to pick which column's share decides the colour.
            var subAttrName = args[3].ToString();
            
            
            //To REset Layer from One level to another level by removing the layer and then adding a new layer in backgroundLayer Layer
            try
            {

                // Any exception in this block, including a missing overlay or an empty layer list,
                // is swallowed, and the styling steps below still run on whatever layer 0 then is.
                var backgroundLayer = (LayerOverlay)map.CustomOverlays["StaticOverlay2"];
                if (args[0].ToString() == "Pakistan")
                {
                    // The same remove-then-append swap as changeLoction, but the new layers get
                    // keys, so a later Remove by name can find them.
                    backgroundLayer.Layers.RemoveAt(0);
                    var vectorLayer = new ShapeFileFeatureLayer(Server.MapPath("~/ShapeFiles2/PAK_adm0.shp"));
                    vectorLayer.ZoomLevelSet.ZoomLevel04.DefaultAreaStyle = AreaStyles.CreateSimpleAreaStyle(GeoColor.SimpleColors.Silver, GeoColor.FromArgb(100, GeoColor.SimpleColors.BrightOrange));
                    vectorLayer.ZoomLevelSet.ZoomLevel04.DefaultTextStyle = TextStyles.CreateSimpleTextStyle("NAME_ENGLI", "Arial", 8, DrawingFontStyles.Underline, GeoColor.StandardColors.Green, 3, 3);
                    vectorLayer.ZoomLevelSet.ZoomLevel04.ApplyUntilZoomLevel = ApplyUntilZoomLevel.Level07;

                    backgroundLayer.Layers.Add(vectorLayer);


                }

                // The label colour here is white, unlike the green used by changeLoction.
                if (args[0].ToString() == "Provinces")
                {
                    backgroundLayer.Layers.RemoveAt(0);
                    var vectorLayer = new ShapeFileFeatureLayer(Server.MapPath("~/ShapeFiles2/PAK_adm1.shp"));

                    vectorLayer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(AreaStyles.CreateSimpleAreaStyle(GeoColor.SimpleColors.PaleGreen, GeoColor.FromArgb(100, GeoColor.SimpleColors.BrightOrange)));
                    vectorLayer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(TextStyles.CreateSimpleTextStyle("NAME_1", "Arial", 8, DrawingFontStyles.Underline, GeoColor.StandardColors.White, 3, 3));
                    vectorLayer.ZoomLevelSet.ZoomLevel04.ApplyUntilZoomLevel = ApplyUntilZoomLevel.Level09;


                    // Keyed "CapitalLayer", though it holds the adm1 province polygons.
                    backgroundLayer.Layers.Add("CapitalLayer",vectorLayer);
                   
                }

                if (args[0].ToString() == "Districts")
                {
                    backgroundLayer.Layers.RemoveAt(0);
                    var vectorLayer = new ShapeFileFeatureLayer(Server.MapPath("~/ShapeFiles2/PAK_adm3.shp"));

                    vectorLayer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(AreaStyles.CreateSimpleAreaStyle(GeoColor.SimpleColors.LightYellow, GeoColor.FromArgb(100, GeoColor.SimpleColors.BrightOrange)));
                    vectorLayer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(TextStyles.CreateSimpleTextStyle("NAME_3", "Arial", 8, DrawingFontStyles.Underline, GeoColor.StandardColors.White, 3, 3));
                    vectorLayer.ZoomLevelSet.ZoomLevel04.ApplyUntilZoomLevel = ApplyUntilZoomLevel.Level14;

                    backgroundLayer.Layers.Add("DistrictLayer",vectorLayer);
                   
                }


                if (args[0].ToString() == "Tehsils")
                {
                    backgroundLayer.Layers.RemoveAt(0);
                    var vectorLayer = new ShapeFileFeatureLayer(Server.MapPath("~/ShapeFiles2/PAK_Tehsil_Boundary.shp"));

                    vectorLayer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(TextStyles.CreateSimpleTextStyle("TEHSIL", "Arial", 6, DrawingFontStyles.Underline, GeoColor.StandardColors.White, 3, 3));
                    vectorLayer.ZoomLevelSet.ZoomLevel04.ApplyUntilZoomLevel = ApplyUntilZoomLevel.Level14;

                    vectorLayer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(AreaStyles.CreateSimpleAreaStyle(GeoColor.SimpleColors.PastelOrange, GeoColor.FromArgb(100, GeoColor.SimpleColors.Black)));

                    backgroundLayer.Layers.Add("TahseelLayer",vectorLayer);

                }

            }

            catch (Exception)
            {
            }


            //custom style start from here...
            if (args[0].ToString() == "Provinces")
            {
                
                var location = new List<string>();
                string strSQL = null;
                DataTable results = null;

                var backgroundLayer = (LayerOverlay)map.CustomOverlays["StaticOverlay2"];
                // Removes a layer keyed "PakLayer" if present. The swap above already removed
                // index 0, so this affects only a further layer carrying that key.
                backgroundLayer.Layers.Remove("PakLayer");

                strSQL = "select * from PAK_adm1";
                // Opened read-only because the source is only queried for names.
                var SrcProv = new ShapeFileFeatureSource(Server.MapPath("~/ShapeFiles2/PAK_adm1.shp"),ShapeFileReadWriteMode.ReadOnly);
                
                SrcProv.Open();
                results = SrcProv.ExecuteQuery(strSQL);
                SrcProv.Close();
                foreach (DataRow row in results.Rows)
                {

                    location.Add(row["NAME_1"].ToString());
                }


                // Fetched again under a second variable; it is the same overlay as backgroundLayer
                // above.
                var backgroundLayer2 = (LayerOverlay)map.CustomOverlays["StaticOverlay2"];
                var layer = (ShapeFileFeatureLayer)backgroundLayer2.Layers[0];

                //colors
                Collection<GeoColor> colors = GeoColor.GetColorsInQualityFamily(GeoColor.StandardColors.GreenYellow, 255);

                //value Style
                var valueStyle = new ValueStyle();
                valueStyle.ColumnName = "NAME_1";

                for (int i = 0; i < location.Count; i++)
                {

                     // The helper returns data only for "Punjab". Every other province gets null
                     // and is painted black below, and the same happens when its database lookup
                     // fails.
                     var getAtt = OnlyProvinceWithAttribute(location[i], Attribute);
                    


                     // A null result adds a black item for the name and moves on to the next
                     // province without computing a percentage.
                     if (getAtt == null)
                     {
                         valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Black))));
                         continue;
                     }


                    // Index 0 holds the sub-attribute names and index 1 the per-name sums, aligned
                    // by position.
                    var subAttrNames = (string[])getAtt[0];
                    var val = (List<long>)getAtt[1];
                    double percentage = 0;

                    var i2 = 0;
                    // A sub-attribute name that matches nothing leaves percentage at 0 and adds no
                    // item, so that feature gets no entry from this style.
                    for (i2 = 0; i2 < subAttrNames.Length; i2++)
                    {
                        if (subAttrNames[i2] == subAttrName)
                        {
                            // The arithmetic is long integer division, so the share is truncated
                            // before it becomes a double. For example, sums of 3, 30 and 7 give
                            // 3*100/40 = 7 for the first. A zero total gives 0 to avoid dividing
                            // by zero.
                            percentage = val.Sum() == 0 ? 0 : ((val[i2] * 100) / val.Sum());
                            // Truncation yields whole numbers, so the ten bands 1-10 to 91-100
                            // leave no gaps. A share of 0 (any share under 1 percent) matches no
                            // band, and no item is added for that name.
                            if (percentage >= 1 && percentage <= 10)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Red))));

                                break;
                            }

                            if (percentage >= 11 && percentage <= 20)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Green))));

                                break;
                            }
                            if (percentage >= 21 && percentage <= 30)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Blue))));

                                break;
                            }
                            if (percentage >= 31 && percentage <= 40)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Orange))));

                                break;
                            }
                            if (percentage >= 41 && percentage <= 50)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Yellow))));

                                break;
                            }
                            if (percentage >= 51 && percentage <= 60)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Violet))));

                                break;
                            }
                            if (percentage >= 61 && percentage <= 70)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.SkyBlue))));

                                break;
                            }
                            if (percentage >= 71 && percentage <= 80)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Silver))));

                                break;
                            }
                            if (percentage >= 81 && percentage <= 90)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Pink))));

                                break;
                            }
                            if (percentage >= 91 && percentage <= 100)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Brown))));

                                break;
                            }

                        }
                    }

                }
                // Appended after the adm1 layer's own area and text styles on zoom level 04, which
                // applies through level 09.
                layer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(valueStyle);
            }

            if (args[0].ToString() == "Districts")
            {
                var location = new List<string>();
                string strSQL = null;
                DataTable results = null;

                // Only the rows with province Punjab and district Lahore are read, so only those
                // tehsil-level names get items. Other features in the file have no entry in this
                // style.
                strSQL = "select * from PAK_adm3 where NAME_1='Punjab'AND NAME_2='Lahore'";
                var SrcDist = new ShapeFileFeatureSource(Server.MapPath("~/ShapeFiles2/PAK_adm3.shp"));

                SrcDist.Open();
                results = SrcDist.ExecuteQuery(strSQL);
                SrcDist.Close();
                foreach (DataRow row in results.Rows)
                {

                    location.Add(row["NAME_3"].ToString());
                }

                var backgroundLayer = (LayerOverlay)map.CustomOverlays["StaticOverlay2"];
                var layer = (ShapeFileFeatureLayer)backgroundLayer.Layers[0];


                //colors
                Collection<GeoColor> colors = GeoColor.GetColorsInQualityFamily(GeoColor.StandardColors.GreenYellow, 255);

                //value Style
                var valueStyle = new ValueStyle();
                valueStyle.ColumnName = "NAME_3";

                for (int i = 0; i < location.Count; i++)
                {
                    // args[2] must parse as an int, or int.Parse throws here, outside any try
                    // block.
                    var getAtt = OnlyProvinceAndDistrictWithSub_Attribute(location[i], args[1].ToString(), int.Parse(args[2].ToString()));

                    if (getAtt == null)
                    {
                        valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Black))));
                        continue;
                    }

                    // This helper returns a year list at index 0, so names and sums sit at indexes
                    // 1 and 2 here, not 0 and 1.
                    var subAttrNames = (string[])getAtt[1];
                    var val = (List<long>)getAtt[2];
                    double percentage = 0;

                    var i2 = 0;
                    for (i2 = 0; i2 < subAttrNames.Length; i2++)
                    {
                        if (subAttrNames[i2] == subAttrName)
                        {
                            // The same truncating percentage and zero-total guard as in the
                            // province case. For example, 45 of 90 gives 50, which falls in the
                            // 41-50 yellow band.
                            percentage = val.Sum() == 0 ? 0 : ((val[i2] * 100) / val.Sum());
                            if (percentage >= 1 && percentage <= 10)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Red))));

                                break;
                            }

                            if (percentage >= 11 && percentage <= 20)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Green))));

                                break;
                            }
                            if (percentage >= 21 && percentage <= 30)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Blue))));

                                break;
                            }
                            if (percentage >= 31 && percentage <= 40)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Orange))));

                                break;
                            }
                            if (percentage >= 41 && percentage <= 50)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Yellow))));

                                break;
                            }
                            if (percentage >= 51 && percentage <= 60)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Violet))));

                                break;
                            }
                            if (percentage >= 61 && percentage <= 70)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.SkyBlue))));

                                break;
                            }
                            if (percentage >= 71 && percentage <= 80)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Silver))));

                                break;
                            }
                            if (percentage >= 81 && percentage <= 90)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Pink))));

                                break;
                            }
                            if (percentage >= 91 && percentage <= 100)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Brown))));

                                break;
                            }

                        }
                    }

                }

                // The layer must be opened to read its extent and is closed again once the
                // bounding box is taken.
                layer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(valueStyle);
                layer.Open();
                // The extent becomes the bounding box of the whole adm3 layer, not only the Lahore
                // rows queried above.
                map.CurrentExtent = layer.GetBoundingBox();
                layer.Close();
            }

            // Tehsils get the paired palette colours, not percentages, and args[2] and args[3]
            // play no part in this branch.
            if (args[0].ToString() == "Tehsils")
            {
                var location = new List<string>();
                string strSQL = null;
                DataTable results = null;

                strSQL = "select * from Pak_Tehsil_Boundary";
                var SrcPak = new ShapeFileFeatureSource(Server.MapPath("~/ShapeFiles2/Pak_Tehsil_Boundary.shp"));

                SrcPak.Open();
                results = SrcPak.ExecuteQuery(strSQL);
                SrcPak.Close();
                foreach (DataRow row in results.Rows)
                {

                    location.Add(row["TEHSIL"].ToString());
                }

                var backgroundLayer = (LayerOverlay)map.CustomOverlays["StaticOverlay2"];
                var layer = (ShapeFileFeatureLayer)backgroundLayer.Layers[0];


                //colors
                Collection<GeoColor> colors = GeoColor.GetColorsInQualityFamily(GeoColor.StandardColors.GreenYellow, 255);

                //value Style
                var valueStyle = new ValueStyle();
                valueStyle.ColumnName = "TEHSIL";


                for (int i = 0; i < location.Count; i++)
                {
                    // Index (i + 1) / 2 again makes each adjacent pair of names share one palette
                    // colour.
                    valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(colors[(i + 1) / 2]))));

                }

                layer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(valueStyle);
            }
        }

        /// <summary>
        /// Does the same as showDataOnMap on the overlay keyed "StaticOverlay" with files from
        /// ~/ShapeFiles, the pair created by NDVMap. Only provinces are banded by percentage;
        /// districts and tehsils get palette colours. The new layers are added without keys, and
        /// the map extent is never changed.
        /// </summary>
        [MapActionFilter]
        public void showDataOnMap2(Map map, GeoCollection<object> args)
        {
            var Attribute = args[1].ToString();
            var subAttrName = args[3].ToString();

            //To RESET Layer from One level to another level by removing the layer and then adding a new layer in backgroundLayer Layer

            try
            {

                // As in showDataOnMap, failures of the layer swap are swallowed and the styling
                // below runs on whatever layer 0 remains.
                var backgroundLayer = (LayerOverlay)map.CustomOverlays["StaticOverlay"];
                if (args[0].ToString() == "Pakistan")
                {
                    backgroundLayer.Layers.RemoveAt(0);
                    var vectorLayer = new ShapeFileFeatureLayer(Server.MapPath("~/ShapeFiles/PAK_adm0.shp"));
                    vectorLayer.ZoomLevelSet.ZoomLevel04.DefaultAreaStyle = AreaStyles.CreateSimpleAreaStyle(GeoColor.SimpleColors.Silver, GeoColor.FromArgb(100, GeoColor.SimpleColors.BrightOrange));
                    vectorLayer.ZoomLevelSet.ZoomLevel04.DefaultTextStyle = TextStyles.CreateSimpleTextStyle("NAME_ENGLI", "Arial", 8, DrawingFontStyles.Underline, GeoColor.StandardColors.Green, 3, 3);
                    vectorLayer.ZoomLevelSet.ZoomLevel04.ApplyUntilZoomLevel = ApplyUntilZoomLevel.Level07;

                    backgroundLayer.Layers.Add(vectorLayer);


                }

                if (args[0].ToString() == "Provinces")
                {
                    backgroundLayer.Layers.RemoveAt(0);
                    var vectorLayer = new ShapeFileFeatureLayer(Server.MapPath("~/ShapeFiles/PAK_adm1.shp"));

                    vectorLayer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(AreaStyles.CreateSimpleAreaStyle(GeoColor.SimpleColors.PaleGreen, GeoColor.FromArgb(100, GeoColor.SimpleColors.BrightOrange)));
                    vectorLayer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(TextStyles.CreateSimpleTextStyle("NAME_1", "Arial", 8, DrawingFontStyles.Underline, GeoColor.StandardColors.White, 3, 3));
                    vectorLayer.ZoomLevelSet.ZoomLevel04.ApplyUntilZoomLevel = ApplyUntilZoomLevel.Level09;

                    backgroundLayer.Layers.Add(vectorLayer);

                }

                if (args[0].ToString() == "Districts")
                {
                    backgroundLayer.Layers.RemoveAt(0);
                    var vectorLayer = new ShapeFileFeatureLayer(Server.MapPath("~/ShapeFiles/PAK_adm3.shp"));

                    vectorLayer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(AreaStyles.CreateSimpleAreaStyle(GeoColor.SimpleColors.LightYellow, GeoColor.FromArgb(100, GeoColor.SimpleColors.BrightOrange)));
                    vectorLayer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(TextStyles.CreateSimpleTextStyle("NAME_3", "Arial", 8, DrawingFontStyles.Underline, GeoColor.StandardColors.White, 3, 3));
                    vectorLayer.ZoomLevelSet.ZoomLevel04.ApplyUntilZoomLevel = ApplyUntilZoomLevel.Level14;

                    backgroundLayer.Layers.Add(vectorLayer);

                }


                if (args[0].ToString() == "Tehsils")
                {
                    backgroundLayer.Layers.RemoveAt(0);
                    var vectorLayer = new ShapeFileFeatureLayer(Server.MapPath("~/ShapeFiles/PAK_Tehsil_Boundary.shp"));

                    vectorLayer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(TextStyles.CreateSimpleTextStyle("TEHSIL", "Arial", 6, DrawingFontStyles.Underline, GeoColor.StandardColors.White, 3, 3));
                    vectorLayer.ZoomLevelSet.ZoomLevel04.ApplyUntilZoomLevel = ApplyUntilZoomLevel.Level14;

                    vectorLayer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(AreaStyles.CreateSimpleAreaStyle(GeoColor.SimpleColors.PastelOrange, GeoColor.FromArgb(100, GeoColor.SimpleColors.Black)));

                    backgroundLayer.Layers.Add(vectorLayer);

                }

            }

            catch (Exception)
            {

            }


            //custom style start from here...
            if (args[0].ToString() == "Provinces")
            {

                var location = new List<string>();
                string strSQL = null;
                DataTable results = null;

                strSQL = "select * from PAK_adm1";
                var SrcProv = new ShapeFileFeatureSource(Server.MapPath("~/ShapeFiles/PAK_adm1.shp"), ShapeFileReadWriteMode.ReadOnly);
                SrcProv.Open();
                results = SrcProv.ExecuteQuery(strSQL);
                SrcProv.Close();
                foreach (DataRow row in results.Rows)
                {

                    location.Add(row["NAME_1"].ToString());
                }


                // After the swap, layer 0 is the adm1 layer just added, the layer the NAME_1 value
                // style is meant for.
                var backgroundLayer2 = (LayerOverlay)map.CustomOverlays["StaticOverlay"];
                var layer = (ShapeFileFeatureLayer)backgroundLayer2.Layers[0];

                //colors
                Collection<GeoColor> colors = GeoColor.GetColorsInQualityFamily(GeoColor.StandardColors.GreenYellow, 255);

                //value Style
                var valueStyle = new ValueStyle();
                valueStyle.ColumnName = "NAME_1";

                for (int i = 0; i < location.Count; i++)
                {

                    // As in showDataOnMap, only "Punjab" yields totals, and every other province
                    // is painted black.
                    var getAtt = OnlyProvinceWithAttribute(location[i], Attribute);
                    


                    if (getAtt == null)
                    {
                        valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Black))));
                        continue;
                    }

                    var subAttrNames = (string[])getAtt[0];
                    var val = (List<long>)getAtt[1];
                    double percentage = 0;

                    var i2 = 0;
                    for (i2 = 0; i2 < subAttrNames.Length; i2++)
                    {
                        if (subAttrNames[i2] == subAttrName)
                        {
                            // Long integer division again. For example, 1 of 150 gives 100/150 =
                            // 0, so no band matches and no item is added.
                            percentage = val.Sum() == 0 ? 0 : ((val[i2] * 100) /(val.Sum()));
                            if (percentage >= 1 && percentage <= 10)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Red))));

                                break;
                            }

                            if (percentage >= 11 && percentage <= 20)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Green))));

                                break;
                            }
                            if (percentage >= 21 && percentage <= 30)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Blue))));

                                break;
                            }
                            if (percentage >= 31 && percentage <= 40)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Orange))));

                                break;
                            }
                            if (percentage >= 41 && percentage <= 50)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Yellow))));

                                break;
                            }
                            if (percentage >= 51 && percentage <= 60)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Violet))));

                                break;
                            }
                            if (percentage >= 61 && percentage <= 70)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.SkyBlue))));

                                break;
                            }
                            if (percentage >= 71 && percentage <= 80)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Silver))));

                                break;
                            }
                            if (percentage >= 81 && percentage <= 90)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Pink))));

                                break;
                            }
                            if (percentage >= 91 && percentage <= 100)
                            {
                                valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(GeoColor.StandardColors.Brown))));

                                break;
                            }

                        }
                    }

                }
                layer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(valueStyle);
               

            }

            // Districts here cover the whole adm3 table, with no Punjab or Lahore filter, and are
            // coloured by palette position rather than by data.
            if (args[0].ToString() == "Districts")
            {
                var location = new List<string>();
                string strSQL = null;
                DataTable results = null;

                strSQL = "select * from PAK_adm3";
                var SrcDist = new ShapeFileFeatureSource(Server.MapPath("~/ShapeFiles/PAK_adm3.shp"));

                SrcDist.Open();
                results = SrcDist.ExecuteQuery(strSQL);
                SrcDist.Close();
                foreach (DataRow row in results.Rows)
                {

                    location.Add(row["NAME_3"].ToString());
                }

                var backgroundLayer = (LayerOverlay)map.CustomOverlays["StaticOverlay"];
                var layer = (ShapeFileFeatureLayer)backgroundLayer.Layers[0];
                

                //colors
                Collection<GeoColor> colors = GeoColor.GetColorsInQualityFamily(GeoColor.StandardColors.GreenYellow, 255);

                //value Style
                var valueStyle = new ValueStyle();
                valueStyle.ColumnName = "NAME_3";

                for (int i = 0; i < location.Count; i++)
                {
                    // Palette index (i + 1) / 2, so names at positions 1 and 2 share index 1, 3
                    // and 4 share index 2, and so on.
                    valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(colors[(i + 1) / 2]))));

                }

                layer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(valueStyle);
                
            }

            // The same palette-only styling for tehsils on the first overlay.
            if (args[0].ToString() == "Tehsils")
            {
                var location = new List<string>();
                string strSQL = null;
                DataTable results = null;

                strSQL = "select * from Pak_Tehsil_Boundary";
                var SrcPak = new ShapeFileFeatureSource(Server.MapPath("~/ShapeFiles/Pak_Tehsil_Boundary.shp"));

                SrcPak.Open();
                results = SrcPak.ExecuteQuery(strSQL);
                SrcPak.Close();
                foreach (DataRow row in results.Rows)
                {

                    location.Add(row["TEHSIL"].ToString());
                }

                var backgroundLayer = (LayerOverlay)map.CustomOverlays["StaticOverlay"];
                var layer = (ShapeFileFeatureLayer)backgroundLayer.Layers[0];


                //colors
                Collection<GeoColor> colors = GeoColor.GetColorsInQualityFamily(GeoColor.StandardColors.GreenYellow, 255);

                //value Style
                var valueStyle = new ValueStyle();
                valueStyle.ColumnName = "TEHSIL";


                for (int i = 0; i < location.Count; i++)
                {
                    valueStyle.ValueItems.Add(new ValueItem(location[i], new AreaStyle(new GeoSolidBrush(colors[(i + 1) / 2]))));

                }

                layer.ZoomLevelSet.ZoomLevel04.CustomStyles.Add(valueStyle);
            }
        }



        //This function just return the district value by the Provience ID and District ID



        [System.Web.Mvc.HttpPost()]
        public JsonResult OnlyProvinceAndDistrictWithAttribute(MapSuite_using_MVC.Models.helping hlp)
        {
            // Returns, as JSON, one total per sub-attribute of the named attribute, summed over
            // every male scenario at locations matching both the province and district IDs in the
            // posted model.
            NDVEntities db = new NDVEntities();

            // IDs are materialised into a list because the loop below issues one scenario query
            // per location.
            var Location_Ids = db.Locations.Where(yy => yy.Province_ID == hlp.Prov_ID && yy.District_ID == hlp.Dist_ID).Select(yy => yy.Location_ID).ToList();
            // First throws when no attribute has the posted name, and that exception is not caught
            // in this action.
            var attr = db.Attributes.First(y => y.Attribute_Name == hlp.Attr_Name);
            // The order of these names defines the column order that the summing loop below
            // assumes for each value array.
            var sub_atr = db.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID).Select(x => x.SubAttr_Name).ToArray();

            var temp = new List<Array>();

            //Attributes 
            for (int i = 0; i < Location_Ids.Count; i++)
            {
                var element = Location_Ids.ElementAt(i);
                // Only scenarios with Gender "Male" for this attribute and location are counted.
                var Scenerios_id = db.Scenerios.Where(zz => zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Male") && zz.Location_ID == element).Select(zz => zz.Scenerio_ID).ToList();

                for (int j = 0; j < Scenerios_id.Count; j++)
                {
                    var element1 = Scenerios_id.ElementAt(j);
                    // Each scenario contributes one array of values, expected to hold one value
                    // per sub-attribute in the same order as sub_atr.
                    var Multi_Val = db.Multi_Value.Where(x => x.Scenerio_ID == element1).Select(x => x.M_Attr_Value).ToArray();
                    temp.Add(Multi_Val);
                }
            }

            var Val_data = new List<long>();
            for (int i = 0; i < temp.Count; i++)
            {
                var alpha = temp.ElementAt(i);
                for (int j = 0; j < alpha.Length; j++)
                {
                    // Flattens all arrays into one list. With 3 sub-attributes, arrays [5,2,1] and
                    // [4,0,3] become [5,2,1,4,0,3].
                    Val_data.Add(Convert.ToInt64(alpha.GetValue(j)));
                }
            }

            var val = new List<long>();
            for (int i = 0; i < sub_atr.Length; i++)
            {
                long sum = 0;
                // Steps through the flat list by the number of sub-attributes, so with the example
                // above column 0 sums 5+4 = 9, column 1 sums 2+0 = 2, and column 2 sums 1+3 = 4.
                // This works only when every array has exactly sub_atr.Length values.
                for (int j = i; j < Val_data.Count; j = j + sub_atr.Length)
                {
                    sum = sum + Val_data.ElementAt(j);
                }
                val.Add(sum);
            }


            // The JSON is a bare array of sums with no names; the caller pairs each sum with a
            // sub-attribute by position.
            return Json(val, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Returns [sub-attribute names, per-name sums] for a province, in the shape used by the
        /// showDataOnMap actions. It returns null for any province name other than "Punjab" and on
        /// any exception, so failures show up as null rather than an error.
        /// </summary>
        public object[] OnlyProvinceWithAttribute(string province, string att)
        {
            object[] result = null;
            var Val_data = new List<long>();

            var Val = new List<long>();

            try
            {
                // Only "Punjab" is looked up. Every other name skips the database and ends with a
                // null result.
                if (province == "Punjab")
                {

                    NDVEntities db = new NDVEntities();
                    



                    // Converts the shapefile's province name into the database's name through
                    // DbfToNDVs; First throws when no mapping exists, which leads to the catch and
                    // a null result.
                    var loc = db.DbfToNDVs.First(n => n.Dbf_Loc_Name == province);
                    // The mapped name must match a Provinces row exactly, or First throws and the
                    // result is null.
                    var prov = db.Provinces.First(x => x.Province_Name == loc.NDV_Loc_Name);
                    var Location_Ids = db.Locations.Where(yy => yy.Province_ID == prov.Province_ID).Select(yy => yy.Location_ID).ToList();
                    var attr = db.Attributes.First(y => y.Attribute_Name == att);
                    var sub_atr = db.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID).Select(x => x.SubAttr_Name).ToArray();

                    var temp = new List<Array>();

                    for (int i = 0; i < Location_Ids.Count; i++)
                    {
                        var Location_Id = Location_Ids[i];
                        // Collects the male scenarios for the attribute at each location in the
                        // province, one query per location.
                        var Scenerios_id = db.Scenerios.Where(zz => zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Male") && zz.Location_ID == Location_Id).Select(zz => zz.Scenerio_ID).ToList();

                        for (int j = 0; j < Scenerios_id.Count; j++)
                        {
                            var Scenerio_Id = Scenerios_id[j];
                            var Multi_Val = db.Multi_Value.Where(x => x.Scenerio_ID == Scenerio_Id).Select(x => x.M_Attr_Value).ToArray();
                            temp.Add(Multi_Val);
                        }
                    }

                    for (int i = 0; i < temp.Count; i++)
                    {
                        var alpha = temp.ElementAt(i);
                        for (int j = 0; j < alpha.Length; j++)
                        {
                            Val_data.Add(Convert.ToInt64(alpha.GetValue(j)));
                        }
                    }

                    // The same column-wise summing as in OnlyProvinceAndDistrictWithAttribute:
                    // column i adds the flat values at i, i + n, i + 2n, and so on, where n is the
                    // number of sub-attributes.
                    for (int i = 0; i < sub_atr.Length; i++)
                    {
                        long sum = 0;
                        for (int j = i; j < Val_data.Count; j = j + sub_atr.Length)
                        {
                            sum = sum + Val_data.ElementAt(j);
                        }
                        Val.Add(sum);
                    }
                    // The two entries stay aligned by index, so result[1][k] is the total for the
                    // name result[0][k].
                    result = new object[2];
                    result[0] = sub_atr;
                    result[1] = Val;

                }
                else
                {
                    Val = null;
                    result = null;
                }
            }
            catch (Exception)
            {
                // Any failure in the lookups or the casts leaves the caller with null, which the
                // showDataOnMap actions paint black.
                Val = null;
                result = null;
            }




            return result;

        }
        /// <summary>
        /// Returns the total of one sub-attribute, identified by ID, over every male scenario in
        /// the named province. No try block is present, so a missing province, attribute or
        /// sub-attribute makes First throw to the caller.
        /// </summary>
        public long OnlyProvinceWithSub_Attribute(string province, string att, int sub_att)
        {

            NDVEntities db = new NDVEntities();
            var prov = db.Provinces.First(x => x.Province_Name == province);
            var Location_Ids = db.Locations.Where(yy => yy.Province_ID == prov.Province_ID).Select(yy => yy.Location_ID).ToList();
            var attr = db.Attributes.First(y => y.Attribute_Name == att);
            //Checking the Sub_Attribute exists for the attribute
            db.Sub_Attribute.First(y => y.SubAttr_ID == sub_att && y.Attribute_ID == attr.Attribute_ID);
            


            // Reached only if the First call above found the sub_att and attribute pair, since
            // First throws when none matches.
            var sub_atr = db.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID).Select(x => x.SubAttr_Name).ToArray();

            long per_val = 0;

            var temp = new List<Array>();

            for (int i = 0; i < Location_Ids.Count; i++)
            {
                var Location_Id = Location_Ids[i];
                var Scenerios_id = db.Scenerios.Where(zz => zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Male") && zz.Location_ID == Location_Id).Select(zz => zz.Scenerio_ID).ToList();

                for (int j = 0; j < Scenerios_id.Count; j++)
                {
                    var Scenerio_Id = Scenerios_id[j];
                    var Multi_Val = db.Multi_Value.Where(x => x.Scenerio_ID == Scenerio_Id).Select(x => x.M_Attr_Value).ToArray();
                    temp.Add(Multi_Val);
                }
            }
            var Val_data = new List<long>();
            for (int i = 0; i < temp.Count; i++)
            {
                var alpha = temp.ElementAt(i);
                for (int j = 0; j < alpha.Length; j++)
                {
                    Val_data.Add(Convert.ToInt64(alpha.GetValue(j)));
                }
            }

            // The start index counts the attribute's sub-attributes whose ID is below sub_att,
            // which is that sub-attribute's column only when IDs rise in the same order as the
            // value arrays. For example, IDs 7, 8, 9 with sub_att 9 start at 2 and add the values
            // at 2, 5, 8, and so on.
            for (int i = db.Sub_Attribute.Count(x => x.Attribute_ID == attr.Attribute_ID && x.SubAttr_ID < sub_att); i < Val_data.Count; i = i + sub_atr.Length)
            {
                per_val = per_val + Val_data.ElementAt(i);
            }




            // Returns 0 when no scenarios or values were found, because per_val starts at zero.
            return per_val;



        }
        /// <summary>
        /// Returns [years, sub-attribute names, per-name sums] for one district identified by its
        /// shapefile name, or null when the name has no mapping, maps to no locations, or has a
        /// null mapped name. Errors after those checks, such as an unknown attribute name, are not
        /// caught. The sub_att parameter is not read in this body.
        /// </summary>
        public object[] OnlyProvinceAndDistrictWithSub_Attribute(string dis, string att, int sub_att)
        {

            NDVEntities db = new NDVEntities();
            object[] result = null;
            DbfToNDV dist = null;

            try
            {
                // The catch turns the exception that First throws for an unmapped name into a null
                // dist, so such districts come back as null.
                dist = db.DbfToNDVs.First(x => x.Dbf_Loc_Name == dis);
            }
            catch (Exception)
            {
                dist = null;
            }

            if (dist != null)
            {
                // The mapping's NDV_ID is used directly as the District_ID for the location
                // lookup.
                var Location_Ids = db.Locations.Where(yy => yy.District_ID == dist.NDV_ID).Select(yy => yy.Location_ID).ToList();

                // Both checks must pass; otherwise the result stays null and the caller paints the
                // district black.
                if (Location_Ids.Count >= 1 && dist.NDV_Loc_Name != null)
                {
                    var attr = db.Attributes.First(y => y.Attribute_Name == att);



                    var sub_atr = db.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID).Select(x => x.SubAttr_Name).ToArray();



                    var temp = new List<Array>();

                    for (int i = 0; i < Location_Ids.Count; i++)
                    {
                        var Location_Id = Location_Ids[i];
                        var Scenerios_id = db.Scenerios.Where(zz => zz.Attribute_ID == attr.Attribute_ID && zz.Gender.Equals("Male") && zz.Location_ID == Location_Id).Select(zz => zz.Scenerio_ID).ToList();

                        for (int j = 0; j < Scenerios_id.Count; j++)
                        {
                            var Scenerio_Id = Scenerios_id[j];
                            var Multi_Val = db.Multi_Value.Where(x => x.Scenerio_ID == Scenerio_Id).Select(x => x.M_Attr_Value).ToArray();
                            temp.Add(Multi_Val);
                        }
                    }

                    var Val_data = new List<long>();
                    for (int i = 0; i < temp.Count; i++)
                    {
                        var alpha = temp.ElementAt(i);
                        for (int j = 0; j < alpha.Length; j++)
                        {
                            Val_data.Add(Convert.ToInt64(alpha.GetValue(j)));
                        }
                    }
                    var Val = new List<long>();
                    for (int i = 0; i < sub_atr.Length; i++)
                    {
                        long sum = 0;
                        for (int j = i; j < Val_data.Count; j = j + sub_atr.Length)
                        {
                            sum = sum + Val_data.ElementAt(j);
                        }
                        Val.Add(sum);
                    }


                    // The year labels are a fixed list and do not come from the scenarios summed
                    // above.
                    string[] years = { "2007", "2008", "2009" };
                    result = new object[3];
                    result[0] = years;
                    result[1] = sub_atr;
                    result[2] = Val;

                }
                else
                {
                    result = null;
                }
            }


            // Null in every branch except the one where locations were found and the totals were
            // built.
            return result;
        }


        /// <summary>
        /// Returns, as JSON, an attribute's sub-attribute names under "a" and their IDs under "b".
        /// An unknown attribute name makes First throw, and that is not caught here.
        /// </summary>
        [System.Web.Mvc.HttpPost()]
        public JsonResult attToSubAttr(MapSuite_using_MVC.Models.Attribute a)
        {
            NDVEntities db = new NDVEntities();

            var attr = db.Attributes.First(y => y.Attribute_Name == a.Attribute_Name);
            var listItems = db.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID).Select(x => x.SubAttr_Name).ToArray();
            // A second query for the IDs; a[k] and b[k] describe the same sub-attribute only when
            // both queries return rows in the same order.
            var listItems2 =db.Sub_Attribute.Where(x => x.Attribute_ID == attr.Attribute_ID).Select(x => x.SubAttr_ID).ToArray();
            
            
            // The anonymous object's property names a and b become the JSON keys that the client
            // reads.
            var temp = new { a = listItems, b = listItems2 };

            return Json(temp, JsonRequestBehavior.AllowGet);
        }

    }
}
