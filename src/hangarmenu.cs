/*
 * Drives the hangar screen: three tabbed scroll views of upgrades and a boost, plus buttons that
 * exchange R3 for R1. On enable it fills every upgrade row and the boost row from
 * PlayerProgressionKeeper and GameData. It then listens to UpgradeManager.OnUpgradeCompleted, so
 * each finished upgrade redraws only its own row. Upgrade buttons only ask
 * GameData.Instance.UpgradeShop to advance an upgrade, and the result comes back through that
 * event rather than a return value. Failed purchases or exchanges play an "Invalid" sound and
 * offer a dialogue whose accept path hides the UI and plays the shop opener's tweens.
 */
using UnityEngine;

public class HangarMenu : MonoBehaviour {
    // References
    public GameObject shopOpener;

    // Main menu references
    public UIScrollView hacksView;
    public UIScrollView armoryView;
    public UIScrollView engineeringView;
    /// <summary>
    /// Used for every prompt that offers to send the player to the shop; each call passes
    /// OnGoToShopAccepted as the accept callback.
    /// </summary>
    public DialogueWindow dialogueWindow;
    /// <summary>
    /// Shown instead of the shop prompt when an upgrade fails and the core doubler is already
    /// unlocked, with no callback passed.
    /// </summary>
    public DialogueWindow approvalWindow;

    // Toggle references
    public UIToggle startingToggle;
    public UIToggle hacksToggle;
    public UIToggle armoryToggle;
    public UIToggle engineeringToggle;

    // Gatling
    public UIProgressBar gatlingProgress;
    /// <summary>
    /// Together with gatlingProgress above, each upgrade block holds the same five references: bar,
    /// price label, button, button visual and the marker shown in place of the button at level 7.
    /// RefreshUpgradeStatus switches them as one set.
    /// </summary>
    public UILabel gatlingPrice;
    public GameObject gatlingButton;
    public GameObject gatlingButtonVisual;
    public GameObject gatlingMaxVisual;

    // Pounder
    public UIProgressBar pounderProgress;
    public UILabel pounderPrice;
    public GameObject pounderButton;
    public GameObject pounderButtonVisual;
    public GameObject pounderMaxVisual;

    // Max hull
    public UIProgressBar maxHullProgress;
    public UILabel maxHullPrice;
    public GameObject maxHullButton;
    public GameObject maxHullButtonVisual;
    public GameObject maxHullMaxVisual;

    // Max shield
    public UIProgressBar maxShieldProgress;
    public UILabel maxShieldPrice;
    public GameObject maxShieldButton;
    public GameObject maxShieldButtonVisual;
    public GameObject maxShieldMaxVisual;

    // Shield regen
    public UIProgressBar shieldRegProgress;
    public UILabel shieldRegPrice;
    public GameObject shieldRegButton;
    public GameObject shieldRegButtonVisual;
    public GameObject shieldRegMaxVisual;

    // Magnet
    public UIProgressBar magnetProgress;
    public UILabel magnetPrice;
    public GameObject magnetButton;
    public GameObject magnetButtonVisual;
    public GameObject magnetMaxVisual;

    // Weapon potency
    public UIProgressBar potencyProgress;
    public UILabel potencyPrice;
    public GameObject potencyButton;
    public GameObject potencyButtonVisual;
    public GameObject potencyMaxVisual;

    // Score multiplier
    public UIProgressBar multiplierProgress;
    public UILabel multiplierPrice;
    public GameObject multiplierButton;
    public GameObject multiplierButtonVisual;
    public GameObject multiplierMaxVisual;

    // Repair
    public UIProgressBar repairProgress;
    public UILabel repairPrice;
    public GameObject repairButton;
    public GameObject repairButtonVisual;
    public GameObject repairMaxVisual;

    // Boosts
    public UILabel scoreMultiplierIncreaseAmount;
    public UILabel scoreMultiplierIncreasePrice;
    /// <summary>
    /// At most one of these two icons is shown, matching the currency type of the boost cost.
    /// </summary>
    public GameObject scoreMultiplierIncreaseCoreIcon;
    public GameObject scoreMultiplierIncreaseShardIcon;

    // Private variables
    private UIScrollView startingView;
    /// <summary>
    /// Own GameObject cached in Awake, checked with activeInHierarchy before ScreenReady or
    /// ScreenInactive touch anything.
    /// </summary>
    private GameObject go;
    /// <summary>
    /// Gates the tab-switch sound; set true in OnEnable and set false only by OnReturnToMainMenu.
    /// </summary>
    private bool menuOn = false;

