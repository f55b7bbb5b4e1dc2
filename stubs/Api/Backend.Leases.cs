// Stand-in for the backend REST service (https://coreapi.rentco.example/api): leases (lookup by
// account code and PIN, link, lists), payment plans and their schedules, the calendar preview,
// the dashboard, payment details, late and failed payments, history and the cash-payment invoice.
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;

namespace TelriZa.Stubs.Api
{
	/// <summary>
	/// Keeps leases and payments in memory, seeded from JSON, and answers lease, plan, schedule and
	/// payment requests from them. Looking a lease up by account code and PIN unlocks it for the
	/// account, and linking then makes that account its resident. Saving a plan from the fixed
	/// catalogue checks its days, weekday or start date and the payment method, then replaces the
	/// draft payments, either for the whole lease or for one month. New drafts run from today or
	/// the lease start to the earlier of the lease end and three months ahead, with dates moved off
	/// weekends and a few fixed holidays. The dashboard, payment-detail and history calls first
	/// mark past drafts as paid. A failed or late payment can be moved to one of the offered
	/// business days, and a late one gets a flat late fee.
	/// </summary>
	public class Lease
	{
		public long Id, ResidentId;
		public string Code, Pin, Unit, ResidentEmail;
		public double Rent;
		public DateTime Start, End;
		public PlanChoice Plan;
	}

	/// <summary>The plan a resident chose for a lease (or for one month of it) and how it is paid.</summary>
	public class PlanChoice
	{
		public PlanDef Def;
		public int Date1, Date2, DayOfWeek;
		public DateTime StartDate;
		public long BankId, CardId, Global;
	}

	public class Payment
	{
		public long Id, LeaseId, ResidentId, ArrearsId, BankId, CardId, Global;
		public PlanDef Def;
		public DateTime Date, OriginalDate;
		public double Rent, Fee, LateFee;
		public int Status;
	}

	/// <summary>One plan of the catalogue; PerMonth payments share the rent and the monthly fee.</summary>
	public record PlanDef(long Id, long TypeId, string TypeName, string TypeDescription, string Key, string Name, int PerMonth, double Fee);

	public partial class Backend
	{
		/// <summary>Numeric payment states sent as paymentStatus/status.</summary>
		public const int DRAFT = 0, PAID = 1, FAILED = 2, LATE_PAYMENT = 3;

		/// <summary>Numeric payment-method types sent as paymentMethodType.</summary>
		public const int BankAccount = 0, Card = 1, CheckFreePay = 2;

		const int DaysToAct = 5;
		const double LateFee = 25;

		static readonly PlanDef[] Catalogue =
		{
			new PlanDef(11, 1, "One Pay", "Pay the whole rent on one day early in the month", "onepay", "One Pay", 1, 0),
			new PlanDef(21, 2, "One Pay Deferred", "Pay the whole rent on one day later in the month", "onepaydeferred", "One Pay Deferred", 1, 20),
			new PlanDef(31, 3, "Two Pay", "Split the rent into two payments", "twodate", "Two dates", 2, 10),
			new PlanDef(32, 3, "Two Pay", "Split the rent into two payments", "alternating", "Every other week", 2, 10),
			new PlanDef(33, 3, "Two Pay", "Split the rent into two payments", "firstandthirdweek", "First and third week", 2, 10),
			new PlanDef(34, 3, "Two Pay", "Split the rent into two payments", "secondandfourthweek", "Second and fourth week", 2, 10),
			new PlanDef(41, 4, "Four Pay", "Split the rent into four weekly payments", "fourpay", "Four Pay", 4, 15),
		};

		static readonly int[] Weekdays = { 1, 2, 3, 4, 5 };

		readonly Dictionary<long, Lease> leases = new Dictionary<long, Lease>();
		readonly List<Payment> payments = new List<Payment>();
		string communityName, address1, address2, city, state, zip;
		long nextPaymentId = 5001, nextArrearsId = 8001;

