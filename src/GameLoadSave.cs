/*
 * Stores per-player stats and per-level star counts in PreviewLabs.PlayerPrefs. Each player lives
 * under the key "Player" + id as one comma-joined string, in the order name, strength, speed,
 * balance, exp. Every getter splits that string and parses one field, and every setter splits it,
 * replaces one field and rejoins all five. getName is the only call that creates a player record,
 * so the other player getters and setters find nothing for an id until getName has run for it.
 * Level stars are kept separately under "Level" + id as plain ints.
 */
using UnityEngine;

public class GameLoadSave : MonoBehaviour {

	/// <summary>
	/// Flushes when the app quits, so changes made through the setters are written out even if
	/// saveAll was never called.
	/// </summary>
	public virtual void OnApplicationQuit() {
		PreviewLabs.PlayerPrefs.Flush();
	}

	public static string getName(int playerId) {

		// Reads field 0 of an existing record. When there is none, it picks a default name by id
		// and writes a fresh record with all four numbers at 0, so this lookup has a side effect.
		// Example: id 3 with no record stores "Brian,0,0,0,0" and returns "Brian".
		string name = null;
		if (PreviewLabs.PlayerPrefs.HasKey("Player" + playerId)) { // If player exists, load it
			string data = PreviewLabs.PlayerPrefs.GetString("Player" + playerId);
			string[] parsed = data.Split(char.Parse(","));
			name = parsed[0];
		} 
		else { // If player doesn't exist, create a basic one..
			print("Player not found, creating one");
			switch (playerId) {
				case 0:
					name = "Billy";
					break;
				case 1:		
					name = "Mark";
					break;
				case 2:		
					name = "Stone";
					break;
				case 3:		
					name = "Brian";
					break;
				case 4:		
					name = "JP";
					break;
				case 5:		
					name = "Curt";
					break;
				case 6:		
					name = "John";
					break;
				case 7:		
					name = "Freddie";
					break;
				case 8:		
					name = "Wayne";
					break;
				case 9:		
					name = "Zeke";
					break;
				case 10:		
					name = "Smithers";
					break;
				case 11:		
					name = "Percy";
					break;
				// Ids outside 0–11 still get a stored record, named "Deadman".
				default		:
					name = "Deadman";
					print("Error: No name");
					break;
			}
			PreviewLabs.PlayerPrefs.SetString("Player" + playerId, name + ",0,0,0,0"); // Loaded as a string (because arbitrary), split with ',' as delimiter
		}
		return name;
	}

	/// <summary>
	/// Only changes an existing record. newName must not contain a comma, because the record is
	/// split on commas and the rebuilt string keeps exactly five fields.
	/// </summary>
	public static void setName(int playerId, string newName) {
		var key = ("Player" + playerId);
		if (PreviewLabs.PlayerPrefs.HasKey(key)) {
			var currentStats = PreviewLabs.PlayerPrefs.GetString(key);
			var parsed = currentStats.Split(char.Parse(","));
			parsed[0] = newName;
			PreviewLabs.PlayerPrefs.SetString(key, parsed[0] + "," + parsed[1] + "," + parsed[2] + "," + parsed[3] + "," + parsed[4]);
		} 
		else 
			Debug.Log("Error: No record for name");
	}

	/// <summary>
	/// Returns -1 when the id has no record; field 1 must hold an integer for int.Parse.
	/// </summary>
	public static int getStrength(int playerId) {
		var key = ("Player" + playerId);
		if (PreviewLabs.PlayerPrefs.HasKey(key)) {
			var currentStats = PreviewLabs.PlayerPrefs.GetString(key);
			var parsed = currentStats.Split(char.Parse(","));
			int n = int.Parse(parsed[1]);
			return n;
		} else {
			Debug.Log("Error: No record for name");
            return -1;
		}
	}

	/// <summary>
	/// Same pattern as setName: rewrites field 1 and rejoins all five fields, and only logs when no
	/// record exists.
	/// </summary>
	public static void setStrength(int playerId, int strength) {
		var key = ("Player" + playerId);
		if (PreviewLabs.PlayerPrefs.HasKey(key)) {
			var currentStats = PreviewLabs.PlayerPrefs.GetString(key);
			var parsed = currentStats.Split(char.Parse(","));
			parsed[1] = strength + "";
			PreviewLabs.PlayerPrefs.SetString(key, parsed[0] + "," + parsed[1] + "," + parsed[2] + "," + parsed[3] + "," + parsed[4]);
		} 
		else 
			Debug.Log("Error: No record for name");
	}

	/// <summary>
	/// Same pattern as getStrength, reading field 2.
	/// </summary>
	public static int getSpeed(int playerId) {
		var key = ("Player" + playerId);
		if (PreviewLabs.PlayerPrefs.HasKey(key)) {
			var currentStats = PreviewLabs.PlayerPrefs.GetString(key);
			var parsed = currentStats.Split(char.Parse(","));
			int n = int.Parse(parsed[2]);
			return n;
		} else {
			Debug.Log("Error: No record for name");
            return -1;
		}
	}

	public static void setSpeed(int playerId, int speed) {
		var key = ("Player" + playerId);
		if (PreviewLabs.PlayerPrefs.HasKey(key)) {
			var currentStats = PreviewLabs.PlayerPrefs.GetString(key);
			var parsed = currentStats.Split(char.Parse(","));
			parsed[2] = speed + "";
			PreviewLabs.PlayerPrefs.SetString(key, parsed[0] + "," + parsed[1] + "," + parsed[2] + "," + parsed[3] + "," + parsed[4]);
		} 
		else 
			Debug.Log("Error: No record for name");
	}

