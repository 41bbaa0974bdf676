/*
 * A serializable holder of two strings. MissionInfo stores its second and third arguments and
 * discards the first.
 */
using System;

[Serializable]
public class OpenFeintScoreInfo
{
    public string mission_name_2;
    public string game_center_id;
    
    public OpenFeintScoreInfo()
    {
    
    }

	public virtual void MissionInfo(string _mission_name, string _mission_name_2, string _game_center_id)
	{
		mission_name_2 = _mission_name_2;
		game_center_id = _game_center_id;
	}
}
