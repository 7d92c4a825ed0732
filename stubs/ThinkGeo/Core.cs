// Stand-in for ThinkGeo Map Suite's ThinkGeo.MapSuite.Core (not served here): collections, colours,
// shapes, styles and zoom levels as plain data, with only the members the NDV controllers call.
// Shapefiles are read in ShapeFiles.cs through NetTopologySuite; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace ThinkGeo.MapSuite.Core
{
    // A list whose items may also carry a key (overlays are keyed by their Id).
    public class GeoCollection<T> : ICollection<T>
    {
        readonly List<string> keys = new List<string>();
        readonly List<T> items = new List<T>();

        public T this[int index] { get { return items[index]; } }

        public T this[string key]
        {
            get
            {
                int i = keys.IndexOf(key);
                if (i < 0) throw new KeyNotFoundException("no item with key " + key);
                return items[i];
            }
        }

        public int Count { get { return items.Count; } }

        public void Add(T item) { Add(item is MvcEdition.Overlay ? ((MvcEdition.Overlay)(object)item).Id : null, item); }

        public void Add(string key, T item)
        {
            keys.Add(key);
            items.Add(item);
        }

        public bool Contains(string key) { return keys.Contains(key); }

        public bool Remove(string key)
        {
            int i = keys.IndexOf(key);
            if (i >= 0) RemoveAt(i);
            return i >= 0;
        }

        public void RemoveAt(int index)
        {
            keys.RemoveAt(index);
            items.RemoveAt(index);
        }

        public void Clear()
        {
            keys.Clear();
            items.Clear();
        }

        public string GetKey(int index) { return keys[index]; }

        bool ICollection<T>.IsReadOnly { get { return false; } }
        bool ICollection<T>.Contains(T item) { return items.Contains(item); }
        void ICollection<T>.CopyTo(T[] array, int arrayIndex) { items.CopyTo(array, arrayIndex); }
        bool ICollection<T>.Remove(T item)
        {
            int i = items.IndexOf(item);
            if (i >= 0) RemoveAt(i);
            return i >= 0;
        }
        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    public struct GeoColor
    {
        readonly byte a, r, g, b;

        public GeoColor(int alpha, int red, int green, int blue)
        {
            a = (byte)alpha; r = (byte)red; g = (byte)green; b = (byte)blue;
        }

        public static GeoColor FromArgb(int alpha, GeoColor color) { return new GeoColor(alpha, color.r, color.g, color.b); }

        // numberOfColors colours of the same saturation and brightness as baseColor, their hues spread
        // evenly round the colour wheel starting at baseColor's own hue (the first one is baseColor).
        public static Collection<GeoColor> GetColorsInQualityFamily(GeoColor baseColor, int numberOfColors)
        {
            double red = baseColor.r / 255.0, green = baseColor.g / 255.0, blue = baseColor.b / 255.0;
            double max = Math.Max(red, Math.Max(green, blue)), min = Math.Min(red, Math.Min(green, blue));
            double saturation = max == 0 ? 0 : (max - min) / max;
            double hue = max == min ? 0 : max == red ? 60 * ((green - blue) / (max - min)) : max == green ? 60 * (2 + (blue - red) / (max - min)) : 60 * (4 + (red - green) / (max - min));
            var colors = new Collection<GeoColor>();
            for (int i = 0; i < numberOfColors; i++)
            {
                double h = ((hue + 360.0 * i / numberOfColors) % 360 + 360) % 360 / 60;
                double c = max * saturation, x = c * (1 - Math.Abs(h % 2 - 1)), m = max - c;
                double[] rgb = h < 1 ? new[] { c, x, 0 } : h < 2 ? new[] { x, c, 0 } : h < 3 ? new[] { 0, c, x } : h < 4 ? new[] { 0, x, c } : h < 5 ? new[] { x, 0, c } : new[] { c, 0, x };
                colors.Add(new GeoColor(baseColor.a, (int)Math.Round((rgb[0] + m) * 255), (int)Math.Round((rgb[1] + m) * 255), (int)Math.Round((rgb[2] + m) * 255)));
            }
            return colors;
        }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", a, r, g, b); }

        public static class StandardColors
        {
            public static readonly GeoColor Black = new GeoColor(255, 0, 0, 0);
            public static readonly GeoColor Blue = new GeoColor(255, 0, 0, 255);
            public static readonly GeoColor Brown = new GeoColor(255, 165, 42, 42);
            public static readonly GeoColor Crimson = new GeoColor(255, 220, 20, 60);
            public static readonly GeoColor Green = new GeoColor(255, 0, 128, 0);
            public static readonly GeoColor GreenYellow = new GeoColor(255, 173, 255, 47);
            public static readonly GeoColor Orange = new GeoColor(255, 255, 165, 0);
            public static readonly GeoColor Pink = new GeoColor(255, 255, 192, 203);
            public static readonly GeoColor Red = new GeoColor(255, 255, 0, 0);
            public static readonly GeoColor Silver = new GeoColor(255, 192, 192, 192);
            public static readonly GeoColor SkyBlue = new GeoColor(255, 135, 206, 235);
            public static readonly GeoColor SlateGray = new GeoColor(255, 112, 128, 144);
            public static readonly GeoColor Violet = new GeoColor(255, 238, 130, 238);
            public static readonly GeoColor White = new GeoColor(255, 255, 255, 255);
            public static readonly GeoColor Yellow = new GeoColor(255, 255, 255, 0);
        }

        public static class SimpleColors
        {
            public static readonly GeoColor Black = new GeoColor(255, 0, 0, 0);
            public static readonly GeoColor BrightOrange = new GeoColor(255, 255, 128, 0);
            public static readonly GeoColor LightYellow = new GeoColor(255, 255, 255, 153);
            public static readonly GeoColor PaleGreen = new GeoColor(255, 152, 251, 152);
            public static readonly GeoColor PastelOrange = new GeoColor(255, 255, 179, 71);
            public static readonly GeoColor Silver = new GeoColor(255, 192, 192, 192);
        }
    }

    public class GeoSolidBrush
    {
        public GeoSolidBrush(GeoColor color) { Color = color; }
        public GeoColor Color { get; set; }
    }

    public class PointShape
    {
        public PointShape(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "POINT({0} {1})", X, Y); }
    }

    public class RectangleShape
    {
        public RectangleShape(double minX, double minY, double maxX, double maxY)
        {
            LowerLeftPoint = new PointShape(minX, minY);
            UpperRightPoint = new PointShape(maxX, maxY);
        }
        public PointShape LowerLeftPoint { get; set; }
        public PointShape UpperRightPoint { get; set; }
        public PointShape GetCenterPoint() { return new PointShape((LowerLeftPoint.X + UpperRightPoint.X) / 2, (LowerLeftPoint.Y + UpperRightPoint.Y) / 2); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", LowerLeftPoint.X, LowerLeftPoint.Y, UpperRightPoint.X, UpperRightPoint.Y); }
    }

    public static class ExtentHelper
    {
        // The extent widened (never narrowed) to the screen's width:height ratio, same centre.
        public static RectangleShape GetDrawingExtent(RectangleShape worldExtent, float screenWidth, float screenHeight)
        {
            double width = worldExtent.UpperRightPoint.X - worldExtent.LowerLeftPoint.X;
            double height = worldExtent.UpperRightPoint.Y - worldExtent.LowerLeftPoint.Y;
            double ratio = (double)screenWidth / screenHeight;
            if (width / height < ratio) width = height * ratio; else height = width / ratio;
            var center = worldExtent.GetCenterPoint();
            return new RectangleShape(center.X - width / 2, center.Y - height / 2, center.X + width / 2, center.Y + height / 2);
        }
    }

    /// <summary>
    /// Styles here are plain data with nothing to draw, while ThinkGeo's Style draws features onto
    /// a canvas; setting them only records the values.
    /// </summary>
    public abstract class Style { }

    public class AreaStyle : Style
    {
        public AreaStyle(GeoSolidBrush fillSolidBrush) { FillSolidBrush = fillSolidBrush; }
        public GeoSolidBrush FillSolidBrush { get; set; }
        public GeoColor? OutlineColor { get; set; }
    }

    public class TextStyle : Style
    {
        public string TextColumnName { get; set; }
        public string FontName { get; set; }
        public float FontSize { get; set; }
        public DrawingFontStyles FontStyle { get; set; }
        public GeoColor TextColor { get; set; }
        public float XOffsetInPixel { get; set; }
        public float YOffsetInPixel { get; set; }
    }

    public class ValueStyle : Style
    {
        public ValueStyle() { ValueItems = new Collection<ValueItem>(); }
        public string ColumnName { get; set; }
        public Collection<ValueItem> ValueItems { get; private set; }
    }

    public class ValueItem
    {
        public ValueItem(string value, AreaStyle areaStyle) { Value = value; DefaultAreaStyle = areaStyle; }
        public string Value { get; set; }
        public AreaStyle DefaultAreaStyle { get; set; }
    }

    public static class AreaStyles
    {
        public static AreaStyle Country1 { get { return CreateSimpleAreaStyle(new GeoColor(255, 243, 239, 228), new GeoColor(255, 153, 153, 153)); } }
        public static AreaStyle CreateSimpleAreaStyle(GeoColor fillColor, GeoColor outlineColor) { return new AreaStyle(new GeoSolidBrush(fillColor)) { OutlineColor = outlineColor }; }
    }

    public static class TextStyles
    {
        public static TextStyle CreateSimpleTextStyle(string textColumnName, string fontName, float fontSize, DrawingFontStyles fontStyle, GeoColor textColor, float xOffsetInPixel, float yOffsetInPixel)
        {
            return new TextStyle { TextColumnName = textColumnName, FontName = fontName, FontSize = fontSize, FontStyle = fontStyle, TextColor = textColor, XOffsetInPixel = xOffsetInPixel, YOffsetInPixel = yOffsetInPixel };
        }
    }

    public class ZoomLevel
    {
        public ZoomLevel() { CustomStyles = new Collection<Style>(); }
        public AreaStyle DefaultAreaStyle { get; set; }
        public TextStyle DefaultTextStyle { get; set; }
        public Collection<Style> CustomStyles { get; private set; }
        public ApplyUntilZoomLevel ApplyUntilZoomLevel { get; set; }
    }

    /// <summary>
    /// Only four zoom levels exist here, while ThinkGeo's set runs from ZoomLevel01 to ZoomLevel20,
    /// so a level other than these four cannot be set in this stub.
    /// </summary>
    public class ZoomLevelSet
    {
        public ZoomLevelSet()
        {
            ZoomLevel04 = new ZoomLevel(); ZoomLevel07 = new ZoomLevel(); ZoomLevel10 = new ZoomLevel(); ZoomLevel11 = new ZoomLevel();
        }
        public ZoomLevel ZoomLevel04 { get; private set; }
        public ZoomLevel ZoomLevel07 { get; private set; }
        public ZoomLevel ZoomLevel10 { get; private set; }
        public ZoomLevel ZoomLevel11 { get; private set; }
    }

    public enum ApplyUntilZoomLevel { None, Level01, Level02, Level03, Level04, Level05, Level06, Level07, Level08, Level09, Level10, Level11, Level12, Level13, Level14, Level15, Level16, Level17, Level18, Level19, Level20 }
    /// <summary>
    /// There are just two members here, while ThinkGeo's font styles also include Bold, Italic and
    /// Strikeout.
    /// </summary>
    public enum DrawingFontStyles { Regular, Underline }
    /// <summary>
    /// There are only two units here, while ThinkGeo's enum also has Meter and Feet among others.
    /// </summary>
    public enum GeographyUnit { Unknown, DecimalDegree }
}
