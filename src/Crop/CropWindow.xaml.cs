/*
 * Shows a photo in a dialog, rotated when the view model carries a rotation, and lays a square
 * cropping adorner over it once the window has loaded. The Crop button takes the adorner's cropped
 * bitmap into CroppedImage and closes with DialogResult true. The Cancel button closes with false.
 * Callers should read CroppedImage only after ShowDialog returns true.
 */
using System.Collections.Generic;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using PhantomUI.ViewModels;
using PhantomUI.Helpers;
using System;

namespace PhantomUI.Crop
{
	public partial class CropWindow : MetroWindow
	{
		#region Members
		private const string croppedImageTempDir = Constants.DATA_FOLDER;
		public static List<string> tempFilesToDelete = new List<string>();

		private CroppingAdorner _croppingAdorner;
		private BitmapSource _croppedImage;
		private CustomImageViewModel _dataItem;
		private bool _selecting = false;
		#endregion Members

		#region Constructors
		public CropWindow()
		{
			InitializeComponent();
			// The adorner is built on Loaded, not in the constructor, because its default
			// rectangle comes from ActualWidth and ActualHeight, which stay zero until layout has
			// run.
			Loaded += CropWindow_Loaded;
		}

		public CropWindow(CustomImageViewModel dataItem, Rect currentCrop)
			: this()
		{
			_dataItem = dataItem;

			// load the bitmap, along with any rotation
			if (_dataItem.Rotation != 0)
			{
				// A TransformedBitmap only takes Source and Transform between BeginInit and
				// EndInit, so the order of these steps matters.
				var tf = new TransformedBitmap();
				tf.BeginInit();
				tf.Source = new BitmapImage(new Uri(_dataItem.OrigImagePath));
				var rt = new RotateTransform(_dataItem.Rotation);
				tf.Transform = rt;
				tf.EndInit();

				displayedImage.Source = tf;
			}
			else
				displayedImage.Source = new BitmapImage(new Uri(_dataItem.OrigImagePath));
		}
		#endregion Constructors

		#region Properties
		public System.Windows.Media.Imaging.BitmapSource CroppedImage
		{
			get { return _croppedImage; }
		}
		#endregion Properties

		#region EventHandlers
		private void CropWindow_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{
			AddCropToElement(displayedImage);
		}
		#endregion EventHandlers

		#region Private Methods
		/// <summary>
		/// Centres a square of 60% of the shorter side, e.g. a 500x300 element gives min(300, 180)
		/// = 180 and a rectangle at (160, 60).
		/// </summary>
		private void AddCropToElement(FrameworkElement fel)
		{
			// get a square of 60% of the smallest dimension
			var cropSize = Math.Min(fel.ActualWidth * 0.6, fel.ActualHeight * 0.6);

			// calculate the initial crop rect based on the target selection.
			var defaultRect = new Rect(
				(fel.ActualWidth - cropSize) / 2,
				(fel.ActualHeight - cropSize) / 2,
				cropSize,
				cropSize);

			AdornerLayer layer = AdornerLayer.GetAdornerLayer(fel);
			_croppingAdorner = new CroppingAdorner(fel, defaultRect);
			layer.Add(_croppingAdorner);
		}

		private void Button_Cancel_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			DialogResult = false;
			Close();
		}

		private void Button_Crop_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			// CroppedImage stays null unless this path runs.
			_croppedImage = _croppingAdorner.BpsCrop();
			DialogResult = true;
			Close();
		}
		#endregion Private Methods
	}
}