		void Seed(JsonNode seed)
		{
			JsonNode c = seed["community"];
			communityName = Reply.Str(c, "name");
			address1 = Reply.Str(c, "addressLine1");
			address2 = Reply.Str(c, "addressLine2");
			city = Reply.Str(c, "city");
			state = Reply.Str(c, "state");
			zip = Reply.Str(c, "zipCode");
			foreach (JsonNode l in seed["leases"].AsArray())
			{
				var lease = new Lease
				{
					Id = Reply.Long(l, "leaseId"), Code = Reply.Str(l, "code").ToUpperInvariant(), Pin = Reply.Str(l, "pin"),
					Unit = Reply.Str(l, "unit"), Rent = l["rent"].GetValue<double>(), ResidentEmail = Reply.Str(l, "residentEmail"),
					Start = Today.AddDays(Reply.Long(l, "startOffsetDays")), End = Today.AddDays(Reply.Long(l, "endOffsetDays"))
				};
				if (leases.Values.Any(x => x.Code == lease.Code) || !leases.TryAdd(lease.Id, lease))
					throw new InvalidDataException("seed: lease ids and account codes must be unique");
			}
			nextId = leases.Keys.Max() + 1;
		}

		#region Leases

		string UnitName(Lease l) => $"{address1}, Unit {l.Unit}";

		object LeaseDetails(Lease l) => new
		{
			leaseDetails = new
			{
				communityName, addressLine1 = address1, addressLine2 = address2, city, state, zipCode = zip,
				unit = l.Unit, monthlyRent = l.Rent, startDate = l.Start, endDate = (DateTime?)l.End,
				leaseDocumentLocation = $"leases/{l.Id}.pdf", leaseId = l.Id,
				unitPrimaryDisplayName = communityName, unitDisplayName = UnitName(l)
			}
		};

		public IResult FindLease(Account a, string code, string pin)
		{
			Lease l = leases.Values.FirstOrDefault(x => x.Code == code?.ToUpperInvariant() && x.Pin == pin);
			if (l == null)
				return Reply.Fail(404, "No lease matches this account code and PIN");
			if (l.ResidentId != 0 && l.ResidentId != a.Id)
				return Reply.Fail(409, "This lease is already linked to another resident");
			a.Unlocked.Add(l.Id);
			return Reply.Ok(LeaseDetails(l));
		}

		Lease OwnLease(Account a, long id) => leases.TryGetValue(id, out Lease l) && l.ResidentId == a.Id ? l : null;

		public IResult GetLease(Account a, long id)
		{
			Lease l = OwnLease(a, id) ?? (a.Unlocked.Contains(id) ? leases[id] : null);
			return l == null ? Reply.Fail(404, "Lease not found") : Reply.Ok(LeaseDetails(l));
		}

		public IResult LinkLease(Account a, long id)
		{
			if (!a.Unlocked.Contains(id) || !leases.TryGetValue(id, out Lease l))
				return Reply.Fail(404, "Look the lease up with its account code and PIN first");
			if (l.ResidentId != 0 && l.ResidentId != a.Id)
				return Reply.Fail(409, "This lease is already linked to another resident");
			l.ResidentId = a.Id;
			Notify(a, "Lease linked", $"Your lease for {UnitName(l)} is linked. Choose a payment plan.", "welcome");
			return Reply.Ok(new { data = new { leaseId = l.Id } });
		}

		enum State { Current, Failed, Pending, Paused, Past }

		State StateOf(Lease l)
		{
			if (l.End < Today) return State.Past;
			if (payments.Any(p => p.LeaseId == l.Id && (p.Status == FAILED || p.Status == LATE_PAYMENT))) return State.Failed;
			if (l.Plan == null) return State.Pending;
			if (l.Start > Today) return State.Paused;
			return State.Current;
		}

		public IResult ListLeases(Account a)
		{
			var own = leases.Values.Where(l => l.ResidentId == a.Id).ToList();
			object Of(params State[] states) => own.Where(l => states.Contains(StateOf(l)))
				.Select(l => new { leaseId = l.Id, unitDisplayName = UnitName(l), unitPrimaryDisplayName = communityName });
			return Reply.Ok(new
			{
				data = new
				{
					currentLeases = Of(State.Current, State.Failed), pausedLeases = Of(State.Paused),
					incompleteLeases = Of(State.Pending), pastLeases = Of(State.Past)
				}
			});
		}

