/*
 * Code-behind that only loads the settings page's XAML layout.
 */
using Xamarin.Forms;

namespace MimeBex.Views
{
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            InitializeComponent();
        }
    }
}
