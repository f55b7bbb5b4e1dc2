using TelriZa.Common;
using TelriZa.Services;
using System.Threading.Tasks;
using Unity;
using Xamarin.Forms;
using DependencyAttribute = Unity.DependencyAttribute;

namespace TelriZa.ViewModels
{
    /// <summary>
    /// Defines a view model that is meant to be used as part of an MVVM pattern.
    /// </summary>    
    public class ViewModelBase : NotifyPropertyChanged
    {
        /// <summary>
        /// Perform the initialization of this view model. This method should be overridden to provide custom
        /// initialization.
        /// </summary>
        /// <param name="parameter">Parameters to perform the initialization. May be null.</param>
        public virtual void Initialize(params object[] parameter)
        {
        }

        /// <summary>
        /// Perform the asynchronous initialization of this view model. This method should be overridden to provide custom
        /// asynchronous initialization. 
        /// </summary>
        /// <param name="parameters">Parameters to perform the initialization. May be null.</param>
        public virtual Task<bool> InitializeAsync(params object[] parameters)
        {
            return null;
        }

        [Dependency]
        public MockUIUserService MockUIUserService { get; set; }
        [Dependency]
        public MockUIBankService MockUIBankService { get; set; }

        [Dependency]
        public IUIBankService BankService { get; set; }
        [Dependency]
        public IUIContractService ContractService { get; set; }
        [Dependency]
        public IDisplayService DisplayService { get; set; }
        [Dependency]
        public IUIUserService UserService { get; set; }
        [Dependency]
        public IUIPaymentGatewayService PaymentsGatewayService { get; set; }

        [Dependency]
        public ILocalStorageService LocalStore { get; set; }




        public INavigation Navigation { get; set; }

        private bool isBusy;
        public bool IsBusy { get => isBusy; set => SetProperty(ref isBusy, value); }

    }
}
