/*
 * Drives the plugin the way the host does and checks each UDP packet it sends to port 20777,
 * reading fields at fixed byte offsets with BitConverter. Every test gets a new class instance:
 * field setup binds the listener and the constructor starts the plugin, then Dispose ends the
 * plugin and frees the port. Each Send runs one DataUpdate and blocks on Receive for one packet,
 * so a frame the plugin fails to send ends in a timeout. Only the address test builds a second
 * listener and restarts the plugin.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using GameReaderCommon;
using SimHub.Plugins;
using User.VelreNex;
using Xunit;

// All tests listen on port 20777, so they stay in this one class: xunit runs them one after another.
public class PluginTests : IDisposable
{
	private readonly PluginManager pluginManager = new PluginManager();
	/// <summary>
	/// Bound when the field is initialised, before the constructor starts the plugin, so the socket
	/// is listening before the first packet is sent.
	/// </summary>
	private readonly UdpClient display = Listen("127.0.0.1");
	/// <summary>
	/// Not readonly because the address test replaces the instance with a restarted one, and
	/// Dispose must end whichever instance is current.
	/// </summary>
	private JALNONORPlugin plugin;

	public PluginTests()
	{
		plugin = Start();
	}

	public void Dispose()
	{
		plugin.End(pluginManager);
		display.Dispose();
	}

	private static UdpClient Listen(string address)
	{
		var client = new UdpClient(new IPEndPoint(IPAddress.Parse(address), 20777));
		// After 2000 ms with no packet, Receive throws a SocketException, so a frame that is never
		// sent fails the test instead of hanging it.
		client.Client.ReceiveTimeout = 2000;
		return client;
	}

	// As SimHub starts a plugin
	private JALNONORPlugin Start()
	{
		// PluginManager is assigned before Init, in the same order that example/Program.cs uses.
		var started = new JALNONORPlugin { PluginManager = pluginManager };
		started.Init(pluginManager);
		return started;
	}

	private static StatusDataBase Frame()
	{
		return new StatusDataBase { SessionTypeName = "Race", Gear = "N", TemperatureUnit = "Celsius" };
	}

	private byte[] Send(StatusDataBase frame, string game = "AssettoCorsa", UdpClient listener = null)
	{
		// OldData and NewData are the same object, so the plugin sees no change between the
		// previous frame and the current one.
		var data = new GameData { GameRunning = true, GameName = game, OldData = frame, NewData = frame };
		plugin.DataUpdate(pluginManager, ref data);
		IPEndPoint from = null;
		return (listener ?? display).Receive(ref from);
	}

	[Fact]
	public void FrameIsSentAsOnePacketOnlyWhileAGameRuns()
	{
		pluginManager.SetPropertyValue("DataCorePlugin.Computed.Fuel_RemainingLaps", 7.5);
		pluginManager.SetPropertyValue("PersistantTrackerPlugin.SessionBest", TimeSpan.FromSeconds(90.5));
		pluginManager.SetPropertyValue("DataCorePlugin.Computed.Fuel_RemainingTime", TimeSpan.FromSeconds(600));
		// With GameRunning false, nothing should be sent, because the next Receive must return the
		// 250 km/h frame; any packet sent here would be received first and fail the checks below.
		var idle = new GameData { GameRunning = false, GameName = "AssettoCorsa", OldData = Frame(), NewData = Frame() };
		plugin.DataUpdate(pluginManager, ref idle);
		var frame = Frame();
		frame.SpeedKmh = 250; frame.Rpms = 11000; frame.Gear = "6"; frame.Throttle = 50; frame.MaxRpm = 12000;
		frame.Fuel = 42; frame.MaxFuel = 110; frame.TemperatureUnit = "Fahrenheit";
		frame.TyreTemperatureRearLeft = 88; frame.TyreTemperatureRearLeftMiddle = 91; frame.BrakeTemperatureFrontRight = 420;
		frame.TyrePressureFrontRight = 26.5; frame.TyreWearRearRight = 30;

		var p = Send(frame);

		// Traced values: throttle 50 arrives as 0.5f, Fahrenheit as 'F' at 172, and tyre wear 30
		// as 70 (100 − 30) in the wear byte of wheel index 1, rear right.
		Assert.Equal(178, p.Length);
		Assert.Equal(21320, BitConverter.ToUInt16(p, 0));
		Assert.Equal(220916u, BitConverter.ToUInt32(p, 2));
		Assert.Equal(250, BitConverter.ToUInt16(p, 7));
		Assert.Equal(11000, BitConverter.ToUInt16(p, 9));
		// Gear "6" becomes signed byte 6; the theory below shows "N" giving 0 and "R" giving −1.
		Assert.Equal(6, (sbyte)p[11]);
		Assert.Equal(0.5f, BitConverter.ToSingle(p, 15));
		Assert.Equal(7.5f, BitConverter.ToSingle(p, 28));
		Assert.Equal(42f, BitConverter.ToSingle(p, 32));
		Assert.Equal(90.5f, BitConverter.ToSingle(p, 75));
		// A remaining time of 600 s arrives as whole seconds in a ushort.
		Assert.Equal(600, BitConverter.ToUInt16(p, 111));
		Assert.Equal(12000, BitConverter.ToUInt16(p, 120));
		// The wheel arrays start at 122 (temperature, 2 bytes each), 138 (brakes, 2), 146
		// (pressure, 4) and 162 (wear, 1). Index 0 is rear left, 1 rear right and 3 front right;
		// the middle temperature row starts at 130.
		Assert.Equal(88, BitConverter.ToUInt16(p, 122));
		Assert.Equal(91, BitConverter.ToUInt16(p, 130));
		Assert.Equal(420, BitConverter.ToUInt16(p, 138 + 3 * 2));
		Assert.Equal(26.5f, BitConverter.ToSingle(p, 146 + 3 * 4));
		Assert.Equal(70, p[162 + 1]);
		Assert.Equal(110f, BitConverter.ToSingle(p, 166));
		Assert.Equal((byte)'F', p[172]);
	}

	/// <summary>
	/// Session byte: Practice 1 gives 1, Hotlap and Time Trial give 12, Qualifying 5, Warmup 8 and
	/// Race 10. Flag byte: Green beats Yellow (1), Blue beats Yellow (2), Yellow alone gives 3,
	/// Black and Orange both give 4, and no flag gives 0.
	/// </summary>
	[Theory]
	[InlineData("Practice 1", "N", "Green,Yellow", 1, 0, 1)]
	[InlineData("Hotlap", "R", "Blue,Yellow", 12, -1, 2)]
	[InlineData("Time Trial", "5", "Yellow", 12, 5, 3)]
	[InlineData("Qualifying", "2", "Black", 5, 2, 4)]
	[InlineData("Warmup", "1", "Orange", 8, 1, 4)]
	[InlineData("Race", "3", "", 10, 3, 0)]
	public void SessionGearAndFlagRules(string session, string gear, string flags, byte sessionType, sbyte gearByte, sbyte flag)
	{
		var frame = Frame();
		frame.SessionTypeName = session;
		frame.Gear = gear;
		// RemoveEmptyEntries makes "" set no flag; each listed name sets its Flag_ property to 1
		// by reflection.
		foreach (var name in flags.Split(',', StringSplitOptions.RemoveEmptyEntries))
			typeof(StatusDataBase).GetProperty("Flag_" + name).SetValue(frame, 1);

		var p = Send(frame);

		Assert.Equal(sessionType, p[6]);
		Assert.Equal(gearByte, (sbyte)p[11]);
		Assert.Equal(flag, (sbyte)p[58]);
	}

	[Fact]
	public void F1TakesSafetyCarDamageAndInnerTyreTemperaturesFromRawData()
	{
		const string raw = "DataCorePlugin.GameRawData.";
		pluginManager.SetPropertyValue(raw + "PacketSessionData.m_safetyCarStatus", (byte)2);
		pluginManager.SetPropertyValue(raw + "PlayerLapData.m_safetyCarDelta", -1.25f);
		var parts = new[] { "m_frontLeftWingDamage", "m_frontRightWingDamage", "m_rearWingDamage", "m_engineDamage", "m_gearBoxDamage" };
		for (int i = 0; i < parts.Length; i++)
			pluginManager.SetPropertyValue(raw + "PlayerCarDamageData." + parts[i], (byte)(10 + i));
		var frame = Frame();
		frame.TyreTemperatureRearLeftInner = 101; frame.TyreTemperatureFrontRightInner = 104;
		frame.TyreTemperatureRearLeft = 95; frame.TyreTemperatureRearLeftMiddle = 80;

		// Game "F12021" takes its damage bytes (60..64, in the order of parts) and its safety car
		// status and delta (173, 174) from the raw properties above. Inner temperatures fill the
		// row at 122, and the plain temperature fills the row at 130, so a middle value of 80 is
		// not used.
		var p = Send(frame, "F12021");

		Assert.Equal(new byte[] { 10, 11, 12, 13, 14 }, p[60..65]);
		Assert.Equal(2, p[173]);
		Assert.Equal(-1.25f, BitConverter.ToSingle(p, 174));
		Assert.Equal(101, BitConverter.ToUInt16(p, 122));
		Assert.Equal(104, BitConverter.ToUInt16(p, 122 + 3 * 2));
		Assert.Equal(95, BitConverter.ToUInt16(p, 130));
	}

	[Fact]
	public void AssettoCorsaDamageAndRFactor2SafetyCar()
	{
		var frame = Frame();
		frame.CarDamage1 = 20; frame.CarDamage2 = 35;
		// For this game, CarDamage1 fills both bytes 60 and 61 and CarDamage2 fills byte 62.
		Assert.Equal(new byte[] { 20, 20, 35 }, Send(frame, "AssettoCorsaCompetizione")[60..63]);

		pluginManager.SetPropertyValue("DataCorePlugin.GameRawData.rules.mTrackRules.mSafetyCarActive", (byte)1);
		// For RFactor2, byte 173 comes from the raw rules property set just above.
		Assert.Equal(1, Send(Frame(), "RFactor2")[173]);
	}

	[Fact]
	public void FiredButtonsAreInTheNextPacketOnly()
	{
		foreach (var action in new[] { "NextPage", "EnterSetup", "Page1", "Page2", "Page3" })
			pluginManager.TriggerAction(action);

		// The five actions together set the low five bits, 0x1F; the second packet reads 0, so the
		// bits are cleared once they have been sent.
		Assert.Equal(0x1Fu, BitConverter.ToUInt32(Send(Frame()), 23));
		Assert.Equal(0u, BitConverter.ToUInt32(Send(Frame()), 23));
	}

	[Fact]
	public void AppliedAddressIsSavedAndUsedAfterRestart()
	{
		using var other = Listen("127.0.0.2");
		try
		{
			// As the settings screen's Apply does
			plugin.Settings.IpAddress = "127.0.0.2";
			// A parseable address returns true, and from then on the current instance sends to it.
			Assert.True(plugin.InitUDPEndpoint());
			plugin.SaveCommonSettings("GeneralSettings", plugin.Settings);
			plugin.End(pluginManager);

			plugin = Start();

			Assert.Equal(178, Send(Frame(), listener: other).Length);
		}
		finally
		{
			// Resets only the in-memory address of the instance that is current, which after Start
			// is the restarted one.
			plugin.Settings.IpAddress = "127.0.0.1";
		}
	}

	[Theory]
	[InlineData("")]
	[InlineData("display.local")]
	public void InvalidAddressIsRefusedAndLogged(string address)
	{
		// Console output is captured because the logging class writes its lines to the console,
		// prefixed with "ERROR ".
		var stdout = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try
		{
			plugin.Settings.IpAddress = address;
			// Both an empty string and a host name are refused, because the address must parse as
			// an IP address.
			Assert.False(plugin.InitUDPEndpoint());
			Assert.Contains("ERROR Invalid IP address entered:" + address + "; ", log.ToString());
		}
		finally
		{
			Console.SetOut(stdout);
			plugin.Settings.IpAddress = "127.0.0.1";
		}
	}
}
