/*
 * Shows a text icon element on the editor's Canvas. The full constructor stores the annotation
 * attributes, puts the text, size and lineColor on the tex element, and sizes and places the
 * control from the extent exactly as the rectangle does. The mouse handlers forward to BasicShape
 * and act on moves only during a capture. GetAnnotation writes back the stored attributes, an
 * extent rebuilt from the current Canvas position and size, and then the text attributes.
 * fillColor, pattern, fillPattern, lineThickness, fontName and textStyle are carried into the
 * annotation but not applied to tex.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace IconEditor.IconElements
{
    public partial class MoText : BasicShape
    {
        /// <summary>
        /// The starting values equal the defaults that Page's CreateShape uses for attributes left
        /// out.
        /// </summary>
        private bool visible = true;
        /// <summary>
        /// line color.
        /// </summary>
        private Color lineColor = Color.FromArgb(0, 0, 0, 0);
        /// <summary>
        /// fill color.
        /// </summary>
        private Color fillColor = Color.FromArgb(0, 0, 0, 0);
        /// <summary>
        /// pattern and fillPattern are only written back in the annotation.
        /// </summary>
        private LinePattern pattern = LinePattern.Solid;
        /// <summary>
        /// fill pattern.
        /// </summary>
        private FillPattern fillPattern = FillPattern.None;
        /// <summary>
        /// line thickness.
        /// </summary>
        private double lineThickness = 0.25;

        /// <summary>
        /// extent.
        /// </summary>
        private double[,] extent = new double[2, 2];

        /// <summary>
        /// Shown in tex, and written back between double quotes exactly as stored.
        /// </summary>
        string textString = "";
        /// <summary>
        /// Applied as tex.FontSize in pixels and written back rounded to 2 decimals.
        /// </summary>
        double fontSize = 12;
        /// <summary>
        /// Only written back; tex keeps the font it gets from its XAML.
        /// </summary>
        string fontName = "GenericFont";
        /// <summary>
        /// Only written back.
        /// </summary>
        TextStyle textStyle = TextStyle.None;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public MoText()
            : base()
        {
            // InitializeComponent creates tex and the handle borders that the full constructor and
            // HideControls use.
            this.InitializeComponent();
            HideControls();
        }
        /// <summary>
        /// extent must be a 2x2 array; the corner order does not matter, because the size uses Abs
        /// and the position uses Min.
        /// </summary>
        public MoText( bool _visible,           // visible
                       Color _lineColor,        // lineColor
                       Color _fillColor,        // fillColor
                       LinePattern _pattern,    // pattern
                       FillPattern _fillPattern,// fillPattern
                       double _lineThickness,   // lineThickness
                       double[,] _extent,       // extent
                       string _textString,      // textString
                       double _fontSize,        // fontSize
                       string _fontName,        // fontName
                       TextStyle _textStyle)          // textStyle
            : this()
        {
            visible = _visible;
            lineColor = _lineColor;
            fillColor = _fillColor;
            pattern = _pattern;
            fillPattern = _fillPattern;
            lineThickness = _lineThickness;
            // The array is kept by reference, and GetAnnotation overwrites its elements.
            extent = _extent;
            textString = _textString;
            fontSize = _fontSize;
            fontName = _fontName;
            textStyle = _textStyle;
         
            // 更新属性打包控件。
            tex.Visibility = (visible == true ? Visibility.Visible : Visibility.Collapsed);
            // The text colour comes from lineColor, since a TextBlock has no stroke or fill.
            tex.Foreground =  new SolidColorBrush(lineColor);
            tex.Text = textString;
            tex.FontSize = fontSize;
            // extent {{-20,-5},{20,5}} gives Width 80 and Height 20, placed at Left 160 and Top
            // 190.
            this.Width = 2.0 * Math.Abs(extent[1, 0] - extent[0, 0]);
            this.Height = 2.0 * Math.Abs(extent[1, 1] - extent[0, 1]);
            // The smaller x and y of the two corners are placed at corner*2 + 200; e.g. -99.71
            // becomes 0.58.
            this.SetValue(Canvas.LeftProperty, Math.Min(extent[0, 0], extent[1, 0]) * 2 + 200);
            this.SetValue(Canvas.TopProperty, Math.Min(extent[0, 1], extent[1, 1]) * 2 + 200);
        }

        protected override void ShowControls()
        {
            // Handles at 0.4 are seen faintly on hover, and HideControls sets them back to 0.
            this.LeftTopBorder.Opacity = 0.4;
            this.RightTopBorder.Opacity = 0.4;
            this.LeftBottomBorder.Opacity = 0.4;
            this.RightBottomBorder.Opacity = 0.4;

            this.LeftBorder.Opacity = 0.4;
            this.RightBorder.Opacity = 0.4;
            this.TopBorder.Opacity = 0.4;
            this.BottomBorder.Opacity = 0.4;
        }
        protected override void HideControls()
        {
            this.LeftTopBorder.Opacity = 0;
            this.RightTopBorder.Opacity = 0;
            this.LeftBottomBorder.Opacity = 0;
            this.RightBottomBorder.Opacity = 0;

            this.LeftBorder.Opacity = 0;
            this.RightBorder.Opacity = 0;
            this.TopBorder.Opacity = 0;
            this.BottomBorder.Opacity = 0;
        }

        /// <summary>
        /// It moves this rather than the sender, so dragging the text or a border moves the whole
        /// control.
        /// </summary>
        internal void BasicShape_MouseMove(object sender, MouseEventArgs e)
        {
            if (isMouseCaptured)
                base.BasicShape_MouseMove(this, e);
        }
        internal void BasicShape_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The press is marked handled in the base and captures the mouse on the sender.
            base.BasicShape_MouseLeftButtonDown(sender, e);
        }
        internal void BasicShape_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            base.BasicShape_MouseLeftButtonUp(sender, e);
        }

        internal void Resize_MouseMove(object sender, MouseEventArgs e)
        {
            // The sender is the handle whose alignment chooses the edges to move.
            if (isMouseCaptured)
                base.Resize_MouseMove(sender, e);
        }

        /// <summary>
        /// The extent output follows the ellipse's mapping; the other attributes are the stored
        /// ones.
        /// </summary>
        internal override string GetAnnotation()
        {
            string Annotation = "Text(" + SharedAnnotation(visible, lineColor, fillColor, pattern, fillPattern, lineThickness)
                              + ", extent={{";

            // Left 160 and Width 80 give -20 and 0; the first corner is always the top-left.
            extent[0, 0] = ((double)this.GetValue(Canvas.LeftProperty) - 200) / 2;
            extent[0, 1] = ((double)this.GetValue(Canvas.TopProperty) - 200) / 2;
            extent[1, 0] = extent[0, 0] + this.Width / 2;
            extent[1, 1] = extent[0, 1] + this.Height / 2;
            Annotation += NumberAnnotation(extent[0, 0]);
            Annotation += ",";
            Annotation += NumberAnnotation(extent[0, 1]);
            Annotation += "},{";
            Annotation += NumberAnnotation(extent[1, 0]);
            Annotation += ",";
            Annotation += NumberAnnotation(extent[1, 1]);
            // fontSize is rounded like the other numbers, and the quoted strings are written
            // without escaping.
            Annotation += "}}, textString=\"" + textString + "\", fontSize=" + NumberAnnotation(fontSize)
                        + ", fontName=\"" + fontName + "\", textStyle=TextStyle." + textStyle + ")";
            return Annotation;
        }
    }
}
