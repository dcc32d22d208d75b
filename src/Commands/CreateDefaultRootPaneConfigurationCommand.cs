/*
 * Executing the command rewrites the root pane configuration subset so that its server list holds
 * exactly one entry, "localhost", and any servers listed before are dropped.
 */
using Enterprise.Configuration;
using Enterprise.Configuration.Subsets.Subsets;
using Enterprise.Ui.Mmc.Presentation.Commands;

namespace PostInstallationWizard.Ui.Commands
{
	public sealed class CreateDefaultRootPaneConfigurationCommand : UnconditionalCommandBase
	{
		private readonly IConfigurationManager _configurationManager;

		public CreateDefaultRootPaneConfigurationCommand(IConfigurationManager configurationManager)
		{
			_configurationManager = configurationManager;
		}

		protected override void Execute()
		{
			_configurationManager.Modify<IRootPaneSubset>(subset =>
			{
				// Clearing first makes the result independent of earlier contents, so running the
				// command twice still leaves a single entry.
				subset.Servers.Clear();
				subset.Servers.Add("localhost");
			});
		}
	}
}
