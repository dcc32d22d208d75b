// Stand-in for the maker's unpublished enterprise framework: only the members that this library,
// its example and its tests call, written from those callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using Enterprise.Configuration.Subsets.Updates;
using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc.Presentation;
using Enterprise.Ui.Mmc.Presentation.Navigation.ViewModel;

namespace Enterprise.Common
{
	public static class Guard
	{
		public static void CheckTrue(bool condition, Func<Exception> createException)
		{
			if (!condition)
			{
				throw createException();
			}
		}
	}
}

namespace Enterprise.Configuration
{
	public interface IConfigurationManager
	{
		void Modify<TSubset>(Action<TSubset> modify);
	}

	public sealed class ConfigurationManager : IConfigurationManager
	{
		private readonly object[] _subsets;

		public ConfigurationManager(params object[] subsets)
		{
			_subsets = subsets;
		}

		public void Modify<TSubset>(Action<TSubset> modify)
		{
			modify(_subsets.OfType<TSubset>().Single());
		}
	}
}

namespace Enterprise.Configuration.Validation
{
	public sealed class ValidationResult
	{
		public ValidationResult(IEnumerable<string> errors)
		{
			Errors = errors.ToList();
		}

		public IList<string> Errors { get; private set; }

		public bool IsValid
		{
			get
			{
				return Errors.Count == 0;
			}
		}
	}

	public interface ISubsetValidator
	{
		ValidationResult Validate(params object[] subsets);
	}

	/// <summary>
	/// Every text setting of every subset must be filled in.
	/// </summary>
	public sealed class RequiredTextValidator : ISubsetValidator
	{
		public ValidationResult Validate(params object[] subsets)
		{
			return new ValidationResult(
				from subset in subsets
				from property in subset.GetType().GetProperties()
				where property.PropertyType == typeof(string) && string.IsNullOrEmpty((string)property.GetValue(subset))
				select property.Name + " is empty");
		}
	}
}

namespace Enterprise.Ui.Mmc.Presentation
{
	public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Takes the name from the expression without running it, so the property may not be
		/// readable yet.
		/// </summary>
		protected void InvokePropertyChanged<T>(Expression<Func<T>> property)
		{
			RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);
		}

		/// <summary>
		/// An empty name tells the view that every property changed.
		/// </summary>
		protected void OnPropertiesChanged()
		{
			RaisePropertyChanged(string.Empty);
		}

		private void RaisePropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}

namespace Enterprise.Ui.Mmc.Presentation.Navigation.ViewModel
{
	public abstract class PageViewModel : NotifyPropertyChangedBase
	{
		public virtual ValidationResult ValidationInformation
		{
			get
			{
				return new ValidationResult(Enumerable.Empty<string>());
			}
		}
	}
}

namespace Enterprise.Ui.Mmc.Presentation.Commands
{
	public abstract class UnconditionalCommandBase : ICommand
	{
		// Never raised: the command can always execute.
		public event EventHandler CanExecuteChanged
		{
			add
			{
			}

			remove
			{
			}
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			Execute();
		}

		protected abstract void Execute();
	}
}

namespace Enterprise.Installation.PostInstallationWizard.ViewModel
{
	public abstract class AutoUpdatesViewModel<TSubset> : PageViewModel
		where TSubset : IUpdaterTaskSubset
	{
		private readonly Action _updateAction;
		private bool _isChecked;

		protected AutoUpdatesViewModel(Action updateAction)
		{
			_updateAction = updateAction;
		}

		public TSubset AntivirusSettings { get; set; }

		public bool IsChecked
		{
			get
			{
				return _isChecked;
			}

			set
			{
				_isChecked = value;
				ChangeUpdaterSettings();
				_updateAction();
				InvokePropertyChanged(() => IsChecked);
			}
		}

		protected virtual void ChangeUpdaterSettings()
		{
			AntivirusSettings.ScheduleType = IsChecked ? FrequentScheduleType.Period : FrequentScheduleType.Schedule;
		}
	}

	public abstract class KsnSettingsViewModelBase : PageViewModel
	{
		public abstract bool AgreeToKsnAgreementAndUseCloud { get; set; }
	}
}
