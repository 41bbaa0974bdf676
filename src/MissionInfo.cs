/*
 * Serializable record of two mission name strings and a game center id, set by the constructor in
 * argument order.
 */
using UnityEngine;

[System.Serializable]
public class MissionInfo
{
    public MissionInfo(string _mission_name, string _mission_name_2, string _game_center_id)
    {
        mission_name = _mission_name;
		mission_name_2 = _mission_name_2;
        game_center_id = _game_center_id;
    }
	
    public string  mission_name;
	public string  mission_name_2;
    public string  game_center_id;
}
