/*
 * Builds and synchronizes one networked first-person player. Awake names the object and registers
 * its transform on the owning Photon player. Initialize then equips it: from local game data when
 * this client owns the view, and from the view's instantiation data otherwise. It attaches weapon,
 * consumable and cosmetic objects to controller slots and gives the hand-held ones view IDs offset
 * from this view's ID. OnPhotonSerializeView streams pose, hand type and animation state from the
 * owner, and Update on other clients eases toward those values through the private fields the
 * stream reader fills.
 */
using UnityEngine;
using System.Text;

public class MultiPlayPlayer : Photon.MonoBehaviour {

	public FPSController controller;
	public AnimController animController;
	/// <summary>
	/// Last hand type read from the stream; Update compares it with controller.handType and
	/// switches only when they differ.
	/// </summary>
	FPSController.HandType updateHandType;

	/// <summary>
	/// Shared builder for resource names. Each use clears it with Length = 0 right after ToString,
	/// so the next name does not start with the previous one's text.
	/// </summary>
	StringBuilder sb = new StringBuilder();

	/// <summary>
	/// Latest pose received from the owner; remote copies move toward these values in Update
	/// instead of jumping to them.
	/// </summary>
	Vector3 correctPlayerPos = Vector3.zero;
	Quaternion correctPlayerRot = Quaternion.identity;
	/// <summary>
	/// Received world rotation of controller.WeaponRoot, eased toward separately from the body
	/// rotation.
	/// </summary>
	Quaternion correctWeaponRot = Quaternion.identity;
	/// <summary>
	/// Latest animation state received; Update copies it onto animController unchanged.
	/// </summary>
	AnimState animState = AnimState.None;

	void Awake() {
		// Example: ownerId 7 gives "Player_0007", because the D4 format pads to four digits.
		this.gameObject.name = "Player_" + photonView.ownerId.ToString("D4");
		// Storing the transform on the Photon player lets Initialize reach every player's object
		// later through PhotonNetwork.playerList.
		photonView.owner.TagObject = this.transform;
	}
	
	void Start() {
		// Only copies owned by other clients set themselves up here; the owner's copy waits for an
		// explicit Initialize call.
		if(photonView.isMine == false)	Initialize();
	}

