/*
 * A WPF window that compares two files byte by byte, after the user drops one file onto each of
 * two images and clicks a button. The drop handlers store the paths in file1n and file2n, which
 * Grid_Loaded first sets to empty. CompareButton_Click checks both paths, calls FileCompare and
 * shows the result or the error in a message box. A tray icon offers Restore and Exit. Closing the
 * window hides it unless AppRun was set to true first.
 */
namespace CompareFilev2 
{
    using System;
    using System.Windows;
    using System.IO;
    using System.Windows.Input;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;
    using Microsoft.Win32;
    using System.Windows.Controls.Primitives;
    using System.ComponentModel;
    
    /// <summary>
    /// Interaction logic for CompareFiles.xaml
    /// </summary>
    public partial class CompareFiles : Window
    {
        /// <summary>
        /// Holds the path from the first drop target. CompareButton_Click treats an empty value as
        /// no file chosen.
        /// </summary>
        private string file1n;
        private string file2n;

        private System.Windows.Forms.NotifyIcon AJTrayNotify;
        private System.Windows.Forms.ContextMenuStrip TrayMenu;
        private System.Windows.Forms.ToolStripMenuItem MenuExit;
        private System.Windows.Forms.ToolStripMenuItem MenuRestore;

        /// <summary>
        /// While false, Window_Closing cancels every close and hides the window instead. Only
        /// MenuExit_Click and ExitButton_Click set it to true.
        /// </summary>
        private bool AppRun = false;        
        
        public CompareFiles()
        {
            InitializeComponent();


            //TO KEEP APP RUNNING AND IN TRAY//

            AJTrayNotify = new System.Windows.Forms.NotifyIcon();
            // The icon file name is relative, so it is resolved against the working directory, not
            // the program's folder.
            AJTrayNotify.Icon = new System.Drawing.Icon("IxreVia.ico");
            AJTrayNotify.Visible = true;
            TrayMenu = new System.Windows.Forms.ContextMenuStrip();

            MenuRestore = new System.Windows.Forms.ToolStripMenuItem();
           
            MenuRestore.Text = "&Restore";
           MenuRestore.Click += new EventHandler(MenuRestore_Click);
           TrayMenu.Items.Add(MenuRestore);


           MenuExit = new System.Windows.Forms.ToolStripMenuItem();
           MenuExit.Text = "E&xit";
           MenuExit.Click += new EventHandler(MenuExit_Click);
            TrayMenu.Items.Add(MenuExit);

            // Right-clicking the tray icon opens this menu, which is the only way back to the
            // window after it has been hidden.
            AJTrayNotify.ContextMenuStrip = TrayMenu;
            //TO KEEP APP RUNNING AND IN TRAY//
        }
        //TO KEEP APP RUNNING//
        private void Window_Closing(object sender, CancelEventArgs e)
        {

            // Hiding the window keeps the process and its tray icon alive.
            if (AppRun == false)
            {
                e.Cancel = true;
                Hide();
                AJTrayNotify.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
                AJTrayNotify.BalloonTipTitle = "CompareFile Files";
                AJTrayNotify.BalloonTipText = "Compare Files application has been minimized to the system tray. To Restore the application, Right-click the icon in the system tray";
                // The 400 passed here is a timeout in milliseconds.
                AJTrayNotify.ShowBalloonTip(400);
            }
        }

        private void MenuExit_Click(object sender, System.EventArgs e)
        {
         
            // This must be set before Close, or Window_Closing would cancel the close and only
            // hide the window.
            AppRun = true;
            Close();
            AJTrayNotify.Visible = false;
        }

