/*
 * Collects a client number and a signature drawn on a pad, then stores them. Saving checks the
 * number and exports the pad as PNG bytes. One batched command then marks the report with kg equal
 * to Publ.signKG as done and inserts the image, Publ.GK, Publ.tusr and the client number into
 * signeture. After that the page returns to the previous one. On any error the exception message
 * is shown and the page stays open.
 */
using System;
using System.IO;
using SignaturePad.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyVisit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class signa : ContentPage
    {
        public signa()
        {
            InitializeComponent();
            txnum.Text = "";
        }

        private async void Signasave_Clicked(object sender, EventArgs e)
        {
			// Trim makes a whitespace-only entry count as missing.
			if (txnum.Text.Trim() == "")
			{
				await DisplayAlert("warning", "Client Number is missing !", "ok");
				return;
			}
			// From here on, every exit path hides the overlay and stops the indicator again.
			indeca.IsRunning = true;
			mypop.IsVisible = true;
			Stream n1 = await PadView.GetImageStreamAsync(SignatureImageFormat.Png);
			// A blank pad gives no image.
			if (n1 == null)
			{
				await DisplayAlert("warning", "Signature is missing !", "ok");
				mypop.IsVisible = false;
				indeca.IsRunning = false;
				return;
			}
			// Position is reset to 0 so ReadBytes starts at the first PNG byte, whatever position
			// the stream was handed back with.
			BinaryReader br1 = new BinaryReader(n1) { BaseStream = { Position = 0 } };
			byte[] mybit1 = br1.ReadBytes((int)n1.Length);
			try
			{
				if (Publ.mycon.State == System.Data.ConnectionState.Closed)
				{
					Publ.mycon = new MySql.Data.MySqlClient.MySqlConnection(Publ.conn);
					Publ.mycon.Open();
				}
				var the_clientnum = txnum.Text.Trim();
				// Both statements run as one batch. The image, user and client number travel as
				// parameters, while signKG and GK are written into the SQL text as numbers.
				MySql.Data.MySqlClient.MySqlCommand cmda1 = new MySql.Data.MySqlClient.MySqlCommand("update reports set done=1 where kg=" + Publ.signKG + ";  insert into signeture(gk,theimage,theuser,clientnum) Values (" + Publ.GK + ",@theimage,@theuser,@clientnum)", Publ.mycon);
				// The blob parameter's size is set to the exact byte count of the image.
				cmda1.Parameters.Add("@theimage", MySql.Data.MySqlClient.MySqlDbType.Blob, mybit1.Length);
				cmda1.Parameters["@theimage"].Value = mybit1;
				cmda1.Parameters.AddWithValue("@theuser", Publ.tusr);
				cmda1.Parameters.AddWithValue("@clientnum", the_clientnum.Trim());
				cmda1.ExecuteNonQuery();
				await DisplayAlert("Success", "Every Thing is Good...", "ok");
				mypop.IsVisible = false;
				indeca.IsRunning = false;
				// Navigation back happens only after the success alert has been dismissed.
				await Navigation.PopAsync();
			}
			catch (Exception c)
			{
				await DisplayAlert("Attention", c.Message, "ok");
				mypop.IsVisible = false;
				indeca.IsRunning = false;
			}
		}
	}
}