	public void Initialize() {

		if(photonView.isMine == true) {		//	맨처음 자기 player일 때 데이터 셋해야 되는 부분임
			// The owner enables the controller, camera and kick object; the remote branch disables
			// the same three.
			controller.enabled = true;
			controller.PlayerCam.gameObject.SetActive(true);
			controller.kickGO2.gameObject.SetActive(true);

			// Each id of 0 in the mount info means an empty slot, and that slot is skipped.
			UserMountInfo mountInfo = Singleton<DataManager>.Instance.gameData.userMountInfo;

			// Weapon
			if(mountInfo.primary != 0) {
				sb.Append(Singleton<DBTableManager>.Instance.defineItem[mountInfo.primary].objName);
				sb.Append("_FPS");
				// The prefab name is the item's objName plus "_FPS". The instance is parented to
				// the hand slot with zeroed local position and rotation, then hidden.
				GameObject mountWeapon = RSC.Instance(sb.ToString());
				sb.Length = 0;
				mountWeapon.transform.parent = controller.FPSMounted.slotHand;
				mountWeapon.transform.localPosition = Vector3.zero;
				mountWeapon.transform.localEulerAngles = Vector3.zero;
				controller.FPSMounted.primary = mountWeapon;
				mountWeapon.SetActive(false);

				// Hand-held items take this view's ID plus 1 for primary, 2 for secondary, 3 for
				// melee, and 4 and 5 for the consumables. The remote branch uses the same offsets,
				// so each item gets the same view ID on every client that builds this player.
				mountWeapon.GetPhotonView().viewID = photonView.viewID + 1;
				mountWeapon.GetComponent<Weapon>().SetController(controller);

				Weapon weapon = mountWeapon.GetComponent<Weapon>();
				DefineItem define = Singleton<DBTableManager>.Instance.defineItem[mountInfo.primary];
				int level = 0;
				// weaponClass 2 to 6 selects one primary inventory list. slotNum is one-based, so
				// slotNum 1 reads index 0. Any other class logs an error and leaves level at 0.
				if(define.weaponClass == 2) {
					level = Singleton<DataManager>.Instance.gameData.userInventory.primary.shotgun[define.slotNum-1].level;
				} else if(define.weaponClass == 3) {
					level = Singleton<DataManager>.Instance.gameData.userInventory.primary.subMachinegun[define.slotNum-1].level;
				} else if(define.weaponClass == 4) {
					level = Singleton<DataManager>.Instance.gameData.userInventory.primary.rifle[define.slotNum-1].level;
				} else if(define.weaponClass == 5) {
					level = Singleton<DataManager>.Instance.gameData.userInventory.primary.machinegun[define.slotNum-1].level;
				} else if(define.weaponClass == 6) {
					level = Singleton<DataManager>.Instance.gameData.userInventory.primary.special[define.slotNum-1].level;
				} else {
					Debug.LogError("MultiPlayPlayer - Not fount WeaponClass..");
				}
				// Level 0 uses the table's base damage; level n uses lv[n-1], so level 3 reads
				// lv[2]. The value is truncated to int.
				if(level == 0) {
					weapon.weaponPower = (int)(Singleton<DBTableManager>.Instance.refWeapon[mountInfo.primary].damage);
				} else {
					weapon.weaponPower = (int)(Singleton<DBTableManager>.Instance.refWeapon[mountInfo.primary].lv[level-1]);
				}
			}

			if(mountInfo.secondary != 0) {
				sb.Append(Singleton<DBTableManager>.Instance.defineItem[mountInfo.secondary].objName);
				sb.Append("_FPS");
				GameObject mountWeapon = RSC.Instance(sb.ToString());
				sb.Length = 0;
				mountWeapon.transform.parent = controller.FPSMounted.slotHand;
				mountWeapon.transform.localPosition = Vector3.zero;
				mountWeapon.transform.localEulerAngles = Vector3.zero;
				controller.FPSMounted.secondary = mountWeapon;
				mountWeapon.SetActive(false);

				mountWeapon.GetPhotonView().viewID = photonView.viewID + 2;
				mountWeapon.GetComponent<Weapon>().SetController(controller);

				Weapon weapon = mountWeapon.GetComponent<Weapon>();
				DefineItem define = Singleton<DBTableManager>.Instance.defineItem[mountInfo.secondary];
				// Secondary, melee and consumable levels each come from a single inventory list,
				// indexed with the same one-based slotNum.
				int level = Singleton<DataManager>.Instance.gameData.userInventory.secondary[define.slotNum-1].level;
				if(level == 0) {
					weapon.weaponPower = (int)(Singleton<DBTableManager>.Instance.refWeapon[mountInfo.secondary].damage);
				} else {
					weapon.weaponPower = (int)(Singleton<DBTableManager>.Instance.refWeapon[mountInfo.secondary].lv[level-1]);
				}
			}

			if(mountInfo.melee != 0) {
				sb.Append(Singleton<DBTableManager>.Instance.defineItem[mountInfo.melee].objName);
				sb.Append("_FPS");
				GameObject mountWeapon = RSC.Instance(sb.ToString());
				sb.Length = 0;
				mountWeapon.transform.parent = controller.FPSMounted.slotHand;
				mountWeapon.transform.localPosition = Vector3.zero;
				mountWeapon.transform.localEulerAngles = Vector3.zero;
				controller.FPSMounted.melee = mountWeapon;
				mountWeapon.SetActive(false);

				mountWeapon.GetPhotonView().viewID = photonView.viewID + 3;
				mountWeapon.GetComponent<Weapon>().SetController(controller);

				Weapon weapon = mountWeapon.GetComponent<Weapon>();
				DefineItem define = Singleton<DBTableManager>.Instance.defineItem[mountInfo.melee];
				int level = Singleton<DataManager>.Instance.gameData.userInventory.melee[define.slotNum-1].level;
				if(level == 0) {
					weapon.weaponPower = (int)(Singleton<DBTableManager>.Instance.refWeapon[mountInfo.melee].damage);
				} else {
					weapon.weaponPower = (int)(Singleton<DBTableManager>.Instance.refWeapon[mountInfo.melee].lv[level-1]);
				}
			}

			if(mountInfo.head != 0) {
				// Cosmetic items load by objName alone, without the _FPS suffix, and also reset
				// local scale to one. They get no view ID and are not stored on FPSMounted.
				GameObject mountHat = RSC.Instance(Singleton<DBTableManager>.Instance.defineItem[mountInfo.head].objName);
				mountHat.transform.parent = controller.FPSMounted.slotHead;
				mountHat.transform.localPosition = Vector3.zero;
				mountHat.transform.localEulerAngles = Vector3.zero;
				mountHat.transform.localScale = Vector3.one;
			}
			if(mountInfo.face != 0) {
				GameObject mountHat = RSC.Instance(Singleton<DBTableManager>.Instance.defineItem[mountInfo.face].objName);
				mountHat.transform.parent = controller.FPSMounted.slotFace;
				mountHat.transform.localPosition = Vector3.zero;
				mountHat.transform.localEulerAngles = Vector3.zero;
				mountHat.transform.localScale = Vector3.one;
			}
			if(mountInfo.back != 0) {
				GameObject mountHat = RSC.Instance(Singleton<DBTableManager>.Instance.defineItem[mountInfo.back].objName);
				mountHat.transform.parent = controller.FPSMounted.slotBack;
				mountHat.transform.localPosition = Vector3.zero;
				mountHat.transform.localEulerAngles = Vector3.zero;
				mountHat.transform.localScale = Vector3.one;
			}
			if(mountInfo.foot != 0) {
				GameObject mountHat = RSC.Instance(Singleton<DBTableManager>.Instance.defineItem[mountInfo.foot].objName);
				// The foot item is instantiated twice, one copy for each of slotFoot[0] and
				// slotFoot[1].
				mountHat.transform.parent = controller.FPSMounted.slotFoot[0];
				mountHat.transform.localPosition = Vector3.zero;
				mountHat.transform.localEulerAngles = Vector3.zero;
				mountHat.transform.localScale = Vector3.one;

				mountHat = RSC.Instance(Singleton<DBTableManager>.Instance.defineItem[mountInfo.foot].objName);
				mountHat.transform.parent = controller.FPSMounted.slotFoot[1];
				mountHat.transform.localPosition = Vector3.zero;
				mountHat.transform.localEulerAngles = Vector3.zero;
				mountHat.transform.localScale = Vector3.one;
			}
			if(mountInfo.skin != 0) {
				// The skin texture loads from the Resources path "Skin/" followed by the item's
				// objName.
				sb.Append("Skin/");
				sb.Append(Singleton<DBTableManager>.Instance.defineItem[mountInfo.skin].objName);
				Texture tex = Resources.Load<Texture>(sb.ToString());
				sb.Length = 0;
				controller.playerSkin = new Material(Shader.Find("Mobile/Diffuse"));	//	구글 ad하면 메테리얼을 캐시에 못올림, 그래서 skin 바꿀때는 새로 생성
				controller.playerSkin.mainTexture = tex;
				controller.skinMeshRenderer.material = controller.playerSkin;
			}
			// consume[0] reads its level from the bomb inventory list. Its amount is refValue at
			// level 0, otherwise lv[level-1].
			if(mountInfo.consume[0] != 0) {
				sb.Append(Singleton<DBTableManager>.Instance.defineItem[mountInfo.consume[0]].objName);
				sb.Append("_FPS");
				GameObject mountItem = RSC.Instance(sb.ToString());
				sb.Length = 0;
				mountItem.transform.parent = controller.FPSMounted.slotHand;
				mountItem.transform.localPosition = Vector3.zero;
				mountItem.transform.localEulerAngles = Vector3.zero;
				controller.FPSMounted.consume[0] = mountItem;
				mountItem.SetActive(false);

				mountItem.GetPhotonView().viewID = photonView.viewID + 4;

				Consume consume = mountItem.GetComponent<Consume>();
				DefineItem define = Singleton<DBTableManager>.Instance.defineItem[mountInfo.consume[0]];
				int level = Singleton<DataManager>.Instance.gameData.userInventory.bomb[define.slotNum-1].level;
				if(level == 0) {
					consume.amount = (int)(Singleton<DBTableManager>.Instance.refConsume[mountInfo.consume[0]].refValue);
				} else {
					consume.amount = (int)(Singleton<DBTableManager>.Instance.refConsume[mountInfo.consume[0]].lv[level-1]);
				}
			}
			// consume[1] follows the same steps as consume[0], but reads the medical list and
			// takes view offset 5.
			if(mountInfo.consume[1] != 0) {
				sb.Append(Singleton<DBTableManager>.Instance.defineItem[mountInfo.consume[1]].objName);
				sb.Append("_FPS");
				GameObject mountItem = RSC.Instance(sb.ToString());
				sb.Length = 0;
				mountItem.transform.parent = controller.FPSMounted.slotHand;
				mountItem.transform.localPosition = Vector3.zero;
				mountItem.transform.localEulerAngles = Vector3.zero;
				controller.FPSMounted.consume[1] = mountItem;
				mountItem.SetActive(false);

				mountItem.GetPhotonView().viewID = photonView.viewID + 5;

				Consume consume = mountItem.GetComponent<Consume>();
				DefineItem define = Singleton<DBTableManager>.Instance.defineItem[mountInfo.consume[1]];
				int level = Singleton<DataManager>.Instance.gameData.userInventory.medical[define.slotNum-1].level;
				if(level == 0) {
					consume.amount = (int)(Singleton<DBTableManager>.Instance.refConsume[mountInfo.consume[1]].refValue);
				} else {
					consume.amount = (int)(Singleton<DBTableManager>.Instance.refConsume[mountInfo.consume[1]].lv[level-1]);
				}
			}
			// User Info & HP Bar
			int i;
			// Every player in the room whose TagObject holds a transform gets its user info set
			// up. MultiPlayUserInfo.Initialize returns early for its own view, for other teams and
			// when a label already exists, so calling it for all players creates no second label.
			for(i=0;i<PhotonNetwork.room.playerCount;i++) {
				Transform tr = PhotonNetwork.playerList[i].TagObject as Transform;
				if(tr != null) {
					tr.GetComponent<MultiPlayUserInfo>().Initialize();
				}
			}
		} else {
			// Remote copies take no local input and show no camera or kick object.
			controller.enabled = false;
			controller.PlayerCam.gameObject.SetActive(false);
			controller.kickGO2.gameObject.SetActive(false);
			// Remote equipment comes from the first instantiation data entry, a string parsed into
			// UserMountInfo. Slots then follow the same offsets and attachment steps as the owner
			// branch.
			UserMountInfo mountInfo = PlayerPrefsPro.StringToClass<UserMountInfo>(photonView.instantiationData[0].ToString());
			if(mountInfo.primary != 0) {
				sb.Append(Singleton<DBTableManager>.Instance.defineItem[mountInfo.primary].objName);
				sb.Append("_FPS");
				GameObject mountWeapon = RSC.Instance(sb.ToString());
				sb.Length = 0;
				mountWeapon.transform.parent = controller.FPSMounted.slotHand;
				mountWeapon.transform.localPosition = Vector3.zero;
				mountWeapon.transform.localEulerAngles = Vector3.zero;
				controller.FPSMounted.primary = mountWeapon;
				mountWeapon.SetActive(false);

				mountWeapon.GetPhotonView().viewID = photonView.viewID + 1;
				mountWeapon.GetComponent<Weapon>().SetController(controller);
			}

			if(mountInfo.secondary != 0) {
				sb.Append(Singleton<DBTableManager>.Instance.defineItem[mountInfo.secondary].objName);
				sb.Append("_FPS");
				GameObject mountWeapon = RSC.Instance(sb.ToString());
				sb.Length = 0;
				mountWeapon.transform.parent = controller.FPSMounted.slotHand;
				mountWeapon.transform.localPosition = Vector3.zero;
				mountWeapon.transform.localEulerAngles = Vector3.zero;
				controller.FPSMounted.secondary = mountWeapon;
				mountWeapon.SetActive(false);

				mountWeapon.GetPhotonView().viewID = photonView.viewID + 2;
				mountWeapon.GetComponent<Weapon>().SetController(controller);
			}

			if(mountInfo.melee != 0) {
				sb.Append(Singleton<DBTableManager>.Instance.defineItem[mountInfo.melee].objName);
				sb.Append("_FPS");
				GameObject mountWeapon = RSC.Instance(sb.ToString());
				sb.Length = 0;
				mountWeapon.transform.parent = controller.FPSMounted.slotHand;
				mountWeapon.transform.localPosition = Vector3.zero;
				mountWeapon.transform.localEulerAngles = Vector3.zero;
				controller.FPSMounted.melee = mountWeapon;
				mountWeapon.SetActive(false);

				mountWeapon.GetPhotonView().viewID = photonView.viewID + 3;
				mountWeapon.GetComponent<Weapon>().SetController(controller);
			}

			if(mountInfo.head != 0) {
				GameObject mountHat = RSC.Instance(Singleton<DBTableManager>.Instance.defineItem[mountInfo.head].objName);
				mountHat.transform.parent = controller.FPSMounted.slotHead;
				mountHat.transform.localPosition = Vector3.zero;
				mountHat.transform.localEulerAngles = Vector3.zero;
				mountHat.transform.localScale = Vector3.one;
			}
			if(mountInfo.face != 0) {
				GameObject mountHat = RSC.Instance(Singleton<DBTableManager>.Instance.defineItem[mountInfo.face].objName);
				mountHat.transform.parent = controller.FPSMounted.slotFace;
				mountHat.transform.localPosition = Vector3.zero;
				mountHat.transform.localEulerAngles = Vector3.zero;
				mountHat.transform.localScale = Vector3.one;
			}
			if(mountInfo.back != 0) {
				GameObject mountHat = RSC.Instance(Singleton<DBTableManager>.Instance.defineItem[mountInfo.back].objName);
				mountHat.transform.parent = controller.FPSMounted.slotBack;
				mountHat.transform.localPosition = Vector3.zero;
				mountHat.transform.localEulerAngles = Vector3.zero;
				mountHat.transform.localScale = Vector3.one;
			}
			if(mountInfo.foot != 0) {
				GameObject mountHat = RSC.Instance(Singleton<DBTableManager>.Instance.defineItem[mountInfo.foot].objName);
				mountHat.transform.parent = controller.FPSMounted.slotFoot[0];
				mountHat.transform.localPosition = Vector3.zero;
				mountHat.transform.localEulerAngles = Vector3.zero;
				mountHat.transform.localScale = Vector3.one;

				mountHat = RSC.Instance(Singleton<DBTableManager>.Instance.defineItem[mountInfo.foot].objName);
				mountHat.transform.parent = controller.FPSMounted.slotFoot[1];
				mountHat.transform.localPosition = Vector3.zero;
				mountHat.transform.localEulerAngles = Vector3.zero;
				mountHat.transform.localScale = Vector3.one;
			}
			if(mountInfo.skin != 0) {
				sb.Append("Skin/");
				sb.Append(Singleton<DBTableManager>.Instance.defineItem[mountInfo.skin].objName);
				Texture tex = Resources.Load<Texture>(sb.ToString());
				sb.Length = 0;
				controller.playerSkin = new Material(Shader.Find("Mobile/Diffuse"));	//	구글 ad하면 메테리얼을 캐시에 못올림, 그래서 skin 바꿀때는 새로 생성
				controller.playerSkin.mainTexture = tex;
				controller.skinMeshRenderer.material = controller.playerSkin;
			}
			if(mountInfo.consume[0] != 0) {
				sb.Append(Singleton<DBTableManager>.Instance.defineItem[mountInfo.consume[0]].objName);
				sb.Append("_FPS");
				GameObject mountItem = RSC.Instance(sb.ToString());
				sb.Length = 0;
				mountItem.transform.parent = controller.FPSMounted.slotHand;
				mountItem.transform.localPosition = Vector3.zero;
				mountItem.transform.localEulerAngles = Vector3.zero;
				controller.FPSMounted.consume[0] = mountItem;
				mountItem.SetActive(false);

				mountItem.GetPhotonView().viewID = photonView.viewID + 4;

				Consume consume = mountItem.GetComponent<Consume>();
				DefineItem define = Singleton<DBTableManager>.Instance.defineItem[mountInfo.consume[0]];
				int level = Singleton<DataManager>.Instance.gameData.userInventory.bomb[define.slotNum-1].level;
				if(level == 0) {
					consume.amount = (int)(Singleton<DBTableManager>.Instance.refConsume[mountInfo.consume[0]].refValue);
				} else {
					consume.amount = (int)(Singleton<DBTableManager>.Instance.refConsume[mountInfo.consume[0]].lv[level-1]);
				}
			}
			if(mountInfo.consume[1] != 0) {
				sb.Append(Singleton<DBTableManager>.Instance.defineItem[mountInfo.consume[1]].objName);
				sb.Append("_FPS");
				GameObject mountItem = RSC.Instance(sb.ToString());
				sb.Length = 0;
				mountItem.transform.parent = controller.FPSMounted.slotHand;
				mountItem.transform.localPosition = Vector3.zero;
				mountItem.transform.localEulerAngles = Vector3.zero;
				controller.FPSMounted.consume[1] = mountItem;
				mountItem.SetActive(false);

				mountItem.GetPhotonView().viewID = photonView.viewID + 5;

				Consume consume = mountItem.GetComponent<Consume>();
				DefineItem define = Singleton<DBTableManager>.Instance.defineItem[mountInfo.consume[1]];
				int level = Singleton<DataManager>.Instance.gameData.userInventory.medical[define.slotNum-1].level;
				if(level == 0) {
					consume.amount = (int)(Singleton<DBTableManager>.Instance.refConsume[mountInfo.consume[1]].refValue);
				} else {
					consume.amount = (int)(Singleton<DBTableManager>.Instance.refConsume[mountInfo.consume[1]].lv[level-1]);
				}
			}

			// Ragdoll Setting
			Transform[] childLst = gameObject.GetComponentsInChildren<Transform>(true);
			// The list includes inactive children. Every transform not tagged Player or Magnet
			// moves to layer 13, including the equipment attached above, since it is already
			// parented here.
			foreach(Transform child in childLst) {
				if(child.tag != "Player" && child.tag != "Magnet") {
					child.gameObject.layer = 13;
				}
			}
			// User Info & HP Bar
			GetComponent<MultiPlayUserInfo>().Initialize();
		}
		// Runs last in both branches, after all equipment has been attached to the controller's
		// slots.
		controller.InitPlayerState();
	}

