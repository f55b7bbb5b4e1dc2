/*
 * List reply whose "data" array becomes BankAccountDTO items; a missing "data" key leaves Data
 * null.
 */
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class GetBankAccountListResponse : APIResponse
    {
        [JsonProperty("data")]
        public BankAccountDTO[]  Data { get; set; }
    }
}
