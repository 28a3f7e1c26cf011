/*
 * Builds a custom template from 20 picture slots laid out in a grid four columns wide. Clicking an
 * empty slot opens a multi-select file dialog. Clicking a filled slot opens its context menu,
 * which offers crop, rotate and change. Chosen files are loaded and shrunk on a BackgroundWorker
 * into a staging list. That list is moved into rows on the UI thread: multi-select batches fill
 * slots one after another from lastFilledPicture, while a change replaces only the clicked slot.
 * Once 20 slots have been filled the save button is shown. Saving writes every slot as a JPEG into
 * a new GUID folder, registers the template in the installed-templates XML, renders a thumbnail
 * and adds the template to the installed list.
 */
using System.Windows.Controls;
using PhantomUI.ViewModels;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
using System;
using System.Windows;
using System.Windows.Resources;
using System.Drawing.Imaging;
using System.Windows.Media;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Xml.Linq;
using PhantomUI.Controls;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PhantomUI.Helpers;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.Controls;



namespace PhantomUI.Pages
{
	/// <summary>
	/// Interaction logic for PageCustomTemplate.xaml
	/// </summary>
	public partial class PageCustomTemplate : Page, INotifyPropertyChanged
	{
        /// <summary>
        /// Button of the slot clicked last; the crop, rotate and change handlers read their slot
        /// from its DataContext.
        /// </summary>
        private Button clickedButton;
        /// <summary>
        /// Slot index in rows, computed as Column + 4 * Row, so it runs from 0 to 19.
        /// </summary>
        int lastClickedButtonIndex = 0;
        private bool saveButtonVisibility = false;
        /// <summary>
        /// Next slot a multi-select batch fills; it only grows, and reaching 20 shows the save
        /// button.
        /// </summary>
        private int lastFilledPicture = 0;
        /// <summary>
        /// Holds the 20 slots in row-major order, so slot index = Row * 4 + Column.
        /// </summary>
        ObservableCollection<CustomImageViewModel> rows = new ObservableCollection<CustomImageViewModel>();
       
        private void SelectAndProcessImage(CustomImageViewModel displayedItem)
        {
            var dialog = new System.Windows.Forms.OpenFileDialog();
            // Set by the caller: true for an empty slot and false for Change, where only one file
            // can be picked.
            dialog.Multiselect = multiSelect;
            dialog.Title = "Select a picture";
            dialog.Filter =
                "All supported graphics|*.jpg;*.jpeg;*.png|" +
                "JPEG (*.jpg;*.jpeg)|*.jpg;*.jpeg|" +
                "Portable Network Graphic (*.png)|*.png";

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string[] files = dialog.FileNames;
                int count = files.Length;
                // Only multi-select batches are capped, so the filled total never passes 20; with
                // 17 filled and 5 files picked, count becomes 3 and the last two files are
                // ignored.
                if (multiSelect && FilledImagesCount + count > 20)
                {
                    count = 20 - FilledImagesCount;
                }

                // Element order must match the casts in updateWorker_DoWork. The batch carries its
                // own mode, slot and staging list, which the worker fills and which is moved into
                // rows on the UI thread, so a batch started while this one loads changes none of them.
                object[] info = new object[5] { files, count, multiSelect, lastClickedButtonIndex, new Collection<CustomImageViewModel>() };
                // A new worker for each batch, so batches never share worker state.
                BackgroundWorker updateWorker = new BackgroundWorker();
                updateWorker.DoWork += updateWorker_DoWork;
                updateWorker.RunWorkerCompleted += updateWorker_RunWorkerCompleted;
                // Hidden again by the completed handler on both the success path and the error
                // path.
                progressBar.Visibility = Visibility.Visible;
                updateWorker.RunWorkerAsync(info);
            }
        }

        private void updateWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            object[] arg = (object[])e.Argument;
            string[] files = (string[])arg[0];
            int count = (int)arg[1];
            bool multiSelect = (bool)arg[2];
            int lastClickedButtonIndex = (int)arg[3];
            Collection<CustomImageViewModel> newrows = (Collection<CustomImageViewModel>)arg[4];
            // Returns the whole argument array so the completed handler gets the mode, the slot
            // and the filled staging list.
            e.Result = arg;