		#endregion

		#region Plans and schedules

		static IEnumerable<int> Range(int from, int to) => Enumerable.Range(from, to - from + 1);

		object PlansFor(Lease l)
		{
			PlanChoice cur = l.Plan;
			DateTime alternatingStart = NextWeekday(Today.AddDays(1), 5);
			return new
			{
				data = Catalogue.GroupBy(d => d.TypeId).Select(g => new
				{
					planTypeId = g.Key.ToString(), planTypeName = g.First().TypeName, planTypeDescription = g.First().TypeDescription,
					fee = g.First().Fee, isSelected = cur != null && cur.Def.TypeId == g.Key, isAvailable = true,
					telrizaPlans = g.Select(d =>
					{
						bool mine = cur != null && cur.Def == d;
						return new
						{
							planId = d.Id.ToString(), planName = d.Name, planDescription = Describe(d, mine ? cur : Defaults(d, alternatingStart)),
							frequency = d.PerMonth == 1 ? "monthly" : d.PerMonth == 2 ? "twice a month" : "weekly",
							amountPerPayment = (long)Math.Round(l.Rent / d.PerMonth, MidpointRounding.AwayFromZero), plan = d.Key,
							date1 = Date1Options(d), date2 = d.Id == 31 ? Range(15, 28) : Enumerable.Empty<int>(),
							defaultDate1 = mine ? cur.Date1 : Defaults(d, alternatingStart).Date1,
							defaultDate2 = mine ? cur.Date2 : Defaults(d, alternatingStart).Date2,
							dayoftheweek = d.Id >= 33 ? Weekdays : new int[0],
							defaultDayofweek = mine ? cur.DayOfWeek : Defaults(d, alternatingStart).DayOfWeek,
							paymentStartDate = d.Id == 32 ? Range(1, 14).Select(i => Today.AddDays(i).Day) : Enumerable.Empty<int>(),
							defaultPaymentStartDate = d.Id == 32 ? (mine ? cur.StartDate : alternatingStart).ToString("yyyy-MM-dd") : null,
							isSelected = mine || (cur?.Def.TypeId != 3 && d.Id == 31), isApplicable = true,
							plansSortOrder = d.Id.ToString()
						};
					})
				})
			};
		}

		static IEnumerable<int> Date1Options(PlanDef d) => d.Id == 11 ? Range(1, 5) : d.Id == 21 ? Range(6, 15) : d.Id == 31 ? Range(1, 14) : Enumerable.Empty<int>();

		static PlanChoice Defaults(PlanDef d, DateTime alternatingStart) => new PlanChoice
		{
			Def = d, Date1 = d.Id == 11 ? 1 : d.Id == 21 ? 10 : d.Id == 31 ? 1 : 0, Date2 = d.Id == 31 ? 15 : 0,
			DayOfWeek = d.Id >= 33 ? 5 : 0, StartDate = alternatingStart
		};

		static string Describe(PlanDef d, PlanChoice c)
		{
			string day = CultureInfo.InvariantCulture.DateTimeFormat.GetDayName((DayOfWeek)(c.DayOfWeek % 7));
			return d.Id switch
			{
				11 or 21 => $"Day {c.Date1} of each month",
				31 => $"Days {c.Date1} and {c.Date2} of each month",
				32 => $"Every other {c.StartDate.DayOfWeek} from {c.StartDate:MMM d}",
				33 => $"First and third {day} of each month",
				34 => $"Second and fourth {day} of each month",
				_ => $"Every {day}, four times a month"
			};
		}

		public IResult LeasePlans(Account a, long leaseId)
		{
			Lease l = OwnLease(a, leaseId);
			return l == null ? Reply.Fail(404, "Lease not found") : Reply.Ok(PlansFor(l));
		}

		public IResult PaymentPlans(Account a, long paymentId)
		{
			Payment p = payments.FirstOrDefault(x => x.Id == paymentId && x.ResidentId == a.Id);
			return p == null ? Reply.Fail(404, "Payment not found") : Reply.Ok(PlansFor(leases[p.LeaseId]));
		}

