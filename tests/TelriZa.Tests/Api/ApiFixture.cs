using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TelriZa.Library.Common;
using TelriZa.Library.DTO;
using TelriZa.Library.Services;
using TelriZa.Stubs.Api;
using Xunit;

namespace TelriZa.Tests.Api
{
    /// <summary>The backend stand-in, started once on a free loopback port for the "api" collection.</summary>
    public sealed class ApiFixture : IAsyncLifetime
    {
        public const string Password = "Rent#2024ok";
        /// <summary>
        /// Raised with Interlocked, so each generated address in the process gets its own number,
        /// starting with resident1.
        /// </summary>
        static int count;

        public ApiServer Api { get; private set; }

        /// <summary>
        /// Port 0 lets the system pick the port, and Session reads the chosen one from Api.Port, so
        /// sessions can only be built after this has run.
        /// </summary>
        public async Task InitializeAsync() => Api = await ApiServer.StartAsync(0, new StandInSettings());

        public async Task DisposeAsync() => await Api.DisposeAsync();

        /// <summary>
        /// GetToken always hands back the same token given here. With null, the services' calls go
        /// out without one.
        /// </summary>
        public Session Session(string token) => new Session(new APISettings
        {
            Scheme = "http", Host = "127.0.0.1", PortNo = Api.Port.ToString(), GetToken = () => Task.FromResult(token)
        }) { Token = token };

        /// <summary>
        /// Reads the last mail sent to this address and returns the first four digits that follow
        /// ': '. For a mail ending "code: 4821" it gives 4821. It gives an empty string if nothing
        /// matches, and Last throws if no mail was sent.
        /// </summary>
        public string CodeFor(string email) => Regex.Match(Api.MailTo(email).Last(), @": (\d{4})").Groups[1].Value;

        /// <summary>Registers a new resident as the app does: send the code, verify it, add the profile.</summary>
        public async Task<Session> SignUpAsync(bool profile = true, string email = null)
        {
            email ??= $"resident{Interlocked.Increment(ref count)}@example.com";
            var users = Session(null).Users;
            Assert.True((await users.ValidateUserAccount(email, Password)).IsSuccess);
            // The verified code's token becomes the session's token. With profile false, Id stays
            // 0, which lets a test check that calls without a profile fail.
            Session s = Session((await users.VerifyCodeAsync(email, CodeFor(email))).ResponseToken);
            if (profile)
                s.Id = (await s.Users.AddUserAsync(NewUser(email))).Data.Id;
            return s;
        }

        public async Task<Session> SignUpWithLeaseAsync(string code, string pin, string email = null)
        {
            Session s = await SignUpAsync(true, email);
            // The lease id is kept on the session because Plan sends it as the contract id.
            s.LeaseId = await LinkLeaseAsync(s, code, pin);
            return s;
        }

        /// <summary>Looks a seeded lease up by code and PIN and links it to the resident, as the link-lease pages do; returns its id.</summary>
        public static async Task<long> LinkLeaseAsync(Session s, string code, string pin)
        {
            // The lookup by code and PIN must come first: LeaseTests shows that linking a lease
            // not yet found this way is refused.
            var lease = await s.Contracts.GetLeaseDetailsByUniqueandPinCode(new GetUserContractRequest { ResidentId = s.Id, UniqueAccountCode = code, Pincode = pin });
            Assert.True((await s.Contracts.LinkContractAsync(new LinkContractRequest { LeaseId = lease.Data.LeaseId, ResidentId = s.Id })).IsSuccess);
            return lease.Data.LeaseId;
        }

        /// <summary>
        /// Every resident gets the same name and phones and differs only in the email, which is why
        /// AccountTests can expect Sam and this number.
        /// </summary>
        public static AddUserRequest NewUser(string email) => new AddUserRequest
        {
            FirstName = "Sam", LastName = "Lee", PrimaryPhoneNumber = "+15551234567", SecondaryPhoneNumber = "", EmailId = email
        };

        /// <summary>The plan request the plan page sends for a first setup (lease path).</summary>
        public static UpdatePaymentOptionsRequest Plan(Session s, long planId, int date1 = 0, int date2 = 0, long bank = 0, long card = 0, long global = 0)
        {
            // The start date is today as yyyy-MM-dd. The plan is sent twice, serialized in
            // PlanJson and as the object itself.
            var plan = new PlanJsonObject { Date1 = date1, Date2 = date2, Paymentstartdate = DateTime.Today.ToString("yyyy-MM-dd") };
            // The dates and all three payment source ids default to 0, so the caller names the one
            // source it means to use. LeaseTests shows a request with no source being refused.
            return new UpdatePaymentOptionsRequest
            {
                ResidentId = s.Id, ContractId = s.LeaseId, PlanId = planId, PlanJson = JsonConvert.SerializeObject(plan), PlanJsonObject = plan,
                BankAccountId = bank, CardId = card, GlobalPaymentId = global, PerPayment = true, IsChangeDefaultPlan = true, ApplyToFutureMonths = true
            };
        }
    }

    /// <summary>One signed-in resident and the library's services with its token.</summary>
    public sealed class Session
    {
        /// <summary>
        /// All four services get the one settings object, so they share host, port and token.
        /// </summary>
        public Session(APISettings settings)
        {
            Users = new UserService(settings);
            Contracts = new ContractService(settings);
            Gateway = new PaymentGatewayService(settings);
            Banks = new BankAccountService(settings);
        }

        /// <summary>
        /// The fixture fills these after construction. Id stays 0 until a profile is added, and
        /// LeaseId stays 0 until a lease is linked.
        /// </summary>
        public string Token;
        public long Id, LeaseId;
        public readonly UserService Users;
        public readonly ContractService Contracts;
        public readonly PaymentGatewayService Gateway;
        public readonly BankAccountService Banks;
    }

    /// <summary>
    /// Ties the name used by [Collection("api")] to ApiFixture, so xunit makes one fixture for
    /// every class in the collection and passes it to their constructors.
    /// </summary>
    [CollectionDefinition("api")]
    public class ApiCollection : ICollectionFixture<ApiFixture>
    {
    }
}
