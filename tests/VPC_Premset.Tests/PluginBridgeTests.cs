/*
 * Registers a plug-in UserControl with DynamicAssemblyCaller and calls its methods by interface
 * name and method name. It checks the result and the error texts, which are returned as
 * one-element string arrays rather than thrown.
 */
using System.Windows.Forms;
using de.belderio.AFS2;
using de.belderio.HORST;
using Xunit;

namespace VPC_Premset.Tests
{
	// A plug-in user control as a host hands it in: its designer names it after its class.
	public class TestPluginControl : UserControl, IHorstDynamicUserCtrl
	{
		public TestPluginControl() { Name = "TestPluginControl"; }

		/// <summary>
		/// Execute's argument array fills the parameters in order, so "4" + "2" gives the single
		/// element "42".
		/// </summary>
		public string[] Join(string first, string second) { return new string[] { first + second }; }

		public string UserControlName { get { return "Test plug-in"; } }
		public string TabPageName { get { return "Test"; } }
		public string MenuItemName { get { return "Test"; } }
		/// <summary>
		/// Execute looks the plug-in up by this name; "testplugin" reaches it as well, so case does
		/// not matter.
		/// </summary>
		public string PythonInterfaceName { get { return "TestPlugin"; } }
		public bool UseStatisticData { get { return false; } }
		public bool UseCameraSpecificControlling { get { return false; } }
		public bool UseLiveImage { get { return false; } }
		public bool UseMainFormInterface { get { return false; } }
		/// <summary>
		/// Interface hooks that this test never sets.
		/// </summary>
		public IAfs2 Afs2Interface { get; set; }
		public ILiveForm LiveFormInterface { get; set; }
		public IMeasurementForm MeasurementFormInterface { get; set; }
		public IMeasurementForm[] MeasurementFormInterfaceCollection { get; set; }
		public IHorstMainForm MainFormInterface { get; set; }
	}

	public class PluginBridgeTests
	{
		[Fact]
		public void ExecuteCallsThePluginMethodByInterfaceAndFunctionName()
		{
			DynamicAssemblyCaller caller = new DynamicAssemblyCaller();
			TestPluginControl plugin = new TestPluginControl();
			caller.AdditionalHorstUserControls.Add(new AdditionalHorstUserControl(typeof(TestPluginControl).Assembly, plugin));

			Assert.Equal(new string[] { "42" }, caller.Execute("testplugin", "Join", new string[] { "4", "2" }));
			// A known plug-in without the named method yields the text "Method Leave not found".
			Assert.Equal(new string[] { "Method Leave not found" }, caller.Execute("TestPlugin", "Leave", new string[] { "4", "2" }));
			// An unknown interface name yields "No class object".
			Assert.Equal(new string[] { "No class object" }, caller.Execute("OtherPlugin", "Join", new string[] { "4", "2" }));
		}
	}
}
