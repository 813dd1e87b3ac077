// The menu scene's shop, the black market (ShopMenu): a scroll view of product rows (name, price, buy
// button in its button set) whose buttons call ShopMenu's purchase handlers, the game-pad's StoreMenu over
// the same buttons, and the restore button. The main panel's "ShopButton" opens it, and so does the
// hangar's redirect dialogue through HangarMenu.shopOpener.
using UnityEngine;

namespace Player
{
    public static partial class MenuScene
    {
        // Each row: ShopMenu's field prefix (capitalised, the rows' object names), its purchase handler,
        // the name's key after "blackmarket_menu_".
        static readonly string[][] shopRows =
        {
            new[] { "Gift1", "OnPurchaseGift1", "gift1_name" },
            new[] { "Gift2", "OnPurchaseGift2", "gift2_name" },
            new[] { "coreMultiplier", "OnPurchaseCoreDoublerClicked", "core_doubler_name" },
            new[] { "miniShardPack", "OnPurchaseMiniShardsClicked", "shardpack01_upgrade_name" },
            new[] { "smallShardPack", "OnPurchaseSmallShardsClicked", "shardpack02_upgrade_name" },
            new[] { "standardShardPack", "OnPurchaseStandartShardsClicked", "shardpack03_upgrade_name" },
            new[] { "largeShardPack", "OnPurchaseLargeShardsClicked", "shardpack04_upgrade_name" },
            new[] { "superShardPack", "OnPurchaseSuperShardsClicked", "shardpack05_upgrade_name" },
            new[] { "maxiShardPack", "OnPurchaseMaxiShardsClicked", "shardpack06_upgrade_name" },
            new[] { "headstartPack", "OnPurchaseHeadstartPackClicked", "headstart_pack_name" },
            new[] { "scoreXPack", "OnPurchaseScoreXPackClicked", "score_x_pack_name" },
        };

        static partial void BuildShop(GameObject uiRoot)
        {
            GameObject panel = Panel("Shop");
            ShopMenu shop = panel.AddComponent<ShopMenu>();
            shop.dialogueWindow = Dialogue;
            shop.approvalWindow = Approval;
            // BlackMarketTabClicked is left off the opening: with Store.StoreReady fixed false it would
            // announce "store not ready" on every opening; OnEnable refreshes the rows the same way.
            OpenButton("ShopButton", "main_menu_shop", panel, Call(shop, "ScreenReady"));
            BackButton(panel, Call(shop, "ScreenInactive"), Call(shop, "OnReturnToMainMenu"));
            Button(panel, "RestorePurchases", "blackmarket_menu_restore", Call(shop, "OnRestorePurchasesClicked"));

            // The hangar's redirect dialogue plays ShopOpener's tweens: the shop shows and the hangar closes.
            UIPlayTween open = ShopOpener.AddComponent<UIPlayTween>();
            open.tweenTarget = panel;
            open.enableThenPlay = true;
            open.resetOnPlay = true;
            open.playOnClick = false;
            GameObject hangar = uiRoot.transform.Find("Hangar").gameObject;
            open.onFinished.Add(Call(hangar.GetComponent<HangarMenu>(), "ScreenInactive"));
            open.onFinished.Add(Call(hangar.GetComponent<NguiCustomDisableSelf>(), "DisableSelf"));
            open.onFinished.Add(Call(shop, "ScreenReady"));
            open.onFinished.Add(Call(Blocker, "ActivateUI"));

            GameObject view = Child(panel, "BlackMarketView");
            view.AddComponent<UIPanel>();
            shop.blackMarketView = view.AddComponent<UIScrollView>();
            GameObject grid = Child(view, "BlackMarketGrid");
            grid.AddComponent<UIGrid>();
            StoreMenu pad = panel.AddComponent<StoreMenu>();
            pad.scroller = grid.AddComponent<UICenterOnChild>();
            pad.btns = new GameObject[shopRows.Length];
            pad.selectBtns = new GameObject[shopRows.Length];
            for (int i = 0; i < shopRows.Length; i++)
            {
                string f = shopRows[i][0], name = char.ToUpperInvariant(f[0]) + f.Substring(1);
                // The pad centres on a button's great-grandparent: item > frame > button set > button.
                GameObject item = Child(grid, name + "Item");
                UIToggle select = Child(item, name + "Select").AddComponent<UIToggle>();
                select.group = 4;
                pad.selectBtns[i] = select.gameObject;
                Label(item, name + "Name", "blackmarket_menu_" + shopRows[i][2]);
                Set(shop, f + "Price", Label(item, name + "Price", null));
                GameObject set = Child(Child(item, name + "Frame"), name + "ButtonSet");
                Set(shop, f + "ButtonSet", set);
                pad.btns[i] = Button(set, name + "Buy", "blackmarket_menu_buy", Call(shop, shopRows[i][1]));
                Set(shop, f == "Gift1" ? "Gift1kButton" : f + "Button", pad.btns[i]);
            }
        }
    }
}
