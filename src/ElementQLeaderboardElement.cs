/*
 * Displays one leaderboard row: rank, username, score and an optional holes-completed column, with
 * a highlighted style for one row. Every Refresh overload funnels into the five-argument string
 * overload. That overload writes all texts and applies either the highlighted or the normal
 * background and fonts. The ManagedEntryRef overloads then replace the username with localized
 * text.
 */
using UnityEngine;

[JsonDataClass(true, true, true), AddComponentMenu("")]
public class ElementQLeaderboardElement : PoolJson
{
    public MUIText RankText;
    public MUIText UsernameText;
    public MUIText ScoreText;
    public MUIText HolesCompletedText;
    public MUIImage BackgroundImage;
    public Color ColorRowHighlighted;
    public MUIFontStyle FontStyleUnhighlighted;
    public MUIFontStyle FontStyleHighlighted;
    public MUIFontStyle FontStyleScoreUnhighlighted;
    public MUIFontStyle FontStyleScoreHighlighted;

    public ElementQLeaderboardElement()
    {
    }

    public ElementQLeaderboardElement(string rank, string username, string score, bool highlighted)
    {
        this.Refresh(rank, username, score, highlighted);
    }

    public void Refresh(string rank, string username, string score, bool highlighted)
    {
        // Passes an empty holes-completed value, which hides that column.
        this.Refresh(rank, username, score, string.Empty, highlighted);
    }

    public void Refresh(string rank, string username, string score, string holesCompleted, bool highlighted)
    {
        this.RankText.SetUnlocalizedText(rank, false);
        this.UsernameText.SetUnlocalizedText(username, false);
        this.ScoreText.SetUnlocalizedText(score, false);
        this.HolesCompletedText.SetUnlocalizedText(holesCompleted, false);
        // The column shows only for a non-empty value; e.g. "12" shows it and string.Empty hides
        // it.
        this.HolesCompletedText.gameObject.SetActive(holesCompleted != string.Empty);
        // An unhighlighted row is reset to a white background, so refreshing a row as
        // unhighlighted drops an earlier highlight.
        this.BackgroundImage.color = (!highlighted) ? Color.white : this.ColorRowHighlighted;
        this.RankText.fontStyle = (!highlighted) ? this.FontStyleUnhighlighted : this.FontStyleHighlighted;
        this.UsernameText.fontStyle = (!highlighted) ? this.FontStyleUnhighlighted : this.FontStyleHighlighted;
        this.ScoreText.fontStyle = (!highlighted) ? this.FontStyleScoreUnhighlighted : this.FontStyleScoreHighlighted;
        this.HolesCompletedText.fontStyle = (!highlighted) ? this.FontStyleScoreUnhighlighted : this.FontStyleScoreHighlighted;
    }

    public void Refresh(string rank, ManagedEntryRef username, string score, bool highlighted)
    {
        this.Refresh(rank, username, score, string.Empty, highlighted);
    }

    public void Refresh(string rank, ManagedEntryRef username, string score, string holesCompleted, bool highlighted)
    {
        // The username is first cleared with an empty unlocalized string, then set from the
        // localized entry.
        this.Refresh(rank, string.Empty, score, holesCompleted, highlighted);
        this.UsernameText.SetText(username);
    }

    public override void OnJsonSpawn()
    {
    }

    public override void OnDespawn()
    {
    }
}
