// Stand-in for ThinkGeo Map Suite's map drawing (not served here, and not rebuilt): GET map.axd?map=<id>
// writes, as plain text, the state of the session's map of that id (extent, overlays, layers with their
// shapefile, styles with their value items and colours, highlighted features, visibility, popups), so
// that a person sees what a map action did. Registered in Web.config (system.web/httpHandlers).
using System.Linq;
using System.Text;
using System.Web;
using System.Web.SessionState;
using ThinkGeo.MapSuite.Core;

namespace ThinkGeo.MapSuite.MvcEdition
{
    public class MapStateHandler : IHttpHandler, IRequiresSessionState
    {
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            string id = context.Request.QueryString["map"] ?? "";
            var map = context.Session[id] as Map;
            context.Response.ContentType = "text/plain";
            if (map == null)
            {
                context.Response.StatusCode = 404;
                context.Response.Write("No map \"" + id + "\" in this session: open its page first.\n");
                return;
            }
            context.Response.Write(Describe(map));
        }

        static string Describe(Map map)
        {
            var text = new StringBuilder();
            text.AppendFormat("map {0}: {1}x{2} px, unit {3}, extent {4}\n", map.Id, map.WidthInPixels, map.HeightInPixels, map.MapUnit, map.CurrentExtent);
            foreach (var overlay in map.CustomOverlays)
            {
                var layers = ((LayerOverlay)overlay).Layers;
                text.AppendFormat("overlay {0}{1}\n", overlay.Id, ((LayerOverlay)overlay).IsBaseOverlay ? " (base)" : "");
                for (int i = 0; i < layers.Count; i++)
                {
                    var shapes = layers[i] as ShapeFileFeatureLayer;
                    text.AppendFormat("  layer {0} {1}{2}{3}\n", i, layers.GetKey(i) ?? "(no key)", shapes == null ? "" : " " + shapes.ShapePathFilename, layers[i].IsVisible ? "" : " (hidden)");
                    var features = layers[i] as FeatureLayer;
                    if (features == null) continue;
                    var set = features.ZoomLevelSet;
                    Zoom(text, "04", set.ZoomLevel04);
                    Zoom(text, "07", set.ZoomLevel07);
                    Zoom(text, "10", set.ZoomLevel10);
                    Zoom(text, "11", set.ZoomLevel11);
                    var memory = layers[i] as InMemoryFeatureLayer;
                    if (memory == null) continue;
                    foreach (var feature in memory.InternalFeatures)
                        text.AppendFormat("    feature {0}: {1}; box {2}\n", feature.Id, string.Join(", ", feature.ColumnValues.Select(c => c.Key + "=" + c.Value)), feature.GetBoundingBox());
                }
            }
            foreach (var popup in map.Popups)
                text.AppendFormat("popup {0} at {1}{2}\n", popup.Id, popup.Position, popup.IsVisible ? "" : " (hidden)");
            return text.ToString();
        }

        static void Zoom(StringBuilder text, string level, ZoomLevel zoom)
        {
            if (zoom.DefaultAreaStyle == null && zoom.DefaultTextStyle == null && zoom.CustomStyles.Count == 0) return;
            text.AppendFormat("    zoom level {0} until {1}\n", level, zoom.ApplyUntilZoomLevel);
            if (zoom.DefaultAreaStyle != null) text.Append("      default ").Append(Style(zoom.DefaultAreaStyle)).Append('\n');
            if (zoom.DefaultTextStyle != null) text.Append("      default ").Append(Style(zoom.DefaultTextStyle)).Append('\n');
            foreach (var style in zoom.CustomStyles) text.Append("      ").Append(Style(style)).Append('\n');
        }

        static string Style(Style style)
        {
            var area = style as AreaStyle;
            if (area != null) return "area fill " + area.FillSolidBrush.Color + (area.OutlineColor == null ? "" : " outline " + area.OutlineColor);
            var label = style as TextStyle;
            if (label != null) return string.Format("text {0} in {1} {2} {3} {4}", label.TextColumnName, label.FontName, label.FontSize, label.FontStyle, label.TextColor);
            var values = (ValueStyle)style;
            return "values of " + values.ColumnName + ": " + string.Join(", ", values.ValueItems.Select(v => v.Value + " " + v.DefaultAreaStyle.FillSolidBrush.Color));
        }
    }
}
