/*
 * Code-behind that only loads the maintenance page's XAML layout.
 */
using Xamarin.Forms;

namespace MimeBex.Views
{
    public partial class MaintenancePage : ContentPage
    {
        public MaintenancePage()
        {
            InitializeComponent();
        }
    }
}
