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
    public partial class MoEllipse : BasicShape
    {
        /// <summary>
        /// These fields keep the constructor values, which GetAnnotation writes back.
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
        private double[,] extent = new double[2,2];
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public MoEllipse()
            : base()
        {
            this.InitializeComponent();
            HideControls();
        }

        /// <param name="_visible">graphics is visible or not.</param>
        /// <param name="_lineColor">line color.</param>
        /// <param name="_fillColor">fill color.</param>
        /// <param name="_pattern">line pattern.</param>
        /// <param name="_fillPattern">fill pattern.</param>
        /// <param name="_lineThickness">line thickness.</param>
        /// <param name="_extent">extent of ellipse.</param>
        public MoEllipse(bool _visible,                         // visible
                         Color _lineColor,                      // lineColor
                         Color _fillColor,                      // fillColor
                         LinePattern _pattern,                  // pattern
                         FillPattern _fillPattern,              // fillPattern
                         double _lineThickness,                 // lineThickness
                         double[,] _extent)                     // extent
            : this()
        {
            visible = _visible;
            lineColor = _lineColor;
            fillColor = _fillColor;
            pattern = _pattern;
            fillPattern = _fillPattern;
            lineThickness = _lineThickness;
            extent = _extent;         
            // Apply the stored properties to the ellipse, since the XAML sets none of them.
            el.Visibility = (visible == true ? Visibility.Visible : Visibility.Collapsed);
            el.Fill = new SolidColorBrush(fillColor);
            el.Stroke = new SolidColorBrush(lineColor);
            el.StrokeThickness = lineThickness;
            // Icon units are drawn at 2 pixels each; e.g. x from -94.8 to -24.89 gives Width 2 *
            // 69.91 = 139.82.
            this.Width = 2.0 * Math.Abs(extent[1, 0] - extent[0, 0]);
            this.Height = 2.0 * Math.Abs(extent[1, 1] - extent[0, 1]);
            // Map the smaller x and y of the two corners to the canvas, scaled by 2 and offset by
            // 200 so icon (0,0) lands at the centre of the 400x400 canvas; e.g. -94.8 becomes 10.4.
            this.SetValue(Canvas.LeftProperty, Math.Min(extent[0, 0], extent[1, 0]) * 2 + 200);
            this.SetValue(Canvas.TopProperty, Math.Min(extent[0, 1], extent[1, 1]) * 2 + 200);
        }

        protected override void ShowControls()
        {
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
        /// Hides the base handler so the XAML event wiring finds it; a move is applied only while a
        /// drag is in progress, and the whole control moves, not just the ellipse.
        /// </summary>
        internal void BasicShape_MouseMove(object sender, MouseEventArgs e)
        {
            if (isMouseCaptured)
                base.BasicShape_MouseMove(this, e);
        }
        internal void BasicShape_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.BasicShape_MouseLeftButtonDown(sender, e);
        }
        internal void BasicShape_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
           base.BasicShape_MouseLeftButtonUp(sender,e);
        }

        /// <summary>
        /// Resizing is also gated on capture, so hovering over a handle never changes the size.
        /// </summary>
        internal void Resize_MouseMove(object sender, MouseEventArgs e)
        {
            if (isMouseCaptured)
                base.Resize_MouseMove(sender, e);
        }

        /// <summary>
        /// Extent is rebuilt from the current canvas position and size by reversing the constructor
        /// mapping, so drags and resizes are reflected; the other attributes are the stored ones.
        /// </summary>
        internal override string GetAnnotation()
        {
            string Annotation = "Ellipse(" + SharedAnnotation(visible, lineColor, fillColor, pattern, fillPattern, lineThickness)
                              + ", extent={{";


            // Inverse of the constructor: Left 10.4 gives (10.4 - 200) / 2 = -94.8.
            extent[0, 0] = ((double)this.GetValue(Canvas.LeftProperty) - 200) / 2;
            extent[0, 1] = ((double)this.GetValue(Canvas.TopProperty) - 200) / 2;
            // The second corner always comes out to the right of and below the first, even if the
            // input extent was given in the other order.
            extent[1, 0] = extent[0, 0] + this.Width / 2;
            extent[1, 1] = extent[0, 1] + this.Height / 2;
            Annotation += NumberAnnotation(extent[0, 0]);
            Annotation += ",";
            Annotation += NumberAnnotation(extent[0, 1]);
            Annotation += "},{";
            Annotation += NumberAnnotation(extent[1, 0]);
            Annotation += ",";
            Annotation += NumberAnnotation(extent[1, 1]);
            Annotation += "}})";
            return Annotation;
        }
    }
}
