using UnityEngine;
using System.Net.NetworkInformation;

public class SetupHS : MonoBehaviour {
	
	/// <summary>
	/// This machine's physical (MAC) address, from the first network interface that has one, as
	/// upper-case hex pairs joined by dashes, e.g. "00-1A-2B-3C-4D-5E"; empty if none has one.
	/// </summary>
	public static string SetUpTheHS () {
		foreach ( NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces() ) {
			byte[] mac = nic.GetPhysicalAddress().GetAddressBytes();
			if ( System.Array.Exists ( mac, b => b != 0 ) ) return System.BitConverter.ToString ( mac );
		}
		return "";
	}
}