    #region Start and Update

    void Awake() {
        go = gameObject;
        // Takes the scroll view from the first object the starting toggle activates, so that list
        // must be non-empty and its first entry must carry a UIScrollView, or Awake throws.
        startingView = startingToggle.gameObject.GetComponent<UIToggledObjects>().activate[0].GetComponent<UIScrollView>();
    }

    void OnEnable() {
        // Rows are filled before subscribing, so the screen shows current levels and prices
        // without waiting for an event; later events redraw single rows.
        PrepareContent();
        menuOn = true;
        UpgradeManager.OnUpgradeCompleted += OnUpgradeCompleted;
    }

    void OnDisable() {
        // Removing the handler here keeps the static event from calling a disabled menu and keeps
        // the next OnEnable from adding a second copy.
        UpgradeManager.OnUpgradeCompleted -= OnUpgradeCompleted;
    }

    public void OnReturnToMainMenu() {
        menuOn = false;
    }

    #endregion

    #region Screen management

    // Public
    // Called when the hangar menu appears on screen
    public float refreshTriggerPositionDiff = 0.001f;
    /// <summary>
    /// Selects the starting tab, resets its scroll view, then sets its local position to
    /// armoryView's x and y plus refreshTriggerPositionDiff. The same tiny offset follows every
    /// ResetPosition in this class, moving the view a hair off its reset position.
    /// </summary>
    public void ScreenReady() {
        if (go.activeInHierarchy) {
            startingToggle.value = true;
            startingView.ResetPosition();
            startingView.transform.localPosition = new Vector3(armoryView.transform.localPosition.x, armoryView.transform.localPosition.y + refreshTriggerPositionDiff, 0);
        }
    }

    // Called when the user closes the hangar menu
    public void ScreenInactive() {
        if (go.activeInHierarchy) {
        }
    }

    #endregion

    #region Button and Toggle actions

    // Tab clicks
    public void HacksTabClicked() {
        hacksView.ResetPosition();  // The scroll view gets messed up after switching between toggles.
        // Same nudge by refreshTriggerPositionDiff, here from the hacks view's own position; it
        // runs whether the toggle is turning on or off.
        hacksView.transform.localPosition = new Vector3(hacksView.transform.localPosition.x, hacksView.transform.localPosition.y + refreshTriggerPositionDiff, 0);
        // The rest runs only when the hacks tab became selected. The boost row is redrawn even if
        // menuOn is false, while the sound also needs menuOn.
        if (hacksToggle.value) {
            if (menuOn)
                if (SoundSystem.Instance != null)
                    if (SoundSystem.Instance.SoundManager != null)
                        SoundSystem.Instance.SoundManager.PlaySound("MenuTab");
            RefreshBoostStatus(Boost.BoostType.Score_Multiplier_Increase, scoreMultiplierIncreaseAmount, scoreMultiplierIncreasePrice, scoreMultiplierIncreaseCoreIcon, scoreMultiplierIncreaseShardIcon);
        }
    }

    public void ArmoryTabClicked() {
        armoryView.ResetPosition();  // The scroll view gets messed up after switching between toggles.
        armoryView.transform.localPosition = new Vector3(armoryView.transform.localPosition.x, armoryView.transform.localPosition.y + refreshTriggerPositionDiff, 0);
        // Only the sound depends on toggle state and menuOn; the reset and nudge above run on
        // every toggle change.
        if (armoryToggle.value && menuOn)
            if (SoundSystem.Instance != null)
                if (SoundSystem.Instance.SoundManager != null)
                    SoundSystem.Instance.SoundManager.PlaySound("MenuTab");
    }

    public void EngineeringTabClicked() {
        engineeringView.ResetPosition();  // The scroll view gets messed up after switching between toggles.
        engineeringView.transform.localPosition = new Vector3(engineeringView.transform.localPosition.x, engineeringView.transform.localPosition.y + refreshTriggerPositionDiff, 0);
        if (engineeringToggle.value && menuOn)
            if (SoundSystem.Instance != null)
                if (SoundSystem.Instance.SoundManager != null)
                    SoundSystem.Instance.SoundManager.PlaySound("MenuTab");
    }


    // Upgrade clicks
    public void OnGatlingUpgradeClicked() {
        // Nothing is returned here; success or failure arrives later through OnUpgradeCompleted,
        // which redraws the row or shows a prompt.
        GameData.Instance.UpgradeShop.AdvanceUpgrade(Upgrade.UpgradeType.Gatling_Damage);
    }

