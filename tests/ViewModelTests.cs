/*
 * Drives the wizard's page view models through plain in-memory subsets. Each test checks what a
 * page writes into its subsets, what it reads back and which change events it raises. Helpers
 * build a fully wired auto-updates page and a protection page for a chosen feature set, and record
 * property-change names in the order raised. The tests cover the auto-updates box, the protection
 * switches with and without their features, and the KSN agreement. They also cover address
 * preselection and validation on the notifications page, and the names pages give for saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Configuration.SecurityForExchange.Antispam.BusinessRules;
using Configuration.SecurityForExchange.Antispam.Engine;
using Configuration.SecurityForExchange.Antivirus;
using Configuration.SecurityForExchange.Ksn;
using Configuration.SecurityForExchange.Updates;
using Enterprise.Configuration.Subsets.Ksn;
using Enterprise.Configuration.Subsets.Subsets;
using Enterprise.Configuration.Subsets.Updates;
using Enterprise.Configuration.Validation;
using PostInstallationWizard.Ui.Commands;
using PostInstallationWizard.Ui.ViewModel;
using Ui.Mmc.Implementation.Controls.EmailSendingSettings.ViewModel;
using Xunit;

namespace PostInstallationWizard.Ui.Tests
{
	public sealed class ViewModelTests
	{
		/// <summary>
		/// Assigns the default schedule (3 times per hour) and both task subsets, so that setting
		/// IsChecked has every object it writes to.
		/// </summary>
		private static AntispamAndAntivirusAutoUpdatesViewModel CreateAutoUpdates(Action updateAction)
		{
			var autoUpdates = new AntispamAndAntivirusAutoUpdatesViewModel(updateAction);
			autoUpdates.DefaultAntispamUpdateSchedule = new AntispamUpdaterTaskSubset();
			autoUpdates.DefaultAntispamUpdateSchedule.PeriodicalSchedule.PeriodType = PeriodType.Hour;
			autoUpdates.DefaultAntispamUpdateSchedule.PeriodicalSchedule.TimesPerPeriod = 3;
			autoUpdates.AntivirusSettings = new AntivirusUpdaterTaskSubset2();
			autoUpdates.AntispamSettings = new AntispamUpdaterTaskSubset();
			return autoUpdates;
		}

		private static ProtectionViewModel CreateProtection(params Features[] features)
		{
			return new ProtectionViewModel(features, CreateAutoUpdates(() => { }));
		}

		/// <summary>
		/// Subscribes before the change under test. The returned list fills in the order events are
		/// raised, so repeated events are counted.
		/// </summary>
		private static List<string> RecordChanges(INotifyPropertyChanged viewModel)
		{
			var changes = new List<string>();
			viewModel.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);
			return changes;
		}

		[Fact]
		public void AutoUpdatesCheckboxDrivesBothTasks()
		{
			var updates = 0;
			var autoUpdates = CreateAutoUpdates(() => updates++);

			// One assignment runs the update callback once. AntispamSettings is expected to take
			// the default schedule's period and count.
			autoUpdates.IsChecked = true;

			Assert.Equal(FrequentScheduleType.Period, autoUpdates.AntivirusSettings.ScheduleType);
			Assert.Equal(FrequentScheduleType.Period, autoUpdates.AntispamSettings.ScheduleType);
			Assert.Equal(PeriodType.Hour, autoUpdates.AntispamSettings.PeriodicalSchedule.PeriodType);
			Assert.Equal(3, autoUpdates.AntispamSettings.PeriodicalSchedule.TimesPerPeriod);
			Assert.Equal(1, updates);

			// Unchecking turns both tasks back to Schedule.
			autoUpdates.IsChecked = false;

			Assert.Equal(FrequentScheduleType.Schedule, autoUpdates.AntivirusSettings.ScheduleType);
			Assert.Equal(FrequentScheduleType.Schedule, autoUpdates.AntispamSettings.ScheduleType);
		}

		[Fact]
		public void ProtectionLoadsOnAndWritesAntivirusOff()
		{
			// With all three features and fresh subsets, both switches are expected to read on.
			// Writing antivirus off must then clear the transport and VSAPI switches alike.
			var protection = CreateProtection(Features.AntivirusTransport, Features.AntivirusEws, Features.Antispam);
			var transport = new TransportAntivirusGeneralSettings();
			var vsapi = new VsapiScanningSettings2();
			protection.TransportAntivirusGeneralSettings = transport;
			protection.VsapiSettings = vsapi;
			protection.AntispamSettings = new AntispamGeneralSettings();

			Assert.True(protection.AntivirusProtectionEnabled);
			Assert.True(protection.AntispamProtectionEnabled);

			protection.AntivirusProtectionEnabled = false;

			Assert.False(transport.ProtectionEnabled);
			Assert.False(vsapi.Enabled);
			Assert.False(protection.AntivirusProtectionEnabled);
		}

		[Fact]
		public void ProtectionOfMissingFeaturesThrowsAndReadsOff()
		{
			// With only AntivirusTransport and transport protection off, antivirus reads off even
			// though the VSAPI subset is on. Antispam reads off without its subset assigned, and
			// writing antispam on throws InvalidOperationException.
			var protection = CreateProtection(Features.AntivirusTransport);
			var transport = new TransportAntivirusGeneralSettings();
			protection.TransportAntivirusGeneralSettings = transport;
			protection.VsapiSettings = new VsapiScanningSettings2 { Enabled = true };
			transport.ProtectionEnabled = false;

			Assert.False(protection.AntivirusProtectionEnabled);
			Assert.False(protection.AntispamProtectionEnabled);
			Assert.Throws<InvalidOperationException>(() => protection.AntispamProtectionEnabled = true);

			// No VSAPI subset is assigned here, so writing off must reach only the transport
			// subset.
			var transportOnly = CreateProtection(Features.AntivirusTransport);
			transportOnly.TransportAntivirusGeneralSettings = transport;
			transportOnly.AntivirusProtectionEnabled = false;
			Assert.False(transport.ProtectionEnabled);

			// With no antivirus feature and no subsets at all, writing antivirus on must throw
			// InvalidOperationException.
			var dlpOnly = CreateProtection(Features.Dlp);
			Assert.Throws<InvalidOperationException>(() => dlpOnly.AntivirusProtectionEnabled = true);
		}

		[Fact]
		public void MoebiusNotifiesOnlyOnChange()
		{
			var protection = CreateProtection(Features.Antispam);
			protection.MoebiusSettings = new MoebiusSettings();
			var changes = RecordChanges(protection);

			// Fresh settings hold false, so this write changes nothing and must raise no event;
			// the next write raises exactly one.
			protection.MoebiusEnabled = false;
			protection.MoebiusEnabled = true;

			Assert.Equal(new[] { "MoebiusEnabled" }, changes);
		}

		[Fact]
		public void KsnAgreementDrivesTypeAndCloudSwitches()
		{
			var ksn = new KseKsnSettingsViewModel();
			// Recording starts before the subsets are assigned. Of the four assignments, three are
			// expected to announce the agreement property.
			var changes = RecordChanges(ksn);
			ksn.KsnCloudSettingsSubset = new KsnCloudSettingsSubset4 { KsnCloudType = KsnCloudType.NotParticipate };
			ksn.AntispamAdvancedSettings = new AntispamAdvancedSettings2();
			ksn.CommonAntivirusSettings = new CommonAntivirusSettings2();
			ksn.ContentReputationSettings = new ContentReputationSettings();

			Assert.Equal(3, changes.FindAll(name => name == "AgreeToKsnAgreementAndUseCloud").Count);
			Assert.False(ksn.AgreeToKsnAgreementAndUseCloud);

			// Agreeing sets KsnCloudType to KslDataAndStatistics and turns all three cloud
			// switches on. Withdrawing turns the three off, and the agreement reads false again.
			ksn.AgreeToKsnAgreementAndUseCloud = true;

			Assert.Equal(KsnCloudType.KslDataAndStatistics, ksn.KsnCloudSettingsSubset.KsnCloudType);
			Assert.True(ksn.AntispamAdvancedSettings.UseCloud && ksn.CommonAntivirusSettings.UseCloud && ksn.ContentReputationSettings.IsContentReputationEnabled);

			ksn.AgreeToKsnAgreementAndUseCloud = false;

			Assert.False(ksn.AgreeToKsnAgreementAndUseCloud);
			Assert.False(ksn.AntispamAdvancedSettings.UseCloud || ksn.CommonAntivirusSettings.UseCloud || ksn.ContentReputationSettings.IsContentReputationEnabled);
		}

		[Fact]
		public void NotificationsPreselectsFirstAddress()
		{
			var emailSending = new EmailSendingSettingsViewModel(new[] { "https://mail01/EWS", "https://mail02/EWS" });
			var notifications = new NotificationsViewModel(emailSending, new RequiredTextValidator());
			emailSending.AuthenticationLoginSubset.Login = "admin";
			emailSending.AuthenticationPasswordSubset.Password = "secret";
			emailSending.EmailSendingSettings.SenderAddress = "admin@localhost";

			// All three text settings are filled and the first address is preselected, so
			// RequiredTextValidator finds no empty string.
			Assert.Equal("https://mail01/EWS", emailSending.WebServiceAddress.Value);
			Assert.True(notifications.ValidationInformation.IsValid);
		}

		[Fact]
		public void NotificationsKeepsEnteredAddressAndFailsWithoutAny()
		{
			var entered = new EmailSendingSettingsViewModel(new[] { "https://mail01/EWS" });
			// An address entered before the page is built must survive construction.
			entered.WebServiceAddress.Value = "https://mail02/EWS";
			new NotificationsViewModel(entered, new RequiredTextValidator());
			Assert.Equal("https://mail02/EWS", entered.WebServiceAddress.Value);

			// With no addresses the value stays null, and the validator's message names the
			// WebServiceAddress property.
			var none = new EmailSendingSettingsViewModel(new string[0]);
			var notifications = new NotificationsViewModel(none, new RequiredTextValidator());

			Assert.Null(none.WebServiceAddress.Value);
			Assert.Contains("WebServiceAddress is empty", notifications.ValidationInformation.Errors);
		}

		[Fact]
		public void PersistedPropertiesNameProperties()
		{
			var protection = CreateProtection();
			var autoUpdates = CreateAutoUpdates(() => { });

			// Every persisted name must resolve to a public property, because Program.Save looks
			// the names up by reflection.
			Assert.All(protection.GetPersistedProperies, name => Assert.NotNull(typeof(ProtectionViewModel).GetProperty(name)));
			Assert.All(autoUpdates.PersistedProperties, name => Assert.NotNull(autoUpdates.GetType().GetProperty(name)));
		}
	}
}
