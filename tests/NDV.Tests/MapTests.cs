/*
 * Exercises the two map pages, each of which keeps a map object in the session and reshapes its
 * overlays and layers in later actions. Act sends the map's name and its arguments as the site's
 * map client does, then unwraps the JSON or text answer. The first class checks the maps' layers,
 * cascading highlights and zooming. The second class works against the reset database and checks
 * which areas each figure colours.
 */
using System.Linq;
using System.Web.Mvc;
using MapSuite_using_MVC.Controllers;
using ThinkGeo.MapSuite.Core;
using ThinkGeo.MapSuite.MvcEdition;
using Xunit;

namespace NDV.Tests
{
    // The maps. A map action gets the session's map named by the field "map" and the
    // repeated fields "args" through MapActionFilter, as the site's map client sends them.
    public class MapTests
    {
        /// <summary>
        /// The "map" field names the session key of the map. Each argument is sent as another
        /// "args" field, in order. A JsonResult is unwrapped to its Data and a ContentResult to its
        /// text; any other result is returned as is.
        /// </summary>
        internal static object Act(Controller controller, FakeSession session, string action, string map, params string[] args)
        {
            var form = Site.Form("map", map);
            foreach (var a in args) form.Add("args", a);
            var result = controller.With(session, form).Invoke(action);
            return result is JsonResult ? ((JsonResult)result).Data : result is ContentResult ? ((ContentResult)result).Content : (object)result;
        }

        /// <summary>
        /// Map1's Index builds the map and stores it under the session key "Map1", which later
        /// actions find through the "map" field.
        /// </summary>
        internal static Map Map1(FakeSession session)
        {
            Assert.IsType<ViewResult>(new Map1Controller().With(session).Invoke("Index"));
            return (Map)session["Map1"];
        }

        internal static LayerOverlay Overlay(Map map, string id) { return (LayerOverlay)map.CustomOverlays[id]; }

        /// <summary>
        /// The rows are anonymous objects, so each named string property is read through
        /// reflection.
        /// </summary>
        static string[] Column(object rows, string name) { return ((object[])rows).Select(r => (string)r.GetType().GetProperty(name).GetValue(r)).ToArray(); }

        [Fact]
        public void NdvMapKeepsTheCountryMapInTheSession()
        {
            var session = new FakeSession();
            Assert.IsType<ViewResult>(new MapController().With(session).Invoke("Index"));
            var controller = new MapController().With(session);
            Assert.IsType<ViewResult>(controller.Invoke("NDVMap"));
            // The map sits in the session under "map", and the view gets the same instance as
            // ViewBag.map2.
            var map = (Map)session["map"];
            Assert.Same(map, controller.ViewBag.map2);
            Assert.Equal("map", map.Id);
            Assert.EndsWith("PAK_adm0.shp", ((ShapeFileFeatureLayer)Overlay(map, "StaticOverlay").Layers["PakLayer"]).ShapePathFilename);
            Assert.Equal("61,24,77,37", map.CurrentExtent.ToString());
            // The popup sits at the centre of the extent: (61 + 77) / 2 = 69 and (24 + 37) / 2 =
            // 30.5.
            Assert.Equal("POINT(69 30.5)", map.Popups[0].Position.ToString());
        }

        [Fact]
        public void ChangeLocationSwapsTheLayerAndChangeAttributeColoursItsAreas()
        {
            var session = new FakeSession();
            new MapController().With(session).Invoke("NDVMap");
            var overlay = Overlay((Map)session["map"], "StaticOverlay");
            // changeLoction answers "1" and replaces the static overlay's layers with the single
            // tehsil layer.
            Assert.Equal("1", Act(new MapController(), session, "changeLoction", "map", "Tehsils"));
            var layer = (ShapeFileFeatureLayer)overlay.Layers.Single();
            Assert.EndsWith("ShapeFiles/PAK_Tehsil_Boundary.shp", layer.ShapePathFilename);

            Act(new MapController(), session, "changeAttribute", "map", "Tehsils");
            // changeAttribute appends a ValueStyle keyed on the TEHSIL column as the last custom
            // style of ZoomLevel04.
            var values = (ValueStyle)layer.ZoomLevelSet.ZoomLevel04.CustomStyles.Last();
            Assert.Equal("TEHSIL", values.ColumnName);
            Assert.Equal(new[] { "Lahore City", "Lahore Cantt", "Kasur", "Okara", "Karachi" }, values.ValueItems.Select(v => v.Value));
        }

