// Stand-in for ZXing.Net.Mobile.Forms (not served here). Camera stand-in: the screen's `scan TEXT` raises OnScanResult on the scanner page on top with that text.
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerPage : ContentPage
    {
        public event ScanResultDelegate OnScanResult;

        public void Scan(string text)
        {
            OnScanResult?.Invoke(new Result(text, null, null, BarcodeFormat.QR_CODE));
        }
    }
}

namespace ZXing.Mobile
{
    public delegate void ScanResultDelegate(Result result);
}
