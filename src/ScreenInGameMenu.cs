/*
 * Builds the in-game menu from GameManager state each time it spawns: it labels the current game
 * with its title and icon, chooses which buttons are visible, then resizes the grey backer and
 * moves the game icon to fit that button count. Visibility depends on currentGameMode and
 * WaitingForPlayerToStartGame. Each click handler only forwards to GameManager, and the Start and
 * Demo handlers hide the main-menu button first. Handlers are attached on spawn and detached on
 * despawn, so a pooled instance never carries duplicates.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenInGameMenu : PoolScreen
{
	public MUIButton				ButtonResume;
	public MUIButton				ButtonStart;
	public MUIButton				ButtonHowToPlay;
    public MUIButton				ButtonMainMenu;
    public MUIButton				ButtonDemo;

    public MUIImage MenuBacker;
    public GameObject GameIcon;
    public MUIImage GameImage;
    public MUIText GameText;

    public MUITextureAsset AdaptabilityImage;
    public MUITextureAsset AttentionImage;
    public MUITextureAsset AwarenessImage;
    public MUITextureAsset IntentionImage;
    public MUITextureAsset SynchronicityImage;

    /// <summary>
    /// Layout values for two, three and four visible buttons: each extra button adds 1.25 to the
    /// backer height and moves the icon 0.6 lower.
    /// </summary>
    float gameIconYPosThreeButton = 0.0f;
    float greyBackerHeightTwoButton = 3.25f;
    float greyBackerHeightThreeButton = 4.5f;
    float greyBackerHeightFourButton = 5.75f;
    float gameIconYPosTwoButton = 0.6f;
    float gameIconYPosFourButton = -0.6f;

    public ScreenInGameMenu()
        : base()
    {
        this.depth = new Depth( Depth.DepthEnum.ScreenDepth );
    }


    public override void OnScreenSpawn()
    {
        ButtonResume.clickCallback += ResumeGameCallBack;
        ButtonStart.clickCallback += StartGameCallBack;
        ButtonHowToPlay.clickCallback += HowToPlayCallBack;
        ButtonMainMenu.clickCallback += MainMenuCallBack;
        ButtonDemo.clickCallback += DemoCallBack;

        SetGameIcon();

        float gameIconY = 0.0f;
			
		// Walkthrough keeps two buttons (Start or Resume, plus How To Play): backer 3.25, icon y
		// 0.6. Freestyle while waiting adds Main Menu and Demo: backer 5.75, icon y -0.6. Any
		// other mode while waiting adds only Main Menu: backer 4.5, icon y 0.0.
		if (GameManager.instance.currentGameMode == GameMode.Walkthrough)
		{
			ButtonMainMenu.gameObject.SetActive( false );
            ButtonDemo.gameObject.SetActive(false);

            MenuBacker.height = greyBackerHeightTwoButton;
            gameIconY = gameIconYPosTwoButton;
		}
        else if(GameManager.instance.currentGameMode == GameMode.Freestyle && GameManager.instance.WaitingForPlayerToStartGame)
        {
            ButtonMainMenu.gameObject.SetActive(true);
            ButtonDemo.gameObject.SetActive(true);
            MenuBacker.height = greyBackerHeightFourButton;
            gameIconY = gameIconYPosFourButton;
        }
		else if(GameManager.instance.WaitingForPlayerToStartGame)
		{
			ButtonMainMenu.gameObject.SetActive( true );
            ButtonDemo.gameObject.SetActive(false);
            MenuBacker.height = greyBackerHeightThreeButton;
            gameIconY = gameIconYPosThreeButton;
		}
            
        // Once the game has started, this overrides any branch above and forces the two-button
        // layout whatever the mode. Non-Walkthrough modes that are not waiting match no branch
        // above, so they get their layout only here.
        if(!GameManager.instance.WaitingForPlayerToStartGame)
        {
            ButtonMainMenu.gameObject.SetActive( false );
            ButtonDemo.gameObject.SetActive(false);
            MenuBacker.height = greyBackerHeightTwoButton;
            gameIconY = gameIconYPosTwoButton;
        }

        // Keeps the icon's x and replaces its y; the two-argument Vector3 constructor sets z to 0.
        GameIcon.transform.localPosition = new Vector3(GameIcon.transform.localPosition.x, gameIconY);

        // Exactly one of Start and Resume is visible: Start before the game begins, Resume after.
        ButtonStart.gameObject.SetActive( GameManager.instance.WaitingForPlayerToStartGame );
        ButtonResume.gameObject.SetActive( !GameManager.instance.WaitingForPlayerToStartGame );
    }

    void SetGameIcon()
    {
        // Game IDs with no case here, such as Meta or Average, leave the text and image as the
        // previous spawn set them.
        switch (GameManager.instance.currentGame)
        {
            case THINQGameID.Adaptability:
                GameText.SetText(ScreenGameHUD.instance.textAdaptability);
                GameImage.SetImageTexture(AdaptabilityImage);
                break;
            case THINQGameID.Attention:
                GameText.SetText(ScreenGameHUD.instance.textAttention);
                GameImage.SetImageTexture(AttentionImage);
                break;
            case THINQGameID.Awareness:
                GameText.SetText(ScreenGameHUD.instance.textAwareness);
                GameImage.SetImageTexture(AwarenessImage);
                break;
            case THINQGameID.Intention:
                GameText.SetText(ScreenGameHUD.instance.textIntention);
                GameImage.SetImageTexture(IntentionImage);
                break;
            case THINQGameID.Synchronicity:
                GameText.SetText(ScreenGameHUD.instance.textSynchronicity);
                GameImage.SetImageTexture(SynchronicityImage);
                break;
        }
    }

    
    public override void OnDespawn()
	{
		ButtonResume.clickCallback -= ResumeGameCallBack;
		ButtonHowToPlay.clickCallback -= HowToPlayCallBack;
		ButtonMainMenu.clickCallback -= MainMenuCallBack;
		ButtonStart.clickCallback -= StartGameCallBack;
        ButtonDemo.clickCallback -= DemoCallBack;
	}

	void ResumeGameCallBack()
	{
		GameManager.instance.ResumeGame();
	}
	
	void StartGameCallBack()
	{
		// Main Menu is hidden before the game starts, so the button is already gone if this menu
		// is shown again mid-game.
		ButtonMainMenu.gameObject.SetActive( false );
		
		GameManager.instance.StartTheGameAlready();
	}
	
	void HowToPlayCallBack()
	{
		GameManager.instance.ShowHowToPlay();
	}
	
	void MainMenuCallBack()
	{
		GameManager.instance.ReturnToMainMenu();
	}

    void DemoCallBack()
    {
        // The mode is switched to Demo before the start call, so the game starts in Demo mode.
        GameManager.instance.currentGameMode = GameMode.Demo;
        ButtonMainMenu.gameObject.SetActive(false);
        GameManager.instance.StartTheGameAlready();
    }
}
