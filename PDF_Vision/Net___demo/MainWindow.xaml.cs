/*
 * Runs a WPF window that offers three PDF jobs through the PdfVision library: rendering an HTML
 * file or URL to PDF, combining a list of images into one PDF, and merging a list of PDFs.
 * Clicking inside a group box checks that mode's radio button. The single action button then reads
 * the checked mode, validates the inputs and the output path, and starts the matching async
 * method. Each job runs as a thread-pool task, reports its outcome in txtStatus and opens the
 * result with the shell. The image and PDF lists are observable collections bound to list boxes
 * and edited by the add and delete buttons.
 */
using Microsoft.Win32;
using SautinSoft.PdfVision;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PDF_Vision.Net___demo
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        string _inputHtml, _outputPdf;

        /// <summary>
        /// The getter re-reads the text box every time, so the text box is the real source of the
        /// value and the field only mirrors the last read or set.
        /// </summary>
        public string OutputPdf { get { _outputPdf = txtOutputPdf.Text; return _outputPdf; } set { _outputPdf = value; txtOutputPdf.Text = _outputPdf; } }
        public string InputHtml { get { _inputHtml = txtInputHtml.Text; return _inputHtml; } set { _inputHtml = value; txtInputHtml.Text = _inputHtml; } }

        ObservableCollection<string> inputImages = new ObservableCollection<string>();
        ObservableCollection<string> inputPdfs = new ObservableCollection<string>();
        /// <summary>
        /// Resolved once against the process's current directory when the window is built. It is
        /// passed to the HTML converter as the Chromium location and checked for existence to
        /// choose the status text.
        /// </summary>
        public string ChromiumFolder { get; set; } = new DirectoryInfo("Local Chromium").FullName;

        public MainWindow()
        {
            InitializeComponent();

            // Preview events tunnel down from the window, so the group box sees a left-button
            // release on any child control, even one that handles the click itself.
            grpHtmlToPdf.AddHandler(PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler(MouseButtonGroupClick));
            grpImagesToPdf.AddHandler(PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler(MouseButtonGroupClick));
            grpMergePdf.AddHandler(PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler(MouseButtonGroupClick));

            // Binding the collections lets the add and delete handlers change only the collections
            // while the list boxes update themselves.
            lstImages.ItemsSource = inputImages;
            lstPdfsToMerge.ItemsSource = inputPdfs;
        }

        private void MouseButtonGroupClick(object sender, MouseButtonEventArgs e)
        {
            if (sender != null && sender is GroupBox)
            {
                var gb = sender as GroupBox;
                // The sender is the group box the handler was attached to; it is matched by Name,
                // and the button caption follows the chosen mode.
                if (gb.Name == grpHtmlToPdf.Name)
                {
                    rbHtmlToPdf.IsChecked = true;
                    btnConvertToPdf.Content = "Convert to PDF";
                }
                else if (gb.Name == grpImagesToPdf.Name)
                {
                    rbImagesToPdf.IsChecked = true;
                    btnConvertToPdf.Content = "Convert to PDF";
                }
                else if (gb.Name == grpMergePdf.Name)
                {
                    rbMergePdf.IsChecked = true;
                    btnConvertToPdf.Content = "Merge PDF";
                }
            }
        }

        private void btnAddImage_Click(object sender, RoutedEventArgs e)
        {

            var dlg = new Microsoft.Win32.OpenFileDialog() { FileName = "", DefaultExt = ".jpg", Filter = "Images (*.jpg;*.png;*.tif;*.tiff;*.bmp)|*.jpg;*.png;*.tif;*.tiff;*.bmp", Multiselect = true };
            if (dlg.ShowDialog().GetValueOrDefault())
            {
                foreach (string file in dlg.FileNames)
                {
                    inputImages.Add(file);
                }
            }
        }

        private void btnDelImage_Click(object sender, RoutedEventArgs e)
        {
            if (lstImages.SelectedItems.Count > 0)
            {
                // Removing a path from the bound collection also drops it from the list box
                // selection, so the loop ends once every selected path is gone.
                while (lstImages.SelectedItems.Count > 0)
                    inputImages.Remove((string)lstImages.SelectedItems[0]);
            }
            else if (inputImages.Count > 0)
            {
                // With nothing selected, the most recently added image is removed; an empty list
                // is left alone.
                inputImages.RemoveAt(inputImages.Count - 1);
            }


        }

        private void btnConvertToPdf_Click(object sender, RoutedEventArgs e)
        {
            // Make HTML to PDF

            if (rbHtmlToPdf.IsChecked.Value == true)
            {
                // A null or empty input stops here, before the output path is checked.
                if (!string.IsNullOrEmpty(InputHtml) == false)
                {
                    MessageBox.Show("Please specify and input HTML file or URL to convert to PDF!", "Please fill the all fields.");
                    return;
                }
                if (!CheckOutputPdfPath()) return;
                // ConvertHtmlToPdf is async void and returns at its first await, so the status
                // lines below run while the conversion is in progress. Its final message replaces
                // them later, because the continuation is posted back to the UI thread after this
                // handler ends.
                ConvertHtmlToPdf(InputHtml, OutputPdf);
                string chromiumFolder = ChromiumFolder;
                // A missing Chromium folder is treated as a first run and gets the longer wait
                // message.
                if (!Directory.Exists(chromiumFolder)) txtStatus.Text = "Please wait, the first conversion takes time (downloading Chromium) ..."; else txtStatus.Text = "Converting ...";
            }
            // Make Images to PDF
            else if (rbImagesToPdf.IsChecked.Value == true)
            {
                if (inputImages.Count <= 0)
                {
                    MessageBox.Show("Please add images to convert to PDF!", "Please fill the all fields.");
                    return;
                }
                if (!CheckOutputPdfPath()) return;
                // ToArray takes a snapshot of the list, so edits made during the conversion don't
                // reach the background task.
                ConvertImagesToPdf(inputImages.ToArray(), OutputPdf);
                txtStatus.Text = "Converting ...";
            }
            // Make Merge PDFs
            else if (rbMergePdf.IsChecked.Value == true)
            {
                if (inputPdfs.Count <= 0)
                {
                    MessageBox.Show("Please at least one PDF file to merge!", "Please fill the all fields.");
                    return;
                }
                if (!CheckOutputPdfPath()) return;
                MergePdfs(inputPdfs.ToArray(), OutputPdf);
                txtStatus.Text = "Merging ...";
            }
        }

        private async void ConvertHtmlToPdf(string inpFile, string outFile)
        {
            PdfVision pdfVision = new PdfVision();
            string message = "Converted successfully!";
            HtmlToPdfOptions options = new HtmlToPdfOptions();
            options.ChromiumBaseDirectory = ChromiumFolder;

            try
            {
                // The blocking conversion runs on the thread pool to keep the window responsive.
                // Afterwards execution resumes on the UI thread, so txtStatus can be set directly.
                await Task.Run(() => pdfVision.ConvertHtmlToPdf(inpFile, outFile, options));
                ProcessStartInfo processStartInfo = new ProcessStartInfo
                {
                    FileName = outFile,
                    UseShellExecute = true
                };
                // Opening the output with the shell is inside the try, so a failure to launch a
                // viewer is reported as a failed conversion even when the PDF was written.
                Process.Start(processStartInfo);
            }
            catch
            {
                message = "Converting failed! Please contact at: support@vendor.example.";
            }

            txtStatus.Text = message;
        }
        private async void ConvertImagesToPdf(string[] inpFiles, string outFile)
        {
            PdfVision pdfVision = new PdfVision();
            string message = "Converted successfully!";

            try
            {
                // This follows the same flow as the HTML path. All images go into one output PDF,
                // and any exception from converting or opening turns into the failure message.
                await Task.Run(() => pdfVision.ConvertImageToPdf(inpFiles, outFile));
                ProcessStartInfo processStartInfo = new ProcessStartInfo
                {
                    FileName = outFile,
                    UseShellExecute = true
                };
                Process.Start(processStartInfo);
            }
            catch
            {
                message = "Converting failed! Please contact at: support@vendor.example.";
            }

            txtStatus.Text = message;
        }
        private async void MergePdfs(string[] inpFiles, string outFile)
        {
            PdfVision pdfVision = new PdfVision();
            int result;
            try
            {
                // MergePdf reports known outcomes through an integer return value, and that value
                // drives the status text below.
                result = await Task.Run(() => pdfVision.MergePdf(inpFiles, outFile));
            }
            catch
            {
                // A merge that throws is reported like one that fails.
                result = 3;
            }

            string message = "Merged successfully!";

            // Codes 1, 2 and 3 each get their own message; any other code keeps the success text.
            if (result == 3) message = "Merging failed! Please contact at: support@vendor.example.";
            else if (result == 1) message = "Can't load the input PDF files.";
            else if (result == 2) message = "Can't create the output PDF.";

            txtStatus.Text = message;

            // Only codes 0 and 4 open the merged file. Other codes outside 1 to 3 show the success
            // text without opening anything.
            if (result == 0 || result == 4)
            {
                ProcessStartInfo processStartInfo = new ProcessStartInfo
                {
                    FileName = outFile,
                    UseShellExecute = true
                };
                // The merge succeeded, so a missing viewer leaves the status as it is.
                try
                {
                    Process.Start(processStartInfo);
                }
                catch
                {
                }
            }
        }
        private bool CheckOutputPdfPath()
        {
            // Shows a message box and returns false when the output path is null or empty;
            // otherwise returns true without checking that the folder exists.
            if (!string.IsNullOrEmpty(OutputPdf) == false)
            {
                MessageBox.Show("Please specify the path for output PDF document!", "Output PDF is empty.");
                return false;
            }
            else
                return true;
        }

        private void btnBrowseOutputPdf_Click(object sender, RoutedEventArgs e)
        {
            // An open dialog with CheckFileExists turned off works as a save picker, so the user
            // can type a new file name; Result is the suggested name.
            var dlg = new Microsoft.Win32.OpenFileDialog()
            { CheckFileExists = false, FileName = "Result", DefaultExt = ".pdf", Filter = "PDF documents (*.pdf)|*.pdf", Multiselect = false };
            if (dlg.ShowDialog().GetValueOrDefault())
            {
                OutputPdf = dlg.FileName;
            }
        }

        private void hplOrder_Click(object sender, RoutedEventArgs e)
        {
            var url = "https://www.vendor.example/products/order.php";
            ProcessStartInfo processStartInfo = new ProcessStartInfo
            {
                FileName = url,
                UseShellExecute = true
            };
            // UseShellExecute hands the address to the shell, which opens it in the default
            // browser.
            Process.Start(processStartInfo);
        }

        private void BtnAddPdf_Click(object sender, RoutedEventArgs e)
        {
            // Paths are appended in selection order, and the array later passed to MergePdf
            // follows the list order.
            var dlg = new OpenFileDialog() { FileName = "", DefaultExt = ".pdf", Filter = "PDF (*.pdf)|*.pdf", Multiselect = true };
            if (dlg.ShowDialog().GetValueOrDefault())
            {
                foreach (string file in dlg.FileNames)
                {
                    inputPdfs.Add(file);
                }
            }
        }
        private void BtnDelPsd_Click(object sender, RoutedEventArgs e)
        {
            if (lstPdfsToMerge.SelectedItems.Count > 0)
            {
                // As with images, removing selected paths shrinks the selection until the loop
                // stops; with no selection, the last path is removed.
                while (lstPdfsToMerge.SelectedItems.Count > 0)
                    inputPdfs.Remove((string)lstPdfsToMerge.SelectedItems[0]);
            }
            else if (inputPdfs.Count > 0)
            {
                inputPdfs.RemoveAt(inputPdfs.Count - 1);
            }
        }

        private void btnBrowseHtml_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new OpenFileDialog() { DefaultExt = ".html", Filter = "HTML documents (*.html; *.htm)|*.html;*.htm", Multiselect = false };
            if (dlg.ShowDialog().GetValueOrDefault())
            {
                // The dialog only yields local files; a URL has to be typed into the text box.
                InputHtml = dlg.FileName;
            }
        }
    }
}
