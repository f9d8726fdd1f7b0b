/*
 * Drives one hole tile in a routine list from the serialized myGameAndHole. Init sets the
 * localized game name and an icon, using a checkmark for completed holes. A completed tile gets a
 * checkmarkColor tint, no label and a disabled button. A locked tile has no label and is disabled
 * by a coroutine, and a playable tile shows a white icon and the hole number. Only the enabled
 * click is handled: it passes myGameAndHole to GameManager to start the game.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[JsonDataClass(true, true, true), AddComponentMenu("")]
public class ElementRoutineHoleButton : PoolJson
{
    public MUIText gameNameText;
    public MUIText holeLabel;
    public MUIButton holeButton;
    public MUIImage gameIcon;
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textAttention;
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textAwareness;
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textSynchronicity;
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textIntention;
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textAdaptability;
    [RequireType(typeof(MUITextureAsset))]
    public AssetManagerRef iconAwareness;
    [RequireType(typeof(MUITextureAsset))]
    public AssetManagerRef iconAttention;
    [RequireType(typeof(MUITextureAsset))]
    public AssetManagerRef iconSynchronicity;
    [RequireType(typeof(MUITextureAsset))]
    public AssetManagerRef iconIntention;
    [RequireType(typeof(MUITextureAsset))]
    public AssetManagerRef iconAdaptability;
    /// <summary>
    /// Replaces the game icon once the hole is completed.
    /// </summary>
    [RequireType(typeof(MUITextureAsset))]
    public AssetManagerRef iconCheckmark;
    [RequireType(typeof(MUITextureAsset))]
    public AssetManagerRef iconLock;
    /// <summary>
    /// Localized hole-number format, filled with myGameAndHole.holeNumber.
    /// </summary>
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textHoleNum;
    /// <summary>
    /// Tint for the completed checkmark; playable tiles reset the icon to white.
    /// </summary>
    public Color checkmarkColor;
    public Color lockColor;
    /// <summary>
    /// Assigned by ElementRoutineHoleButtonEntry.PopulatePrefab.
    /// </summary>
    [JsonDataField]
    public GameListElement myGameAndHole;

    public override void OnJsonSpawn()
    {
        holeButton.clickCallback = (MUICallback)Delegate.Combine(holeButton.clickCallback, new MUICallback(DoButtonAction));
    }

    /// <summary>
    /// Detaches the handler added in OnJsonSpawn so repeated spawns do not stack it and start the
    /// game twice on one click.
    /// </summary>
    public override void OnDespawn()
    {
        holeButton.clickCallback = (MUICallback)Delegate.Remove(holeButton.clickCallback, new MUICallback(DoButtonAction));
    }

    private void DoButtonAction()
    {
        GameManager.instance.StartGameFromElement(myGameAndHole);
    }

    public void Init()
    {
        // No default case, so a game outside these five leaves the icon and name unchanged. E.g. a
        // completed Attention hole gets iconCheckmark instead of iconAttention but keeps the
        // Attention name.
        switch (this.myGameAndHole.game)
        {
            case THINQGameID.Awareness:
                this.gameIcon.SetImageTexture(this.myGameAndHole.completed ? this.iconCheckmark.Get<MUITextureAsset>() : this.iconAwareness.Get<MUITextureAsset>());
                this.gameNameText.SetText(this.textAwareness);
                break;

            case THINQGameID.Attention:
                this.gameIcon.SetImageTexture(this.myGameAndHole.completed ? this.iconCheckmark.Get<MUITextureAsset>() : this.iconAttention.Get<MUITextureAsset>());
                this.gameNameText.SetText(this.textAttention);
                break;

            case THINQGameID.Synchronicity:
                this.gameIcon.SetImageTexture(this.myGameAndHole.completed ? this.iconCheckmark.Get<MUITextureAsset>() : this.iconSynchronicity.Get<MUITextureAsset>());
                this.gameNameText.SetText(this.textSynchronicity);
                break;

            case THINQGameID.Intention:
                this.gameIcon.SetImageTexture(this.myGameAndHole.completed ? this.iconCheckmark.Get<MUITextureAsset>() : this.iconIntention.Get<MUITextureAsset>());
                this.gameNameText.SetText(this.textIntention);
                break;

            case THINQGameID.Adaptability:
                this.gameIcon.SetImageTexture(this.myGameAndHole.completed ? this.iconCheckmark.Get<MUITextureAsset>() : this.iconAdaptability.Get<MUITextureAsset>());
                this.gameNameText.SetText(this.textAdaptability);
                break;
        }
        if (this.myGameAndHole.completed)
        {
            this.holeButton.SetDisabled(true);
            this.holeLabel.gameObject.SetActive(false);
            this.gameIcon.SetColor(this.checkmarkColor);
        }
        else if (this.myGameAndHole.locked)
        {
            // Hidden now; SetLocked may show it again after a frame.
            this.holeLabel.gameObject.SetActive(false);
            this.StartCoroutine(this.SetLocked());
        }
        else
        {
            this.holeButton.SetDisabled(false);
            this.gameIcon.SetColor(Color.white);
            this.holeLabel.gameObject.SetActive(true);
            this.holeLabel.SetText(this.textHoleNum, this.myGameAndHole.holeNumber.ToString());
        }
    }

    /// <summary>
    /// Disables the button and waits one frame. Then, in the one game mode checked, it shows the
    /// hole-number label that Init hid.
    /// </summary>
    private IEnumerator SetLocked()
    {
        this.holeButton.SetDisabled(true);
        yield return null;
        if (GameManager.instance.currentGameMode == GameMode.AddressWeakness)
        {
            this.holeLabel.gameObject.SetActive(true);
            this.holeLabel.SetText(this.textHoleNum, this.myGameAndHole.holeNumber.ToString());
        }
    }
}