		static DateTime NextWeekday(DateTime from, int dayOfWeek)
		{
			while ((int)from.DayOfWeek != dayOfWeek % 7)
				from = from.AddDays(1);
			return from;
		}

		static bool IsHoliday(DateTime d) =>
			(d.Month, d.Day) is (1, 1) or (6, 19) or (7, 4) or (11, 11) or (12, 25);

		static DateTime BusinessDay(DateTime d)
		{
			while (d.DayOfWeek == DayOfWeek.Saturday || d.DayOfWeek == DayOfWeek.Sunday || IsHoliday(d))
				d = d.AddDays(1);
			return d;
		}

		static IEnumerable<DateTime> Holidays(DateTime from, DateTime to)
		{
			for (DateTime d = from; d <= to; d = d.AddDays(1))
				if (IsHoliday(d))
					yield return d;
		}

		/// <summary>The payment dates of a plan between two days (moved off weekends and holidays).</summary>
		static IEnumerable<DateTime> Dates(PlanChoice c, DateTime from, DateTime to)
		{
			var dates = new List<DateTime>();
			if (c.Def.Id == 32)
			{
				for (DateTime d = c.StartDate; d <= to; d = d.AddDays(14))
					dates.Add(d);
			}
			for (DateTime m = new DateTime(from.Year, from.Month, 1); c.Def.Id != 32 && m <= to; m = m.AddMonths(1))
			{
				int last = DateTime.DaysInMonth(m.Year, m.Month);
				if (c.Def.Id == 11 || c.Def.Id == 21 || c.Def.Id == 31)
					dates.Add(m.AddDays(Math.Min(c.Date1, last) - 1));
				if (c.Def.Id == 31)
					dates.Add(m.AddDays(Math.Min(c.Date2, last) - 1));
				int[] weeks = c.Def.Id == 33 ? new[] { 0, 2 } : c.Def.Id == 34 ? new[] { 1, 3 } : c.Def.Id == 41 ? new[] { 0, 1, 2, 3 } : new int[0];
				DateTime first = NextWeekday(m, c.DayOfWeek);
				dates.AddRange(weeks.Select(w => first.AddDays(7 * w)));
			}
			return dates.Select(BusinessDay).Where(d => d >= from && d <= to).Distinct().OrderBy(d => d);
		}

		/// <summary>Reads a plan from its id and plan JSON, or says what is wrong with it.</summary>
		static string ReadPlan(long planId, JsonNode json, out PlanChoice c)
		{
			c = null;
			PlanDef d = Catalogue.FirstOrDefault(x => x.Id == planId);
			if (d == null)
				return "Unknown payment plan";
			c = new PlanChoice { Def = d, Date1 = (int)Reply.Long(json, "date1"), Date2 = (int)Reply.Long(json, "date2"), DayOfWeek = (int)Reply.Long(json, "dayofweek") };
			if (Date1Options(d).Any() && !Date1Options(d).Contains(c.Date1))
				return "The payment day is not offered by this plan";
			if (d.Id == 31 && (c.Date2 < 15 || c.Date2 > 28))
				return "The second payment day is not offered by this plan";
			if (d.Id >= 33 && !Weekdays.Contains(c.DayOfWeek))
				return "The payment weekday is not offered by this plan";
			if (d.Id == 32)
			{
				DateTime? start = Reply.Date(json, "paymentstartdate");
				if (start == null || start <= Today || start > Today.AddDays(14))
					return "The start date must be within the next two weeks";
				c.StartDate = start.Value;
			}
			return null;
		}

		/// <summary>Reads the payment method of a request; it must be the resident's own, or CheckFree Pay.</summary>
		string ReadMethod(Account a, JsonNode body, PlanChoice c)
		{
			c.BankId = Reply.Long(body, "bankAccountId");
			c.CardId = Reply.Long(body, "cardId");
			c.Global = Reply.Long(body, "globalPaymentId") == 1 ? 1 : 0;
			if (c.Global == 1)
			{
				c.BankId = c.CardId = 0;
				return null;
			}
			if (c.BankId != 0 && c.CardId != 0)
				return "Choose one payment method";
			if (c.BankId != 0)
				return a.Banks.Any(b => b.Id == c.BankId) ? null : "Bank account not found";
			if (c.CardId != 0)
				return a.Cards.Any(x => x.Id == c.CardId) ? null : "Card not found";
			return "Choose a payment method";
		}

