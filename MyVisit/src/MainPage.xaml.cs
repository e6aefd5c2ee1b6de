/*
 * Login page that checks the typed user name and password against the emploes table and copies the
 * matched row's details into shared static Publ fields. login validates input, shows a loading
 * dialog, reopens the shared Publ.mycon connection when it is closed, and then calls
 * Makeconnection. Users whose auth is 0 go straight to empbasic. Everyone else first has several
 * lookup lists filled from their tables, and then afterlogin is opened. Every exit path of
 * Makeconnection hides the loading dialog.
 */
using Acr.UserDialogs;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MyVisit
{
	[DesignTimeVisible(true)]
	public partial class MainPage : ContentPage
	{
		/// <summary>
		/// Command for the credential query, rebuilt on each login attempt.
		/// </summary>
		public MySqlCommand Mycom;

		public MainPage()
		{
			InitializeComponent();
			
			// Both fields start as empty strings so that login can call Trim on them before
			// anything has been typed.
			usr.Text = "";
			pass.Text = "";

			Publ.myver = Xamarin.Essentials.VersionTracking.CurrentVersion.ToString();
			Lists.hiba = new List<HIBA>();
		}

		private void Loginer_Clicked(object sender, EventArgs e)
		{
			login();
		}

		private void Makeconnection()
		{
			// The inputs are passed as parameters and trimmed, so " bob " matches a stored "bob".
			Mycom = new MySqlCommand("Select * from emploes where thename=@thename ANd thepass=@thepass", Publ.mycon);
			Mycom.Parameters.AddWithValue("@thename", usr.Text.Trim());
			Mycom.Parameters.AddWithValue("@thepass", pass.Text.Trim());
			MySqlDataReader RD1 = Mycom.ExecuteReader();

			// With no matching row the reader is closed before returning, because one connection
			// can have only one open reader at a time.
			if (!RD1.HasRows)
			{
				DisplayAlert("Attention", "Wrong User Name Or Password", "Ok");
				RD1.Close();
				UserDialogs.Instance.HideLoading();
				return;
			}

			// Only the first row is used, so if names repeat the first match wins.
			RD1.Read();

			Publ.tusr = RD1["fulname"].ToString().Trim();
			// Int32.Parse requires the auth column to hold integer text.
			Publ.employauth = Int32.Parse(RD1["auth"].ToString());
			Publ.tpass = pass.Text.Trim();
			Publ.theuser = RD1["thename"].ToString().Trim();
			Publ.signpass = RD1["signpass"].ToString().Trim();
			Publ.team = RD1["team"].ToString().Trim();

			RD1.Close();

			// Auth 0 skips all the lookup loading below.
			if (Publ.employauth == 0)
			{
				UserDialogs.Instance.HideLoading();
				Navigation.PushAsync(new empbasic());
				return;
			}

			// The shared lists are cleared so that logging in again does not append duplicate
			// entries.
			Publ.LBranchId.Clear();
			Publ.LBranchName.Clear();
			Publ.LPropert.Clear();
			Publ.CustomerID.Clear();
			Publ.TheAriaTreated.Clear();
			Publ.ThePurposeOfTreatment.Clear();
			Publ.TheinfestationLevel.Clear();
			Publ.ThePesticideUsed.Clear();
			Publ.TheHygieneStandrd.Clear();
			Publ.ThePreparationStatus.Clear();

			// Each branch row adds one item to each of four lists, so index i refers to the same
			// branch in all of them.
			RD1 = new MySqlCommand("Select * from branches Order by property", Publ.mycon).ExecuteReader();

			if (RD1.HasRows)
			{
				while (RD1.Read())
				{
					Publ.LBranchId.Add(Int32.Parse(RD1["id"].ToString()));
					Publ.LBranchName.Add(RD1["thename"].ToString());
					Publ.LPropert.Add(RD1["property"].ToString());
					Publ.CustomerID.Add(Int32.Parse(RD1["cusid"].ToString()));
				}
			}

			RD1.Close();

			// Each lookup table follows the same steps: read every thename, then close the reader
			// before the next query.
			RD1 = new MySqlCommand("Select thename from areatreated", Publ.mycon).ExecuteReader();

			if (RD1.HasRows)
			{
				while (RD1.Read())
				{
					Publ.TheAriaTreated.Add(RD1["thename"].ToString());
				}
			}

			RD1.Close();

			RD1 = new MySqlCommand("Select thename from prposeoftreat", Publ.mycon).ExecuteReader();

			if (RD1.HasRows)
			{
				while (RD1.Read())
				{
					Publ.ThePurposeOfTreatment.Add(RD1["thename"].ToString());
				}
			}

			RD1.Close();

			RD1 = new MySqlCommand("Select thename from inflevel", Publ.mycon).ExecuteReader();

			if (RD1.HasRows)
			{
				while (RD1.Read())
				{
					Publ.TheinfestationLevel.Add(RD1["thename"].ToString());
				}
			}

			RD1.Close();
			RD1 = new MySqlCommand("Select thename from pestiused", Publ.mycon).ExecuteReader();

			if (RD1.HasRows)
			{
				while (RD1.Read())
				{
					Publ.ThePesticideUsed.Add(RD1["thename"].ToString());
				}
			}

			RD1.Close();

			RD1 = new MySqlCommand("Select thename from hygien", Publ.mycon).ExecuteReader();

			if(RD1.HasRows)
			{
				while (RD1.Read())
				{
					Publ.TheHygieneStandrd.Add(RD1["thename"].ToString());
				}
			}

			RD1.Close();

			RD1 = new MySqlCommand("Select thename from preparationstatus", Publ.mycon).ExecuteReader();

			if (RD1.HasRows)
			{
				while (RD1.Read())
				{
					Publ.ThePreparationStatus.Add(RD1["thename"].ToString());
				}
			}

			RD1.Close();

			// Items are numbered from 1 in read order, so three rows get 1, 2 and 3.
			int j = 0;

			Publ.repodet1a = new List<Repodet1>();

			RD1 = new MySqlCommand("Select thename from Repo_Details", Publ.mycon).ExecuteReader();

			if (RD1.HasRows)
			{
				while (RD1.Read())
				{
					j += 1;

					Publ.repodet1a.Add(new Repodet1 { numm = j, chk = false, details = RD1["thename"].ToString() });
				}
			}

			RD1.Close();

			// The counter is reset so the recommendation numbers also start at 1.
			j = 0;

			Publ.repodet2a = new List<Repodet2>();

			RD1 = new MySqlCommand("Select thename from repo_recomandtion", Publ.mycon).ExecuteReader();

			if (RD1.HasRows)
			{
				while (RD1.Read())
				{
					j += 1;

					Publ.repodet2a.Add(new Repodet2 { numm = j, chk = false, details = RD1["thename"].ToString() });
				}
			}

			RD1.Close();
			UserDialogs.Instance.HideLoading();


			nav();
		}

		/// <summary>
		/// The page is pushed without the caller waiting for it.
		/// </summary>
		private async void nav()
        {
			await Navigation.PushAsync(new afterlogin());
		}

		private void usr_Completed(object sender, EventArgs e)
		{
			pass.Focus();
		}

		private void pass_Completed(object sender, EventArgs e)
		{
			login();
		}

		public async void login()
		{
			// A blank name or password returns silently, with no message.
			if (usr.Text.Trim() == "")
			{
				return;
			}

			if (pass.Text.Trim() == "")
			{
				return;
			}

			UserDialogs.Instance.ShowLoading("Please wait....");
			// The short await lets the loading dialog appear before the synchronous database calls
			// start.
			await Task.Delay(200);

			try
			{
				// A new connection is built from Publ.conn only when the state is Closed; any
				// other state reuses the existing one.
				if (Publ.mycon.State == System.Data.ConnectionState.Closed)
				{
					Publ.mycon = new MySqlConnection(Publ.conn);
					Publ.mycon.Open();
				}

				Makeconnection();
			}
			catch (MySqlException mye)
			{
				// The dialog is hidden before the error text from the database is shown.
				UserDialogs.Instance.HideLoading();
				await DisplayAlert("Caution", mye.Message, "ok");
			}
		}
	}
}