            for (int i = 0; i < count; i++)
            {
                // A file that cannot be read throws here; that ends DoWork, and the exception
                // reaches the completed handler as e.Error.
                System.Drawing.Image image = System.Drawing.Image.FromFile(files[i]);
                BitmapSource bitmapSource = ImageHelper.ResizeToFit(image, 150, 150);
                image.Dispose();

                int row, column;
                if (multiSelect)
                {
                    // Multi-select places pictures after the filled ones; with lastFilledPicture 6
                    // and i = 1 the index is 7, giving row 1, column 3.
                    row = (lastFilledPicture + i) / 4;
                    column = (lastFilledPicture + i) % 4;
                }
                else
                {
                    // Single mode targets the clicked slot; index 9 gives row 2, column 1.
                    row = lastClickedButtonIndex / 4;
                    column = lastClickedButtonIndex % 4;
                }

                newrows.Add(
                    new CustomImageViewModel
                    {
                        InMemoryBitmap = bitmapSource,
                        Row = row,
                        Column = column,
                        IsImageLoaded = true,
                        OrigImagePath = files[i]
                    }
                );
            }
        }

        private void updateWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A picture that could not be loaded stops the batch: none of it is placed.
            if (e.Error != null)
            {
                progressBar.Visibility = Visibility.Hidden;
                var window = Application.Current.MainWindow as MetroWindow;
                window.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Theme;
                window.ShowMessageAsync("Error", e.Error.Message);
                return;
            }
            object[] arg = (object[])e.Result;
            bool multiSelect = (bool)arg[2];
            int lastClickedButtonIndex = (int)arg[3];
            Collection<CustomImageViewModel> newrows = (Collection<CustomImageViewModel>)arg[4];
            // Runs on the UI thread, which is why the staged items are copied into the bound
            // collection here rather than in DoWork.
            for (int i = 0; i < newrows.Count; i++)
            {
                if (multiSelect)
                {
                    // Replacing an element of the ObservableCollection lets the bound grid redraw
                    // just that slot.
                    rows[lastFilledPicture] = newrows[i];
                    lastFilledPicture++;
                    FilledImagesCount++;
                    continue;
                }
                // Change mode overwrites the clicked slot and leaves lastFilledPicture and
                // FilledImagesCount unchanged.
                rows[lastClickedButtonIndex] = newrows[i];
            }
            // Nothing shown sets the button back to hidden, so once shown it stays visible.
            if(lastFilledPicture >= 20)
            {
                ButtonVisibility = true;
            }
            // Empties the batch's staging list, whose items are now in rows.
            newrows.Clear();
            progressBar.Visibility = Visibility.Hidden;
        }


        public PageCustomTemplate()
        {
            InitializeComponent();

            // Binds the page's own properties, such as ButtonVisibility, to its XAML.
            DataContext = this;

            // One plus bitmap is shared by every empty slot.
            BitmapSource plusBitmap = new BitmapImage(new Uri("pack://application:,,,/Resources/plus.png"));
            for (int i = 0; i < 20; i++)
            {
                rows.Add(new CustomImageViewModel
                {
                    Row = i / 4,
                    Column = i % 4,
                    InMemoryBitmap = plusBitmap,
                    Rotation = 0,
                    IsImageLoaded = false,
                });
            }
            // The grid shows rows directly, so replacing an element in rows updates its slot on
            // screen.
            myItemsUser.ItemsSource = rows;
        }
        

        private void Add_Picture(object sender, RoutedEventArgs e)
        {
            
            clickedButton = sender as Button;
            CustomImageViewModel displayedItem = clickedButton.DataContext as CustomImageViewModel;
            // Recorded before branching, so a later context-menu action or Change knows which slot
            // to act on.
            lastClickedButtonIndex = displayedItem.Column + 4 * displayedItem.Row;
            // An empty slot starts a multi-select batch; where it is filled depends on
            // lastFilledPicture, not on which empty slot was clicked.
            if (!displayedItem.IsImageLoaded)
            {
                multiSelect = true;
                SelectAndProcessImage(displayedItem);
                return;
            }

            clickedButton.ContextMenu.IsOpen = true;
        }
        private bool multiSelect = false;
        /// <summary>
        /// Counted only by multi-select placements and used to cap batch sizes at 20 in total.
        /// </summary>
        private int FilledImagesCount { get; set; }
        public bool ButtonVisibility
        {
            get
            {
                return saveButtonVisibility;
            }
            set
            {
                saveButtonVisibility = value;
                OnPropertyChanged("ButtonVisibility");
            }
        }
        private bool isRendering = false;
        public bool IsRendering
        {
            get
            {
                return isRendering;
            }
            set
            {
                isRendering = value;
                OnPropertyChanged("IsRendering");
            }
        }


        private void Save_Custom_Template(object sender, RoutedEventArgs e)
        {
            string title = "Save your template";
            string message = "Enter Template name:";
            DialogAndSaveTemplate(title, message);

        }

        public async void ShowCompletedSaveMsg(string title, string msg)
        {
            var window = Application.Current.MainWindow as MetroWindow;
            window.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Theme;
            await window.ShowMessageAsync(title, msg);
        }

        public async void DialogAndSaveTemplate(string title, string message)
        {
            var window = Application.Current.MainWindow as MetroWindow;
           
            window.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Theme;
            // Null when the user cancels the input dialog, in which case nothing is saved.
            string templateName = await window.ShowInputAsync(title, message);
            if (templateName != null)
            {
                // The GUID names the template folder, its picture files and its XML id.
                String guid = Guid.NewGuid().ToString();
                string _templateLocalPath = Constants.TEMPLATES_FOLDER + "\\" + guid;
                try
                {
                    Directory.CreateDirectory(_templateLocalPath);

                    for (int i = 0; i < rows.Count; i++)
                    {
                        // The {0:00} format pads to two digits, so slot 0 is written as
                        // guid_01.jpg and slot 19 as guid_20.jpg.
                        string _path = _templateLocalPath + "//" + guid + string.Format("_{0:00}", i + 1) + ".jpg";
                        using (FileStream stream = new FileStream(_path, FileMode.Create))
                        {
                            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                            encoder.QualityLevel = 100;
                            // Encodes each slot's current bitmap, so any crops and rotations are
                            // included in the saved files.
                            encoder.Frames.Add(BitmapFrame.Create(rows[i].InMemoryBitmap));
                            encoder.Save(stream);

                        }
                    }

                    string xmlLocalPath = Constants.INSTALLED_TEMPLATES_XML_PATH;
                    // Appends a template element holding the id and the name under the
                    // phantomStore root, then writes the file back.
                    XDocument xDoc = XDocument.Load(xmlLocalPath);
                    XElement ele = xDoc.Element("phantomStore");
                    ele.Add(
                        new XElement("template",
                        new XElement("id", guid),
                        new XElement("name", templateName)));
                    xDoc.Save(xmlLocalPath);


                    //Thumbnail Rendering
                    string _thumbPath = _templateLocalPath + "//" + guid + "_thumb.jpg";

                    DirectoryInfo sourceImagePaths = new DirectoryInfo(_templateLocalPath);

                    // The thumbnail is built from the files just written to the folder, so it must
                    // come after the JPEG loop.
                    List<System.Drawing.Image> listTotal = CreateThumbnail.GetRoundedPictures(sourceImagePaths);

                    CreateThumbnail.CombineImages(listTotal, _thumbPath);


                    TemplateViewModel model = new TemplateViewModel();
                    model.Category = "installed";
                    model.Id = guid;
                    model.Name = templateName;
                    model.IsTmpInstalled = true;
                    // The first slot's picture serves as the template's main image.
                    model.ImagePath = _templateLocalPath + "//" + guid + "_01.jpg";
                    model.ThumbPath = _thumbPath;

                    // Adds the template to the installed list without reloading the XML.
                    TemplateInitVewModel.allInstalled.Add(model);
                }
                catch (Exception ex)
                {
                    // Any failure shows the message and returns without navigating; files and XML
                    // changes already written stay in place.
                    window.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Theme;
                    window.ShowMessageAsync("Error", ex.Message);
                    return;
                }

                // Reached only on success; the message is not awaited, so navigation starts right
                // away.
                ShowCompletedSaveMsg("Template Saved", "Your template was saved succefully");
                NavigationHelper.Instance.Navigate("/Pages/PageTemplateStore.xaml", restorePoint: true);
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // The null check skips raising the event when no binding is listening.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));

            }
        }


        private void CropPicture_Click(object sender, RoutedEventArgs e)
        {


            // Acts on the slot whose button last opened the context menu.
            var displayedItem = clickedButton.DataContext as CustomImageViewModel;

            var cropWindow = new PhantomUI.Crop.CropWindow(displayedItem, displayedItem.CurrentCropRect);

            var result = cropWindow.ShowDialog();
            // GetValueOrDefault is true only when the value is present and true, so this passes
            // only when the crop dialog is accepted.
            if (result.GetValueOrDefault() && result.HasValue)
            {
                // Replaces the bitmap on the existing item, with no new item placed in rows.
                displayedItem.InMemoryBitmap = cropWindow.CroppedImage;
            }
        }

        private void RotatePicture_Click(object sender, RoutedEventArgs e)
        {
            if (clickedButton != null)
            {
                var displayedItem = clickedButton.DataContext as CustomImageViewModel;

                // Wraps the current bitmap turned 90 degrees clockwise, which keeps earlier crops
                // and rotations.
                TransformedBitmap tb = new TransformedBitmap();
                tb.BeginInit();
                tb.Source = displayedItem.InMemoryBitmap;
                RotateTransform transform = new RotateTransform(90);
                tb.Transform = transform;
                tb.EndInit();

                var newItem = new CustomImageViewModel
                {
                    InMemoryBitmap = tb,
                    Row = displayedItem.Row,
                    Column = displayedItem.Column,
                    IsImageLoaded = true,
                    Rotation = displayedItem.Rotation,
                    CurrentCropRect = displayedItem.CurrentCropRect,
                    OrigImagePath = displayedItem.OrigImagePath
                };

                // Keeps the stored angle within 0 to 359; rotating a 270-degree picture gives 0.
                newItem.Rotation = (newItem.Rotation + 90) % 360;


                // Uses the index recorded when this slot's button was clicked; replacing the item
                // makes the grid show the rotated copy.
                rows[lastClickedButtonIndex] = newItem;


            }
        }

        private void ChangePicture_Click(object sender, RoutedEventArgs e)
        {
            if (clickedButton != null)
            {
                CustomImageViewModel displayedItem = clickedButton.DataContext as CustomImageViewModel;
                // Single mode allows one file and replaces only this slot, so the filled count is
                // unchanged.
                multiSelect = false;
                SelectAndProcessImage(displayedItem);

            }
        }
    }
}
