/*
 * Purchase confirmation window. Activate reports UI off and asks the Store for product data if it
 * is not ready. It then shows the window, fills the text, item and price labels, keeps the
 * callbacks and plays the tween. Accept starts a purchase through PluginManager, Cancel runs the
 * cancel callback, and Deactivate hides the window and reports UI on.
 */
using System;
using UnityEngine;

public class PurchaseWindow : MonoBehaviour
{
    public UILabel textLabel;
    public UILabel itemLabel;
    public UILabel priceLabel;

    private UITweener tween;

    private bool active;

    private Action<object[]> acceptCallback;
    private object[] acceptArguments;
    private Action cancelCallback;

    private GameObject uGameObject;

    private void Awake()
    {
        uGameObject = gameObject;
        tween = uGameObject.GetComponent<UITweener>();
    }

    public void Activate(string text, Action<object[]> acceptCallback = null, object[] acceptArguments = null, Action cancelCallback = null)
    {
        UIManager.TriggerActivateUI(false);

        if (!Store.Instance.StoreReady)
        {
            // Data is requested only when StoreReady is false, and the window opens without
            // waiting for it.
            Store.Instance.RequestProductData();
        }

        gameObject.SetActive(true);
        active = true;
        textLabel.text = text;

        String translationKey = null;
        IAPType iapType = IAPType.reclaim_01_shard_maxi_pack;
        // With iapType set to the maxi pack, this resolves to the pack 06 key. The default case
        // would leave translationKey null for NguiLocalize.
        switch (iapType)
        {
            case IAPType.reclaim_01_shard_mini_pack:
                translationKey = "blackmarket_menu_shardpack01_upgrade_name";
                break;
            case IAPType.reclaim_01_shard_small_pack:
                translationKey = "blackmarket_menu_shardpack02_upgrade_name";
                break;
            case IAPType.reclaim_01_shard_standard_pack:
                translationKey = "blackmarket_menu_shardpack03_upgrade_name";
                break;
            case IAPType.reclaim_01_shard_large_pack:
                translationKey = "blackmarket_menu_shardpack04_upgrade_name";
                break;
            case IAPType.reclaim_01_shard_super_pack:
                translationKey = "blackmarket_menu_shardpack05_upgrade_name";
                break;
            case IAPType.reclaim_01_shard_maxi_pack:
                translationKey = "blackmarket_menu_shardpack06_upgrade_name";
                break;
            default:
                break;
        }

        itemLabel.text = UIUtility.NguiLocalize(translationKey, UIUtility.LetterCase.Upper);
		priceLabel.text = "30元";

        // Replaced on every call, so omitted arguments clear earlier ones.
        this.acceptCallback = acceptCallback;
        this.acceptArguments = acceptArguments;
        this.cancelCallback = cancelCallback;
        tween.PlayForward();
    }

    public void Deactivate()
    {
        // The active flag makes a second Deactivate do nothing, so UI is reported on once per
        // opening.
        if (active)
        {
            active = false;
            uGameObject.SetActive(false);
            UIManager.TriggerActivateUI(true);
        }
    }

    public void Accept()
    {
        UIManager.TriggerActivateUI(false);
        active = false;

        // A non-null accept callback is the condition for the purchase call. The callback itself
        // is not called in this method.
        if (acceptCallback != null)
        {
			PluginManager.Purchase("pack30");
        }
    }

    public void Cancel()
    {
        UIManager.TriggerActivateUI(false);
        active = false;

        if (cancelCallback != null)
            cancelCallback();
    }
}
