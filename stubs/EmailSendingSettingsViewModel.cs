// Stand-in for the maker's unpublished e-mail sending settings control: the four subsets it edits,
// each holding its one text setting, and the Exchange Web Services addresses it offers.
using System.Collections.Generic;

namespace Ui.Mmc.Implementation.Controls.EmailSendingSettings.ViewModel
{
	public sealed class AuthenticationLogin
	{
		public string Login { get; set; }
	}

	public sealed class AuthenticationPassword
	{
		public string Password { get; set; }
	}

	public sealed class EmailSending
	{
		public string SenderAddress { get; set; }
	}

	public sealed class ExchangeWebServices
	{
		public string WebServiceAddress { get; set; }
	}

	/// <summary>
	/// The address chosen in the control, kept in the Exchange Web Services subset.
	/// </summary>
	public sealed class WebServiceAddressViewModel
	{
		private readonly ExchangeWebServices _settings;

		public WebServiceAddressViewModel(ExchangeWebServices settings)
		{
			_settings = settings;
		}

		public string Value
		{
			get
			{
				return _settings.WebServiceAddress;
			}

			set
			{
				_settings.WebServiceAddress = value;
			}
		}
	}

	public sealed class EmailSendingSettingsViewModel
	{
		public EmailSendingSettingsViewModel(IEnumerable<string> webServiceAddressList)
		{
			WebServiceAddressList = webServiceAddressList;
			WebServiceAddress = new WebServiceAddressViewModel(ExchangeWebServicesSettings);
		}

		public IEnumerable<string> WebServiceAddressList { get; private set; }

		public WebServiceAddressViewModel WebServiceAddress { get; private set; }

		public AuthenticationLogin AuthenticationLoginSubset { get; private set; } = new AuthenticationLogin();

		public AuthenticationPassword AuthenticationPasswordSubset { get; private set; } = new AuthenticationPassword();

		public EmailSending EmailSendingSettings { get; private set; } = new EmailSending();

		public ExchangeWebServices ExchangeWebServicesSettings { get; private set; } = new ExchangeWebServices();
	}
}
