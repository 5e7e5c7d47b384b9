// Stand-in for the phone's screen: shows the page on top as numbered text and takes typed taps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace EthCord.Host
{
    public static class Screen
    {
        public static Page Top => Application.Current.MainPage.Navigation.NavigationStack.Last();

        /// <summary>
        /// The page's toolbar items, then its views in order; a list gives its rows' cells.
        /// </summary>
        public static List<object> Views(Page page)
        {
            List<object> views = new List<object>(page.ToolbarItems);
            Add(((ContentPage)page).Content, views);
            return views;
        }

        static void Add(View view, List<object> views)
        {
            if (view is Layout<View> layout)
                foreach (View child in layout.Children)
                    Add(child, views);
            else if (view is ListView list)
                views.AddRange(list.TemplatedItems);
            else
                views.Add(view);
        }

        public static string Text(object view) => view switch
        {
            ToolbarItem item => item.Text,
            Label label => label.Text,
            Button button => button.Text,
            InputView input => input.Text,
            Slider slider => slider.Value.ToString(CultureInfo.InvariantCulture),
            ProgressBar bar => bar.Progress.ToString("0.00", CultureInfo.InvariantCulture),
            TextCell cell => cell.Text,
            _ => ""
        };

        public static string Show()
        {
            Page page = Top;
            List<object> views = Views(page);
            string text = "== " + page.Title + "\n";
            for (int i = 0; i < views.Count; i++)
                text += (i + 1) + ". " + views[i].GetType().Name + ": " + Text(views[i])
                    + (views[i] is TextCell cell ? " - " + cell.Detail : "") + "\n";
            return text;
        }

        /// <summary>
        /// "N" taps view N, "N text" sets an entry's, editor's or slider's value, "back" pops the page.
        /// </summary>
        public static void Do(string line)
        {
            lock (Platform.MainThread)
            {
                if (line == "back")
                {
                    Top.Navigation.PopAsync();
                    return;
                }
                string[] words = line.Split(' ', 2);
                List<object> views = Views(Top);
                if (!int.TryParse(words[0], out int n) || n < 1 || n > views.Count)
                    throw new ArgumentException("no view " + words[0]);
                object view = views[n - 1];
                if (words.Length > 1 && view is InputView input)
                    input.Text = words[1];
                else if (words.Length > 1 && view is Slider slider)
                    slider.Value = double.Parse(words[1], CultureInfo.InvariantCulture);
                else if (words.Length > 1)
                    throw new ArgumentException("view " + n + " takes no text");
                else if (view is Button button)
                    button.SendClicked();
                else if (view is ToolbarItem item)
                    ((IMenuItemController)item).Activate();
                else if (view is Cell cell)
                    ((ListView)cell.Parent).NotifyRowTapped(((ListView)cell.Parent).TemplatedItems.IndexOf(cell), cell);
                else
                    throw new ArgumentException("view " + n + " takes no tap");
            }
        }
    }

    static class Program
    {
        static void Main()
        {
            Platform.Init();
            lock (Platform.MainThread)
                new App();
            Console.Write(Screen.Show());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    if (line != "")
                        Screen.Do(line);
                }
                catch (ArgumentException e)
                {
                    Console.WriteLine(e.Message);
                }
                Console.Write(Screen.Show());
            }
        }
    }
}