		/// <summary>Makes the scheduled payments of a plan from one day to another.</summary>
		void Schedule(Account a, Lease l, PlanChoice c, DateTime from, DateTime to)
		{
			var made = Dates(c, from, to).Select(d => new Payment
			{
				Id = nextPaymentId++, LeaseId = l.Id, ResidentId = a.Id, Def = c.Def, Date = d, OriginalDate = d,
				Rent = Math.Round(l.Rent / c.Def.PerMonth, 2), Fee = Math.Round(c.Def.Fee / c.Def.PerMonth, 2),
				BankId = c.BankId, CardId = c.CardId, Global = c.Global, Status = DRAFT
			}).ToList();
			payments.AddRange(made);
			Payment first = made.FirstOrDefault();
			if (first == null || (Settings.PaymentOutcome != "failed" && Settings.PaymentOutcome != "late"))
				return;
			first.Date = first.OriginalDate = BusinessDayBefore(Today.AddDays(-1));
			if (Settings.PaymentOutcome == "failed")
			{
				first.Status = FAILED;
				Notify(a, "Payment failed", $"Your payment of ${Total(first):F2} for {UnitName(l)} failed. Please pay within {DaysToAct} days.", "timer");
			}
			else
			{
				first.Status = LATE_PAYMENT;
				first.LateFee = LateFee;
				first.ArrearsId = nextArrearsId++;
				Notify(a, "Payment late", $"Your payment of ${Total(first):F2} for {UnitName(l)} is late. A late fee of ${LateFee:F2} applies.", "exclamationpointfilled");
			}
		}

		static DateTime BusinessDayBefore(DateTime d)
		{
			while (d.DayOfWeek == DayOfWeek.Saturday || d.DayOfWeek == DayOfWeek.Sunday || IsHoliday(d))
				d = d.AddDays(-1);
			return d;
		}

		DateTime ScheduleEnd(Lease l) => new[] { l.End, Today.AddMonths(3) }.Min();

		/// <summary>Saves a plan for the whole lease, or (paymentId given) for the month of one payment.</summary>
		public IResult SavePlan(Account a, long leaseId, long paymentId, JsonNode body)
		{
			Lease l = OwnLease(a, leaseId);
			if (l == null)
				return Reply.Fail(404, "Lease not found");
			if (l.End < Today)
				return Reply.Fail(400, "This lease has ended");
			string error = ReadPlan(Reply.Long(body, "planId"), Reply.Node(body, "jsonPlanObject") ?? Reply.Parse(Reply.Str(body, "planJson")), out PlanChoice c)
				?? ReadMethod(a, body, c);
			if (error != null)
				return Reply.Fail(400, error);
			DateTime from = new[] { Today, l.Start }.Max();
			if (paymentId != 0)
			{
				Payment p = payments.FirstOrDefault(x => x.Id == paymentId && x.LeaseId == l.Id && x.Status == DRAFT);
				if (p == null)
					return Reply.Fail(404, "Payment not found");
				if (!Reply.Bool(body, "ApplyToFutureMonths"))
				{
					DateTime monthEnd = new DateTime(p.Date.Year, p.Date.Month, 1).AddMonths(1).AddDays(-1);
					if (!Dates(c, from, monthEnd).Any(d => d.Month == p.Date.Month))
						return Reply.Fail(400, "This plan has no payment day left in that month");
					payments.RemoveAll(x => x.LeaseId == l.Id && x.Status == DRAFT && x.Date.Month == p.Date.Month && x.Date.Year == p.Date.Year);
					Schedule(a, l, c, new[] { from, new DateTime(p.Date.Year, p.Date.Month, 1) }.Max(), monthEnd);
					Notify(a, "Payment changed", $"Your payment for {p.Date:MMMM} was rescheduled.", "pendingconfirmation");
					return Reply.Ok();
				}
			}
			l.Plan = c;
			payments.RemoveAll(x => x.LeaseId == l.Id && x.Status == DRAFT);
			Schedule(a, l, c, from, ScheduleEnd(l));
			Notify(a, "Payment plan set", $"{c.Def.TypeName}: {Describe(c.Def, c)} for {UnitName(l)}.", "calendar");
			return Reply.Ok();
		}

