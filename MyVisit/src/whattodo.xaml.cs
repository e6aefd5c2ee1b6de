/*
 * Lists the jobs that the user's team has for today and opens the location of a chosen one. The
 * constructor queries today's jobs for Publ.team over the shared Publ.mycon connection, turning
 * each row into a TeamJob with branch name, property and coordinates. Choosing a job hands its
 * coordinates to joblocation through Publ before that page is pushed.
 */
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyVisit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class whattodo : ContentPage
    {
        public whattodo()
        {
            InitializeComponent();
            List<TeamJob> jobs = new List<TeamJob>();
            if (Publ.mycon.State == System.Data.ConnectionState.Closed)
            {
                Publ.mycon.Open();
            }
            // The subqueries look up the branch's name and property by each job's branchid.
            MySqlCommand mycom = new MySqlCommand("Select lati,longi,(Select thename from branches where id=branchid) as bname,(Select property from branches where id=branchid) as bprop from jobs where thedate=@thedate And team=@team", Publ.mycon);
            // Jobs match on the device's current day written as yyyy-MM-dd text.
            mycom.Parameters.AddWithValue("@thedate", DateTime.Today.ToString("yyyy-MM-dd"));
            mycom.Parameters.AddWithValue("@team", Publ.team);
            MySqlDataReader myred = mycom.ExecuteReader();
            while (myred.Read())
            {
                jobs.Add(new TeamJob()
                {
                    thebranchname = myred["bname"].ToString(),
                    theproperty = myred["bprop"].ToString(),
                    lati = myred["lati"].ToString(),
                    longi = myred["longi"].ToString()
                });
            }
            // The reader is closed before the constructor ends, since the shared connection can
            // have only one open reader at a time.
            myred.Close();
            lst.ItemsSource = jobs;
        }

        private void cmdback_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        private void lst_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            TeamJob job = e.SelectedItem as TeamJob;
            // The coordinates stay strings as read from the database; Publ carries them to the
            // joblocation page pushed next.
            Publ.job_lati = job.lati;
            Publ.job_longi = job.longi;
            Navigation.PushAsync(new joblocation());
        }
    }
}
