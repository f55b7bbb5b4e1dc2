/*
 * ResidentProfileDTO maps the resident profile reply. It has its own code and errordescription
 * fields instead of deriving from APIResponse, and its status is a number rather than a string.
 * DefaultLease holds the lease id, lease code and pin, all as strings. The same DefaultLease type
 * is also used for the workflow metadata.
 */
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class ResidentProfileDTO
    {
        /// <summary>
        /// Id is a string here, while other DTOs pass resident ids as long.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("emailId")]
        public string EmailId { get; set; }

        [JsonProperty("primaryPhoneNumber")]
        public string PrimaryPhoneNumber { get; set; }

        [JsonProperty("secondaryPhoneNumber")]
        public string SecondaryPhoneNumber { get; set; }

        [JsonProperty("defaultLease")]
        public DefaultLease DefaultLease { get; set; }

        [JsonProperty("workflowMetaData")]
        public DefaultLease WorkflowMetaData { get; set; }

        [JsonProperty("workflowStageName")]
        public string WorkflowStageName { get; set; }

        [JsonProperty("azAdId")]
        public string AzAdId { get; set; }

        /// <summary>
        /// A long status code, not the status word that APIResponse.IsSuccess checks.
        /// </summary>
        [JsonProperty("status")]
        public long Status { get; set; }

        /// <summary>
        /// The lowercase property name code is used as is.
        /// </summary>
        [JsonProperty("code")]
        public int code { get; set; }

        [JsonProperty("errordescription")]
        public string Errordescription { get; set; }
    }

    public class DefaultLease
    {
        /// <summary>
        /// The lease id is a string here, unlike the long LeaseId in the lease DTOs.
        /// </summary>
        [JsonProperty("leaseId")]
        public string LeaseId { get; set; }

        [JsonProperty("leaseCode")]
        public string LeaseCode { get; set; }

        [JsonProperty("pin")]
        public string Pin { get; set; }
    }
}
