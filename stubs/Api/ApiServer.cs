// Stand-in for the backend REST service at https://coreapi.rentco.example/api (and the card
// provider behind /v5/stripe), which can't be had here. It serves the paths the library sends,
// under /api, on 127.0.0.1 only, with its state in memory seeded from seed.json.
//
// In-process use (tests, the phone stand-in):
//     ApiServer api = await ApiServer.StartAsync();        // port 0: a free loopback port
//     new APISettings { Scheme = "http", Host = "127.0.0.1", PortNo = api.Port.ToString(), ... }
//     api.MailTo("a@b.c")                                   // the messages "mailed" (verification codes)
//     api.Settings.AppUpdateCode = 2; api.Settings.PaymentOutcome = "failed";
//     await api.DisposeAsync();
// Alone:  dotnet run --project stubs/Api -- --port 5080 [--update-code 2|3] [--payment-outcome failed|late]
// The settings can also come from the environment: TELRIZA_API_UPDATE_CODE, TELRIZA_API_PAYMENT_OUTCOME.
// The card form confirms a card with POST /api/v5/stripe/confirmcard (see Backend.ConfirmCard).
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace TelriZa.Stubs.Api
{
	public sealed class ApiServer : IAsyncDisposable
	{
		readonly WebApplication app;

		public Backend Backend { get; }

		public StandInSettings Settings => Backend.Settings;

		public int Port { get; private set; }

		/// <summary>The messages "mailed" to an address (verification codes), oldest first.</summary>
		public string[] MailTo(string email) => Backend.MailTo(email);

		/// <summary>http://127.0.0.1:port/api, the address the library's APISettings point at.</summary>
		public string BaseUrl => $"http://127.0.0.1:{Port}/api";

		ApiServer(WebApplication app, Backend backend)
		{
			this.app = app;
			Backend = backend;
		}

		public static async Task Main(string[] args)
		{
			string Arg(string name) => args.SkipWhile(a => a != name).Skip(1).FirstOrDefault();
			var settings = FromEnvironment();
			if (Arg("--update-code") != null)
				settings.AppUpdateCode = int.Parse(Arg("--update-code"));
			if (Arg("--payment-outcome") != null)
				settings.PaymentOutcome = Arg("--payment-outcome");
			await using ApiServer api = await StartAsync(int.Parse(Arg("--port") ?? "5080"), settings);
			Console.WriteLine($"backend stand-in listening on {api.BaseUrl} (Ctrl+C stops it)");
			var stop = new TaskCompletionSource();
			using var interrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; stop.TrySetResult(); });
			using var terminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.TrySetResult(); });
			await stop.Task;
		}

		/// <summary>Starts the stand-in on 127.0.0.1 (port 0 picks a free port). Settings default to the environment.</summary>
		public static async Task<ApiServer> StartAsync(int port = 0, StandInSettings settings = null)
		{
			settings ??= FromEnvironment();
			var backend = new Backend(settings, Path.Combine(AppContext.BaseDirectory, "seed.json"));
			var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
			builder.Logging.ClearProviders();
			builder.Services.AddSingleton<IHostLifetime, HostLifetime>();
			builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
			WebApplication app = builder.Build();
			var server = new ApiServer(app, backend);
			server.Map();
			await app.StartAsync();
			string address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
			server.Port = new Uri(address).Port;
			return server;
		}

		static StandInSettings FromEnvironment() => new StandInSettings
		{
			AppUpdateCode = int.TryParse(Environment.GetEnvironmentVariable("TELRIZA_API_UPDATE_CODE"), out int code) ? code : 0,
			PaymentOutcome = Environment.GetEnvironmentVariable("TELRIZA_API_PAYMENT_OUTCOME")
		};

		public async ValueTask DisposeAsync()
		{
			await app.StopAsync();
			await app.DisposeAsync();
		}

		void Map()
		{
			// A doubled slash is tolerated; the JSON body is read once for the handlers.
			app.Use(async (ctx, next) =>
			{
				ctx.Request.Path = new PathString(Regex.Replace(ctx.Request.Path.Value ?? "", "/{2,}", "/"));
				string text = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
				ctx.Items["body"] = Reply.Parse(text);
				await next();
			});
			app.UseRouting();

			Backend b = Backend;
			RouteGroupBuilder api = app.MapGroup("/api");

			// Without a token.
			api.MapPost("/v5/registration/email/validate", (HttpContext c) => Open(c, body => b.ValidateEmail(body)));
			api.MapPost("/v5/registration/password/validate", (HttpContext c) => Open(c, body => b.ValidatePassword(body)));
			api.MapPost("/v7/registration/userDetail/validate", (HttpContext c) => Open(c, body => b.SendVerification(body)));
			api.MapPost("/v7/token/verify", (HttpContext c) => Open(c, body => b.VerifyCode(body)));
			api.MapPost("/v7/authenticate", (HttpContext c) => Open(c, body => b.Authenticate(body)));
			api.MapPost("/v5/stripe/confirmcard", (HttpContext c) => Open(c, body => b.ConfirmCard(body)));

			// The resident the token names.
			api.MapPost("/v7.1/deleteAccount", (HttpContext c) => Call(c, (a, body) => b.DeleteAccount(a, body)));
			api.MapPost("/v5/residents", (HttpContext c) => Call(c, (a, body) => b.AddResident(a, body)));
			api.MapGet("/v5/residents", (HttpContext c) => Call(c, (a, body) => b.GetResident(a)));
			api.MapPut("/v5/residents/{id:long}", (HttpContext c, long id) => Call(c, (a, body) => b.UpdateResident(a, id, body)));
			api.MapGet("/v5/NotificationsPreference", (HttpContext c) => Call(c, (a, body) => b.GetPreferences(a)));
			api.MapGet("/v5/notifications", (HttpContext c) => Call(c, (a, body) => b.GetNotifications(a)));
			api.MapPost("/v5/customer/app-update-information", (HttpContext c) => Call(c, (a, body) => b.AppUpdate(body)));
			api.MapGet("/v5/stripe/publickey", (HttpContext c) => Call(c, (a, body) => b.PublicKey()));
			api.MapPost("/v5/stripe/createintent", (HttpContext c) => Call(c, (a, body) => b.CreateIntent(a)));
			api.MapPost("/v5/get_cash_payment_invoice", (HttpContext c) => Call(c, (a, body) => b.Invoice(a, body)));
			api.MapGet("/v5/leases/{lid:long}/paymentshistory", (HttpContext c, long lid) => Call(c, (a, body) => b.History(a, lid)));

			// Paths that name the resident: it must be the token's.
			api.MapPost("/v5/resident/{rid:long}/UpdateNotificationsPreference", (HttpContext c, long rid) => Own(c, rid, (a, body) => b.SavePreferences(a, body)));
			api.MapDelete("/v5/resident/{rid:long}/DeleteInAppNotification/{id:long}", (HttpContext c, long rid, long id) => Own(c, rid, (a, body) => b.DeleteNotification(a, id)));
			api.MapGet("/v6/residents/{rid:long}/dashboard", (HttpContext c, long rid) => Own(c, rid, (a, body) => b.Dashboard(a)));
			api.MapPost("/v5/residents/{rid:long}/leases/{lid:long}/getcalendarpreviewdates", (HttpContext c, long rid, long lid) => Own(c, rid, (a, body) => b.CalendarPreview(a, lid, 0, body)));
			api.MapPost("/v5/residents/{rid:long}/payments/{pid:long}/getcalendarpreviewdates", (HttpContext c, long rid, long pid) => Own(c, rid, (a, body) => b.CalendarPreview(a, 0, pid, body)));

			api.MapGet("/v5/residents/{rid:long}/leases/uniqueaccountcode/{code}/pincode/{pin}", (HttpContext c, long rid, string code, string pin) => Own(c, rid, (a, body) => b.FindLease(a, code, pin)));
			api.MapGet("/v5/residents/{rid:long}/leases/{lid:long}", (HttpContext c, long rid, long lid) => Own(c, rid, (a, body) => b.GetLease(a, lid)));
			api.MapGet("/v5/residents/{rid:long}/leases", (HttpContext c, long rid) => Own(c, rid, (a, body) => b.ListLeases(a)));
			api.MapPost("/v5/residents/{rid:long}/leases/{lid:long}/leaseId/acceptleaseterms", (HttpContext c, long rid, long lid) => Own(c, rid, (a, body) => b.LinkLease(a, lid)));
			api.MapGet("/v5/residents/{rid:long}/leases/{lid:long}/availablepaymentplans", (HttpContext c, long rid, long lid) => Own(c, rid, (a, body) => b.LeasePlans(a, lid)));
			api.MapGet("/v5.1/residents/{rid:long}/leases/{lid:long}/availablepaymentplans", (HttpContext c, long rid, long lid) => Own(c, rid, (a, body) => b.LeasePlans(a, lid)));
			api.MapGet("/v5.1/residents/{rid:long}/paymentid/{pid:long}/availablepaymentplans", (HttpContext c, long rid, long pid) => Own(c, rid, (a, body) => b.PaymentPlans(a, pid)));
			api.MapPost("/v6/resident/{rid:long}/leases/{lid:long}/paymentplan", (HttpContext c, long rid, long lid) => Own(c, rid, (a, body) => b.SavePlan(a, lid, 0, body)));
			api.MapPost("/v6/resident/{rid:long}/leases/{lid:long}/payments/{pid:long}/paymentplan", (HttpContext c, long rid, long lid, long pid) => Own(c, rid, (a, body) => b.SavePlan(a, lid, pid, body)));
			api.MapPut("/v6/residents/{rid:long}/paymentoptions", (HttpContext c, long rid) => Own(c, rid, (a, body) => b.UpdatePaymentMethod(a, body)));

			api.MapGet("/v6/resident/{rid:long}/payments/{pid:long}", (HttpContext c, long rid, long pid) => Own(c, rid, (a, body) => b.PaymentDetails(a, pid, false)));
			api.MapGet("/v6/resident/{rid:long}/arrearpayments/{pid:long}", (HttpContext c, long rid, long pid) => Own(c, rid, (a, body) => b.PaymentDetails(a, pid, true)));
			api.MapGet("/v6/residents/{rid:long}/payments/{pid:long}/LateOrFailedPaymentDetails", (HttpContext c, long rid, long pid) => Own(c, rid, (a, body) => b.LateOrFailedDetails(a, pid)));
			api.MapPost("/v6/residents/{rid:long}/SubmitLateOrFailedPaymentDetails", (HttpContext c, long rid) => Own(c, rid, (a, body) => b.SubmitLateOrFailed(a, body)));

			api.MapPost("/v5/residents/{rid:long}/bankaccounts", (HttpContext c, long rid) => Own(c, rid, (a, body) => b.AddBank(a, body)));
			api.MapGet("/v5/residents/{rid:long}/bankaccounts", (HttpContext c, long rid) => Own(c, rid, (a, body) => b.ListBanks(a)));
			api.MapGet("/v5/residents/{rid:long}/bankaccounts/{id:long}", (HttpContext c, long rid, long id) => Own(c, rid, (a, body) => b.GetBank(a, id)));
			api.MapDelete("/v5/residents/{rid:long}/bankaccounts/{id:long}", (HttpContext c, long rid, long id) => Own(c, rid, (a, body) => b.DeleteBank(a, id)));
			api.MapGet("/v5/residents/{rid:long}/checkforfuturepayments/{id:long}", (HttpContext c, long rid, long id) => Own(c, rid, (a, body) => b.CheckFutureBank(a, id)));
			api.MapMethods("/v6/residents/{rid:long}/bankaccounts/replace", new[] { "POST", "PUT" }, (HttpContext c, long rid) => Own(c, rid, (a, body) => b.ReplaceWithExisting(a, body)));
			api.MapMethods("/v5/residents/{rid:long}/bankaccounts/replacewithnewbankpayment", new[] { "POST", "PUT" }, (HttpContext c, long rid) => Own(c, rid, (a, body) => b.ReplaceWithNew(a, body)));

			api.MapGet("/v5/residents/{rid:long}/cards", (HttpContext c, long rid) => Own(c, rid, (a, body) => b.ListCards(a)));
			api.MapGet("/v5/residents/{rid:long}/cards/{id:long}", (HttpContext c, long rid, long id) => Own(c, rid, (a, body) => b.GetCard(a, id)));
			api.MapDelete("/v5/residents/{rid:long}/cards/{id:long}", (HttpContext c, long rid, long id) => Own(c, rid, (a, body) => b.DeleteCard(a, id)));
			api.MapGet("/v5/residents/{rid:long}/checkforfuturecardpayments/{id:long}", (HttpContext c, long rid, long id) => Own(c, rid, (a, body) => b.CheckFutureCard(a, id)));

			app.MapFallback(() => Reply.Fail(404, "No such path"));
		}

		IResult Open(HttpContext c, Func<JsonNode, IResult> handler)
		{
			lock (Backend.Gate)
				return handler(c.Items["body"] as JsonNode);
		}

		IResult Call(HttpContext c, Func<Account, JsonNode, IResult> handler)
		{
			lock (Backend.Gate)
			{
				Account a = Backend.Authorize(c.Request.Headers.Authorization.ToString());
				return a == null ? Reply.Fail(401, "Unauthorized") : handler(a, c.Items["body"] as JsonNode);
			}
		}

		IResult Own(HttpContext c, long residentId, Func<Account, JsonNode, IResult> handler) =>
			Call(c, (a, body) => a.Id == residentId ? handler(a, body) : Reply.Fail(403, "The path names another resident"));
	}

	/// <summary>Leaves the signals (Ctrl+C, SIGTERM) of the process to whoever hosts the stand-in.</summary>
	sealed class HostLifetime : IHostLifetime
	{
		/// <summary>
		/// ASP.NET Core's default ConsoleLifetime hooks Ctrl+C and SIGTERM here and stops the host
		/// when they arrive. This one returns at once and hooks nothing, so the host runs until
		/// DisposeAsync is called. Run alone, Main's own PosixSignalRegistration handlers decide
		/// when that happens; run in-process, the hosting code does.
		/// </summary>
		public Task WaitForStartAsync(CancellationToken cancellationToken) => Task.CompletedTask;

		public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
	}

	/// <summary>Envelopes and reading of request JSON.</summary>
	public static class Reply
	{
		static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Converters = { new DateConverter() }, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		/// <summary>Dates go out as yyyy-MM-ddTHH:mm:ss, without an offset.</summary>
		class DateConverter : JsonConverter<DateTime>
		{
			public override DateTime Read(ref Utf8JsonReader reader, Type t, JsonSerializerOptions o) => reader.GetDateTime();

			/// <summary>
			/// System.Text.Json on its own writes a DateTime with its fractional seconds when they
			/// are not zero, and adds a Z for Utc values and the offset for Local ones. This writes
			/// neither, so a local time of 14:05:09.25 goes out ending in T14:05:09.
			/// </summary>
			public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions o) =>
				writer.WriteStringValue(value.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
		}

		public static IResult Ok(object fields = null) => Envelope(200, "success", 0, null, fields);

		public static IResult Fail(int http, string text, int code = 0, object fields = null) => Envelope(http, "failed", code == 0 ? http : code, text, fields);

		static IResult Envelope(int http, string status, int code, string error, object fields)
		{
			JsonObject o = fields == null ? new JsonObject() : JsonSerializer.SerializeToNode(fields, Options).AsObject();
			o["status"] = status;
			o["httpStatusCode"] = http;
			o["code"] = code;
			if (error != null)
				o["errordescription"] = error;
			return Text(http, o.ToJsonString(Options));
		}

		public static IResult Text(int http, string text, string type = "application/json") => Results.Text(text, type, Encoding.UTF8, http);

		public static JsonNode Parse(string text)
		{
			try
			{
				// JsonNode.Parse throws a JsonException for empty, blank or malformed text; here
				// all three give null instead. A handler therefore sees a missing body and a bad
				// one alike, and the readers below then give their empty values: null from Node,
				// Str and Date, 0 from Long and false from Bool.
				return string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public static JsonNode Node(JsonNode o, string key) => o is JsonObject obj && obj.TryGetPropertyValue(key, out JsonNode v) ? v : null;

		public static string Str(JsonNode o, string key) => Node(o, key) is JsonValue v ? v.ToString() : null;

		public static long Long(JsonNode o, string key) => long.TryParse(Str(o, key), NumberStyles.Any, CultureInfo.InvariantCulture, out long n) ? n : 0;

		public static bool Bool(JsonNode o, string key) => Node(o, key) is JsonValue v && v.TryGetValue(out bool x) && x;

		/// <summary>The day a date string names as written ("yyyy-MM-dd", or ISO with an offset).</summary>
		public static DateTime? Date(JsonNode o, string key) =>
			DateTimeOffset.TryParse(Str(o, key), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTimeOffset d) ? d.DateTime.Date : null;
	}
}
