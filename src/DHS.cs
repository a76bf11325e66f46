using UnityEngine;

public class DHS : MonoBehaviour {
	
	/// <summary>
	/// Returns 1 or 0. The key must be 46 to 61 characters long and split on dashes into numeric
	/// pieces; a piece that is not numeric makes int.Parse throw, and fewer than 12 pieces makes
	/// Substring throw.
	/// </summary>
	public static int GetMac ( object ser, object ma, object email ) {
		var numM = ser.ToString().Length;
		var numE = email.ToString().Length;

		// this fixes non dev pc macs (weird ass dashes)
		var txt = ma.ToString().Replace("-","");
		
		// verify
		if ( numM < 46 || numM > 61 ) { return 0; }

		// compare hs set up key
		string txt2 = "";
		string[] txt_spl = ser.ToString().Split("-"[0]);
		foreach ( var view in txt_spl ) {
			var num = int.Parse(Rev(view));
			txt2 += System.Convert.ToChar ( num - numE );
		}
		
		// switch first with last to set up the mac address
		string txt3 = "";
		// Puts characters 6 to 11 in front of characters 0 to 5 and drops anything after the
		// twelfth.
		txt3 = txt2.Substring(6,6) + txt2.Substring(0,6);
	
		var txt3r = Rev(txt3);
		
		// do compare - DONE!
		if ( txt3r == txt ) { return 1; }
		else { return 0; }
	}
	
	/// <summary>
	/// Reverses a string, e.g. "abc" becomes "cba".
	/// </summary>
	public static string Rev ( object txtt ) {
		string txtr = "";
		for ( var i = ( txtt.ToString().Length ) - 1; i >= 0; i-- ) {
			txtr += txtt.ToString().Substring ( i, 1 );
		}
		
		return txtr;
	}
	
	/// <summary>
	/// Left-pads with zeros, e.g. ("7", 3) gives "007"; if the text is already that long or longer,
	/// it is returned unchanged.
	/// </summary>
	public static string Rpad ( object txtt, object numm ) {
		var num2 = txtt.ToString().Length;
		var numn = System.Convert.ToInt32 ( numm ) - num2;
		string txtn = "";
		
		for ( var i = 0;i < numn ; i++ ) {
			txtn += "0";
		}
		
		txtn = txtn + txtt;
		return txtn;
	}
}
