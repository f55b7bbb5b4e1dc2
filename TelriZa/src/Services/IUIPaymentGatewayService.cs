/*
 * Declares asynchronous payment-card operations, each result wrapped in an APIResponse; the
 * card-specific calls take both a card id and a resident id, while the key and secret lookups take
 * no arguments.
 */
using TelriZa.Models;
using System.Threading.Tasks;

namespace TelriZa.Services
{
  public interface IUIPaymentGatewayService
  {
    Task<APIResponse<string>> GetPublicKeyAsync();
    Task<APIResponse<string>> GetClientSecretAsync();
    Task<APIResponse<CardInformation[]>> GetCardsAsync(long residentId);

    Task<APIResponse<CardInformation>> GetCardDetailsAsync(long cardid, long residentId);
    Task<APIResponse<bool>> CheckFutureCardPaymentAsync(long cardid, long residentId);
    Task<APIResponse<bool>> DeleteCardAccountAsync(long cardid, long residentId);

  }
}
