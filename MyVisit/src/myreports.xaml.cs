/*
 * Lists today's reports for the current user from MySQL and lets the user open an unsigned one for
 * signing. The constructor creates a fresh shared list, binds it to the list view, then fills it
 * through loaddata. Choosing a row either warns that it is already signed or stores its kg value
 * in Publ.signKG and pushes the signa page.
 */
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyVisit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class myreports : ContentPage
    {
        public myreports()
        {
            // Binding needs this same list instance, so it is created before ItemsSource is set.
            Publ.ramiwafai = new List<evrilix>();
            InitializeComponent();
            lst.ItemsSource = Publ.ramiwafai;
            loaddata();
            BindingContext = Publ.ramiwafai;
            BindingContext = this;
        }
        public void loaddata()
        {
            if (Publ.mycon.State == System.Data.ConnectionState.Closed)
            {
                Publ.mycon.Open();
            }
            // The subquery turns branchid into the branch name, read as bid.
            MySqlCommand mycom = new MySqlCommand("Select done,branchid,kg,(Select thename from branches where id=branchid) as bid  from reports where datein =@datein And theuser=@theuser", Publ.mycon);
            mycom.Parameters.AddWithValue("@datein", DateTime.Today.ToString("yyyy-MM-dd"));
            mycom.Parameters.AddWithValue("@theuser", Publ.tusr.Trim());
            MySqlDataReader myred = mycom.ExecuteReader();
            while (myred.Read())
            {
                Publ.ramiwafai.Add(new evrilix()
                {
                    sereen = myred["bid"].ToString(),
                    ramisereen = int.Parse(myred["kg"].ToString()),
                    donee = int.Parse(myred["done"].ToString())

                });
            }
            // Closing the reader frees the connection for later commands; the connection itself
            // stays open.
            myred.Close();
        }

        private void cmdback_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        private void lst_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A null selection, such as when the selection is cleared, is ignored.
            if (e.SelectedItem == null)
            {
                return;
            }

            evrilix pr = e.SelectedItem as evrilix;
            // Only a done value of exactly 1 counts as signed.
            if (pr.donee == 1)
            {

                DisplayAlert("Caution", "This Report already signed", "ok");

                return;
            }
            Publ.signKG = pr.ramisereen;
            Navigation.PushAsync(new signa());
        }
    }
}
