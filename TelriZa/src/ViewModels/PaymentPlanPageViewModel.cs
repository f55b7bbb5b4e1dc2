/*
 * Drives a payment-plan picker. It loads the plan types available for a contract, builds one
 * detail view model per plan kind, tracks the user's choice of plan and sub-plan, and sends the
 * result to the contract service. Either Initialize (plans passed in) or InitializeAsync (plans
 * fetched according to the page mode) must run first. Both fill PaymentPlans, call
 * InitializePlanViewModel and then set SelectedPaymentPlan, and that order matters because the
 * selection setter reads the detail view models and the baseline option those steps create. Every
 * later change of plan, sub-plan, date or payment method builds a fresh UserPaymentOption through
 * GetUserPaymentOption and compares it with existingOption to set CanExecuteSave. Submit, Save,
 * Cancel and the calendar preview all read the same current selection and then navigate through
 * Mediator's root navigation.
 */
using TelriZa.Library.DTO;
using TelriZa.Models;
using TelriZa.Resources;
using TelriZa.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using TelriZa.Common;
using Xamarin.Forms;
using System.Windows.Input;
using TelriZa.Views;
using Unity;
using TelriZa.Views.Common;
using Newtonsoft.Json;
using System.Diagnostics;

namespace TelriZa.ViewModels
{
    /// <summary>
    /// Plan kinds are matched by their Title strings ("One Pay", "One Pay Deferred", "Two Pay",
    /// "Four Pay") and Two Pay sub-plans by PlanName. A title or name not listed in these switches
    /// gets no detail view model and leaves PlanViewModel unchanged.
    /// </summary>
    public class PaymentPlanPageViewModel : ViewModelBase
    {
        /// <summary>
        /// The payment-method child view model comes from the Unity container, so its lifetime and
        /// sharing follow the container registration. Each command is bound to one of the private
        /// Execute methods below.
        /// </summary>
        public PaymentPlanPageViewModel()
        {
            this.PaymentMethodVM = Startup.Instance.Container.Resolve<PaymentMethodSelectionViewModel>();

            this.PlanSelectedCommand = new Command(ExecutePlanSelected);
            this.SubPlanSelectedCommand = new Command(ExecuteSubPlanSelected);
            this.SubmitCommand = new Command(ExecuteSubmit);
            this.CancelCommand = new Command(ExecuteCancel);
            this.SaveCommand = new Command(ExecuteSave);

            this.CalendarPreviewDetailsCommand = new Command(ExecuteCalendarPreviewDetailsCommand);
        }

        #region Properties

        /// <summary>
        /// SetNavigation copies this value into every detail view model and into PaymentMethodVM,
        /// so it must be assigned before plans are loaded. A later assignment does not reach view
        /// models that already exist.
        /// </summary>
        public INavigation Navigation
        {
            get { return this.navigation; }
            set { this.navigation = value; }
        }
        private INavigation navigation;

        public PlanTypes PaymentPlans
        {
            get { return this.paymentPlans; }
            set
            {
                this.SetProperty(ref this.paymentPlans, value);
            }
        }
        private PlanTypes paymentPlans;

        public PlanType SelectedPaymentPlan
        {
            get { return this.selectedPaymentPlan; }
            set
            {
                this.SetProperty(ref this.selectedPaymentPlan, value);
                // A null selection is stored but triggers nothing else, so PlanViewModel keeps its
                // previous value.
                if (this.selectedPaymentPlan != null)
                {
                    // Two-pay mode is keyed on the plan type's Id being 3, not on its title. When
                    // it is on, the sub-plan marked IsSelected is chosen, falling back to the
                    // first sub-plan, so the "Two Pay" branch of SetPlanViewModel has a sub-plan
                    // to read.
                    this.TwoPaySelected = (this.selectedPaymentPlan.Id == 3);

                    if (this.TwoPaySelected)
                        this.SelectedSubPaymentPlan = this.selectedPaymentPlan.Plans.Where(i => i.IsSelected).FirstOrDefault() ?? this.selectedPaymentPlan.Plans.FirstOrDefault();

                    // This swaps the detail view model shown and recomputes CanExecuteSave. When a
                    // sub-plan was just assigned, its own setter has already run SetPlanViewModel
                    // once, so it can run twice for one selection.
                    this.SetPlanViewModel();
                }
            }
        }
        private PlanType selectedPaymentPlan;

        public Plan SelectedSubPaymentPlan
        {
            get { return this.selectedSubPaymentPlan; }
            set
            {
                this.SetProperty(ref this.selectedSubPaymentPlan, value);
                // Null is stored without a refresh, so PlanViewModel keeps the previous sub-plan's
                // view model.
                if (this.selectedSubPaymentPlan != null)
                    this.SetPlanViewModel();
            }
        }
        private Plan selectedSubPaymentPlan;

        public double PlanTileViewWidth
        {
            get { return this.planTileViewWidth; }
            set { this.SetProperty(ref this.planTileViewWidth, value); }
        }
        private double planTileViewWidth;

