using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;
using ZXingScannerPage = ZXing.Net.Mobile.Forms.ZXingScannerPage;

namespace MyVisit
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class thefirst : ContentPage
	{
		public thefirst()
		{
			InitializeComponent();
			lbluser.Text = "Hello : "+Publ.tusr;
		}

		/// <summary>
		/// Returning true swallows the hardware back button so this home page cannot be left that
		/// way.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			return true;
		}
		private void Cregit_Clicked(object sender, EventArgs e)
		{
			nav(1);
		}

		private void Crepo_Clicked(object sender, EventArgs e)
		{
			nav(2);
		}
		private void Coption_Clicked(object sender, EventArgs e)
		{
			nav(3);
		}

		private async void nav(int xpage)
		{
			if (xpage == 1)
			{
				await Navigation.PushAsync(new thereport());
			}
			if (xpage == 2)
			{
				await Navigation.PushAsync(new empreports());
			}
			if (xpage==3)
			{
				await Navigation.PushAsync(new emppass());
			}
			if (xpage == 4)
			{
				await Navigation.PushAsync(new myreports());
			}



		}
		private async void Cexit_Clicked(object sender, EventArgs e)
		{

			// Exit asks for confirmation only while unsaved visits remain queued in Lists.hiba.
			if (Lists.hiba.Count > 0)
			{
				if (
				await DisplayAlert(
					   "Attention", "Stations Not saved yet Are you sure want to exit .....?", "Yes", "No")==false)
						return;
			}
			System.Environment.Exit(0);
		}

		private void cbar_Clicked(object sender, EventArgs e)
		{
			catcher();
		}
		public async void catcher()
		{
			string[] splt;
			string tmpbar = "";
			string tmpresault = "";
			
			var scan = new ZXingScannerPage();
			await Navigation.PushAsync(scan);
			scan.OnScanResult += (resault) =>
			{
				// Stops the camera at its first result, so one code is handled once.
				scan.IsScanning = false;
				Device.BeginInvokeOnMainThread(async () =>
				{


					// The scanner page is popped before the result is handled so alerts appear
					// over this page.
					await Navigation.PopAsync();
					tmpresault = resault.ToString();
					splt = tmpresault.Split('#');
					if (splt.Length < 2)
					{
						await DisplayAlert("Caution", "Not Supported Barcode !", "Ok");
						return;
					}
					else
					{
						if(splt.Length==2)
						{
							await DisplayAlert("Caution", "Not Supported Barcode !", "Ok");
							return;
						}
					}
					tmpbar = tmpresault;
					// The third '#'-separated field is read as the branch id; it must be an integer.
					int branch;
					if (!Int32.TryParse(splt[2], out branch))
					{
						await DisplayAlert("Caution", "Not Supported Barcode !", "Ok");
						return;
					}
					Publ.branchid = branch;
					for (int gk = 0; gk < Lists.hiba.Count; gk++)
					{
						// A station already queued in this session is rejected before any GPS or
						// bait prompt.
						if (Lists.hiba[gk].thebar.Trim() == tmpbar.Trim())
						{
							await DisplayAlert("caution", "This station already checked ....!", "Ok");
							return;
						}
					}
					try
					{
						// Reset to "0" first so a failed or timed-out fix leaves zeros rather than
						// the previous station's position.
						Publ.lati = "0";
						Publ.longi = "0";
						await Getlatlong();
					}
					catch(Exception ex)
					{
						// A failed or timed-out fix is reported, and the station keeps the zeros.
						await DisplayAlert("warning", "GPRS ERROR"+Environment.NewLine+ex.Message, "Ok");
					}
					bool yesnot=await DisplayAlert("", "Did You Change The BAIT...?", "Yes", "No");
					string baitstatus = "Old";
					if (yesnot)
					{
						baitstatus = "New";
					}
					DateTime wh = Publ.getserverdate();
					string mydate = wh.ToString("yyyy-MM-dd");
					string Mytime = wh.ToString("hh:mm:ss tt");

					// Every field is kept as plain text; empreports hands each to its insert as a
					// parameter.
					Lists.hiba.Add(new HIBA
					{
						thebar = tmpbar,
						branchid = Publ.branchid.ToString(),
						gk = Publ.GK.ToString(),
						lati = Publ.lati,
						longi = Publ.longi,
						thedate = mydate,
						thetime = Mytime,
						theuser = Publ.tusr,
						bait= baitstatus
					});
				});
			};



		}
		private async Task Getlatlong()
		{
			var locator = CrossGeolocator.Current;
			locator.DesiredAccuracy = 10;
			// Waits at most five seconds for a fix, asking for 10 m accuracy.
			var position = await locator.GetPositionAsync(TimeSpan.FromSeconds(5));
			Publ.lati = position.Latitude.ToString();
			Publ.longi = position.Longitude.ToString();
		}

		private void lstjob_Clicked(object sender, EventArgs e)
		{
			Navigation.PushAsync(new whattodo());
		}

		private void ccusrepo_Clicked(object sender, EventArgs e)
		{
			nav(4);
		}
	}
}
