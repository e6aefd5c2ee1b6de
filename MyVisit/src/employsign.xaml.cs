/*
 * Saves a signature drawn on the pad as PNG bytes into the sign column of the emploes row whose
 * name matches the current user. It uses the shared connection in Publ, then returns to the
 * previous page.
 */
using System;
using System.IO;
using MySql.Data.MySqlClient;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyVisit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class employsign : ContentPage
    {
        public employsign()
        {
            InitializeComponent();
        }

        async void cmdsave_Clicked(object sender, EventArgs e)
        {
            var ms = await PadView.GetImageStreamAsync(SignaturePad.Forms.SignatureImageFormat.Png);
            // A blank pad gives no image.
            if (ms == null)
            {
                await DisplayAlert("warning", "Signature is missing !", "ok");
                return;
            }

            var reader = new BinaryReader(ms);
            // Rewinds the stream so the whole image is read from its first byte.
            reader.BaseStream.Position = 0;
            byte[] thepic = reader.ReadBytes((int) ms.Length);

            try
            {
                // A closed shared connection is replaced with a new one built from Publ.conn; any
                // other state reuses the existing object.
                if (Publ.mycon.State == System.Data.ConnectionState.Closed)
                {
                    Publ.mycon = new MySqlConnection(Publ.conn);
                    Publ.mycon.Open();
                }

                MySqlCommand myComm = new MySqlCommand("Update emploes Set sign= @sign where thename=@thename;", Publ.mycon);
                // Sizes the blob parameter to the image's byte count.
                myComm.Parameters.Add("@sign", MySqlDbType.Blob, thepic.Length);
                myComm.Parameters["@sign"].Value = thepic;
                // If no row matches the trimmed user name, nothing is updated and the success
                // alert still appears.
                myComm.Parameters.AddWithValue("@thename", Publ.theuser.Trim());

                myComm.ExecuteNonQuery();
                await DisplayAlert("Success", "Your Signature has been saved", "ok");
                await Navigation.PopAsync();

            }
            catch (
            Exception ex)
            {
                // On any failure the page stays open so the user can retry.
                await DisplayAlert("P", ex.Message, "ok");
            }
        }
    }
}
