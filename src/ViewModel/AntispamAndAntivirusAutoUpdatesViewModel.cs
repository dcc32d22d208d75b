/*
 * Extends the generic antivirus auto-update view model with antispam update settings. The antispam
 * schedule is overwritten from DefaultAntispamUpdateSchedule, and its schedule type is set from
 * IsChecked, in two cases: when a new antispam subset is assigned and when ChangeUpdaterSettings
 * runs. DefaultAntispamUpdateSchedule must therefore be set before AntispamSettings, and both must
 * be set before ChangeUpdaterSettings runs, or ChangeAntispamSettings dereferences null.
 */
using System;
using System.Collections.Generic;
using Enterprise.Common;
using Enterprise.Configuration;
using Enterprise.Configuration.Subsets.Subsets;
using Enterprise.Configuration.Subsets.Updates;
using Enterprise.Installation;
using Enterprise.Installation.PostInstallationWizard.ViewModel;
using Configuration.SecurityForExchange.Antivirus;
using Configuration.SecurityForExchange.Updates;
using PostInstallationWizard.Ui.Commands;

namespace PostInstallationWizard.Ui.ViewModel
{
	public sealed class AntispamAndAntivirusAutoUpdatesViewModel : AutoUpdatesViewModel<IAntivirusUpdaterTaskSubset2>
	{
		private IAntispamUpdaterTaskSubset _antispamSettings;

		public AntispamAndAntivirusAutoUpdatesViewModel(Action updateAction)
			: base(updateAction)
		{
		}

		/// <summary>
		/// The property names are given as plain strings, so renaming AntispamSettings means
		/// changing this list as well.
		/// </summary>
		public IEnumerable<string> PersistedProperties
		{
			get
			{
				yield return "AntispamSettings";
				yield return "AntivirusSettings";
			}
		}

		public IAntispamUpdaterTaskSubset AntispamSettings
		{
			get
			{
				return _antispamSettings;
			}

			set
			{
				_antispamSettings = value;
				ChangeAntispamSettings();
			}
		}

		public IAntispamUpdaterTaskSubset DefaultAntispamUpdateSchedule { get; set; }

		protected override void ChangeUpdaterSettings()
		{
			// The base work runs first, and the antispam settings are then brought in line with
			// the same IsChecked state.
			base.ChangeUpdaterSettings();
			ChangeAntispamSettings();
		}

		private void ChangeAntispamSettings()
		{
			AntispamSettings.PeriodicalSchedule.PeriodType = DefaultAntispamUpdateSchedule.PeriodicalSchedule.PeriodType;
			AntispamSettings.PeriodicalSchedule.TimesPerPeriod = DefaultAntispamUpdateSchedule.PeriodicalSchedule.TimesPerPeriod;
			// When IsChecked is true, updates run periodically using the period values copied
			// above; when it is false, the subset falls back to the schedule-based type.
			AntispamSettings.ScheduleType = IsChecked ? FrequentScheduleType.Period : FrequentScheduleType.Schedule;
		}
	}
}
