/*
 * Single bank-account reply; the account is read from "bankDetails", not "data", into Data.
 */
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class GetBankAccountResponse : APIResponse
    {
        [JsonProperty("bankDetails")]
        public BankAccountDTO Data { get; set; }
    }
}
