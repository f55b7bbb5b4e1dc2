// Stand-in for Rg.Plugins.Popup: PopupPage and the INavigation extensions that push and pop it.
// The popups are kept on PopupNavigation.PopupStack, which the stand-in phone (stubs/Phone) shows
// over the app's pages.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        static readonly List<PopupPage> stack = new List<PopupPage>();

        public static IReadOnlyList<PopupPage> PopupStack
        {
            get
            {
                lock (stack)
                    return stack.ToList();
            }
        }

        internal static void Push(PopupPage page)
        {
            lock (stack)
                stack.Add(page);
            page.Parent = Application.Current?.MainPage;
            page.SendAppearing();
        }

        internal static void Pop()
        {
            PopupPage page;
            lock (stack)
            {
                if (stack.Count == 0)
                    return;
                page = stack[stack.Count - 1];
                stack.RemoveAt(stack.Count - 1);
            }
            page.SendDisappearing();
            page.Parent = null;
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        /// <summary>
        /// This method and PopPopupAsync ignore animate, and both return tasks that are already
        /// complete. Rg.Plugins.Popup instead plays the popup's animation before its task ends.
        /// </summary>
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true)
        {
            PopupNavigation.Push(page);
            return Task.CompletedTask;
        }

        public static Task PopPopupAsync(this INavigation sender, bool animate = true)
        {
            PopupNavigation.Pop();
            return Task.CompletedTask;
        }
    }
}
