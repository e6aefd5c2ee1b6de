/*
 * Shows the pending station records from Lists.hiba, lets the user switch a record's bait between
 * "New" and "Old", and uploads the records to MySQL. fildata and the selection handler build the
 * same display list: one header row, then a trimmed copy of each record, so display row n stands
 * for Lists.hiba[n - 1]. cmdsave_Clicked finds today's latest gen id for Publ.branchid and stores
 * it in Publ.GK. It then inserts each record not yet marked done into secbar, removes the uploaded
 * records and closes the page. getdata fills Publ.employreport with today's secbar rows for
 * Publ.tusr.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MySql.Data.MySqlClient;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Xamarin.Essentials;
using Acr.UserDialogs;

namespace MyVisit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class empreports : ContentPage
    {
        /// <summary>
        /// The constructor binds a fresh Publ.employreport to lst, but fildata replaces
        /// lst.ItemsSource straight away, so the page opens showing the station rows.
        /// </summary>
        public empreports()
        {
            InitializeComponent();

            Publ.employreport = new List<EmployReport>();
           
            lst.ItemsSource = Publ.employreport;
            fildata();

            BindingContext = this;
        }

        public void fildata()
        {
            // Row 0 is a header styled DarkGreen on White. Data rows follow it, which shifts every
            // record's display index up by one.
            List<HIBA> mydd = new List<HIBA>();
            mydd.Add(new HIBA()
            {
                thedate = "The Date",
                thetime = "The Time",
                bait="The Bait",
                backc = "DarkGreen",
                txc = "White"
            });

          


            for (int i = 0; i < Lists.hiba.Count; i++)
            {
                // Copies are added instead of the original records, so the trimmed text and the
                // row colors never change Lists.hiba itself.
                mydd.Add(new HIBA()
                {
                    thedate = Lists.hiba[i].thedate.Trim(),
                    thetime = Lists.hiba[i].thetime.Trim(),
                    bait = Lists.hiba[i].bait.Trim(),
                    backc="White",
                    txc="Black"
                });
            }


            // The source is cleared before the new list is assigned, so the ListView drops its old
            // rows first.
            lst.ItemsSource = null;
            lst.ItemsSource = mydd;

            // One is subtracted for the header row: with 3 stations mydd.Count is 4 and the label
            // shows 3.
            int count = mydd.Count - 1;
            lbl.Text = " Stations Count : " + count.ToString();
        }

        /// <summary>
        /// Rebuilds Publ.employreport as a header row followed by today's secbar rows for the
        /// current user. The branch name comes from a subquery on branches, aliased sxs.
        /// </summary>
        public void getdata()
        {
            Publ.employreport.Clear();
            Publ.employreport.Add(new EmployReport()
            {
                thebranchname = "Branch Name",
                thedate = "The Date",
                thetime = "The Time"
            });

            // The shared connection is opened only when it is Closed; any other state is used as
            // it is.
            if (Publ.mycon.State == System.Data.ConnectionState.Closed)
                Publ.mycon.Open();

            // The date is written as yyyy-MM-dd text, so it must match the format stored in
            // secbar.thedate.
            MySqlCommand x = new MySqlCommand("Select branchid,thedate,thetime,(Select thename from branches where id = branchid) as sxs from secbar where thedate='" + System.DateTime.Today.ToString("yyyy-MM-dd") + "' And theuser = @theuser", Publ.mycon);
            x.Parameters.AddWithValue("@theuser", Publ.tusr.Trim());
            MySqlDataReader drx = x.ExecuteReader();
            if (drx.HasRows)
            {
                while (drx.Read())
                {
                    Publ.employreport.Add(new EmployReport()
                    {
                        thebranchname = drx["sxs"].ToString(),
                        thedate = drx["thedate"].ToString(),
                        thetime= drx["thetime"].ToString()
                    });
                }
            }
            drx.Close();
            // The header row was just added, so this count is always at least 1 and includes the
            // header. For example, a header plus 4 rows gives a height of 250 and a label of 5.
            if (Publ.employreport.Count > 0)
            {
                lst.HeightRequest = 50 * Publ.employreport.Count;
                lbscount.Text = Publ.employreport.Count.ToString();
            }
        }
        private async void lst_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Maps the display row back to Lists.hiba. Selecting the header gives -1, and the
            // handler ignores it.
            int indx = e.SelectedItemIndex - 1;
            if (indx < 0) return;

            bool ans = await DisplayAlert("this station is a " + Lists.hiba[indx].bait.Trim() +" One", "Do you want To change it ....?", "Yes", "No");
            if (!ans)
            {
                return;
            }
            else
            {
                // A bait of "New" becomes "Old", and any other value becomes "New". The change is
                // made on Lists.hiba itself, so a later save uploads it.
                if (Lists.hiba[indx].bait.Trim() == "New")
                    Lists.hiba[indx].bait = "Old";
                else Lists.hiba[indx].bait = "New";

                // Rebuilds the display exactly as fildata does, so the toggled bait shows up.
                List<HIBA> mydd = new List<HIBA>();
                mydd.Add(new HIBA()
                {
                    thedate = "The Date",
                    thetime = "The Time",
                    bait = "The Bait",
                    backc = "DarkGreen",
                    txc = "White"
                });



                for (int i = 0; i < Lists.hiba.Count; i++)
                {
                    mydd.Add(new HIBA()
                    {
                        thedate = Lists.hiba[i].thedate.Trim(),
                        thetime = Lists.hiba[i].thetime.Trim(),
                        bait = Lists.hiba[i].bait.Trim(),
                        backc = "White",
                        txc = "Black"
                    });
                }


                lst.ItemsSource = null;
                lst.ItemsSource = mydd;

                int count = mydd.Count - 1;
                lbl.Text = " Stations Count : " + count.ToString();

            }



        }

        private async void cmdsave_Clicked(object sender, EventArgs e)
        {
            // Every return path below hides this loading dialog before leaving.
            UserDialogs.Instance.ShowLoading("Saving Data....");
            await Task.Delay(200);


            // The count is taken before any upload and bounds both loops below.
            int a = Lists.hiba.Count;

            if (a < 1)
            {
                await DisplayAlert("!!!", "No Stations Present....!", "Ok");
                UserDialogs.Instance.HideLoading();
                return;
            }
                
            // If the connection cannot be opened, the error is shown and nothing is saved.
            if (Publ.mycon.State == System.Data.ConnectionState.Closed)
            {
                try
                {
                    Publ.mycon.Open();
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Attention", "Can not Connect To Internet Because " + System.Environment.NewLine + ex.Message, "ok");
                    UserDialogs.Instance.HideLoading();
                    return;
                }
            }

            // Gets the highest gen id for this branch today. The scalar query is run for the null
            // check, the empty check and the parse.
            MySqlCommand seleb = new MySqlCommand("Select  id from gen where branchid=@branchid And thedate ='"+ System.DateTime.Today.ToString("yyyy-MM-dd")+ "' Order By id Desc  limit 1", Publ.mycon);
            seleb.Parameters.AddWithValue("@branchid", Publ.branchid);
            
            int gy = 0;

            try
            {
                if (seleb.ExecuteScalar() == null)
                {
                    await DisplayAlert("caution", "No Ready Report  For this Action ! Ask Your Supervisor For This", "Ok");
                    UserDialogs.Instance.HideLoading();
                    return;
                }

                if (seleb.ExecuteScalar().ToString() == "")
                {
                    await DisplayAlert("caution", "No Ready Report  For this Action ! Ask Your Supervisor For This", "Ok");
                    UserDialogs.Instance.HideLoading();
                    return;
                }

                // A value that is not numeric throws here; the catch below reports it and stops.
                gy = int.Parse(seleb.ExecuteScalar().ToString());
            }
            catch (Exception ex)
            {
                await DisplayAlert("caution", ex.Message, "Ok");
                UserDialogs.Instance.HideLoading();
                return;
            }

            // An id of 0 is treated the same as finding no report.
            if (gy != 0)
                Publ.GK = gy;
            else
            {
                await DisplayAlert("caution", "No Ready Report  For this Action ! Ask Your Supervisor For This", "Ok");
                UserDialogs.Instance.HideLoading();
                return;
            }
               


            // Every record inserted in this run shares the same Publ.GK.
            for (int i = 0; i < a; i++)
            {
                try
                {
                    // Records already marked "ok" are skipped. If an insert fails, the records
                    // before it stay marked "ok", so a retry does not insert them again.
                    if (Lists.hiba[i].done != "ok")
                    {
                        MySqlCommand x = new MySqlCommand("insert into secbar (thebar,branchid,thedate,thetime,gk,lati,longi,theuser,bait) values(@thebar,@branchid,@thedate,@thetime,@gk,@lati,@longi,@theuser,@bait)", Publ.mycon);
                        x.Parameters.AddWithValue("@thebar", Lists.hiba[i].thebar.Trim());
                        x.Parameters.AddWithValue("@branchid", Lists.hiba[i].branchid);
                        x.Parameters.AddWithValue("@thedate", Lists.hiba[i].thedate);
                        x.Parameters.AddWithValue("@thetime", Lists.hiba[i].thetime);
                        x.Parameters.AddWithValue("@gk", Publ.GK);
                        x.Parameters.AddWithValue("@lati", Lists.hiba[i].lati);
                        x.Parameters.AddWithValue("@longi", Lists.hiba[i].longi);
                        x.Parameters.AddWithValue("@theuser", Lists.hiba[i].theuser);
                        x.Parameters.AddWithValue("@bait", Lists.hiba[i].bait);
                        x.ExecuteNonQuery();

                        // The record is marked only after ExecuteNonQuery returns without
                        // throwing.
                        Lists.hiba[i].done = "ok";
                    }
                }
                catch (Exception ex)
                {
                    await DisplayAlert("warning", ex.Message, "Ok");
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                    
            }



            // Each pass removes the first record marked "ok". When none is left, FirstOrDefault
            // returns null and Remove finds nothing to delete. For example, with 3 records all
            // uploaded, 3 passes empty the list.
            for (int i = 0; i < a; i++)
            {
                Lists.hiba.Remove(Lists.hiba.FirstOrDefault(h => h.done == "ok"));
            }


            
            await Task.Delay(200);
            UserDialogs.Instance.HideLoading();

            // The success message is shown before the page is popped, so the user sees it before
            // leaving.
            await DisplayAlert("Success", "The Opration Completed Successfuly", "Ok");

            await Navigation.PopAsync();
        }
    }



}
