/*
 * LeaseDetailsDTO maps one lease as listed in a user's contracts. It holds the community, address,
 * unit names, monthly rent, start and end dates, a document location and the lease id. Several
 * property names differ from their JSON keys, so the attributes, not the names, define the wire
 * format.
 */
using System;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class LeaseDetailsDTO
    {
        [JsonProperty("communityName")]
        public string CommunityName { get; set; }

        [JsonProperty("addressLine1")]
        public string AddressLine1 { get; set; }

        [JsonProperty("addressLine2")]
        public string AddressLine2 { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("zipCode")]
        public string ZipCode { get; set; }

        /// <summary>
        /// JSON "unit" maps to UnitName.
        /// </summary>
        [JsonProperty("unit")]
        public string UnitName { get; set; }

        /// <summary>
        /// Rent is a double, so amounts carry binary floating-point rounding.
        /// </summary>
        [JsonProperty("monthlyRent")]
        public double Rent { get; set; }

        /// <summary>
        /// Non-nullable: a JSON null here fails deserialization, while a missing key leaves
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("startDate")]
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Nullable, so a missing or null end date deserializes as null.
        /// </summary>
        [JsonProperty("endDate")]
        public DateTime? EndDate { get; set; }

        [JsonProperty("leaseDocumentLocation")]
        public string LeaseDocumentLocation { get; set; }

        [JsonProperty("leaseId")]
        public long LeaseId { get; set; }

        /// <summary>
        /// MainDisplayName comes from "unitPrimaryDisplayName" and DisplayName from
        /// "unitDisplayName".
        /// </summary>
        [JsonProperty("unitPrimaryDisplayName")]
        public string MainDisplayName { get; set; }

        [JsonProperty("unitDisplayName")]
        public string DisplayName { get; set; }

    }
}