	public static int getBalance(int playerId) {
		var key = ("Player" + playerId);
		if (PreviewLabs.PlayerPrefs.HasKey(key)) {
			var currentStats = PreviewLabs.PlayerPrefs.GetString(key);
			var parsed = currentStats.Split(char.Parse(","));
			int n = int.Parse(parsed[3]);
			return n;
		} else {
			Debug.Log("Error: No record for name");
            return -1;
		}
	}

	public static void setBalance(int playerId, int balance) {
		var key = ("Player" + playerId);
		if (PreviewLabs.PlayerPrefs.HasKey(key)) {
			var currentStats = PreviewLabs.PlayerPrefs.GetString(key);
			var parsed = currentStats.Split(char.Parse(","));
			parsed[3] = balance + "";
			PreviewLabs.PlayerPrefs.SetString(key, parsed[0] + "," + parsed[1] + "," + parsed[2] + "," + parsed[3] + "," + parsed[4]);
		} 
		else 
			Debug.Log("Error: No record for name");
	}
	
	/// <summary>
	/// Unlike the other getters, this one checks the field count: a record that splits into fewer
	/// than five parts reports 0 exp instead of parsing field 4.
	/// </summary>
	public static int getExp(int playerId) {
		var key = ("Player" + playerId);
		if (PreviewLabs.PlayerPrefs.HasKey(key)) {
			var currentStats = PreviewLabs.PlayerPrefs.GetString(key);
			var parsed = currentStats.Split(char.Parse(","));
			if (parsed.Length - 1 < 4) 
				return 0;
			else 
			{
				int n = int.Parse(parsed[4]);
	            return n;
			}
		} 
		else 
		{
			Debug.Log("Error: No record for name");
            return -1;
		}
	}

	/// <summary>
	/// Rank is exp / 10 rounded down. The 0.01 nudge keeps exact multiples of ten on the whole
	/// number if the float division lands slightly low. Examples: exp 25 gives 2.51, rank 2; exp 30
	/// gives 3.01, rank 3; with no record, exp is -1, so -0.09 floors to rank -1.
	/// </summary>
	public static int getRank(int playerId)
	{
		int exp = getExp(playerId);
		float floatResult = (exp / 10.0f) + 0.01f;
		return Mathf.FloorToInt(floatResult);
	}
	
	public static void setExp(int playerId, int exp) {
		var key = ("Player" + playerId);
		if (PreviewLabs.PlayerPrefs.HasKey(key)) {
			var currentStats = PreviewLabs.PlayerPrefs.GetString(key);
			var parsed = currentStats.Split(char.Parse(","));
			parsed[4] = exp + "";
			PreviewLabs.PlayerPrefs.SetString(key, parsed[0] + "," + parsed[1] + "," + parsed[2] + "," + parsed[3] + "," + parsed[4]);
		} 
		else 
			Debug.Log("Error: No record for name");
	}

	// Convenience
	public static string[] getAllStats(int playerId)
	{
		// Returns the raw split record, or null when the id has none. Split builds a new array on
		// each call, so editing it changes nothing in storage until it is passed to setAllStats.
		var key = ("Player" + playerId);
		if (PreviewLabs.PlayerPrefs.HasKey(key)) {
			var currentStats = PreviewLabs.PlayerPrefs.GetString(key);
			var parsed = currentStats.Split(char.Parse(","));
			return parsed;
		} 
		else {
			Debug.Log("Error: No record for name");
			return null;
        }
	}
	
	/// <summary>
	/// Writes the first five entries of newStats as the record, and only when the id already has
	/// one. newStats needs at least five entries, none of them containing a comma.
	/// </summary>
	public static void setAllStats(int playerId, string[] newStats)
	{
		var key = ("Player" + playerId);
		if (PreviewLabs.PlayerPrefs.HasKey(key)) {
			PreviewLabs.PlayerPrefs.SetString(key, newStats[0] + "," + newStats[1] + "," + newStats[2] + "," + newStats[3] + "," + newStats[4]);
		}
		else
			Debug.Log("Error: No record for name");
	}

	/// <summary>
	/// A missing level is written as -1 before -1 is returned, so later calls find the key and
	/// return -1 without logging.
	/// </summary>
	public static int getStars(int levelId) {
		if (PreviewLabs.PlayerPrefs.HasKey("Level" + levelId)) {
			int n = PreviewLabs.PlayerPrefs.GetInt("Level" + levelId);
            return n;
		} else {
			PreviewLabs.PlayerPrefs.SetInt("Level" + levelId, -1);
			Debug.Log("Error: no level found");
            return -1;
		}
	}

	/// <summary>
	/// Both branches store newCount; the missing-key branch only adds the log line.
	/// </summary>
	public static void setStars(int levelId, int newCount) {
		if (PreviewLabs.PlayerPrefs.HasKey("Level" + levelId) ) {
			PreviewLabs.PlayerPrefs.SetInt("Level" + levelId, newCount);
		} else {
			PreviewLabs.PlayerPrefs.SetInt("Level" + levelId, newCount);
			Debug.Log("Error: no level found");
		}
	}

	/// <summary>
	/// Clears every key, player and level alike, and flushes at once so the wipe is persisted.
	/// </summary>
	public static void deleteAll() {
		PreviewLabs.PlayerPrefs.DeleteAll();
		PreviewLabs.PlayerPrefs.Flush();
	}

	public static void saveAll() {
		PreviewLabs.PlayerPrefs.Flush();
	}
}
