/*
 * Page view model for switching transport antivirus, VSAPI antivirus, antispam and Moebius
 * protection, gated by the installed features passed in. Assigning a transport, VSAPI or antispam
 * settings object turns its protection on, with VSAPI and antispam only when installed, and then
 * raises change notifications. The combined antivirus flag reads true if any installed component
 * is enabled. Setting either protection flag throws InvalidOperationException when its feature is
 * absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Enterprise.Common;
using Enterprise.Configuration.Subsets.Subsets;
using Enterprise.Installation.PostInstallationWizard.ViewModel;
using Enterprise.Ui.Mmc.Presentation.Navigation.ViewModel;
using PostInstallationWizard.Ui.Commands;
using Configuration.SecurityForExchange.Antispam.BusinessRules;
using Configuration.SecurityForExchange.Antispam.Engine;
using Configuration.SecurityForExchange.Antivirus;

namespace PostInstallationWizard.Ui.ViewModel
{
	public sealed class ProtectionViewModel : PageViewModel
	{
		private IAntispamGeneralSettings _antispamSettings;
		private ITransportAntivirusGeneralSettings _transportAntivirusGeneralSettings;
		private IVsapiScanningSettings2 _vsapiSettings;
		private IMoebiusSettings _moebiusSettings;
		private readonly Features[] _installedFeatures;

		public ProtectionViewModel(
			Features[] installedFeatures,
			AutoUpdatesViewModel<IAntivirusUpdaterTaskSubset2> autoUpdatesViewModel)
		{
			_installedFeatures = installedFeatures;
			AutoUpdates = autoUpdatesViewModel;
		}

		/// <summary>
		/// This must be true for the AntivirusProtectionEnabled setter to pass its guard.
		/// </summary>
		public bool AntivirusFeatureInstalled
		{
			get
			{
				return AntivirusTransportInstalled || AntivirusVsapiInstalled;
			}
		}

		public bool AntispamFeatureInstalled
		{
			get
			{
				return _installedFeatures.Contains(Features.Antispam);
			}
		}

		/// <summary>
		/// The property names are given as plain strings, so they must be updated whenever the
		/// matching properties below are renamed.
		/// </summary>
		public IEnumerable<string> GetPersistedProperies
		{
			get
			{
				yield return "TransportAntivirusGeneralSettings";
				yield return "VsapiSettings";
				yield return "AntispamSettings";
				yield return "MoebiusSettings";
			}
		}

		public ITransportAntivirusGeneralSettings TransportAntivirusGeneralSettings
		{
			// Readable only inside this class, where the combined antivirus flag uses it.
			private get
			{
				return _transportAntivirusGeneralSettings;
			}

			set
			{
				_transportAntivirusGeneralSettings = value;
				// Assigning a transport settings object always enables transport protection,
				// whether or not that component is installed.
				_transportAntivirusGeneralSettings.ProtectionEnabled = true;
				OnPropertiesChanged();
			}
		}

		public IAntispamGeneralSettings AntispamSettings
		{
			get
			{
				return _antispamSettings;
			}

			set
			{
				_antispamSettings = value;
				SetAntispamProtectionEnabled(true);
				OnPropertiesChanged();
			}
		}

		public IVsapiScanningSettings2 VsapiSettings
		{
			get
			{
				return _vsapiSettings;
			}

			set
			{
				_vsapiSettings = value;
				SetInRegistryAntivirusProtectionEnabled(true);
				OnPropertiesChanged();
			}
		}

		public bool AntivirusProtectionEnabled
		{
			get
			{
				// A component counts only when it is installed, and short-circuiting skips reading
				// its settings otherwise. For example, with only AntivirusEws installed and VSAPI
				// enabled, this returns true without touching the transport settings.
				return (AntivirusTransportInstalled && TransportAntivirusGeneralSettings.ProtectionEnabled) ||
					(AntivirusVsapiInstalled && VsapiSettings.Enabled);
			}

			set
			{
				Guard.CheckTrue(AntivirusFeatureInstalled, () => new InvalidOperationException("Antivirus feature not exists"));
				// Writes the transport settings even if that component is not installed, so they
				// must have been assigned before this setter runs.
				TransportAntivirusGeneralSettings.ProtectionEnabled = value;
				// Writes the VSAPI settings only when that component is installed, as they may be
				// absent otherwise.
				SetInRegistryAntivirusProtectionEnabled(value);
				InvokePropertyChanged(() => AntivirusProtectionEnabled);
			}
		}

		public bool AntispamProtectionEnabled
		{
			get
			{
				// When antispam is not installed this is false without reading _antispamSettings,
				// which may then be unassigned.
				return AntispamFeatureInstalled && _antispamSettings.ProtectionEnabled;
			}

			set
			{
				Guard.CheckTrue(AntispamFeatureInstalled, () => new InvalidOperationException("Antispam feature not exists"));
				SetAntispamProtectionEnabled(value);
				InvokePropertyChanged(() => AntispamProtectionEnabled);
			}
		}

		public bool MoebiusEnabled
		{
			get
			{
				// Unlike the protection flags, this has no feature gate, so MoebiusSettings must
				// be assigned before it is read or written.
				return _moebiusSettings.IsMoebiusEnabled;
			}

			set
			{
				// Leaving early on an unchanged value means no change notification is raised.
				if (value == _moebiusSettings.IsMoebiusEnabled)
				{
					return;
				}

				_moebiusSettings.IsMoebiusEnabled = value;
				InvokePropertyChanged(() => MoebiusEnabled);
			}
		}

		public IMoebiusSettings MoebiusSettings
		{
			get
			{
				return _moebiusSettings;
			}

			set
			{
				_moebiusSettings = value;
				// Only MoebiusEnabled is notified, because that is the flag the page exposes from
				// this object.
				InvokePropertyChanged(() => MoebiusEnabled);
			}
		}

		public AutoUpdatesViewModel<IAntivirusUpdaterTaskSubset2> AutoUpdates { get; private set; }

		private bool AntivirusTransportInstalled
		{
			get
			{
				return _installedFeatures.Contains(Features.AntivirusTransport);
			}
		}

		private bool AntivirusVsapiInstalled
		{
			get
			{
				return _installedFeatures.Contains(Features.AntivirusEws);
			}
		}

		/// <summary>
		/// Updates only the VSAPI settings' Enabled flag, and only when AntivirusEws is installed;
		/// otherwise it does nothing.
		/// </summary>
		private void SetInRegistryAntivirusProtectionEnabled(bool protectionEnabled)
		{
			if (AntivirusVsapiInstalled)
			{
				VsapiSettings.Enabled = protectionEnabled;
			}
		}

		/// <summary>
		/// Does nothing when antispam is not installed, so both the settings setter and the flag
		/// setter can call it without checking first.
		/// </summary>
		private void SetAntispamProtectionEnabled(bool protectionEnabled)
		{
			if (AntispamFeatureInstalled)
			{
				_antispamSettings.ProtectionEnabled = protectionEnabled;
			}
		}
	}
}
