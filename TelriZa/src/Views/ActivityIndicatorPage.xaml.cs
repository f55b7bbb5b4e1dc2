/*
 * Shows a popup loading screen over a dimmed black background, with the given message as its text.
 * When no message is given, it shows one of five preset messages picked at random.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Linq;
using Unity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityIndicatorPage : PopupPage
    {

        /// <summary>
        /// Unity builds the page through this constructor, which skips InitializeComponent, so the
        /// page has no XAML content.
        /// </summary>
        [InjectionConstructor]
        public ActivityIndicatorPage()
        {

        }

        public ActivityIndicatorPage(string msg)
        {

            InitializeComponent();
            // An alpha of 0.8 lets the page underneath show through faintly.
            BackgroundColor = new Color(0, 0, 0, 0.8);
            string[] messages = { "Our mission is to build  \n stronger communities  \n through payment innovation.", "Did you know that paying directly  \n from your bank account is one of the  \n cheapest, most secure ways to pay?",
            "Over 70% of renters in the U.S. \n need payment flexibility \n at least once per year.",
            "Paylane lets you make changes to your  \n payment settings up to 2 days before  \n your scheduled payment date.",
            "Paylane’s payment flexibility helps you \n pay on a schedule that works for you \n without incurring late fees.",
             
              };

            // creating random object
            Random rnd = new Random();

            // generating a random number from 0 to 4
            int number = rnd.Next(5);
            // Only null picks a preset message. An empty string is shown as empty text.
            LoaderContent.Text = msg != null ? msg : messages[number];
            if(msg == "")
            {
                // An empty message also blanks the header, so nothing is shown.
                LoaderHeader.Text = "";
            }
        }
    }

  
}