		public IResult CalendarPreview(Account a, long leaseId, long paymentId, JsonNode body)
		{
			Lease l = paymentId != 0
				? payments.Where(p => p.Id == paymentId && p.ResidentId == a.Id).Select(p => leases[p.LeaseId]).FirstOrDefault()
				: OwnLease(a, leaseId);
			if (l == null)
				return Reply.Fail(404, "Lease not found");
			PlanChoice c = l.Plan;
			string planJson = Reply.Str(body, "planJson");
			if (planJson != null)
			{
				string error = ReadPlan(Reply.Long(body, "planId"), Reply.Parse(planJson), out c);
				if (error != null)
					return Reply.Fail(400, error);
			}
			if (c == null)
				return Reply.Fail(404, "No payment plan is set for this lease");
			DateTime from = new[] { Today, l.Start }.Max(), to = new[] { Today.AddMonths(2), l.End }.Min();
			return Reply.Ok(new { data = new { startDate = from, endDate = to, holidays = Holidays(from, to), paymentDates = Dates(c, from, to) } });
		}

		#endregion

		#region Dashboard and payments

		/// <summary>Scheduled payments whose day has passed are paid.</summary>
		void ProcessDue()
		{
			foreach (Payment p in payments.Where(p => p.Status == DRAFT && p.Date < Today))
				p.Status = PAID;
		}

		string MethodName(Account a, long bankId, long cardId, long global) =>
			global == 1 ? "CheckFree Pay" :
			bankId != 0 ? a.Banks.FirstOrDefault(b => b.Id == bankId)?.Nick :
			a.Cards.FirstOrDefault(c => c.Id == cardId)?.Nick;

		static double CardFee(Payment p) => p.CardId != 0 ? Math.Round(p.Rent * 0.0295, 2) : 0;

		static double Total(Payment p) => p.Rent + p.Fee + p.LateFee + CardFee(p);

		static int DaysLeft(Payment p) => Math.Max(0, DaysToAct - (Today - p.Date).Days);

		static object PaymentInfo(Payment p) => new
		{
			leaseId = p.LeaseId, paymentId = p.Id, arrearsPaymentId = p.ArrearsId, bankAccountId = p.BankId, globalPaymentId = p.Global,
			isLatePayment = p.Status == LATE_PAYMENT, plan = p.Def.Key, paymentDate = p.Date, amount = Total(p),
			daysToActForFailedpayment = p.Status != DRAFT ? DaysLeft(p) : 0, contractPaymentId = p.Id
		};

		public IResult Dashboard(Account a)
		{
			ProcessDue();
			var own = leases.Values.Where(l => l.ResidentId == a.Id).ToList();
			object Of(State s) => own.Where(l => StateOf(l) == s).Select(l =>
			{
				var mine = payments.Where(p => p.LeaseId == l.Id).OrderBy(p => p.Date).ToList();
				Payment next = mine.FirstOrDefault(p => p.Status == DRAFT);
				Payment late = mine.FirstOrDefault(p => p.Status == LATE_PAYMENT);
				PlanChoice c = l.Plan;
				int days = next == null ? 0 : (next.Date - Today).Days;
				return new
				{
					leaseId = l.Id, unitDisplayName = UnitName(l), unitPrimaryDisplayName = communityName,
					additionalDetails = new
					{
						defaultPaymentDateForDisplay = c == null ? "" : Describe(c.Def, c), defaultPaymentPlanForDisplay = c?.Def.TypeName ?? "",
						plan = c?.Def.Key ?? "", bankAccountId = c?.BankId ?? 0, bankAccountName = c == null || c.BankId == 0 ? "" : MethodName(a, c.BankId, 0, 0),
						cardId = c?.CardId ?? 0, cardName = c == null || c.CardId == 0 ? "" : MethodName(a, 0, c.CardId, 0), globalPaymentId = c?.Global ?? 0,
						isReschedulePayment = next != null && days > 2, isLastMinuteChange = next != null && days <= 2,
						isAdjustPaymentPlan = c != null, isLatePayment = late != null,
						daysForNextPayment = next == null ? "" : days.ToString(), daysForNextPaymentText = next == null ? "" : days == 0 ? "Due today" : days == 1 ? "1 day" : $"{days} days",
						amountForNextPayment = next == null ? 0 : Total(next), paymentId = next?.Id ?? 0, arrearsPaymentId = late?.ArrearsId ?? 0
					},
					failedpayments = mine.Where(p => p.Status == FAILED || p.Status == LATE_PAYMENT).Select(PaymentInfo),
					upcomingpayments = mine.Where(p => p.Status == DRAFT || p.Status == LATE_PAYMENT).Select(PaymentInfo)
				};
			});
			return Reply.Ok(new
			{
				dashboard = new
				{
					currentLeases = Of(State.Current), failedLeases = Of(State.Failed), pastLeases = Of(State.Past),
					pausedLeases = Of(State.Paused), pendingLeases = Of(State.Pending)
				}
			});
		}