	void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info) {
		
		// Write order and read order must match: position, rotation, weapon root rotation, hand
		// type, animation state. Both enums travel as a single byte, so their values must fit 0 to
		// 255.
		if(stream.isWriting) {
			stream.SendNext(transform.position);
			stream.SendNext(transform.rotation);
			stream.SendNext(controller.WeaponRoot.rotation);
			stream.SendNext((byte)controller.handType);
			stream.SendNext((byte)animController.animState);
		} else {
			correctPlayerPos = (Vector3)stream.ReceiveNext();
			correctPlayerRot = (Quaternion)stream.ReceiveNext();
			correctWeaponRot = (Quaternion)stream.ReceiveNext();
			// ReceiveNext returns object, so the value is unboxed as byte before the enum cast.
			updateHandType = (FPSController.HandType)(byte)stream.ReceiveNext();
			animState = (AnimState)(byte)stream.ReceiveNext();
		}
	}
	
	void Update() {
		if(!photonView.isMine) {
			// With a factor of deltaTime times 5 at 60 frames per second, each frame closes about
			// 8% of the remaining gap, so the copy trails the owner smoothly.
			transform.position = Vector3.Lerp(transform.position, correctPlayerPos, Time.deltaTime * 5);
			transform.rotation = Quaternion.Lerp(transform.rotation, correctPlayerRot, Time.deltaTime * 5);
			controller.WeaponRoot.rotation = Quaternion.Lerp(controller.WeaponRoot.rotation, correctWeaponRot, Time.deltaTime * 5);
			if(updateHandType != controller.handType) {
				// Switching only on change avoids calling SetHandType every frame.
				controller.SetHandType(updateHandType);
			}
			animController.animState = animState;
		}
	}
}