        public bool TwoPaySelected
        {
            get { return this.twoPaySelected; }
            set { this.SetProperty(ref this.twoPaySelected, value); }
        }
        private bool twoPaySelected;

        /// <summary>
        /// The detail editor currently shown. Within this class it is set only by SetPlanViewModel,
        /// which assigns one of the plan view model fields below, and it stays null until a plan is
        /// selected.
        /// </summary>
        public PlanViewModelBase PlanViewModel
        {
            get { return this.planViewModel; }
            set { this.SetProperty(ref this.planViewModel, value); }
        }
        private PlanViewModelBase planViewModel;

        public PaymentMethodSelectionViewModel PaymentMethodVM
        {
            get { return this.paymentMethodVM; }
            set
            {
                this.SetProperty(ref this.paymentMethodVM, value);
            }
        }
        private PaymentMethodSelectionViewModel paymentMethodVM;

        /// <summary>
        /// Contract the plans belong to, set by Initialize or InitializeAsync. LoadPlans refuses to
        /// run while it is zero or negative, and GetUserPaymentOption copies it into every option
        /// it builds.
        /// </summary>
        private long contractId;

        public ICommand PlanSelectedCommand { get; set; }
        public ICommand SubPlanSelectedCommand { get; set; }
        public ICommand SubmitCommand { get; set; }
        public ICommand SaveCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand CalendarPreviewDetailsCommand { get; set; }

        public PaymentPlanPageMode PaymentPlanPageMode
        {
            get { return this.paymentPlanPageMode; }
            set { this.SetProperty(ref this.paymentPlanPageMode, value); }
        }
        private PaymentPlanPageMode paymentPlanPageMode;


        /// <summary>
        /// True when the current selection differs from existingOption. UpdateCanExecuteSave
        /// recomputes it after plan, sub-plan, date and payment-method changes, and ExecuteCancel
        /// reads it to decide whether to ask before discarding.
        /// </summary>
        public bool CanExecuteSave
        {
            get { return this.canExecuteSave; }
            set { this.SetProperty(ref this.canExecuteSave, value); }
        }
        private bool canExecuteSave;


        private User user;

        /// <summary>
        /// Baseline that CanExecuteSave compares against. Both Initialize methods create it with
        /// today's date, UpdateExistingPaymentOption fills it from the default-selected plan, and
        /// update mode adds the existing bank or card id.
        /// </summary>
        private UserPaymentOption existingOption;
        /// <summary>
        /// Set only by InitializeAsync, so it stays null after Initialize. ExecuteSave reads it in
        /// every mode except AdjustPlan, and InitializeUpdatePlan uses whether it is null to choose
        /// which plan endpoint to call.
        /// </summary>
        private PaymentDetails paymentDetails;

        /// <summary>
        /// Set only by InitializeAsync. In AdjustPlan mode it supplies the current payment method,
        /// and the calendar preview takes its LeaseId before any other contract id.
        /// </summary>
        private LeaseInformation leaseInformation;

        #region Plan View Models

        /// <summary>
        /// One detail view model per plan kind, each built by InitializePlanViewModel from server
        /// data. A field stays null, or keeps an older instance, when its plan kind is missing from
        /// the latest response.
        /// </summary>
        private OnePayPlanViewModel onePayPlanViewModel;
        private OnePayDefPlanViewModel onePayDefPlanViewModel;
        private TwoPayTwoDatePlanViewModel twoPayTwoDatePlanViewModel;
        private TwoPayAlterntingPlanViewModel twoPayAlterntingPlanViewModel;
        private TwoPayFirstThirdPlanViewModel twoPayFirstThirdPlanViewModel;
        private TwoPaySecondFourthPlanViewModel twoPaySecondFourthPlanViewModel;
        private FourPayPlanViewModel fourPayPlanViewModel;

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Loads plans only once: it returns at once if PaymentPlans already holds entries. The
        /// progress indicator is hidden before the result is checked, and a failed response leaves
        /// PaymentPlans unchanged without showing an error.
        /// </summary>
        public async Task LoadPlans()
        {
            // contractId must already have been set by Initialize or InitializeAsync.
            if (this.contractId <= 0)
                throw new InvalidOperationException("LeaseDetails is not available");

            if (this.PaymentPlans != null && this.PaymentPlans.Count > 0)
                return;

            DisplayService.ShowProgress();

            var response = await this.ContractService.GetPlansAsync(Mediator.Instance.User.Id, this.contractId);

            DisplayService.HideProgress();

            if (response.IsSuccess)
            {
                this.PaymentPlans = response.Data;

                // The detail view models and the baseline must exist before the selection is set,
                // because the SelectedPaymentPlan setter reads both.
                this.InitializePlanViewModel();

                this.SelectedPaymentPlan = this.PaymentPlans.Where(i => i.IsSelected).FirstOrDefault();
            }
        }

