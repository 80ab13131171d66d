/*
 * Streams live telemetry from SimHub to a display over UDP, sending one fixed-layout binary
 * datagram per data update. Init reads the saved target address, opens the socket, resolves the
 * endpoint, fills the packet with defaults and allocates an unmanaged buffer sized to the packet.
 * All of these must happen before the first DataUpdate, which relies on each of them. Each
 * DataUpdate overwrites the shared packet struct from SimHub game data and computed properties,
 * adds raw values for some game names, marshals the struct into the buffer and sends it.
 * Registered actions set bits in the packet's button field between sends, and End frees the
 * unmanaged memory and saves the settings.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Net;
using System.Net.Sockets;
using GameReaderCommon;
using SimHub.Plugins;
using User.VelreNex.Properties;

namespace User.VelreNex
{
    /// <summary>
    /// Sequential layout with Pack = 1 marshals the fields in declaration order with no padding, so
    /// the datagram bytes are exactly this field list. Adding, removing, reordering or retyping a
    /// field changes the wire format that the receiver must parse.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct UdpPacket
	{
		/// <summary>
		/// Only InitUdpPacket sets this field and PacketVersion; DataUpdate never writes them.
		/// </summary>
		public ushort PacketFormat;
		public uint   PacketVersion;
		public byte   SessionType;
		public ushort Speed;
		public ushort EngineRpm;
		/// <summary>
		/// Sent as 0 for neutral, -1 for reverse, and otherwise the forward gear number.
		/// </summary>
		public sbyte  Gear; 
		
		public ushort EngineTemp;
		public byte   RevLight;
		public float  Throttle;
		public float  Brake;
		public uint   ButtonsPressed;
		public byte   DrsEnabled;
		
		public float  FuelRemainingLaps;
		public float  FuelInTank;
		public byte   FuelMix;
		public float  BrakeBalance;
		public float  ErsStoreEnergy;
		
		/// <summary>
		/// This field and the three ERS fields after it, like SessionTimeMinutes and TyreCompund,
		/// are set only by InitUdpPacket, so every datagram carries their initial values.
		/// </summary>
		public byte	  ErsDeployMode;
		public float  ErsHarvestedMGUK;
		public float  ErsHarvestedMGUH;
		public float  ErsDeployed;
		
		public sbyte  VehicleFlags;
		public byte   DrsAllowed;
		
		/// <summary>
		/// The damage bytes are written only in the game-specific switch in DataUpdate. For other
		/// game names they keep their initial zero.
		/// </summary>
		public byte   WingDamageLeft;
		public byte   WingDamageRight;
		public byte   WingDamageRear;
		public byte   EngineDamage;
		public byte   GearboxDamage;
		
		public byte   TyreCompund;
		public byte   AntilockBrakeSystem;
		public byte   TractionControl;
		
		public ushort SessionTimeLeft;
		public float  CurrentLapTime;
		public byte   CurrentLapNum;
		public float  BestLapTime;
		public float  LastLapTime;
		public byte   CarPosition;
		public byte   PitStatus;
		
		public float  Sector1Time;
		public float  Sector2Time;
		public ushort RealTimeMinutes;
		public float  LastSectorTime;
		
		public float  DeltaAhead;
		public float  DeltaBehind;
		public float  Delta;
		
		public ushort FuelTimeSeconds;
		public float  AvgConsumption;
		public ushort SessionTimeMinutes;
		public byte   FuelAlert;
		public ushort MaxRPM;

		/// <summary>
		/// ByValArray with SizeConst 4 marshals each array inline as four elements. DataUpdate uses
		/// index 0 for rear left, 1 for rear right, 2 for front left and 3 for front right. The
		/// arrays must already be allocated, as InitUdpPacket does, before DataUpdate writes into
		/// them.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public ushort[] TyresInnerTemp;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public ushort[] TyresSurfaceTemp;
		
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public ushort[] BrakeTemp;
		
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public float[] TyresPressure;
		
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public byte[] TyresWear;
		public float  FuelCapacity;
		
		public byte   RedlineIsReached;
		public byte   PitLimiterOn;
		/// <summary>
		/// With StructLayout's default ANSI character set, this char is marshaled as a single byte.
		/// </summary>
		public char   TempUnit;
		public byte   SafetyCarStatus;
		public float  SafetyCarDelta;

	}

    [PluginDescription("JALNONOR Studios Display")]
    [PluginAuthor("JALNONOR Studios")]
    [PluginName("JALNONOR Studios Display")]
    public class JALNONORPlugin : IPlugin, IDataPlugin, IWPFSettings
    {
        /// <summary>
        /// Created once in Init and reused for every send. endPoint is replaced whenever
        /// InitUDPEndpoint parses a new address.
        /// </summary>
        private Socket udpSocket;
        private IPAddress serverAddr;
        private IPEndPoint endPoint;
        
        /// <summary>
        /// A mutable struct field that DataUpdate and the action delegates modify in place. Its
        /// array fields are allocated once and refilled on every update.
        /// </summary>
        private UdpPacket packet;
        private byte[] buffer;
        /// <summary>
        /// Unmanaged memory sized to Marshal.SizeOf(packet) in Init. The plugin owns it, and End
        /// frees it.
        /// </summary>
        private IntPtr memPtr;

        public JALNONORPluginSettings Settings;
        public PluginManager PluginManager { get; set; }

        /// <summary>
        /// Sends nothing unless a game is running and both old and new data exist. Any field not
        /// written during an update keeps its previous value.
        /// </summary>
        public void DataUpdate(PluginManager pluginManager, ref GameData data)
		{
			if (data.GameRunning)
			{
				// Session names are matched by substring on the upper-cased name, in order. A name
				// containing both PRACTICE and QUALI therefore maps to 1. HOTLAP and TIME both
				// give 12, and an unmatched name gives 10.
				if (data.OldData != null && data.NewData != null)
				{
					
					//  Session Type

					if (data.NewData.SessionTypeName.ToUpper().Contains("PRACTICE"))
						packet.SessionType = 1;
					else if (data.NewData.SessionTypeName.ToUpper().Contains("HOTLAP"))
						packet.SessionType = 12;
					else if (data.NewData.SessionTypeName.ToUpper().Contains("TIME"))
						packet.SessionType = 12;
					else if (data.NewData.SessionTypeName.ToUpper().Contains("QUALI"))
						packet.SessionType = 5;
					else if (data.NewData.SessionTypeName.ToUpper().Contains("WARMUP"))
						packet.SessionType = 8;
					else
						packet.SessionType = 10;
					
					// The integer casts drop the fraction, so 187.9 km/h is sent as 187.
					packet.Speed 			= (ushort)data.NewData.SpeedKmh;
						
					packet.EngineRpm 		= (ushort)data.NewData.Rpms;
						
					switch (data.NewData.Gear[0])
					{
						case 'N': packet.Gear = 0; break;
						case 'R': packet.Gear = -1; break;
						// A digit is converted by subtracting 48, the character code of '0', so
						// "3" (51) becomes 3.
						default:  packet.Gear = (sbyte)(data.NewData.Gear[0] - 48); break;
					}

					packet.EngineTemp 		= (ushort)data.NewData.WaterTemperature;
					
					// Scales the shift-light value by 100 into a byte, so 0.75 becomes 75.
					packet.RevLight 		= (byte)((data.NewData.CarSettings_RPMShiftLight2) * 100);
					// Dividing by 100 turns a pedal value of 0–100 into 0.0–1.0.
					packet.Throttle 		=  (float)(data.NewData.Throttle / 100);
					packet.Brake 			=  (float)(data.NewData.Brake / 100);
					
					packet.DrsEnabled 		= (byte)data.NewData.DRSEnabled;
					
					// A computed property can be null, and in that case the field falls back to 0.
					// Each property is read twice: once for the check and once for the value.
					packet.FuelRemainingLaps= pluginManager.GetPropertyValue("DataCorePlugin.Computed.Fuel_RemainingLaps") != null ? 
												(float)(double)(pluginManager.GetPropertyValue("DataCorePlugin.Computed.Fuel_RemainingLaps")) : 0;
					packet.FuelInTank 		= (float)data.NewData.Fuel;
					packet.FuelCapacity 	= (float)data.NewData.MaxFuel;
					// A negative engine map is sent as 0.
					packet.FuelMix 			= (byte)(data.NewData.EngineMap > -1 ? data.NewData.EngineMap : 0);
					packet.BrakeBalance 	= (float)(data.NewData.BrakeBias);
					packet.ErsStoreEnergy 	= (float)data.NewData.ERSStored;
					packet.DrsAllowed 		= (byte)data.NewData.DRSAvailable;
					packet.AntilockBrakeSystem = (byte)data.NewData.ABSLevel;
					packet.TractionControl 	= (byte)data.NewData.TCLevel;
					
					//    Lap and Times
					
					packet.SessionTimeLeft 	= (ushort)data.NewData.SessionTimeLeft.TotalSeconds;
					packet.CurrentLapTime 	= (float)data.NewData.CurrentLapTime.TotalSeconds;
					packet.CurrentLapNum 	= (byte)(data.NewData.CurrentLap);
					
					// The tracker returns a TimeSpan, so the field is sent in seconds, or 0 when
					// the property is missing.
					packet.BestLapTime = pluginManager.GetPropertyValue("PersistantTrackerPlugin.SessionBest") != null ?
												(float)((TimeSpan)pluginManager.GetPropertyValue("PersistantTrackerPlugin.SessionBest")).TotalSeconds : 0;
					packet.LastLapTime 		= (float)data.NewData.LastLapTime.TotalSeconds;
					packet.CarPosition 		= (byte)(data.NewData.Position);
					packet.PitStatus 		= (byte)(data.NewData.IsInPit);
					// A sector without a time yet is sent as 0.
					packet.Sector1Time     	= data.NewData.Sector1Time.HasValue          	? (float)data.NewData.Sector1Time.Value.TotalSeconds : 0;
					packet.Sector2Time     	= data.NewData.Sector2Time.HasValue          	? (float)data.NewData.Sector2Time.Value.TotalSeconds : 0;
					// Local wall-clock minutes since midnight, so 14:35 gives 875.
					packet.RealTimeMinutes 	= (ushort)(DateTime.Now.Hour * 60 + DateTime.Now.Minute);
					packet.LastSectorTime 	= (float)data.NewData.LastSectorTime.TotalSeconds;
					
					packet.DeltaAhead 		= pluginManager.GetPropertyValue("PersistantTrackerPlugin.DriverAhead_00_Gap") != null ? 
												(float)(double)(pluginManager.GetPropertyValue("PersistantTrackerPlugin.DriverAhead_00_Gap")) : 0;
					packet.DeltaBehind 		= pluginManager.GetPropertyValue("PersistantTrackerPlugin.DriverBehind_00_Gap") != null ? 
												(float)(double)(pluginManager.GetPropertyValue("PersistantTrackerPlugin.DriverBehind_00_Gap")) : 0;
					packet.Delta 			= pluginManager.GetPropertyValue("PersistantTrackerPlugin.SessionBestLiveDeltaSeconds") != null ? 
												(float)(double)(pluginManager.GetPropertyValue("PersistantTrackerPlugin.SessionBestLiveDeltaSeconds")) : 0;
					
					// Remaining fuel time in whole seconds, truncated into a ushort.
					packet.FuelTimeSeconds 	= (ushort)((pluginManager.GetPropertyValue("DataCorePlugin.Computed.Fuel_RemainingTime") != null) 
												? ((TimeSpan)pluginManager.GetPropertyValue("DataCorePlugin.Computed.Fuel_RemainingTime")).TotalSeconds : 0);
					packet.AvgConsumption 	= pluginManager.GetPropertyValue("DataCorePlugin.Computed.Fuel_LitersPerLap") != null ? 
												(float)(double)(pluginManager.GetPropertyValue("DataCorePlugin.Computed.Fuel_LitersPerLap")) : 0;
					
					packet.FuelAlert 		= (byte)(data.NewData.CarSettings_FuelAlertActive);
					
					packet.MaxRPM 			= (ushort)(data.NewData.MaxRpm);

					packet.RedlineIsReached = (byte)(data.NewData.CarSettings_RPMRedLineReached);

					//  Tires Temp and Brake Temp
					
						packet.TyresInnerTemp[0] = (ushort)data.NewData.TyreTemperatureRearLeft;
						// These generic temperatures apply to every game. The first group of game
						// names in the switch below overwrites both arrays, putting the Inner
						// properties into the inner array and these plain temperatures into the
						// surface array.
						packet.TyresInnerTemp[1] = (ushort)data.NewData.TyreTemperatureRearRight;
						packet.TyresInnerTemp[2] = (ushort)data.NewData.TyreTemperatureFrontLeft;
						packet.TyresInnerTemp[3] = (ushort)data.NewData.TyreTemperatureFrontRight;
						packet.TyresSurfaceTemp[0] = (ushort)data.NewData.TyreTemperatureRearLeftMiddle;
						packet.TyresSurfaceTemp[1] = (ushort)data.NewData.TyreTemperatureRearRightMiddle;
						packet.TyresSurfaceTemp[2] = (ushort)data.NewData.TyreTemperatureFrontLeftMiddle;
						packet.TyresSurfaceTemp[3] = (ushort)data.NewData.TyreTemperatureFrontRightMiddle;
					
					packet.BrakeTemp[0] = (ushort)data.NewData.BrakeTemperatureRearLeft;
					packet.BrakeTemp[1] = (ushort)data.NewData.BrakeTemperatureRearRight;
					packet.BrakeTemp[2] = (ushort)data.NewData.BrakeTemperatureFrontLeft;
					packet.BrakeTemp[3] = (ushort)data.NewData.BrakeTemperatureFrontRight;


                    // Tyre pressure
                    //
                    packet.TyresPressure[0] = (float)data.NewData.TyrePressureRearLeft;
                    packet.TyresPressure[1] = (float)data.NewData.TyrePressureRearRight;
                    packet.TyresPressure[2] = (float)data.NewData.TyrePressureFrontLeft;
                    packet.TyresPressure[3] = (float)data.NewData.TyrePressureFrontRight;

                    // Sent as 100 minus the reported wear, so a wear of 12 becomes 88.
                    packet.TyresWear[0] = (byte)(100 - data.NewData.TyreWearRearLeft);
                    packet.TyresWear[1] = (byte)(100 - data.NewData.TyreWearRearRight);
                    packet.TyresWear[2] = (byte)(100 - data.NewData.TyreWearFrontLeft);
                    packet.TyresWear[3] = (byte)(100 - data.NewData.TyreWearFrontRight);
					
					// Reset to 0 on every update. The first raised flag then wins, in the order
					// green, blue, yellow, then orange or black. If no flag is raised, the value
					// stays 0.
					packet.VehicleFlags = 0;
					
					if (data.NewData.Flag_Green == 1)
					{
						packet.VehicleFlags = 1;
					}
					else
					if (data.NewData.Flag_Blue == 1)
					{
						packet.VehicleFlags = 2;
					}
					else
					if (data.NewData.Flag_Yellow == 1)
					{
						packet.VehicleFlags = 3;
					}
					else
					if (data.NewData.Flag_Orange == 1 ||
						data.NewData.Flag_Black == 1 )
					{
						packet.VehicleFlags = 4;
					}
					
					packet.PitLimiterOn = (byte)(data.NewData.PitLimiterOn);
					
					// Only the first character of SimHub's temperature unit string is sent.
					packet.TempUnit = data.NewData.TemperatureUnit[0];					
					
					// Adds raw per-game properties. Game names that aren't listed hit default and
					// add nothing.
					switch (data.GameName)
					{
						
						// For this group, raw game properties are cast directly to byte or float
						// without a null check. The tyre arrays are also rewritten as described
						// above.
						case "F12018":
						case "F12019":
						case "F12020":
						case "F12021":
						case "F12022":	{
											packet.SafetyCarStatus 	 = (byte)pluginManager
																	 . GetPropertyValue("DataCorePlugin.GameRawData.PacketSessionData.m_safetyCarStatus");
						
											packet.SafetyCarDelta	 = (float)pluginManager
																	 . GetPropertyValue("DataCorePlugin.GameRawData.PlayerLapData.m_safetyCarDelta");
						
											packet.WingDamageLeft  	 = (byte)pluginManager
																  	 . GetPropertyValue("DataCorePlugin.GameRawData.PlayerCarDamageData.m_frontLeftWingDamage");
											packet.WingDamageRight 	 = (byte)pluginManager
																	 . GetPropertyValue("DataCorePlugin.GameRawData.PlayerCarDamageData.m_frontRightWingDamage");
											packet.WingDamageRear  	 = (byte)pluginManager
																	 . GetPropertyValue("DataCorePlugin.GameRawData.PlayerCarDamageData.m_rearWingDamage");
											packet.EngineDamage    	 = (byte)pluginManager
																	 . GetPropertyValue("DataCorePlugin.GameRawData.PlayerCarDamageData.m_engineDamage");
											packet.GearboxDamage   	 = (byte)pluginManager
																	 . GetPropertyValue("DataCorePlugin.GameRawData.PlayerCarDamageData.m_gearBoxDamage");
											
											packet.TyresInnerTemp[0] = (ushort)data.NewData.TyreTemperatureRearLeftInner;
											packet.TyresInnerTemp[1] = (ushort)data.NewData.TyreTemperatureRearRightInner;
											packet.TyresInnerTemp[2] = (ushort)data.NewData.TyreTemperatureFrontLeftInner;
											packet.TyresInnerTemp[3] = (ushort)data.NewData.TyreTemperatureFrontRightInner;
											packet.TyresSurfaceTemp[0] = (ushort)data.NewData.TyreTemperatureRearLeft;
											packet.TyresSurfaceTemp[1] = (ushort)data.NewData.TyreTemperatureRearRight;
											packet.TyresSurfaceTemp[2] = (ushort)data.NewData.TyreTemperatureFrontLeft;
											packet.TyresSurfaceTemp[3] = (ushort)data.NewData.TyreTemperatureFrontRight;
										} break;
						case "AssettoCorsa":	
						case "AssettoCorsaCompetizione":	
										{
											// Both front wing bytes get the same CarDamage1 value,
											// and CarDamage2 fills the rear wing. Engine and
											// gearbox damage are left as they were.
											packet.WingDamageLeft  	 = (byte)data.NewData.CarDamage1;
											packet.WingDamageRight 	 = (byte)data.NewData.CarDamage1;
											packet.WingDamageRear  	 = (byte)data.NewData.CarDamage2;
										} break;
										
						case "RFactor2":	{
											 // For this game name, only the safety-car status is
											 // taken from the raw rules data.
											 packet.SafetyCarStatus   = (byte)(pluginManager
																	 . GetPropertyValue("DataCorePlugin.GameRawData.rules.mTrackRules.mSafetyCarActive"));
											}
											break;
											
						
						default: break;
						
					}
					
					///  Proceed Transmission with Live Telemetry
			
					Marshal.StructureToPtr(packet, memPtr, false);
					// StructureToPtr has just written the struct into memPtr. Copying all
					// buffer.Length bytes gives the managed array SendTo needs, and that length
					// equals the marshaled size.
					Marshal.Copy(memPtr, buffer, 0, buffer.Length);
					// Sent to whatever endpoint is current at this moment. After the send, the
					// button bits are cleared so that each press is reported in only one datagram.
					udpSocket.SendTo(buffer, endPoint);
					
					// Clear buttons state
					packet.ButtonsPressed = 0x00000000;
					
				}
                    
        
		    }
			
        }

        /// <summary>
        /// Frees the unmanaged buffer, then saves the settings under the same "GeneralSettings" key
        /// that Init reads.
        /// </summary>
        public void End(PluginManager pluginManager)
        {
            // Free allocated memory
            Marshal.FreeHGlobal(memPtr);
            // Save settings
            this.SaveCommonSettings("GeneralSettings", Settings);
        }

        public System.Windows.Controls.Control GetWPFSettingsControl(PluginManager pluginManager)
        {
            // The settings screen receives this instance, so its edits change Settings directly
            // and can call InitUDPEndpoint.
            return new SettingsControl(this);
        }
        
		/// <summary>
		/// The step order matters: the socket and endpoint must exist before any send, and the
		/// packet defaults, including the four-element arrays, must be set before SizeOf and before
		/// DataUpdate writes into the arrays.
		/// </summary>
		public void Init(PluginManager pluginManager)
            {
                SimHub.Logging.Current.Info("Starting JALNONOR Display plugin");
				
				//  Load the setting file
				this.Settings = this.ReadCommonSettings("GeneralSettings", delegate ()
				{
					return new JALNONORPluginSettings();
				});
				
				// Initialize Settings defaults
				if (this.Settings.IpAddress == null) {
					// Used as the default target address when no address has been saved.
					this.Settings.IpAddress = "127.0.0.1";
				}
				
				//  Open Socket for UDP data transmission
				udpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				
				//  Define the end point
				InitUDPEndpoint();
				
				//  Init packet to send
				InitUdpPacket();
				
				//  Calculate size of packet and create buffers
				int packetSize = Marshal.SizeOf(packet);
				// Sized once. The packet size never changes because SizeConst fixes the array
				// lengths.
				buffer = new byte[packetSize];
				memPtr = Marshal.AllocHGlobal(packetSize);
				
				
				//
				// Declare & Handle Buttons Pressed with bit semantic
				//
				
				pluginManager.AddAction("NextPage", this.GetType(), delegate(PluginManager a, string b)
					{
						// Each action ORs in one bit: NextPage 1, EnterSetup 2, Page1 4, Page2 8
						// and Page3 16. Presses between two sends combine, so NextPage plus Page2
						// gives 9.
						packet.ButtonsPressed |= 0x00000001;
					}
				);
				
				pluginManager.AddAction("EnterSetup", this.GetType(), delegate(PluginManager a, string b)
					{
						packet.ButtonsPressed |= 0x00000002;
					}
				);
				
				pluginManager.AddAction("Page1", this.GetType(), delegate(PluginManager a, string b)
					{
						packet.ButtonsPressed |= 0x00000004;
					}
				);
				
				pluginManager.AddAction("Page2", this.GetType(), delegate(PluginManager a, string b)
					{
						packet.ButtonsPressed |= 0x00000008;
					}
				);
				
				pluginManager.AddAction("Page3", this.GetType(), delegate(PluginManager a, string b)
					{
						packet.ButtonsPressed |= 0x00000010;
					}
				);
					
            }
		
		/// <summary>
		/// Returns false and logs when the address can't be parsed. In that case endPoint keeps its
		/// previous value, because it is assigned only after parsing succeeds. Init calls this
		/// method, and so does the settings screen's apply button.
		/// </summary>
		public bool InitUDPEndpoint()
		{
			var success = true;
			
			try {
				this.serverAddr = IPAddress.Parse(this.Settings.IpAddress);
				// The destination port is fixed at 20777; only the address comes from the
				// settings.
				this.endPoint = new IPEndPoint(this.serverAddr, 20777);
			} catch (Exception ex) {
				SimHub.Logging.Current.Error("Invalid IP address entered:" + 
					(String.IsNullOrEmpty(this.Settings.IpAddress) ? "" : this.Settings.IpAddress) + "; " +
					ex.ToString());
				success = false;
			}
			
			return success;
		}

		public void InitUdpPacket()
		{
			// Constant identifiers included in every datagram.
			packet.PacketFormat = 21320;
			packet.PacketVersion = 220916;
			packet.SessionType  = 0;
			packet.Speed 		= 0;
			packet.EngineRpm 	= 0;
			packet.Gear  		= 0;
			packet.EngineTemp 	= 0;
			packet.RevLight = 0;
			packet.Throttle = 0.0f;
			packet.Brake = 0.0f;
			packet.ButtonsPressed = 0;
			packet.DrsEnabled = 0;
			packet.FuelRemainingLaps = 0.0f;
			packet.FuelInTank = 0.0f;
			packet.FuelMix = 0;
			packet.BrakeBalance = 0.0f;
			packet.ErsStoreEnergy = 0.0f;
			packet.ErsDeployMode = 0;
			packet.ErsHarvestedMGUK = 0.0f;
			packet.ErsHarvestedMGUH = 0.0f;
			packet.ErsDeployed = 0.0f;
			packet.VehicleFlags = 0;
			packet.DrsAllowed = 0;
			packet.WingDamageLeft = 0;
			packet.WingDamageRight = 0;
			packet.WingDamageRear = 0;
			packet.EngineDamage = 0;
			packet.GearboxDamage = 0;
			packet.TyreCompund = 21;
			packet.AntilockBrakeSystem = 0;
			packet.TractionControl = 0;
			packet.SessionTimeLeft = 0;
			packet.CurrentLapTime = 0.0f;
			packet.CurrentLapNum = 0;
			packet.BestLapTime = 0.0f;
			packet.LastLapTime = 0.0f;
			packet.CarPosition = 0;
			packet.PitStatus = 0;
			packet.Sector1Time = 0.0f;
			packet.Sector2Time = 0.0f;
			packet.RealTimeMinutes = 0;
			packet.LastSectorTime = 0.0f;
			packet.DeltaAhead = 0.0f;
			packet.DeltaBehind = 0.0f;
			packet.Delta = 0.0f;
			packet.FuelTimeSeconds = 0;
			packet.AvgConsumption = 0.0f;
			packet.SessionTimeMinutes = 0;
			packet.FuelAlert = 0;
			// The initial value, sent until the first update overwrites it with the car's maximum
			// RPM.
			packet.MaxRPM = 5000;
			// Each array is allocated with four elements to match its SizeConst.
			packet.TyresInnerTemp = new ushort[] {100, 100, 100, 100};
			packet.TyresSurfaceTemp = new ushort[] {100, 100, 100, 100};
			packet.BrakeTemp  = new ushort[] {0, 0, 0, 0};
			packet.TyresPressure = new float[] {0, 0, 0, 0};
			packet.TyresWear = new byte[] {0, 0, 0, 0};
			packet.FuelCapacity = 0.0f;
			packet.RedlineIsReached = 0;
			packet.PitLimiterOn = 0;
			packet.TempUnit = 'C';
			packet.SafetyCarStatus = 0;
			packet.SafetyCarDelta = 0.0f;
		}
		
    }
	
	/// <summary>
	/// Persisted through SimHub's common settings under "GeneralSettings". IpAddress is its only
	/// setting.
	/// </summary>
	public class JALNONORPluginSettings
	{		
		public string IpAddress;
	}

}
