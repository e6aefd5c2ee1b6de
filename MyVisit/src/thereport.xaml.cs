/*
 * Builds a pest-treatment visit report page entirely in code. InitializeComponent stacks labels,
 * check boxes, pickers, entries, two list views and a save button into one StackLayout, which sits
 * in a centred StackLayout inside a ScrollView set as the page Content. Small static factory
 * methods give each kind of control a shared look, while AddColumns, AddRows and AddPesticideRow
 * lay out the grids. The fields keep references to the input controls so other parts of the
 * partial class can read them, and only currentstations takes data by binding. Each list view gets
 * a row loader holding the page and its layout objects.
 */
using Xamarin.Forms;

namespace MyVisit
{
    public partial class thereport
    {
        /// <summary>
        /// customername and lblof start with empty text, while currentstations gets its text from
        /// the AllStations binding set in InitializeComponent.
        /// </summary>
        Label customername;
        Label currentstations;
        Label lblof;
        /// <summary>
        /// a1 to a4 sit in the Treatment grid, each left of its option label, in the order GPC, TC,
        /// FM, Sterilization.
        /// </summary>
        CheckBox a1;
        CheckBox a2;
        CheckBox a3;
        CheckBox a4;
        Entry txtreat;
        Picker cmbone;
        /// <summary>
        /// b1 to b6 fill a two-row pest grid, three per row, so b4 to b6 sit beside Bed Bugs,
        /// Flying Insects and Other.
        /// </summary>
        CheckBox b1;
        CheckBox b2;
        CheckBox b3;
        CheckBox b4;
        CheckBox b5;
        CheckBox b6;
        Picker cmbtow;
        /// <summary>
        /// Each tx26 to tx29 group forms one pesticide row: suffix l is the ML row, g the MG row
        /// and p the Pcs row, where 26 and 28 pick a pesticide and 27 and 29 hold its quantity.
        /// </summary>
        Picker tx26l;
        Entry tx27l;
        Picker tx28l;
        Entry tx29l;
        Picker tx26g;
        Entry tx27g;
        Picker tx28g;
        Entry tx29g;
        Picker tx26p;
        Entry tx27p;
        Picker tx28p;
        Entry tx29p;
        Picker cmbthree;
        Picker cmbfour;
        ListView lst;
        ListView lst2;
        Button btnsave;