    public void OnPounderUpgradeClicked() {
        GameData.Instance.UpgradeShop.AdvanceUpgrade(Upgrade.UpgradeType.Pounder_Damage);
    }

    public void OnMaxHullUpgradeClicked() {
        GameData.Instance.UpgradeShop.AdvanceUpgrade(Upgrade.UpgradeType.Light_Gunship_Max_Hull);
    }

    public void OnMaxShieldUpgradeClicked() {
        GameData.Instance.UpgradeShop.AdvanceUpgrade(Upgrade.UpgradeType.Light_Gunship_Max_Shield);
    }

    public void OnShieldRegUpgradeClicked() {
        GameData.Instance.UpgradeShop.AdvanceUpgrade(Upgrade.UpgradeType.Light_Gunship_Shield_Reg);
    }

    public void OnMagnetUpgradeClicked() {
        GameData.Instance.UpgradeShop.AdvanceUpgrade(Upgrade.UpgradeType.Magnet);
    }

    public void OnWeaponPotencyUpgradeClicked() {
        GameData.Instance.UpgradeShop.AdvanceUpgrade(Upgrade.UpgradeType.Weapon_Potency);
    }

    public void OnScoreMultiplierUpgradeClicked() {
        GameData.Instance.UpgradeShop.AdvanceUpgrade(Upgrade.UpgradeType.Score_Multiplier);
    }

    public void OnHullRepairUpgradeClicked() {
        GameData.Instance.UpgradeShop.AdvanceUpgrade(Upgrade.UpgradeType.Hull_Repair);
    }
    
    //Translation clicks
    public void OnTranslate50() {
        // Exchanges a fixed bundle: 50 R3 for 150 R1, a rate of 3 R1 per R3. Larger bundles below
        // give better rates, up to 20 per R3. The test is greater-or-equal, so a balance of
        // exactly 50 succeeds and leaves 0.
        if (PlayerProgressionKeeper.Instance.Score.R3 >= 50) {
            // R1 is credited first, then R3 is taken by passing a negative amount to AddToBankR3.
            PlayerProgressionKeeper.Instance.AddToBankR1(150);
            PlayerProgressionKeeper.Instance.AddToBankR3(-50);
            // Records the exchange, passing the amount of R3 spent as the last argument.
            Umeng.GA.Use("13", 1, 50);
        } else {
            if (SoundSystem.Instance != null)
                if (SoundSystem.Instance.SoundManager != null)
                    SoundSystem.Instance.SoundManager.PlaySound("Invalid");
            // With too little R3 the player is offered the shop; accepting runs
            // OnGoToShopAccepted.
            dialogueWindow.Activate(UIUtility.NguiLocalize("redirect_to_shop"), delegate(object[] o) { OnGoToShopAccepted(o); });
        }
    }
    
    public void OnTranslate100() {
        if (PlayerProgressionKeeper.Instance.Score.R3 >= 100) {
            // 100 R3 for 400 R1, 4 per R3.
            PlayerProgressionKeeper.Instance.AddToBankR1(400);
            PlayerProgressionKeeper.Instance.AddToBankR3(-100);
            Umeng.GA.Use("14", 1, 100);
        } else {
            if (SoundSystem.Instance != null)
                if (SoundSystem.Instance.SoundManager != null)
                    SoundSystem.Instance.SoundManager.PlaySound("Invalid");
                dialogueWindow.Activate(UIUtility.NguiLocalize("redirect_to_shop"), delegate(object[] o) { OnGoToShopAccepted(o); });
        }
    }
    
    public void OnTranslate1000() {
        if (PlayerProgressionKeeper.Instance.Score.R3 >= 1000) {
            // 1000 R3 for 7500 R1, 7.5 per R3.
            PlayerProgressionKeeper.Instance.AddToBankR1(7500);
            PlayerProgressionKeeper.Instance.AddToBankR3(-1000);
            Umeng.GA.Use("15", 1, 1000);
        } else {
            if (SoundSystem.Instance != null)
                if (SoundSystem.Instance.SoundManager != null)
                    SoundSystem.Instance.SoundManager.PlaySound("Invalid");
            dialogueWindow.Activate(UIUtility.NguiLocalize("redirect_to_shop"), delegate(object[] o) { OnGoToShopAccepted(o); });
        }
    }
    
