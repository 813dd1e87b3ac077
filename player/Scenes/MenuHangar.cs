// The menu scene's hangar screen (HangarMenu): three tabs of scroll views, a row per upgrade type
// (name, level bar, price, upgrade button and its icon, MAX mark), the pilot-aid boost pack and the
// shard-to-core exchanges, each in an ExpandableDiv.
using UnityEngine;

namespace Player
{
    public static partial class MenuScene
    {
        /// <summary>
        /// Must run after BuildMain and BuildWindows, since OpenButton puts its button on MainPanel
        /// and the window fields copy Dialogue and Approval. The screen starts hidden; its button
        /// fades it in, then ScreenReady runs and clicks pass again. Back runs ScreenInactive and
        /// then OnReturnToMainMenu, before the main panel shows and the screen closes.
        /// </summary>
        static void BuildHangar()
        {
            GameObject panel = Panel("Hangar");
            HangarMenu hangar = panel.AddComponent<HangarMenu>();
            // The hangar gets the ShopOpener object itself, so the UIPlayTweens that BuildShop
            // adds to it later are still reached through this field.
            hangar.shopOpener = ShopOpener;
            hangar.dialogueWindow = Dialogue;
            hangar.approvalWindow = Approval;
            OpenButton("HangarButton", "main_menu_hangar", panel, Call(hangar, "ScreenReady"));
            BackButton(panel, Call(hangar, "ScreenInactive"), Call(hangar, "OnReturnToMainMenu"));

            // The views all start shown, so every row takes its level on the first opening; the tabs'
            // toggles then leave only the starting one (armory) shown.
            hangar.armoryView = View(panel, "ArmoryView");
            hangar.engineeringView = View(panel, "EngineeringView");
            hangar.hacksView = View(panel, "HacksView");
            // All three tabs share toggle group 1, so turning one on turns the others off. Only
            // armory starts active.
            hangar.armoryToggle = Tab(panel, "ArmoryTab", hangar.armoryView, true, Call(hangar, "ArmoryTabClicked"));
            hangar.engineeringToggle = Tab(panel, "EngineeringTab", hangar.engineeringView, false, Call(hangar, "EngineeringTabClicked"));
            hangar.hacksToggle = Tab(panel, "HacksTab", hangar.hacksView, false, Call(hangar, "HacksTabClicked"));
            hangar.startingToggle = hangar.armoryToggle;

            GameObject armory = hangar.armoryView.gameObject, engineering = hangar.engineeringView.gameObject, hacks = hangar.hacksView.gameObject;
            // Each pair gives a field prefix and a handler stem, for example gatlingPrice and
            // OnGatlingUpgradeClicked. A prefix HangarMenu lacks makes GetField return null, and
            // Set then throws a NullReferenceException.
            UpgradeRow(hangar, armory, "gatling", "Gatling");
            UpgradeRow(hangar, armory, "pounder", "Pounder");
            UpgradeRow(hangar, armory, "potency", "WeaponPotency");
            UpgradeRow(hangar, engineering, "maxHull", "MaxHull");
            UpgradeRow(hangar, engineering, "maxShield", "MaxShield");
            UpgradeRow(hangar, engineering, "shieldReg", "ShieldReg");
            UpgradeRow(hangar, engineering, "repair", "HullRepair");
            UpgradeRow(hangar, engineering, "magnet", "Magnet");
            UpgradeRow(hangar, hacks, "multiplier", "ScoreMultiplier");

            // Each ExpandableDiv gets its own id, 1 here and 2 for the exchange.
            GameObject boost = Div(hacks, "PilotAid", 1);
            Label(boost, "PilotAidName", "hangar_pilot_aid");
            // The pilot-aid pack fills HangarMenu's scoreMultiplierIncrease* fields. The amount
            // and price labels have no key, so HangarMenu writes their text.
            hangar.scoreMultiplierIncreaseAmount = Label(boost, "PilotAidAmount", null);
            hangar.scoreMultiplierIncreasePrice = Label(boost, "PilotAidPrice", null);
            hangar.scoreMultiplierIncreaseCoreIcon = Child(boost, "PilotAidCoreIcon");
            hangar.scoreMultiplierIncreaseShardIcon = Child(boost, "PilotAidShardIcon");
            Button(boost, "PilotAidBuy", "hangar_buy", Call(hangar, "OnPurchasePilotAidBoostClicked"));

            GameObject exchange = Div(hacks, "Exchange", 2);
            Label(exchange, "ExchangeName", "hangar_exchange");
            // The three arrays are matched by index and must stay the same length, six each. The
            // handler names are used exactly as HangarMenu declares them.
            string[] handlers = { "OnTranslate50", "OnTranslate100", "OnTranslate1000", "OnTranslatel1500", "OnTranslate15000", "OnTranslatel10000" };
            int[] shards = { 50, 100, 1000, 1500, 5000, 10000 }, cores = { 150, 400, 7500, 12000, 50000, 200000 };
            for (int i = 0; i < handlers.Length; i++)
                Button(exchange, "Exchange" + shards[i], null, Call(hangar, handlers[i])).GetComponent<UILabel>().text = shards[i] + " > " + cores[i];
        }

