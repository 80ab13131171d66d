// Stand-in for SimHub's game data types (namespace GameReaderCommon): one telemetry frame as the host
// hands it to a plugin, with only the members the plugin reads, typed as its casts read them.
using System;

namespace GameReaderCommon
{
	public class GameData
	{
		public bool GameRunning { get; set; }
		public string GameName { get; set; }
		public StatusDataBase OldData { get; set; }
		public StatusDataBase NewData { get; set; }
	}

	public class StatusDataBase
	{
		public string SessionTypeName { get; set; }
		public string Gear { get; set; }
		public string TemperatureUnit { get; set; }

		public double SpeedKmh { get; set; }
		public double Rpms { get; set; }
		public double MaxRpm { get; set; }
		public double WaterTemperature { get; set; }
		public double CarSettings_RPMShiftLight2 { get; set; }
		public double Throttle { get; set; }
		public double Brake { get; set; }
		public double Fuel { get; set; }
		public double MaxFuel { get; set; }
		public double BrakeBias { get; set; }
		public double ERSStored { get; set; }
		public double CarDamage1 { get; set; }
		public double CarDamage2 { get; set; }

		public int DRSEnabled { get; set; }
		public int DRSAvailable { get; set; }
		public int EngineMap { get; set; }
		public int ABSLevel { get; set; }
		public int TCLevel { get; set; }
		public int CurrentLap { get; set; }
		public int Position { get; set; }
		public int IsInPit { get; set; }
		public int PitLimiterOn { get; set; }
		public int CarSettings_FuelAlertActive { get; set; }
		public int CarSettings_RPMRedLineReached { get; set; }
		public int Flag_Green { get; set; }
		public int Flag_Blue { get; set; }
		public int Flag_Yellow { get; set; }
		public int Flag_Orange { get; set; }
		public int Flag_Black { get; set; }

		public TimeSpan SessionTimeLeft { get; set; }
		public TimeSpan CurrentLapTime { get; set; }
		public TimeSpan LastLapTime { get; set; }
		public TimeSpan LastSectorTime { get; set; }
		public TimeSpan? Sector1Time { get; set; }
		public TimeSpan? Sector2Time { get; set; }

		public double TyreTemperatureFrontLeft { get; set; }
		public double TyreTemperatureFrontRight { get; set; }
		public double TyreTemperatureRearLeft { get; set; }
		public double TyreTemperatureRearRight { get; set; }
		public double TyreTemperatureFrontLeftMiddle { get; set; }
		public double TyreTemperatureFrontRightMiddle { get; set; }
		public double TyreTemperatureRearLeftMiddle { get; set; }
		public double TyreTemperatureRearRightMiddle { get; set; }
		public double TyreTemperatureFrontLeftInner { get; set; }
		public double TyreTemperatureFrontRightInner { get; set; }
		public double TyreTemperatureRearLeftInner { get; set; }
		public double TyreTemperatureRearRightInner { get; set; }
		public double BrakeTemperatureFrontLeft { get; set; }
		public double BrakeTemperatureFrontRight { get; set; }
		public double BrakeTemperatureRearLeft { get; set; }
		public double BrakeTemperatureRearRight { get; set; }
		public double TyrePressureFrontLeft { get; set; }
		public double TyrePressureFrontRight { get; set; }
		public double TyrePressureRearLeft { get; set; }
		public double TyrePressureRearRight { get; set; }
		public double TyreWearFrontLeft { get; set; }
		public double TyreWearFrontRight { get; set; }
		public double TyreWearRearLeft { get; set; }
		public double TyreWearRearRight { get; set; }
	}
}
