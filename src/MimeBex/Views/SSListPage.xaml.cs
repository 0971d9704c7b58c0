/*
 * Code-behind that only loads the site list page's XAML layout.
 */
using Xamarin.Forms;

namespace MimeBex.Views
{
    public partial class SSListPage : ContentPage
    {
        public SSListPage()
        {
            InitializeComponent();
        }
    }
}