        /// <summary>
        /// Synchronous entry point for callers that already hold the plans. It expects exactly two
        /// parameters, a boxed long contract id and a PlanTypes, and ignores any other count. The
        /// (long) unboxing throws InvalidCastException if the id was boxed as another numeric type
        /// such as int. A second parameter that is not a PlanTypes becomes null and skips plan
        /// setup.
        /// </summary>
        public override void Initialize(params object[] parameter)
        {
            if (parameter != null && parameter.Length == 2)
            {
                this.contractId = (long)parameter[0];
                this.PaymentPlans = parameter[1] as PlanTypes;
                // The baseline starts with today's date so that it matches the Date that
                // GetUserPaymentOption stamps on options for the non-alternating plans.
                existingOption = new UserPaymentOption { Date = DateTime.Today.Date };
                if (this.PaymentPlans != null && this.PaymentPlans.Count > 0)
                {
                    InitializePlanViewModel();
                    this.SelectedPaymentPlan = this.PaymentPlans.Where(i => i.IsSelected).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Expects at least four parameters, in this order: page mode, boxed long contract id,
        /// PaymentDetails and LeaseInformation; the last two may be null depending on the mode. New
        /// mode only fetches plans, while every other mode first restores the existing payment
        /// method. The returned flag is false when a service call failed and its error has been
        /// shown.
        /// </summary>
        public override async Task<bool> InitializeAsync(params object[] parameters)
        {
            bool isInitialized = true;

            this.PaymentPlanPageMode = (PaymentPlanPageMode)parameters[0];
            this.contractId = (long)parameters[1];

            this.paymentDetails = (PaymentDetails)parameters[2];
            this.leaseInformation = (LeaseInformation)parameters[3];
            existingOption = new UserPaymentOption { Date = DateTime.Today.Date };

            if (this.PaymentPlanPageMode == PaymentPlanPageMode.New)
            {
                isInitialized = await this.InitializeNewPlan();
            }
            else
            {
                isInitialized = await this.InitializeUpdatePlan();
            }

            return isInitialized;
        }

        /// <summary>
        /// Fetches plans for the contract. A failed call, null data and an empty list all show the
        /// response message and return false, which lets the caller abandon the page.
        /// </summary>
        private async Task<bool> InitializeNewPlan()
        {
            var result = true;

            var response = await this.ContractService.GetPlansAsync(Mediator.Instance.User.Id, this.contractId);

            if (response.IsSuccess &&
                response.Data != null &&
                response.Data.Count > 0)
            {
                this.PaymentPlans = response.Data;
                this.InitializePlanViewModel();

                this.SelectedPaymentPlan = this.PaymentPlans.Where(i => i.IsSelected).FirstOrDefault();
            }
            else
            {
                await this.DisplayService.ShowError(response.Message);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Restores the current payment setup before listing plans. AdjustPlan mode takes the
        /// method type and ids from leaseInformation, and the other update modes take them from
        /// paymentDetails, which must therefore be non-null in those modes.
        /// </summary>
        private async Task<bool> InitializeUpdatePlan()
        {
            var result = true;

            BankInformation existingBankInfo = null;
            CardInformation existingCardInfo = null;
            long bankAccountId = 0;
            long cardId = 0;
            PaymentMethodType paymentMethodType;

            if (this.PaymentPlanPageMode == PaymentPlanPageMode.AdjustPlan)
            {
                paymentMethodType = this.leaseInformation.PaymentMethodType;
                bankAccountId = this.leaseInformation.BankAccountId;
                cardId = this.leaseInformation.CardId;
            }
            else
            {
                paymentMethodType = this.paymentDetails.PaymentMethodType;
                bankAccountId = this.paymentDetails.BankAccountId;
                cardId = this.paymentDetails.CardId;
            }

            if (paymentMethodType == PaymentMethodType.BankAccount ||
                paymentMethodType == PaymentMethodType.Card)
            {
                // An id of zero means there is nothing to fetch. The bank and card ids are fetched
                // independently, and if either call fails its message is shown and false is
                // returned before any plan is loaded.
                if (bankAccountId != 0)
                {
                    var bankAccountResponse =
                        await this.BankService.GetBankAccountAsync(Mediator.Instance.User.Id, bankAccountId);

                    if (bankAccountResponse.IsSuccess &&
                        bankAccountResponse.Data != null)
                    {
                        existingBankInfo = bankAccountResponse.Data;
                    }
                    else
                    {
                        await this.DisplayService.ShowError(bankAccountResponse.Message);
                        result = false;
                        return result;
                    }
                }

                if (cardId != 0)
                {
                    var cardDetailsResponse =
                        await this.PaymentsGatewayService.GetCardDetailsAsync(cardId, Mediator.Instance.User.Id);

                    if (cardDetailsResponse.IsSuccess &&
                        cardDetailsResponse.Data != null)
                    {
                        existingCardInfo = cardDetailsResponse.Data;
                    }
                    else
                    {
                        await this.DisplayService.ShowError(cardDetailsResponse.Message);
                        result = false;
                        return result;
                    }
                }
            }

            // For other method types both infos stay null, and only the type is passed on to the
            // payment-method view model.
            this.PaymentMethodVM.UpdateExistingPaymentMethod(paymentMethodType, existingBankInfo, existingCardInfo);
            // The baseline keeps a single id: the bank account id when it is non-zero, otherwise
            // the card id. With bank 0 and card 42 it stores 42 in BankAccountId.
            this.existingOption.BankAccountId = bankAccountId == 0 ? cardId : bankAccountId;

            APIResponse<PlanTypes> response = null;

            // A payment being adjusted asks for plans by its CustomerPaymentId. Otherwise plans
            // come from the lease, so leaseInformation must be non-null whenever paymentDetails is
            // null.
            if (this.paymentDetails != null)
            {
                response = await this.ContractService.
                    GetPaymentAvailablePlansAsync(Mediator.Instance.User.Id, this.paymentDetails.CustomerPaymentId);
            }
            else
            {
                response = await this.ContractService.
                    GetContractAvailablePlansAsync(Mediator.Instance.User.Id, this.leaseInformation.LeaseId);
            }

            if (response.IsSuccess &&
                response.Data != null &&
                response.Data.Count > 0)
            {
                this.PaymentPlans = response.Data;
                // Debug.WriteLine is compiled only into DEBUG builds.
                Debug.WriteLine(this.PaymentPlans);

                this.InitializePlanViewModel();

                this.SelectedPaymentPlan = this.PaymentPlans.Where(i => i.IsSelected).FirstOrDefault();
            }
            else
            {
                await this.DisplayService.ShowError(response.Message);
                result = false;
            }

            return result;
        }

        #endregion

        #region Command Methods

        /// <summary>
        /// Commanded with a PlanType from the view; any other argument is ignored. It sets the
        /// selection and clears IsSelected on every other plan type, leaving the chosen plan's own
        /// flag as it is.
        /// </summary>
        private void ExecutePlanSelected(object e)
        {
            if (e is PlanType)
            {
                var selectedPlan = (PlanType)e;

                this.SelectedPaymentPlan = selectedPlan;
                this.PaymentPlans.ForEach(i =>
                {
                    if (i != this.SelectedPaymentPlan)
                    {
                        i.IsSelected = false;
                    }
                });
            }

        }

        /// <summary>
        /// Works like ExecutePlanSelected, but within the selected plan type's sub-plans.
        /// SelectedPaymentPlan must be non-null here because its Plans list is walked.
        /// </summary>
        private void ExecuteSubPlanSelected(object e)
        {
            if (e is Plan)
            {
                var selectedSubPlan = (Plan)e;

                this.SelectedSubPaymentPlan = selectedSubPlan;

                this.SelectedPaymentPlan.Plans.ForEach(i =>
                {
                    if (i != this.SelectedSubPaymentPlan)
                    {
                        i.IsSelected = false;
                    }
                });
            }
        }

        /// <summary>
        /// Sends the current option as the new default plan for future payments. After success the
        /// lease cache is reset, and the next page depends on the current main page. On the home
        /// page the setup-success page is pushed; on the dashboard the dashboard is reinitialised
        /// and this page is popped; on any other page the home page is reloaded. A failure shows
        /// the message and stays here.
        /// </summary>
        private async void ExecuteSubmit(object e)
        {
            DisplayService.ShowProgress();

            var userPaymentOption = this.GetUserPaymentOption();
            userPaymentOption.ApplyToFuturePayments = true;
            userPaymentOption.PerPayment = true;
            userPaymentOption.IsChangeDefaultPlan = true;

            var response = await this.ContractService.UpdatePaymentOptionsAsync(userPaymentOption);

            if (response.IsSuccess)
            {
                var frontPage = Mediator.Instance.GetCurrentMainPage();

                LocalStore.ResetLeaseStore();

                if (frontPage is HomePage)
                {
                    var page = Startup.Instance.Container.Resolve<AccountSetupSuccessPage>();
                    NavigationPage.SetHasNavigationBar(page, false);
                    await Mediator.Instance.RootNavigation.PushAsync(page);
                }
                else if (frontPage is DashboardPage)
                {
                    await (Mediator.Instance.DashboardPage.BindingContext as ViewModelBase).InitializeAsync();
                    await Mediator.Instance.RootNavigation.PopAsync();
                }
                else
                {
                    await Startup.Instance.LoadHomePage(false);
                }
            }
            else
            {
                await this.DisplayService.ShowError(response.Message);
            }

            DisplayService.HideProgress();
        }

        /// <summary>
        /// Builds the current option, asks the user how far the change should reach, and then calls
        /// ApplyPlanChangeAsync. On success it refreshes the dashboard and pops back to the root
        /// page; on failure it shows the message.
        /// </summary>
        private async void ExecuteSave(object e)
        {
            DisplayService.ShowProgress();

            var options = this.GetUserPaymentOption();
            var applyToFuturePayments = false;

            if (this.PaymentPlanPageMode == PaymentPlanPageMode.AdjustThisMonthPlan ||
                this.PaymentPlanPageMode == PaymentPlanPageMode.Reschedule)
            {
                // The month label is the payment date's abbreviated month name and four-digit year
                // in the current culture, inserted into the sheet title and both choices.
                var month = this.paymentDetails.PaymentDate.ToString("MMM yyyy");

                var title = string.Format(StringResources.PLAN_ACT_SHEET_TITLE, month);
                var op1 = string.Format(StringResources.PLAN_ACT_SHEET_OP1, month);
                var op2 = string.Format(StringResources.PLAN_ACT_SHEET_OP2, month);

                var result = await Application.Current.MainPage.DisplayActionSheet(title, StringResources.CANCEL, null, op1, op2);

                // Choosing Cancel returns before any service call, after hiding the progress
                // overlay shown above.
                if (result == StringResources.CANCEL)
                {
                    DisplayService.HideProgress();
                    return;
                }

                // The first option applies the change to future payments too; the second keeps it
                // to this payment only.
                applyToFuturePayments = result == op1;
                options.PerPayment = true;
            }
            else if (this.PaymentPlanPageMode == PaymentPlanPageMode.AdjustPlan)
            {
                var result = await Application.Current.MainPage.DisplayActionSheet(StringResources.CHANGE_PLAN_ACT_SHEET_TITLE,
                                                    StringResources.CANCEL, null, StringResources.CHANGE_PLAN_OP);

                if (result == StringResources.CANCEL)
                {
                    DisplayService.HideProgress();
                    return;
                }

                // The AdjustPlan block below sets IsChangeDefaultPlan to true anyway, so in
                // practice this answer only decides whether to continue.
                options.IsChangeDefaultPlan = result == StringResources.CHANGE_PLAN_OP;
            }

            options.ApplyToFuturePayments = applyToFuturePayments;
            // StartDate is today on every save, whatever date the selected plan holds.
            options.StartDate = DateTime.Today.Date;
            options.ResidentId = Mediator.Instance.User.Id;

            if (this.PaymentPlanPageMode == PaymentPlanPageMode.AdjustPlan)
            {
                options.IsChangeDefaultPlan = true;
                options.PerPayment = true;
            }
            else
            {
                // Outside AdjustPlan mode, the change targets the payment's own lease and
                // CustomerPaymentId rather than the contractId set at start.
                options.IsChangeDefaultPlan = false;

                options.ContractId = paymentDetails.LeaseId;
                options.CustomerPaymentId = paymentDetails.CustomerPaymentId;
            }

            var response = await this.ContractService.ApplyPlanChangeAsync(options);

            if (response.IsSuccess)
            {
                await (Mediator.Instance.DashboardPage.BindingContext as ViewModelBase).InitializeAsync();
                await Mediator.Instance.RootNavigation.PopToRootAsync();
            }
            else
            {
                await this.DisplayService.ShowError(response.Message);
            }

            DisplayService.HideProgress();
        }

        /// <summary>
        /// Asks before leaving only when there is something to lose: in New mode when the
        /// payment-method view model reports it can submit, and in other modes when CanExecuteSave
        /// is true. Otherwise it pops the page at once.
        /// </summary>
        private async void ExecuteCancel(object e)
        {
            if ((this.PaymentPlanPageMode == PaymentPlanPageMode.New && this.PaymentMethodVM.CanExecuteSubmit) ||
                (this.PaymentPlanPageMode != PaymentPlanPageMode.New && this.CanExecuteSave))
            {
                var title = StringResources.DISCARD_PLAN_ACT_SHEET_TITLE;
                var op = StringResources.DISCARD_PLAN_OP;

                // The discard option is passed in DisplayActionSheet's destruction slot, so it
                // appears as the destructive button.
                var result = await Application.Current.MainPage.DisplayActionSheet(title, StringResources.CANCEL, op);

                if (result == StringResources.CANCEL)
                {
                    DisplayService.HideProgress();
                    return;
                }
            }

            await Mediator.Instance.RootNavigation.PopAsync();
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// Builds a detail view model for each plan type in PaymentPlans, keyed by Title and seeded
        /// with the server's dates, days and amounts, and sets the tile icons. Single-plan kinds
        /// use the first entry, so their Plans list must not be empty; Two Pay builds one view
        /// model per recognised PlanName. The method then fills the baseline and wires navigation
        /// and change events, so it has to run after Navigation is set and before the selection.
        /// </summary>
        private void InitializePlanViewModel()
        {
            foreach (var paymentPlan in this.PaymentPlans)
            {
                switch (paymentPlan.Title)
                {
                    case "One Pay":
                        {
                            var plan = paymentPlan.Plans.FirstOrDefault();
                            this.onePayPlanViewModel = new OnePayPlanViewModel(
                                    plan.Date1, plan.DefaultDate1, plan.Amount);
                            onePayPlanViewModel.PlanId = plan.Id;
                            paymentPlan.Icon = "one_pay.png";
                        }
                        break;

                    case "One Pay Deferred":
                        {
                            var plan = paymentPlan.Plans.FirstOrDefault();
                            this.onePayDefPlanViewModel = new OnePayDefPlanViewModel(
                                    plan.Date1, plan.DefaultDate1, plan.Amount);
                            onePayDefPlanViewModel.PlanId = plan.Id;
                            paymentPlan.Icon = "one_deferred.png";
                        }
                        break;

                    case "Two Pay":
                        paymentPlan.Icon = "two_pay.png";
                        foreach (var plan in paymentPlan.Plans)
                        {
                            if (plan.PlanName == "twodate")
                            {
                                this.twoPayTwoDatePlanViewModel =
                                new TwoPayTwoDatePlanViewModel(plan.Date1,
                                    plan.DefaultDate1, plan.Amount, plan.Date2, plan.DefaultDate2);
                                plan.Icon = "two_date.png";
                                this.twoPayTwoDatePlanViewModel.PlanId = plan.Id;
                            }
                            else if (plan.PlanName == "alternating")
                            {
                                this.twoPayAlterntingPlanViewModel =
                                new TwoPayAlterntingPlanViewModel(plan.Date,
                                    plan.Dates, plan.Amount);
                                plan.Icon = "alternating.png";
                                this.twoPayAlterntingPlanViewModel.PlanId = plan.Id;
                            }
                            else if (plan.PlanName == "firstandthirdweek")
                            {
                                this.twoPayFirstThirdPlanViewModel =
                                new TwoPayFirstThirdPlanViewModel(plan.Days,
                                    plan.DefaultDay, plan.Amount);
                                plan.Icon = "first_third.png";
                                this.twoPayFirstThirdPlanViewModel.PlanId = plan.Id;
                            }
                            else if (plan.PlanName == "secondandfourthweek")
                            {
                                this.twoPaySecondFourthPlanViewModel =
                                new TwoPaySecondFourthPlanViewModel(plan.Days,
                                    plan.DefaultDay, plan.Amount);
                                plan.Icon = "second_fourth.png";
                                this.twoPaySecondFourthPlanViewModel.PlanId = plan.Id;
                            }
                        }
                        break;

                    case "Four Pay":
                        {
                            var plan = paymentPlan.Plans.FirstOrDefault();
                            this.fourPayPlanViewModel =
                                    new FourPayPlanViewModel(plan.Days,
                                        plan.DefaultDay, plan.Amount);
                            paymentPlan.Icon = "four_pay.png";
                            fourPayPlanViewModel.PlanId = plan.Id;

                            // The baseline's Plan is set here for Four Pay, and
                            // UpdateExistingPaymentOption then sets it again for whichever plan is
                            // selected.
                            this.existingOption.Plan = paymentPlan.Title;
                        }

                        break;
                }
            }

            this.UpdateExistingPaymentOption();

            SetNavigation();
        }

        /// <summary>
        /// Copies the server's default-selected plan into existingOption, using the same fields
        /// GetUserPaymentOption fills so the two can be compared. It throws
        /// InvalidOperationException if no plan type is marked IsSelected, or, for Two Pay, if no
        /// sub-plan is marked.
        /// </summary>
        private void UpdateExistingPaymentOption()
        {
            var selectedPlan = this.PaymentPlans.Where(i => i.IsSelected).FirstOrDefault();

            if (selectedPlan == null)
                throw new InvalidOperationException("No plan has been selected by default");

            switch (selectedPlan.Title)
            {
                case "One Pay":
                    {
                        var selectedSubPlan = selectedPlan.Plans.FirstOrDefault();
                        this.existingOption.Plan = selectedPlan.Title;
                        existingOption.Date1 = selectedSubPlan.DefaultDate1;
                    }
                    break;

                case "One Pay Deferred":
                    {
                        var selectedSubPlan = selectedPlan.Plans.FirstOrDefault();
                        this.existingOption.Plan = selectedPlan.Title;
                        existingOption.Date1 = selectedSubPlan.DefaultDate1;
                    }
                    break;

                case "Two Pay":
                    {
                        selectedPlan.Icon = "two_pay.png";

                        var selectedSubPlan = selectedPlan.Plans.Where(i => i.IsSelected).FirstOrDefault();

                        if (selectedSubPlan == null)
                            throw new InvalidOperationException("No Two Pay plan has been selected by default");

                        // As in GetUserPaymentOption, a Two Pay baseline stores the sub-plan name
                        // in Plan rather than the plan type title.
                        if (selectedSubPlan.PlanName == "twodate")
                        {
                            this.existingOption.Plan = selectedSubPlan.PlanName;
                            existingOption.Date1 = selectedSubPlan.DefaultDate1;
                            existingOption.Date2 = selectedSubPlan.DefaultDate2;
                        }
                        else if (selectedSubPlan.PlanName == "alternating")
                        {
                            this.existingOption.Plan = selectedSubPlan.PlanName;
                            existingOption.Date = selectedSubPlan.Date;
                        }
                        else if (selectedSubPlan.PlanName == "firstandthirdweek")
                        {
                            this.existingOption.Plan = selectedSubPlan.PlanName;
                            existingOption.Dayofweek = selectedSubPlan.DefaultDay;
                        }
                        else if (selectedSubPlan.PlanName == "secondandfourthweek")
                        {
                            this.existingOption.Plan = selectedSubPlan.PlanName;
                            existingOption.Dayofweek = selectedSubPlan.DefaultDay;
                        }
                    }

                    break;

                case "Four Pay":
                    {
                        var selectedSubPlan = selectedPlan.Plans.FirstOrDefault();
                        this.existingOption.Plan = selectedPlan.Title;
                        existingOption.Dayofweek = selectedSubPlan.DefaultDay;
                    }
                    break;
            }
        }

        /// <summary>
        /// Points PlanViewModel at the detail view model for the current selection and then
        /// recomputes CanExecuteSave. For Two Pay, SelectedSubPaymentPlan must be non-null; an
        /// unrecognised Title or PlanName leaves PlanViewModel as it was.
        /// </summary>
        private void SetPlanViewModel()
        {
            switch (this.SelectedPaymentPlan.Title)
            {
                case "One Pay":
                    this.PlanViewModel = this.onePayPlanViewModel;
                    break;

                case "One Pay Deferred":
                    this.PlanViewModel = this.onePayDefPlanViewModel;
                    break;

                case "Two Pay":
                    if (this.SelectedSubPaymentPlan.PlanName == "twodate")
                        this.PlanViewModel = this.twoPayTwoDatePlanViewModel;
                    else if (this.SelectedSubPaymentPlan.PlanName == "alternating")
                        this.PlanViewModel = this.twoPayAlterntingPlanViewModel;
                    else if (this.SelectedSubPaymentPlan.PlanName == "firstandthirdweek")
                        this.PlanViewModel = this.twoPayFirstThirdPlanViewModel;
                    else if (this.SelectedSubPaymentPlan.PlanName == "secondandfourthweek")
                        this.PlanViewModel = this.twoPaySecondFourthPlanViewModel;
                    break;

                case "Four Pay":
                    this.PlanViewModel = this.fourPayPlanViewModel;
                    break;
            }

            UpdateCanExecuteSave();
        }

        /// <summary>
        /// Builds the option that Save, Submit, the preview and change detection all share, from
        /// the current selection. Plan holds the plan type title, except for Two Pay, where it
        /// holds the sub-plan name. Only the date fields the plan kind uses are filled: Date1 for
        /// both One Pay kinds, Date1 and Date2 for two-date, Date for alternating, and Dayofweek
        /// for the weekly kinds and Four Pay.
        /// </summary>
        private UserPaymentOption GetUserPaymentOption()
        {
            UserPaymentOption option = new UserPaymentOption();
            option.Plan = this.SelectedPaymentPlan.Title;
            option.Date = DateTime.Today.Date;

            switch (this.SelectedPaymentPlan.Title)
            {
                case "One Pay":
                case "One Pay Deferred":
                    option.Date1 = this.PlanViewModel.Date1;
                    break;

                case "Two Pay":
                    option.Plan = this.SelectedSubPaymentPlan.PlanName;
                    //Two Pay
                    if (this.SelectedSubPaymentPlan.PlanName == "twodate")
                    {
                        option.Date1 = this.PlanViewModel.Date1;
                        option.Date2 = this.PlanViewModel.Date2;
                    }
                    else if (this.SelectedSubPaymentPlan.PlanName == "alternating")
                    {
                        option.Date = this.PlanViewModel.Date;
                    }
                    else if (this.SelectedSubPaymentPlan.PlanName == "firstandthirdweek" ||
                        this.SelectedSubPaymentPlan.PlanName == "secondandfourthweek")
                    {
                        option.Dayofweek = Utility.GetWeekDayInt(this.PlanViewModel.Day);
                    }
                    break;

                case "Four Pay":
                    option.Dayofweek = Utility.GetWeekDayInt(this.PlanViewModel.Day);
                    break;
            }

            option.ContractId = this.contractId;
            option.ResidentId = Mediator.Instance.User.Id;

            // A bank account sets BankAccountId, but a bank entry whose PaymentType is "Card"
            // moves that id to CardId and zeroes BankAccountId. An entry with Id 7 therefore gives
            // CardId 7 and BankAccountId 0.
            if (PaymentMethodType.BankAccount == paymentMethodVM.PaymentMethodType &&
                paymentMethodVM.BankInformation != null)
            {
                option.BankAccountId = paymentMethodVM.BankInformation.Id;

                if (paymentMethodVM.BankInformation.PaymentType == "Card")
                {
                    option.CardId = paymentMethodVM.BankInformation.Id;
                    option.BankAccountId = 0;
                }
            }
            else if (PaymentMethodType.Card == paymentMethodVM.PaymentMethodType &&
                paymentMethodVM.CardInformation != null)
            {
                option.CardId = paymentMethodVM.CardInformation.Id;
            }
            else
            {
                // When neither bank nor card information is selected, GlobalPaymentId is set to 1
                // and both ids keep their defaults.
                option.GlobalPaymentId = 1;
            }


            // PlanViewModel must be non-null here; its PlanId was copied from the server plan in
            // InitializePlanViewModel.
            option.PlanId = this.PlanViewModel.PlanId;

            return option;
        }

        /// <summary>
        /// Passes Navigation to each detail view model that exists and subscribes to its
        /// DateSelectionChanged event. It also lets the payment-method view model trigger the same
        /// recomputation through CanExecuteSaveAction. Each call adds another subscription, so
        /// calling it again for the same instances runs the handler more than once per event.
        /// </summary>
        private void SetNavigation()
        {
            if (this.onePayPlanViewModel != null)
            {
                this.onePayPlanViewModel.Navigation = this.Navigation;
                onePayPlanViewModel.DateSelectionChanged += OnDateSelectionChanged;
            }

            if (this.onePayDefPlanViewModel != null)
            {
                this.onePayDefPlanViewModel.Navigation = this.Navigation;
                onePayDefPlanViewModel.DateSelectionChanged += OnDateSelectionChanged;
            }

            if (this.twoPayTwoDatePlanViewModel != null)
            {
                this.twoPayTwoDatePlanViewModel.Navigation = this.Navigation;
                twoPayTwoDatePlanViewModel.DateSelectionChanged += OnDateSelectionChanged;
            }

            if (this.twoPayAlterntingPlanViewModel != null)
            {
                this.twoPayAlterntingPlanViewModel.Navigation = this.Navigation;
                twoPayAlterntingPlanViewModel.DateSelectionChanged += OnDateSelectionChanged;
            }

            if (this.twoPayFirstThirdPlanViewModel != null)
            {
                this.twoPayFirstThirdPlanViewModel.Navigation = this.Navigation;
                twoPayFirstThirdPlanViewModel.DateSelectionChanged += this.OnDateSelectionChanged;
            }

            if (this.twoPaySecondFourthPlanViewModel != null)
            {
                this.twoPaySecondFourthPlanViewModel.Navigation = this.Navigation;
                twoPaySecondFourthPlanViewModel.DateSelectionChanged += OnDateSelectionChanged;
            }

            if (this.fourPayPlanViewModel != null)
            {
                this.fourPayPlanViewModel.Navigation = this.Navigation;
                fourPayPlanViewModel.DateSelectionChanged += OnDateSelectionChanged;
            }

            this.paymentMethodVM.Navigation = this.Navigation;
            this.paymentMethodVM.CanExecuteSaveAction = this.UpdateCanExecuteSave;
        }

        private void OnDateSelectionChanged(object sender, EventArgs e)
        {
            this.UpdateCanExecuteSave();
        }

        /// <summary>
        /// Recomputes CanExecuteSave by building the current option and comparing it with
        /// existingOption through UserPaymentOption.Equals. Whether that comparison is field by
        /// field depends on that type.
        /// </summary>
        private void UpdateCanExecuteSave()
        {
            var curerntOption = this.GetUserPaymentOption();

            this.CanExecuteSave = !curerntOption.Equals(this.existingOption);
        }

        /// <summary>
        /// Opens a calendar preview of the current selection. The contract id comes from
        /// leaseInformation first, then from paymentDetails, then from contractId.
        /// </summary>
        private async void ExecuteCalendarPreviewDetailsCommand(object obj)
        {
            var contractId = 0L;
            if (this.leaseInformation != null)
            {
                contractId = this.leaseInformation.LeaseId;
            }
            else if (this.paymentDetails != null)
            {
                contractId = this.paymentDetails.LeaseId;
            }
            else 
            {
                contractId = this.contractId;
            }

            var paymentOption = this.GetUserPaymentOption();
            // The preferred dates travel as a JSON string of CustomerPreferredPlan.
            // PaymentStartDate is the date part of the option's Date, which is today except for
            // the alternating plan, where it is the view model's Date. CustomerPaymentId is 0 when
            // no payment is being adjusted.
            var calendarPreview = new CalendarPreviewView(new CalenderPreviewDetails()
                {
                    getCalendarPreview = new GetCalendarPreviewRequest() {
                        ContractId = contractId,
                        CustomerPaymentId = this.paymentDetails != null ? this.paymentDetails.CustomerPaymentId : 0,
                        ResidentId = Mediator.Instance.User.Id,
                        AdjustmyPaymentPlan = true,
                        Plan = JsonConvert.SerializeObject(new CustomerPreferredPlan()
                        {
                            Date1 = paymentOption.Date1,
                            Date2 = paymentOption.Date2,
                            DayOfWeek = paymentOption.Dayofweek,
                            PaymentStartDate = paymentOption.Date.Date
                        }),
                        PlanId = this.PlanViewModel.PlanId
                    }
                }, this.UserService);

            // The preview page hides its navigation bar, like the success page pushed in
            // ExecuteSubmit.
            NavigationPage.SetHasNavigationBar(calendarPreview, false);
            await Mediator.Instance.RootNavigation.PushAsync(calendarPreview);
        }
        #endregion
    }
}
