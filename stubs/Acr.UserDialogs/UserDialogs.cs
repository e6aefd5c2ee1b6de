// Stand-in for Acr.UserDialogs (not served here): the loading dialog only; the text screen shows Loading while it is up.
namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();
        public string Loading { get; private set; }
        public void ShowLoading(string title) => Loading = title;
        public void HideLoading() => Loading = null;
    }
}
