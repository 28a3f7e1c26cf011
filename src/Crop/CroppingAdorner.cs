using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace PhantomUI.Crop
{
	/// <summary>
	/// A square crop frame over a picture: dragging inside it moves it, the thumb at its lower
	/// right corner resizes it, and it always stays square and inside the picture.
	/// </summary>
	public class CroppingAdorner : Adorner
	{
		private const double MinSize = 20;

		private Rect _rect;
		private Point _dragStart;
		private readonly Thumb _thumb = new Thumb { Width = 12, Height = 12, Cursor = Cursors.SizeNWSE };
		private readonly VisualCollection _visuals;

		public CroppingAdorner(UIElement adornedElement, Rect rect)
			: base(adornedElement)
		{
			_rect = rect;
			_visuals = new VisualCollection(this) { _thumb };
			_thumb.DragDelta += Thumb_DragDelta;
		}

		/// <summary>
		/// The framed part of the picture, at the picture's own resolution.
		/// </summary>
		public BitmapSource BpsCrop()
		{
			var source = (BitmapSource)((Image)AdornedElement).Source;
			double scaleX = source.PixelWidth / AdornedElement.RenderSize.Width;
			double scaleY = source.PixelHeight / AdornedElement.RenderSize.Height;
			return new CroppedBitmap(source, new Int32Rect(
				(int)(_rect.X * scaleX), (int)(_rect.Y * scaleY), (int)(_rect.Width * scaleX), (int)(_rect.Height * scaleY)));
		}

		protected override int VisualChildrenCount
		{
			get { return _visuals.Count; }
		}

		protected override Visual GetVisualChild(int index)
		{
			return _visuals[index];
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			_thumb.Arrange(new Rect(_rect.Right - _thumb.Width / 2, _rect.Bottom - _thumb.Height / 2, _thumb.Width, _thumb.Height));
			return finalSize;
		}

		/// <summary>
		/// Shades the picture outside the frame and outlines the frame; the frame is filled with a
		/// transparent brush so that it takes the mouse.
		/// </summary>
		protected override void OnRender(DrawingContext drawingContext)
		{
			var outside = new CombinedGeometry(GeometryCombineMode.Exclude,
				new RectangleGeometry(new Rect(AdornedElement.RenderSize)), new RectangleGeometry(_rect));
			drawingContext.DrawGeometry(new SolidColorBrush(Color.FromArgb(128, 0, 0, 0)), null, outside);
			drawingContext.DrawRectangle(Brushes.Transparent, new Pen(Brushes.White, 2), _rect);
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			_dragStart = e.GetPosition(this);
			if (_rect.Contains(_dragStart))
				CaptureMouse();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!IsMouseCaptured)
				return;
			Point position = e.GetPosition(this);
			Size bounds = AdornedElement.RenderSize;
			_rect.X = Math.Max(0, Math.Min(bounds.Width - _rect.Width, _rect.X + position.X - _dragStart.X));
			_rect.Y = Math.Max(0, Math.Min(bounds.Height - _rect.Height, _rect.Y + position.Y - _dragStart.Y));
			_dragStart = position;
			Refresh();
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			ReleaseMouseCapture();
		}

		private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			Size bounds = AdornedElement.RenderSize;
			double size = _rect.Width + (e.HorizontalChange + e.VerticalChange) / 2;
			size = Math.Min(size, Math.Min(bounds.Width - _rect.X, bounds.Height - _rect.Y));
			size = Math.Max(size, MinSize);
			_rect.Width = size;
			_rect.Height = size;
			Refresh();
		}

		private void Refresh()
		{
			InvalidateArrange();
			InvalidateVisual();
		}
	}
}
