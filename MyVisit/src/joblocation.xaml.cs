/*
 * Shows a job's coordinates on a Google Maps page inside a web view, and returns to the previous
 * page when the back button is clicked.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyVisit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class joblocation : ContentPage
    {

        public joblocation()
        {
            InitializeComponent();
            // Trimming both values keeps stray spaces out of the query, so "12.5 " and " 77.6"
            // become q=12.5,77.6; either value being null would throw here.
            string add = "https://www.google.com/maps?q=" + Publ.job_lati.Trim() + "," + Publ.job_longi.Trim();
            wb.Source = new UrlWebViewSource { Url = add };
        }
        private void cmdback_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
    }
}