        [Fact]
        public void ChangeLocationAnswersZeroWithoutAMap()
        {
            // Without a map in the session, the answer is "0".
            Assert.Equal("0", Act(new MapController(), new FakeSession(), "changeLoction", "map", "Provinces"));
        }

        [Fact]
        public void ShowDataOnMap2ColoursTheDistrictsOfTheStaticOverlay()
        {
            var session = new FakeSession();
            new MapController().With(session).Invoke("NDVMap");
            // The arguments are level, attribute, a place id and sex. Districts switches the
            // static overlay to the district shapefile.
            Act(new MapController(), session, "showDataOnMap2", "map", "Districts", "Literacy", "1", "Male");
            var layer = (ShapeFileFeatureLayer)Overlay((Map)session["map"], "StaticOverlay").Layers.Single();
            Assert.EndsWith("ShapeFiles/PAK_adm3.shp", layer.ShapePathFilename);
            var values = (ValueStyle)layer.ZoomLevelSet.ZoomLevel04.CustomStyles.Last();
            Assert.Equal(new[] { "Lahore", "Kasur", "Okara", "Karachi" }, values.ValueItems.Select(v => v.Value));
        }

        [Fact]
        public void Map1IndexBuildsTheMapOfAllLevels()
        {
            var session = new FakeSession();
            var map = Map1(session);
            Assert.Equal("Map1", map.Id);
            // The overlays appear in this order. The highlight overlay holds in-memory layers that
            // the cascade fills.
            Assert.Equal(new[] { "StaticOverlay", "StaticOverlay2", "HightLightDynamicOverlay" }, map.CustomOverlays.Select(o => o.Id));
            Assert.EndsWith("ShapeFiles/Pak_Tehsil_Boundary.shp", ((ShapeFileFeatureLayer)Overlay(map, "StaticOverlay").Layers["TahseelLayer"]).ShapePathFilename);
            Assert.IsType<InMemoryFeatureLayer>(Overlay(map, "HightLightDynamicOverlay").Layers["HighLightLayer3"]);
            Assert.Equal("61,24,77,37", map.CurrentExtent.ToString());
        }

        [Fact]
        public void CascadeListsTheChildrenAndHighlightsThem()
        {
            var session = new FakeSession();
            var highlight = Overlay(Map1(session), "HightLightDynamicOverlay");

            // Arguments are the parent's id and name. The answer lists the divisions, and the same
            // features are loaded into HighLightLayer2, which becomes visible.
            var divisions = Act(new Map1Controller(), session, "provinceToDivision", "Map1", "1", "Punjab");
            Assert.Equal(new[] { "Lahore" }, Column(divisions, "NAME_2"));
            Assert.Equal(new[] { "1" }, Column(divisions, "ID_2"));
            var layer2 = (InMemoryFeatureLayer)highlight.Layers["HighLightLayer2"];
            Assert.True(layer2.IsVisible);
            Assert.Equal(new[] { "Lahore" }, layer2.InternalFeatures.Select(f => f.ColumnValues["NAME_2"]));

            var districts = Act(new Map1Controller(), session, "DivisionToDistrict", "Map1", "1", "Lahore");
            Assert.Equal(new[] { "Lahore", "Kasur", "Okara" }, Column(districts, "NAME_3"));
            // ID_3 holds shapefile district ids, which are the ids Map1's figure actions take.
            Assert.Equal(new[] { "11", "12", "13" }, Column(districts, "ID_3"));
            Assert.Equal(3, ((InMemoryFeatureLayer)highlight.Layers["HighLightLayer3"]).InternalFeatures.Count);

            var tehsils = Act(new Map1Controller(), session, "DistrictToTahsil", "Map1", "1", "Lahore");
            Assert.Equal(new[] { "Lahore City", "Lahore Cantt" }, Column(tehsils, "TEHSIL"));
        }

