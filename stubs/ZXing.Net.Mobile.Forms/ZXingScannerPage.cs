// Stand-in for ZXing.Net.Mobile.Forms (not served here). Camera stand-in: the screen's `scan TEXT` holds a code with that text
// before the scanner page on top, which raises OnScanResult for each of three frames while IsScanning stays true.
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerPage : ContentPage
    {
        public event ScanResultDelegate OnScanResult;
        public bool IsScanning { get; set; } = true;

        public void Scan(string text)
        {
            for (int frame = 0; frame < 3 && IsScanning; frame++)
                OnScanResult?.Invoke(new Result(text, null, null, BarcodeFormat.QR_CODE));
        }
    }
}

namespace ZXing.Mobile
{
    public delegate void ScanResultDelegate(Result result);
}
