/*
 * Lets the signed-in employee change their password or open the signature page. Saving checks the
 * old password against the cached value and requires matching, non-empty new entries. It then
 * writes the new password for the current user through the shared connection, updates the cache
 * and goes back. The signature button opens its page only after a prompted password matches.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyVisit
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class emppass : ContentPage
	{
		public emppass()
		{
			InitializeComponent();
			// The fields start empty so the Trim calls in the save handler begin with non-null
			// text.
			old.Text = "";
			nnew.Text = "";
			cconfirm.Text = "";
		}

		private async void cmdback_Clicked(object sender, EventArgs e)
		{
			await Navigation.PopAsync();
		}

		private async void cmdsave_Clicked(object sender, EventArgs e)
		{
			// Both sides are trimmed, so surrounding spaces are ignored.
			if (old.Text.Trim() != Publ.tpass.Trim())
			{
				await DisplayAlert("Caution", "Old Password Is wrong", "Ok");
				return;
			}
			if (nnew.Text.Trim() != cconfirm.Text.Trim())
			{
				await DisplayAlert("Caution", "New Pass And Confirm Is Not Equal", "Ok");
				return;
			}
			if (nnew.Text.Trim() == "")
			{
				await DisplayAlert("Caution", "New Pass is Empty ...! " + Environment.NewLine + "Password can not be Empty ", "Ok");
				return;
			}
			try
			{
				if (Publ.mycon.State == System.Data.ConnectionState.Closed)
				{
					Publ.mycon.Open();
				}
				var command = new MySql.Data.MySqlClient.MySqlCommand("Update emploes  Set thepass=@thepass Where thename=@thename", Publ.mycon);
				command.Parameters.AddWithValue("@thepass", nnew.Text.Trim());
				command.Parameters.AddWithValue("@thename", Publ.theuser.Trim());
				command.ExecuteNonQuery();
				// The cache changes only after the update succeeds, so the next old-password check
				// matches the stored value.
				Publ.tpass = nnew.Text.Trim();
				await DisplayAlert("Success", "The Password Changed Successfuly", "Ok");
				await Navigation.PopAsync();
			}
			catch (Exception ex)
			{
				await DisplayAlert("Caution", ex.Message, "Ok");
			}
		}

		private async void mysign_Clicked(object sender, EventArgs e)
		{
			string signPassword = await DisplayPromptAsync("Enter Password", "Enter Signature Password", "Ok", "Cancel");
			// Null means the prompt was cancelled, so the handler returns without a warning.
			if (signPassword == null)
			{
				return;
			}
			if (signPassword.Trim() != Publ.signpass.Trim())
			{
				await DisplayAlert("Warning", "Wrong Signature Password ...!", "Ok");
			}
			else
			{
				await Navigation.PushAsync(new employsign());
			}
		}
	}
}
