/*
 * Holds shared state and behaviour for the payment-plan step screens, which show one or two
 * monthly dates or a weekday next to the rent amount. Subclasses choose which date and day parts
 * are visible, fill in the titles, and override the three click handlers to open their picker
 * pages. The constructor wires the commands to those virtual handlers. After a selection,
 * subclasses call UpdateDayFontSize or UpdateDateFontSize to adjust the one shared FontSize, and
 * OnDateSelected to raise DateSelectionChanged.
 */
using System;
using System.Windows.Input;
using TelriZa.Views;
using TelriZa.Views.Common;
using Xamarin.Essentials;
using Xamarin.Forms;
using TelriZa.Common;
using TelriZa.Resources;

namespace TelriZa.ViewModels
{
    public class PlanViewModelBase : ViewModelBase
    {
        /// <summary>
        /// These font sizes are read once from the application resources, and FontSize switches
        /// among them on phones.
        /// </summary>
        protected double baseFontSize;
        protected double reducedFontSize;
        protected double reducedDayFontSize;

        public PlanViewModelBase()
        {
            this.Step3Title = string.Format(StringResources.STEP3_PAYMENT_PLAN, StringResources.STEP3);
            this.Date1ClickedCommand = new Xamarin.Forms.Command(ExecuteDate1Clicked);
            this.Date2ClickedCommand = new Xamarin.Forms.Command(ExecuteDate2Clicked);
            this.DayClickedCommand = new Xamarin.Forms.Command(ExecuteDayClicked);
            // The casts need the H2, H2_1 and H2_2 resources to exist as doubles when the view
            // model is built; otherwise construction throws.
            this.baseFontSize = (double)Xamarin.Forms.Application.Current.Resources["H2"];
            this.reducedFontSize = (double)Xamarin.Forms.Application.Current.Resources["H2_1"];
            this.reducedDayFontSize = (double)Xamarin.Forms.Application.Current.Resources["H2_2"];
            // FontSize starts at the base size and changes later only through the two
            // Update...FontSize methods.
            this.FontSize = this.baseFontSize;
        }

        public long PlanId { get; set; }

        private string step2Title;
        public string Step2Title { get => step2Title; set => SetProperty(ref step2Title, value); }

        private string step3Title;
        public string Step3Title { get => step3Title; set => SetProperty(ref step3Title, value); }

        private double rent;
        /// <summary>
        /// DisplayRent is computed from rent, so the setter raises its change notification by hand.
        /// </summary>
        public double Rent { get => rent; set { SetProperty(ref rent, value); this.OnPropertyChanged("DisplayRent"); } }

        public string DisplayRent { get { return Common.Utility.GetDisplayAmount(rent); } }

        private string prepositon;
        public string Preposition { get => prepositon; set => SetProperty(ref prepositon, value); }

        private int date1;
        public int Date1 { get => date1; set => SetProperty(ref date1, value); }

        private string date1Title;
        public string Date1Title { get => date1Title; set => SetProperty(ref date1Title, value); }

        private bool isDate1Visible;
        public bool IsDate1Visible { get => isDate1Visible; set => SetProperty(ref isDate1Visible, value); }

        private string date1Superscript;
        public string Date1Superscript { get => date1Superscript; set => SetProperty(ref date1Superscript, value); }

        private int date2;
        public int Date2 { get => date2; set => SetProperty(ref date2, value); }

        private string date2Title;
        public string Date2Title { get => date2Title; set => SetProperty(ref date2Title, value); }

        private bool isDate2Visible;
        public bool IsDate2Visible { get => isDate2Visible; set => SetProperty(ref isDate2Visible, value); }

        private string date2Superscript;
        public string Date2Superscript { get => date2Superscript; set => SetProperty(ref date2Superscript, value); }

        private string day;
        public string Day { get => day; set => SetProperty(ref day, value); }

        private bool isDayVisible;
        public bool IsDayVisible { get => isDayVisible; set => SetProperty(ref isDayVisible, value); }

        private string dayTitle;
        public string DayTitle { get => dayTitle; set => SetProperty(ref dayTitle, value); }

        private DateTime date;

        /// <summary>
        /// Unlike the other properties, Date raises no change notification.
        /// </summary>
        public DateTime Date { get => date; set => date = value; }

        private string timeDescription;
        public string TimeDescription { get => timeDescription; set => SetProperty(ref timeDescription, value); }

        private double fontSize;
        public double FontSize { get => fontSize; set => SetProperty(ref fontSize, value); }

        public ICommand Date1ClickedCommand { get; set; }
        public ICommand Date2ClickedCommand { get; set; }
        public ICommand DayClickedCommand { get; set; }

        public event EventHandler DateSelectionChanged;

        /// <summary>
        /// On phones, a Day of Wednesday gets the reduced day font and every other value gets the
        /// base font; other idioms keep their current size. The comparison is against the literal
        /// English text, so a Day spelled another way gets the base size.
        /// </summary>
        protected void UpdateDayFontSize()
        {
            if (Device.Idiom == TargetIdiom.Phone)
            {
                if (this.Day == "Wednesday")
                {
                    this.FontSize = this.reducedDayFontSize;
                }
                else
                {
                    this.FontSize = this.baseFontSize;
                }
            }
        }

        /// <summary>
        /// On phones, the reduced font is used while IsDate2Visible is true and the base font
        /// otherwise, so IsDate2Visible must be set before this is called; other idioms keep their
        /// current size.
        /// </summary>
        protected void UpdateDateFontSize()
        {
            if (Device.Idiom == TargetIdiom.Phone)
            {
                if (IsDate2Visible)
                {
                    this.FontSize = this.reducedFontSize;
                }
                else
                {
                    this.FontSize = this.baseFontSize;
                }
            }
        }

        /// <summary>
        /// These three handlers are empty by default; a subclass overrides the one whose picker it
        /// shows.
        /// </summary>
        protected virtual void ExecuteDate1Clicked(object e)
        {
        }

        protected virtual void ExecuteDate2Clicked(object e)
        {
        }

        protected virtual void ExecuteDayClicked(object e)
        {
        }

        /// <summary>
        /// Lets subclasses raise DateSelectionChanged after a date or day changes; nothing happens
        /// when no handler is attached.
        /// </summary>
        protected void OnDateSelected()
        {
            this.DateSelectionChanged?.Invoke(this, new EventArgs());
        }
    }
}
