using System.Windows;
using System.Windows.Controls;
using SimHub.Plugins;
using SimHub;
using GameReaderCommon;
using System.Net.Sockets;

namespace User.VelreNex
{
	/// <summary>
	/// Plugin Options Screen
	/// </summary>
	public partial class SettingsControl : UserControl
	{
	
		/// <summary>
		/// Plugin Reference
		/// </summary>
		public JALNONORPlugin Plugin { get; }
	
		/// <summary>
		/// Default constructor
		/// </summary>
		public SettingsControl()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Constructor including settings helpers
		/// </summary>
		/// <param name="plugin">Instance of the plugin</param>
		public SettingsControl(JALNONORPlugin plugin) : this()
		{
			Plugin = plugin;

			IpAddressBox.Text = Plugin.Settings.IpAddress;
		}

		// View -> and save settings on model
		//
		private void SHButtonPrimary_Click(object sender, RoutedEventArgs e)
		{
			// The typed address is stored before validation. On failure the box is reset, but
			// Settings keeps the typed text and is not saved.
			Plugin.Settings.IpAddress = IpAddressBox.Text;
			ApplyConfirmText.Visibility = Visibility.Visible;
			
			if (!Plugin.InitUDPEndpoint())
			{
				IpAddressBox.Text = "127.0.0.1";
				ApplyConfirmText.Text = "Invalid IP!";
				return;
			}
			
			Plugin.SaveCommonSettings("GeneralSettings", Plugin.Settings);
		}
		
		private void IpAddressBox_GotFocus(object sender, RoutedEventArgs e)
		{
            // Restores the label text that a failed apply replaced with "Invalid IP!".
            ApplyConfirmText.Visibility = Visibility.Hidden;
            ApplyConfirmText.Text = "Saved";
		}	
	}
}
