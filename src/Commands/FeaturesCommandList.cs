/*
 * Declares the features that can be installed and builds, once at construction, the list of update
 * commands that fits the installed features. CreateCommandList returns that same list on every
 * call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace PostInstallationWizard.Ui.Commands
{
	public enum Features
	{
		Antispam,
		AntivirusEws,
		AntivirusTransport,
		AdminConsole,
		Dlp,
	}

	public sealed class UpdateCommandListFactory
	{
		private readonly IList<ICommand> _commands = new List<ICommand>();

		public UpdateCommandListFactory(Features[] installedFeatures, ICommand antivirusUpdateCommand, ICommand antispamUpdateCommand)
		{
			// Either antivirus component needs the one antivirus update command, and it is added
			// at most once. For example, with both AntivirusTransport and AntivirusEws installed
			// the list still has one antivirus entry, placed before any antispam entry.
			if (installedFeatures.Contains(Features.AntivirusTransport) ||
				installedFeatures.Contains(Features.AntivirusEws))
			{
				_commands.Add(antivirusUpdateCommand);
			}
			
			if (installedFeatures.Contains(Features.Antispam))
			{
				_commands.Add(antispamUpdateCommand);
			}
		}

		public IEnumerable<ICommand> CreateCommandList()
		{
			return _commands;
		}
	}
}
