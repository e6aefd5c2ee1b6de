/*
 * Shows the signed-in user and logs each valid scanned barcode as a checked station in the shared
 * Lists.hiba collection. catcher pushes a scanner page; on a result it pops the page, demands at
 * least three '#'-separated fields with an integer third field as branch id, rejects a code
 * already listed, then tries GPS, asks about the bait and appends a record. The other buttons open
 * further pages or end the process.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyVisit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class empbasic : ContentPage
    {
        public int counter = 0;
        public string currentbar = "";
        public empbasic()
        {
            InitializeComponent();
            emponame.Text = Publ.tusr;
            // GK is reset to 0 whenever this page is built, and that value is stored as gk in
            // every record added here.
            Publ.GK = 0;
        }
        void ImageButton_Clicked(object sender, EventArgs e)
        {

            catcher();


        }
        async Task getlatlong()
        {
            var locator = Plugin.Geolocator.CrossGeolocator.Current;
            // Any exception from the position request propagates to catcher, which reports it and
            // keeps the coordinates it set beforehand.
            locator.DesiredAccuracy = 10;
            var position = await locator.GetPositionAsync(TimeSpan.FromSeconds(5));

            Publ.lati = position.Latitude.ToString();
            Publ.longi = position.Longitude.ToString();
            

        }

        void cmdexit_Clicked(object sender, EventArgs e)
        {

            // Ends the whole process at once rather than popping this page.
            Environment.Exit(0);


        }

        async void cmdreports_Clicked(object sender, EventArgs e)
        {

            await Navigation.PushAsync(new empreports());

        }

        async void cmdpass_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new emppass());

        }

        protected override bool OnBackButtonPressed()
        {


            // Returning true swallows the hardware back button, so this page cannot be left that
            // way.
            return true;
        }
        public async void catcher()
        {

            string[] splt;
            string tmpbar = "";
            string tmpresault = "";
            var scan = new ZXing.Net.Mobile.Forms.ZXingScannerPage();
            await Navigation.PushAsync(scan);
            // The first handler stops the camera at its first result, so one scan pops the page and
            // runs the checks below once.
            scan.OnScanResult += (resault) => scan.IsScanning = false;
            scan.OnScanResult += (resault) =>
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Navigation.PopAsync();
                tmpresault = resault.ToString();
                splt = tmpresault.Split('#');
                // A scan with fewer than three fields is rejected here or below; "A#B" gives 2
                // parts and stops, while "A#B#7" reaches the parse with branch 7.
                if (splt.Length < 2)
                {
                    await DisplayAlert("Caution", "Not Supported Barcode !", "Ok");
                    return;


                }
                 if (splt.Length == 2)
                {
                    await DisplayAlert("Caution", "Not Supported Barcode !", "Ok");
                    return;
                }
                tmpbar = tmpresault;
                int branch;
                // The third field must parse as Int32, so "A#B#x" is rejected.
                if (!Int32.TryParse(splt[2], out branch))
                {
                    await DisplayAlert("Caution", "Not Supported Barcode !", "Ok");
                    return;
                }
                Publ.branchid = branch;
                // The duplicate check runs before GPS and the bait prompt, so a repeated scan
                // records nothing.
                for (int i = 0; i < Lists.hiba.Count; i++)
                {
                    // Stored codes are kept as scanned, so a repeat matches the raw scan.
                    if (Lists.hiba[i].thebar.Trim() == tmpbar.Trim())
                    {
                        await DisplayAlert("caution", "This station already checked ....!", "Ok");
                        return;
                    }

                }
                try
                {

                    // Zeros are set first so a failed lookup stores "0" instead of the previous
                    // scan's coordinates.
                    Publ.lati = "0";
                    Publ.longi = "0";
                    await getlatlong();

                }
                catch (Exception ex)
                {
                    await DisplayAlert("warning", "GPRS ERROR" + Environment.NewLine + ex.Message, "Ok");

                }

                // Yes is stored as "New" and No as "Old".
                bool answer = await DisplayAlert("", "Did You Change The BAIT...?", "Yes", "No");
                var tmpbait = "Old";
                if (answer)
                {
                    tmpbait = "New";
                }
                Lists.hiba.Add(new HIBA()
                {
                    thebar = tmpbar,
                    branchid = Publ.branchid.ToString(),
                    gk = Publ.GK.ToString(),
                    lati = Publ.lati,
                    longi = Publ.longi,
                    thedate = DateTime.Today.ToString("yyyy-MM-dd"),
                    thetime = DateTime.Now.ToString("HH:mm:ss"),
                    theuser = Publ.tusr,
                    bait = tmpbait

                });



                // Shows the size of the whole shared list, not only the scans made on this page.
                txcounter.Text = Lists.hiba.Count.ToString();
            }
            );
        }

        void lstjob_Clicked(object sender, EventArgs e)
        {


            Navigation.PushAsync(new whattodo());


        }
    }
}