        [Fact]
        public void CascadeMatchesTheWholeQuotedName()
        {
            var session = new FakeSession();
            Map1(session);
            Assert.Equal(new[] { "Karachi" }, Column(Act(new Map1Controller(), session, "provinceToDivision", "Map1", "2", "Sindh"), "NAME_2"));
            // The name is matched as one whole value, quotes included, so this text matches no
            // district and gives no tehsils.
            Assert.Empty(Column(Act(new Map1Controller(), session, "DistrictToTahsil", "Map1", "1", "Lahore' OR DISTRICT <> '"), "TEHSIL"));
        }

        [Fact]
        public void ZoomToShapeZoomsToTheProvinceUnderThePoint()
        {
            var session = new FakeSession();
            var map = Map1(session);
            // The answer is the extent of the province under the point, followed by "|0". The map
            // is then recentred on the clicked point.
            Assert.Equal("69,28,75,34|0", Act(new Map1Controller(), session, "ZoomToShape", "Map1", "72", "31"));
            var extent = map.CurrentExtent;
            Assert.Equal("POINT(72 31)", extent.GetCenterPoint().ToString());
            // The new extent is 6 high, as Punjab's 28..34 is, and its width is that height scaled
            // by 1024/510.
            Assert.Equal(6, extent.UpperRightPoint.Y - extent.LowerLeftPoint.Y, 6);
            Assert.Equal(6.0 * 1024 / 510, extent.UpperRightPoint.X - extent.LowerLeftPoint.X, 6);

            // a point of Pakistan in no province leaves the extent as it was
            Assert.Equal(extent + "|0", Act(new Map1Controller(), session, "ZoomToShape", "Map1", "62", "36"));
            Assert.Same(extent, map.CurrentExtent);
        }

        [Fact]
        public void FindFeatureZoomsToTheShapeWithThatIdOrName()
        {
            var session = new FakeSession();
            var map = Map1(session);
            // The arguments are a value and a column. NAME_1 and NAME_3 match an id (2 is Sindh,
            // 12 is Kasur), while TEHSIL matches a name.
            Assert.Equal("67,24,71,28|0", Act(new Map1Controller(), session, "FindFeature", "Map1", "2", "NAME_1"));
            Assert.Equal("74,30.5,75,31|0", Act(new Map1Controller(), session, "FindFeature", "Map1", "12", "NAME_3"));
            Assert.Equal("74,31,74.5,32|0", Act(new Map1Controller(), session, "FindFeature", "Map1", "Lahore City", "TEHSIL"));
            // The found tehsil is put into HighLightLayer3.
            Assert.Equal(new[] { "Lahore City" }, ((InMemoryFeatureLayer)Overlay(map, "HightLightDynamicOverlay").Layers["HighLightLayer3"]).InternalFeatures.Select(f => f.ColumnValues["TEHSIL"]));

            var extent = map.CurrentExtent;
            // An unknown id leaves the extent unchanged. NAME_4 answers an empty extent before
            // "|0".
            Assert.Equal(extent + "|0", Act(new Map1Controller(), session, "FindFeature", "Map1", "9", "NAME_2"));
            Assert.Equal("|0", Act(new Map1Controller(), session, "FindFeature", "Map1", "1", "NAME_4"));
        }
    }

