/*
 * Shows the user's bank accounts and cards as two selectable grids, each ending with an entry
 * whose Id is -1 that opens an add flow, plus a separate check-free-pay choice. InitializeAsync
 * loads both lists through the injected services into the Items and Cards bindable properties,
 * whose change callbacks size the containers. Taps update shared selection state (accounts,
 * cardList, paymMethodType, SelectedItem). They then either pop the page or, when IsSaveEnabled,
 * enable ButtonSave by comparing the choice with the one given to InitializeAsync. Messages from
 * the add pages append and select the new entry, and OnSaveClicked sends the choice to the
 * contract service.
 */
using TelriZa.Library;
using TelriZa.Models;
using TelriZa.Resources;
using TelriZa.Services;
using TelriZa.ViewModels;
using TelriZa.Views.Common;
using TelriZa.Views.Settings;
using Microsoft.AppCenter.Analytics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Unity;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentMethodSelectionPage : ContentPage
	{
		/// <summary>
		/// Each assignment runs OnItemsChanged, which resizes AccountViewContainer to fit the
		/// array.
		/// </summary>
		public static readonly BindableProperty ItemsProperty = BindableProperty.Create("Items", typeof(BankInformation[]),
			  typeof(PaymentMethodSelectionPage), null, propertyChanged: OnItemsChanged);

		/// <summary>
		/// Each assignment runs OnCardsChanged, which resizes CardsViewContainer to fit the array.
		/// </summary>
		public static readonly BindableProperty CardsProperty = BindableProperty.Create("Cards", typeof(BankInformation[]),
			  typeof(PaymentMethodSelectionPage), null, propertyChanged: OnCardsChanged);

		/// <summary>
		/// OnSaveClicked reads this entry's Id to fill the bank account or card id it sends.
		/// </summary>
		public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create("SelectedItem",
			  typeof(BankInformation), typeof(PaymentMethodSelectionPage));

		/// <summary>
		/// False makes a tap on a real entry pop the page at once; true keeps the page open and
		/// only toggles ButtonSave.
		/// </summary>
		public static readonly BindableProperty IsSaveEnabledProperty = BindableProperty.Create("IsSaveEnabled",
		typeof(bool), typeof(PaymentMethodSelectionPage), false);

		PaymentMethodsPageViewModel viewModel;
		/// <summary>
		/// Kind of the current choice, set by taps, added items and OnCFPClicked and read by
		/// OnSaveClicked.
		/// </summary>
		PaymentMethodType paymMethodType;
		/// <summary>
		/// This and the next field hold the choice passed to InitializeAsync, so a later pick
		/// enables saving only if it differs.
		/// </summary>
		PaymentMethodType existingPaymentMethodType;
		long existingBankInformationId;
		/// <summary>
		/// These lists back Items and Cards, trailing add entries included; the message handlers
		/// replace them with new lists so the properties receive a new array.
		/// </summary>
		List<BankInformation> accounts;
		List<BankInformation> cardList;

		public PaymentMethodSelectionPage(PaymentMethodsPageViewModel viewModel)
		{
			InitializeComponent();

			On<iOS>().SetUseSafeArea(true);

			// These handlers run while the page stays subscribed, receiving entries created on the
			// add pages.
			MessagingCenter.Subscribe<AddDebitCreditCardPageViewModel, CardInformation>(this, "CardAdded", OnCardAdded);

			MessagingCenter.Subscribe<AddBankAccountPageViewModel, BankInformation>(this, "BankAccountAdded", OnBankAccountAdded);

			this.viewModel = viewModel;
			BindingContext = viewModel;
			NewItemAdded = false;

			viewModel.Navigation = Navigation;
		}

		/// <summary>
		/// The container fills these properties on resolve; InitializeAsync and OnSaveClicked call
		/// them, so the page must be resolved through it.
		/// </summary>
		[Unity.Dependency]
		public IUIBankService BankService { get; set; }

		[Unity.Dependency]
		public IUIPaymentGatewayService PaymentsGatewayService { get; set; }

		[Unity.Dependency]
		public IUIContractService ContractService { get; set; }

		[Unity.Dependency]

		public IDisplayService DisplayService { get; set; }

		/// <summary>
		/// Sent as CustomerPaymentId when saving.
		/// </summary>
		public long PaymentId
		{
			get; set;
		}

		/// <summary>
		/// Set by the message handlers; while true, OnAppearing and OnItemTapped clear the
		/// selection flags in both lists.
		/// </summary>
		public bool NewItemAdded
		{
			get; set;
		}

		/// <summary>
		/// Returns false only when the bank request fails, after showing its message; cards are
		/// requested only after that success, and a failed card request leaves Cards as it was.
		/// </summary>
		public async Task<bool> InitializeAsync(PaymentMethodType paymentMethodType, long bankAccountId)
		{
			existingBankInformationId = bankAccountId;
			existingPaymentMethodType = paymentMethodType;
			bool initializeResult = true;

			var bankResponse = await BankService.GetBankAccountsAsync(Mediator.Instance.User.Id);

			if (bankResponse.IsSuccess)
			{
				// With null data, accounts and Items stay unset.
				if (bankResponse.Data != null)
				{
					var selectedAccount = bankResponse.Data.FirstOrDefault(i => i.Id == bankAccountId);

					if (selectedAccount != null)
					{
						selectedAccount.IsSelected = true;
					}

					var banks = bankResponse.Data;

					accounts = new List<BankInformation>();
					accounts.AddRange(banks);

					// add button
					accounts.Add(new BankInformation
					{
						Id = -1,
						NickName = StringResources.ADD_BANK_ACCOUNT,
						PaymentType = "Account",
						IsSelected = false
					});

					Items = accounts.ToArray();
				}

				var cardsResponse = await PaymentsGatewayService.GetCardsAsync(Mediator.Instance.User.Id);

				if (cardsResponse.IsSuccess && cardsResponse.Data != null)
				{
					cardList = new List<BankInformation>();

					// Cards are mapped to BankInformation, and bankAccountId is matched against
					// card ids too, so one id can mark an entry in both lists.
					cardsResponse.Data.ToList().ForEach(x =>
					{
						cardList.Add(new BankInformation
						{
							Id = x.Id,
							NickName = x.NickName,
							PaymentType = "Card",
							IsSelected = x.Id == bankAccountId
						});
					});

					// add button
					cardList.Add(new BankInformation
					{
						Id = -1,
						NickName = StringResources.ADD_CARD,
						PaymentType = "Card",
						IsSelected = false
					});

					Cards = cardList.ToArray();
				}
			}
			else
			{
				await DisplayService.ShowError(bankResponse.Message);
				initializeResult = false;
			}

			return initializeResult;
		}

		protected override void OnAppearing()
		{
			NavigationPage.SetHasNavigationBar(this, false);

			var color = (Color)Application.Current.Resources["Rhino"];
			DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(color);

			// When cash is not chosen, re-marks the entry matching the initial id in either list,
			// leaving add entries unmarked.
			if (!viewModel.IsCashSelected)
			{
				var existingAccount = Items?.FirstOrDefault(i => i.Id == existingBankInformationId);
				if (existingAccount != null)
				{
					if (existingAccount?.Id != -1)
					{
						existingAccount.IsSelected = true;
					}
				}

				var existingCard = Cards?.FirstOrDefault(i => i.Id == existingBankInformationId);
				if (existingCard != null)
				{
					if (existingCard?.Id != -1)
					{
						existingCard.IsSelected = true;
					}
				}
			}

			if (NewItemAdded)
			{
				UnselectAll();
			}

			base.OnAppearing();
		}

		public event EventHandler<BankInformation> ItemSelected;

		/// <summary>
		/// Null, wrong-typed or empty values leave the height as it is.
		/// </summary>
		static void OnItemsChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var view = (PaymentMethodSelectionPage)bindable;

			if (newValue == null || !(newValue is BankInformation[]))
			{
				return;
			}

			var items = (BankInformation[])newValue;

			if (items == null || items.Length == 0)
			{
				return;
			}

			// Every pair of entries gets 204 units and an odd count rounds up: 3 entries give
			// 3*102+102 = 408, the same as 4.
			if (items.Length % 2 == 0)
			{
				view.AccountViewContainer.HeightRequest = items.Length * 102;
			}
			else
			{
				view.AccountViewContainer.HeightRequest = (items.Length * 102) + 102;
			}
		}

		public BankInformation[] Items
		{
			set { SetValue(ItemsProperty, value); }
			get { return (BankInformation[])GetValue(ItemsProperty); }
		}

		static void OnCardsChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var view = (PaymentMethodSelectionPage)bindable;
			if (newValue == null || !(newValue is BankInformation[]))
			{
				return;
			}

			var cards = (BankInformation[])newValue;

			if (cards == null || cards.Length == 0)
			{
				return;
			}

			if (cards.Length % 2 == 0)
			{
				view.CardsViewContainer.HeightRequest = cards.Length * 102;
			}
			else
			{
				view.CardsViewContainer.HeightRequest = (cards.Length * 102) + 102;
			}
		}

		public BankInformation[] Cards
		{
			set { SetValue(CardsProperty, value); }
			get { return (BankInformation[])GetValue(CardsProperty); }
		}

		public BankInformation SelectedItem
		{
			set { SetValue(SelectedItemProperty, value); }
			get { return (BankInformation)GetValue(SelectedItemProperty); }
		}

		public bool IsSaveEnabled
		{
			set { SetValue(IsSaveEnabledProperty, value); }
			get { return (bool)GetValue(IsSaveEnabledProperty); }
		}

		/// <summary>
		/// Clears only the first marked entry in each list, which assumes at most one is marked,
		/// and also clears the cash choice.
		/// </summary>
		void UnselectAll()
		{
			viewModel.IsCashSelected = false;

			var selectedCard = cardList?.FirstOrDefault(x => x.IsSelected == true);

			var selectedAccount = accounts?.FirstOrDefault(x => x.IsSelected == true);

			if (selectedCard != null)
			{
				selectedCard.IsSelected = false;
			}

			if (selectedAccount != null)
			{
				selectedAccount.IsSelected = false;
			}
		}

		/// <summary>
		/// Ids above zero select an entry and -1 starts an add flow; any other Id does nothing
		/// beyond clearing the cash choice.
		/// </summary>
		async void OnItemTapped(object sender, EventArgs e)
		{
			var selectedItem = (BankInformation)((TappedEventArgs)e).Parameter;

			viewModel.IsCashSelected = false;

			if (selectedItem.Id > 0)
			{
				SelectedItem = selectedItem;
				ItemSelected?.Invoke(this, selectedItem);
				// UnselectAll runs after the event so the old mark is cleared, then the tapped
				// entry is re-marked in its own list below.
				UnselectAll();

				if (selectedItem.PaymentType == "Card")
				{
					paymMethodType = PaymentMethodType.Card;

					if (cardList.FirstOrDefault(x => x.Id == selectedItem.Id) != null)
					{
						cardList.FirstOrDefault(x => x.Id == selectedItem.Id).IsSelected = true;
					}
				}
				else
				{
					paymMethodType = PaymentMethodType.BankAccount;

					if (accounts.FirstOrDefault(x => x.Id == selectedItem.Id) != null)
					{
						accounts.FirstOrDefault(x => x.Id == selectedItem.Id).IsSelected = true;
					}
				}

				if (!IsSaveEnabled)
				{
					await Navigation.PopAsync();
				}
				else
				{
					// Example: initial card 7, tapping card 7 disables saving, card 8 enables it,
					// bank account 7 enables it since the type differs.
					ButtonSave.IsEnabled = paymMethodType != existingPaymentMethodType ||
						!(existingBankInformationId == SelectedItem.Id);
				}
			}

			// Add bank/card
			if (selectedItem.Id == -1)
			{
				if (selectedItem.PaymentType == "Card")
				{
					viewModel.ExecuteCardSelected(null);
				}
				else
				{
					var page = Startup.Instance.Container.Resolve<AddBankAccountPage>();
					NavigationPage.SetHasNavigationBar(page, false);
					await Navigation.PushAsync(page);
				}
			}

			// Runs after the marking above, so once an item has been added the flags end up
			// cleared.
			if (NewItemAdded)
			{
				UnselectAll();
			}
		}

		/// <summary>
		/// Pushes the payment method chooser without a navigation bar.
		/// </summary>
		async void OnAddBankAccount(object sender, EventArgs e)
		{
			SelectPaymentMethodPage page = Startup.Instance.Container.Resolve<SelectPaymentMethodPage>();

			NavigationPage.SetHasNavigationBar(page, false);

			await Navigation.PushAsync(page);
		}

		async void OnPaymentMethodHelp(System.Object sender, System.EventArgs e)
		{
			// The tap parameter is shown as snack bar text; a null parameter does nothing.
			var param = ((TappedEventArgs)e).Parameter;
			if (param != null)
			{
				await Mediator.Instance.ShowSnackBarPage((string)param);
			}
		}

		async void OnBackClicked(System.Object sender, System.EventArgs e)
		{
			await Navigation.PopAsync();
		}

		async void OnSaveClicked(System.Object sender, System.EventArgs e)
		{
			DisplayService.ShowProgress();

			// Starts today; exactly one id field is set below, by the current choice.
			var userPaymentOption = new UserPaymentOption
			{
				ResidentId = Mediator.Instance.User.Id,
				CustomerPaymentId = PaymentId,
				StartDate = DateTime.Today,
			};

			if (paymMethodType == PaymentMethodType.BankAccount)
			{
				userPaymentOption.BankAccountId = SelectedItem.Id;
			}
			else if (paymMethodType == PaymentMethodType.Card)
			{
				userPaymentOption.CardId = SelectedItem.Id;
			}
			else
			{
				// Reached for CheckFreePay, and also when no choice has set paymMethodType.
				userPaymentOption.GlobalPaymentId = 1;
			}

			var response = await ContractService.UpdateLatePaymentOptionsAsync(userPaymentOption);

			// Success needs both a successful call and a true result; otherwise the returned
			// message is shown and the page stays.
			if (response.IsSuccess && response.Data)
			{
				await Navigation.PopToRootAsync();
			}
			else
			{
				await DisplayService.ShowError(response.Message);
			}

			DisplayService.HideProgress();
		}

		/// <summary>
		/// With saving on, appends the card after the add-card entry, selects it and enables
		/// ButtonSave; otherwise only flags NewItemAdded.
		/// </summary>
		void OnCardAdded(AddDebitCreditCardPageViewModel sender, CardInformation card)
		{
			NewItemAdded = true;
			if (IsSaveEnabled)
			{
				var cards = new List<BankInformation>(cardList);
				var item = new BankInformation
				{
					Id = card.Id,
					NickName = card.NickName,
					AccountType = "C",
					PaymentType = "Card",
					IsSelected = card.IsSelected
				};

				cards.Add(item);

				cardList = cards;
				Cards = cards.ToArray();
				SelectedItem = item;
				ButtonSave.IsEnabled = true;
				paymMethodType = PaymentMethodType.Card;
			}

			// Runs in both cases without being awaited, bringing ButtonSave into view.
			AccountsView.ScrollToAsync(ButtonSave, ScrollToPosition.MakeVisible, true);
		}

		/// <summary>
		/// Mirrors OnCardAdded for bank accounts: append after the add entry, select, enable
		/// saving.
		/// </summary>
		void OnBankAccountAdded(AddBankAccountPageViewModel sender, BankInformation bankAccount)
		{
			NewItemAdded = true;
			if (IsSaveEnabled)
			{
				var accountsList = new List<BankInformation>(accounts);
				accountsList.Add(bankAccount);

				accounts = accountsList;
				Items = accountsList.ToArray();
				SelectedItem = bankAccount;
				ButtonSave.IsEnabled = true;
				paymMethodType = PaymentMethodType.BankAccount;
			}

			AccountsView.ScrollToAsync(ButtonSave, ScrollToPosition.MakeVisible, true);
		}

		/// <summary>
		/// Records a check-free-pay choice with Id -1, which compares unequal to any real initial
		/// id.
		/// </summary>
		async void OnCFPClicked(System.Object sender, System.EventArgs e)
		{
			UnselectAll();

			paymMethodType = PaymentMethodType.CheckFreePay;

			SelectedItem = new BankInformation
			{
				Id = -1,
				NickName = StringResources.CHECK_FREE_PAY
			};

			ItemSelected?.Invoke(this, SelectedItem);

			if (IsSaveEnabled)
			{
				ButtonSave.IsEnabled = paymMethodType != existingPaymentMethodType ||
					!(existingBankInformationId == SelectedItem.Id);
			}

			FindAgentContactPage page = Startup.Instance.Container.Resolve<FindAgentContactPage>();

			NavigationPage.SetHasNavigationBar(page, false);

			await Navigation.PushAsync(page);

			// Set only after the pushed page's push completes, so OnAppearing then skips
			// re-marking the initial entry.
			viewModel.IsCashSelected = true;
		}
	}
}
