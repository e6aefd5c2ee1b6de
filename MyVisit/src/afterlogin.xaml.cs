using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MyVisit;
using MySql.Data.MySqlClient;

namespace MyVisit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class afterlogin : ContentPage
    {
        public afterlogin()
        {
            InitializeComponent();
            getcides();
        }

        private void cmdwhatjob_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new whattodo());
        }

        private void cmdgotobar_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new basicbar());
        }

        /// <summary>
        /// Fills the three pesticide lists in Lists from the cide table by kind: "m" rows go to
        /// cidemlA, "k" to cidekgA, "q" to cideqnA. Other kinds are skipped. The lists are emptied
        /// first, so building this page again fills them afresh.
        /// </summary>
        public async void getcides()
        {
            Lists.cidemlA.Clear();
            Lists.cidekgA.Clear();
            Lists.cideqnA.Clear();
            // Each list gets an empty entry ahead of the database names, so the entry is there
            // even when the query fails or returns no rows.
            Lists.cidemlA.Add("");
            Lists.cidekgA.Add("");
            Lists.cideqnA.Add("");
            try
            {                
                // A failure to open the connection gets the alert below too.
                if (Publ.mycon.State == System.Data.ConnectionState.Closed)
                {
                    Publ.mycon.Open();
                }
                MySqlCommand mys = new MySqlCommand("Select * from cide", Publ.mycon);
                MySqlDataReader Datacide = mys.ExecuteReader();
                if (Datacide.HasRows)
                {
                    while (Datacide.Read())
                    {
                        if (Datacide["kind"].ToString().Trim() == "m")
                        {
                            Lists.cidemlA.Add(Datacide["thename"].ToString().Trim());
                        }
                        if (Datacide["kind"].ToString().Trim() == "k")
                        {
                            Lists.cidekgA.Add(Datacide["thename"].ToString().Trim());
                        }
                        if (Datacide["kind"].ToString().Trim() == "q")
                        {
                            Lists.cideqnA.Add(Datacide["thename"].ToString().Trim());
                        }


                    }
                }
                // The reader is only closed when no exception occurs.
                Datacide.Close();
            }
            catch (Exception eer)
            {
                await DisplayAlert("Attension", eer.Message, "Ok");
            }
        }
    }
}