    public void OnTranslatel1500() {
        if (PlayerProgressionKeeper.Instance.Score.R3 >= 1500) {
            // 1500 R3 for 12000 R1, 8 per R3.
            PlayerProgressionKeeper.Instance.AddToBankR1(12000);
            PlayerProgressionKeeper.Instance.AddToBankR3(-1500);
            Umeng.GA.Use("16", 1, 1500);
        } else {
            if (SoundSystem.Instance != null)
                if (SoundSystem.Instance.SoundManager != null) {
                    SoundSystem.Instance.SoundManager.PlaySound("Invalid");
                }
            dialogueWindow.Activate(UIUtility.NguiLocalize("redirect_to_shop"), delegate(object[] o) { OnGoToShopAccepted(o); });
            
        }
    }
    
    public void OnTranslate15000() {
        // Threshold, credit and debit all use 5000 R3 for 50000 R1, 10 per R3.
        if (PlayerProgressionKeeper.Instance.Score.R3 >= 5000) {
            PlayerProgressionKeeper.Instance.AddToBankR1(50000);
            PlayerProgressionKeeper.Instance.AddToBankR3(-5000);
            Umeng.GA.Use("17", 1, 5000);
        } else {
            if (SoundSystem.Instance != null)
                if (SoundSystem.Instance.SoundManager != null)
                    SoundSystem.Instance.SoundManager.PlaySound("Invalid");
            dialogueWindow.Activate(UIUtility.NguiLocalize("redirect_to_shop"), delegate(object[] o) { OnGoToShopAccepted(o); });
        }
    }
    
    public void OnTranslatel10000() {
        if (PlayerProgressionKeeper.Instance.Score.R3 >= 10000) {
            // 10000 R3 for 200000 R1, 20 per R3.
            PlayerProgressionKeeper.Instance.AddToBankR1(200000);
            PlayerProgressionKeeper.Instance.AddToBankR3(-10000);
            Umeng.GA.Use("18", 1, 10000);
        } else {
            if (SoundSystem.Instance != null)
                if (SoundSystem.Instance.SoundManager != null)
                    SoundSystem.Instance.SoundManager.PlaySound("Invalid");
            dialogueWindow.Activate(UIUtility.NguiLocalize("redirect_to_shop"), delegate(object[] o) { OnGoToShopAccepted(o); });
        }
    }
    
    // Boost clicks
    public void OnPurchasePilotAidBoostClicked() {
        // PurchaseBoost reports its outcome as a bool, unlike upgrades which report through an
        // event. Any false result gets the same shop prompt as a short balance in the exchange
        // methods.
        bool purchaseResult = Booster.Instance.PurchaseBoost(Boost.BoostType.Score_Multiplier_Increase);
        if (purchaseResult) {
            // Redraws amount, price and currency icon so the new stock count shows at once.
            RefreshBoostStatus(Boost.BoostType.Score_Multiplier_Increase, scoreMultiplierIncreaseAmount, scoreMultiplierIncreasePrice, scoreMultiplierIncreaseCoreIcon, scoreMultiplierIncreaseShardIcon);
            if (SoundSystem.Instance != null)
            if (SoundSystem.Instance.SoundManager != null)
                SoundSystem.Instance.SoundManager.PlaySound("MenuHack");
        } else {
            if (SoundSystem.Instance != null)
                if (SoundSystem.Instance.SoundManager != null)
                    SoundSystem.Instance.SoundManager.PlaySound("Invalid");
            dialogueWindow.Activate(UIUtility.NguiLocalize("redirect_to_shop"), delegate(object[] o) { OnGoToShopAccepted(o); });
        }
    }

    #endregion

    #region Events subscribtions

