/*
 * Drives the add-card screen. It builds an HTML page that loads Stripe.js, mounts a card input
 * element and defines a confirmCardSetup script function that submits the card against a setup
 * client secret, using the card nickname as the cardholder name. Initialize must supply the client
 * secret and publishable key before the page is built, because both are spliced into the HTML. Two
 * toggles on CardInformation gate CanExecuteAdd, and a nickname change rebuilds the page. Once the
 * web page reports a result, ExecuteSaveCardCommand reloads the user's cards, announces the newest
 * one over MessagingCenter and unwinds the navigation stack according to its depth.
 */
using TelriZa.Models;
using TelriZa.Resources;
using TelriZa.Services;
using TelriZa.Views;
using TelriZa.Views.Common;
using TelriZa.Views.Payment;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Unity;
using Xamarin.Forms;
namespace TelriZa.ViewModels
{
    public class AddDebitCreditCardPageViewModel : ViewModelBase
    {
        private Color textColor;
        private HtmlWebViewSource webviewSource;
        private CardInformation cardInformation;
        private string stripePublicKey;
        private string clientSecret;
        private bool canExecuteAdd;
        private bool isReplaceEnabled;

        /// <summary>
        /// A fresh CardInformation is assigned through the property rather than the field, so that
        /// its change handler is attached and CanExecuteAdd is first computed from the new
        /// instance's flags.
        /// </summary>
        public AddDebitCreditCardPageViewModel()
        {
            CardInformation = new CardInformation();
            AutomaticPaymentCommand = new Command(ExecuteAutomaticPayment);
            IamauthorizedCommand = new Command(ExecuteIamauthorized);
            BackCommand = new Command(ExecuteBack);
            CardInfoCommand = new Command(ExecuteCardInfo);
            CardLearnMoreCommand = new Command(ExecuteCardLearnMore);
        }
        #region properties
        public Color TextColor
        {
            get { return textColor; }
            set { SetProperty(ref textColor, value); }
        }

        public HtmlWebViewSource WebviewSource
        {
            get { return webviewSource; }
            set { SetProperty(ref webviewSource, value); }
        }

        /// <summary>
        /// Callers must assign a non-null instance, because the change handler is attached to
        /// whatever value is assigned. CanExecuteAdd is then recomputed for the new instance.
        /// </summary>
        public CardInformation CardInformation
        {
            get { return cardInformation; }
            set
            {
                SetProperty(ref cardInformation, value);
                cardInformation.PropertyChanged += OnCardInformationChanged;
                UpdateCanExecuteAdd();
            }
        }
        public string StripePublicKey
        {
            get { return stripePublicKey; }
            set { SetProperty(ref stripePublicKey, value); }
        }
        public string ClientSecret
        {
            get { return clientSecret; }
            set { SetProperty(ref clientSecret, value); }
        }
        public bool CanExecuteAdd
        {
            get { return canExecuteAdd; }
            set { SetProperty(ref canExecuteAdd, value); }
        }
        public bool IsReplaceEnabled
        {
            get { return isReplaceEnabled; }
            set { SetProperty(ref isReplaceEnabled, value); }
        }
        #endregion

        #region commands
        public ICommand AddDebitCreditCardCommand { get; set; }
        public ICommand SaveCardCommand { get; set; }
        public ICommand ReplaceCommand { get; set; }
        public ICommand BackCommand { get; set; }
        public ICommand IamauthorizedCommand { get; set; }
        public ICommand AutomaticPaymentCommand { get; set; }
        public ICommand CardInfoCommand { get; set; }
        public ICommand CardLearnMoreCommand { get; set; }
        public ICommand AddCustomerCommand { get; set; }
        #endregion
        #region methods
        /// <summary>
        /// Acts only when exactly three arguments arrive. Index 1 is the client secret and index 2
        /// the publishable key. Index 0 is not read. Any other count leaves the page unbuilt.
        /// </summary>
        public override void Initialize(params object[] parameter)
        {
            if (parameter.Length == 3)
            {
                ClientSecret = (string)parameter[1];
                StripePublicKey = (string)parameter[2];
                // Built only after both values are set, because GetCardElementHtml reads
                // ClientSecret and StripePublicKey when it concatenates the page.
                WebviewSource = GetCardElementHtml();
            }
        }

