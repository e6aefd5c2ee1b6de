/*
 * Records a visit report and saves it as one row of the reports table. The constructor fills the
 * pickers and the two check lists from shared collections in Publ and Lists, and makes the page
 * its own binding context. Tapping a list row flips that item's chk flag. The save handler reads
 * those flags, the check boxes, the pickers and the quantity entries. It then inserts them over
 * the shared Publ.mycon connection, together with visit values already held in Publ and the
 * date-out and time-out from Publ.getserverdate.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MySql.Data.MySqlClient;
using Xamarin.Forms;

namespace MyVisit
{
    public partial class thereport : ContentPage
    {
        /// <summary>
        /// Read-only, and read through bindings because the constructor sets BindingContext to the
        /// page itself; it gives Publ.stationcount as it is when the binding reads it.
        /// </summary>
        public int AllStations { get { return Publ.stationcount; } }

        public thereport()
        {
            InitializeComponent();
            customername.Text = Publ.branchproperty;
            cmbone.ItemsSource = Publ.ThePurposeOfTreatment;
            cmbtow.ItemsSource = Publ.TheinfestationLevel;
            cmbthree.ItemsSource = Publ.TheHygieneStandrd;
            cmbfour.ItemsSource = Publ.ThePreparationStatus;
            // Both pesticide pickers of a unit share one source list: the l pair is saved with ML,
            // the g pair with MG and the p pair with Pcs, as Btnsave_Clicked labels them through
            // Used.
            tx26l.ItemsSource = tx28l.ItemsSource = Lists.cidemlA;
            tx26g.ItemsSource = tx28g.ItemsSource = Lists.cidekgA;
            tx26p.ItemsSource = tx28p.ItemsSource = Lists.cideqnA;
            // The lists show the shared Publ collections themselves, so the ticks made here stay
            // on those items, and Btnsave_Clicked reads them from there.
            lst.ItemsSource = Publ.repodet1a;
            lst2.ItemsSource = Publ.repodet2a;
            BindingContext = this;
        }

        private void lst_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with a null item; this return
            // keeps that second call from toggling anything.
            if (e.SelectedItem == null) return;
            ((Repodet1)e.SelectedItem).chk = !((Repodet1)e.SelectedItem).chk;
            // Setting ItemsSource to null and back makes the list rebuild every cell from its
            // items, so the tapped row shows its new chk value.
            lst.SelectedItem = null;
            lst.ItemsSource = null;
            lst.ItemsSource = Publ.repodet1a;
        }

        /// <summary>
        /// Same toggle-and-rebuild as lst_ItemSelected, for lst2 and Publ.repodet2a.
        /// </summary>
        private void lst2_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            ((Repodet2)e.SelectedItem).chk = !((Repodet2)e.SelectedItem).chk;
            lst2.SelectedItem = null;
            lst2.ItemsSource = null;
            lst2.ItemsSource = Publ.repodet2a;
        }

        private async void Btnsave_Clicked(object sender, EventArgs e)
        {
            UserDialogs.Instance.ShowLoading("Saving Data....");
            // Awaiting the delay yields the UI thread for 200 ms, so the loading dialog can be
            // drawn before the synchronous database calls below hold the thread.
            await Task.Delay(200);
            try
            {
                // Publ.mycon is shared with other pages; it is opened here only when closed, and
                // it stays open after the save.
                if (Publ.mycon.State == System.Data.ConnectionState.Closed)
                {
                    Publ.mycon.Open();
                }
                var dt = Publ.getserverdate();
                Publ.dateout = dt.ToString("yyyy-MM-dd");
                // hh is the 12-hour clock and tt the AM/PM marker, so in an English culture
                // 14:05:09 is stored as "02:05:09 PM"; the values also stay in Publ.dateout and
                // Publ.timeout.
                Publ.timeout = dt.ToString("hh:mm:ss tt");
                // done is written as the literal 0; every other column comes from a parameter
                // added below.
                MySqlCommand com = new MySqlCommand("insert into reports(kg,branchid,cusid,theuser,datein,timein,dateout,timeout,done,treatment,areatreated,purpose,pests,inflevel,pesticides,hygiene,preparation,details,recomandtion) " +
                    "values (@kg,@branchid,@cusid,@theuser,@datein,@timein,@dateout,@timeout,0,@treatment,@areatreated,@purpose,@pests,@inflevel,@pesticides,@hygiene,@preparation,@details,@recomandtion)", Publ.mycon);
                com.Parameters.AddWithValue("@kg", Publ.GK);
                com.Parameters.AddWithValue("@branchid", Publ.branchid);
                com.Parameters.AddWithValue("@cusid", Publ.thecusid);
                com.Parameters.AddWithValue("@theuser", Publ.tusr);
                com.Parameters.AddWithValue("@datein", Publ.datein);
                com.Parameters.AddWithValue("@timein", Publ.timein);
                com.Parameters.AddWithValue("@dateout", Publ.dateout);
                com.Parameters.AddWithValue("@timeout", Publ.timeout);
                // Ticked takes box and name pairs; with only a1 and a3 ticked, treatment is "GPC,
                // FM", and with none ticked it is "".
                com.Parameters.AddWithValue("@treatment", Ticked(a1, "GPC", a2, "TC", a3, "FM", a4, "Sterilization"));
                com.Parameters.AddWithValue("@areatreated", txtreat.Text.Trim());
                // A picker with nothing chosen has a null SelectedItem, so it is stored as an
                // empty string.
                com.Parameters.AddWithValue("@purpose", cmbone.SelectedItem ?? "");
                com.Parameters.AddWithValue("@pests", Ticked(b1, "Cockroaches", b2, "Rodent", b3, "Ants", b4, "Bed Bugs", b5, "Flying Insects", b6, "Other"));
                com.Parameters.AddWithValue("@inflevel", cmbtow.SelectedItem ?? "");
                // Each Used gives "name quantity unit", or "" when its picker is empty; the empty
                // ones are dropped before joining, so two chosen pesticides give "X 5 ML, Y 2 Pcs"
                // and none gives "".
                com.Parameters.AddWithValue("@pesticides", string.Join(", ", new[] { Used(tx26l, tx27l, "ML"), Used(tx28l, tx29l, "ML"), Used(tx26g, tx27g, "MG"),
                    Used(tx28g, tx29g, "MG"), Used(tx26p, tx27p, "Pcs"), Used(tx28p, tx29p, "Pcs") }.Where(p => p != "")));
                com.Parameters.AddWithValue("@hygiene", cmbthree.SelectedItem ?? "");
                com.Parameters.AddWithValue("@preparation", cmbfour.SelectedItem ?? "");
                // Only items whose chk is true go in, joined in list order; with none ticked the
                // column gets an empty string.
                com.Parameters.AddWithValue("@details", string.Join(", ", Publ.repodet1a.Where(d => d.chk).Select(d => d.details)));
                com.Parameters.AddWithValue("@recomandtion", string.Join(", ", Publ.repodet2a.Where(d => d.chk).Select(d => d.details)));
                com.ExecuteNonQuery();
                // The loading dialog is hidden before each alert; the page pops only after the
                // success alert is dismissed.
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Success", "The Opration Completed Successfuly", "Ok");
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                // A failure anywhere from opening the connection to the insert lands here: its
                // message is shown and the page stays open with its inputs.
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Caution", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// The names of the ticked boxes, given as box, name, box, name ..., joined by commas.
        /// </summary>
        static string Ticked(params object[] options)
        {
            // Even positions must hold CheckBoxes and odd ones their names; the pair count is
            // Length / 2, so an odd last item is ignored. For example, (a1, "GPC", a2, "TC") with
            // only a2 ticked gives "TC".
            return string.Join(", ", Enumerable.Range(0, options.Length / 2).Where(i => ((CheckBox)options[2 * i]).IsChecked).Select(i => options[2 * i + 1]));
        }

        /// <summary>
        /// A chosen pesticide as "name quantity unit", or "" when none is chosen.
        /// </summary>
        static string Used(Picker pesticide, Entry quantity, string unit)
        {
            // A null selection becomes "", so the quantity entry is read only when a pesticide is
            // chosen.
            string name = (pesticide.SelectedItem ?? "").ToString();
            return name == "" ? "" : name + " " + quantity.Text.Trim() + " " + unit;
        }
    }

    /// <summary>
    /// Builds a row of lst: a CheckBox bound to chk beside a Label bound to details.
    /// </summary>
    class DetailsRow
    {
        public thereport root;
        public object[] parentValues;

        /// <summary>
        /// Each call returns a new ViewCell; its bindings take chk and details from the cell's
        /// BindingContext, which is the list item.
        /// </summary>
        public object LoadDataTemplate()
        {
            Grid row = new Grid();
            // The star widths split the row 1 to 6, so the box gets one seventh of the width and
            // the label six sevenths.
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            CheckBox box = new CheckBox { Color = Color.DarkGreen };
            box.SetBinding(CheckBox.IsCheckedProperty, "chk");
            Label text = new Label { VerticalOptions = LayoutOptions.Center };
            text.SetBinding(Label.TextProperty, "details");
            row.Children.Add(box, 0, 0);
            row.Children.Add(text, 1, 0);
            return new ViewCell { View = row };
        }
    }

    /// <summary>
    /// Builds a row of lst2, as DetailsRow does for lst.
    /// </summary>
    class RecommendationsRow : DetailsRow
    {
    }
}