    // Upgrade management
    void OnUpgradeCompleted(Upgrade.UpgradeType type, bool success) {
        // Success plays the upgrade sound and redraws only the row of the finished type.
        if (success) {
            if (SoundSystem.Instance != null)
                if (SoundSystem.Instance.SoundManager != null)
                    SoundSystem.Instance.SoundManager.PlaySound("MenuUpgrade");

            switch (type) {
            case Upgrade.UpgradeType.Gatling_Damage:
                RefreshUpgradeStatus(Upgrade.UpgradeType.Gatling_Damage, gatlingProgress, gatlingPrice, gatlingButton, gatlingButtonVisual, gatlingMaxVisual);
                break;
            case Upgrade.UpgradeType.Pounder_Damage:
                RefreshUpgradeStatus(Upgrade.UpgradeType.Pounder_Damage, pounderProgress, pounderPrice, pounderButton, pounderButtonVisual, pounderMaxVisual);
                break;
            case Upgrade.UpgradeType.Light_Gunship_Max_Hull:
                RefreshUpgradeStatus(Upgrade.UpgradeType.Light_Gunship_Max_Hull, maxHullProgress, maxHullPrice, maxHullButton, maxHullButtonVisual, maxHullMaxVisual);
                break;
            case Upgrade.UpgradeType.Light_Gunship_Max_Shield:
                RefreshUpgradeStatus(Upgrade.UpgradeType.Light_Gunship_Max_Shield, maxShieldProgress, maxShieldPrice, maxShieldButton, maxShieldButtonVisual, maxShieldMaxVisual);
                break;
            case Upgrade.UpgradeType.Light_Gunship_Shield_Reg:
                RefreshUpgradeStatus(Upgrade.UpgradeType.Light_Gunship_Shield_Reg, shieldRegProgress, shieldRegPrice, shieldRegButton, shieldRegButtonVisual, shieldRegMaxVisual);
                break;
            case Upgrade.UpgradeType.Magnet:
                RefreshUpgradeStatus(Upgrade.UpgradeType.Magnet, magnetProgress, magnetPrice, magnetButton, magnetButtonVisual, magnetMaxVisual);
                break;
            case Upgrade.UpgradeType.Weapon_Potency:
                RefreshUpgradeStatus(Upgrade.UpgradeType.Weapon_Potency, potencyProgress, potencyPrice, potencyButton, potencyButtonVisual, potencyMaxVisual);
                break;
            case Upgrade.UpgradeType.Score_Multiplier:
                RefreshUpgradeStatus(Upgrade.UpgradeType.Score_Multiplier, multiplierProgress, multiplierPrice, multiplierButton, multiplierButtonVisual, multiplierMaxVisual);
                break;
            case Upgrade.UpgradeType.Hull_Repair:
                RefreshUpgradeStatus(Upgrade.UpgradeType.Hull_Repair, repairProgress, repairPrice, repairButton, repairButtonVisual, repairMaxVisual);
                break;
            default:
                // An upgrade type without a case here throws, so a new UpgradeType needs a case
                // and its own set of row references.
                throw new System.ArgumentException("Upgrade type not found.");
            }
        } else {
            // On failure the prompt depends on progression: a plain notice if the core doubler is
            // unlocked, otherwise a shop offer for it.
            if (SoundSystem.Instance != null)
                if (SoundSystem.Instance.SoundManager != null)
                    SoundSystem.Instance.SoundManager.PlaySound("Invalid");
            // NOT ENOUGH CORES
            if (PlayerProgressionKeeper.Instance.Progression.CoreDoublerUnlocked) {
                approvalWindow.Activate(UIUtility.NguiLocalize("not_enough_cores"));
            } else {
                dialogueWindow.Activate(UIUtility.NguiLocalize("redirect_to_shop_for_core_doubler"), delegate(object[] o) { OnGoToShopAccepted(o); });
            }
        }
    }

    /// <summary>
    /// Shop accept path: hides the UI through UIManager, then plays forward every UIPlayTween on
    /// shopOpener. The dialogue's arguments are not used.
    /// </summary>
    void OnGoToShopAccepted(params object[] args) {
        // Deactivate menu
        UIManager.TriggerActivateUI(false);
 
        // Open shop window
        UIPlayTween[] tweenList = shopOpener.GetComponents<UIPlayTween>();
        foreach (UIPlayTween tween in tweenList) {
            tween.Play(true);
        }
    }

    #endregion

    #region Refresh content

