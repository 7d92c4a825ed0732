// Stand-in for ThinkGeo Map Suite's ThinkGeo.MapSuite.MvcEdition (not served here): the map, its
// overlays, popups and tools as plain data kept in the session, and MapActionFilter, which hands a map
// action the session's map and the request's arguments. Nothing is drawn: MapStateHandler.cs shows a
// map's state as text.
using System;
using System.Collections.ObjectModel;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using ThinkGeo.MapSuite.Core;

namespace ThinkGeo.MapSuite.MvcEdition
{
    [ModelBinder(typeof(NoMapBinder))]
    public class Map
    {
        readonly Unit width, height;

        public Map(string id, Unit width, Unit height)
        {
            Id = id;
            this.width = width;
            this.height = height;
            MapTools = new MapTools();
            MapBackground = new MapBackground();
            CustomOverlays = new GeoCollection<Overlay>();
            Popups = new Collection<CloudPopup>();
        }

        public string Id { get; private set; }
        public RectangleShape CurrentExtent { get; set; }
        public GeographyUnit MapUnit { get; set; }
        public CursorType Cursor { get; set; }
        public MapTools MapTools { get; private set; }
        public MapBackground MapBackground { get; private set; }
        public GeoCollection<Overlay> CustomOverlays { get; private set; }
        public Collection<CloudPopup> Popups { get; private set; }

        // The server does not know the browser's width: a percentage counts as that share of 1024 pixels.
        public int WidthInPixels { get { return Pixels(width); } }
        public int HeightInPixels { get { return Pixels(height); } }
        static int Pixels(Unit unit) { return (int)(unit.Type == UnitType.Percentage ? 1024 * unit.Value / 100 : unit.Value); }
    }

    public abstract class Overlay
    {
        protected Overlay(string id) { Id = id; }
        public string Id { get; private set; }
    }

    public class LayerOverlay : Overlay
    {
        public LayerOverlay(string id) : base(id) { Layers = new GeoCollection<Layer>(); }
        public GeoCollection<Layer> Layers { get; private set; }
        public bool IsBaseOverlay { get; set; }
    }

    public class CloudPopup
    {
        public CloudPopup(string id, PointShape position) { Id = id; Position = position; IsVisible = true; }
        public string Id { get; private set; }
        public PointShape Position { get; set; }
        public bool AutoSize { get; set; }
        public bool IsVisible { get; set; }
    }

    public class MapTools
    {
        public MapTools()
        {
            LoadingImage = new LoadingImageMapTool();
            ScaleLine = new ScaleLineMapTool();
            MouseCoordinate = new MouseCoordinateMapTool();
        }
        public LoadingImageMapTool LoadingImage { get; private set; }
        public ScaleLineMapTool ScaleLine { get; private set; }
        public MouseCoordinateMapTool MouseCoordinate { get; private set; }
    }

    public class LoadingImageMapTool
    {
        public Uri ImageUri { get; set; }
        public bool Enabled { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }
    }

    public class ScaleLineMapTool
    {
        public bool Enabled { get; set; }
    }

    public class MouseCoordinateMapTool
    {
        public bool Enabled { get; set; }
        public MouseCoordinateType MouseCoordinateType { get; set; }
    }

    public class MapBackground
    {
        public GeoSolidBrush BackgroundBrush { get; set; }
    }

    public enum CursorType { Default }
    public enum MouseCoordinateType { Default }

    // MVC binds an action's parameters before its filters run. The map named by the request's field
    // "map" is the one kept in the session under that name (Session["map"], Session["Map1"]); the
    // arguments are the request's "args" values in order (repeated form or query fields).
    public class MapActionFilterAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            var request = filterContext.HttpContext.Request;
            string id = request.Form["map"] ?? request.QueryString["map"];
            var args = new GeoCollection<object>();
            foreach (var value in request.Form.GetValues("args") ?? request.QueryString.GetValues("args") ?? new string[0]) args.Add(value);
            filterContext.ActionParameters["map"] = id == null ? null : filterContext.HttpContext.Session[id] as Map;
            filterContext.ActionParameters["args"] = args;
        }
    }

    // Map has no parameterless constructor: model binding leaves it to MapActionFilter instead of failing.
    class NoMapBinder : IModelBinder
    {
        public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext) { return null; }
    }
}
