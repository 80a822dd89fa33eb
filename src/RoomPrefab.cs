/*
 * Fills one room-list row with labels. Known server, mode and map codes become localized text and
 * unknown codes show "???". The row keeps the raw room name and password for later lookup. TurnOn
 * is an iterator, so nothing is assigned until it is started as a coroutine or advanced once.
 */
using UnityEngine;
using System.Collections;

public class RoomPrefab : MonoBehaviour 
{	
	public UILabel roomName;
	public UILabel gameMode;
	public UILabel map;
	public UILabel player;
	public	UISprite open;

	private string roomKey;
    private string roomPassword;
	
	public string RoomKey  { get { return roomKey; } }
    public string RoomPassword { get { return roomPassword; } }

	public IEnumerator TurnOn(string randomServer, string roomName, string gameMode, string map, string player, string password)
	{
		// Only the string "1" marks a random server; any other value shows the given room name.
		if(randomServer == "1")	this.roomName.text = Localization.Get("RndServer");
		else this.roomName.text = roomName;
		
		if(gameMode == "101")	this.gameMode.text = Localization.Get("TeamMatch");
		else this.gameMode.text = "???";
		
		if(map == "20001")	this.map.text = Localization.Get("WareHouse");
		else if(map == "20002")	this.map.text = Localization.Get("SupplyDepot");
		else if(map == "20003")	this.map.text = Localization.Get("Victorini");
        else if(map == "20004") this.map.text = Localization.Get("Overpass");
		else this.map.text = "???";
			
		this.player.text = player;
		// The open sprite shows whenever a password is set. An empty or null password hides it.
		if(string.IsNullOrEmpty(password)) open.enabled = false;
		else open.enabled = true;
		
		// The key is the raw roomName argument, not the label text, which may have been replaced
		// by a localized string.
		roomKey = roomName;
		roomPassword = password;

		yield return null;
	}
}
