/*
 * A user control that lists application entries, asks its view model to load them when the control
 * loads, keeps the list sized to the whole control, and links a header check box with the list's
 * selection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TransferUI.Utilities;

namespace TransferUI.View
{
    public partial class ApplicationView : UserControl
    {
        /// <summary>
        /// Set by the first check box click and read by the selection handler; until a click
        /// happens it is null, so selection changes leave the check box alone.
        /// </summary>
        private CheckBox checkbox;
        public ApplicationView()
        {
            this.InitializeComponent();    

        }

        /// <summary>
        /// Loaded can be raised again when the control re-enters the visual tree, so the details
        /// may be requested more than once.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.ApplicationViewModel model= this.DataContext as ViewModel.ApplicationViewModel;
            if (model != null)
            {
                model.GetApplicationDetail();
            }       
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            checkbox = sender as CheckBox;
            if (checkbox != null)
            {
                if (checkbox.IsChecked.Value)
                {
                    checkbox.ToolTip = LanguageResManager.GetResourceValue("DataList_CheckBox_UnCheckAll");
                    listDateView.SelectAll();
                }
                else
                {
                    checkbox.ToolTip = LanguageResManager.GetResourceValue("DataList_CheckBox_CheckAll");
                    listDateView.UnselectAll();
                }

            }
        }

        private void listDateView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (checkbox != null)
            {
                // Any selection short of all items clears the check box, but selecting every row
                // by hand does not check it again.
                if (listDateView.SelectedItems.Count!=listDateView.Items.Count)
                {
                    checkbox.ToolTip = LanguageResManager.GetResourceValue("DataList_CheckBox_CheckAll");
                    checkbox.IsChecked = false;
                }
            }
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                listDateView.Width = e.NewSize.Width;
                listDateView.Height = e.NewSize.Height;
            }
            catch (Exception ex)
            {    
            }
        }
    }

  
}
