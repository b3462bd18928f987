//  左菜单类Listview实现右键菜单
//  实现功能:

//  1 删除菜单
//  2 导出菜单
//  3 导出至iTunes菜单(可选)

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using CalrivioPodLib;
using CalrivioPodLib.CPod;
using TransferUI.ViewModel;
using ToolsHelper.RegisterInfo;
using CalrivioPodLib.IPodDevice.FileSystems;
using TransferUI.Model.Entity;
using TransferUI.Utilities;
using TransferUI.View;
using TransferUI.DataAccess;


namespace TransferUI.AttachBehavior.ListViewMenu
{
    /// <summary>
    /// Attached behavior for ListView. A list that sets IsEnableCreateMenu to true gets an empty
    /// ContextMenu on Loaded. Every time that menu opens, its items are rebuilt from scratch, based
    /// on the list's DataContext, the connected devices, the selected tab and the device's
    /// playlists.
    /// </summary>
    public class ListViewMenuBehavior
    {

        /// <summary>
        /// Running total used only inside ResetContextMenuHeight. It is static and shared by every
        /// attached list, so that method sets it back to 0 after each use; otherwise the next
        /// list's height would start from the previous total.
        /// </summary>
        private static double ContextMenuHeight = 0.0;

        /// <summary>
        /// The ListView whose menu is opening; each Opened handler sets it from the menu's
        /// PlacementTarget, so with several lists attached every menu works on its own list.
        /// </summary>
        private static ListView listview = null;

        /// <summary>
        /// Delete entry of the menu being built. contextmenu_Opened replaces it with a new MenuItem
        /// on every opening, and removes it from the menu again when the first selected playlist
        /// track is a purchase.
        /// </summary>
        private static MenuItem deletemenu = null;

        /// <summary>
        /// Attached bool whose change callback is PropertyChanged. Setting it on a ListView is what
        /// opts that list into the generated menu.
        /// </summary>
        public static readonly DependencyProperty IsEnableCreateMenuProperty = DependencyProperty.RegisterAttached(
                "IsEnableCreateMenu",
                typeof(bool),
                typeof(ListViewMenuBehavior),
                new FrameworkPropertyMetadata(PropertyChanged));


        private static void PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to true does anything: it adds the Loaded handler, and a later change
            // back to false leaves that handler in place. The hard cast below assumes the target
            // is a ListView, so attaching the property to any other element throws
            // InvalidCastException.
            if ((bool)e.NewValue)
            {
                ListView view = (ListView)d;
                view.Loaded += new RoutedEventHandler(listView_Loaded);

            }

        }

