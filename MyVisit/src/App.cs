/*
 * Shows MainPage first inside a NavigationPage, so pages can be pushed.
 */
using Xamarin.Forms;

namespace MyVisit
{
    public class App : Application
    {
        public App()
        {
            MainPage = new NavigationPage(new MainPage());
        }
    }
}