        /// <summary>
        /// Assembles one HTML document from three string pieces. The first opens the head and the
        /// script and declares stripe, elements, cardholderName and clientSecret. The second
        /// creates and mounts the card element. The third adds the change listener and
        /// confirmCardSetup and closes every open tag. The result depends on the current
        /// ClientSecret, StripePublicKey and CardInformation.NickName.
        /// </summary>
        public HtmlWebViewSource GetCardElementHtml()
        {
            // Only the nickname passes through EscapeJsString. The secret and key are placed
            // between the double quotes exactly as they were received. The script reads the secret
            // back from the form's data-secret attribute.
            string html = @"
            <html>
               <head>
                  <script src='https://js.stripe.com/v3/'></script>
               </head>
               <body>
                  <form id='payment-setup-form' data-secret = """ + ClientSecret + @""">
                     <div id='card-element'></div>
                  </form>

                  <script>

                     const  stripe = Stripe(""" + StripePublicKey + @""");
                     const elements = stripe.elements();

                    var cardholderName = """+ EscapeJsString(CardInformation.NickName)+@""";
                    var setupForm = document.getElementById('payment-setup-form');
                    var clientSecret = setupForm.dataset.secret;";

        
            // Uses the elements and stripe variables declared in the first piece, so it only works
            // when concatenated after it inside the same script block.
            string cardELement = @"
                    var cardElement = elements.create('card', {
                                      style: {
                                        base: {
                                          iconColor: '#6E7191',
                                          fontSize: '16px',
                                          ':-webkit-autofill': {
                                            color: '#6E7191',
                                          },
                                          '::placeholder': {
                                            color: '#6E7191',
                                          },
                                        }
                                     }
                                    });
                    cardElement.mount('#card-element'); ";
            // The change listener keeps the most recent change event in carderror.
            // confirmCardSetup starts the setup call, whose promise handler is empty, and
            // immediately returns that stored event, or null if no change has happened yet. It
            // therefore reports the last validation state, not the outcome of the setup. The
            // metadata always sends both authorization flags as true.
            string cardIntent = @"

                    var carderror = null;
                    var completed = null;

                    cardElement.addEventListener('change', function(event) {                    
                          carderror = event;                    
                    });            

                   function confirmCardSetup(){                    
                       stripe.confirmCardSetup(
                           clientSecret,
                           {
                             payment_method: {
                                 card: cardElement,
                                 billing_details: {
                                      name: cardholderName,
                                 },
                                metadata: { 'cardname': cardholderName,'iamauthorized': true, 'automaticPayment': true},
                             },
                         },
                        ).then(function(result) {});

                        return carderror;
                    }
                  </script>
               </body>
            </html>";

            // The order html, cardELement, cardIntent is required, because only the last piece
            // closes the script, body and html tags.
            return new HtmlWebViewSource { Html = html + cardELement + cardIntent };
        }

        private static string EscapeJsString(string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            var sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (char.IsLetterOrDigit(c) || c == ' ')
                    sb.Append(c);
                else
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
            }
            return sb.ToString();
        }
        /// <summary>
        /// Flips the flag. CanExecuteAdd is re-evaluated only if CardInformation raises
        /// PropertyChanged for it, through OnCardInformationChanged.
        /// </summary>
        public void ExecuteAutomaticPayment()
        {
            CardInformation.AutomaticPayment = !CardInformation.AutomaticPayment;
        }

        public void ExecuteIamauthorized()
        {
            CardInformation.Iamauthorized = !CardInformation.Iamauthorized;
        }

        /// <summary>
        /// Any property change rechecks CanExecuteAdd. A nickname change also regenerates the whole
        /// page, so that the cardholderName embedded in the script matches the new value.
        /// </summary>
        private void OnCardInformationChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateCanExecuteAdd();

