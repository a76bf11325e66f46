using UnityEngine;

public class CheckHS : MonoBehaviour {
	
	/// <summary>
	/// An empty stored userid, or a key that GetMac rejects, sends the player to the registration
	/// scene.
	/// </summary>
	public static void DoCheckHS () {
		string myid = PlayerPrefs.GetString("userid");
		
		string myid_reg = "";
		if ( myid != "" ) {
			// check if ok, this is an easy check, just comparing against mac number
			int chk_td = DHS.GetMac( myid, SetupHS.SetUpTheHS(), myid_reg );
			
			if ( chk_td == 0 ) Application.LoadLevel("_Register"); //username not valid - display error
			
		} else {
			Application.LoadLevel("_Register");
		}
	}
	
}
