/*
 * Drives one hole tile in a competition hole list. Init picks the game's icon and localized name
 * from the serialized myGameAndHole. It then shows the tile as completed (checkmark and score,
 * button disabled), locked (disabled, set up in a coroutine) or playable. OnJsonSpawn attaches
 * both click handlers and OnDespawn detaches them, and Init and both handlers read the same
 * myGameAndHole. An enabled click starts the hole only while the matching competition is still
 * active, and a click on a disabled tile opens a dialog saying why it cannot be played.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// AddComponentMenu with an empty path keeps this component out of Unity's Add Component menu.
/// </summary>
[JsonDataClass(true, true, true), AddComponentMenu("")]
public class ElementCompetitionHoleButton : PoolJson
{
    /// <summary>
    /// Init shows or hides holeLabel, gameIcon, checkmarkIcon and scoreText for each state, and
    /// gives gameNameText the game's name whenever the game matches a case.
    /// </summary>
    public MUIText gameNameText;
    public MUIText holeLabel;
    public MUIButton holeButton;
    public MUIImage gameIcon;
    public MUIImage checkmarkIcon;
    public MUIText scoreText;
    /// <summary>
    /// One localized name per game; Init picks the one matching myGameAndHole.game.
    /// </summary>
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
    /// <summary>
    /// Textures for gameIcon, one per game, chosen in the same switch as the names.
    /// </summary>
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
    [RequireType(typeof(MUITextureAsset))]
    public AssetManagerRef iconLock;
    /// <summary>
    /// Localized hole-number format; Init and SetLocked pass gameHoleNumber as its argument.
    /// </summary>
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textHoleNum;
    public Color lockColor;
    /// <summary>
    /// Assigned by ElementCompetitionHoleButtonEntry.PopulatePrefab and read by Init and both click
    /// handlers.
    /// </summary>
    [JsonDataField]
    public GameListElement myGameAndHole;

    public override void OnJsonSpawn()
    {
        holeButton.clickCallback = (MUICallback)Delegate.Combine(holeButton.clickCallback, new MUICallback(DoButtonAction));
        holeButton.disabledClickCallback = (MUICallback)Delegate.Combine(holeButton.disabledClickCallback, new MUICallback(DisabledButtonAction));
    }

    /// <summary>
    /// Delegate.Remove matches by target and method, so these new delegates remove the ones added
    /// in OnJsonSpawn. Without this, each further spawn would add another copy, and one click would
    /// run the action several times.
    /// </summary>
    public override void OnDespawn()
    {
        holeButton.clickCallback = (MUICallback)Delegate.Remove(holeButton.clickCallback, new MUICallback(DoButtonAction));
        holeButton.disabledClickCallback = (MUICallback)Delegate.Remove(holeButton.disabledClickCallback, new MUICallback(DisabledButtonAction));
    }

    /// <summary>
    /// Starts the hole only when its courseID equals that of GameManager's closest competition and
    /// that competition is active. Otherwise, for example for a tile whose courseID differs, it
    /// shows the CompetitionFinished dialog with BackToMenuFromCompetition passed as its callback.
    /// </summary>
    private void DoButtonAction()
    {
        if (myGameAndHole.courseID == GameManager.instance.ClosestCompetition.courseID && GameManager.instance.CompetitionActive)
        {
            GameManager.instance.StartGameFromElement(myGameAndHole);
        }
        else
        {
            Dialog.DoDialog(GlobalDialogData.instance.CompetitionFinished, new MUICallback(GameManager.instance.BackToMenuFromCompetition), null, new object[0]);
        }
    }

    /// <summary>
    /// Completed is checked before locked, so a hole flagged both gets the completed message; a
    /// disabled tile flagged neither shows nothing.
    /// </summary>
    private void DisabledButtonAction()
    {
        if (myGameAndHole.completed)
        {
            Dialog.DoDialog(GlobalDialogData.instance.CompetitionHoleCompleted, null, null, new object[0]);
        }
        else if (myGameAndHole.locked)
        {
            Dialog.DoDialog(GlobalDialogData.instance.CompetitionHoleLocked, null, null, new object[0]);
        }
    }

    /// <summary>
    /// The switch has no default, so a game outside these five leaves the icon and name as they
    /// were. States are then checked in the order completed, locked, playable.
    /// </summary>
    public void Init()
    {
        switch (this.myGameAndHole.game)
        {
            case THINQGameID.Awareness:
                this.gameIcon.SetImageTexture(this.iconAwareness.Get<MUITextureAsset>());
                this.gameNameText.SetText(this.textAwareness);
                break;

            case THINQGameID.Attention:
                this.gameIcon.SetImageTexture(this.iconAttention.Get<MUITextureAsset>());
                this.gameNameText.SetText(this.textAttention);
                break;

            case THINQGameID.Synchronicity:
                this.gameIcon.SetImageTexture(this.iconSynchronicity.Get<MUITextureAsset>());
                this.gameNameText.SetText(this.textSynchronicity);
                break;

            case THINQGameID.Intention:
                this.gameIcon.SetImageTexture(this.iconIntention.Get<MUITextureAsset>());
                this.gameNameText.SetText(this.textIntention);
                break;

            case THINQGameID.Adaptability:
                this.gameIcon.SetImageTexture(this.iconAdaptability.Get<MUITextureAsset>());
                this.gameNameText.SetText(this.textAdaptability);
                break;
        }
        // Completed: the checkmark replaces the game icon and the score is shown as unlocalized
        // text, e.g. a score of 85 displays as "85".
        if (this.myGameAndHole.completed)
        {
            this.holeButton.SetDisabled(true);
            this.holeLabel.gameObject.SetActive(true);
            this.holeLabel.SetText(this.textHoleNum, this.myGameAndHole.gameHoleNumber.ToString());
            this.gameIcon.gameObject.SetActive(false);
            this.checkmarkIcon.gameObject.SetActive(true);
            this.scoreText.gameObject.SetActive(true);
            this.scoreText.SetUnlocalizedText(this.myGameAndHole.score.ToString(), false);
        }
        else if (this.myGameAndHole.locked)
        {
            // Locked setup runs as a coroutine so that part of it can wait one frame.
            this.StartCoroutine(this.SetLocked());
        }
        else
        {
            // Playable: every widget is set explicitly, so the result does not depend on what the
            // tile showed before.
            this.holeButton.SetDisabled(false);
            this.holeLabel.gameObject.SetActive(true);
            this.holeLabel.SetText(this.textHoleNum, this.myGameAndHole.gameHoleNumber.ToString());
            this.gameIcon.gameObject.SetActive(true);
            this.checkmarkIcon.gameObject.SetActive(false);
            this.scoreText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Applies the locked look at once: disabled button, hole number and game icon visible,
    /// checkmark and score hidden.
    /// </summary>
    private IEnumerator SetLocked()
    {
        this.holeButton.SetDisabled(true);
        this.holeLabel.gameObject.SetActive(true);
        this.holeLabel.SetText(this.textHoleNum, this.myGameAndHole.gameHoleNumber.ToString());
        this.gameIcon.gameObject.SetActive(true);
        this.checkmarkIcon.gameObject.SetActive(false);
        this.scoreText.gameObject.SetActive(false);
        // Waits one frame before checking the game mode; in that one mode the label is set active
        // again after the frame.
        yield return null;
        if (GameManager.instance.currentGameMode == GameMode.AddressWeakness)
        {
            this.holeLabel.gameObject.SetActive(true);
        }
    }
}
