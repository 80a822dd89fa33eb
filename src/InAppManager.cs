/*
 * Builds a row of store buttons for one of three tabs (gold, gem or scroll) and routes each
 * button's click to a purchase handler. OnSelectTap marks the chosen tab, sets listType and
 * rebuilds the row through UpdateProductList only when the tab changes; picking the gem tab first
 * calls RequestInApp to start Google billing setup. Each spawned button is named after its table
 * index, and that name comes back as the string argument of PurchaseGold, PurchaseCash or
 * PurchaseScroll. Gold and scroll purchases record their kind in DataManager and show a
 * confirmation alert, while gem purchases go straight to GoogleIAB.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class InAppManager : MonoBehaviour {
	
	public Transform freeGemButton;
	public Transform upScrollButton;
	public Transform bUpScrollButton;
	
	// List.
	public Transform goldButton;
	public Transform gemButton;
	public Transform goldTapButton;
	public Transform cashTapButton;
	public Transform upScrollTapButton;
	public Transform root;
	public GameObject loading;
	
	[Serializable]
	public class ProductListGold {
		public GameObject prefab;
		public UIButton tapButton;
	}
	public ProductListGold productListGold;
	
	[Serializable]
	public class ProductListGem {
		public GameObject prefab;
		public UIButton tapButton;
	}
	public ProductListGem productListGem;
	
	[Serializable]
	public class ProductListScroll {
		public GameObject prefab;
		public UIButton tapButton;
	}
	public ProductListScroll productListScroll;
	
	/// <summary>
	/// Buttons spawned by the last rebuild, destroyed and cleared before the next set is spawned.
	/// </summary>
	private List<GameObject> products = new List<GameObject>();
	
	public enum ProductListType {
		Gold = 0,
		Gem,
		Scroll,
		None,
	}
	public ProductListType listType = ProductListType.None;
	/// <summary>
	/// Starts as None, so the first selection of any of the four known tab names differs from it
	/// and always builds a list.
	/// </summary>
	private ProductListType lastListType = ProductListType.None;

	// Use this for initialization
	void Start () {
	}
	
	public void OnSelectTap(bool state, string buttonName) {
		
		// Calls with state false are ignored, so only the tab being turned on does any work.
		if(state == false) return;
		
		// Each branch gives the chosen tab the overay sprite and the other two the bar sprite;
		// Button_UpScroll and Button_BUpScroll both end on the scroll tab.
		if(buttonName == "Button_Gold") {
			productListGold.tapButton.normalSprite = "Popup_btn10_overay";
			productListGem.tapButton.normalSprite = "Popup_btn10_bar";
			productListScroll.tapButton.normalSprite = "Popup_btn10_bar";
			
			listType = ProductListType.Gold;
		}
		else if(buttonName == "Button_Gem") {
			productListGold.tapButton.normalSprite = "Popup_btn10_bar";
			productListGem.tapButton.normalSprite = "Popup_btn10_overay";
			productListScroll.tapButton.normalSprite = "Popup_btn10_bar";
			
			listType = ProductListType.Gem;
			// Called before the rebuild so billing setup can start; because lastListType becomes
			// Gem below either way, tapping the gem tab again will not redraw the list even after
			// haveInAppList turns true.
			RequestInApp();
		}
		else if(buttonName == "Button_UpScroll") {
			productListGold.tapButton.normalSprite = "Popup_btn10_bar";
			productListGem.tapButton.normalSprite = "Popup_btn10_bar";
			productListScroll.tapButton.normalSprite = "Popup_btn10_overay";
			
			listType = ProductListType.Scroll;
		}
		else if(buttonName == "Button_BUpScroll") {
			productListGold.tapButton.normalSprite = "Popup_btn10_bar";
			productListGem.tapButton.normalSprite = "Popup_btn10_bar";
			productListScroll.tapButton.normalSprite = "Popup_btn10_overay";
			
			listType = ProductListType.Scroll;
		}
		
		// Reselecting the current tab returns here without destroying and respawning its buttons.
		if(listType == lastListType) return;
		
		lastListType = listType;
		
		UpdateProductList();
	}
	
	public void UpdateProductList() {
		
		loading.SetActive(true);
		
		for(int i = 0; i < products.Count; ++i) {
			Destroy(products[i]);
		}
		products.Clear();
		
		if(listType == ProductListType.Gold) {
			for(int i = 0; i < DBTableManager.Instance.productGold.Count; ++i) {
				
				// productGold holds indexes into defineProductList; the same index becomes the
				// object name that PurchaseGold parses back.
				DefineProductList tempDefineProductList = DBTableManager.Instance.defineProductList[DBTableManager.Instance.productGold[i]];
				
				GameObject p = GameObject.Instantiate(productListGold.prefab);
				p.GetComponent<ProductListPrefab>().Initialize(tempDefineProductList.productIdentifiers, tempDefineProductList.objName, (int)tempDefineProductList.amount, tempDefineProductList.buyType, (int)tempDefineProductList.buyPrice, tempDefineProductList.objName);
				p.name = DBTableManager.Instance.productGold[i].ToString();
				p.transform.parent = root;
				// Slots are 1-based and 256 units apart along x: slotNum 1 sits at 0 and slotNum 3
				// at 512, whatever the order in productGold.
				p.transform.localPosition = new Vector3(256 * (tempDefineProductList.slotNum - 1), 0, 0);
				p.transform.localScale = Vector3.one;
				products.Add(p);
				
				// The delegate names the method by string and binds its one argument to the
				// transform's name field, so a button named "4" calls PurchaseGold("4") on click;
				// renaming the method requires changing this string.
				EventDelegate ed = new EventDelegate(this, "PurchaseGold");
				ed.parameters[0].obj = p.transform;
				ed.parameters[0].field = "name";
				
				p.GetComponent<UIButton>().onClick.Add(ed);
			}
		}
		else if(listType == ProductListType.Gem) {
			
			// Returns with the old buttons already cleared and the loading object still active,
			// since the last line of the method is skipped.
			if(DBTableManager.Instance.haveInAppList == false) return;
			
			for(int i = 0; i < DBTableManager.Instance.inAppGem.Count; ++i) {
				
				DefineInAppList tempDefineInAppList = DBTableManager.Instance.defineInAppList[DBTableManager.Instance.inAppGem[i]];
				
				GameObject p = GameObject.Instantiate(productListGem.prefab);
				// Gem entries use the Initialize overload that takes bonus, currency code and
				// price as stored, with no int casts.
				p.GetComponent<ProductListPrefab>().Initialize(tempDefineInAppList.productIdentifiers, tempDefineInAppList.objName, tempDefineInAppList.amount, tempDefineInAppList.bonus, tempDefineInAppList.currencyCode, tempDefineInAppList.price, tempDefineInAppList.objName);
				p.name = DBTableManager.Instance.inAppGem[i].ToString();
				p.transform.parent = root;
				p.transform.localPosition = new Vector3(256 * (tempDefineInAppList.slotNum - 1), 0, 0);
				p.transform.localScale = Vector3.one;
				products.Add(p);
				
				EventDelegate ed = new EventDelegate(this, "PurchaseCash");
				ed.parameters[0].obj = p.transform;
				ed.parameters[0].field = "name";
				
				p.GetComponent<UIButton>().onClick.Add(ed);
			}
		}
		else if(listType == ProductListType.Scroll) {
			
			for(int i = 0; i < DBTableManager.Instance.productScroll.Count; ++i) {
				
				DefineProductList tempDefineProductList = DBTableManager.Instance.defineProductList[DBTableManager.Instance.productScroll[i]];
				
				GameObject p = GameObject.Instantiate(productListScroll.prefab);
				p.GetComponent<ProductListPrefab>().Initialize(tempDefineProductList.productIdentifiers, tempDefineProductList.objName, (int)tempDefineProductList.amount, tempDefineProductList.buyType, (int)tempDefineProductList.buyPrice, tempDefineProductList.objName);
				p.name = DBTableManager.Instance.productScroll[i].ToString();
				p.transform.parent = root;
				p.transform.localPosition = new Vector3(256 * (tempDefineProductList.slotNum - 1), 0, 0);
				p.transform.localScale = Vector3.one;
				products.Add(p);
				
				EventDelegate ed = new EventDelegate(this, "PurchaseScroll");
				ed.parameters[0].obj = p.transform;
				ed.parameters[0].field = "name";
				
				p.GetComponent<UIButton>().onClick.Add(ed);
			}
		}
		loading.SetActive(false);
	}
	
	public void RequestInApp() {
		
		if(DBTableManager.Instance.haveInAppList == true) return;
		
		string base64EncodedPublicKey = "YOUR_BASE64_ENCODED_PUBLIC_KEY";
		
		GoogleIAB.init(base64EncodedPublicKey);
	}
	
	public void PurchaseGold(string buttonName) {
		// purchaseType is 1 here and 2 in PurchaseScroll, and is set before the identifier is
		// checked, so an unlisted product still changes it.
		DataManager.Instance.purchaseType = 1;
		
		// The button name is the table index set in UpdateProductList; any other text would make
		// int.Parse throw FormatException.
		int idx = int.Parse(buttonName);
		
		DefineProductList tempDefineProductList = DBTableManager.Instance.defineProductList[idx];
		
		string[] buttonStr = new string[2];
		
		buttonStr[0] = "Buy";
		buttonStr[1] = "Cancel";
		
		//Gold.
		switch(tempDefineProductList.productIdentifiers) {
			case "gold_1":
				EtceteraAndroid.showAlert("Do you want to buy Gold?", "1000 Gold", buttonStr[0], buttonStr[1]);
				DataManager.Instance.purchaseGoldType = 1;
				break;
				
			case "gold_2":
				EtceteraAndroid.showAlert("Do you want to buy Gold?", "3000 Gold", buttonStr[0], buttonStr[1]);
				DataManager.Instance.purchaseGoldType = 2;
				break;
				
			case "gold_3":
				EtceteraAndroid.showAlert("Do you want to buy Gold?", "5000 Gold", buttonStr[0], buttonStr[1]);
				DataManager.Instance.purchaseGoldType = 3;
				break;
				
			case "gold_4":
				EtceteraAndroid.showAlert("Do you want to buy Gold?", "10000 Gold", buttonStr[0], buttonStr[1]);
				DataManager.Instance.purchaseGoldType = 4;
				break;
				
			case "gold_5":
				EtceteraAndroid.showAlert("Do you want to buy Gold?", "30000 Gold", buttonStr[0], buttonStr[1]);
				DataManager.Instance.purchaseGoldType = 5;
				break;
				
			case "gold_6":
				EtceteraAndroid.showAlert("Do you want to buy Gold?", "50000 Gold", buttonStr[0], buttonStr[1]);
				DataManager.Instance.purchaseGoldType = 6;
				break;
		}
	}
	
	public void PurchaseCash(string buttonName) {
		
		int idx = int.Parse(buttonName);
		
		DefineInAppList tempDefineInAppList = DBTableManager.Instance.defineInAppList[idx];
		
		// hack 방지 코드.
		if(tempDefineInAppList.priceAmountMicros == "0") {
			EtceteraAndroid.showAlert("경고", DataManager.Instance.gameData.userGameData.userName + " 고객님\n" + "불법 프로그램이 감지되어 온라인 입장을 금지합니다.\n문제가 계속될 경우 문의를 이용해주세요.", "확인");
		}
		else {
			GoogleIAB.purchaseProduct(tempDefineInAppList.productIdentifiers);
		}
	}
	
	public void PurchaseScroll(string buttonName) {
		DataManager.Instance.purchaseType = 2;
		
		int idx = int.Parse(buttonName);
		
		DefineProductList tempDefineProductList = DBTableManager.Instance.defineProductList[idx];
		
		string[] buttonStr = new string[2];
		
		buttonStr[0] = "Buy";
		buttonStr[1] = "Cancel";
		
		//Scroll.
		switch(tempDefineProductList.productIdentifiers) {
			case "scroll_1101":
				EtceteraAndroid.showAlert("Do you want to buy Scroll?", "Upgrade Scroll x 1", buttonStr[0], buttonStr[1]);
				DataManager.Instance.purchaseScrollType = 1;
				break;
				
			case "scroll_1102":
				EtceteraAndroid.showAlert("Do you want to buy Scroll?", "Upgrade Scroll x 5", buttonStr[0], buttonStr[1]);
				DataManager.Instance.purchaseScrollType = 2;
				break;
				
			case "scroll_1103":
				EtceteraAndroid.showAlert("Do you want to buy Scroll?", "Upgrade Scroll x 10", buttonStr[0], buttonStr[1]);
				DataManager.Instance.purchaseScrollType = 3;
				break;
				
			case "scroll_1201":
				EtceteraAndroid.showAlert("Do you want to buy Scroll?", "Blessed Upgrade Scroll x 1", buttonStr[0], buttonStr[1]);
				DataManager.Instance.purchaseScrollType = 4;
				break;
				
			case "scroll_1202":
				EtceteraAndroid.showAlert("Do you want to buy Scroll?", "Blessed Upgrade Scroll x 5", buttonStr[0], buttonStr[1]);
				DataManager.Instance.purchaseScrollType = 5;
				break;
				
			case "scroll_1203":
				EtceteraAndroid.showAlert("Do you want to buy Scroll?", "Blessed Upgrade Scroll x 10", buttonStr[0], buttonStr[1]);
				DataManager.Instance.purchaseScrollType = 6;
				break;
		}
	}
}