		static string StatusText(int s) => s switch { DRAFT => "Scheduled", PAID => "Paid", FAILED => "Failed", _ => "Late" };

		public IResult PaymentDetails(Account a, long id, bool arrears)
		{
			ProcessDue();
			Payment p = payments.FirstOrDefault(x => x.ResidentId == a.Id && (x.Id == id || arrears && x.ArrearsId == id));
			if (p == null)
				return Reply.Fail(404, "Payment not found");
			bool late = p.LateFee > 0, open = p.Status == DRAFT && !late;
			return Reply.Ok(new
			{
				paymentItemDetailObject = new
				{
					leaseId = p.LeaseId, paymentHeader = $"{p.Date:MMMM} rent", paymentType = "Rent", paymentStatusText = StatusText(p.Status),
					paymentStatus = (long)p.Status, isLatePayment = late, bankAccountId = p.BankId, cardId = p.CardId,
					planId = p.Def.Id, paymentMethodName = MethodName(a, p.BankId, p.CardId, p.Global),
					paymentMethodType = (long)(p.Global == 1 ? CheckFreePay : p.BankId != 0 ? BankAccount : Card),
					planType = p.Def.TypeName, plan = p.Def.Key, paymentDate = p.Date, customerPaymentId = p.Id,
					rent = p.Rent, fee = p.Fee, cardProcessingFee = CardFee(p), adjustments = 0.0, total = Total(p), adjustmentsComments = "",
					ShowAdjustmentPlan = open, showMakeALastMinuteChange = open && (p.Date - Today).Days <= 2,
					showLatePaymentOption = open, showChangePaymentOption = open, previousPaymentDate = p.OriginalDate.ToString("yyyy-MM-dd"),
					customerArrearPaymentId = p.ArrearsId, latePayment = late ? p.Rent + p.Fee : 0, lateFee = p.LateFee
				}
			});
		}

		/// <summary>A failed or late payment, or an upcoming one the resident wants to pay late.</summary>
		Payment Unsettled(Account a, long id) =>
			payments.FirstOrDefault(p => p.ResidentId == a.Id && (p.Id == id || p.ArrearsId == id) && p.Status != PAID);

		/// <summary>The days it can be paid on: business days up to the days to act after it was due.</summary>
		static IEnumerable<DateTime> PayDays(Payment p)
		{
			DateTime first = new[] { Today, p.Status == DRAFT ? p.Date : Today }.Max().AddDays(1);
			DateTime last = p.Status == DRAFT ? p.OriginalDate.AddDays(DaysToAct) : new[] { p.OriginalDate.AddDays(DaysToAct), first.AddDays(3) }.Max();
			for (DateTime d = first; d <= last; d = d.AddDays(1))
				if (BusinessDay(d) == d)
					yield return d;
		}

