/*
 * Makes ink strokes reveal an image instead of a solid colour. Setting Source installs an
 * ImageRenderer, which paints the live stroke geometry with a frozen image brush while the pen
 * moves. When a stroke is collected, the canvas replaces it with an ImageStroke that paints with
 * the same brush, so live and finished strokes look alike. Source must be set before drawing;
 * without it, collected strokes are replaced by plain copies.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Input.StylusPlugIns;

namespace ixroto
{
    /// <summary>
    /// 用图片设置的inkcanvas: 
    /// inkcanvas.Source = MyImage;
    /// </summary>
    public class ImageInkCanvas : InkCanvas
    {
        ImageSource imageSource;
        public ImageSource Source
        {
            set
            {
                this.imageSource = value;

                // The renderer is replaced on every set and takes the canvas's current default
                // drawing attributes, so live strokes keep the pen size and shape.
                DynamicRenderer = new ImageRenderer(imageSource)
                {
                    DrawingAttributes = DefaultDrawingAttributes,
                };
            }
        }

        protected override void OnStrokeCollected(InkCanvasStrokeCollectedEventArgs e)
        {
            base.OnStrokeCollected(e);
            var points = e.Stroke.StylusPoints.Clone();

            Stroke imageStroke;

            // The cast in the else branch assumes DynamicRenderer is still the ImageRenderer
            // installed by Source.
            if (imageSource == null)
            {
                imageStroke = new Stroke(points, e.Stroke.DrawingAttributes);
            }
            else
                imageStroke = new ImageStroke(points, e.Stroke.DrawingAttributes, (ImageRenderer)DynamicRenderer);


            // Swapping the collected stroke for the new one makes the stored ink draw with the
            // image brush.
            Strokes.Remove(e.Stroke);
            Strokes.Add(imageStroke);
        }

    }

    public class ImageStroke : Stroke
    {
        ImageBrush myImageBrush;

        public ImageStroke(StylusPointCollection points, DrawingAttributes da, ImageRenderer imageRender)
            : base(points, da)
        {
            myImageBrush = imageRender.renderImageBrush;
        }
        protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
        {
            var geometry = this.GetGeometry(drawingAttributes);
            // The stroke's colour is ignored: its outline geometry is filled with the image brush
            // and no pen is drawn.
            drawingContext.DrawGeometry(myImageBrush, null, geometry);
        }
    }

    public class ImageRenderer : DynamicRenderer
    {
        public ImageBrush renderImageBrush;

        public ImageRenderer(ImageSource imageSource)
        {
            renderImageBrush = CreateImageBrush(imageSource);
        }

        private ImageBrush CreateImageBrush(ImageSource imageSource)
        {
            ImageBrush imageBrush = new ImageBrush(imageSource);
            // No stretch, top-left alignment and an absolute viewport from (0,0) pin the image at
            // natural size to canvas coordinates, so a stroke shows the part of the image lying
            // under it.
            imageBrush.TileMode = TileMode.None;
            imageBrush.Stretch = Stretch.None;
            imageBrush.AlignmentX = AlignmentX.Left;
            imageBrush.AlignmentY = AlignmentY.Top;
            imageBrush.ViewportUnits = BrushMappingMode.Absolute;
            imageBrush.Viewport = new Rect(0, 0, Double.PositiveInfinity,
                Double.PositiveInfinity);
            // Freezing is needed because DynamicRenderer draws on a separate rendering thread, and
            // only frozen brushes can be shared across threads.
            imageBrush.Freeze();
            return imageBrush;
        }

        protected override void OnDraw(System.Windows.Media.DrawingContext drawingContext, System.Windows.Input.StylusPointCollection stylusPoints, Geometry geometry, Brush fillBrush)
        {
            drawingContext.DrawGeometry(renderImageBrush, null, geometry);
        }

    }

}
