/*
 * Holds three JSON shapes: a future-payment check result, a wrapper whose single property is read
 * from the Tenantcontractdetails_viewobject key, and the contract details that wrapper carries.
 * ContractDetailsDTO uses snake-case keys, unlike the camel-case keys in the other DTOs.
 */
using System;
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
	public class CheckFuturePaymentResponse : APIResponse
	{
		/// <summary>
		/// Reads the same isFuturePayment key as CheckFutureCardPaymentResponse, under a different
		/// property name.
		/// </summary>
		[JsonProperty("isFuturePayment")]
		public bool FuturePayments { get; set; }
	}


	public class Tenantcontractdetails
	{
		[JsonProperty("Tenantcontractdetails_viewobject")]
		public ContractDetailsDTO ContractDetails { get; set; }
	}

	public class ContractDetailsDTO
	{
		[JsonProperty("building_name")]
		public string BuildingName { get; set; }

		[JsonProperty("address_1")]
		public string Address1 { get; set; }

		[JsonProperty("address_2")]
		public string Address2 { get; set; }

		[JsonProperty("city")]
		public string City { get; set; }

		[JsonProperty("state_text")]
		public string StateText { get; set; }
		[JsonProperty("zip_code")]
		public string ZipCode { get; set; }

		[JsonProperty("unit_name")]
		public string UnitName { get; set; }

		[JsonProperty("rent")]
		public double Rent { get; set; }

		/// <summary>
		/// StartDate is non-nullable, so a missing start_date leaves DateTime.MinValue; EndDate is
		/// nullable and can stay null.
		/// </summary>
		[JsonProperty("start_date")]
		public DateTime StartDate { get; set; }

		[JsonProperty("end_date")]
		public DateTime? EndDate { get; set; }

		[JsonProperty("lease_document_location")]
		public string LeaseDocumentLocation { get; set; }

		[JsonProperty("contract_id")]
		public long ContractId { get; set; }

		[JsonProperty("main_display_name")]
		public string MainDisplayName { get; set; }

		[JsonProperty("display_name")]
		public string DisplayName { get; set; }
	}
}
