using System.Threading.Tasks;
using TelriZa.Library.Common;
using TelriZa.Library.DTO;

namespace TelriZa.Library.Services
{
    public interface IPaymentGatewayService
    {
        /// <summary>
        /// method definition to get public key
        /// </summary>
        Task<GetPublicKeyResponse> GetPublicKeyAsync();

        /// <summary>
        /// method definition to get client secret
        /// </summary>
        Task<GetClientSecretResponse> GetClientSecretAsync();

        /// <summary>
        /// method definition to get the card details
        /// </summary>
        Task<GetCardResponse> GetCardDetailsAsync(long cardid, long residentId);

        /// <summary>
        /// method definition to get the cards
        /// </summary>
        Task<GetCardListResponse> GetCardsAsync(long residentId);

        /// <summary>
        /// method definition to get the card details
        /// </summary>
        Task<GetCardResponse> GetCardAsync(long residentId, long cardid);

        /// <summary>
        /// method definition to delete the card details
        /// </summary>
        Task<APIResponse> DeleteCardAccountAsync(long cardid, long residentId);

        /// <summary>
        /// method definition to check the future payments of the card
        /// </summary>
        Task<CheckFutureCardPaymentResponse> CheckFutureCardPaymentAsync(long cardid, long residentId);
    }
}
