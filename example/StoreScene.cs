// The in-app store of GameMain: the alert and billing listeners on "_MainManager", the store popup with its tabs,
// product list and row prefabs as InAppManager binds them, and the wallet buttons that open it on their tab.
using UnityEngine;

public static partial class Scenes
{
	static partial void StoreScene(Transform root)
	{
		GameObject manager = root.FindChild("_MainManager").gameObject;
		manager.AddComponent<EtceteraEventListener>();
		manager.AddComponent<StoreKitEventListener>();
		MainManager mm = manager.GetComponent<MainManager>();
		InAppManager iap = manager.transform.FindChild("InAppManager").GetComponent<InAppManager>();

		GameObject store = Popup("Popup_InApp", root, mm, "HideObject");
		iap.root = Obj("Products", store.transform).transform;
		iap.loading = Obj("Loading", store.transform);
		iap.loading.SetActive(false);

		// The tabs: a click selects the radio toggle, whose change runs OnSelectTap(value, name). The tab
		// button's own click selects it too, with the store's "hasChanged" (true) as NGUI's bool parameter;
		// MainManager.ShowPanelAlert copies that call and opens that parameter's object.
		UIButton[] tabs = new UIButton[4];
		string[] names = { "Button_Gold", "Button_Gem", "Button_UpScroll", "Button_BUpScroll" };
		GameObject[] wallets = { mm.buttonGold, mm.buttonCash, mm.buttonUpScroll, mm.buttonBUpScroll };
		for (int i = 0; i < 4; i++)
		{
			UIToggle t = Obj<UISprite>(names[i], store.transform).gameObject.AddComponent<UIToggle>();
			t.GetComponent<UISprite>().spriteName = "Popup_btn10_bar";
			t.group = 2;
			t.onChange.Add(Ev(iap, "OnSelectTap", (t, "value"), (t, "name")));
			tabs[i] = t.gameObject.AddComponent<UIButton>();
			tabs[i].onClick.Add(Ev(t, "Set", (store.transform, "hasChanged")));
			// The wallet button opens the store on its tab.
			UIButton wallet = wallets[i].GetComponent<UIButton>();
			wallet.onClick.Add(Ev(mm, "ShowObject", store));
			wallet.onClick.Add(Ev(t, "Set", (store.transform, "hasChanged")));
		}
		iap.goldTapButton = tabs[0].transform;
		iap.cashTapButton = tabs[1].transform;
		iap.upScrollTapButton = tabs[2].transform;
		iap.productListGold.tapButton = tabs[0];
		iap.productListGem.tapButton = tabs[1];
		iap.productListScroll.tapButton = tabs[2];
		iap.productListGold.prefab = Product("ProductGold", false);
		iap.productListGem.prefab = Product("ProductGem", true);
		iap.productListScroll.prefab = Product("ProductScroll", false);
	}

	/// <summary>A product row: a button with the labels and sprites ProductListPrefab.Initialize fills (gems
	/// have a bonus and no currency sprite).</summary>
	static GameObject Product(string name, bool gem)
	{
		ProductListPrefab p = Obj<ProductListPrefab>(name);
		p.gameObject.AddComponent<UIButton>();
		p.productName = Obj<UILabel>("Label_Name", p.transform).gameObject.AddComponent<UILocalize>();
		p.icon = Obj<UISprite>("Sprite_Icon", p.transform);
		p.amount = Obj<UILabel>("Label_Amount", p.transform);
		if (gem) p.bonus = Obj<UILabel>("Label_Bonus", p.transform);
		else p.buyType = Obj<UISprite>("Sprite_BuyType", p.transform);
		p.buyPrice = Obj<UILabel>("Label_Price", p.transform);
		return Engine.RegisterPrefab("GameMain/" + name, p.gameObject);
	}
}