        private void MenuRestore_Click(object sender, System.EventArgs e)
        {
            // Shows the window that Window_Closing hid, with its selected paths unchanged.
            Show();
        }
        //TO KEEP APP RUNNING//
        private void CompareButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both drop targets must have received a file, so a single drop leads to the
                // warning below.
                if ((file2n != string.Empty) & (file1n != string.Empty))
                {
                    if (FileCompare(file1n, file2n))
                        MessageBox.Show("Files are equal.", "Result", MessageBoxButton.OK, MessageBoxImage.Information);
                    else
                        MessageBox.Show("Files are not equal.", "Result", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show("Select the files for comparision", "Warning !!!", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            catch (Exception ex)
            {
                // A missing, locked or unreadable file ends the compare with its reason shown.
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }
        private void image1_MouseEnter(object sender, MouseEventArgs e)
        {

            BitmapImage bi3 = new BitmapImage();
            bi3.BeginInit();
            // Hovering shows img2 and leaving restores img1. Both are read from the working
            // directory on each event.
            bi3.UriSource = new Uri(Environment.CurrentDirectory + "\\img2.jpg", UriKind.RelativeOrAbsolute);
            bi3.EndInit();

            image1.Source = bi3;

        }

        private void image1_MouseLeave(object sender, MouseEventArgs e)
        {

            BitmapImage bi3 = new BitmapImage();
            bi3.BeginInit();
            bi3.UriSource = new Uri(Environment.CurrentDirectory + "\\img1.jpg", UriKind.RelativeOrAbsolute);
            bi3.EndInit();

            image1.Source = bi3;

        }

        private void image1_DragEnter(object sender, DragEventArgs e)
        {
            // Allowing every effect lets the drop reach image1_Drop whatever the source offers.
            e.Effects = DragDropEffects.All;
        }

        private void image1_Drop(object sender, DragEventArgs e)
        {
            // Drags that are not files give null and are ignored. When several files are dropped,
            // only the first path is kept.
            string[] filePaths = (string[])(e.Data.GetData(DataFormats.FileDrop));
            if (filePaths == null || filePaths.Length == 0)
                return;
            file1n = filePaths[0];
            textBox1.Text = file1n;
        }

        private void image2_DragEnter(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.All;
        }

        private void image2_Drop(object sender, DragEventArgs e)
        {
            string[] filePaths = (string[])(e.Data.GetData(DataFormats.FileDrop));
            if (filePaths == null || filePaths.Length == 0)
                return;
            file2n = filePaths[0];
            textBox2.Text = file2n;
        }

        #region file compare
        /// <summary>
        /// Returns true only when both files have the same length and the same bytes. Errors from
        /// opening a file go to the caller.
        /// </summary>
        private bool FileCompare(string file1, string file2)
        {
            // Identical path strings count as equal without any reading. Two different spellings
            // of the same file are still read in full.
            if (file1 == file2)
                return true;

            int file1byte;
            int file2byte;
            FileStream fs1;
            FileStream fs2;

            fs1 = new FileStream(file1, FileMode.Open, FileAccess.Read);
            try
            {
                fs2 = new FileStream(file2, FileMode.Open, FileAccess.Read);
            }
            catch
            {
                // The first file is released before the error reaches CompareButton_Click.
                fs1.Close();
                throw;
            }
            
            // Files of different sizes cannot match, so no bytes are read.
            if (fs1.Length != fs2.Length)
            {
                fs1.Close();
                fs2.Close();

                return false;
            }

            // Reads both files in step until two bytes differ or the end is reached, where
            // ReadByte gives -1. For example, "abc" against "abd" stops at 99 against 100.
            do
            {
                file1byte = fs1.ReadByte();
                file2byte = fs2.ReadByte();
            }
            while ((file1byte == file2byte) && (file1byte != -1));
            
            fs1.Close();
            fs2.Close();

            // A mismatch leaves a nonzero difference (99 - 100 = -1 gives false). Equal files end
            // on -1 and -1, which gives 0 and true.
            return ((file1byte - file2byte) == 0);
        }
        #endregion

        /// <summary>
        /// Sets both paths to empty so the check in CompareButton_Click sees no selection before
        /// any drop.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            file1n = string.Empty;
            file2n = string.Empty;
        }

        private void image2_MouseEnter(object sender, MouseEventArgs e)
        {

            BitmapImage bi3 = new BitmapImage();
            bi3.BeginInit();
            bi3.UriSource = new Uri(Environment.CurrentDirectory + "\\img2.jpg", UriKind.RelativeOrAbsolute);
            bi3.EndInit();

            image2.Source = bi3;

        }

        private void image2_MouseLeave(object sender, MouseEventArgs e)
        {

            BitmapImage bi3 = new BitmapImage();
            bi3.BeginInit();
            bi3.UriSource = new Uri(Environment.CurrentDirectory + "\\img1.jpg", UriKind.RelativeOrAbsolute);
            bi3.EndInit();

            image2.Source = bi3;

        }

        /// <summary>
        /// Works the same way as MenuExit_Click: the flag is set first so the window really closes,
        /// and then the tray icon is removed.
        /// </summary>
        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            AppRun = true;
            Close();
            AJTrayNotify.Visible = false;
        }
    }
}
