/*
 * Shows a rectangle icon element on the editor's Canvas. The full constructor stores the
 * annotation attributes, applies those the rec element can show, and sizes and places the control
 * from the extent. The mouse handlers forward to BasicShape and act on moves only during a
 * capture. GetAnnotation writes back the stored attributes and an extent rebuilt from the current
 * Canvas position and size. A default-constructed instance keeps the field defaults and has no
 * size or position set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace IconEditor.IconElements
{
    public partial class MoRectangle : BasicShape
    {
        /// <summary>
        /// The starting values here match the defaults that Page's CreateShape passes for
        /// attributes left out, so the two stay in step.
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
        /// pattern and fillPattern are only written back in the annotation; nothing on rec is set
        /// from them.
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
        /// Only written back in the annotation.
        /// </summary>
        private BorderPattern borderPattern = BorderPattern.None;

        /// <summary>
        /// extent.
        /// </summary>
        private double[,] extent = new double[2,2];

        /// <summary>
        /// Applied to both RadiusX and RadiusY, so the corners are rounded evenly, and written back
        /// rounded to 2 decimals.
        /// </summary>
        private double radius = 0;
          
        /// <summary>
        /// InitializeComponent builds rec and the eight handle borders, so it must run before the
        /// full constructor touches them; chaining with : this() ensures that.
        /// </summary>
        public MoRectangle()
            : base()
        {
            this.InitializeComponent();
            HideControls();
        }
        /// <summary>
        /// extent must be a 2x2 array of two corners. Because the size uses Abs and the position
        /// uses Min, the corners may come in either order.
        /// </summary>
        public MoRectangle(bool _visible,           // visible
                           Color _lineColor,        // lineColor
                           Color _fillColor,        // fillColor
                           LinePattern _pattern,    // pattern
                           FillPattern _fillPattern, // fillPattern
                           double _lineThickness,   // lineThickness
                           BorderPattern _borderPattern, // borderPattern
                           double[,] _extent,       // extent
                           double _radius)          // radius
            : this()
        {
            visible = _visible;
            lineColor = _lineColor;
            fillColor = _fillColor;
            pattern = _pattern;
            fillPattern = _fillPattern;
            lineThickness = _lineThickness;
            borderPattern = _borderPattern;
            // The array is kept as passed, not copied, and GetAnnotation later overwrites its
            // elements.
            extent = _extent;
            radius = _radius;

           
            // 更新属性打包控件。
            rec.Visibility = (visible == true ? Visibility.Visible : Visibility.Collapsed);
            rec.Fill = new SolidColorBrush(fillColor);
            rec.Stroke = new SolidColorBrush(lineColor);
            rec.StrokeThickness = lineThickness;
            rec.RadiusX = rec.RadiusY = radius;
            // Icon units are doubled into pixels: extent {{-50,-20},{50,20}} gives Width 200,
            // Height 80, Left 100 and Top 160.
            this.Width = 2.0 * Math.Abs(extent[1, 0] - extent[0, 0]);
            this.Height = 2.0 * Math.Abs(extent[1, 1] - extent[0, 1]);
            // The smaller x and y of the two corners, offset by 200 so icon (0,0) lands at the
            // centre of the canvas; e.g. a corner at -50 is placed at 100.
            this.SetValue(Canvas.LeftProperty, Math.Min(extent[0, 0], extent[1, 0])*2 + 200);
            this.SetValue(Canvas.TopProperty, Math.Min(extent[0, 1], extent[1, 1])*2 + 200);
        }

        protected override void ShowControls()
        {
            // 0.4 shows the handles faintly on hover; HideControls sets 0. The handles stay in the
            // layout either way.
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
        /// It moves this rather than the sender, so a drag that starts on any child moves the whole
        /// control.
        /// </summary>
        internal void BasicShape_MouseMove(object sender, MouseEventArgs e)
        {
            if (isMouseCaptured)
                base.BasicShape_MouseMove(this,e);
        }
        internal void BasicShape_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The base marks the press handled, so it does not also bubble to a parent's handler.
            base.BasicShape_MouseLeftButtonDown(sender, e);
        }
        internal void BasicShape_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            base.BasicShape_MouseLeftButtonUp(sender, e);
        }

        internal void Resize_MouseMove(object sender, MouseEventArgs e)
        {
            // The sender is passed on unchanged, because the base reads the handle's alignment
            // from it.
            if (isMouseCaptured)
                base.Resize_MouseMove(sender, e);
        }

        /// <summary>
        /// Only extent reflects the edits; the other attributes are the stored ones.
        /// </summary>
        internal override string GetAnnotation()
        {
            string Annotation = "Rectangle(" + SharedAnnotation(visible, lineColor, fillColor, pattern, fillPattern, lineThickness)
                              + ", borderPattern=BorderPattern." + borderPattern + ", extent={{";

            // The constructor mapping is reversed: Left 100 gives -50, and Width 200 gives -50 +
            // 100 = 50. The first corner is always the top-left, whatever order was given. Width
            // is used rather than ActualWidth.
            extent[0,0] = ((double)this.GetValue(Canvas.LeftProperty) - 200) / 2;
            extent[0,1] = ((double)this.GetValue(Canvas.TopProperty) - 200) / 2;
            extent[1,0] = extent[0,0] + this.Width / 2;
            extent[1,1] = extent[0,1] + this.Height / 2;
            Annotation += NumberAnnotation(extent[0,0]);
            Annotation += ",";
            Annotation += NumberAnnotation(extent[0,1]);
            Annotation += "},{";
            Annotation += NumberAnnotation(extent[1,0]);
            Annotation += ",";
            Annotation += NumberAnnotation(extent[1,1]);
            // The radius follows the extent and closes the item.
            Annotation += "}}, radius=" + NumberAnnotation(radius) + ")";
            return Annotation;
        }
    }
}
