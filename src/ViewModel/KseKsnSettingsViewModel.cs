/*
 * Fans a single cloud-participation boolean out to four settings objects. Reading
 * AgreeToKsnAgreementAndUseCloud looks only at the cloud subset's type. Writing it sets that type,
 * the UseCloud flags of the antispam and antivirus settings, and content reputation. Each settings
 * setter except ContentReputationSettings raises change notification for the combined flag, so the
 * view re-reads it whenever a new object arrives.
 */
using Enterprise.Configuration.Subsets.Ksn;
using Enterprise.Installation.PostInstallationWizard.ViewModel;
using Configuration.SecurityForExchange.Antispam.BusinessRules;
using Configuration.SecurityForExchange.Antivirus;
using Configuration.SecurityForExchange.Ksn;

namespace PostInstallationWizard.Ui.ViewModel
{
	public sealed class KseKsnSettingsViewModel : KsnSettingsViewModelBase
	{
		private IAntispamAdvancedSettings2 _antispamAdvancedSettings;
		private ICommonAntivirusSettings2 _commonAntivirusSettings;
		private IKsnCloudSettingsSubset4 _ksnCloudSettingsSubset;

		public IAntispamAdvancedSettings2 AntispamAdvancedSettings
		{
			get
			{
				return _antispamAdvancedSettings;
			}

			set
			{
				_antispamAdvancedSettings = value;
				InvokePropertyChanged(() => AgreeToKsnAgreementAndUseCloud);
			}
		}

		public ICommonAntivirusSettings2 CommonAntivirusSettings
		{
			get
			{
				return _commonAntivirusSettings;
			}

			set
			{
				_commonAntivirusSettings = value;
				InvokePropertyChanged(() => AgreeToKsnAgreementAndUseCloud);
			}
		}

		public IContentReputationSettings ContentReputationSettings { get; set; }

		public IKsnCloudSettingsSubset4 KsnCloudSettingsSubset
		{
			get { return _ksnCloudSettingsSubset; }
			
			set
			{
				_ksnCloudSettingsSubset = value;
				InvokePropertyChanged(() => AgreeToKsnAgreementAndUseCloud);
			}
		}

		public override bool AgreeToKsnAgreementAndUseCloud
		{
			get
			{
				// Only KslDataAndStatistics counts as agreement, so any other cloud type reads as
				// false even if the UseCloud flags elsewhere are true.
				return KsnCloudSettingsSubset.KsnCloudType == KsnCloudType.KslDataAndStatistics;
			}

			set
			{
				// Writing false stores NotParticipate, which discards any other cloud type held
				// before. All four settings objects must already be assigned, or the writes below
				// dereference null.
				KsnCloudSettingsSubset.KsnCloudType = value ? KsnCloudType.KslDataAndStatistics : KsnCloudType.NotParticipate;
				_antispamAdvancedSettings.UseCloud = value;
				_commonAntivirusSettings.UseCloud = value;
				ContentReputationSettings.IsContentReputationEnabled = value;
				InvokePropertyChanged(() => AgreeToKsnAgreementAndUseCloud);
			}
		}
	}
}