		public IResult LateOrFailedDetails(Account a, long id)
		{
			Payment p = Unsettled(a, id);
			if (p == null)
				return Reply.Fail(404, "No open payment with this id");
			Lease l = leases[p.LeaseId];
			return Reply.Ok(new
			{
				paymentItemDetails = new
				{
					paymentId = p.Id, unitDisplayName = UnitName(l), unitPrimaryDisplayName = communityName,
					dueDate = p.Date, originalPaymentDate = p.OriginalDate, totalAmount = p.Rent + p.Fee, lateFee = p.Status == FAILED ? 0 : LateFee,
					availableDates = PayDays(p), bankAccountId = p.BankId, cardId = p.CardId, globalPaymentId = p.Global,
					bankAccountNickName = MethodName(a, p.BankId, p.CardId, p.Global)
				}
			});
		}

		public IResult SubmitLateOrFailed(Account a, JsonNode body)
		{
			Payment p = Unsettled(a, Reply.Long(body, "paymentId"));
			if (p == null)
				return Reply.Fail(404, "No open payment with this id");
			DateTime? day = Reply.Date(body, "paymentDate");
			if (day == null || !PayDays(p).Contains(day.Value))
				return Reply.Fail(400, "Choose one of the offered payment dates");
			var c = new PlanChoice();
			string error = ReadMethod(a, body, c);
			if (error != null)
				return Reply.Fail(400, error);
			if (p.Status != FAILED)
				p.LateFee = LateFee;
			p.Date = day.Value;
			(p.BankId, p.CardId, p.Global) = (c.BankId, c.CardId, c.Global);
			p.Status = DRAFT;
			Notify(a, "Payment scheduled", $"Your payment of ${Total(p):F2} is scheduled for {p.Date:MMM d}.", "pendingconfirmation");
			return Reply.Ok();
		}

		public IResult UpdatePaymentMethod(Account a, JsonNode body)
		{
			long id = Reply.Long(body, "residentPaymentId");
			Payment p = payments.FirstOrDefault(x => x.ResidentId == a.Id && x.Id == id && x.Status != PAID);
			if (p == null)
				return Reply.Fail(404, "Payment not found");
			var c = new PlanChoice();
			string error = ReadMethod(a, body, c);
			if (error != null)
				return Reply.Fail(400, error);
			(p.BankId, p.CardId, p.Global) = (c.BankId, c.CardId, c.Global);
			return Reply.Ok();
		}

		public IResult History(Account a, long leaseId)
		{
			ProcessDue();
			if (OwnLease(a, leaseId) == null)
				return Reply.Fail(404, "Lease not found");
			return Reply.Ok(new
			{
				paymentHistory = payments.Where(p => p.LeaseId == leaseId).OrderByDescending(p => p.Date)
					.GroupBy(p => p.Date.ToString("MMMM yyyy", CultureInfo.InvariantCulture)).Select(g => new
					{
						paymentMonth = g.Key,
						Payments = g.Select(p => new
						{
							paymentId = p.Id, formattedPaymentDate = p.Date.ToString("MMM d, yyyy", CultureInfo.InvariantCulture),
							totalPaymentAmount = Total(p), statusText = StatusText(p.Status), status = (long)p.Status,
							IsLatePayment = p.Status == LATE_PAYMENT, arrearsPaymentId = p.ArrearsId
						})
					})
			});
		}

		/// <summary>The invoice to pay a CheckFree Pay (cash) payment at a retail location.</summary>
		public IResult Invoice(Account a, JsonNode body)
		{
			long id = Reply.Long(body, "customer_payment_id"), arrears = Reply.Long(body, "customer_payment_arrears_id");
			Payment p = payments.FirstOrDefault(x => x.ResidentId == a.Id && (arrears != 0 ? x.ArrearsId == arrears : x.Id == id));
			if (p == null || p.Global != 1)
				return Reply.Fail(404, "No cash payment with this id");
			Lease l = leases[p.LeaseId];
			string text = $"Cash payment invoice\n{communityName}, {UnitName(l)}\nPayment {p.Id} due {p.Date:yyyy-MM-dd}\nAmount {Total(p):F2}\nAccount {l.Code}\n";
			return Reply.Ok(new { data = new[] { Convert.ToBase64String(Encoding.UTF8.GetBytes(text)) } });
		}

		#endregion
	}
}
