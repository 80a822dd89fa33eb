using UnityEngine;

// DECLARATIONS ONLY: the stage issue writes the behaviour.
public class FPSController : MonoBehaviour
{
	public enum HandType { Primary, Secondary, Melee, Bomb, Medical }

	public Weapon currentWeapon;
	public Weapon[] Weapons = new Weapon[3];
	public FPSMotor FPSControl;
	public FPSMountedSlots FPSMounted = new FPSMountedSlots();
	public FPSTouchControl FPSTouch = new FPSTouchControl();
	public HandType handType;
	public HandType lastHandType;
	public Transform PlayerCam;
	public Transform kickGO2;
	public Transform WeaponRoot;
	public Material playerSkin;
	public SkinnedMeshRenderer skinMeshRenderer;
	public bool reload;
	public float triggerTime;
	public float InputX;
	public float InputY;
	public float Sensitivity;
	public float SensitivityNormal;
	public float SensitivitySniper;

	public void InitPlayerState() { }
	public void KickBack() { }
	public void SetHandType(HandType type) { }
	public void SetHandType(Consume consume) { }
}

[System.Serializable]
public class FPSMountedSlots
{
	public Transform slotHand;
	public Transform slotHead;
	public Transform slotFace;
	public Transform slotBack;
	public Transform[] slotFoot = new Transform[2];
	public GameObject primary;
	public GameObject secondary;
	public GameObject melee;
	public GameObject[] consume = new GameObject[2];
}

[System.Serializable]
public class FPSTouchControl
{
	public bool WindowFireBtnPressed;
	public bool WindowJumpBtnPressed;
	public bool WindowReloadBtnPressed;
}
