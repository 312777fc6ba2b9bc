/*
 * Holds the level settings and the AI team roster, and persists across scene loads. setUpLevelData
 * reads a colon-separated team text and fills the names, stats, clock, start position and the AI
 * uniform and badge. The other getters mostly return those fields or load related Resources text
 * by level index.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SettingsContainer : MonoBehaviour
{
	public string levelTitle;
	
	public string levelDescription;

	public string AITeamName;

	public string[] AINames;

	public Vector3[] AIStats;
	
	public Texture[] uniformTextures;
	
	public Texture[] badgeTextures;
	
	public int currentLevelIndex = -1;
	
	public int clockSetting;
	
	public int startPosition;
	
	public TextAsset[] teamData;
	
	public virtual void Start()
	{
		DontDestroyOnLoad(transform.gameObject);
		// Replaces each slot with "Team_Game" plus one-based index resources, so the array length
		// set in the inspector decides how many are loaded.
		for (var i = 0; i < teamData.Length; i++)
		{
			teamData[i] = (TextAsset)Resources.Load("Team_Game" + (i + 1));
		}
	}

	public virtual void Update ()
	{
	}
	
	public virtual int getTime()
	{
		return clockSetting;
	}
	
	public virtual int getStartPosition()
	{
		return startPosition;
	}
	
	public virtual Vector3 getAIStats(int index)
	{
		return AIStats[index];
	}
	
	public virtual string getAIName(int index)
	{
		return AINames[index];
	}
	
	/// <summary>
	/// Slot 0 holds the offense uniform and slot 1 the defense uniform. setUpLevelData replaces
	/// slot 1 with the AI team's uniform.
	/// </summary>
	public virtual Texture getUniformTextures(TeamType side)
	{
		Texture temp;
		if (side == TeamType.Offense)
		{
			temp = uniformTextures[0];
		}
		else if (side == TeamType.Defense)
		{
			temp = uniformTextures[1];
		}
		else
		{
			print("Error: Can't find team type");
			temp = null;
		}
		return temp;
	}
	
	public virtual Texture[] getBadgeTextures()
	{
		return badgeTextures;
	}
	
	public virtual Texture getBadgeTexture(int levelIndex)
	{
		var teamName = getTeamByLevel(levelIndex);
		return (Texture)Resources.Load("MenuBadge_" + teamName);
	}
	
	public virtual string[] getLevelDescription(int levelIndex)
	{
		// Level files are one-based, so level index 0 reads "Desc_Game1". Group files use the
		// index unchanged.
		var tempAsset = (TextAsset)Resources.Load("Desc_Game" + (levelIndex + 1));
		return tempAsset.text.Split(':');
	}
	
	public virtual string getGroupTitle(int levelIndex)
	{
		var tempAsset = (TextAsset)Resources.Load("Desc_Group" + levelIndex);
		var tempSplit = tempAsset.text.Split(':');
		return tempSplit[0];
	}
	
	public virtual string getGroupInfo(int levelIndex)
	{
		var tempAsset = (TextAsset)Resources.Load("Desc_Group" + levelIndex);
		var tempSplit = tempAsset.text.Split(':');
		return tempSplit[1];
	}
	
	public virtual string getTeamByLevel(int levelIndex)
	{
		var tempAsset = (TextAsset)Resources.Load("Team_Game" + (levelIndex + 1));
		var tempSplit = tempAsset.text.Split(':');
		return tempSplit[0];
	}
	
	public virtual int getCurrentLevelIndex()
	{
		return currentLevelIndex;
	}
	
	public virtual void setUpLevelData(int levelIndex)
	{
		currentLevelIndex = levelIndex;
		// The expected layout is: field 0 is the team name, fields 1 to 11 are "name,x,y,z"
		// players, field 12 is the clock and field 13 is the start position.
		string teamFile = teamData[levelIndex].text;
		string[] teamString = teamFile.Split(':');
		AITeamName = teamString[0];
		int i;
		for (i = 1; i < 12; i++)
		{
			string[] teamPos = teamString[i].Split(',');
			AINames[i - 1] = teamPos[0];
			// Array elements are modified in place, so writing to a component here updates the
			// stored Vector3.
			AIStats[i - 1].x = Int32.Parse(teamPos[1]);
			AIStats[i - 1].y = Int32.Parse(teamPos[2]);
			AIStats[i - 1].z = Int32.Parse(teamPos[3]);
		}
		uniformTextures[1] = (Texture)Resources.Load("Uniform_" + AITeamName);
		badgeTextures[1] = (Texture)Resources.Load("MenuBadge_" + AITeamName);
		clockSetting = Int32.Parse(teamString[12]);
		startPosition = Int32.Parse(teamString[13]);
		string[] tempDescription = getLevelDescription(levelIndex);
		levelTitle = tempDescription[0];
		levelDescription = tempDescription[1];
	}
}
