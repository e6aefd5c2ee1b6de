/*
 * Starts a visit to a branch, either from a scanned barcode or from a property picked in cmbcus.
 * Both paths find the branch in Publ's lists LBranchId, LBranchName, CustomerID and LPropert,
 * which are read at one shared index. They store the branch in Publ's static fields, take the date
 * and time from the server, insert a row into gen and keep its new id in Publ.GK. Then gotonext
 * counts the branch's stations into Publ.stationcount, hides the loading dialog and opens
 * thefirst. All database work uses the one shared connection Publ.mycon, opened only when it is
 * found closed.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Data;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MySql.Data.MySqlClient;

namespace MyVisit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class basicbar : ContentPage
    {
        public string tmpresault = "";
        public basicbar()
        {
            InitializeComponent();
            // The picker shows LPropert itself, so cmdentr_Clicked maps the chosen item back to an
            // index by comparing trimmed text.
            cmbcus.ItemsSource = Publ.LPropert;
        }
        async void mbar_Clicked(object sender, EventArgs e)
        {
            ZXing.Net.Mobile.Forms.ZXingScannerPage scan = new ZXing.Net.Mobile.Forms.ZXingScannerPage();
            await Navigation.PushAsync(scan);
            scan.OnScanResult += resault =>
            {
                // Stops the camera at its first result, so one code starts one visit.
                scan.IsScanning = false;
                // Navigation and alerts run inside a main-thread callback, where the page can
                // safely pop the scanner and show dialogs.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    tmpresault = resault.Text;//scan resault
                    await Navigation.PopAsync();
                    if (tmpresault == "")   //error
                        return;
                    if (!tmpresault.Contains("#"))
                    {
                        await DisplayAlert("Caution", "Not Supported Barcode !", "Ok");
                        return;
                    }
                    // For a code "A#12#x", Split gives three parts and id[1] is "12", so the
                    // branch is 12; a code ending in '#' gives an empty id[1], which fails
                    // TryParse below.
                    string[] id = tmpresault.Split('#');
                    if(id.Length < 2)
                    {
                        await DisplayAlert("Caution", "Not Supported Barcode !", "Ok");
                        return;
                    }
                    // Only the text after the first '#' is read as the branch id; a non-numeric
                    // part, or the id of no known branch, gets the same alert as a code without '#'.
                    int branch;
                    if (!Int32.TryParse(id[1], out branch) || !Publ.LBranchId.Contains(branch))
                    {
                        await DisplayAlert("Caution", "Not Supported Barcode !", "Ok");
                        return;
                    }
                    Publ.branchid = branch;
                    Publ.branchname = "";
                    // The id is one of LBranchId's, so the loop below finds its entry.
                    int n = Publ.LBranchId.Count;
                    for (int i = 0; i < n; i = i + 1)
                    {
                        if (Publ.LBranchId[i] == Publ.branchid)
                        {
                            Publ.branchname = Publ.LBranchName[i];
                            // CustomerID, LPropert and LBranchName are read at the same index as
                            // LBranchId, so each must be at least as long as LBranchId.
                            Publ.thecusid = Publ.CustomerID[i];
                            Publ.branchproperty = Publ.LPropert[i];
                            break;  // I found it - I don't need to look further
                        }
                    }
                    UserDialogs.Instance.ShowLoading("Loading ....");
                    await Task.Delay(200);
                    if (Publ.mycon.State == ConnectionState.Closed)
                    {
                        Publ.mycon.Open();
                    }
                    // datein looks like "2024-03-05" and timein uses a 12-hour clock with an AM or
                    // PM marker, such as "02:05:09 PM".
                    var dt = Publ.getserverdate();
                    Publ.datein = dt.ToString("yyyy-MM-dd");
                    Publ.timein = dt.ToString("hh:mm:ss tt");
                    // The insert returns no rows, so ExecuteScalar reads the value of the SELECT;
                    // LAST_INSERT_ID is per connection, so it gives the id of this gen row.
                    MySqlCommand comgen = new MySqlCommand("insert into gen(doit,branchid,thedate) " +
                                                        "values ('By Barcode',@branchid,@thedate)  ; SELECT LAST_INSERT_ID();", Publ.mycon);
                    comgen.Parameters.AddWithValue("@branchid", Publ.branchid);
                    comgen.Parameters.AddWithValue("@thedate", Publ.datein);
                    Publ.GK = int.Parse(comgen.ExecuteScalar().ToString());

                    UserDialogs.Instance.HideLoading();

                    gotonext();
                    return;
                });
            };
        }

       

        async void cmdentr_Clicked(object sender, EventArgs e)
        {
            UserDialogs.Instance.ShowLoading("Please wait ...");
            await Task.Delay(200);
            // The loading dialog is shown before this check, so it is hidden again before leaving
            // when nothing is picked.
            if (cmbcus.SelectedIndex<0)
            {
                UserDialogs.Instance.HideLoading();
                return;
            }
            // Only the open is guarded: a MySqlException shows the server's message and ends the
            // handler without starting a visit.
            try
            {
                if (Publ.mycon.State == ConnectionState.Closed)
                {
                    Publ.mycon.Open();
                }
            }
            catch(MySqlException er)
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Warning", er.Message, "Ok");
                return;
            }
            
            Publ.branchproperty = cmbcus.SelectedItem.ToString().Trim();
            int n = Publ.LBranchName.Count;
            for (int i = 0; i < n; i = i + 1)
            {
                // The first matching entry starts the visit, as in mbar_Clicked.
                if (Publ.LPropert[i].Trim() == cmbcus.SelectedItem.ToString().Trim())
                {
                    Publ.thecusid = Publ.CustomerID[i];
                    Publ.branchid = Publ.LBranchId[i];
                    
                    var dt = Publ.getserverdate();
                    Publ.datein = dt.ToString("yyyy-MM-dd");
                    Publ.timein = dt.ToString("hh:mm:ss tt");
                    // This is the same insert as the scan path, including its fixed "By Barcode"
                    // text in doit.
                    MySqlCommand comgen = new MySqlCommand("insert into gen(doit,branchid,thedate) " +
                                                        "values ('By Barcode',@branchid,@thedate)  ; SELECT LAST_INSERT_ID();", Publ.mycon);
                    comgen.Parameters.AddWithValue("@branchid", Publ.branchid);
                    comgen.Parameters.AddWithValue("@thedate", Publ.datein);
                    Publ.GK = int.Parse(comgen.ExecuteScalar().ToString());

                    gotonext();
                    // The loop stops after gotonext, so at most one gen row is written per tap.
                    break;
                }
            }
            return;
        }


        /// <summary>
        /// Being async void, it runs synchronously up to PushAsync, so stationcount is set before
        /// the caller's next line, but the navigation itself is never awaited.
        /// </summary>
        public async void gotonext()
        {
            if (Publ.mycon.State == ConnectionState.Closed)
            {
                Publ.mycon.Open();
            }
            MySqlCommand com2;
            com2 = new MySqlCommand("Select COUNT(ID) from stations where branchid=@branchid", Publ.mycon);
            com2.Parameters.AddWithValue("@branchid", Publ.branchid);
            // The count query runs twice, once to test for null and once to read the number; a
            // result of "3" gives a stationcount of 3.
            if (com2.ExecuteScalar() == null)
            {
                Publ.stationcount = 0;
            }
            else
            {
                Publ.stationcount = int.Parse(com2.ExecuteScalar().ToString());
            }
            // Hides the loading dialog shown by either click handler before thefirst opens.
            UserDialogs.Instance.HideLoading();
            await Navigation.PushAsync(new thefirst());
        }
    }
}
