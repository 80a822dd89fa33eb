/*
 * Serializable record of one byte per episode, five in all; each starts at zero and cannot go
 * above 255.
 */
using System;

[Serializable]
public class UserStageInfo {
	//User Info/////////////////////////////////////
	public byte openStageEpisode1 = 0;				
	public byte openStageEpisode2 = 0;				
	public byte openStageEpisode3 = 0;				
	public byte openStageEpisode4 = 0;				
	public byte openStageEpisode5 = 0;				
}
