/*
 * Checks the default console setup command, which must leave the root pane listing only localhost,
 * and the factory that picks update commands from the installed features.
 */
using System.Linq;
using System.Windows.Input;
using Enterprise.Configuration;
using Enterprise.Configuration.Subsets.Subsets;
using PostInstallationWizard.Ui.Commands;
using Xunit;

namespace PostInstallationWizard.Ui.Tests
{
	public sealed class CommandTests
	{
		/// <summary>
		/// An empty command; the theory tells its two instances apart by reference alone.
		/// </summary>
		private sealed class UpdateCommand : Enterprise.Ui.Mmc.Presentation.Commands.UnconditionalCommandBase
		{
			protected override void Execute()
			{
			}
		}

		[Fact]
		public void DefaultRootPaneKeepsOnlyLocalhost()
		{
			var rootPane = new RootPaneSubset();
			rootPane.Servers.Add("mail01");
			rootPane.Servers.Add("mail02");
			ICommand command = new CreateDefaultRootPaneConfigurationCommand(new ConfigurationManager(rootPane));

			command.Execute(null);

			Assert.Equal(new[] { "localhost" }, rootPane.Servers);
		}

		/// <summary>
		/// Either antivirus feature, alone or both together, yields one antivirus command, listed
		/// ahead of antispam. AdminConsole and Dlp yield none.
		/// </summary>
		[Theory]
		[InlineData("AntivirusTransport", "antivirus")]
		[InlineData("AntivirusEws,Antispam", "antivirus,antispam")]
		[InlineData("AntivirusTransport,AntivirusEws", "antivirus")]
		[InlineData("AdminConsole,Dlp", "")]
		public void UpdateCommandsFollowInstalledFeatures(string installed, string expected)
		{
			var antivirus = new UpdateCommand();
			var antispam = new UpdateCommand();
			var features = installed.Split(',').Select(System.Enum.Parse<Features>).ToArray();
			var factory = new UpdateCommandListFactory(features, antivirus, antispam);

			var names = factory.CreateCommandList().Select(command => command == antivirus ? "antivirus" : "antispam");

			Assert.Equal(expected, string.Join(",", names));
			// Repeated calls must return the same list object.
			Assert.Same(factory.CreateCommandList(), factory.CreateCommandList());
		}
	}
}
