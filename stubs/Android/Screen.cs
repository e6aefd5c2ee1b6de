// Stand-in for the phone's screen: reads one command a line from standard input and, once the app's work is done or a
// dialog waits, prints the page on top with its views numbered, and the open alert, prompt or loading text.
// It is the app's main thread too: a SynchronizationContext that runs what the app posts and counts its async handlers.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Acr.UserDialogs;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using SignaturePad.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing.Net.Mobile.Forms;

namespace Android.App
{
    public class Screen : SynchronizationContext
    {
        public static Screen Instance { get; private set; }
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly List<object> dialogs = new List<object>();
        readonly List<Element> shown = new List<Element>();
        readonly Thread main = Thread.CurrentThread;
        readonly TextWriter output;
        int operations;

        Screen(TextWriter output)
        {
            this.output = output;
            Instance = this;
            SetSynchronizationContext(this);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => dialogs.Add(args));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, args) => dialogs.Add(args));
        }

        public bool OnMainThread => Thread.CurrentThread == main;
        /// <summary>
        /// The base SynchronizationContext sends posted callbacks to the thread pool; here they are
        /// queued for Settle to run one by one on the main thread.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));
        /// <summary>
        /// The base OperationStarted does nothing; here it counts the async void handlers still
        /// running, so Settle keeps waiting while any remain.
        /// </summary>
        public override void OperationStarted() => Interlocked.Increment(ref operations);
        /// <summary>
        /// The base method is also empty; this one lowers the count and queues an empty action,
        /// which wakes Settle's wait so it can check the count again.
        /// </summary>
        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref operations);
            queue.Add(() => { });
        }

        /// <summary>Starts the activity marked MainLauncher, then runs the commands; an exception the app leaves unhandled ends the run.</summary>
        static int Main()
        {
            var screen = new Screen(Console.Out);
            try
            {
                var launcher = Assembly.GetEntryAssembly().GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                ((Activity)Activator.CreateInstance(launcher)).Create();
                screen.Settle();
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    Console.WriteLine("> " + line);
                    if (!screen.Do(line.Trim()))
                        return 0;
                    screen.Settle();
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("The app stopped: " + (e is TargetInvocationException ? e.InnerException : e).Message);
                return 1;
            }
        }

        Page Top => Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault() ?? Application.Current.MainPage;

        /// <summary>Runs what the app posts until no handler is left waiting, or one waits for a dialog; then prints the page.</summary>
        void Settle()
        {
            while (true)
            {
                foreach (Page page in Application.Current.MainPage.Navigation.NavigationStack)
                    page.IsPlatformEnabled = true;
                if (!queue.TryTake(out Action next, operations > 0 && dialogs.Count == 0 ? 30000 : 0))
                    break;
                next();
            }
            Render();
        }

        void Render()
        {
            Page page = Top;
            shown.Clear();
            Walk(page);
            output.WriteLine("== " + page.GetType().Name + " ==");
            for (int i = 0; i < shown.Count; i++)
                output.WriteLine((i + 1) + " " + Describe(shown[i], NameOf(shown[i])));
            if (UserDialogs.Instance.Loading != null)
                output.WriteLine("loading: " + UserDialogs.Instance.Loading);
            if (dialogs.FirstOrDefault() is AlertArguments alert)
                output.WriteLine("alert: " + alert.Title + " | " + alert.Message + " | " + string.Join(" / ", new[] { alert.Accept, alert.Cancel }.Where(b => b != null)));
            if (dialogs.FirstOrDefault() is PromptArguments prompt)
                output.WriteLine("prompt: " + prompt.Title + " | " + prompt.Message + " | " + prompt.Accept + " / " + prompt.Cancel);
        }

        void Walk(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            if (element is Label || element is Entry || element is Button || element is ImageButton || element is Picker
                || element is CheckBox || element is ListView || element is WebView || element is SignaturePadView)
                shown.Add(element);
            else
                foreach (Element child in element.LogicalChildren)
                    Walk(child);
        }

        string NameOf(Element element)
        {
            Page page = Top;
            return page.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(f => f.GetValue(page) == element)?.Name ?? "";
        }

        static string Describe(Element element, string name)
        {
            switch (element)
            {
                case Label label: return "label: " + label.Text;
                case Entry entry: return "entry " + name + ": " + entry.Text + " (" + entry.Placeholder + ")";
                case Button button: return "button " + name + ": " + button.Text;
                case ImageButton image: return "imagebutton " + name + ": " + (image.Source as FileImageSource)?.File;
                case Picker picker: return "picker " + name + ": " + picker.Title + " [" + string.Join(" | ", picker.Items) + "] > " + picker.SelectedItem;
                case CheckBox box: return "checkbox " + name + ": " + (box.IsChecked ? "[x]" : "[ ]");
                case WebView web: return "web " + name + ": " + (web.Source as UrlWebViewSource)?.Url;
                case SignaturePadView pad: return "pad " + name + ": " + pad.Strokes.Count + " strokes";
            }
            var list = (ListView)element;
            var rows = list.TemplatedItems.Select((cell, i) => "\n   [" + i + "] " + string.Join(" ", Cells(((ViewCell)cell).View)));
            return "list " + name + ":" + string.Concat(rows);
        }

        static IEnumerable<string> Cells(Element element)
        {
            if (element is Label label)
                return new[] { label.Text };
            if (element is CheckBox box)
                return new[] { box.IsChecked ? "[x]" : "[ ]" };
            return element.LogicalChildren.SelectMany(Cells);
        }

        /// <summary>Carries out one command; false when the app has been closed.</summary>
        bool Do(string line)
        {
            string[] words = line.Split(new[] { ' ' }, 3);
            string rest = line.Length > words[0].Length ? line.Substring(words[0].Length + 1) : "";
            string argument = words.Length > 2 ? words[2] : "";
            Element view = null;
            if (new[] { "tap", "type", "enter", "pick", "check", "select", "draw" }.Contains(words[0]))
            {
                view = int.TryParse(words[1], out int number) && number > 0 && number <= shown.Count
                    ? shown[number - 1] : shown.FirstOrDefault(e => NameOf(e) == words[1]);
                if (view == null)
                {
                    output.WriteLine("no view " + words[1]);
                    return true;
                }
            }
            switch (words[0])
            {
                case "tap":
                    if (view is ImageButton image) image.SendClicked(); else ((Button)view).SendClicked();
                    break;
                case "type": ((Entry)view).Text = argument; break;
                case "enter": ((Entry)view).SendCompleted(); break;
                case "pick": ((Picker)view).SelectedIndex = int.Parse(argument); break;
                case "check": ((CheckBox)view).IsChecked = !((CheckBox)view).IsChecked; break;
                case "select":
                    var list = (ListView)view;
                    list.NotifyRowTapped(int.Parse(argument), list.TemplatedItems[int.Parse(argument)]);
                    break;
                case "draw":
                    ((SignaturePadView)view).Strokes.Add(argument.Split(' ').Select(p => p.Split(','))
                        .Select(p => new Point(double.Parse(p[0], CultureInfo.InvariantCulture), double.Parse(p[1], CultureInfo.InvariantCulture))).ToArray());
                    break;
                case "answer":
                case "cancel":
                    object dialog = dialogs.FirstOrDefault();
                    if (dialog == null)
                        break;
                    dialogs.RemoveAt(0);
                    if (dialog is AlertArguments alert)
                        alert.SetResult(words[0] == "answer" && rest == alert.Accept);
                    else
                        ((PromptArguments)dialog).SetResult(words[0] == "answer" ? rest : null);
                    break;
                case "scan":
                    if (Top is ZXingScannerPage scanner) scanner.Scan(rest); else output.WriteLine("no scanner on top");
                    break;
                case "gps":
                    CrossGeolocator.Current.Last = words[1] == "off" ? null : new Position
                    {
                        Latitude = double.Parse(words[1], CultureInfo.InvariantCulture),
                        Longitude = double.Parse(argument, CultureInfo.InvariantCulture)
                    };
                    break;
                case "back": return Application.Current.MainPage.SendBackButtonPressed();
                default: output.WriteLine("unknown command " + words[0]); break;
            }
            return true;
        }
    }
}
