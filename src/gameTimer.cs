using UnityEngine;
using System.Collections;

/// <summary>
/// The run's clock, on each track's "GameStatus" object: counts down to the start, times the run
/// and ends it by the rules of its game mode.
/// </summary>
public class gameTimer : MonoBehaviour {
	
	void Start () {
		// count the track's point bonuses, which bonus mode has to take
		GameManager.num_bonuses = 0;
		foreach ( Collider bonus in FindObjectsOfType ( typeof ( Collider ) ) ) {
			if ( bonus.name.IndexOf("bonus") > -1 && ( bonus.name.IndexOf("100p") > -1 || bonus.name.IndexOf("500p") > -1 || bonus.name.IndexOf("5000p") > -1 ) )
				GameManager.num_bonuses++;
		}
	}
	
	void Update () {
		if ( GameManager.pausing ) return;
		
		// countdown
		if ( !GameManager.can_start ) {
			GameManager.countdowntogo -= Time.deltaTime;
			if ( GameManager.countdowntogo <= 0 ) {
				GameManager.countdowntogo = 0;
				GameManager.can_start = true;
			}
			return;
		}
		
		// the run's clock
		GameManager.gameTimer += Time.deltaTime;
		
		// end of the run
		if ( GameManager.gameMode == "timed" && GameManager.gameTimer >= GameManager.gameTime ) Application.LoadLevel ( "_Scores" );
		else if ( GameManager.gameMode == "1to21" && GameManager.nextBubble > 21 ) Application.LoadLevel ( "_Scores" );
		else if ( GameManager.gameMode == "bonus" && GameManager.num_bonuses <= 0 ) Application.LoadLevel ( "_Scores" );
		else if ( Input.GetKeyDown ( KeyCode.Escape ) ) Application.LoadLevel ( "_Scores" );
	}
	
	/// <summary>
	/// Shows the track's teleport pads, the children named myTeleport_0 to myTeleport_n-1, and
	/// tells the cars how many there are.
	/// </summary>
	public void spawnTeleports () {
		int n = 0;
		Transform pad = transform.FindChild ( "myTeleport_" + n );
		while ( pad ) {
			pad.gameObject.SetActiveRecursively ( true );
			n++;
			pad = transform.FindChild ( "myTeleport_" + n );
		}
		GameManager.numTeleports = n;
	}
}
