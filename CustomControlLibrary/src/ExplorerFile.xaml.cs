/*
 * A WPF file browser control that lists the desktop, an import folder and every logical drive,
 * lets the user walk into folders by mouse or stylus, filters files by one extension and reports
 * the chosen file through a bubbling routed event. Folders are modelled as TreeViewItems under an
 * in-code TreeView: each Header is a name plus a kind marker, each Tag is the full path, and a
 * folder not yet read holds one null child. IntoFolder reads a folder from disk into an item's
 * children, ExpandedVisual turns those children into clickable panels, and SelectionItemPath
 * builds the breadcrumb and the path text from the item. listTVIFolder must stay index-aligned
 * with the panels in SPCurrentFolder, and listTVIFolderParent is the stack that Back pops. Release
 * handlers ignore a release whose press began outside the element, using flags set when the
 * pointer enters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace CustomControlLibrary
{
    public partial class ExplorerFile : UserControl, IComponentConnector
    {
        /// <summary>
        /// Holds the root items built by ReturnToRootFolder (desktop, import folder, drives);
        /// BuildPath searches down from them and BackToRoot lists them.
        /// </summary>
        private TreeView RootFolder = new TreeView();
        /// <summary>
        /// Never assigned, so it is null: each folder not yet read gets a single null child.
        /// SearchDirectPath treats "exactly one null child" as unread, and SearchItem skips null
        /// children.
        /// </summary>
        private object dummyNode;
        /// <summary>
        /// Children of the folder on screen, in the same order as the panels in SPCurrentFolder, so
        /// FolderFileSelected maps a panel's index straight to its item. ExpandedVisual replaces it
        /// on every listing.
        /// </summary>
        private List<TreeViewItem> listTVIFolder;
        /// <summary>
        /// Stack of parent items pushed when a folder is entered, from FolderFileSelected or
        /// SearchDirectPath; BtnBack_Pressed pops it.
        /// </summary>
        private List<TreeViewItem> listTVIFolderParent = new List<TreeViewItem>();
        /// <summary>
        /// Folder whose contents are listed; null at the root view. SelectFormat re-reads it and
        /// BtnBack_Pressed compares the stack against it.
        /// </summary>
        private TreeViewItem tviActualFolder;

        /// <summary>
        /// Sent as the second string of every ChangeCustom event; set by a file tap or by Save, and
        /// emptied by Cancel.
        /// </summary>
        private string m_strActualPathFile = "";
        private string m_strActualPathFolder = "";

        /// <summary>
        /// Base font size: labels use it plus 5, buttons and text boxes plus 10, and the dialog
        /// times 1.3 (20 gives 25, 30 and 26).
        /// </summary>
        private double m_dFontSize = 20;
        private string m_strDesktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        private string m_strImportWavesPath = "";
        /// <summary>
        /// Kind markers appended to every Header and stripped for display. "?*Dir" is contained in
        /// "?*DirWaveImp", so any Contains test for the directory marker also matches the import
        /// folder; code that must tell them apart tests the import marker first.
        /// </summary>
        private string m_strIdHDD = "?*HDD";
        private string m_strIdDesktop = "?*Desk";
        private string m_strIdWaveImp = "?*DirWaveImp";
        private string m_strIdDirectory = "?*Dir";
        private string m_strIdFile = "?*File";

        /// <summary>
        /// Path text saved when the edit box opens, put back when the typed path cannot be opened.
        /// </summary>
        private string m_strOldPathBeforeEdit = "";
        private string m_strNameFileSaveBeforeEdit = "*.set";

        private MessageBoxWnd msgBoxWPF = new MessageBoxWnd();

        /// <summary>
        /// Set by DirectPath; when it is true at load, the root items are not listed, so the folder
        /// opened by DirectPath stays on screen.
        /// </summary>
        private bool m_bInitializeDirectPath = false;

        /// <summary>
        /// Drive roots found at load; a path equal to one of them passes the hidden/system
        /// attribute filter.
        /// </summary>
        private List<string> strListDrive = new List<string>();

        /// <summary>
        /// True when the pointer entered an element with the left button already down (or the
        /// stylus tip not in the air). Release handlers act only when the flag is false and then
        /// clear it, so a release that ends a drag or pan begun elsewhere does nothing.
        /// </summary>
        private bool m_bMousePressed = false;
        private bool m_bStylusPressed = false;
        /// <summary>
        /// Horizontal scroll distance of the breadcrumb since the last stylus release or leave.
        /// </summary>
        private double m_dDeltaScroll = 0;

        /// <summary>
        /// Bubbling routed event whose data is a pair of strings: the mode ("Open", "Save",
        /// "Cancel", "ViewWindowsKeyboardOpen" or "ViewWindowsKeyboard", the modes raised in this
        /// class) and m_strActualPathFile.
        /// </summary>
        public static readonly RoutedEvent ChangeCustomEvent = EventManager.RegisterRoutedEvent("ChangeCustom", RoutingStrategy.Bubble, typeof(UserControlCustomEventHandler), typeof(ExplorerFile));

        public delegate void UserControlCustomEventHandler(object sender, CommonFunctions.UserControlCustomEventArgs e);

        public ExplorerFile()
        {
            InitializeComponent();

            // Ext_01 is collapsed and Ext_10 and Ext_11 are moved to row 0 column 1 and row 1
            // column 0 of their grid.
            Ext_01.Visibility = Visibility.Collapsed;
            Grid.SetRow(Ext_10, 0);
            Grid.SetColumn(Ext_10, 1);
            Grid.SetRow(Ext_11, 1);
            Grid.SetColumn(Ext_11, 0);
        }

        #region Property
        public string PathFile
        {
            get { return m_strActualPathFile; }
        }

        public string PathFolder
        {
            get { return m_strActualPathFolder; }
        }

        public string ImportWavesPath
        {
            get { return m_strImportWavesPath; }
            set { m_strImportWavesPath = value; }
        }

        /// <summary>
        /// The setter re-lays out at once through SetDimension, which also resets all fonts from
        /// the new size.
        /// </summary>
        [System.ComponentModel.Category("SetStyle")]
        public double SetFontSize
        {
            get { return m_dFontSize; }
            set
            {
                m_dFontSize = value;
                SetDimension();
            }
        }

        /// <summary>
        /// Shows or hides the save row with the file name box and Save. While it is visible, a file
        /// tap fills the name box instead of raising "Open". The star heights 0.2 and 1.5 give the
        /// rows space; 0 removes them.
        /// </summary>
        public bool PanelSaveVisibility
        {
            set
            {
                if (value)
                {
                    GSave.Visibility = Visibility.Visible;
                    ThirdSpace.Height = new GridLength(0.2, GridUnitType.Star);
                    SaveSpace.Height = new GridLength(1.5, GridUnitType.Star);
                    Ext_20.Visibility = Visibility.Visible;
                }
                else
                {
                    GSave.Visibility = Visibility.Collapsed;
                    ThirdSpace.Height = new GridLength(0, GridUnitType.Star);
                    SaveSpace.Height = new GridLength(0, GridUnitType.Star);
                    Ext_20.Visibility = Visibility.Collapsed;
                }
            }
        }

        public bool ExtensionEnabled
        {
            get { return BtnExtension.IsEnabled; }
            set { BtnExtension.IsEnabled = value; }
        }
        #endregion

        #region Initialize
        /// <summary>
        /// The dialog is sized from the control's current size, then buttons and fonts, then the
        /// root items are built. ImportWavesPath is read only here, so a later change does not
        /// alter the root entry.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SetParameterMsgBox();
            SetDimension();
            FirstLabel.FontSize = m_dFontSize + 5;

            ReturnToRootFolder();
        }

        /// <summary>
        /// The dialog is two thirds of the control's width and half its height: a 900 by 600
        /// control gives a 600 by 300 window, borderless, transparent and centred on screen.
        /// </summary>
        private void SetParameterMsgBox()
        {
            msgBoxWPF.Background = Brushes.Transparent;
            msgBoxWPF.AllowsTransparency = true;
            msgBoxWPF.BorderBrush = Brushes.Transparent;
            msgBoxWPF.BorderThickness = new Thickness(0);
            msgBoxWPF.WindowState = WindowState.Normal;
            msgBoxWPF.WindowStyle = WindowStyle.None;
            msgBoxWPF.Width = (ActualWidth / 3) * 2;
            msgBoxWPF.Height = ActualHeight / 2;
            msgBoxWPF.ResizeMode = ResizeMode.NoResize;
            msgBoxWPF.SetFontSize = (m_dFontSize * 1.3);
            msgBoxWPF.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        /// <summary>
        /// Fills RootFolder with the desktop, the import folder and one item per logical drive,
        /// each with a null placeholder child so it is read from disk only when entered.
        /// </summary>
        private void ReturnToRootFolder()
        {
            TreeViewItem tviDesktop = new TreeViewItem();
            // A desktop path such as "C:\Users\Public\Desktop" gives the header "Desktop?*Desk"
            // and keeps the full path as Tag.
            tviDesktop.Header = m_strDesktopPath.Substring(m_strDesktopPath.LastIndexOf(@"\") + 1) + m_strIdDesktop;
            tviDesktop.Tag = m_strDesktopPath;
            tviDesktop.FontWeight = FontWeights.Normal;
            tviDesktop.Items.Add(dummyNode);
            RootFolder.Items.Add(tviDesktop);

            TreeViewItem tviWaveImp = new TreeViewItem();
            tviWaveImp.Header = m_strImportWavesPath.Substring(m_strImportWavesPath.LastIndexOf(@"\") + 1) + m_strIdWaveImp;
            tviWaveImp.Tag = m_strImportWavesPath;
            tviWaveImp.FontWeight = FontWeights.Normal;
            tviWaveImp.Items.Add(dummyNode);
            RootFolder.Items.Add(tviWaveImp);

            // Each drive string, such as "C:\", becomes the header "C:\?*HDD" with Tag "C:\", and
            // is recorded for the attribute filter.
            foreach (string strDrive in Directory.GetLogicalDrives())
            {
                TreeViewItem tviDrive = new TreeViewItem();
                tviDrive.Header = strDrive + m_strIdHDD;
                tviDrive.Tag = strDrive;
                tviDrive.FontWeight = FontWeights.Normal;
                tviDrive.Items.Add(dummyNode);
                RootFolder.Items.Add(tviDrive);
                strListDrive.Add(strDrive);
            }
            // Without an earlier DirectPath, tviActualFolder is cleared and the root items are
            // listed at once.
            if (!m_bInitializeDirectPath)
            {
                tviActualFolder = null;
                ExpandedVisual(RootFolder, null);
            }
        }

        /// <summary>
        /// Sizes the buttons from the width of ColumnLength: a width of 400 gives 80 by 80 for Go,
        /// Cancel and Home.
        /// </summary>
        private void SetDimension()
        {
            double dWidthStandard = ColumnLength.ActualWidth;
            double dsizeTemp = (dWidthStandard / 100) * 20;

            BtnGo.Width = dsizeTemp;
            BtnGo.Height = dsizeTemp;

            BtnCancel.Width = dsizeTemp;
            BtnCancel.Height = dsizeTemp;

            BtnHome.Width = dsizeTemp;
            BtnHome.Height = dsizeTemp;

            // Their images take 90% of the button: 80 gives 72.
            double dImageSizeTemp = dsizeTemp - (dsizeTemp / 100) * 10;

            ImgGo.Width = dImageSizeTemp;
            ImgGo.Height = dImageSizeTemp;

            ImgCancel.Width = dImageSizeTemp;
            ImgCancel.Height = dImageSizeTemp;

            ImgHome.Width = dImageSizeTemp;
            ImgHome.Height = dImageSizeTemp;

            // Back uses 10% doubled, so 400 again gives 80, and its image 80% of that, 64.
            dsizeTemp = (dWidthStandard / 100) * 10;

            BtnBack.Width = dsizeTemp * 2;
            BtnBack.Height = dsizeTemp * 2;

            dImageSizeTemp = (dsizeTemp * 2) - (dsizeTemp * 2 / 100) * 20; ;

            ImgBack.Width = dImageSizeTemp;
            ImgBack.Height = dImageSizeTemp;

            // Icons already in the folder list are resized to the Back image size, one fifth
            // taller: 64 by 76.8.
            foreach (StackPanel sp in SPCurrentFolder.Children)
            {
                for (int i = 0; i < sp.Children.Count; i++)
                {
                    if (sp.Children[i] is Image)
                    {
                        Image imgTemp = sp.Children[i] as Image;
                        imgTemp.Width = dImageSizeTemp;
                        imgTemp.Height = dImageSizeTemp + (dImageSizeTemp / 5);
                    }
                }
            }

            // The format overlay gets twice the extension button's width per column and its height
            // per row: a 50 by 30 button with 2 columns and 3 rows gives 200 by 90.
            double dWidthExt = BtnExtension.ActualWidth * OverPanel.ColumnDefinitions.Count * 2;
            double dHeightExt = BtnExtension.ActualHeight * OverPanel.RowDefinitions.Count;

            OverPanel.Width = dWidthExt;
            OverPanel.Height = dHeightExt;

            // Centred vertically in RowHeight when it fits (150 high gives a top margin of 30),
            // otherwise placed at the top.
            double dMarginExt = 0;
            if (RowHeight.ActualHeight >= dHeightExt)
                dMarginExt = (RowHeight.ActualHeight - dHeightExt) / 2;

            OverPanel.Margin = new Thickness(0, dMarginExt, 0, 0);

            ResizeFont();
        }

        private void ResizeFont()
        {
            double dINT_OffesetBordersFont = 10;

            BtnExtension.FontSize = m_dFontSize + dINT_OffesetBordersFont;
            txtNameFolder.FontSize = m_dFontSize + dINT_OffesetBordersFont;

            TxtFileName.FontSize = m_dFontSize + dINT_OffesetBordersFont;
            BtnSave.FontSize = m_dFontSize + dINT_OffesetBordersFont;

            Ext_00.FontSize = m_dFontSize + dINT_OffesetBordersFont;
            Ext_01.FontSize = m_dFontSize + dINT_OffesetBordersFont;
            Ext_10.FontSize = m_dFontSize + dINT_OffesetBordersFont;
            Ext_11.FontSize = m_dFontSize + dINT_OffesetBordersFont;
            Ext_20.FontSize = m_dFontSize + dINT_OffesetBordersFont;
        }

        #endregion

        #region Operations
        /// <summary>
        /// Reads strPath from disk into the children of sender, replacing any earlier ones. With a
        /// null sender it makes a new item with no parent, which SelectionItemPath later handles
        /// through its tag. The item is returned as object, and callers cast it.
        /// </summary>
        private object IntoFolder(object sender, string strPath)
        {
            m_strActualPathFolder = strPath;
            TreeViewItem tvi = (TreeViewItem)sender;

            if (sender == null)
            {
                tvi = new TreeViewItem();
                // "C:\Data" gives "Data?*Dir"; for "N:\" the text after the last backslash is
                // empty, so the header is "N:\?*HDD".
                string strNameFolder = strPath.Substring(strPath.LastIndexOf(@"\") + 1);
                if (string.IsNullOrEmpty(strNameFolder))//path "N:\"
                    strNameFolder = strPath + m_strIdHDD;
                else
                    strNameFolder += m_strIdDirectory;

                tvi.Header = strNameFolder;
                tvi.Tag = strPath;
                tvi.FontWeight = FontWeights.Normal;
                tvi.Items.Add(dummyNode);
            }

            // Removes the null placeholder and any earlier listing, so reading the same folder
            // again never duplicates entries.
            tvi.Items.Clear();

            try
            {
                string[] subdirs = Directory.GetDirectories(strPath);
                foreach (string subdir in subdirs)
                {
                    var di = new DirectoryInfo(subdir);
                    // && binds tighter than ||, so an entry is kept when it is neither System nor
                    // Hidden, or when its path is a recorded drive root.
                    if ((di.Attributes & FileAttributes.System) != FileAttributes.System &&
                        (di.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden ||
                        strListDrive.Contains(subdir))
                    {
                        TreeViewItem item = new TreeViewItem();
                        item.Header = subdir.Substring(subdir.LastIndexOf(@"\") + 1) + m_strIdDirectory;
                        item.Tag = subdir;
                        item.FontWeight = FontWeights.Normal;
                        item.Items.Add(dummyNode);
                        tvi.Items.Add(item);
                    }
                }

                // Files are added after all folders, so folders come first in the listing; bold
                // weight marks an entry as a file.
                string[] files = Directory.GetFiles(strPath);
                foreach (string file in files)
                {
                    var fi = new FileInfo(file);
                    if ((fi.Attributes & FileAttributes.System) != FileAttributes.System &&
                        (fi.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden ||
                        strListDrive.Contains(file))
                    {
                        TreeViewItem item = new TreeViewItem();
                        item.Header = file.Substring(file.LastIndexOf(@"\") + 1) + m_strIdFile;
                        item.Tag = file;
                        item.FontWeight = FontWeights.Bold;
                        // The filter is the extension button's text: "*.*" keeps every file.
                        if (BtnExtension.Content.ToString() == "*.*")
                        {
                            tvi.Items.Add(item);
                        }
                        else
                        {
                            string strPathDownloadLower = file.ToLower();
                            string strExtension = BtnExtension.Content.ToString();

                            // "*.txt" becomes ".txt"; "C:\Data\Log.TXT" is lowercased to end in
                            // ".txt" and is kept. The filter text itself is not lowercased, so the
                            // comparison uses its case as given.
                            if (Path.GetExtension(strPathDownloadLower).Equals(strExtension.Replace("*", "")))
                            {
                                tvi.Items.Add(item);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a folder that cannot be read, shows a dialog; entries added
                // before the failure stay and the item is still returned. A new window is made
                // each time because a WPF window cannot be shown again once closed.
                msgBoxWPF = new MessageBoxWnd();
                SetParameterMsgBox();
                msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.DIRECTORY_ERROR,
                                   "Exception Research Folder\n " + e.Data.ToString(),
                                   CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                msgBoxWPF.ShowDialog();
            }

            return tvi;
        }

        /// <summary>
        /// Rebuilds the breadcrumb in SPPath and the text of txtNameFolder for tvi by climbing its
        /// parents, one label per level, until a root item (parent is the TreeView) or a detached
        /// item (no parent). Each value label's Tag is a path that PathFolderSelected opens on tap.
        /// </summary>
        private void SelectionItemPath(TreeViewItem tvi)
        {
            if (tvi != null)
            {
                string tag = tvi.Tag.ToString();
                string header = tvi.Header.ToString();

                RemoveStackPanelEventPath();
                ClearStackPanelPath();

                string drive_root = "";
                string drive_diskname = "";
                string drive_diskname_temp = "";
                string slash = "";
                string slash_temp = "";

                var bc = new BrushConverter();

                List<Label> listLabel = new List<Label>();
                Label label;

                // Example climb from "Run1" under "Data" under drive "C:\": drive_root grows
                // "Run1", "Data\Run1", "C:\Data\Run1", and listLabel holds Run1, Data, C:\ from
                // leaf to root.
                while (true)
                {
                    // The import marker is tested before the directory marker; the other order
                    // would leave "WaveImp" in the import folder's name.
                    if (tvi.Header.ToString().Contains(m_strIdDesktop))
                        drive_diskname = tvi.Header.ToString().Replace(m_strIdDesktop, "");
                    else if (tvi.Header.ToString().Contains(m_strIdHDD))
                        drive_diskname = tvi.Header.ToString().Replace(m_strIdHDD, "");
                    else if (tvi.Header.ToString().Contains(m_strIdFile))
                        drive_diskname = tvi.Header.ToString().Replace(m_strIdFile, "");
                    else if (tvi.Header.ToString().Contains(m_strIdWaveImp))
                        drive_diskname = tvi.Header.ToString().Replace(m_strIdWaveImp, "");
                    else if (tvi.Header.ToString().Contains(m_strIdDirectory))
                        drive_diskname = tvi.Header.ToString().Replace(m_strIdDirectory, "");
                    // A drive name such as "C:\" already ends with a backslash, so no separator is
                    // put before the part built so far.
                    if (drive_diskname.Contains(@"\"))
                    {
                        slash = "";
                    }
                    drive_root = drive_diskname + slash + drive_root;
                    label = new Label();
                    label.Name = "D" + listLabel.Count;
                    label.Content = drive_diskname;
                    label.FontSize = m_dFontSize + 5;
                    label.Tag = tvi.Tag;
                    label.VerticalContentAlignment = VerticalAlignment.Center;
                    label.Foreground = (Brush)bc.ConvertFromString("#3F3F3F");
                    label.Background = Brushes.Transparent;
                    label.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(PathFolderSelected);
                    label.StylusUp += new StylusEventHandler(PathFolderSelected);
                    label.MouseEnter += new MouseEventHandler(FunctionDelegateMouseStylusEnter);
                    label.StylusEnter += new StylusEventHandler(FunctionDelegateMouseStylusEnter);
                    listLabel.Add(label);

                    // A detached item made by IntoFolder with a null sender: leave the loop for
                    // the tag-based build below.
                    if (tvi.Parent == null)
                        break;
                    // A root item ends the climb; the breadcrumb is finished here and the method
                    // returns.
                    if (tvi.Parent.GetType().Equals(typeof(TreeView)))
                    {
                        string[] strPathArr = null;
                        if (tvi.Header.ToString().Contains(m_strIdDesktop)
                            || tvi.Header.ToString().Contains(m_strIdHDD)
                            || tvi.Header.ToString().Contains(m_strIdWaveImp))
                        {
                            // A desktop path such as "C:\Users\Public\Desktop" splits into four
                            // segments; a drive "C:\" splits into "C:" and "", which counts as one
                            // once the trailing empty part is dropped.
                            strPathArr = tag.Split(@"\".ToCharArray());
                            int iLenPath = strPathArr.Length;
                            if (strPathArr[iLenPath - 1] == "")
                                --iLenPath;
                            // Root with a multi-segment tag: its own label is dropped and one
                            // label per tag segment is added, tagged with the path so far plus a
                            // backslash ("C:\", "C:\Users\", ...), each followed by a separator;
                            // drive_root ends as that accumulated path.
                            if (iLenPath > 1)
                            {
                                string drv_root = "";
                                // drv_root is empty here, so this sets drive_root to "".
                                drive_root = drv_root.Substring(0, drv_root.IndexOf(@"\") + 1);
                                listLabel.RemoveAt(listLabel.Count - 1);
                                for (int i = 0; i < strPathArr.Length; i++)
                                {
                                    drv_root += strPathArr[i] + @"\";
                                    label = new Label();
                                    label.Name = "D" + listLabel.Count;
                                    label.Content = strPathArr[i];
                                    label.FontSize = m_dFontSize + 5;
                                    label.Tag = drv_root;
                                    label.VerticalContentAlignment = VerticalAlignment.Center;
                                    label.Foreground = (Brush)bc.ConvertFromString("#3F3F3F"); ;
                                    label.Background = Brushes.Transparent;
                                    label.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(PathFolderSelected);
                                    label.StylusUp += new StylusEventHandler(PathFolderSelected);
                                    label.MouseEnter += new MouseEventHandler(FunctionDelegateMouseStylusEnter);
                                    label.StylusEnter += new StylusEventHandler(FunctionDelegateMouseStylusEnter);
                                    SPPath.Children.Add(label);

                                    Label labelSlash = new Label();
                                    labelSlash.Name = "S" + i;
                                    labelSlash.Content = @"\";
                                    labelSlash.FontSize = m_dFontSize + 5;
                                    labelSlash.VerticalContentAlignment = VerticalAlignment.Center;
                                    labelSlash.Foreground = (Brush)bc.ConvertFromString("#3F3F3F"); ;
                                    labelSlash.Background = Brushes.Transparent;
                                    SPPath.Children.Add(labelSlash);
                                }
                                drive_root = drv_root;
                            }
                            else if (iLenPath == 1)
                            {
                                // Drive root reached after climbing: its label "C:\" is shown as
                                // "C:" and the labels are added root first, each followed by a
                                // separator, giving "C: \ Data \ Run1 \". A drive tapped on its
                                // own keeps "C:\" and gets no separator, since slash_temp is set
                                // only by a climb.
                                if (listLabel.Count > 1)
                                    listLabel[listLabel.Count - 1].Content = listLabel[listLabel.Count - 1].Content.ToString().Replace(@"\", "");
                                for (int i = listLabel.Count - 1; i >= 0; i--)
                                {
                                    SPPath.Children.Add(listLabel[i]);
                                    if (slash_temp != "")
                                    {
                                        Label labelSlash = new Label();
                                        labelSlash.Name = "S" + listLabel.Count;
                                        labelSlash.Content = slash_temp;
                                        labelSlash.FontSize = m_dFontSize + 5;
                                        labelSlash.VerticalContentAlignment = VerticalAlignment.Center;
                                        labelSlash.Foreground = (Brush)bc.ConvertFromString("#3F3F3F"); ;
                                        labelSlash.Background = Brushes.Transparent;
                                        SPPath.Children.Add(labelSlash);
                                    }
                                }
                            }
                        }
                        // In the example this is "C:\Data\Run1", the text the Go edit box starts
                        // from.
                        txtNameFolder.Text = drive_root;
                        return;
                    }
                    else
                    {
                        tvi = (TreeViewItem)tvi.Parent;
                        slash = @"\";
                        slash_temp = @"\";
                    }
                }
                // Detached item: the breadcrumb is built from the tag text. "C:\Data\Run1" splits
                // into root "C:\" and rest "Data\Run1".
                listLabel.Clear();

                drive_root = "";
                string root = tag.Substring(0, tag.IndexOf(@"\") + 1);
                drive_diskname_temp = tag.Substring(tag.IndexOf(@"\") + 1);

                drive_root += root;
                listLabel = new List<Label>();
                label = new Label();
                label.Name = "D" + listLabel.Count;
                label.Content = drive_root;
                label.FontSize = m_dFontSize + 5;
                label.Tag = drive_root;
                label.VerticalContentAlignment = VerticalAlignment.Center;
                label.Foreground = (Brush)bc.ConvertFromString("#3F3F3F"); ;
                label.Background = Brushes.Transparent;
                label.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(PathFolderSelected);
                label.StylusUp += new StylusEventHandler(PathFolderSelected);
                label.MouseEnter += new MouseEventHandler(FunctionDelegateMouseStylusEnter);
                label.StylusEnter += new StylusEventHandler(FunctionDelegateMouseStylusEnter);

                // With a rest, the drive label reads "C:" (its Tag stays "C:\"), then one label
                // per segment follows with tags "C:\Data" and "C:\Data\Run1", each followed by a
                // separator. With no rest, as for "C:\", a single "C:\" label is shown.
                if (!string.IsNullOrEmpty(drive_diskname_temp))//controlla che il path selezionato non sia HDD o Desktop
                {
                    drive_root = drive_root.Replace(@"\", "");
                    label.Content = drive_root;
                    SPPath.Children.Add(label);

                    Label labelSlash = new Label();
                    labelSlash.Name = "S" + listLabel.Count;
                    labelSlash.Content = @"\";
                    labelSlash.FontSize = m_dFontSize + 5;
                    labelSlash.VerticalContentAlignment = VerticalAlignment.Center;
                    labelSlash.Foreground = (Brush)bc.ConvertFromString("#3F3F3F"); ;
                    labelSlash.Background = Brushes.Transparent;
                    SPPath.Children.Add(labelSlash);

                    listLabel.Add(label);
                    // Each pass takes the first segment off the rest until nothing is left:
                    // "Data\Run1", then "Run1", then "".
                    while (!string.IsNullOrEmpty(drive_diskname_temp))
                    {
                        int iIndex = drive_diskname_temp.IndexOf(@"\");
                        if (iIndex < 0)
                            root = drive_diskname_temp;
                        else
                            root = drive_diskname_temp.Substring(0, iIndex);

                        drive_root += @"\" + root;
                        label = new Label();
                        label.Name = "D" + listLabel.Count;
                        label.Content = root;
                        label.FontSize = m_dFontSize + 5;
                        label.Tag = drive_root;
                        label.VerticalContentAlignment = VerticalAlignment.Center;
                        label.Foreground = (Brush)bc.ConvertFromString("#3F3F3F"); ;
                        label.Background = Brushes.Transparent;
                        label.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(PathFolderSelected);
                        label.StylusUp += new StylusEventHandler(PathFolderSelected);
                        label.MouseEnter += new MouseEventHandler(FunctionDelegateMouseStylusEnter);
                        label.StylusEnter += new StylusEventHandler(FunctionDelegateMouseStylusEnter);
                        listLabel.Add(label);
                        SPPath.Children.Add(label);

                        labelSlash = new Label();
                        labelSlash.Name = "S" + listLabel.Count;
                        labelSlash.Content = @"\";
                        labelSlash.FontSize = m_dFontSize + 5;
                        labelSlash.VerticalContentAlignment = VerticalAlignment.Center;
                        labelSlash.Foreground = (Brush)bc.ConvertFromString("#3F3F3F"); ;
                        labelSlash.Background = Brushes.Transparent;

                        SPPath.Children.Add(labelSlash);

                        iIndex = drive_diskname_temp.IndexOf(@"\");
                        if (iIndex < 0)
                            drive_diskname_temp = "";
                        else
                            drive_diskname_temp = drive_diskname_temp.Substring(iIndex + 1);
                    }
                }
                else
                {
                    SPPath.Children.Add(label);
                }
                // Matches the tag with no trailing backslash, for example "C:\Data\Run1".
                txtNameFolder.Text = drive_root;
            }
        }

        /// <summary>
        /// Walks the breadcrumb labels whose names contain "D"; separators are named "S" plus a
        /// number and are passed over.
        /// </summary>
        private void RemoveStackPanelEventPath()
        {
            for (int i = SPPath.Children.Count, j = 0; j < i; j++)
            {
                if (SPPath.Children[j] is Label && (SPPath.Children[j] as Label).Name.Contains("D"))
                {
                    SPPath.Children[j].PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(FolderFileSelected);
                    SPPath.Children[j].StylusUp -= new StylusEventHandler(FolderFileSelected);
                    SPPath.Children[j].MouseEnter -= new MouseEventHandler(FunctionDelegateMouseStylusEnter);
                    SPPath.Children[j].StylusEnter -= new StylusEventHandler(FunctionDelegateMouseStylusEnter);
                }
            }
        }

        /// <summary>
        /// The count is read once; removing index 0 that many times empties the panel while it
        /// shrinks.
        /// </summary>
        private void ClearStackPanelPath()
        {
            for (int i = SPPath.Children.Count, j = 0; j < i; j++)
                SPPath.Children.RemoveAt(0);
        }

        /// <summary>
        /// Same pattern: empties listTVIFolderParent one head entry at a time.
        /// </summary>
        private void ClearParents()
        {
            for (int i = listTVIFolderParent.Count, j = 0; j < i; j++)
            {
                listTVIFolderParent.RemoveAt(0);
            }
        }

        /// <summary>
        /// Breadcrumb tap: opens the path in the tapped label's Tag through SearchDirectPath. A
        /// stylus release is marked handled here. bRightClick is true only when the press was not
        /// carried in from outside the label.
        /// </summary>
        private void PathFolderSelected(object sender, RoutedEventArgs e)
        {
            bool bRightClick = false;
            if (e is StylusEventArgs)
            {
                e.Handled = true;
                if (!m_bStylusPressed)
                    bRightClick = true;
                m_bStylusPressed = false;
            }
            else
            {
                if (!m_bMousePressed)
                    bRightClick = true;
                m_bMousePressed = false;
            }

            if (bRightClick)
            {
                ResetVisibilityPath();
                if (e.Source is Label)
                {
                    Label labelSelected = e.Source as Label;
                    string strPath = (string)labelSelected.Tag;

                    SearchDirectPath(strPath);
                }
            }
        }

        /// <summary>
        /// Opens a typed or tapped folder. It must exist and be neither hidden nor system unless it
        /// is a drive root; otherwise a "Path Error" or "Access Denied" dialog is shown, nothing on
        /// screen changes, and false is returned. On success the folder list, back stack and
        /// breadcrumb are updated and true is returned.
        /// </summary>
        private bool SearchDirectPath(string strPath)
        {
            bool bPathExists = false;
            if (Directory.Exists(strPath))
            {
                var di = new DirectoryInfo(strPath);
                if ((di.Attributes & FileAttributes.System) != FileAttributes.System &&
                    (di.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden ||
                        strListDrive.Contains(strPath))
                {
                    RemoveStackPanelEventFolder();
                    ClearStackPanelFolder();

                    TreeViewItem tviTarget = null;
                    // An item already in the tree is reused; if it was read before, it is listed
                    // as is, without reading the disk again.
                    tviTarget = BuildPath(strPath);
                    if (tviTarget == null)
                    {
                        // Not in the tree: a trailing backslash is dropped ("C:\Data\" becomes
                        // "C:\Data") and a detached item is read. It has no parent, so nothing is
                        // pushed on the back stack and the breadcrumb comes from its tag.
                        int i = strPath.LastIndexOf(@"\");
                        if (i == strPath.Length - 1)
                            strPath = strPath.Substring(0, i);
                        tviTarget = (TreeViewItem)IntoFolder(tviTarget, strPath);
                    }
                    else if (tviTarget != null && tviTarget.Items.Count == 1 && tviTarget.Items[0] == null)//creazione del sottoPath se inesistente
                    {
                        tviTarget = null;
                        tviTarget = (TreeViewItem)IntoFolder(tviTarget, strPath);
                    }

                    tviActualFolder = tviTarget;

                    ExpandedVisual(null, tviTarget);
                    // The parent is pushed only once, so Back returns to it.
                    if (tviTarget.Parent is TreeViewItem
                        && !listTVIFolderParent.Contains((TreeViewItem)tviTarget.Parent))
                    {
                        listTVIFolderParent.Add((TreeViewItem)tviTarget.Parent);
                    }
                    SelectionItemPath(tviTarget);
                    bPathExists = true;
                }
                else
                {
                    msgBoxWPF = new MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.DIRECTORY_ERROR, "Access Denied",
                                       CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    msgBoxWPF.ShowDialog();
                }
            }
            else
            {
                msgBoxWPF = new MessageBoxWnd();
                SetParameterMsgBox();
                msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.DIRECTORY_ERROR, "Path Error",
                                   CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                msgBoxWPF.ShowDialog();
            }
            return bPathExists;
        }

        /// <summary>
        /// Finds the item for a relative path below tviPassed, one segment per level: "Data\Run1"
        /// looks for Data, then for Run1 inside it. A child matches when its header without the
        /// directory marker equals the segment. A trailing backslash ends the path: "Data\" is
        /// Data itself. Returns null when no child matches or the level holds only the placeholder.
        /// </summary>
        private TreeViewItem SearchItem(TreeViewItem tviPassed, string strPath)
        {
            TreeViewItem tviTarget = null;
            string drive;
            // The first segment: "Data\Run1" gives "Data"; "Run1" has no backslash, IndexOf gives
            // -1, the substring is empty, and the whole string is the segment.
            drive = strPath.Substring(0, strPath.IndexOf(@"\") + 1);
            if (string.IsNullOrEmpty(drive))
                drive = strPath;
            else
                drive = drive.Replace(@"\", "");
            if (tviPassed.Items.Count > 0)
            {
                foreach (TreeViewItem tvi in tviPassed.Items)
                {
                    if (tvi != null)
                    {
                        if (tvi.Header.ToString().Replace(m_strIdDirectory, "").Equals(drive))
                        {
                            int iIndex = strPath.IndexOf(@"\");
                            if (iIndex > 0 && iIndex < strPath.Length - 1)
                            {
                                string str = strPath.Substring(iIndex + 1);
                                tviTarget = SearchItem(tvi, str);
                            }
                            else
                            {
                                tviTarget = tvi;
                            }
                            break;
                        }
                    }
                    else
                    {
                        tviTarget = null;
                    }
                }
            }
            return tviTarget;
        }

        /// <summary>
        /// Maps an absolute path onto the tree: "C:\Data\Run1" takes "C:\", matches the root
        /// "C:\?*HDD", and searches "Data\Run1" below it; "C:\" alone returns the drive item. The
        /// import root is excluded because its header contains "?*Dir", so paths under the desktop
        /// or import folder are found through their drive. Returns null when nothing matches.
        /// </summary>
        private TreeViewItem BuildPath(string strPath)
        {
            TreeViewItem tviTarget = null;
            string drive = strPath.Substring(0, strPath.IndexOf(@"\") + 1);
            foreach (TreeViewItem tvi in RootFolder.Items)
            {
                if (tvi.Header.ToString().Replace(m_strIdHDD, "").Equals(drive)
                   && !tvi.Header.ToString().Contains(m_strIdDirectory))
                {
                    int iIndex = strPath.IndexOf(@"\");
                    string str = strPath.Substring(iIndex + 1);
                    if (!string.IsNullOrEmpty(str))
                        tviTarget = SearchItem(tvi, str);
                    else
                        tviTarget = tvi;
                    break;
                }
            }
            return tviTarget;
        }

        /// <summary>
        /// Lists the children of Root or of SelectedItem as panels and makes them the new
        /// listTVIFolder in the same order. It does not empty SPCurrentFolder; callers clear it
        /// first so panel indices and list indices match.
        /// </summary>
        private void ExpandedVisual(TreeView Root, TreeViewItem SelectedItem)
        {
            int iCount = 0;
            if (listTVIFolder != null)
                listTVIFolder.Clear();

            if (Root != null)
            {
                iCount = Root.Items.Count;

                listTVIFolder = new List<TreeViewItem>(iCount);
                foreach (TreeViewItem tvi in Root.Items)
                {
                    AddVisualFolder(tvi);
                    listTVIFolder.Add(tvi);
                }
            }
            else if (SelectedItem != null)
            {
                iCount = SelectedItem.Items.Count;

                listTVIFolder = new List<TreeViewItem>(iCount);
                foreach (TreeViewItem tvi in SelectedItem.Items)
                {
                    AddVisualFolder(tvi);
                    listTVIFolder.Add(tvi);
                }
            }
        }

        /// <summary>
        /// Builds one row for an item: an icon chosen by the header's marker and the name without
        /// the marker, wired to the tap and enter handlers. A header with no known marker gets no
        /// icon and an empty label.
        /// </summary>
        private void AddVisualFolder(TreeViewItem tvi)
        {
            StackPanel sp = new StackPanel();
            Image img = new Image();
            Label lbl = new Label();
            var bc = new BrushConverter();

            sp.Orientation = Orientation.Horizontal;
            sp.HorizontalAlignment = HorizontalAlignment.Left;

            if (tvi.Header.ToString().Contains(m_strIdHDD))
                img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("ImagesExplorer\\HDD_DarkGray_100.png", UriKind.Relative));
            else if (tvi.Header.ToString().Contains(m_strIdDesktop))
                img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("ImagesExplorer\\Laptop_DarkGray_100.png", UriKind.Relative));
            else if (tvi.Header.ToString().Contains(m_strIdDirectory) || tvi.Header.ToString().Contains(m_strIdWaveImp))
                img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("ImagesExplorer\\OpenFolder_DarkGray_100.png", UriKind.Relative));
            else if (tvi.Header.ToString().Contains(m_strIdFile))
                img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("ImagesExplorer\\File_DarkGray_100.png", UriKind.Relative));
            // Sized from the Back button: 96 wide gives 64 by 76.8.
            img.Width = BtnBack.ActualWidth / 1.5;
            img.Height = BtnBack.ActualWidth / 1.5 + BtnBack.ActualWidth / 1.5 / 5;

            if (tvi.Header.ToString().Contains(m_strIdDesktop))
                lbl.Content = tvi.Header.ToString().Replace(m_strIdDesktop, "");
            else if (tvi.Header.ToString().Contains(m_strIdHDD))
                lbl.Content = tvi.Header.ToString().Replace(m_strIdHDD, "");
            else if (tvi.Header.ToString().Contains(m_strIdFile))
                lbl.Content = tvi.Header.ToString().Replace(m_strIdFile, "");
            else if (tvi.Header.ToString().Contains(m_strIdWaveImp))
                lbl.Content = tvi.Header.ToString().Replace(m_strIdWaveImp, "");
            else if (tvi.Header.ToString().Contains(m_strIdDirectory))
                lbl.Content = tvi.Header.ToString().Replace(m_strIdDirectory, "");
            lbl.FontSize = m_dFontSize + 5;
            lbl.Foreground = (Brush)bc.ConvertFromString("#3F3F3F"); ;
            lbl.VerticalContentAlignment = VerticalAlignment.Center;

            sp.Children.Add(img);
            sp.Children.Add(lbl);

            sp.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(FolderFileSelected);
            sp.StylusUp += new StylusEventHandler(FolderFileSelected);
            sp.MouseEnter += new MouseEventHandler(FunctionDelegateMouseStylusEnter);
            sp.StylusEnter += new StylusEventHandler(FunctionDelegateMouseStylusEnter);

            SPCurrentFolder.Children.Add(sp);

            // Each added row scrolls the list back to the top.
            ScrollDirectory.ScrollToVerticalOffset(0);
        }

        /// <summary>
        /// Folder-list tap: the tapped panel's index picks its item in listTVIFolder. Desktop,
        /// drive, directory and import entries are entered; files go to FileSelected.
        /// </summary>
        private void FolderFileSelected(object sender, RoutedEventArgs e)
        {
            bool bRightClick = false;
            if (e is StylusEventArgs)
            {
                if (!m_bStylusPressed)
                    bRightClick = true;
                m_bStylusPressed = false;
            }
            else
            {
                if (!m_bMousePressed)
                    bRightClick = true;
                m_bMousePressed = false;
            }

            if (bRightClick)
            {
                ResetVisibilityPath();
                if (sender is StackPanel)
                {
                    StackPanel spActiveFolder = sender as StackPanel;
                    int iIndex = SPCurrentFolder.Children.IndexOf(spActiveFolder);
                    if (listTVIFolder[iIndex].Header.ToString().Contains(m_strIdDesktop)
                        || listTVIFolder[iIndex].Header.ToString().Contains(m_strIdHDD)
                        || listTVIFolder[iIndex].Header.ToString().Contains(m_strIdDirectory)
                        || listTVIFolder[iIndex].Header.ToString().Contains(m_strIdWaveImp))
                    {
                        RemoveStackPanelEventFolder();
                        ClearStackPanelFolder();
                        if (listTVIFolder.Count != 0)
                        {
                            // Order matters: the folder becomes current, its parent is pushed
                            // (root items have the TreeView as parent, so nothing is pushed), it
                            // is re-read from disk and the breadcrumb is built; ExpandedVisual
                            // comes last because it replaces listTVIFolder, which the earlier
                            // steps index.
                            tviActualFolder = listTVIFolder[iIndex];
                            if (listTVIFolder[iIndex].Parent is TreeViewItem)
                                listTVIFolderParent.Add((TreeViewItem)listTVIFolder[iIndex].Parent);
                            IntoFolder(listTVIFolder[iIndex], listTVIFolder[iIndex].Tag.ToString());

                            SelectionItemPath(listTVIFolder[iIndex]);
                            ExpandedVisual(null, listTVIFolder[iIndex]);
                        }
                    }
                    else if (listTVIFolder[iIndex].Header.ToString().Contains(m_strIdFile))
                    {
                        FileSelected(listTVIFolder[iIndex]);
                    }
                }
            }
        }

        /// <summary>
        /// A file tap stores its path; with the save row hidden it raises "Open" at once, otherwise
        /// it only puts the name, without marker, into the name box.
        /// </summary>
        private void FileSelected(TreeViewItem tviFile)
        {
            m_strActualPathFile = tviFile.Tag.ToString();
            if (GSave.Visibility == Visibility.Collapsed)
                FileSelected("Open");
            else if (GSave.Visibility == Visibility.Visible)
            {
                TxtFileName.Text = tviFile.Header.ToString().Replace(m_strIdFile, "");
            }
        }

        /// <summary>
        /// Detaches the four handlers from every row before the rows are removed.
        /// </summary>
        private void RemoveStackPanelEventFolder()
        {
            for (int i = SPCurrentFolder.Children.Count, j = 0; j < i; j++)
            {
                SPCurrentFolder.Children[j].PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(FolderFileSelected);
                SPCurrentFolder.Children[j].StylusUp -= new StylusEventHandler(FolderFileSelected);
                SPCurrentFolder.Children[j].MouseEnter -= new MouseEventHandler(FunctionDelegateMouseStylusEnter);
                SPCurrentFolder.Children[j].StylusEnter -= new StylusEventHandler(FunctionDelegateMouseStylusEnter);
            }
        }

        private void ClearStackPanelFolder()
        {
            for (int i = SPCurrentFolder.Children.Count, j = 0; j < i; j++)
                SPCurrentFolder.Children.RemoveAt(0);
        }

        private void BtnBack_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!m_bMousePressed)
                BtnBack_Pressed();
            m_bMousePressed = false;
        }

        private void BtnBack_StylusUp(object sender, StylusEventArgs e)
        {
            if (!m_bStylusPressed)
                BtnBack_Pressed();
            m_bStylusPressed = false;
        }

        /// <summary>
        /// Pops the back stack. Example: enter C:\, Data, Run1; the stack is [C:\, Data]. Back
        /// re-reads Data and pops it, leaving [C:\]; Back again re-reads C:\ and empties the stack;
        /// a third Back shows the root view.
        /// </summary>
        private void BtnBack_Pressed()
        {
            ResetVisibilityPath();
            RemoveStackPanelEventFolder();
            ClearStackPanelFolder();

            if (listTVIFolderParent.Count > 0)
            {
                // Entries whose header text equals the current folder's are dropped first; the
                // comparison is by header text, not by item.
                while (tviActualFolder.Header.ToString() == listTVIFolderParent[listTVIFolderParent.Count - 1].Header.ToString())
                {
                    listTVIFolderParent.RemoveAt(listTVIFolderParent.Count - 1);
                    if (listTVIFolderParent.Count == 0)
                        break;
                }
                // The top entry becomes current, is re-read, listed and shown in the breadcrumb,
                // then removed from the stack.
                if (listTVIFolderParent.Count > 0)
                {
                    tviActualFolder = listTVIFolderParent[listTVIFolderParent.Count - 1];
                    IntoFolder(listTVIFolderParent[listTVIFolderParent.Count - 1], listTVIFolderParent[listTVIFolderParent.Count - 1].Tag.ToString());
                    ExpandedVisual(null, listTVIFolderParent[listTVIFolderParent.Count - 1]);
                    SelectionItemPath(listTVIFolderParent[listTVIFolderParent.Count - 1]);
                    listTVIFolderParent.RemoveAt(listTVIFolderParent.Count - 1);
                }
                else if (listTVIFolderParent.Count == 0)
                {
                    RemoveStackPanelEventPath();
                    ClearStackPanelPath();

                    tviActualFolder = null;
                    BackToRoot();
                }
            }
            else if (listTVIFolderParent.Count == 0)
            {
                RemoveStackPanelEventPath();
                ClearStackPanelPath();

                tviActualFolder = null;
                BackToRoot();
            }
        }

        /// <summary>
        /// Lists the root items and shows "..." as path text and as a single label without
        /// handlers, so tapping it does nothing. Go and Save treat "..." as the root view.
        /// </summary>
        private void BackToRoot()
        {
            ExpandedVisual(RootFolder, null);
            txtNameFolder.Text = "...";

            var bc = new BrushConverter();
            Label label = new Label();
            label.Name = "D0";
            label.Content = @"...";
            label.FontSize = m_dFontSize + 5;
            label.Tag = @"...";
            label.VerticalContentAlignment = VerticalAlignment.Center;
            label.Foreground = (Brush)bc.ConvertFromString("#3F3F3F");
            label.Background = Brushes.Transparent;
            SPPath.Children.Add(label);
        }

        #endregion

        #region Action
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetDimension();
        }

        private void BtnGo_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!m_bMousePressed)
                BtnGo_Pressed();
            m_bMousePressed = false;
        }

        private void BtnGo_StylusUp(object sender, StylusEventArgs e)
        {
            if (!m_bStylusPressed)
                BtnGo_Pressed();
            m_bStylusPressed = false;
        }

        /// <summary>
        /// First press swaps the breadcrumb for the editable path box and saves its text; the
        /// second opens the typed path, restores the saved text if that fails, and swaps back.
        /// "..." means the root view and opens nothing.
        /// </summary>
        private void BtnGo_Pressed()
        {
            if (ScrollPath.Visibility == Visibility.Visible)
            {
                ScrollPath.Visibility = Visibility.Collapsed;
                txtNameFolder.Visibility = Visibility.Visible;

                m_strOldPathBeforeEdit = txtNameFolder.Text;
            }
            else if (ScrollPath.Visibility == Visibility.Collapsed)
            {
                if (txtNameFolder.Text != "...")
                {
                    if (!SearchDirectPath(txtNameFolder.Text))
                        txtNameFolder.Text = m_strOldPathBeforeEdit;
                }
                else
                {
                    txtNameFolder.Text = "...";
                }
                ResetVisibilityPath();
            }
        }

        /// <summary>
        /// Lets the host open a folder from code. Called before load, it keeps the root listing
        /// from replacing this folder; on failure the path text is restored.
        /// </summary>
        public void DirectPath(string strPath)
        {
            m_bInitializeDirectPath = true;
            m_strOldPathBeforeEdit = txtNameFolder.Text;
            if (!SearchDirectPath(strPath))
                txtNameFolder.Text = m_strOldPathBeforeEdit;
        }

        /// <summary>
        /// Sets the text of the file name box and stores it in m_strNameFileSaveBeforeEdit.
        /// </summary>
        public void NameFileSave(string strNameFile)
        {
            m_strNameFileSaveBeforeEdit = strNameFile;
            TxtFileName.Text = strNameFile;
        }

        private void BtnHome_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!m_bMousePressed)
                BtnHome_Pressed();
            m_bMousePressed = false;
        }

        private void BtnHome_StylusUp(object sender, StylusEventArgs e)
        {
            if (!m_bStylusPressed)
                BtnHome_Pressed();
            m_bStylusPressed = false;
        }

        private void BtnHome_Pressed()
        {
            ResetVisibilityPath();
            tviActualFolder = null;
            RemoveStackPanelEventFolder();
            ClearStackPanelFolder();

            RemoveStackPanelEventPath();
            ClearStackPanelPath();

            if (listTVIFolderParent != null)
                listTVIFolderParent.Clear();
            BackToRoot();
        }

        /// <summary>
        /// A format button's text becomes the filter, for example "*.set"; the press-carried-in
        /// check applies as for the other buttons.
        /// </summary>
        private void OverPanelButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!m_bMousePressed)
            {
                if (e.Source is Button)
                {
                    Button btnFormat = e.Source as Button;
                    SelectFormat(btnFormat.Content.ToString());
                }
            }
            m_bMousePressed = false;
        }

        private void OverPanelButton_StylusUp(object sender, StylusEventArgs e)
        {
            if (!m_bStylusPressed)
            {
                if (e.Source is Button)
                {
                    Button btnFormat = e.Source as Button;
                    SelectFormat(btnFormat.Content.ToString());
                }
            }
            m_bStylusPressed = false;
        }

        /// <summary>
        /// Sets the filter shown on the extension button, closes the overlay and, when a folder is
        /// listed, re-reads it so the new filter applies. At the root view only the filter changes.
        /// </summary>
        public void SelectFormat(string strFormat)
        {
            BtnExtension.Content = strFormat;
            OverPanel.Visibility = Visibility.Collapsed;

            if (tviActualFolder != null)
            {
                RemoveStackPanelEventFolder();
                ClearStackPanelFolder();
                IntoFolder(tviActualFolder, tviActualFolder.Tag.ToString());
                ExpandedVisual(null, tviActualFolder);
                SelectionItemPath(tviActualFolder);
            }
        }

        private void BtnExtension_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!m_bMousePressed)
                BtnExtension_Pressed();
            m_bMousePressed = false;
        }

        private void BtnExtension_StylusUp(object sender, StylusEventArgs e)
        {
            if (!m_bStylusPressed)
                BtnExtension_Pressed();
            m_bStylusPressed = false;
        }

        /// <summary>
        /// Opens the format overlay above the list.
        /// </summary>
        private void BtnExtension_Pressed()
        {
            ResetVisibilityPath();
            OverPanel.Visibility = Visibility.Visible;
        }

        private void BtnCancel_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!m_bMousePressed)
                BtnCancel_Pressed();
            m_bMousePressed = false;
        }

        private void BtnCancel_StylusUp(object sender, StylusEventArgs e)
        {
            if (!m_bStylusPressed)
                BtnCancel_Pressed();
            m_bStylusPressed = false;
        }

        /// <summary>
        /// Raises "Cancel" with an empty file path.
        /// </summary>
        private void BtnCancel_Pressed()
        {
            ResetVisibilityPath();
            m_strActualPathFile = "";
            FileSelected("Cancel");
        }

        private void BtnSave_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!m_bMousePressed)
                BtnSave_Pressed();
            m_bMousePressed = false;
        }

        private void BtnSave_StylusUp(object sender, StylusEventArgs e)
        {
            if (!m_bStylusPressed)
                BtnSave_Pressed();
            m_bStylusPressed = false;
        }

        /// <summary>
        /// The target is the shown folder path plus the typed name: "C:\Data" and "run.set" give
        /// "C:\Data\run.set"; a name whose extension is not .set (in any case) gets it, so "run"
        /// gives "C:\Data\run.set" too. An existing file is replaced only when the dialog returns
        /// true and its OK button was pressed; otherwise no event is raised. The root view "..." is
        /// no folder: it gets the path error and no event.
        /// </summary>
        private void BtnSave_Pressed()
        {
            ResetVisibilityPath();
            if (txtNameFolder.Text == "...")
            {
                msgBoxWPF = new MessageBoxWnd();
                SetParameterMsgBox();
                msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.DIRECTORY_ERROR, "Path Error",
                                   CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                msgBoxWPF.ShowDialog();
                return;
            }
            m_strActualPathFile = txtNameFolder.Text + @"\" + TxtFileName.Text;
            if (Path.GetExtension(m_strActualPathFile).ToLower() != ".set")
                m_strActualPathFile += ".set";
            if (File.Exists(m_strActualPathFile))
            {
                msgBoxWPF = new MessageBoxWnd();
                SetParameterMsgBox();
                msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.FILE_OVERWRITE, "File already exists. Do you want to overwrite it?",
                                   CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.CANCEL);
                bool? bMBres = msgBoxWPF.ShowDialog();
                if (bMBres == true)
                {
                    if (msgBoxWPF.OkButtonPressed)
                        FileSelected("Save");
                }
            }
            else
            {
                FileSelected("Save");
            }
        }

        /// <summary>
        /// Tapping the file name box raises "ViewWindowsKeyboardOpen" with the current file path;
        /// the path box raises "ViewWindowsKeyboard". The stylus versions mark the release handled.
        /// </summary>
        private void TxtFileName_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!m_bMousePressed)
                FileSelected("ViewWindowsKeyboardOpen");
            m_bMousePressed = false;
        }

        private void TxtFileName_StylusUp(object sender, StylusEventArgs e)
        {
            if (!m_bStylusPressed)
                FileSelected("ViewWindowsKeyboardOpen");
            e.Handled = true;
            m_bStylusPressed = false;
        }

        private void txtNameFolder_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!m_bMousePressed)
                FileSelected("ViewWindowsKeyboard");
            m_bMousePressed = false;
        }

        private void txtNameFolder_StylusUp(object sender, StylusEventArgs e)
        {
            if (!m_bStylusPressed)
                FileSelected("ViewWindowsKeyboard");
            e.Handled = true;
            m_bStylusPressed = false;
        }

        /// <summary>
        /// Acts only when Visibility is Hidden, not Collapsed: closes the overlay, hides the save
        /// row and resets the filter to "*.txt".
        /// </summary>
        private void UCExplorer_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.Visibility == Visibility.Hidden)
            {
                OverPanel.Visibility = Visibility.Collapsed;
                PanelSaveVisibility = false;
                SelectFormat("*.txt");
            }
        }

        /// <summary>
        /// Marks the feedback handled, so a touch pan that hits the end of the breadcrumb does not
        /// move the window.
        /// </summary>
        private void ScrollPath_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Returns the path area to the breadcrumb view; every action calls this first, so an open
        /// edit box is closed.
        /// </summary>
        private void ResetVisibilityPath()
        {
            txtNameFolder.Visibility = Visibility.Collapsed;
            ScrollPath.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// CLR wrapper over ChangeCustomEvent, so hosts can subscribe in XAML or code.
        /// </summary>
        public event RoutedEventHandler ChangeCustom
        {
            add { AddHandler(ChangeCustomEvent, value); }
            remove { RemoveHandler(ChangeCustomEvent, value); }
        }
        /// <summary>
        /// Builds the event data as {strMode, m_strActualPathFile} with this control as source and
        /// raises it up the tree.
        /// </summary>
        private void RaiseNewInfoCustomEvent(string strMode)
        {
            CommonFunctions.UserControlCustomEventArgs newEventArgs = new CommonFunctions.UserControlCustomEventArgs(ChangeCustomEvent, new string[] { strMode, m_strActualPathFile },
                                                                               this);
            RaiseEvent(newEventArgs);
        }

        private void FileSelected(string strMode)
        {
            RaiseNewInfoCustomEvent(strMode);
        }

        private void Btn_MouseEnter(object sender, MouseEventArgs e)
        {
            DetectMouseStylusEnter(e);
        }

        private void Btn_StylusEnter(object sender, StylusEventArgs e)
        {
            DetectMouseStylusEnter(e);
        }

        private void FunctionDelegateMouseStylusEnter(object sender, RoutedEventArgs e)
        {
            DetectMouseStylusEnter(e);
        }

        /// <summary>
        /// Called when the pointer enters a button, row or label. A mouse entering with the left
        /// button down, or a stylus touching the surface, sets the matching pressed flag, and the
        /// next release on that element is then ignored; stylus enter is marked handled.
        /// </summary>
        private void DetectMouseStylusEnter(RoutedEventArgs e)
        {
            if (e is MouseEventArgs)
            {
                if ((e as MouseEventArgs).LeftButton == MouseButtonState.Pressed)
                    m_bMousePressed = true;
                else
                    m_bMousePressed = false;
            }
            else if (e is StylusEventArgs)
            {
                if (!(e as StylusEventArgs).StylusDevice.InAir)
                    m_bStylusPressed = true;
                else
                    m_bStylusPressed = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Adds the absolute horizontal change, so scrolling left and right both count.
        /// </summary>
        private void ScrollPath_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            m_dDeltaScroll += Math.Abs(e.HorizontalChange);
        }

        /// <summary>
        /// After more than 10 units of scrolling, the release is marked handled in the preview
        /// phase, so the paired bubbling StylusUp reaches the labels already handled and a pan is
        /// not taken as a tap.
        /// </summary>
        private void ScrollPath_PreviewStylusUp(object sender, StylusEventArgs e)
        {
            if (m_dDeltaScroll > 10)//inibizione clic per scroll minimo
                e.Handled = true;
            m_dDeltaScroll = 0;
        }

        /// <summary>
        /// Leaving the breadcrumb resets the distance, so a pan that ends outside does not block
        /// the next tap.
        /// </summary>
        private void ScrollPath_StylusLeave(object sender, StylusEventArgs e)
        {
            m_dDeltaScroll = 0;
            e.Handled = true;
        }

        #endregion
    }
}
