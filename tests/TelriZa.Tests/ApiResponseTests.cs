/*
 * Unit tests, without the server, of APIResponse.IsSuccess and of reading a resident profile from
 * JSON.
 */
using Newtonsoft.Json;
using TelriZa.Library.Common;
using TelriZa.Library.DTO;
using Xunit;

namespace TelriZa.Tests
{
    public class ApiResponseTests
    {
        /// <summary>
        /// A status of success in any letter case succeeds. An HTTP code of 200 succeeds even with
        /// status failed or none, while failed with 400, or no status with code 0, does not.
        /// </summary>
        [Theory]
        [InlineData("success", 0, true)]
        [InlineData("SUCCESS", 0, true)]
        [InlineData("failed", 200, true)]
        [InlineData("failed", 400, false)]
        [InlineData(null, 200, true)]
        [InlineData(null, 0, false)]
        public void LibraryEnvelopeSucceedsOnStatusOrHttpCode(string status, int httpCode, bool expected)
        {
            var response = new APIResponse { Status = status, httpStatusCode = httpCode };

            Assert.Equal(expected, response.IsSuccess);
        }

        [Fact]
        public void ProfileWithAWorkflowStageNameIsRead()
        {
            // Camel-case JSON keys must map onto the properties, WorkflowStageName included; the
            // id arrives as a string.
            var profile = JsonConvert.DeserializeObject<GetResidentProfileResponse>(
                "{\"residentData\":{\"id\":\"7\",\"firstName\":\"Sam\",\"workflowStageName\":\"LeaseLinked\",\"status\":0}}");

            Assert.Equal(("Sam", "LeaseLinked"), (profile.ResidentData.FirstName, profile.ResidentData.WorkflowStageName));
        }
    }
}
