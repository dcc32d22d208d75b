// Stand-in for the product's unpublished settings types: each subset is an interface with only the
// members that this library reads or writes, and one plain class holding them in memory.
using System.Collections.Generic;
using Enterprise.Configuration.Subsets.Updates;

namespace Enterprise.Configuration.Subsets.Updates
{
	public enum FrequentScheduleType
	{
		Period,
		Schedule,
	}

	public enum PeriodType
	{
		Hour,
		Day,
		Week,
	}

	public sealed class PeriodicalSchedule
	{
		public PeriodType PeriodType { get; set; }

		public int TimesPerPeriod { get; set; }
	}

	public interface IUpdaterTaskSubset
	{
		PeriodicalSchedule PeriodicalSchedule { get; }

		FrequentScheduleType ScheduleType { get; set; }
	}

	public abstract class UpdaterTaskSubset : IUpdaterTaskSubset
	{
		public PeriodicalSchedule PeriodicalSchedule { get; private set; } = new PeriodicalSchedule();

		public FrequentScheduleType ScheduleType { get; set; }
	}
}

namespace Enterprise.Configuration.Subsets.Subsets
{
	public interface IRootPaneSubset
	{
		IList<string> Servers { get; }
	}

	public sealed class RootPaneSubset : IRootPaneSubset
	{
		public IList<string> Servers { get; private set; } = new List<string>();
	}

	public interface IAntivirusUpdaterTaskSubset2 : IUpdaterTaskSubset
	{
	}

	public sealed class AntivirusUpdaterTaskSubset2 : UpdaterTaskSubset, IAntivirusUpdaterTaskSubset2
	{
	}
}

namespace Enterprise.Configuration.Subsets.Ksn
{
	public enum KsnCloudType
	{
		NotParticipate,
		KslDataAndStatistics,
	}

	public interface IKsnCloudSettingsSubset4
	{
		KsnCloudType KsnCloudType { get; set; }
	}

	public sealed class KsnCloudSettingsSubset4 : IKsnCloudSettingsSubset4
	{
		public KsnCloudType KsnCloudType { get; set; }
	}
}

namespace Configuration.SecurityForExchange.Antivirus
{
	public interface ITransportAntivirusGeneralSettings
	{
		bool ProtectionEnabled { get; set; }
	}

	public sealed class TransportAntivirusGeneralSettings : ITransportAntivirusGeneralSettings
	{
		public bool ProtectionEnabled { get; set; }
	}

	public interface IVsapiScanningSettings2
	{
		bool Enabled { get; set; }
	}

	public sealed class VsapiScanningSettings2 : IVsapiScanningSettings2
	{
		public bool Enabled { get; set; }
	}

	public interface ICommonAntivirusSettings2
	{
		bool UseCloud { get; set; }
	}

	public sealed class CommonAntivirusSettings2 : ICommonAntivirusSettings2
	{
		public bool UseCloud { get; set; }
	}
}

namespace Configuration.SecurityForExchange.Antispam.BusinessRules
{
	public interface IAntispamGeneralSettings
	{
		bool ProtectionEnabled { get; set; }
	}

	public sealed class AntispamGeneralSettings : IAntispamGeneralSettings
	{
		public bool ProtectionEnabled { get; set; }
	}

	public interface IAntispamAdvancedSettings2
	{
		bool UseCloud { get; set; }
	}

	public sealed class AntispamAdvancedSettings2 : IAntispamAdvancedSettings2
	{
		public bool UseCloud { get; set; }
	}
}

namespace Configuration.SecurityForExchange.Antispam.Engine
{
	public interface IMoebiusSettings
	{
		bool IsMoebiusEnabled { get; set; }
	}

	public sealed class MoebiusSettings : IMoebiusSettings
	{
		public bool IsMoebiusEnabled { get; set; }
	}
}

namespace Configuration.SecurityForExchange.Ksn
{
	public interface IContentReputationSettings
	{
		bool IsContentReputationEnabled { get; set; }
	}

	public sealed class ContentReputationSettings : IContentReputationSettings
	{
		public bool IsContentReputationEnabled { get; set; }
	}
}

namespace Configuration.SecurityForExchange.Updates
{
	public interface IAntispamUpdaterTaskSubset : IUpdaterTaskSubset
	{
	}

	public sealed class AntispamUpdaterTaskSubset : UpdaterTaskSubset, IAntispamUpdaterTaskSubset
	{
	}
}
