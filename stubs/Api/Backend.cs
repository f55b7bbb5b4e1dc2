// Stand-in for the backend REST service (https://coreapi.rentco.example/api): its state, kept in
// memory and seeded from seed.json, and its rules for accounts, sign-in, the resident profile,
// notifications, preferences and app-update information. Leases, plans and payments are in
// Backend.Leases.cs, bank accounts and cards in Backend.Methods.cs.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace TelriZa.Stubs.Api
{
	/// <summary>
	/// Settings of the stand-in (start options or environment variables, see ApiServer).
	/// </summary>
	public class StandInSettings
	{
		/// <summary>Code of the app-update answer: 0 current, 2 update advised, 3 update required.</summary>
		public int AppUpdateCode { get; set; }

		/// <summary>"failed" or "late": the next payment scheduled by a plan is processed at once with that outcome.</summary>
		public string PaymentOutcome { get; set; }
	}

	public class Account
	{
		public long Id;
		public string Email, Password, GlobalId;
		public bool HasProfile;
		public string FirstName, LastName, PrimaryPhone, SecondaryPhone, ProfileEmail;
		public bool EmailPref = true, TextPref, InAppPref = true, PushPref = true;
		public List<Bank> Banks = new List<Bank>();
		public List<Card> Cards = new List<Card>();
		public List<Notice> Notices = new List<Notice>();
		public HashSet<long> Unlocked = new HashSet<long>();
	}

	public class Notice
	{
		public long Id;
		public string Title, Content, Icon;
		public DateTime When;
	}

	public partial class Backend
	{
		public readonly object Gate = new object();
		public readonly StandInSettings Settings;
		readonly Dictionary<long, Account> accounts = new Dictionary<long, Account>();
		readonly Dictionary<string, long> tokens = new Dictionary<string, long>();
		readonly Dictionary<string, (string Password, string Code)> pending = new Dictionary<string, (string, string)>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, Account> links = new Dictionary<string, Account>();
		readonly List<(string To, string Text)> mail = new List<(string, string)>();
		long nextId = 1;

		public Backend(StandInSettings settings, string seedFile)
		{
			Settings = settings;
			Seed(JsonNode.Parse(File.ReadAllText(seedFile)));
		}

		long NewId() => nextId++;

		static DateTime Today => DateTime.Today;

		/// <summary>The messages the stand-in "mailed" (printed) to an address, oldest first.</summary>
		public string[] MailTo(string email)
		{
			lock (Gate)
				return mail.Where(m => string.Equals(m.To, email, StringComparison.OrdinalIgnoreCase)).Select(m => m.Text).ToArray();
		}

		void Mail(string to, string text)
		{
			mail.Add((to, text));
			Console.WriteLine(text);
		}

		void Notify(Account a, string title, string content, string icon)
		{
			a.Notices.Add(new Notice { Id = NewId(), Title = title, Content = content, Icon = icon, When = DateTime.Now });
		}

		#region Tokens

		/// <summary>The account a bearer token names, or null for a missing or unknown token.</summary>
		public Account Authorize(string header)
		{
			if (header == null || !header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
				return null;
			string token = header.Substring(7).Trim();
			if (links.TryGetValue(token, out Account linked))
			{
				// The mail's link verifies the address on its first use, as the code does.
				links.Remove(token);
				if (pending.Remove(linked.Email) && FindAccount(linked.Email) == null)
					accounts[linked.Id] = linked;
			}
			return tokens.TryGetValue(token, out long id) && accounts.TryGetValue(id, out Account a) ? a : null;
		}

		string IssueToken(Account a)
		{
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			var payload = new JsonObject
			{
				["sub"] = a.GlobalId, ["oid"] = a.GlobalId, ["residentId"] = a.Id,
				["email"] = a.Email, ["emails"] = new JsonArray(a.Email),
				["iat"] = now, ["exp"] = now + 3600, ["jti"] = Convert.ToHexString(RandomNumberGenerator.GetBytes(8))
			};
			// The header says alg none and the signature part is empty, so this is an unsigned
			// JWT. Authorize accepts it only by finding the exact string in tokens and never reads
			// exp. Unlike a standard JWT check, the hour in exp therefore does not end its use;
			// only DeleteAccount removes entries from tokens.
			string token = B64("{\"alg\":\"none\",\"typ\":\"JWT\"}") + "." + B64(payload.ToJsonString()) + ".";
			tokens[token] = a.Id;
			return token;
		}

		static string B64(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

		#endregion

		#region Registration and sign-in

		static readonly Regex EmailRule = new Regex(@"^[^@\s]+@[^@\s]+\.[A-Za-z]{2,}$");

		string EmailError(string email)
		{
			if (string.IsNullOrWhiteSpace(email) || !EmailRule.IsMatch(email.Trim()))
				return "Please enter a valid email address";
			if (FindAccount(email) != null)
				return "An account with this email address already exists";
			return null;
		}

		/// <summary>The password rules the app checks itself (CreateAccountPage).</summary>
		static string PasswordError(string pw)
		{
			var faults = new List<string>();
			pw = pw ?? "";
			if (!pw.Any(char.IsLower)) faults.Add("a lowercase letter");
			if (!pw.Any(char.IsUpper)) faults.Add("an uppercase letter");
			if (!pw.Any(char.IsDigit)) faults.Add("a digit");
			if (pw.All(char.IsLetterOrDigit)) faults.Add("a special character");
			string text = faults.Count > 0 ? "Password must contain " + string.Join(", ", faults) : null;
			if (pw.Length < 8 || pw.Length > 16)
				text = (text == null ? "Password" : text + " and") + " must be 8 to 16 characters long";
			if (pw.Contains(".@"))
				text = (text == null ? "Password" : text + " and") + " must not contain \".@\"";
			return text;
		}

		Account FindAccount(string email) =>
			accounts.Values.FirstOrDefault(a => string.Equals(a.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));

		static IResult Invalid(string text) => Reply.Fail(400, text, fields: new { message = text });

		public IResult ValidateEmail(JsonNode body)
		{
			string error = EmailError(Reply.Str(body, "email"));
			return error == null ? Reply.Ok(new { email = Reply.Str(body, "email") }) : Invalid(error);
		}

		public IResult ValidatePassword(JsonNode body)
		{
			string error = PasswordError(Reply.Str(body, "password"));
			return error == null ? Reply.Ok() : Invalid(error);
		}

		/// <summary>Keeps the pending user and "mails" a new 4-digit code (printed on the console).</summary>
		public IResult SendVerification(JsonNode body)
		{
			string email = Reply.Str(body, "email")?.Trim(), password = Reply.Str(body, "password");
			string error = EmailError(email) ?? PasswordError(password);
			if (error != null)
				return Invalid(error);
			string code = RandomNumberGenerator.GetInt32(0, 10000).ToString("D4");
			pending[email] = (password, code);
			// The link's token is the id token of the account the address becomes once the link is used.
			var linked = new Account { Id = NewId(), Email = email, Password = password, GlobalId = Guid.NewGuid().ToString() };
			string link = IssueToken(linked);
			links[link] = linked;
			Mail(email, $"verification code for {email}: {code} (link: https://app.labs.example/validateemail?{link})");
			return Reply.Ok(new { email, message = "Verification code sent" });
		}

		public IResult VerifyCode(JsonNode body)
		{
			string email = Reply.Str(body, "email")?.Trim(), pin = Reply.Str(body, "pin");
			if (email == null || !pending.TryGetValue(email, out var p) || p.Code != pin)
				return Invalid("The verification code is not valid");
			if (FindAccount(email) != null)
				return Invalid("An account with this email address already exists");
			pending.Remove(email);
			var a = new Account { Id = NewId(), Email = email, Password = p.Password, GlobalId = Guid.NewGuid().ToString() };
			accounts[a.Id] = a;
			return Reply.Ok(new { email, responseToken = IssueToken(a) });
		}

		public IResult Authenticate(JsonNode body)
		{
			Account a = FindAccount(Reply.Str(body, "email"));
			if (a == null || a.Password != Reply.Str(body, "password"))
				return Reply.Fail(401, "Unauthorized");
			return Reply.Ok(new { email = a.Email, responseToken = IssueToken(a) });
		}

		public IResult DeleteAccount(Account a, JsonNode body)
		{
			if (a.Password != Reply.Str(body, "password"))
				return Reply.Fail(401, "Unauthorized");
			foreach (var lease in leases.Values.Where(l => l.ResidentId == a.Id))
			{
				lease.ResidentId = 0;
				lease.Plan = null;
			}
			payments.RemoveAll(p => p.ResidentId == a.Id);
			string token = tokens.First(t => t.Value == a.Id).Key;
			foreach (var t in tokens.Where(t => t.Value == a.Id).ToList())
				tokens.Remove(t.Key);
			accounts.Remove(a.Id);
			return Reply.Ok(new { email = a.Email, responseToken = token, message = "Account deleted" });
		}

		#endregion

		#region Resident profile

		object ResidentData(Account a) => new
		{
			id = a.Id, firstName = a.FirstName, lastName = a.LastName,
			primaryPhoneNumber = a.PrimaryPhone, secondaryPhoneNumber = a.SecondaryPhone, emailId = a.ProfileEmail
		};

		public IResult AddResident(Account a, JsonNode body)
		{
			if (a.HasProfile)
				return Reply.Fail(409, "The resident already exists", 409);
			string error = SetProfile(a, body);
			if (error != null)
				return Reply.Fail(400, error);
			a.HasProfile = true;
			Notify(a, "Welcome", $"Welcome, {a.FirstName}! Link your lease to set up your rent payments.", "welcome");
			return Reply.Ok(new { residentData = ResidentData(a) });
		}

		public IResult UpdateResident(Account a, long id, JsonNode body)
		{
			if (id != a.Id || !a.HasProfile)
				return Reply.Fail(404, "Resident not found");
			string error = SetProfile(a, body);
			return error == null ? Reply.Ok() : Reply.Fail(400, error);
		}

		static readonly Regex PhoneRule = new Regex(@"^\+1\d{10}$");

		static string SetProfile(Account a, JsonNode body)
		{
			string first = Reply.Str(body, "firstName")?.Trim(), last = Reply.Str(body, "lastName")?.Trim();
			string phone1 = Reply.Str(body, "primaryPhoneNumber") ?? "", phone2 = Reply.Str(body, "secondaryPhoneNumber") ?? "";
			if (string.IsNullOrEmpty(first) || string.IsNullOrEmpty(last))
				return "First and last name are required";
			if (!PhoneRule.IsMatch(phone1) || (phone2 != "" && phone2 != "+1" && !PhoneRule.IsMatch(phone2)))
				return "Phone numbers must have 10 digits";
			a.FirstName = first;
			a.LastName = last;
			a.PrimaryPhone = phone1;
			a.SecondaryPhone = phone2 == "+1" ? "" : phone2;
			a.ProfileEmail = string.IsNullOrWhiteSpace(Reply.Str(body, "emailId")) ? a.Email : Reply.Str(body, "emailId").Trim();
			return null;
		}

		public IResult GetResident(Account a)
		{
			if (!a.HasProfile)
				return Reply.Fail(404, "User Profile not found");
			Lease offered = leases.Values.FirstOrDefault(l => l.ResidentId == 0 && l.End >= Today &&
				string.Equals(l.ResidentEmail, a.Email, StringComparison.OrdinalIgnoreCase));
			return Reply.Ok(new
			{
				residentData = new
				{
					id = a.Id.ToString(), firstName = a.FirstName, lastName = a.LastName, emailId = a.ProfileEmail,
					primaryPhoneNumber = a.PrimaryPhone, secondaryPhoneNumber = a.SecondaryPhone,
					defaultLease = offered == null ? null : new { leaseId = offered.Id.ToString(), leaseCode = offered.Code, pin = offered.Pin },
					workflowMetaData = (object)null, workflowStageName = (object)null,
					azAdId = a.GlobalId, status = 1L, code = 0, errordescription = (string)null
				}
			});
		}

		#endregion

		#region Notifications, preferences, app update

		public IResult GetPreferences(Account a) =>
			Reply.Ok(new { notifyPreferenceObject = new { emailPref = a.EmailPref, textPref = a.TextPref, inAppPref = a.InAppPref, pushPref = a.PushPref } });

		public IResult SavePreferences(Account a, JsonNode body)
		{
			a.EmailPref = Reply.Bool(body, "emailPref");
			a.TextPref = Reply.Bool(body, "textPref");
			a.InAppPref = Reply.Bool(body, "inAppPref");
			a.PushPref = Reply.Bool(body, "pushPref");
			return Reply.Ok();
		}

		public IResult GetNotifications(Account a) => Reply.Ok(new
		{
			inAppNotifyObject = a.Notices.OrderByDescending(n => n.When).Select(n => new
			{
				id = n.Id, notificationTitle = n.Title, notificationContent = n.Content,
				notificationShortDesc = n.Content,
				notificationIcon = n.Icon, deliveryDateTime = n.When.ToString("yyyy-MM-ddTHH:mm:ss"),
				inAppReadFlag = false, inAppDisplayDate = n.When.ToString("MMM d")
			})
		});

		public IResult DeleteNotification(Account a, long id)
		{
			return a.Notices.RemoveAll(n => n.Id == id) > 0 ? Reply.Ok() : Reply.Fail(404, "Notification not found");
		}

		public IResult AppUpdate(JsonNode body)
		{
			int code = Settings.AppUpdateCode;
			string version = Reply.Str(body, "appVersion");
			string message = code switch
			{
				0 => $"Version {version} is up to date",
				2 => "A new version of the app is available. Please update.",
				3 => "This version of the app is no longer supported. Please update now.",
				_ => "Please check for a new version of the app."
			};
			return Reply.Text(200, JsonSerializer.Serialize(new
			{
				code = (long)code, message, date = code == 2 ? Today.AddDays(14).ToString("yyyy-MM-ddTHH:mm:ss") : null,
				status = "success", errordescription = (string)null
			}));
		}

		#endregion
	}
}
