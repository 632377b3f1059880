/*
 * Declares the attribute enums that icon annotations name, and a base user control that drags icon
 * shapes around a Canvas and resizes them from edge and corner handles. A left-button press
 * records the pointer in root coordinates and captures the mouse, each move applies the delta
 * since the last event and stores the new pointer, and the release clears that state. Subclasses
 * act on moves only while isMouseCaptured is set. Hovering calls the virtual ShowControls and
 * HideControls. The static helpers build the annotation text that the shapes' GetAnnotation
 * returns.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace IconEditor.IconElements
{
    /// <summary>
    /// Annotations write these enums as Type.Member, and Page's ToEnum accepts only members
    /// declared here, so a new member becomes readable once it is added.
    /// </summary>
    public enum LinePattern
    {
        Solid = 0
    };
    public enum FillPattern
    {
        None = 0,
        Solid
    };
    public enum BorderPattern
    {
        None = 0
    };
    public enum Arrow
    {
        None = 0
    };
    public enum TextStyle
    {
        None = 0
    };

    public class BasicShape: UserControl
    {
        /// <summary>
        /// The last pointer position seen, relative to the root (GetPosition(null)); each move
        /// measures its delta from here.
        /// </summary>
        protected Point mousePosition;
        /// <summary>
        /// Set between left-button down and up; the subclasses' move handlers do nothing while it
        /// is false.
        /// </summary>
        protected bool isMouseCaptured = false;

        public BasicShape()
        {
            // ShowControls and HideControls are virtual, so hovering runs the subclass versions
            // that show or hide its handles.
            this.MouseEnter += new MouseEventHandler(BasicShape_MouseEnter);
            this.MouseLeave += new MouseEventHandler(BasicShape_MouseLeave);
        }

        protected virtual void BasicShape_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement Sender = sender as FrameworkElement;

            mousePosition = e.GetPosition(null);
            isMouseCaptured = true;

            // Capture keeps move and up events coming to the sender even after the pointer leaves
            // it during a fast drag.
            Sender.CaptureMouse();
            Sender.Cursor = Cursors.Hand;
            // Handled, so the press does not bubble on to a parent that would take the capture.
            e.Handled = true;
        }
        protected virtual void BasicShape_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement Sender = sender as FrameworkElement;

            // Resetting the position to (0,0) is harmless because the next press records a fresh
            // position before any move uses it.
            mousePosition.X = mousePosition.Y = 0;
            isMouseCaptured = false;

            Sender.ReleaseMouseCapture();
            Sender.Cursor = null;
        }
        protected virtual void BasicShape_MouseMove(object sender, MouseEventArgs e)
        {
            FrameworkElement Sender = sender as FrameworkElement;
            
            // The delta is incremental: from the pointer at (100,50) to (104,47), a shape at Left
            // 20 and Top 30 moves to Left 24 and Top 27.
            double diffY = e.GetPosition(null).Y - mousePosition.Y; 
            double diffX = e.GetPosition(null).X - mousePosition.X;  
            
            double top = diffY + (double)Sender.GetValue(Canvas.TopProperty); 
            double left = diffX + (double)Sender.GetValue(Canvas.LeftProperty);
       
            Sender.SetValue(Canvas.TopProperty, top);
            Sender.SetValue(Canvas.LeftProperty, left);
    
            // Storing the pointer makes the next delta start here, so moves are not counted twice.
            mousePosition = e.GetPosition(null);            
        }

        /// <summary>
        /// The sender is a handle, and its alignments choose the edges that move. Bottom and Right
        /// change only the size. Top and Left shift the Canvas position and shrink the size by the
        /// same amount, which keeps the opposite edge still. Center and Stretch leave that axis
        /// alone, so an edge handle resizes along one axis only.
        /// </summary>
        protected virtual void Resize_MouseMove(object sender, MouseEventArgs e)
        {
            if (isMouseCaptured)
            {
                FrameworkElement Sender = sender as FrameworkElement;
                
                double diffY = e.GetPosition(null).Y - mousePosition.Y;   
                double diffX = e.GetPosition(null).X - mousePosition.X;

                switch (Sender.VerticalAlignment)
                {
                    case VerticalAlignment.Bottom:
                        {
                            // A shrink is clamped to MinHeight: with ActualHeight 40 and MinHeight
                            // 10, dragging up by 50 gives diffVer -30, and the height becomes 10.
                            double diffVer = Math.Max(diffY, this.MinHeight - this.ActualHeight); 
                            this.Height += diffVer;
                            break;
                        }
                    case VerticalAlignment.Top:
                        {
                            // With ActualHeight 40 and MinHeight 10, dragging down by 50 clamps to
                            // 30. Top rises by 30 and the height falls by 30, so the bottom edge
                            // stays put.
                            double diffVer = Math.Min(diffY, this.ActualHeight - this.MinHeight); 
                            this.SetValue(Canvas.TopProperty, (double)this.GetValue(Canvas.TopProperty) + diffVer);  
                            this.Height -= diffVer; 
                            break;
                        }
                }

                switch (Sender.HorizontalAlignment)
                {
                    case HorizontalAlignment.Left:
                        {
                            double diffHor = Math.Min(diffX, this.ActualWidth - this.MinWidth);
                            this.SetValue(Canvas.LeftProperty, (double)this.GetValue(Canvas.LeftProperty) + diffHor); 
                            this.Width -= diffHor;
                            break;
                        }
                    case HorizontalAlignment.Right:
                        {
                            double diffHor = Math.Max(diffX, this.MinWidth - this.ActualWidth); 
                            this.Width += diffHor;
                            break;
                        }
                }
                
                // The pointer is stored only while captured, so moves between drags are never
                // accumulated.
                mousePosition = e.GetPosition(null);
            }
        }

        protected void BasicShape_MouseEnter(object sender, MouseEventArgs e)
        {
            ShowControls();
        }
        protected void BasicShape_MouseLeave(object sender, MouseEventArgs e)
        {
            HideControls();
        }

        protected virtual void ShowControls()
        { }

        protected virtual void HideControls()
        { }

        /// <summary>
        /// The base returns an empty string; every shape overrides this with its own item text.
        /// </summary>
        internal virtual string GetAnnotation()
        {
            return "";
        }

        /// <summary>
        /// The attributes all shapes hold, in their constructors' order, as ParseAnnotation reads
        /// them.
        /// </summary>
        protected static string SharedAnnotation(bool visible, Color lineColor, Color fillColor,
                                                 LinePattern pattern, FillPattern fillPattern, double lineThickness)
        {
            // Only R, G and B are written, e.g. lineColor={255,0,0}. Page's ToColor reads back an
            // opaque colour, so alpha is not kept.
            return "visible=" + (visible ? "true" : "false")
                 + ", lineColor={" + lineColor.R + "," + lineColor.G + "," + lineColor.B + "}"
                 + ", fillColor={" + fillColor.R + "," + fillColor.G + "," + fillColor.B + "}"
                 + ", pattern=LinePattern." + pattern
                 + ", fillPattern=FillPattern." + fillPattern
                 + ", lineThickness=" + NumberAnnotation(lineThickness);
        }

        /// <summary>
        /// Rounded to 2 decimals in the invariant culture, so the decimal point is never a comma.
        /// </summary>
        protected static string NumberAnnotation(double value)
        {
            // For example, 10.456 becomes "10.46" and -94.8 becomes "-94.8".
            return Math.Round(value, 2).ToString(CultureInfo.InvariantCulture);
        }
    }
}