        private static void listView_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            ListView lv = sender as ListView;
            ResetContextMenuHeight(lv);
        }

        /// <summary>
        /// Sizes the list's menu to its contents. With no selected rows the height becomes 0, so
        /// the menu opens with no visible area. Otherwise it adds up the Height of each MenuItem
        /// and Separator, plus 5. Example: delete, export and library entries at 27 each give 81,
        /// plus 5 makes 86.
        /// </summary>
        private static void ResetContextMenuHeight(ListView listviews)
        {
            if (listviews != null && listviews.ContextMenu != null)
            {
                IList SeletedItems = listviews.SelectedItems;
                // SelectedItems is the only input that decides between the zero-height case and
                // the summed case; the menu's own contents do not matter when nothing is selected.
                if (SeletedItems == null || SeletedItems.Count == 0)
                {
                    ContextMenuHeight = 0;
                }
                else
                {
                    if (listviews.ContextMenu != null && listviews.ContextMenu.Items != null)
                    {
                        foreach (object param in listviews.ContextMenu.Items)
                        {
                            if (param is MenuItem)
                            {
                                MenuItem menuitem = param as MenuItem;
                                ContextMenuHeight += menuitem.Height;
                            }
                            else if (param is Separator)
                            {
                                Separator separator = param as Separator;
                                ContextMenuHeight += separator.Height;
                            }
                        }
                        // Five extra units on top of the summed item heights. If a Separator was
                        // left at WPF's default NaN height, the whole sum is NaN, which WPF treats
                        // as automatic height.
                        ContextMenuHeight += 5;
                    }

                }
                // Written in both branches, then the shared total is reset so the next call starts
                // from 0.
                listviews.ContextMenu.Height = ContextMenuHeight;
                ContextMenuHeight = 0;


            }
        }

        /// <summary>
        /// Runs each time the list raises Loaded, so a list that is loaded again gets a fresh,
        /// empty menu. Items are only filled in by contextmenu_Opened when the menu opens.
        /// </summary>
        private static void listView_Loaded(object sender, RoutedEventArgs e)
        {
            ListView view = sender as ListView;
            ContextMenu menu = new ContextMenu();

            menu.Opened += new RoutedEventHandler(contextmenu_Opened);
            view.ContextMenu = menu;

        }


        private static void contextmenu_Opened(object sender, RoutedEventArgs e)
        {
            // Resolves the list from the menu's PlacementTarget. A menu that is not placed on a
            // ListView is left untouched.
            listview = ((ContextMenu)sender).PlacementTarget as ListView;
            if (listview == null)
            {
                return;
            }
            // Clearing first means each opening rebuilds from the current selection, devices and
            // playlists, instead of appending to the previous build.
            listview.ContextMenu.Items.Clear();


            SoftwareInfo softinfo = SoftwareInfo.getInstence();


            #region cretae new ContextMenu

            // Same menu that raised Opened. Its width is fixed at 160, or 180 for one specific
            // application name under the ja-JP culture, where the headers are wider.
            ContextMenu contextmenu = sender as ContextMenu;
            contextmenu.Width = 160;
            if (SoftwareInfo.getInstence().ProgramBaseInfo.AppName.ToString() == "AnyTrans" && LanguageResManager.Culture == "ja-JP")
            {
                contextmenu.Width = 180;
            }

            // A new delete item on every opening; only its Command and its place in the menu
            // depend on the DataContext handled below.
            deletemenu = new MenuItem();

            Image deleteImage = new Image();
            deleteImage.Width = 12;
            deleteImage.Height = 12;
            deleteImage.Source = ImageManage.getInstence().PlaceholdeIcon;

            deletemenu.Icon = deleteImage;
            deletemenu.Height = 27;
            deletemenu.Header = LanguageResManager.GetResourceValue("Menu_Delete");

            MenuItem ExportMenu = new MenuItem();
            ExportMenu.Height = 27;

            Image ExportImage = new Image();
            ExportImage.Width = 12;
            ExportImage.Height = 12;
            ExportImage.Source = ImageManage.getInstence().PlaceholdeIcon;
            ExportMenu.Icon = ExportImage;


            // Registration state only picks the export header resource ("Menu_ToPc" or
            // "Menu_Export"); the command bound below is the same either way.
            if (softinfo.IsNeedRegister)
            {
                ExportMenu.Header = LanguageResManager.GetResourceValue("Menu_ToPc");
            }
            else
            {
                ExportMenu.Header = LanguageResManager.GetResourceValue("Menu_Export");
            }




            MenuItem iTunesMenu = null;
            // The library entry exists only when the app type is not ipodTransferBackup. Every
            // later use of iTunesMenu checks the same condition, so the null value is never
            // dereferenced.
            if (softinfo.ProgramBaseInfo.AppType != ProgramType.ipodTransferBackup)
            {
                iTunesMenu = new MenuItem();
                iTunesMenu.Height = 27;

                Image itunesImage = new Image();
                itunesImage.Width = 12;
                itunesImage.Height = 12;
                itunesImage.Source = ImageManage.getInstence().PlaceholdeIcon;

                iTunesMenu.Icon = itunesImage;

                iTunesMenu.Header = LanguageResManager.GetResourceValue("Menu_ToiTunes");
            }


            #region  play command

            // Commands come from whichever of four view model types the DataContext is. For any
            // other type, the items keep a null Command, so a click does nothing.
            if (listview.DataContext is MediaListViewModel)
            {
                MediaListViewModel mediavm = listview.DataContext as MediaListViewModel;
                deletemenu.Command = mediavm.DeleteCommand;
                ExportMenu.Command = mediavm.ExportCommand;
                if (softinfo.ProgramBaseInfo.AppType != ProgramType.ipodTransferBackup)
                {
                    iTunesMenu.Command = mediavm.ToiTunesLibCommand;
                }


            }
            else if (listview.DataContext is PlayListViewModel)
            {
                PlayListViewModel playlistvm = listview.DataContext as PlayListViewModel;
                deletemenu.Command = playlistvm.DeleteMediaCommand;
                ExportMenu.Command = playlistvm.ExportCommand;
                if (softinfo.ProgramBaseInfo.AppType != ProgramType.ipodTransferBackup)
                {
                    iTunesMenu.Command = playlistvm.ToiTunesLibCommand;
                }

            }
            else if (listview.DataContext is ApplicationViewModel)
            {
                ApplicationViewModel appvm = listview.DataContext as ApplicationViewModel;
                deletemenu.Command = appvm.DeleteCommand;
                ExportMenu.Command = appvm.ExportCommand;
                if (softinfo.ProgramBaseInfo.AppType != ProgramType.ipodTransferBackup)
                {
                    iTunesMenu.Command = appvm.ToiTunesLibCommand;
                }

            }
            else if (listview.DataContext is VoiceMemosViewModel)
            {
                // Voice memos get no media-library command, so that entry is added disabled.
                VoiceMemosViewModel voicememosvm = listview.DataContext as VoiceMemosViewModel;
                deletemenu.Command = voicememosvm.DeleteCommand;
                ExportMenu.Command = voicememosvm.ExportCommand;

            }
            #endregion


            // Fixed order of the base menu: delete, an untagged separator, export, then the
            // library entry when it exists.
            contextmenu.Items.Add(deletemenu);
            contextmenu.Items.Add(new Separator());
            contextmenu.Items.Add(ExportMenu);

            if (softinfo.ProgramBaseInfo.AppType != ProgramType.ipodTransferBackup)
            {
                // Enabled only when one of the DataContext branches above bound a command to it.
                iTunesMenu.IsEnabled = iTunesMenu.Command != null;
                contextmenu.Items.Add(iTunesMenu);
            }

            #endregion



            #region 为新菜单增加命令

            // Scans the rebuilt menu for entries tagged "todevice", "playlist" and "separator". A
            // match is reused, with its children cleared, instead of being created a second time;
            // without a match each is created new further down.
            MenuItem todevicemenu = null;
            MenuItem playlistmenu = null;
            Separator separator = null;
            foreach (object param in contextmenu.Items)
            {
                if (param is MenuItem)
                {
                    MenuItem m = param as MenuItem;
                    if (m.Tag != null)
                    {
                        if (m.Tag.ToString() == "todevice")
                        {
                            todevicemenu = m;
                            todevicemenu.Height = 27;

                        }
                        else if (m.Tag.ToString() == "playlist")
                        {
                            playlistmenu = m;
                            playlistmenu.Height = 27;

                        }
                    }

                }
                else if (param is Separator)
                {
                    Separator seperatormenu = param as Separator;
                    if (seperatormenu.Tag != null && seperatormenu.Tag.ToString() == "separator")
                    {
                        separator = seperatormenu;
                    }
                }
            }

            // Device-to-device section, built only when the app type is not ipodTransferBackup,
            // like the library entry.
            if (softinfo.ProgramBaseInfo.AppType != ProgramType.ipodTransferBackup)
            {

                // Creates the entry when the scan found none; it carries the "todevice" tag so the
                // scan can recognise it.
                if (todevicemenu == null)
                {
                    todevicemenu = new MenuItem();
                    todevicemenu.Height = 27;

                    Image todeviceimage = new Image();
                    todeviceimage.Width = 12;
                    todeviceimage.Height = 12;
                    todeviceimage.Source = ImageManage.getInstence().PlaceholdeIcon;

                    todevicemenu.Icon = todeviceimage;

                    todevicemenu.Tag = "todevice";

                    todevicemenu.Header = LanguageResManager.GetResourceValue("Menu_ToDevice");
                }
                else
                {
                    // A found entry and the tagged separator are taken out first, so that the Add
                    // at the end of this section and the playlist section put them back once, at
                    // the end of the menu.
                    contextmenu.Items.Remove(todevicemenu);
                    contextmenu.Items.Remove(separator);
                    todevicemenu.Items.Clear();
                }


                // An exception thrown while resolving devices or the main window skips the Add at
                // the end of this block, so the menu for that opening simply has no to-device
                // entry.
                try
                {

                    DeviceViewModel deviceVM = DeviceViewModel.getInstence();
                    if (deviceVM != null)
                    {
                        Dictionary<string, ObservableCollection<LeftMenuDetailViewModel>> DictionaryLeftMenu = deviceVM.DictionaryLeftMenu;
                        if (DictionaryLeftMenu != null && DictionaryLeftMenu.Count > 0)
                        {
                            MainWindow mainwin = MainViewManager.getInstence().MainWindowObject;

                            MainWindowViewModel mainwinvm = mainwin.DataContext as MainWindowViewModel;
                            // The first selected entry of the main window's left menu gives the
                            // current device through its IdentifyKey.
                            IEnumerable<LeftMenuDetailViewModel> LeftMenuSelectlist = mainwinvm.LeftMenuDetailViewList.Where(l => l.IsSelected == true);
                            if (LeftMenuSelectlist != null && LeftMenuSelectlist.Count() > 0)
                            {
                                LeftMenuDetailViewModel leftmenuselect = LeftMenuSelectlist.First();
                                IEnumerable<KeyValuePair<string, ObservableCollection<LeftMenuDetailViewModel>>> deviceMenus =
                                    DictionaryLeftMenu.Where(d => d.Key != iTunesLibViewModel.iTunesMenuKey);

                                // More than one key besides the library key means at least two
                                // devices are present. Example: keys {A, B, library} with A
                                // selected leave two device keys, and B sets the command. With
                                // keys {A, library} nothing is set and the entry stays disabled.
                                if (deviceMenus != null && deviceMenus.Count() > 1)
                                {
                                    // The command does not depend on which key matched: every key
                                    // that is neither the selected device nor the library assigns
                                    // an equivalent RelayCommand for the list's view model.
                                    foreach (KeyValuePair<string, ObservableCollection<LeftMenuDetailViewModel>> items in DictionaryLeftMenu)
                                    {

                                        if (items.Key != leftmenuselect.IdentifyKey && items.Key != iTunesLibViewModel.iTunesMenuKey)
                                        {
                                            // VoiceMemosViewModel and other DataContext types have
                                            // no branch here, so their to-device entry keeps a
                                            // null Command.
                                            if (listview.DataContext is MediaListViewModel)
                                            {
                                                MediaListViewModel medialistvm = listview.DataContext as MediaListViewModel;
                                                todevicemenu.Command = new RelayCommand((param) =>
                                                {
                                                    medialistvm.ToDeviceDate();
                                                });
                                            }
                                            else if (listview.DataContext is ApplicationViewModel)
                                            {
                                                ApplicationViewModel applistvm = listview.DataContext as ApplicationViewModel;
                                                todevicemenu.Command = new RelayCommand((param) =>
                                                {
                                                    applistvm.ToDeviceDate();
                                                });
                                            }
                                            else if (listview.DataContext is PlayListViewModel)
                                            {

                                                PlayListViewModel playlistvm = listview.DataContext as PlayListViewModel;
                                                todevicemenu.Command = new RelayCommand((param) =>
                                                {
                                                    playlistvm.ToDeviceDate();
                                                });
                                            }
                                        }

                                    }
                                }

                            }

                        }
                    }

                    // Added even when no command was set, so with one device the entry shows
                    // disabled.
                    todevicemenu.IsEnabled = todevicemenu.Command != null;
                    contextmenu.Items.Add(todevicemenu);
                }
                catch (Exception)
                {
                }

            }

            #endregion

            #region 为新菜单playlist增加命令


            #region 验证是否是只选中一个内购电台项目

            // Playlist submenu section, also limited to app types other than ipodTransferBackup.
            // It works on the device of the selected tab, not the selected left menu.
            if (softinfo.ProgramBaseInfo.AppType != ProgramType.ipodTransferBackup)
            {
                MainWindow mainwins = MainViewManager.getInstence().MainWindowObject;

                if (mainwins.DataContext != null && mainwins.DataContext is MainWindowViewModel)
                {

                    MainWindowViewModel mainwinmv = mainwins.DataContext as MainWindowViewModel;
                    // Only the first selected tab is used; if no tab is selected, or the main
                    // window's DataContext is not a MainWindowViewModel, no playlist submenu is
                    // added.
                    IEnumerable<TabHeaderViewModel> tabvmtheads = mainwinmv.TabButtonControlList.Where(t => t.IsSelectTab == true);
                    if (tabvmtheads != null && tabvmtheads.Count() > 0)
                    {
                        TabHeaderViewModel tabviewmodel = tabvmtheads.First();
                        if (tabviewmodel != null)
                        {
                            string deviceid = tabviewmodel.DeviceIdentity;

                            #region check whether is ringtone menu

                            // CheckIsSelectLeftMenu returns true for the ringtone node and also
                            // for the applications node, so for either of them the menu ends
                            // without a playlist submenu.
                            if (!CheckIsSelectLeftMenu(deviceid, LeftTreeNodesEnum.Category_Ringtone))
                            {

                            #endregion
                                // Stays true unless the playlist view's first selected track is a
                                // purchase.
                                bool IsShowPlaylistMenu = true;

                                if (listview.DataContext is PlayListViewModel)
                                {
                                    PlayListViewModel playlistvm = listview.DataContext as PlayListViewModel;
                                    // Only the first selected track is checked. For a purchased
                                    // one, both the delete entry and any playlist entry are taken
                                    // off the menu, and no playlist submenu is built.
                                    IEnumerable<PlayListDetailViewModel> PlayListSelectlist = playlistvm.PlaylistTracks.Where(p => p.IsSelected == true);
                                    if (PlayListSelectlist != null && PlayListSelectlist.Count() > 0)
                                    {
                                        PlayListDetailViewModel playlistselect = PlayListSelectlist.First();
                                        if (playlistselect != null)
                                        {
                                            if (playlistselect.IsPurchases)//内购电台
                                            {
                                                IsShowPlaylistMenu = false;
                                                if (deletemenu != null)
                                                {
                                                    contextmenu.Items.Remove(deletemenu);
                                                }

                                                if (playlistmenu != null)
                                                {
                                                    playlistmenu.Height = 27;
                                                    contextmenu.Items.Remove(playlistmenu);
                                                }

                                            }
                                        }

                                    }

                                }

                                if (IsShowPlaylistMenu)
                                {

                                    // Loads the selected device's playlists. An empty or null
                                    // PlayEntityList adds neither the tagged separator nor the
                                    // submenu.
                                    TrackRepository trackRepository = TrackRepository.CreateInstence();
                                    trackRepository.QueryMediaOrPlayList(deviceid, LeftTreeNodesEnum.Category_Playlist, false);
                                    if (trackRepository.PlayEntityList != null && trackRepository.PlayEntityList.Count > 0)
                                    {
                                        // Keeps only ordinary user playlists. Podcast, audiobook,
                                        // iTunesU, smart and master playlists are dropped, so none
                                        // of them is offered as a target.
                                        List<PlayListEntity> playListCollection = trackRepository.PlayEntityList.FindAll(p => p.IsPodcastPlaylist == false && p.IsAudiobookPlaylist == false &&
                                                                                                                              p.IsiTunesUPlaylist == false && p.IsSmartPlaylist == false && p.IsMaster == false);
                                        if (playListCollection != null && playListCollection.Count > 0)
                                        {

                                            // Tagged "separator" so the scan near the top can
                                            // recognise it. It is added before the submenu, so it
                                            // sits directly above it.
                                            Separator separatorMenu = new Separator();
                                            separatorMenu.Tag = "separator";
                                            contextmenu.Items.Add(separatorMenu);

                                            // New submenu when the scan found none; otherwise the
                                            // found one is taken out and emptied, then re-added
                                            // after its children are rebuilt.
                                            if (playlistmenu == null)
                                            {
                                                playlistmenu = new MenuItem();
                                                playlistmenu.Height = 27;
                                                playlistmenu.Tag = "playlist";
                                                playlistmenu.Header = LanguageResManager.GetResourceValue("Menu_Playlist");
                                            }
                                            else
                                            {
                                                contextmenu.Items.Remove(playlistmenu);
                                                playlistmenu.Items.Clear();
                                            }

                                            // One child per remaining playlist, showing its Name.
                                            // Whether the child is added depends on the
                                            // DataContext type.
                                            foreach (PlayListEntity playListEntity in playListCollection)
                                            {
                                                MenuItem playlistitemmenu = new MenuItem();
                                                playlistitemmenu.Header = playListEntity.Name;
                                                // The playlist Id is kept in Tag and read back when
                                                // the command runs, so the command targets the
                                                // playlist of the item that was clicked.
                                                playlistitemmenu.Tag = playListEntity.Id;
                                                playlistitemmenu.Height = 27;
                                                Image Smartimage = new Image();
                                                Smartimage.Width = 12;
                                                Smartimage.Height = 12;
                                                Smartimage.Source = ImageManage.getInstence().PlaylistIcon;
                                                playlistitemmenu.Icon = Smartimage;
                                                if (listview.DataContext is MediaListViewModel)
                                                {
                                                    MediaListViewModel mediavm = listview.DataContext as MediaListViewModel;
                                                    // playlistitemmenu is declared inside the loop, so
                                                    // each lambda captures its own item and Tag rather
                                                    // than the last one built.
                                                    playlistitemmenu.Command = new RelayCommand((param) =>
                                                    {
                                                        mediavm.ToPlayList(playlistitemmenu.Tag.ToString());

                                                    });

                                                    playlistmenu.Items.Add(playlistitemmenu);
                                                }
                                                else if (listview.DataContext is PlayListViewModel)
                                                {
                                                    PlayListViewModel playlistvm = listview.DataContext as PlayListViewModel;
                                                    // Only when a track is selected does the playlist
                                                    // view add any children; otherwise every child is
                                                    // built but not added.
                                                    IEnumerable<PlayListDetailViewModel> playlistsel = playlistvm.PlaylistTracks.Where(p => p.IsSelected == true);
                                                    if (playlistsel != null && playlistsel.Count() > 0)
                                                    {
                                                        PlayListDetailViewModel playlistdetail = playlistsel.First();
                                                        // Skips the target whose Id equals the selected
                                                        // track's Id. Example: a selected entry with Id 7
                                                        // gets every filtered playlist except 7.
                                                        if (playlistdetail.Id != playListEntity.Id)
                                                        {
                                                            playlistitemmenu.Command = new RelayCommand((param) =>
                                                                {
                                                                    playlistvm.ToPlayList(playlistitemmenu.Tag.ToString());
                                                                });
                                                            playlistmenu.Items.Add(playlistitemmenu);
                                                        }

                                                    }



                                                }
                                            }

                                            // Added even when no children were added, for example
                                            // for ApplicationViewModel or VoiceMemosViewModel,
                                            // which have no branch above.
                                            contextmenu.Items.Add(playlistmenu);
                                        }

                                    }
                                }
                            }
                        }
                    }


                }
            }

            #endregion

            #endregion

            if (listview != null)
            {
                // Reassigning the built menu and then sizing it from its final item list, so the
                // height reflects any removals made above.
                listview.ContextMenu = contextmenu;
                ResetContextMenuHeight(listview);
            }


        }

        //是否是选中左侧某个菜单
        private static bool CheckIsSelectLeftMenu(string IdentifyKey, LeftTreeNodesEnum NodesMenu)
        {
            // Looks up the device's left menu list by IdentifyKey and takes its first selected
            // entry. The result is true when that entry's MenuResKey equals NodesMenu or is
            // Category_Applications, and false when the key is missing, the list is empty or
            // nothing is selected.
            bool result = false;
            DeviceViewModel deviceVM = DeviceViewModel.getInstence();
            if (deviceVM != null && deviceVM.DictionaryLeftMenu.ContainsKey(IdentifyKey))
            {
                ObservableCollection<LeftMenuDetailViewModel> LeftMenuDetailViewModels = deviceVM.DictionaryLeftMenu[IdentifyKey];

                if (LeftMenuDetailViewModels != null && LeftMenuDetailViewModels.Count > 0)
                {
                    IEnumerable<LeftMenuDetailViewModel> leftCollection = from c in LeftMenuDetailViewModels
                                                                          where c.IsSelected == true
                                                                          select c;
                    if (leftCollection != null && leftCollection.Count() > 0)
                    {
                        LeftMenuDetailViewModel tempDetailVM = leftCollection.First();
                        if (tempDetailVM.MenuResKey == NodesMenu)
                        {
                            result = true;
                        }
                        // app支持导出到PC，不应该禁用
                        if (tempDetailVM.MenuResKey == LeftTreeNodesEnum.Category_Applications) {
                            // Applies regardless of NodesMenu, so callers asking about any node
                            // get true while the applications node is selected.
                            result = true;
                        }
                    }

                }
            }

            return result;
        }



        private static MenuItem CreateMenuItem(string SerialNumber)
        {
            MenuItem menuItem = new MenuItem();
            IPod singlepod = CIPodManager.getInstence().GetCIPodByKey(SerialNumber);

            if (singlepod != null)
            {
                menuItem.Header = singlepod.DeviceInfo.DeviceName;
                Image image = new Image();
                image.Width = 14;
                image.Height = 14;

                if (singlepod.DeviceInfo.DeviceType == DeviceTypeEnum.iPhone
                    || singlepod.DeviceInfo.DeviceType == DeviceTypeEnum.iPhone2G)
                {
                    image.Source = new BitmapImage(new Uri(@"pack://application:,,,/Resources/Image/Common/iphone-icon.png"));
                }
                else if (singlepod.DeviceInfo.DeviceType == DeviceTypeEnum.iPad)
                {
                    image.Source = new BitmapImage(new Uri(@"pack://application:,,,/Resources/Image/Common/ipad-icon.png"));
                }
                else
                {
                    image.Source = new BitmapImage(new Uri(@"pack://application:,,,/Resources/Image/Common/ipod-icon.png"));
                }
                menuItem.Icon = image;

            }
            return menuItem;
        }

        //设置该属性
        public static void SetIsEnableCreateMenu(UIElement element, bool value)
        {
            // Accessor pair XAML uses for the attached property. The getter's cast relies on the
            // stored value being a bool.
            element.SetValue(IsEnableCreateMenuProperty, value);
        }
        //获取属性
        public static bool GetIsEnableCreateMenu(UIElement element)
        {
            return (bool)element.GetValue(IsEnableCreateMenuProperty);
        }
    }
}