        /// <summary>
        /// Builds the whole page in code, so the order of the Children.Add calls is the
        /// top-to-bottom order on screen. The details and recommendations lists are created before
        /// the Save button, which is added last.
        /// </summary>
        private void InitializeComponent()
        {
            StackLayout page = new StackLayout();

            page.Children.Add(Line(Color.Green));
            customername = new Label
            {
                Text = "",
                TextColor = Color.DarkOrange,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            page.Children.Add(customername);
            page.Children.Add(Line(Color.Green));

            Grid stationsGrid = new Grid();
            stationsGrid.RowDefinitions.Add(new RowDefinition());
            AddColumns(stationsGrid, 3, 1, 2);
            stationsGrid.Children.Add(new Label
            {
                Text = "Stations Total: ",
                TextColor = Color.Green,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center
            }, 0, 0);
            currentstations = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center
            };
            currentstations.SetBinding(Label.TextProperty, "AllStations");
            stationsGrid.Children.Add(currentstations, 1, 0);
            lblof = new Label
            {
                Text = "",
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            stationsGrid.Children.Add(lblof, 2, 0);
            page.Children.Add(stationsGrid);
            page.Children.Add(Line(Color.Green));

            page.Children.Add(Caption("Treatment"));
            Grid treatmentGrid = new Grid();
            AddColumns(treatmentGrid, 1, 1.5, 1, 1.5, 1, 1.5, 1, 3);
            AddRows(treatmentGrid, 25);
            a1 = TickBox();
            a1.HorizontalOptions = LayoutOptions.Start;
            treatmentGrid.Children.Add(a1, 0, 0);
            treatmentGrid.Children.Add(SmallOption("GPC"), 1, 0);
            a2 = TickBox();
            a2.HorizontalOptions = LayoutOptions.Start;
            treatmentGrid.Children.Add(a2, 2, 0);
            treatmentGrid.Children.Add(SmallOption("TC"), 3, 0);
            a3 = TickBox();
            treatmentGrid.Children.Add(a3, 4, 0);
            treatmentGrid.Children.Add(SmallOption("FM"), 5, 0);
            a4 = TickBox();
            treatmentGrid.Children.Add(a4, 6, 0);
            treatmentGrid.Children.Add(SmallOption("Sterilization"), 7, 0);
            page.Children.Add(treatmentGrid);
            page.Children.Add(Line(Color.Black));

            page.Children.Add(Caption("Aria Treated"));
            txtreat = new Entry
            {
                Text = "",
                Placeholder = "Aria Treated",
                TextColor = Color.Green,
                HorizontalTextAlignment = TextAlignment.Start
            };
            page.Children.Add(txtreat);
            page.Children.Add(Line(Color.Black));

            page.Children.Add(Caption("Purpose Of Treatment"));
            cmbone = Choice("Purpose Of Treatment");
            page.Children.Add(cmbone);
            page.Children.Add(Line(Color.Black));

            page.Children.Add(Caption("Pest Treated"));
            Grid pestGrid = new Grid();
            AddColumns(pestGrid, 1, 4, 1, 4, 1, 2, 1);
            AddRows(pestGrid, 25, 25);
            b1 = TickBox();
            pestGrid.Children.Add(b1, 0, 0);
            pestGrid.Children.Add(PestOption("Cockroaches"), 1, 0);
            b2 = TickBox();
            pestGrid.Children.Add(b2, 2, 0);
            pestGrid.Children.Add(PestOption("Rodent"), 3, 0);
            b3 = TickBox();
            pestGrid.Children.Add(b3, 4, 0);
            pestGrid.Children.Add(PestOption("Ants"), 5, 0);
            b4 = TickBox();
            pestGrid.Children.Add(b4, 0, 1);
            pestGrid.Children.Add(PestOption("Bed Bugs"), 1, 1);
            b5 = TickBox();
            pestGrid.Children.Add(b5, 2, 1);
            pestGrid.Children.Add(PestOption("Flying Insects"), 3, 1);
            b6 = TickBox();
            pestGrid.Children.Add(b6, 4, 1);
            pestGrid.Children.Add(PestOption("Other"), 5, 1);
            page.Children.Add(pestGrid);
            page.Children.Add(Line(Color.Black));

            page.Children.Add(Caption("infestation Level"));
            cmbtow = Choice("infestation Level");
            page.Children.Add(cmbtow);
            page.Children.Add(Line(Color.Black));

            Grid pesticideGrid = new Grid();
            AddColumns(pesticideGrid, 6, 2, 1, 6, 2, 1);
            AddRows(pesticideGrid, 40, 40, 40);
            tx26l = PesticidePicker();
            tx27l = QuantityEntry();
            tx28l = PesticidePicker();
            tx29l = QuantityEntry();
            AddPesticideRow(pesticideGrid, 0, tx26l, tx27l, tx28l, tx29l, "ML");
            tx26g = PesticidePicker();
            tx27g = QuantityEntry();
            tx28g = PesticidePicker();
            tx29g = QuantityEntry();
            AddPesticideRow(pesticideGrid, 1, tx26g, tx27g, tx28g, tx29g, "MG");
            tx26p = PesticidePicker();
            tx27p = QuantityEntry();
            tx28p = PesticidePicker();
            tx29p = QuantityEntry();
            AddPesticideRow(pesticideGrid, 2, tx26p, tx27p, tx28p, tx29p, "Pcs");
            page.Children.Add(pesticideGrid);
            page.Children.Add(Line(Color.Black));

            page.Children.Add(Caption("Hygiene Standard"));
            cmbthree = Choice("Hygiene Standard");
            page.Children.Add(cmbthree);
            page.Children.Add(Line(Color.Black));

            page.Children.Add(Caption("Preparation Status"));
            cmbfour = Choice("Preparation Status");
            page.Children.Add(cmbfour);
            page.Children.Add(Line(Color.Black));

            StackLayout outer = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            ScrollView scroll = new ScrollView();

            page.Children.Add(new Label { Text = "Report Details ...", TextColor = Color.Green });
            page.Children.Add(Line(Color.Black));
            lst = new ListView { HasUnevenRows = false };
            lst.ItemSelected += lst_ItemSelected;
            DetailsRow detailsLoader = new DetailsRow();
            detailsLoader.root = this;
            DataTemplate detailsTemplate = new DataTemplate(detailsLoader.LoadDataTemplate);
            detailsLoader.parentValues = new object[] { detailsTemplate, lst, page, outer, scroll, this };
            lst.ItemTemplate = detailsTemplate;
            page.Children.Add(lst);
            page.Children.Add(Line(Color.Black));

            page.Children.Add(new Label { Text = "Report Recomandtions ...", TextColor = Color.Green });
            page.Children.Add(Line(Color.Black));
            lst2 = new ListView { HasUnevenRows = false };
            lst2.ItemSelected += lst2_ItemSelected;
            RecommendationsRow recommendationsLoader = new RecommendationsRow();
            recommendationsLoader.root = this;
            DataTemplate recommendationsTemplate = new DataTemplate(recommendationsLoader.LoadDataTemplate);
            recommendationsLoader.parentValues = new object[] { recommendationsTemplate, lst2, page, outer, scroll, this };
            lst2.ItemTemplate = recommendationsTemplate;
            page.Children.Add(lst2);
            page.Children.Add(Line(Color.Black));
            page.Children.Add(Line(Color.Black));

            btnsave = new Button { Text = "Save Report" };
            btnsave.Clicked += Btnsave_Clicked;
            page.Children.Add(btnsave);

            outer.Children.Add(page);
            scroll.Content = outer;
            Content = scroll;
        }

        /// <summary>
        /// A 2-unit-high coloured bar used as a section divider.
        /// </summary>
        static BoxView Line(Color color)
        {
            return new BoxView { HeightRequest = 2, BackgroundColor = color };
        }

        static Label Caption(string text)
        {
            return new Label
            {
                Text = text,
                TextColor = Color.Green,
                HorizontalTextAlignment = TextAlignment.Start
            };
        }

        static Picker Choice(string title)
        {
            // A 300-unit width request keeps each picker the same size whatever its title.
            return new Picker { Title = title, WidthRequest = 300 };
        }

        static CheckBox TickBox()
        {
            return new CheckBox { Color = Color.DarkGreen };
        }

        static Label SmallOption(string text)
        {
            return new Label
            {
                Text = text,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };
        }

        static Label PestOption(string text)
        {
            return new Label { Text = text, HorizontalOptions = LayoutOptions.Start };
        }

        static Picker PesticidePicker()
        {
            return new Picker
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = 200,
                Title = "Pesticide",
                FontSize = 12
            };
        }

