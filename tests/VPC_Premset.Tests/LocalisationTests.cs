/*
 * Switches culture through StringTableManager and CurrentUICultureManager, checks that each raises
 * its change event exactly once, and checks where the new culture shows up. Each test restores the
 * earlier culture in finally, so later tests start from the culture they expect.
 */
using System.Globalization;
using de.belderio.Resources;
using de.belderio.Threading;
using Xunit;

namespace VPC_Premset.Tests
{
	public class LocalisationTests
	{
		[Fact]
		public void StringTableManagerSetsTheTableCultureAndTellsIt()
		{
			CultureInfo before = StringTableManager.Culture;
			int changes = 0;
			// An anonymous delegate without a parameter list fits the handler's signature and only
			// counts raises.
			StringTableManager.CultureChangedEventHandler handler = delegate { changes++; };
			StringTableManager.CultureChanged += handler;
			try
			{
				StringTableManager.Culture = new CultureInfo("de-DE");

				Assert.Equal(1, changes);
				Assert.Equal("de-DE", StringTable.Culture.Name);
				Assert.Equal("Red", StringTable.red);
				Assert.Equal("Restore", StringTable.Reset);
				Assert.Contains(StringTableManager.Cultures, culture => culture.Name == "en");
			}
			finally
			{
				StringTableManager.CultureChanged -= handler;
				// The handler is removed first, so restoring the culture does not bump changes
				// after the asserts.
				StringTableManager.Culture = before;
			}
		}

		[Fact]
		public void CurrentUICultureManagerSetsTheThreadCultureAndTellsIt()
		{
			CultureInfo before = CurrentUICultureManager.CurrentUICulture;
			int changes = 0;
			CurrentUICultureManager.CurrentUICultureChangedEventHandler handler = delegate { changes++; };
			CurrentUICultureManager.CurrentUICultureChanged += handler;
			try
			{
				CurrentUICultureManager.CurrentUICulture = new CultureInfo("fr-FR");

				Assert.Equal(1, changes);
				Assert.Equal("fr-FR", System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
				// After switching the thread to fr-FR, the table still answers "Statistics".
				Assert.Equal("Statistics", StringTable.Statistics);
			}
			finally
			{
				CurrentUICultureManager.CurrentUICultureChanged -= handler;
				CurrentUICultureManager.CurrentUICulture = before;
			}
		}
	}
}
