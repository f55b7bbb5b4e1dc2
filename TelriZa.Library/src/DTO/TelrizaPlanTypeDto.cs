/*
 * Plan type with its fee, selection flags and nested plans, mapped from camel-case JSON keys.
 */
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
	public class TelrizaPlanTypeDto
	{
		/// <summary>
		/// PlanTypeId is a string, unlike the long ids in the other DTOs.
		/// </summary>
		[JsonProperty("planTypeId")]
		public string PlanTypeId { get; set; }

		[JsonProperty("planTypeDescription")]
		public string PlanTypeDescription { get; set; }

		[JsonProperty("planTypeName")]
		public string PlanTypeName { get; set; }

		[JsonProperty("fee")]
		public double Fee { get; set; }

		[JsonProperty("isSelected")]
		public bool IsSelected { get; set; }

		/// <summary>
		/// Read from the isAvailable key, so the property name differs from the JSON key.
		/// </summary>
		[JsonProperty("isAvailable")]
		public bool IsApplicable { get; set; }

		[JsonProperty("telrizaPlans")]
		public TelrizaPlan[] TelrizaPlans { get; set; }
	}
}