        static Entry QuantityEntry()
        {
            // Keyboard.Numeric only changes the on-screen keyboard, so Text is still a string that
            // may be empty or not a number.
            return new Entry
            {
                Text = "",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = 200,
                Placeholder = "Qn.",
                FontSize = 12,
                Keyboard = Keyboard.Numeric
            };
        }

        static Label UnitLabel(string unit)
        {
            return new Label
            {
                Text = unit,
                TextColor = Color.Green,
                FontSize = 10,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
        }

        /// <summary>
        /// Fills one row with two pesticide/quantity pairs that share one unit. It writes to
        /// columns 0 to 5, so the grid needs at least six columns, as the pesticide grid defines.
        /// </summary>
        static void AddPesticideRow(Grid grid, int row, Picker firstPesticide, Entry firstQuantity, Picker secondPesticide, Entry secondQuantity, string unit)
        {
            grid.Children.Add(firstPesticide, 0, row);
            grid.Children.Add(firstQuantity, 1, row);
            // A new unit label is made for each cell because one view can sit in only one parent
            // position.
            grid.Children.Add(UnitLabel(unit), 2, row);
            grid.Children.Add(secondPesticide, 3, row);
            grid.Children.Add(secondQuantity, 4, row);
            grid.Children.Add(UnitLabel(unit), 5, row);
        }

        /// <summary>
        /// Star widths are relative shares. For example, 3, 1, 2 gives the columns 3/6, 1/6 and 2/6
        /// of the width.
        /// </summary>
        static void AddColumns(Grid grid, params double[] stars)
        {
            // Each call appends, so calling it twice on one grid adds more columns rather than
            // replacing them.
            foreach (double star in stars)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(star, GridUnitType.Star) });
        }

        /// <summary>
        /// Heights are absolute device-independent units, not stars, so rows keep a fixed height.
        /// For example, 25, 25 gives two rows of 25 each.
        /// </summary>
        static void AddRows(Grid grid, params double[] heights)
        {
            // Rows are appended in the order given, so the first height becomes row index 0.
            foreach (double height in heights)
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height) });
        }
    }
}