            if(e.PropertyName == "NickName")
            {
                // An empty source is assigned first, so the second assignment always replaces a
                // different object and raises a change for the WebView.
                WebviewSource = new HtmlWebViewSource();
                WebviewSource = GetCardElementHtml();
            }
        }
        /// <summary>
        /// True only with a card present and both toggles on. For example, Iamauthorized true with
        /// AutomaticPayment false gives false.
        /// </summary>
        private void UpdateCanExecuteAdd()
        {
            CanExecuteAdd = CardInformation != null && CardInformation.Iamauthorized && CardInformation.AutomaticPayment;
        }

        /// <summary>
        /// Called with the result reported from the card page. A failed result shows its error
        /// message and stays on this page. Progress is shown at the start and hidden at the end on
        /// both paths.
        /// </summary>
        public async void ExecuteSaveCardCommand(AddCreditCardPage.CardResult result)
        {
            DisplayService.ShowProgress("Please wait while your card is being validated and added to your profile. This may take few seconds");
            if (result.Complete)
            {
                // Waits a fixed 6000 ms before the card list is requested.
                await Task.Delay(6000);
                var response = await PaymentsGatewayService.GetCardsAsync(Mediator.Instance.User.Id);
                if (response.IsSuccess)
                {
                    if (response.Data != null)
                    {
                        List<CardInformation> list = response.Data.ToList();
                        // The card with the highest Id is treated as the newly added one. An empty
                        // list gives null, and then no message is sent.
                        CardInformation last = list.OrderBy(x => x.Id).ToList().LastOrDefault();
                        if (last != null)
                        {
                            last.IsSelected = true;
                            // Subscribers must register with the same sender type and the
                            // "CardAdded" key to receive the selected card.
                            MessagingCenter.Send<AddDebitCreditCardPageViewModel, CardInformation>(this, "CardAdded", last);
                        }
                    }
                }
                // The depth is read from this view model's Navigation, while the pages are taken
                // from and removed through RootNavigation. Each branch removes intermediate pages
                // so that a single PopAsync lands on the intended screen.
                if (Navigation.NavigationStack.Count == 3)
                {
                    // With three pages, for example [0, 1, this], index 1 is removed, the pop
                    // returns to index 0, and the payment methods list is reloaded afterwards.
                    var addPaymentMethodPage = Mediator.Instance.RootNavigation.NavigationStack[Navigation.NavigationStack.Count - 2];
                    Mediator.Instance.RootNavigation.RemovePage(addPaymentMethodPage);
                    await Mediator.Instance.RootNavigation.PopAsync();
                    _ = await (Mediator.Instance.PaymentMethodsPage.BindingContext as ViewModelBase).InitializeAsync();
                }
                else if (Navigation.NavigationStack.Count == 4)
                {
                    var paymentMethodSelectionPage = Mediator.Instance.RootNavigation.NavigationStack[Navigation.NavigationStack.Count - 2];
                    var paymentDetailsPage = Mediator.Instance.RootNavigation.NavigationStack[Navigation.NavigationStack.Count - 3];
                    // With four pages, index 2 is removed only if it is a
                    // PaymentMethodSelectionPage and index 1 is not a PanicFlowPage. Otherwise the
                    // pop returns to index 2.
                    if (paymentMethodSelectionPage is PaymentMethodSelectionPage && !(paymentDetailsPage is PanicFlowPage))
                    {
                        Mediator.Instance.RootNavigation.RemovePage(paymentMethodSelectionPage);
                    }
                    // Reinitializes the view model of the PaymentMethodSelectionPage resolved from
                    // the container before popping.
                    _ = await (Startup.Instance.Container.Resolve<PaymentMethodSelectionPage>().BindingContext as ViewModelBase).InitializeAsync();
                    _ = await Mediator.Instance.RootNavigation.PopAsync();
                }
                else if (Navigation.NavigationStack.Count >= 5)
                {
                    var paymentMethodSelectionPage = Mediator.Instance.RootNavigation.NavigationStack[Navigation.NavigationStack.Count - 2];
                    var paymentDetailsPage = Mediator.Instance.RootNavigation.NavigationStack[Navigation.NavigationStack.Count - 3];
                    var anticipatedPage = Mediator.Instance.RootNavigation.NavigationStack[Navigation.NavigationStack.Count - 4];
                    // With five or more pages, only the page directly below is removed if the page
                    // four from the top is a PaymentDetailsPage or the page below is a
                    // PaymentMethodSelectionPage. Otherwise the two pages below this one are both
                    // removed.
                    if (anticipatedPage is PaymentDetailsPage || paymentMethodSelectionPage is PaymentMethodSelectionPage)
                    {
                        Mediator.Instance.RootNavigation.RemovePage(paymentMethodSelectionPage);
                    }
                    else
                    {
                        Mediator.Instance.RootNavigation.RemovePage(paymentMethodSelectionPage);
                        Mediator.Instance.RootNavigation.RemovePage(paymentDetailsPage);
                    }

                    _ = await Mediator.Instance.RootNavigation.PopAsync();
                }
                else
                {
                    // Covers depths of one or two, where the payment methods list is reloaded
                    // before the pop.
                    _ = await (Mediator.Instance.PaymentMethodsPage.BindingContext as ViewModelBase).InitializeAsync();
                    _ = await Mediator.Instance.RootNavigation.PopAsync();
                }
            }
            else
            {
                // The message comes from the card result itself, not from a service response.
                await DisplayService.ShowError(result.GetErrorMessage());
            }
            // Reached after navigation or after the error dialog is closed.
            DisplayService.HideProgress();
        }
        private async void ExecuteBack(object e)
        {
            await Mediator.Instance.RootNavigation.PopAsync();
        }

        private async void ExecuteCardInfo(object e)
        {
            await Mediator.Instance.ShowSnackBarPage(e);
        }

        private async void ExecuteCardLearnMore(object e)
        {
            // Pushed on this view model's Navigation with its bar hidden.
            UseCardWiselyPage useCardWiselyPage = Startup.Instance.Container.Resolve<UseCardWiselyPage>();
            NavigationPage.SetHasNavigationBar(useCardWiselyPage, false);
            await Navigation.PushAsync(useCardWiselyPage);
        }

        #endregion
    }
}
