using System.Collections.Generic;
using System.Windows;

namespace HTML11
{
    //
    // OptionsDialog
    //
    // Edits the global options: OK writes the choices into the options it was given
    //
    public partial class OptionsDialog : Window
    {
        //
        // Construct
        //
        public OptionsDialog(List<string> deviceNames, Options options)
        {
            InitializeComponent();
            this.options = options;
            deviceComboBox.ItemsSource = deviceNames;
            deviceComboBox.SelectedItem = options.mobileDeviceName;
            livePreviewCheckBox.IsChecked = options.enableLivePreviewForStaticPages;
        }

        //
        // Write the choices and close
        //
        private void OnOK(object sender, RoutedEventArgs e)
        {
            options.mobileDeviceName = (string)deviceComboBox.SelectedItem ?? options.mobileDeviceName;
            options.enableLivePreviewForStaticPages = livePreviewCheckBox.IsChecked == true;
            DialogResult = true;
        }

        // Locals
        Options options;
    }
}