        /// <summary>
        /// A Child is active by default, so every view starts shown. Rows go under the returned
        /// scroll view's GameObject.
        /// </summary>
        static UIScrollView View(GameObject panel, string name)
        {
            GameObject view = Child(panel, name);
            view.AddComponent<UIPanel>();
            UIScrollView scroll = view.AddComponent<UIScrollView>();
            view.AddComponent<NguiScrollView>();
            return scroll;
        }

        /// <summary>A tab: one of the hangar's grouped toggles, showing its view while on.</summary>
        static UIToggle Tab(GameObject panel, string name, UIScrollView view, bool on, EventDelegate onChange)
        {
            // The localization key comes from the tab name: "EngineeringTab" becomes
            // "Engineering", then "hangar_engineering".
            UIToggle tab = Toggle(panel, name, "hangar_" + name.Replace("Tab", "").ToLowerInvariant(), 1, on, onChange);
            // UIToggledObjects keeps the view's active state matching the toggle, showing it while
            // on and hiding it while off.
            tab.gameObject.AddComponent<UIToggledObjects>().activate.Add(view.gameObject);
            return tab;
        }

        /// <summary>A row named after the handler On{name}UpgradeClicked, into HangarMenu's {field}* fields.</summary>
        static void UpgradeRow(HangarMenu hangar, GameObject view, string field, string name)
        {
            // With name "MaxHull" the objects are MaxHullRow, MaxHullLevel, MaxHullPrice and so
            // on. The field prefix maxHull sets maxHullProgress, maxHullPrice, maxHullButton,
            // maxHullButtonVisual and maxHullMaxVisual.
            GameObject row = Child(view, name + "Row");
            Label(row, name + "Name", "hangar_" + field);
            Set(hangar, field + "Progress", Bar<UIProgressBar>(row, name + "Level"));
            Set(hangar, field + "Price", Label(row, name + "Price", null));
            Set(hangar, field + "Button", Button(row, name + "Upgrade", "hangar_upgrade", Call(hangar, "On" + name + "UpgradeClicked")));
            Set(hangar, field + "ButtonVisual", Child(row, name + "UpgradeIcon"));
            // MaxVisual takes the label's GameObject, not the UILabel, so HangarMenu can show or
            // hide the whole mark.
            Set(hangar, field + "MaxVisual", Label(row, name + "Max", "hangar_max").gameObject);
        }

        /// <summary>An ExpandableDiv with its "NAMEMore"/"NAMELess" buttons; expanding one shrinks the other.</summary>
        static GameObject Div(GameObject parent, string name, int id)
        {
            GameObject go = Child(parent, name + "Div");
            // The scale tween starts at half height and is disabled, so it does not play on
            // creation. Its end calls ExpandableDiv.OnTweenEnd.
            TweenScale grow = go.AddComponent<TweenScale>();
            grow.from = new Vector3(1f, 0.5f, 1f);
            grow.duration = 0.25f;
            grow.enabled = false;
            ExpandableDiv div = go.AddComponent<ExpandableDiv>();
            div.id = id;
            grow.onFinished.Add(Call(div, "OnTweenEnd"));
            // The button names come from the div's name, for example PilotAidMore and
            // PilotAidLess, which keeps them unique for clicks by name.
            div.expandButton = Button(go, name + "More", "menu_more", Call(div, "Expand"));
            div.shrinkButton = Button(go, name + "Less", "menu_less", Call(div, "Shrink"));
            return go;
        }
    }
}
