using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TelriZa.Views.Services;

using TelriZa.Models;

using TelriZa.Resources;

using TelriZa.Services;

using TelriZa.Services.WebApi.Interfaces;

using TelriZa.Library.UnitOfWork.Interfaces;

using TelriZa.ViewModels.Dashboard;
using Unity;
using Prism.Commands;
using System.Linq;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage
    {
        public DashboardPage(DateTime? selectedDate)
        {
            InitializeComponent();

            DashboardModel model = null;

            try
            {
                var context = App.Current.MainPage.BindingContext as TelriZa.ViewModels.MasterDetailViewModel;

                if (context.HaveMultipleProgram)
                {
                    if ((context != null) && (context.SelectedProgram != null))
                    {
                        model = new DashboardModel()
                        {
                            Debts = context.SelectedProgram.Debts.Select(d => new Debt(d)).ToList(),
                            TablePlan = context.SelectedProgram.TablePlans?.LastOrDefault()?.Clone() as TablePlan,
                            SelectedDate = selectedDate
                        };
                    }
                }
                else
                {
                    if ((context != null) && (context.Debts != null))
                    {
                        model = new DashboardModel()
                        {
                            Debts = context.Debts.Select(d => new Debt(d)).ToList(),
                            TablePlan = context.TablePlans?.LastOrDefault()?.Clone() as TablePlan,
                            SelectedDate = selectedDate
                        };
                    }
                }
            }
            catch(Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.Message);
            }

            var vm = new TelriZa.ViewModels.Dashboard.DashboardPageViewModel(model);

            this.BindingContext = vm;

            this.Title = LocalizationResource.Dashboard;
        }

    }
}
