// The start: plays the post-installation wizard's part, driving every page with the installed
// features and the Exchange Web Services addresses given on the command line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows.Input;
using Configuration.SecurityForExchange.Antispam.BusinessRules;
using Configuration.SecurityForExchange.Antispam.Engine;
using Configuration.SecurityForExchange.Antivirus;
using Configuration.SecurityForExchange.Ksn;
using Configuration.SecurityForExchange.Updates;
using Enterprise.Configuration;
using Enterprise.Configuration.Subsets.Ksn;
using Enterprise.Configuration.Subsets.Subsets;
using Enterprise.Configuration.Subsets.Updates;
using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc.Presentation.Commands;
using PostInstallationWizard.Ui.Commands;
using PostInstallationWizard.Ui.ViewModel;
using Ui.Mmc.Implementation.Controls.EmailSendingSettings.ViewModel;

namespace PostInstallationWizard.Example
{
	public static class Program
	{
		/// <summary>
		/// JsonStringEnumConverter makes Save write enum values by name, so a PeriodType of Hour is
		/// saved as "Hour" rather than 0.
		/// </summary>
		private static readonly JsonSerializerOptions _jsonOptions = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };

		public static void Main(string[] args)
		{
			// The first argument is a comma-separated list of Features names, such as
			// "AntivirusTransport,Antispam", which gives two features. An unknown name makes
			// Enum.Parse throw ArgumentException, and running with no arguments throws
			// IndexOutOfRangeException.
			var features = args[0].Split(',').Select(Enum.Parse<Features>).ToArray();
			// Every later argument is an Exchange Web Services address for the notifications page.
			// With none, the page gets no address and its validation lists "WebServiceAddress is
			// empty".
			var addresses = args.Skip(1).ToArray();

			var rootPane = new RootPaneSubset();
			// This entry is added before the command runs, so the printed list shows what the
			// command leaves behind. CommandTests expects only "localhost" to remain, whatever was
			// there before.
			rootPane.Servers.Add("mail-old");
			// The command reaches the subset only through this ConfigurationManager. Its Modify
			// hands the callback the single held object of the requested type, which here is
			// rootPane.
			ICommand createRootPane = new CreateDefaultRootPaneConfigurationCommand(new ConfigurationManager(rootPane));
			createRootPane.Execute(null);
			Console.WriteLine("Console servers: {0}", string.Join(", ", rootPane.Servers));

			var autoUpdates = new AntispamAndAntivirusAutoUpdatesViewModel(() => Console.WriteLine("Automatic updates changed"));
			var schedule = new AntispamUpdaterTaskSubset();
			schedule.PeriodicalSchedule.PeriodType = PeriodType.Hour;
			// Two runs per hour. ViewModelTests expects checking the box to give AntispamSettings
			// this period and count, so the updates line below prints 2 times per Hour.
			schedule.PeriodicalSchedule.TimesPerPeriod = 2;
			autoUpdates.DefaultAntispamUpdateSchedule = schedule;
			autoUpdates.AntivirusSettings = new AntivirusUpdaterTaskSubset2();
			autoUpdates.AntispamSettings = new AntispamUpdaterTaskSubset();
			// Set last. The setter at once rewrites the ScheduleType of the task subsets (Period
			// when checked, Schedule when not) and reads AntivirusSettings with no null check.
			// Then it runs the callback given above, which prints its line once.
			autoUpdates.IsChecked = true;
			Console.WriteLine("Updates: antivirus {0}, antispam {1}, {2} times per {3}",
				autoUpdates.AntivirusSettings.ScheduleType,
				autoUpdates.AntispamSettings.ScheduleType,
				autoUpdates.AntispamSettings.PeriodicalSchedule.TimesPerPeriod,
				autoUpdates.AntispamSettings.PeriodicalSchedule.PeriodType);

			var protection = new ProtectionViewModel(features, autoUpdates);
			protection.TransportAntivirusGeneralSettings = new TransportAntivirusGeneralSettings();
			protection.VsapiSettings = new VsapiScanningSettings2();
			protection.AntispamSettings = new AntispamGeneralSettings();
			protection.MoebiusSettings = new MoebiusSettings();
			// ViewModelTests expects a change event only when the value actually differs.
			protection.MoebiusEnabled = true;
			// The window disables the antivirus box when no antivirus feature is installed.
			if (protection.AntivirusFeatureInstalled)
			{
				// ViewModelTests expects writing false to clear both the transport and VSAPI
				// switches. With only AntivirusTransport installed, VsapiSettings need not be set.
				protection.AntivirusProtectionEnabled = false;
			}

			// Antispam reads false when Antispam is not among the features.
			Console.WriteLine("Protection: antivirus {0}, antispam {1}, Moebius {2}",
				protection.AntivirusProtectionEnabled, protection.AntispamProtectionEnabled, protection.MoebiusEnabled);

			var ksn = new KseKsnSettingsViewModel();
			ksn.KsnCloudSettingsSubset = new KsnCloudSettingsSubset4();
			ksn.AntispamAdvancedSettings = new AntispamAdvancedSettings2();
			ksn.CommonAntivirusSettings = new CommonAntivirusSettings2();
			ksn.ContentReputationSettings = new ContentReputationSettings();
			// Set after all four subsets. Per ViewModelTests, true switches KsnCloudType to
			// KslDataAndStatistics and turns on the antispam cloud, antivirus cloud and content
			// reputation switches.
			ksn.AgreeToKsnAgreementAndUseCloud = true;
			Console.WriteLine("KSN: {0}, antispam cloud {1}, antivirus cloud {2}, content reputation {3}",
				ksn.KsnCloudSettingsSubset.KsnCloudType,
				ksn.AntispamAdvancedSettings.UseCloud,
				ksn.CommonAntivirusSettings.UseCloud,
				ksn.ContentReputationSettings.IsContentReputationEnabled);

			var emailSending = new EmailSendingSettingsViewModel(addresses);
			// Constructing this page picks the first address when none has been entered, and keeps
			// one that already has been.
			var notifications = new NotificationsViewModel(emailSending, new RequiredTextValidator());
			emailSending.AuthenticationLoginSubset.Login = "wizard";
			emailSending.AuthenticationPasswordSubset.Password = "secret";
			emailSending.EmailSendingSettings.SenderAddress = "wizard@localhost";
			// Read after the login, password and sender are filled. RequiredTextValidator reports
			// each empty string property of the subsets it is given as "<name> is empty".
			var validation = notifications.ValidationInformation;
			Console.WriteLine("Notifications: address '{0}', {1}",
				emailSending.WebServiceAddress.Value, validation.IsValid ? "valid" : string.Join("; ", validation.Errors));

			// The wizard saves each page's persisted properties, read by name.
			Save(protection, protection.GetPersistedProperies);
			// Each name must be a public property of the page; otherwise GetProperty gives null
			// and Save throws NullReferenceException.
			Save(autoUpdates, autoUpdates.PersistedProperties);
			// The list holds the antivirus command when any antivirus feature is installed and the
			// antispam command when Antispam is, with antivirus first. CommandTests expects the
			// same list object on every call.
			var updates = new UpdateCommandListFactory(features, new UpdateCommand("antivirus"), new UpdateCommand("antispam"));
			foreach (var command in updates.CreateCommandList())
			{
				command.Execute(null);
			}
		}

		/// <summary>
		/// Looks each property up by name on the page's runtime type and prints its JSON form, in
		/// the order the names are given.
		/// </summary>
		private static void Save(object page, IEnumerable<string> propertyNames)
		{
			foreach (var name in propertyNames)
			{
				var value = page.GetType().GetProperty(name).GetValue(page);
				Console.WriteLine("Saved {0}: {1}", name, JsonSerializer.Serialize(value, _jsonOptions));
			}
		}
	}

	/// <summary>
	/// Execute(object) in UnconditionalCommandBase drops its parameter and calls the override
	/// below. That override only writes a line naming the databases given.
	/// </summary>
	public sealed class UpdateCommand : UnconditionalCommandBase
	{
		private readonly string _databases;

		public UpdateCommand(string databases)
		{
			_databases = databases;
		}

		protected override void Execute()
		{
			Console.WriteLine("Updating {0} databases", _databases);
		}
	}
}