    // The figures on the map and the coloured areas read the figures and DbfToNDV of App_Data/sample.sql:
    // Punjab's male figures share Education 23/24/25/26 % (Primary..Graduate) and Religion 32/33/34 %
    // (Muslim..Hindu).
    [Collection("db")]
    public class MapFigureTests
    {
        /// <summary>
        /// The database is reset before each test, so the UPDATEs some tests run do not reach
        /// others.
        /// </summary>
        public MapFigureTests() { Db.Fresh(); }

        /// <summary>
        /// Reads the last value style at that zoom level as "value colour" strings, in the style's
        /// order.
        /// </summary>
        static string[] Items(FeatureLayer layer, ZoomLevel zoom) { return ((ValueStyle)zoom.CustomStyles.Last()).ValueItems.Select(v => v.Value + " " + v.DefaultAreaStyle.FillSolidBrush.Color).ToArray(); }

        /// <summary>
        /// Reads a named field of GeoColor.StandardColors, so the expected text matches the
        /// colour's ToString.
        /// </summary>
        static string Colour(string name) { return typeof(GeoColor.StandardColors).GetField(name).GetValue(null).ToString(); }

        [Fact]
        public void ShowDataOnMapPutsTheProvincesOnMap1AndColoursThem()
        {
            var session = new FakeSession();
            var map = MapTests.Map1(session);
            // With no data layer yet, FindFeature2 answers the whole country's extent. Once
            // provinces are shown, it answers 67,24,75,34.
            Assert.Equal("61,24,77,37|0", MapTests.Act(new Map1Controller(), session, "FindFeature2", "Map1", "NAME_1"));   // no data layer yet
            MapTests.Act(new MapController(), session, "showDataOnMap", "Map1", "Provinces", "Education", "1", "Primary");
            var overlay = MapTests.Overlay(map, "StaticOverlay2");
            var layer = (ShapeFileFeatureLayer)overlay.Layers.Single();
            Assert.Same(layer, overlay.Layers["CapitalLayer"]);
            Assert.EndsWith("ShapeFiles2/PAK_adm1.shp", layer.ShapePathFilename);
            Assert.Equal(new[] { "Punjab " + Colour("Blue"), "Sindh " + Colour("Black") }, Items(layer, layer.ZoomLevelSet.ZoomLevel04));

            Assert.Equal("67,24,75,34|0", MapTests.Act(new Map1Controller(), session, "FindFeature2", "Map1", "NAME_1"));
        }

        [Theory]
        [InlineData("Education", "Graduate", "Blue")]
        [InlineData("Religion", "Hindu", "Orange")]
        [InlineData("Religion", "Graduate", null)]
        public void ShowDataOnMapColoursPunjabByTheBandOfItsShare(string attribute, string subAttribute, string colour)
        {
            var session = new FakeSession();
            var map = MapTests.Map1(session);
            // Graduate's 26% share falls in the Blue band and Hindu's 34% in the Orange one.
            // Graduate is not a Religion sub-attribute, so Punjab gets no item at all.
            MapTests.Act(new MapController(), session, "showDataOnMap", "Map1", "Provinces", attribute, "1", subAttribute);
            var layer = (FeatureLayer)MapTests.Overlay(map, "StaticOverlay2").Layers["CapitalLayer"];
            var punjab = Items(layer, layer.ZoomLevelSet.ZoomLevel04).Where(i => i.StartsWith("Punjab "));
            Assert.Equal(colour == null ? new string[0] : new[] { "Punjab " + Colour(colour) }, punjab);
        }

