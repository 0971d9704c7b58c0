/*
 * Code-behind that only loads the main page's XAML layout.
 */
using Xamarin.Forms;

namespace MimeBex.Views
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
