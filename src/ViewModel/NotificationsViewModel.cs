/*
 * Page view model that wraps the email sending settings editor for notifications. Its validation
 * result is computed again on every read, by passing the editor's login, password, sending and web
 * services subsets to the injected validator. The constructor also fills in a default web service
 * address.
 */
using System.Linq;
using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc.Presentation.Navigation.ViewModel;
using Ui.Mmc.Implementation.Controls.EmailSendingSettings.ViewModel;

namespace PostInstallationWizard.Ui.ViewModel
{
	public sealed class NotificationsViewModel : PageViewModel
	{
		private readonly ISubsetValidator _validator;

		public NotificationsViewModel(EmailSendingSettingsViewModel viewModel, ISubsetValidator validator)
		{
			EmailSendingSettingsViewModel = viewModel;
			_validator = validator;
			SetDefaultWebServiceAddress();
		}

		public EmailSendingSettingsViewModel EmailSendingSettingsViewModel { get; private set; }

		public override ValidationResult ValidationInformation
		{
			get
			{
				return _validator.Validate(
					EmailSendingSettingsViewModel.AuthenticationLoginSubset,
					EmailSendingSettingsViewModel.AuthenticationPasswordSubset,
					EmailSendingSettingsViewModel.EmailSendingSettings,
					EmailSendingSettingsViewModel.ExchangeWebServicesSettings);
			}
		}

		private void SetDefaultWebServiceAddress()
		{
			// The default is applied only when candidate addresses exist and no address is set, so
			// a value the editor already holds is kept. For example, an empty value with the list
			// [a, b] becomes a.
			if (EmailSendingSettingsViewModel.WebServiceAddressList.Any() &&
				string.IsNullOrEmpty(EmailSendingSettingsViewModel.WebServiceAddress.Value))
			{
				EmailSendingSettingsViewModel.WebServiceAddress.Value = EmailSendingSettingsViewModel.WebServiceAddressList.First();
			}
		}
	}
}