        [Fact]
        public void ShowDataOnMapLeavesAShareOfNoneUncoloured()
        {
            new MapSuite_using_MVC.Models.NDVEntities().Database.ExecuteSqlCommand("UPDATE \"Multi_Value\" SET \"M_Attr_Value\" = 0 WHERE \"M_Attr_Name\" = 'Primary'");
            var session = new FakeSession();
            var map = MapTests.Map1(session);
            MapTests.Act(new MapController(), session, "showDataOnMap", "Map1", "Provinces", "Education", "1", "Primary");
            var layer = (FeatureLayer)MapTests.Overlay(map, "StaticOverlay2").Layers["CapitalLayer"];
            // A Primary share of 0 leaves Punjab out of the style. Sindh keeps Black, even below
            // where every value is 0.
            Assert.Equal(new[] { "Sindh " + Colour("Black") }, Items(layer, layer.ZoomLevelSet.ZoomLevel04));

            new MapSuite_using_MVC.Models.NDVEntities().Database.ExecuteSqlCommand("UPDATE \"Multi_Value\" SET \"M_Attr_Value\" = 0");
            MapTests.Act(new MapController(), session, "showDataOnMap", "Map1", "Provinces", "Education", "1", "Primary");
            layer = (FeatureLayer)MapTests.Overlay(map, "StaticOverlay2").Layers["CapitalLayer"];
            Assert.Equal(new[] { "Sindh " + Colour("Black") }, Items(layer, layer.ZoomLevelSet.ZoomLevel04));
        }

        [Fact]
        public void ShowDataOnMapColoursOnlyTheDistrictsOfLahoreDivision()
        {
            var session = new FakeSession();
            var map = MapTests.Map1(session);
            MapTests.Act(new MapController(), session, "showDataOnMap", "Map1", "Districts", "Education", "1", "Primary");
            var layer = (FeatureLayer)MapTests.Overlay(map, "StaticOverlay2").Layers["DistrictLayer"];
            // The district level adds a DistrictLayer to StaticOverlay2 holding only Lahore
            // division's three districts, and moves the extent.
            Assert.Equal(new[] { "Lahore", "Kasur", "Okara" }.Select(d => d + " " + Colour("Blue")), Items(layer, layer.ZoomLevelSet.ZoomLevel04));
            Assert.Equal("67,24,75,32", map.CurrentExtent.ToString());
        }

        [Fact]
        public void ChangeSubAttributeColoursTheProvinceAndHidesItsHighlight()
        {
            var session = new FakeSession();
            var map = MapTests.Map1(session);
            // The arguments are province, district and tehsil, with "null" marking a missing
            // level. With only a province given, the answer is Punjab's centre, the middle of
            // 69,28,75,34.
            Assert.Equal("POINT(72 31)", MapTests.Act(new Map1Controller(), session, "changeSubAttribute", "Map1", "1", "null", "null"));
            var layer = (FeatureLayer)MapTests.Overlay(map, "StaticOverlay").Layers["CapitalLayer"];
            Assert.Equal(new[] { "Punjab " + GeoColor.StandardColors.GreenYellow }, Items(layer, layer.ZoomLevelSet.ZoomLevel07));
            // The province is coloured at ZoomLevel07 on StaticOverlay, not StaticOverlay2.
            Assert.False(MapTests.Overlay(map, "HightLightDynamicOverlay").Layers["HighLightLayer3"].IsVisible);
        }

        [Theory]
        [InlineData("1", "13", "null", "POINT(73.5 30.5)")]
        [InlineData("1", "11", "null", "POINT(74.5 31.5)")]
        [InlineData("1", "11", "Lahore City", "POINT(74.25 31.5)")]
        [InlineData("null", "13", "Okara", "")]
        [InlineData("1", "null", "Okara", "")]
        public void ChangeSubAttributeTakesTheLevelFromTheNullArguments(string province, string district, string tehsil, string centre)
        {
            var session = new FakeSession();
            MapTests.Map1(session);
            // District 11's centre (74.5, 31.5) differs from Lahore City's (74.25, 31.5), the
            // middle of 74,31,74.5,32. A tehsil given without its province or district answers an
            // empty string.
            Assert.Equal(centre, MapTests.Act(new Map1Controller(), session, "changeSubAttribute", "Map1", province, district, tehsil));
        }
    }
}
