/*
 * Three empty classes; Achievement and DailyMission are serializable, and Missions is not.
 */
using System;

[Serializable]
public class Achievement
{
	
}

[Serializable]
public class DailyMission
{

}

public class Missions
{

}
