// Stand-in for the phone that hosts MimeBex: the platform and renderer of Xamarin.Forms, and no more.
// It starts new App() on a UI thread of its own, prints the page on top as text (every visible
// control numbered) with any open alert, and passes typed commands on to the controls.
using System.Collections.Concurrent;
using System.Reflection;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MimeBex.Host
{
    public class PhoneHost : SynchronizationContext, IPlatformServices, ISystemResourcesProvider
    {
        public const string Help = "commands: type N TEXT | tap N | pick N INDEX | back | accept | cancel | quit";

        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        readonly Queue<AlertArguments> _alerts = new Queue<AlertArguments>();
        readonly List<View> _controls = new List<View>();
        int _operations, _timers;
        Thread _uiThread;

        /// <summary>
        /// Starts the app, as the phone does when the user opens it, and returns the first screen.
        /// </summary>
        public string Start()
        {
            Device.PlatformServices = this;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(this);
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => _alerts.Enqueue(alert));
            _alerts.Clear();
            return Run(() => new App());
        }

        /// <summary>
        /// Carries out one typed command and returns the screen once the app is idle again.
        /// </summary>
        public string Do(string command)
        {
            var words = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            var verb = words.Length > 0 ? words[0] : "";
            if (_alerts.Count > 0 && verb != "accept" && verb != "cancel")
                return "! answer the alert first: accept or cancel\n" + Screen();
            try
            {
                return Run(verb switch
                {
                    "accept" or "cancel" => Answer(verb == "accept"),
                    "back" => Back,
                    "type" => () => ((Entry)Control(words[1])).Text = words.Length > 2 ? words[2] : "",
                    "tap" => () => ((Button)Control(words[1])).SendClicked(),
                    "pick" => Pick(Control(words[1]), int.Parse(words[2])),
                    _ => throw new ArgumentException("unknown command"),
                });
            }
            catch (Exception e) when (e is ArgumentException or InvalidCastException or FormatException or IndexOutOfRangeException)
            {
                return $"! {e.Message}\n{Help}\n" + Screen();
            }
        }

        View Control(string number)
        {
            var index = int.Parse(number) - 1;
            if (index < 0 || index >= _controls.Count || !_controls[index].IsEnabled)
                throw new ArgumentException($"no enabled control {number}");
            return _controls[index];
        }

        Action Answer(bool accept)
        {
            if (_alerts.Count == 0)
                throw new ArgumentException("no alert is open");
            var alert = _alerts.Dequeue();
            return () => alert.SetResult(accept && alert.Accept != null);
        }

        static Action Pick(View control, int index) => control switch
        {
            Picker picker when index >= 0 && index < picker.Items.Count => () => picker.SelectedIndex = index,
            ListView list when index >= 0 && index < list.TemplatedItems.Count => () => list.NotifyRowTapped(index, null),
            _ => throw new ArgumentException("no such item"),
        };

        static void Back()
        {
            var main = Application.Current.MainPage;
            var modal = main.Navigation.ModalStack.LastOrDefault();
            if (modal == null)
                main.SendBackButtonPressed();
            else if (!modal.SendBackButtonPressed())
                main.Navigation.PopModalAsync();
        }

        // Runs the action on the UI thread, then works until nothing is left to do but wait for the
        // user: no queued work, no running async void method, no timer, or an alert open.
        string Run(Action action)
        {
            var previous = Current;
            SetSynchronizationContext(this);
            _uiThread = Thread.CurrentThread;
            try
            {
                _queue.Add(action);
                while (true)
                {
                    if (_queue.TryTake(out var work, 20))
                    {
                        work();
                        foreach (var page in Pages())
                            page.IsPlatformEnabled = true;
                    }
                    else if (_alerts.Count > 0 || (_operations == 0 && _timers == 0))
                        break;
                }
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
            return Screen();
        }

        static IEnumerable<Page> Pages()
        {
            var main = Application.Current?.MainPage;
            if (main == null)
                yield break;
            foreach (var root in new[] { main }.Concat(main.Navigation.ModalStack))
            {
                yield return root;
                foreach (var page in root.Navigation.NavigationStack)
                    yield return page;
            }
        }

        string Screen()
        {
            var main = Application.Current.MainPage;
            var top = main.Navigation.ModalStack.LastOrDefault() ?? main;
            if (top is NavigationPage navigation)
                top = navigation.CurrentPage;
            var text = new StringBuilder($"== {top.Title} ==\n");
            _controls.Clear();
            Show(((ContentPage)top).Content, text);
            if (_alerts.Count > 0)
            {
                var alert = _alerts.Peek();
                text.Append($"** {alert.Title}\n   {alert.Message?.Replace("\n", "\n   ")}\n   ");
                text.Append(alert.Accept == null ? $"[cancel: {alert.Cancel}]\n" : $"[accept: {alert.Accept}] [cancel: {alert.Cancel}]\n");
            }
            return text.ToString();
        }

        void Show(View view, StringBuilder text)
        {
            if (!view.IsVisible)
                return;
            if (view is Layout<View> layout)
            {
                foreach (var child in layout.Children)
                    Show(child, text);
                return;
            }
            _controls.Add(view);
            text.Append($"[{_controls.Count}] ").Append(view switch
            {
                Label label => label.Text,
                Entry entry => $"Entry ({entry.Placeholder}): {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}",
                Button button => $"Button: {button.Text}",
                Picker picker => $"Picker ({picker.Title}): {(picker.SelectedIndex < 0 ? "" : picker.Items[picker.SelectedIndex])}"
                    + string.Concat(picker.Items.Select((item, i) => $"\n      {i}) {item}")),
                ListView list => "List" + string.Concat(list.TemplatedItems.Select((cell, i) => $"\n      {i}) {CellText(cell)}")),
                ActivityIndicator busy => busy.IsRunning ? "Busy..." : "",
                _ => view.GetType().Name,
            });
            text.Append(view.IsEnabled ? "\n" : "  (disabled)\n");
        }

        static string CellText(Cell cell) => cell switch
        {
            TextCell textCell => $"{textCell.Text} - {textCell.Detail}",
            ViewCell viewCell => string.Join(" | ", ((Layout<View>)viewCell.View).Children.OfType<Label>().Select(l => l.Text)),
            _ => cell.ToString(),
        };

        public override void Post(SendOrPostCallback d, object state) => _queue.Add(() => d(state));

        public override void OperationStarted() => Interlocked.Increment(ref _operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref _operations);

        // The platform services that Xamarin.Forms asks of a phone.
        public bool IsInvokeRequired => Thread.CurrentThread != _uiThread;

        /// <summary>
        /// Reports "Console" in this stub, where a phone reports Android or iOS, so
        /// Device.RuntimePlatform checks match neither.
        /// </summary>
        public string RuntimePlatform => "Console";

        /// <summary>
        /// Always Light in this stub, whatever the system theme, where a phone reports the user's
        /// theme.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => _queue.Add(action);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Interlocked.Increment(ref _timers);
            Task.Delay(interval).ContinueWith(_ => _queue.Add(() =>
            {
                if (callback())
                    StartTimer(interval, callback);
                Interlocked.Decrement(ref _timers);
            }));
        }

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        /// <summary>
        /// Every named size gives 14 here, where a phone returns a size that depends on the
        /// NamedSize and the control type.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        /// <summary>
        /// Every name gives Color.Default here, where a phone looks up the named platform color.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// Every view measures 100 by 20 here whatever its content and constraints, unlike a phone,
        /// which measures the native control.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));

        /// <summary>
        /// Empty here, where a phone fills it with the platform styles behind Device.Styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        /// <summary>
        /// Throws here, unlike a phone, which supplies the ticker that drives animations, so
        /// starting an animation fails.
        /// </summary>
        public Ticker CreateTicker() => throw new NotSupportedException();

        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        /// <summary>
        /// Throws here, where a phone downloads the resource, as an image loaded from a URI needs.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        /// <summary>
        /// Throws here, where a phone opens the link in another app.
        /// </summary>
        public void OpenUriAction(Uri uri) => throw new NotSupportedException();

        public void QuitApplication() => throw new NotSupportedException();
    }
}
