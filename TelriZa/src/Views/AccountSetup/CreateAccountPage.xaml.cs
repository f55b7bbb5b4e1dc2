/*
 * Code-behind for an account creation page that shares one AccountSetupPageViewModel as both its
 * binding context and its validation state. The constructor wires the view model to the page, sets
 * the starting entry look, and leaves the Next action disabled. When a password field loses focus,
 * PasswordValidate runs ValidatePassword. ValidatePassword either restores the neutral colors
 * through ResetState or returns a combined message that SetPasswordState shows in the DustyRose
 * color. CreateAccount passes the email and password to the view model only while no password or
 * email error message is set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using NavigationPage = Xamarin.Forms.NavigationPage;
using TelriZa.ViewModels.AccountSetup;
using TelriZa.Services;
using TelriZa.Library.DTO;
using TelriZa.Resources;
using TelriZa.Views.Common;

namespace TelriZa.Views.AccountSetup
{
    public partial class CreateAccountPage : ContentPage
    {
        /// <summary>
        /// Refers to the same instance that the constructor assigns as BindingContext, so changes
        /// made here reach the bindings.
        /// </summary>
        public AccountSetupPageViewModel viewModel;
        public CreateAccountPage(AccountSetupPageViewModel viewModel)
        {
            InitializeComponent();

            On<iOS>().SetUseSafeArea(true);
            BindingContext = viewModel;
            this.viewModel = viewModel;
            // Hands the page's navigation to the view model so that it can move between pages
            // itself.
            viewModel.Navigation = this.Navigation;

            //Entry customization Done Here
            this.viewModel.EmailErrorColor = (Color)Application.Current.Resources["SmokeBrd"];
            this.viewModel.TogglePlaceHolder = true;
            // Flips whatever value IsPasswordShow holds at this point instead of setting a fixed
            // value.
            this.viewModel.IsPasswordShow = !this.viewModel.IsPasswordShow;
            this.viewModel.CanExecuteNext = false;
            // Must run after the view model is assigned, because ResetState writes to it.
            ResetState();
            //Ends Here
        }

        private void PasswordValidate(Object sender, FocusEventArgs e)
        {
            viewModel.ErrorMessage = null;
            // With either field empty, the error stays cleared and no validation runs.
            if (!String.IsNullOrEmpty(password.Text) && !String.IsNullOrEmpty(confirm_password.Text))
            {
                var response = ValidatePassword(password.Text);
                if (!response.Status)
                {
                    this.SetPasswordState(response.Message);
                }

            }
            // Runs on every focus event, so the Next state always follows the latest error
            // message.
            viewModel.UpdateCanExecuteNext();
        }

        /// <summary>
        /// Check the validate error for password.
        /// </summary>
        /// <returns>The password.</returns>
        /// <param name="pswd">Pswd.</param>
        public ValidatePasswordResponse ValidatePassword(String pswd)
        {
            var response = new ValidatePasswordResponse();
            // Each pattern's position matches the error at the same position in errors, so a
            // missing character class at index i reports errors[i]. Indices 4 to 6 are used
            // directly below.
            List<String> patterns = new List<string>();
            patterns.Add("[a-z]");
            patterns.Add("[A-Z]");
            patterns.Add("[0-9]");
            patterns.Add("[!@#$%^&*()_+=\\[{\\]};:<>|./?,-]");
            List<String> errors = new List<string>();
            errors.Add("Password must be at least one or more lower case characters");
            errors.Add("Password must be at least  one or more uppercase characters");
            errors.Add("Password must be at least one or more digits (0-9)");
            errors.Add("Password must be at least one of the special characters: # $ % ^ @ * - . _ + = [ ] { } | \\\\ : ' , ? / ` ~ \\\" ( ) ;");
            errors.Add("Password must have at least  minimum 8 and maximum 16 characters");
            errors.Add("Password can not contain a dot character '.' immediately preceding the '@' symbol\"");
            errors.Add("Passwords must match");

            List<String> passwordErrors = new List<string>();
            int index = 0;
            foreach (var item in patterns)
            {
                var r = new System.Text.RegularExpressions.Regex(item, System.Text.RegularExpressions.RegexOptions.Compiled);
                if (r.Matches(pswd).Count <= 0)
                {
                    passwordErrors.Add(errors[index]);
                }
                index++;
            }
            var sb = new StringBuilder();
            if (passwordErrors.Count != 0)
            {
                // Missing character classes are joined with " or ". Later failures are joined with
                // " and ".
                for (int i = 0; i < passwordErrors.Count; i++)
                {
                    sb.Append(passwordErrors[i]);
                    if (i != (passwordErrors.Count - 1))
                    {
                        sb.Append(" or ");
                    }

                }

            }
            // Only lengths 8 to 16 pass. For example, "abc" reports missing uppercase or digit or
            // special character, then " and " plus the length error.
            if (pswd.Length <= 7 || pswd.Length >= 17)
            {
                sb.Append(passwordErrors.Count > 0 ? " and " : "");
                sb.Append(errors[4]);
            }
            if (pswd.Contains(".@"))
            {
                sb.Append(sb.ToString().Length > 0 ? " and " : "");
                sb.Append(errors[5]);
            }
            // Compares the page's two entries directly, not the pswd argument.
            if (password.Text != confirm_password.Text)
            {
                sb.Append(sb.ToString().Length > 0 ? " and " : "");
                sb.Append(errors[6]);
            }


            // An empty builder means every check passed, so Status is true and the red state is
            // cleared here.
            if (String.IsNullOrEmpty(sb.ToString()))
            {
                response.Message = "Password is invalid";
                response.Status = true;
                this.ResetState();
            }
            else
            {
                response.Message = sb.ToString();
                response.Status = false;
            }
            return response;
        }

        void CreateAccount(object Sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(viewModel.ErrorMessage) && String.IsNullOrEmpty(viewModel.EmailErrorMessage))
            {
                // Reads the text straight from the entries, not from the view model.
                viewModel.ExecuteCreateAccount(this.email.Text, this.password.Text);
            }
        }

        protected override void OnAppearing()
        {
            // Runs each time the page appears, hiding the navigation bar and setting a white
            // status bar through the platform service.
            NavigationPage.SetHasNavigationBar(this, false);
            Color statusBarColor = (Color)Application.Current.Resources["White"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(statusBarColor);
            base.OnAppearing();
        }

        /// <summary>
        /// Applies the message and marks both password fields and their labels in the DustyRose
        /// color. ResetState reverses this.
        /// </summary>
        public void SetPasswordState(String message)
        {
            this.viewModel.ErrorMessage = message;
            passwordLabel.TextColor = (Color)Application.Current.Resources["DustyRose"];
            passwordFrame.BorderColor = (Color)Application.Current.Resources["DustyRose"];
            confirmPasswordLabel.TextColor = (Color)Application.Current.Resources["DustyRose"];
            confirmPasswordFrame.BorderColor = (Color)Application.Current.Resources["DustyRose"];
        }

        private void ResetState()
        {
            //Reset State
            this.viewModel.ErrorMessage = null;
            viewModel.TextColor = (Color)Application.Current.Resources["SmokeBrd"];
            passwordLabel.TextColor = (Color)Application.Current.Resources["SmokeBrd"];
            passwordFrame.BorderColor = (Color)Application.Current.Resources["SmokeBrd"];
            confirmPasswordLabel.TextColor = (Color)Application.Current.Resources["SmokeBrd"];
            confirmPasswordFrame.BorderColor = (Color)Application.Current.Resources["SmokeBrd"];
            //Reset State Ends
        }
    }
}
