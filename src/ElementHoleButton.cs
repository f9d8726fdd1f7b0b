/*
 * Drives one hole tile in a regular hole list from the serialized HoleProgress in holeValues. Init
 * shows the tile as locked (null or flagged), unplayed (play icon) or played (score, average and
 * four trophies tinted by trophyCount). OnJsonSpawn attaches the enabled and disabled click
 * handlers and OnDespawn detaches them. An enabled click starts the hole. A disabled click runs
 * either the non-premium path or a premium-lock dialog, at most once per two seconds.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ElementHoleButton : PoolJson
{
    public MUIImage playIcon;
    public MUIImage lockedIcon;
    public MUIText lockedText;
    public MUIText scoreText;
    public MUIText averageText;
    public MUIText holeLabel;
    public MUIButton holeButton;
    public MUIImage trophy1;
    public MUIImage trophy2;
    public MUIImage trophy3;
    public MUIImage trophy4;
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef textHoleNum;
    /// <summary>
    /// Trophy tints: trophy i (1 to 4) uses trophyAwarded when trophyCount is at least i.
    /// </summary>
    public Color trophyAwarded;
    public Color trophyUnawarded;
    [JsonDataField]
    public HoleProgress holeValues;
    /// <summary>
    /// Starts at -1 and is overwritten from holeValues.holeNumber only in Init's unlocked branch.
    /// </summary>
    [JsonDataField]
    public int holeNumber = -1;

    public override void OnJsonSpawn()
    {
        holeButton.clickCallback = (MUICallback)Delegate.Combine(holeButton.clickCallback, new MUICallback(DoButtonAction));
        holeButton.disabledClickCallback = (MUICallback)Delegate.Combine(holeButton.disabledClickCallback, new MUICallback(DisabledButtonAction));
    }

    /// <summary>
    /// Detaches the handlers added in OnJsonSpawn; matching is by target and method, so repeated
    /// spawns do not stack handlers.
    /// </summary>
    public override void OnDespawn()
    {
        holeButton.clickCallback = (MUICallback)Delegate.Remove(holeButton.clickCallback, new MUICallback(DoButtonAction));
        holeButton.disabledClickCallback = (MUICallback)Delegate.Remove(holeButton.disabledClickCallback, new MUICallback(DisabledButtonAction));
    }

    public void Init()
    {
        // A missing HoleProgress is treated as locked: only the lock icon and text stay visible
        // and the button is disabled.
        if ((holeValues == null) || holeValues.locked)
        {
            lockedIcon.gameObject.SetActive(true);
            lockedText.gameObject.SetActive(true);
            holeButton.SetDisabled(true);
            trophy1.gameObject.SetActive(false);
            trophy2.gameObject.SetActive(false);
            trophy3.gameObject.SetActive(false);
            trophy4.gameObject.SetActive(false);
            holeLabel.gameObject.SetActive(false);
            scoreText.gameObject.SetActive(false);
            averageText.gameObject.SetActive(false);
            playIcon.gameObject.SetActive(false);
        }
        else
        {
            lockedIcon.gameObject.SetActive(false);
            lockedText.gameObject.SetActive(false);
            holeButton.SetDisabled(false);
            holeLabel.gameObject.SetActive(true);
            this.holeNumber = holeValues.holeNumber;
            holeLabel.SetText(textHoleNum, this.holeNumber.ToString());
            // N0 formats with group separators, no decimals and the current culture, e.g. 1234.6
            // becomes "1,235" under en-US. The text is set even when the branch below hides it.
            scoreText.SetUnlocalizedText(holeValues.score.ToString("N0"), false);
            // No trophy and no positive score means never played, so only the play icon shows.
            if ((holeValues.trophyCount <= 0) && (holeValues.score <= 0f))
            {
                playIcon.gameObject.SetActive(true);
                scoreText.gameObject.SetActive(false);
                averageText.gameObject.SetActive(false);
                trophy1.gameObject.SetActive(false);
                trophy2.gameObject.SetActive(false);
                trophy3.gameObject.SetActive(false);
                trophy4.gameObject.SetActive(false);
            }
            else
            {
                playIcon.gameObject.SetActive(false);
                scoreText.gameObject.SetActive(true);
                averageText.gameObject.SetActive(true);
                trophy1.gameObject.SetActive(true);
                trophy2.gameObject.SetActive(true);
                trophy3.gameObject.SetActive(true);
                trophy4.gameObject.SetActive(true);
                // Example: with trophyCount 2, trophy1 and trophy2 take trophyAwarded and trophy3
                // and trophy4 take trophyUnawarded; with a count of 4 or more, all four are
                // awarded.
                trophy1.SetColor(holeValues.trophyCount > 0 ? trophyAwarded : trophyUnawarded);
                trophy2.SetColor(holeValues.trophyCount > 1 ? trophyAwarded : trophyUnawarded);
                trophy3.SetColor(holeValues.trophyCount > 2 ? trophyAwarded : trophyUnawarded);
                trophy4.SetColor(holeValues.trophyCount > 3 ? trophyAwarded : trophyUnawarded);
            }
        }
    }

    /// <summary>
    /// True only for a non-premium account whose hole number is above GameManager's free hole count
    /// for this game; e.g. with 3 free holes, hole 4 gives true and hole 3 false.
    /// </summary>
    private bool NonpremiumLockedHole()
    {
        bool flag = false;
        if (!GameManager.instance.NonpremiumAccount)
        {
            flag = false;
        }
        else
        {
            flag = holeValues.holeNumber > GameManager.instance.GetNonPremiumHoleCount(holeValues.game);
        }
        return flag;
    }

    private void DoButtonAction()
    {
        GameManager.instance.StartGameFromElement(new GameListElement(this.holeValues));
    }

    /// <summary>
    /// disabledCoroutine doubles as a busy flag: while one run is pending, further disabled clicks
    /// are ignored.
    /// </summary>
    private void DisabledButtonAction()
    {
        if(this.disabledCoroutine == null)
        {
            this.disabledCoroutine = this.DoDisabledButtonAction();
            StartCoroutine(this.disabledCoroutine);
        }
    }

    /// <summary>
    /// A non-premium locked hole calls GA.API.Design.NewEvent and
    /// UpsightHelper.instance.LockedNonPremiumTrigger; any other disabled hole shows
    /// HoleLockedPremium. The flag clears after two seconds, so a tap at 1.5s after the first is
    /// ignored.
    /// </summary>
    IEnumerator DoDisabledButtonAction()
    {
        bool freeHolesPlayed = this.NonpremiumLockedHole();
        if (freeHolesPlayed)
        {
            GA.API.Design.NewEvent("Subscription:ClickLocked");
            UpsightHelper.instance.LockedNonPremiumTrigger();
        }
        else
        {
            Dialog.DoDialog(GlobalDialogData.instance.HoleLockedPremium, null, null, new object[0]);
        }
        yield return new WaitForSeconds(2f);
        this.disabledCoroutine = null;
    }

    /// <summary>
    /// Null when idle; holds the running DoDisabledButtonAction iterator until its two-second wait
    /// ends.
    /// </summary>
    IEnumerator disabledCoroutine;
}
