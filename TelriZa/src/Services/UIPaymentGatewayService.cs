/*
 * Adapts the payment-gateway library service for the UI: it fetches the gateway's public key and
 * client secret, and reads, lists, checks and deletes a resident's saved cards mapped into
 * CardInformation. Each method calls the library inside a try and maps the reply into an
 * APIResponse. On any exception it logs and returns the result built so far, so failures arrive as
 * result objects rather than exceptions.
 */
using TelriZa.Library.DTO;
using TelriZa.Library.Services;
using TelriZa.Models;
using NLog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TelriZa.Services
{
    public class UIPaymentGatewayService : IUIPaymentGatewayService
    {
        private readonly IPaymentGatewayService paymentGatewayService;
        public readonly ILogger _logger = LogManager.GetLogger("UIPaymentGatewayService");

        public UIPaymentGatewayService(IPaymentGatewayService paymentGatewayService)
        {
            this.paymentGatewayService = paymentGatewayService;
        }

        /// <summary>
        /// Builds the result by hand. On success the key goes into Data and IsSuccess is set, and
        /// Message is copied whether or not the call succeeded.
        /// </summary>
        public async Task<APIResponse<string>> GetPublicKeyAsync()
        {
            var result = new APIResponse<string>();

            try
            {
                var response = await paymentGatewayService.GetPublicKeyAsync();

                if (response.IsSuccess)
                {
                    result.Data = response.PublicKey;
                    result.IsSuccess = true;
                    result.Message = response.Message;
                }
                else
                {
                    result.Message = response.Message;
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Key not found");
            }

            return result;
        }

        /// <summary>
        /// Like GetPublicKeyAsync, except that Message is copied only when the call fails.
        /// </summary>
        public async Task<APIResponse<string>> GetClientSecretAsync()
        {
            var result = new APIResponse<string>();

            try
            {
                var response = await paymentGatewayService.GetClientSecretAsync();

                if (response.IsSuccess)
                {
                    result.IsSuccess = true;
                    result.Data = response.ClientSecret;
                }
                else
                {
                    result.Message = response.Message;
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Invalid Secret Failed");
            }

            return result;
        }

        public async Task<APIResponse<CardInformation>> GetCardDetailsAsync(long cardId, long residentId)
        {
            var result = new APIResponse<CardInformation>();

            try
            {
                var response = await paymentGatewayService.GetCardDetailsAsync(cardId, residentId);

                result = new APIResponse<CardInformation>(response);

                // Data stays unset unless the reply succeeded with data, so callers check both.
                if (response.IsSuccess && response.Data != null)
                {
                    result.Data = response.Data.GetCardInformation();
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "GetCardDetailsAsync Failed");
            }

            return result;
        }

        /// <summary>
        /// When nothing throws, Data is an array with one CardInformation per returned card. It is
        /// empty when the reply failed or had no data.
        /// </summary>
        public async Task<APIResponse<CardInformation[]>> GetCardsAsync(long userId)
        {
            var result = new APIResponse<CardInformation[]>();

            try
            {
                var response = await paymentGatewayService.GetCardsAsync(userId);

                result = new APIResponse<CardInformation[]>(response);

                var cards = new List<CardInformation>();

                if (response.IsSuccess && response.Data != null)
                {
                    foreach (var item in response.Data)
                    {
                        cards.Add(item.GetCardInformation());
                    }
                }

                result.Data = cards.ToArray();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "GetCardAsync Failed");
            }

            return result;
        }

        public async Task<APIResponse<bool>> CheckFutureCardPaymentAsync(long cardId, long residentId)
        {
            var result = new APIResponse<bool>();

            try
            {
                var response = await paymentGatewayService.CheckFutureCardPaymentAsync(cardId, residentId);

                result = new APIResponse<bool>(response);

                // On success Data carries the reply's IsFuturePayment flag; otherwise it is left
                // as the wrapped result has it.
                if (response.IsSuccess)
                {
                    result.Data = response.IsFuturePayment;
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "CheckFutureCardPaymentAsync Failed");
            }

            return result;
        }

        public async Task<APIResponse<bool>> DeleteCardAccountAsync(long cardId, long residentId)
        {
            var result = new APIResponse<bool>();

            try
            {
                var response = await paymentGatewayService.DeleteCardAccountAsync(cardId, residentId);

                result = new APIResponse<bool>(response);

                // Success returns at once with Data true. On failure the reply's Message is set
                // explicitly on the wrapped result before falling through to the shared return.
                if (response.IsSuccess)
                {
                    result.Data = response.IsSuccess;
                    return result;
                }
                result.Message = response.Message;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "DeleteCardAccountAsync Failed");
            }

            return result;
        }

    }
}
