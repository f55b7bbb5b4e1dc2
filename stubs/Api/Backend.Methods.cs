// Stand-in for the backend REST service (https://coreapi.rentco.example/api) and the card provider
// behind it: bank accounts, cards, future-payment checks, replacing a payment method, the
// provider's public key and setup intents, and the card confirmation the phone's card form posts.
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace TelriZa.Stubs.Api
{
	public class Bank
	{
		public long Id;
		public string Nick, Holder, Type, Number, Routing;
	}

	public class Card
	{
		public long Id;
		public string Nick, Last4, Month, Year;
	}

	public partial class Backend
	{
		readonly string publicKey = "pk_test_" + Convert.ToHexString(RandomNumberGenerator.GetBytes(12)).ToLowerInvariant();
		readonly Dictionary<string, long> intents = new Dictionary<string, long>();

		#region Bank accounts

		static object BankData(Bank b) => new
		{
			bankAccountid = b.Id, bankAccountHolderName = b.Holder, bankAccountNickName = b.Nick,
			accountType = b.Type, bankAccountNumber = "XXXX" + b.Number.Substring(b.Number.Length - 4), routingNumber = b.Routing
		};

		/// <summary>A routing number has 9 digits and a valid ABA check digit.</summary>
		static bool IsRouting(string r)
		{
			if (r == null || !Regex.IsMatch(r, @"^\d{9}$"))
				return false;
			int[] d = r.Select(ch => ch - '0').ToArray();
			return (3 * (d[0] + d[3] + d[6]) + 7 * (d[1] + d[4] + d[7]) + d[2] + d[5] + d[8]) % 10 == 0;
		}

		string NewBank(Account a, JsonNode o, out Bank b)
		{
			b = null;
			string holder = Reply.Str(o, "bankAccountHolderName")?.Trim(), number = Reply.Str(o, "bankAccountNumber")?.Trim();
			string type = Reply.Str(o, "accountType"), routing = Reply.Str(o, "routingNumber")?.Trim();
			if (string.IsNullOrEmpty(holder))
				return "The account holder's name is required";
			if (!IsRouting(routing))
				return "The routing number is not valid";
			if (number == null || !Regex.IsMatch(number, @"^\d{4,17}$"))
				return "The account number must have 4 to 17 digits";
			if (type != "C" && type != "S")
				return "The account type must be checking (C) or savings (S)";
			if (a.Banks.Any(x => x.Routing == routing && x.Number == number))
				return "This bank account has already been added";
			string nick = Reply.Str(o, "bankAccountNickName")?.Trim();
			b = new Bank
			{
				Id = NewId(), Holder = holder, Type = type, Number = number, Routing = routing,
				Nick = string.IsNullOrEmpty(nick) ? (type == "C" ? "Checking " : "Savings ") + number.Substring(number.Length - 4) : nick
			};
			a.Banks.Add(b);
			return null;
		}

		public IResult AddBank(Account a, JsonNode body)
		{
			string error = NewBank(a, body, out Bank b);
			return error == null ? Reply.Ok(BankData(b)) : Reply.Fail(400, error);
		}

		public IResult ListBanks(Account a) => Reply.Ok(new { data = a.Banks.Select(BankData) });

		public IResult GetBank(Account a, long id)
		{
			Bank b = a.Banks.FirstOrDefault(x => x.Id == id);
			return b == null ? Reply.Fail(404, "Bank account not found") : Reply.Ok(new { bankDetails = BankData(b) });
		}

		/// <summary>True while a lease's plan or a payment not yet made uses the method.</summary>
		bool InUse(Account a, long bankId, long cardId) =>
			leases.Values.Any(l => l.ResidentId == a.Id && l.End >= Today && l.Plan != null &&
				((bankId != 0 && l.Plan.BankId == bankId) || (cardId != 0 && l.Plan.CardId == cardId))) ||
			payments.Any(p => p.ResidentId == a.Id && p.Status != PAID && ((bankId != 0 && p.BankId == bankId) || (cardId != 0 && p.CardId == cardId)));

		public IResult CheckFutureBank(Account a, long id) =>
			a.Banks.Any(x => x.Id == id) ? Reply.Ok(new { isFuturePayment = InUse(a, id, 0) }) : Reply.Fail(404, "Bank account not found");

		public IResult DeleteBank(Account a, long id)
		{
			if (!a.Banks.Any(x => x.Id == id))
				return Reply.Fail(404, "Bank account not found");
			if (InUse(a, id, 0))
				return Reply.Fail(409, "Scheduled payments use this bank account; replace it first");
			a.Banks.RemoveAll(x => x.Id == id);
			return Reply.Ok();
		}

		/// <summary>Moves plans and open payments from the old method to the new one and removes the old one.</summary>
		string Replace(Account a, long oldBank, long oldCard, long newBank, long newCard, long global)
		{
			if ((oldBank != 0) == (oldCard != 0) || (oldBank != 0 && !a.Banks.Any(b => b.Id == oldBank)) || (oldCard != 0 && !a.Cards.Any(c => c.Id == oldCard)))
				return "The payment method to replace was not found";
			var c = new PlanChoice();
			string error = ReadMethod(a, new JsonObject { ["bankAccountId"] = newBank, ["cardId"] = newCard, ["globalPaymentId"] = global }, c);
			if (error != null)
				return error;
			if ((oldBank != 0 && c.BankId == oldBank) || (oldCard != 0 && c.CardId == oldCard))
				return "Choose a different payment method";
			bool Old(long bank, long card) => (oldBank != 0 && bank == oldBank) || (oldCard != 0 && card == oldCard);
			foreach (PlanChoice p in leases.Values.Where(l => l.ResidentId == a.Id && l.Plan != null && Old(l.Plan.BankId, l.Plan.CardId)).Select(l => l.Plan))
				(p.BankId, p.CardId, p.Global) = (c.BankId, c.CardId, c.Global);
			foreach (Payment p in payments.Where(p => p.ResidentId == a.Id && p.Status != PAID && Old(p.BankId, p.CardId)))
				(p.BankId, p.CardId, p.Global) = (c.BankId, c.CardId, c.Global);
			a.Banks.RemoveAll(b => b.Id == oldBank);
			a.Cards.RemoveAll(x => x.Id == oldCard);
			return null;
		}

		public IResult ReplaceWithExisting(Account a, JsonNode body)
		{
			string error = Replace(a, Reply.Long(body, "oldBankAccountId"), Reply.Long(body, "oldCardId"),
				Reply.Long(body, "newBankAccountId"), Reply.Long(body, "newCardId"), Reply.Long(body, "globalPaymentId"));
			return error == null ? Reply.Ok() : Reply.Text(400, error, "text/plain");
		}

		public IResult ReplaceWithNew(Account a, JsonNode body)
		{
			long oldBank = Reply.Long(body, "oldBankAccountId"), oldCard = Reply.Long(body, "oldCardId");
			if ((oldBank != 0) == (oldCard != 0) || (oldBank != 0 && !a.Banks.Any(b => b.Id == oldBank)) || (oldCard != 0 && !a.Cards.Any(c => c.Id == oldCard)))
				return Reply.Text(400, "The payment method to replace was not found", "text/plain");
			string error = NewBank(a, Reply.Node(body, "bankAccountDetailViewObject"), out Bank b)
				?? Replace(a, oldBank, oldCard, b.Id, 0, 0);
			return error == null ? Reply.Ok(BankData(b)) : Reply.Text(400, error, "text/plain");
		}

		#endregion

		#region Cards and the card provider

		static object CardData(Card c) => new
		{
			cardId = c.Id, cardNickName = c.Nick, cardLast4Digits = c.Last4, cardExpiryMonth = c.Month, cardExpiryYear = c.Year
		};

		public IResult ListCards(Account a) => Reply.Ok(new { data = a.Cards.Select(CardData) });

		public IResult GetCard(Account a, long id)
		{
			Card c = a.Cards.FirstOrDefault(x => x.Id == id);
			return c == null ? Reply.Fail(404, "Card not found") : Reply.Ok(new { data = CardData(c) });
		}

		public IResult CheckFutureCard(Account a, long id) =>
			a.Cards.Any(x => x.Id == id) ? Reply.Ok(new { isFuturePayment = InUse(a, 0, id) }) : Reply.Fail(404, "Card not found");

		public IResult DeleteCard(Account a, long id)
		{
			if (!a.Cards.Any(x => x.Id == id))
				return Reply.Fail(404, "Card not found");
			if (InUse(a, 0, id))
				return Reply.Fail(409, "Scheduled payments use this card; replace it first");
			a.Cards.RemoveAll(x => x.Id == id);
			return Reply.Ok();
		}

		public IResult PublicKey() => Reply.Ok(new { publicKey });

		/// <summary>A setup intent: its client secret lets the card form add one card for this resident.</summary>
		public IResult CreateIntent(Account a)
		{
			string secret = $"seti_{Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant()}_secret_{Convert.ToHexString(RandomNumberGenerator.GetBytes(12)).ToLowerInvariant()}";
			intents[secret] = a.Id;
			return Reply.Ok(new { clientSecret = secret });
		}

		static bool Luhn(string n)
		{
			int sum = 0;
			for (int i = 0; i < n.Length; i++)
			{
				int d = n[n.Length - 1 - i] - '0';
				if (i % 2 == 1 && (d *= 2) > 9)
					d -= 9;
				sum += d;
			}
			return sum % 10 == 0;
		}

		/// <summary>
		/// The card form's confirmation: {"clientSecret","cardNumber","expMonth","expYear","cvc","nickName"}.
		/// A valid card is stored for the resident the secret was made for, and the secret is used up.
		/// </summary>
		public IResult ConfirmCard(JsonNode body)
		{
			string secret = Reply.Str(body, "clientSecret") ?? "";
			string number = (Reply.Str(body, "cardNumber") ?? "").Replace(" ", "").Replace("-", "");
			int month = (int)Reply.Long(body, "expMonth"), year = (int)Reply.Long(body, "expYear");
			year += year < 100 ? 2000 : 0;
			if (!intents.TryGetValue(secret, out long id) || !accounts.TryGetValue(id, out Account a))
				return Reply.Fail(400, "No such setup intent");
			if (!Regex.IsMatch(number, @"^\d{13,19}$") || !Luhn(number))
				return Reply.Fail(402, "Your card number is invalid");
			if (month < 1 || month > 12 || new DateTime(year, month, 1).AddMonths(1) <= Today)
				return Reply.Fail(402, "Your card has expired");
			if (!Regex.IsMatch(Reply.Str(body, "cvc") ?? "", @"^\d{3,4}$"))
				return Reply.Fail(402, "Your card's security code is invalid");
			intents.Remove(secret);
			string last4 = number.Substring(number.Length - 4), nick = Reply.Str(body, "nickName")?.Trim();
			// Card networks assign issuer ranges by more than the first digit: American Express is
			// 34 and 37, and Mastercard's 2-series is 2221 to 2720. This brand only picks the
			// default nickname and goes by the first digit alone, so a number starting 36 is named
			// American Express and any number starting 2 is named Mastercard.
			string brand = number[0] switch { '4' => "Visa", '5' or '2' => "Mastercard", '3' => "American Express", '6' => "Discover", _ => "Card" };
			var card = new Card { Id = NewId(), Last4 = last4, Month = month.ToString("D2"), Year = year.ToString(), Nick = string.IsNullOrEmpty(nick) ? $"{brand} {last4}" : nick };
			a.Cards.Add(card);
			return Reply.Ok(new { data = CardData(card) });
		}

		#endregion
	}
}