    /// <summary>
    /// Redraws all nine upgrade rows and the one boost row from current progression; called from
    /// OnEnable.
    /// </summary>
    void PrepareContent() {
        // Refresh all upgrades
        RefreshUpgradeStatus(Upgrade.UpgradeType.Gatling_Damage, gatlingProgress, gatlingPrice, gatlingButton, gatlingButtonVisual, gatlingMaxVisual);
        RefreshUpgradeStatus(Upgrade.UpgradeType.Pounder_Damage, pounderProgress, pounderPrice, pounderButton, pounderButtonVisual, pounderMaxVisual);
        RefreshUpgradeStatus(Upgrade.UpgradeType.Light_Gunship_Max_Hull, maxHullProgress, maxHullPrice, maxHullButton, maxHullButtonVisual, maxHullMaxVisual);
        RefreshUpgradeStatus(Upgrade.UpgradeType.Light_Gunship_Max_Shield, maxShieldProgress, maxShieldPrice, maxShieldButton, maxShieldButtonVisual, maxShieldMaxVisual);
        RefreshUpgradeStatus(Upgrade.UpgradeType.Light_Gunship_Shield_Reg, shieldRegProgress, shieldRegPrice, shieldRegButton, shieldRegButtonVisual, shieldRegMaxVisual);
        RefreshUpgradeStatus(Upgrade.UpgradeType.Magnet, magnetProgress, magnetPrice, magnetButton, magnetButtonVisual, magnetMaxVisual);
        RefreshUpgradeStatus(Upgrade.UpgradeType.Weapon_Potency, potencyProgress, potencyPrice, potencyButton, potencyButtonVisual, potencyMaxVisual);
        RefreshUpgradeStatus(Upgrade.UpgradeType.Score_Multiplier, multiplierProgress, multiplierPrice, multiplierButton, multiplierButtonVisual, multiplierMaxVisual);
        RefreshUpgradeStatus(Upgrade.UpgradeType.Hull_Repair, repairProgress, repairPrice, repairButton, repairButtonVisual, repairMaxVisual);

        // Refresh all boosts
        RefreshBoostStatus(Boost.BoostType.Score_Multiplier_Increase, scoreMultiplierIncreaseAmount, scoreMultiplierIncreasePrice, scoreMultiplierIncreaseCoreIcon, scoreMultiplierIncreaseShardIcon);
    }

    /// <summary>
    /// Sets one row from the stored level. The bar shows Level / 7, so level 3 gives about 0.43 and
    /// level 7 fills it. Below 7 the button and price are shown and the price is read from
    /// itemList[Level], so the shop list needs an entry at each index from 0 to 6. At 7 the button,
    /// its visual and the price are hidden and the max marker is shown.
    /// </summary>
    private void RefreshUpgradeStatus(Upgrade.UpgradeType upgradeType, UIProgressBar progress, UILabel price, GameObject upgradeButton, GameObject upgradeButtonVisual, GameObject upgradeMaxVisual) {
        // Get player's data
        Upgrade upgrade = PlayerProgressionKeeper.Instance.Progression.GetUpgrade(upgradeType);
        progress.value = (float)upgrade.Level / (float)7;   // Animated

        if (upgrade.Level < 7) {
            // Not maxed out
            System.Collections.Generic.List<UpgradeShopItem> itemList = GameData.Instance.UpgradeShop.GetUpgradeItemList(upgradeType);

            // Activate upgrade button
            upgradeButton.SetActive(true);
            upgradeButtonVisual.SetActive(true);
            upgradeMaxVisual.SetActive(false);
            price.gameObject.SetActive(true);
            price.text = itemList[upgrade.Level].Cost.Amount.ToString();   // Cost of upgrade is already reflected on the new level that it won't
                                                                           // matter if the cost is displayed before or after the upgrade is
                                                                           // done.
        } else {
            // Maxed out
            price.gameObject.SetActive(false);
            upgradeButton.SetActive(false);
            upgradeButtonVisual.SetActive(false);
            upgradeMaxVisual.SetActive(true);
        }
    }

    /// <summary>
    /// Looks up stock count and package cost for a boost type. Headstart is handled although this
    /// class only passes Score_Multiplier_Increase; any other type throws.
    /// </summary>
    private void RefreshBoostStatus(Boost.BoostType boostType, UILabel amount, UILabel price, GameObject coreIcon, GameObject shardIcon) {
        int amountValue;
        Cost boostCost;

        switch (boostType) {
        case Boost.BoostType.Headstart:
            amountValue = PlayerProgressionKeeper.Instance.Progression.HeadstartAmount;
            boostCost = GameData.Instance.HeadstartPackageCost;
            break;
        case Boost.BoostType.Score_Multiplier_Increase:
            amountValue = PlayerProgressionKeeper.Instance.Progression.ScoreMultiplierIncreaseAmount;
            boostCost = GameData.Instance.ScoreMultiplierIncreasePackageCost;
            break;
        default:
            throw new System.ArgumentException("Boost type not found!");
        }

        // Update price and amount
        price.text = boostCost.Amount.ToString();

        // Update label (if exists)
        if (amount != null) {
            // Pads to at least three digits: 5 shows as 005, 42 as 042, and 1234 stays 1234.
            amount.text = string.Format("{0:000}", amountValue);
        }

        // Update icon
        coreIcon.SetActive(boostCost.Type == Cost.CostType.Core);
        // A cost type other than Core or Shard leaves both icons hidden.
        shardIcon.SetActive(boostCost.Type == Cost.CostType.Shard);
    }

    #endregion
}
