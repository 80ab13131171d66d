// Plays SimHub's part for the plugin: creates it, starts it, hands it a few telemetry frames of
// F1 2022 with the computed values of SimHub's other plugins, presses one button, and stops it.
using System;
using System.Threading;
using GameReaderCommon;
using SimHub.Plugins;
using User.VelreNex;

var pluginManager = new PluginManager();
// PluginManager is set before Init, and Settings is read only after Init, so the address printed
// is the one the plugin uses.
var plugin = new JALNONORPlugin { PluginManager = pluginManager };
plugin.Init(pluginManager);
Console.WriteLine("Sending to " + plugin.Settings.IpAddress + ":20777");

// The plugin reads these values by name from the property store; GetPropertyValue returns null for
// any name that is never set here.
pluginManager.SetPropertyValue("DataCorePlugin.Computed.Fuel_RemainingLaps", 12.5);
pluginManager.SetPropertyValue("DataCorePlugin.Computed.Fuel_LitersPerLap", 1.6);
pluginManager.SetPropertyValue("DataCorePlugin.Computed.Fuel_RemainingTime", TimeSpan.FromMinutes(18));
pluginManager.SetPropertyValue("PersistantTrackerPlugin.SessionBest", TimeSpan.FromSeconds(91.234));
pluginManager.SetPropertyValue("PersistantTrackerPlugin.DriverAhead_00_Gap", 1.2);
pluginManager.SetPropertyValue("PersistantTrackerPlugin.DriverBehind_00_Gap", 0.8);
pluginManager.SetPropertyValue("PersistantTrackerPlugin.SessionBestLiveDeltaSeconds", -0.15);
// The raw F1 values use the types the tests also use: a byte status, a float delta, and one byte
// for each damaged part.
pluginManager.SetPropertyValue("DataCorePlugin.GameRawData.PacketSessionData.m_safetyCarStatus", (byte)0);
pluginManager.SetPropertyValue("DataCorePlugin.GameRawData.PlayerLapData.m_safetyCarDelta", 0f);
foreach (var part in new[] { "m_frontLeftWingDamage", "m_frontRightWingDamage", "m_rearWingDamage", "m_engineDamage", "m_gearBoxDamage" })
	pluginManager.SetPropertyValue("DataCorePlugin.GameRawData.PlayerCarDamageData." + part, (byte)0);

StatusDataBase previous = null;
// Five frames. Traced: gear is 3 + i % 2, giving 3, 4, 3, 4, 3; speed goes 210 to 230 km/h; rpm
// goes 10500 to 11300; fuel goes 20 to 19.6.
for (int i = 0; i < 5; i++)
{
	var frame = new StatusDataBase
	{
		SessionTypeName = "Race", Gear = (3 + i % 2).ToString(), TemperatureUnit = "Celsius",
		SpeedKmh = 210 + i * 5, Rpms = 10500 + i * 200, MaxRpm = 13000, Throttle = 100, Brake = 0,
		WaterTemperature = 95, Fuel = 20 - i * 0.1, MaxFuel = 110, EngineMap = 1, BrakeBias = 56,
		CurrentLap = 7, Position = 4, CurrentLapTime = TimeSpan.FromSeconds(30 + i),
		LastLapTime = TimeSpan.FromSeconds(92.1), SessionTimeLeft = TimeSpan.FromMinutes(40),
		TyreTemperatureFrontLeftInner = 95, TyreTemperatureFrontRightInner = 96,
		TyreTemperatureRearLeftInner = 98, TyreTemperatureRearRightInner = 99,
		TyreTemperatureFrontLeft = 90, TyreTemperatureFrontRight = 91,
		TyreTemperatureRearLeft = 93, TyreTemperatureRearRight = 94,
		TyrePressureFrontLeft = 23.1, TyrePressureFrontRight = 23.1, TyrePressureRearLeft = 21.5, TyrePressureRearRight = 21.5,
		Flag_Green = 1
	};
	// On the first frame previous is null, so OldData is the same object as NewData; after that it
	// holds the frame sent before.
	var data = new GameData { GameRunning = true, GameName = "F12022", OldData = previous ?? frame, NewData = frame };
	plugin.DataUpdate(pluginManager, ref data);
	Console.WriteLine("Frame " + (i + 1) + " sent: " + frame.SpeedKmh + " km/h, gear " + frame.Gear);
	previous = frame;
	if (i == 2)
	{
		// TriggerAction looks the name up in the actions dictionary, so NextPage must already be
		// registered by Init; an unknown name throws KeyNotFoundException. The tests show a fired
		// button appears in the next packet only, which here is frame 4.
		pluginManager.TriggerAction("NextPage");
		Console.WriteLine("Button NextPage pressed");
	}
	// Paces the frames 100 ms apart rather than sending them all at once.
	Thread.Sleep(100);
}

plugin.End(pluginManager);
Console.WriteLine("Stopped; settings saved");
