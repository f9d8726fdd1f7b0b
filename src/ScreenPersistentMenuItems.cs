/*
 * Drives a persistent overlay of menu chrome: back and logout buttons, a menu title, Q score
 * progress, leaderboard and Q handicap lock icons, and a pull-down language picker. OnScreenSpawn
 * hooks button clicks and two GameManager events, then hides most anchors while the game is in the
 * Welcome state; OnDespawn unhooks the same set. DoMenuChange does most of the work: for each menu
 * it picks one of four layouts, toggles dozens of objects, and calls the reposition helpers that
 * place icons against label text bounds. The languageBarIsOpen flag is shared by the bar toggle
 * and the back handler, so a back press closes an open bar before it navigates.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// An empty menu path keeps this component out of Unity's Add Component menu.
/// </summary>
[AddComponentMenu("")]
public class ScreenPersistentMenuItems : PoolScreen {

	/// <summary>
	/// Five screen anchors that LanguageBarOnly shows or hides together, depending on whether the
	/// game is in the Welcome state.
	/// </summary>
	public MUIScreenAnchor		UpperMiddle;
	public MUIScreenAnchor		UpperRight;
	public MUIScreenAnchor		LowerRight;
	public MUIScreenAnchor		LowerMiddle;
	public MUIScreenAnchor		LowerLeft;

	/// <summary>
	/// ButtonLanguageBar and LanguageBackground are both wired to LanguageBarCallback, so tapping
	/// either one opens or closes the bar.
	/// </summary>
	public MUIButtonInvisible	ButtonLanguageBar;
	public GameObject			LanguageBar;
	public MUIButtonBase		LanguageBackground;
	/// <summary>
	/// Per-language picker buttons. When the bar opens, ButtonToggle activates only those that
	/// differ from the current language.
	/// </summary>
	public MUIButtonInvisible	ButtonChinese;
	public MUIButtonInvisible	ButtonEnglish;
	public MUIButtonInvisible	ButtonItalian;
	public MUIButtonInvisible	ButtonJapanesee;
	public MUIButtonInvisible	ButtonKorean;
	public MUIButtonInvisible	ButtonSpanish;
	/// <summary>
	/// Per-language images. ButtonToggle tints the one that matches the current language white.
	/// </summary>
	public MUIImage				Chinese;
	public MUIImage				English;
	public MUIImage				Italian;
	public MUIImage				Japanese;
	public MUIImage				Korean;
	public MUIImage				Spanish;
	public MUIImage BottomBlackBacker;
	public MUIText MenuLabel;
	public MUIButton ButtonLogout;
	public MUIButton ButtonBack;
	public GameObject LeaderboardLockParent;
	public MUIText LeaderboardLabel;
	public MUIImage LeaderboardScoreLock;
	public MUIImage LeaderboardScoreUnlocked;
	public MUIButtonInvisible ButtonLeaderboard;
	public MUIImage LeaderboardQuestionMark;
	public GameObject QHandicapLeaderboardParent;
	public MUIText QHandicapLeaderboardLabel;
	public MUIButtonInvisible ButtonQHandicapLeaderboard;
	public MUIImage QHandicapLeaderboardQuestionMark;

	/// <summary>
	/// Per-game lock and unlock icon pairs. They are filled in only by the default branch of
	/// DoMenuChange; every other layout hides them.
	/// </summary>
	public MUIImage LeaderboardLockAdaptability;
	public MUIImage LeaderboardLockAwareness;
	public MUIImage LeaderboardLockAttention;
	public MUIImage LeaderboardLockIntention;
	public MUIImage LeaderboardLockSynchronicity;
	public MUIImage LeaderboardUnlockAdaptability;
	public MUIImage LeaderboardUnlockAwareness;
	public MUIImage LeaderboardUnlockAttention;
	public MUIImage LeaderboardUnlockIntention;
	public MUIImage LeaderboardUnlockSynchronicity;
	public MUIText QScoreText;
	public MUIText QScoreLabel;
	public MUIImage ProgressBar;
	public MUIButtonInvisible ButtonQScore;
	public MUIImage BarOne;
	public MUIImage BarTwo;
	public MUIImage BarThree;
	public MUIImage BarFour;
	public MUIImage QScoreQuestionMark;

	public GameObject QHandicapLockParent;
	public MUIText QHandicapText;
	public MUIImage QHandicapLockAwareness;
	public MUIImage QHandicapUnlockAwareness;
	public MUIImage QHandicapLockAttention;
	public MUIImage QHandicapUnlockAttention;
	public MUIImage QHandicapLockAdaptability;
	public MUIImage QHandicapUnlockAdaptability;
	public MUIImage QHandicapLockIntention;
	public MUIImage QHandicapUnlockIntention;
	public MUIImage QHandicapLockSynchronicity;
	public MUIImage QHandicapUnlockSynchronicity;
	public MUIText QHandicapLabel;
	public MUIButtonInvisible ButtonQHandicap;
	public MUIImage QHandicapQuestionMark;

	/// <summary>
	/// Localized title entries. DoMenuChange passes one of them to MenuLabel.SetText for each menu
	/// that shows a title.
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
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textStatistics;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textMyQScores;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textQLeaderboards;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textCompetition;
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef textCompetitionLeaderboard;

	/// <summary>
	/// Open state of the language bar. LanguageBarCallback flips it, and OnNavigationBack reads it
	/// to decide whether a back press closes the bar instead of navigating.
	/// </summary>
	private bool languageBarIsOpen;

	/// <summary>
	/// Sets the screen depth when the object is constructed, before any spawn hook runs.
	/// </summary>
	public ScreenPersistentMenuItems(){
		depth = new Depth(Depth.DepthEnum.ScreenDepthClose);
	}
		
	/// <summary>
	/// Subscribes handlers with += so that OnDespawn can remove the same delegates with -=.
	/// </summary>
	public override void OnScreenSpawn(){
		ButtonLogout.clickCallback += LogoutCallback;
		ButtonBack.clickCallback += BackCallback;
		ButtonLeaderboard.clickCallback += InfoLeaderboard;
		ButtonQScore.clickCallback += InfoQScore;
		ButtonQHandicap.clickCallback += InfoQHandicap;
		ButtonQHandicapLeaderboard.clickCallback += InfoQHandicapLeaderboard;
		GameManager.instance.onMenuChange += DoMenuChange;
		GameManager.instance.onNavigateBack += OnNavigationBack;
		ButtonLanguageBar.clickCallback += LanguageBarCallback;
		LanguageBackground.clickCallback += LanguageBarCallback;
		// The language buttons are assigned with = and not +=, so each spawn replaces the handler
		// instead of adding another copy. OnDespawn does not touch these assignments.
		ButtonChinese.clickCallback = delegate { LanguageSelected(SystemLanguage.Chinese); };
		ButtonEnglish.clickCallback = delegate { LanguageSelected(SystemLanguage.English); };
		ButtonItalian.clickCallback = delegate { LanguageSelected(SystemLanguage.Italian); };
		ButtonJapanesee.clickCallback = delegate { LanguageSelected(SystemLanguage.Japanese); };
		ButtonKorean.clickCallback = delegate { LanguageSelected(SystemLanguage.Korean); };
		ButtonSpanish.clickCallback = delegate { LanguageSelected(SystemLanguage.Spanish); };
		// Runs after the hooks are in place and reads CurrentState only once, so the visibility it
		// sets holds until something else changes it.
		LanguageBarOnly();
	}
		
	/// <summary>
	/// GameManager.instance outlives this screen, so its two events must be unhooked here.
	/// Otherwise they would keep calling into a despawned screen.
	/// </summary>
	public override void OnDespawn (){
		ButtonLogout.clickCallback -= LogoutCallback;
		ButtonBack.clickCallback -= BackCallback;
		ButtonLeaderboard.clickCallback -= InfoLeaderboard;
		ButtonQScore.clickCallback -= InfoQScore;
		ButtonQHandicap.clickCallback -= InfoQHandicap;
		ButtonQHandicapLeaderboard.clickCallback -= InfoQHandicapLeaderboard;
		GameManager.instance.onMenuChange -= DoMenuChange;
		GameManager.instance.onNavigateBack -= OnNavigationBack;
		ButtonLanguageBar.clickCallback -= LanguageBarCallback;
		LanguageBackground.clickCallback -= LanguageBarCallback;
	}

	/// <summary>
	/// Progress of 5 or more opens the Q score dialog screen, which is the same threshold at which
	/// DoProgressBar swaps the bar for the numeric score. With progress 3, for example, the locked
	/// dialog is shown instead.
	/// </summary>
	void InfoQScore(){
		if(GameManager.instance.GetQScoreProgress(GameManager.instance.currentGame) >= 5){
			ScreenStack.SpawnPersistentScreen<ScreenQScoreDialog> ();
		}
		else{
			Dialog.DoDialog(GlobalDialogData.instance.QScoreLocked);
		}
		// The event is logged whether or not the content is unlocked.
		GA.API.Design.NewEvent("Info:QScore");
	}

	/// <summary>
	/// Shows the unlocked or the locked explanation dialog, depending on
	/// GameManager.QHandicapUnlocked, and then logs the tap.
	/// </summary>
	void InfoQHandicap(){
		if(GameManager.instance.QHandicapUnlocked){
			Dialog.DoDialog(GlobalDialogData.instance.QHandicapUnlocked);
		}
		else{
			Dialog.DoDialog(GlobalDialogData.instance.QHandicapLocked);
		}
		GA.API.Design.NewEvent("Info:QHandicap");
	}

	/// <summary>
	/// The unlocked dialog depends on LeaderboardAllUnlocked, which checks every game, not just
	/// currentGame as InfoLeaderboard does.
	/// </summary>
	void InfoQHandicapLeaderboard(){
		if(GameManager.instance.LeaderboardAllUnlocked()){
			Dialog.DoDialog(GlobalDialogData.instance.QHandicapLeaderboardUnlocked);
		}
		else{
			Dialog.DoDialog(GlobalDialogData.instance.QHandicapLeaderboardLocked);
		}
		GA.API.Design.NewEvent("Info:QHandicap");
	}

	/// <summary>
	/// Uses the same LeaderboardsUnlocked check on currentGame that DoLeaderboardCheck uses to
	/// choose the lock icon, so the dialog matches the icon shown.
	/// </summary>
	void InfoLeaderboard(){
		if (GameManager.instance.LeaderboardsUnlocked (GameManager.instance.currentGame)) {
			Dialog.DoDialog(GlobalDialogData.instance.LeaderboardsUnlocked);
		}
		else{
			Dialog.DoDialog(GlobalDialogData.instance.LeaderboardsLocked);
		}
		GA.API.Design.NewEvent("Info:Leaderboard");
	}

	/// <summary>
	/// When the bar is open, a back press closes it and goes no further. Calling
	/// LanguageBarCallback while the flag is true always takes its closing branch.
	/// </summary>
	private void OnNavigationBack() {
		if(languageBarIsOpen) {
			LanguageBarCallback();
		}
		else {
			// These are the menu states that BackCallback handles. For any other menu, back opens
			// the back-button dialog from AndroidBackButtonManager.
			switch(GameManager.instance.currentMenu) {
				case GameManager.MenuState.MyQScores:
				case GameManager.MenuState.QLeaderboards:
				case GameManager.MenuState.CourseAwareness:
				case GameManager.MenuState.CourseAttention:
				case GameManager.MenuState.CourseSynchronicity:
				case GameManager.MenuState.CourseIntention:
				case GameManager.MenuState.CourseAdaptability:
				case GameManager.MenuState.CompetitionLeaderboard:
				case GameManager.MenuState.CompetitionCourse:
					BackCallback();
				break;

				default:
					AndroidBackButtonManager.instance.DoBackButtonDialog();
				break;
			}
		}
	}

	/// <summary>
	/// Passes GameManager.Logout to the dialog instead of calling it, so logging out goes through
	/// the confirmation dialog.
	/// </summary>
	void LogoutCallback()
	{
		Dialog.DoDialog(GlobalDialogData.instance.SureYouWantToLogOut, null, GameManager.instance.Logout);
	}

	/// <summary>
	/// Closing hides the six language buttons before the pull-up animation plays. Opening plays the
	/// pull-down animation, then ButtonToggle decides which buttons to show.
	/// </summary>
	void LanguageBarCallback()
	{
		if(languageBarIsOpen) {
			ButtonChinese.gameObject.SetActive(false);
			ButtonEnglish.gameObject.SetActive(false);
			ButtonItalian.gameObject.SetActive(false);
			ButtonJapanesee.gameObject.SetActive(false);
			ButtonKorean.gameObject.SetActive(false);
			ButtonSpanish.gameObject.SetActive(false);
			// Uses the legacy Animation component on LanguageBar, which must hold clips with these
			// exact names.
			LanguageBar.animation.Play("LanguageBarPullUp");
			languageBarIsOpen = false;
		}
		else {
			LanguageBar.animation.Play("LanguageBarPullDown");
			ButtonToggle();
			languageBarIsOpen = true;
		}

	}

	/// <summary>
	/// In the Welcome state all six targets are hidden; in any other state they are shown. The
	/// language bar objects are not among them.
	/// </summary>
	void LanguageBarOnly(){
		UpperRight.gameObject.SetActive((GameManager.instance.CurrentState != GameManager.GameState.Welcome));
		UpperMiddle.gameObject.SetActive((GameManager.instance.CurrentState != GameManager.GameState.Welcome));
		LowerLeft.gameObject.SetActive((GameManager.instance.CurrentState != GameManager.GameState.Welcome));
		LowerMiddle.gameObject.SetActive((GameManager.instance.CurrentState != GameManager.GameState.Welcome));
		LowerRight.gameObject.SetActive((GameManager.instance.CurrentState != GameManager.GameState.Welcome));
		MenuLabel.gameObject.SetActive((GameManager.instance.CurrentState != GameManager.GameState.Welcome));
	}

	/// <summary>
	/// currentLanguage is compared with the SystemLanguage enum name as a string. For example, if
	/// it is "Italian", five buttons are activated, ButtonItalian is hidden, and the Italian image
	/// is tinted white. If it matches none of the six names, all buttons are shown and no image is
	/// tinted.
	/// </summary>
	void ButtonToggle(){

		ButtonChinese.gameObject.SetActive(GameManager.instance.currentLanguage != SystemLanguage.Chinese.ToString());
		ButtonEnglish.gameObject.SetActive(GameManager.instance.currentLanguage != SystemLanguage.English.ToString());
		ButtonItalian.gameObject.SetActive(GameManager.instance.currentLanguage != SystemLanguage.Italian.ToString());
		ButtonJapanesee.gameObject.SetActive(GameManager.instance.currentLanguage != SystemLanguage.Japanese.ToString());
		ButtonKorean.gameObject.SetActive(GameManager.instance.currentLanguage != SystemLanguage.Korean.ToString());
		ButtonSpanish.gameObject.SetActive(GameManager.instance.currentLanguage != SystemLanguage.Spanish.ToString());
		if (GameManager.instance.currentLanguage == SystemLanguage.Chinese.ToString()){
			Chinese.SetColor(Color.white);
		}
		else if (GameManager.instance.currentLanguage == SystemLanguage.English.ToString()){
			English.SetColor(Color.white);
		}
		else if (GameManager.instance.currentLanguage == SystemLanguage.Italian.ToString()){
			Italian.SetColor(Color.white);
		}
		else if (GameManager.instance.currentLanguage == SystemLanguage.Japanese.ToString()){
			Japanese.SetColor(Color.white);
		}
		else if (GameManager.instance.currentLanguage == SystemLanguage.Korean.ToString()){
			Korean.SetColor(Color.white);
		}
		else if (GameManager.instance.currentLanguage == SystemLanguage.Spanish.ToString()){
			Spanish.SetColor(Color.white);
		}
	}

	/// <summary>
	/// Plays only the pull-up animation. The buttons keep their active state and languageBarIsOpen
	/// stays true, so the next toggle or back press runs the closing branch.
	/// </summary>
	void LanguageSelected(SystemLanguage languageSelected){
		LanguageBar.animation.Play("LanguageBarPullUp");
		GameManager.instance.SetCurrentLanguage(languageSelected, true);
	}


	/// <summary>
	/// Maps each group of menus to its GameManager return route. For a menu outside these cases it
	/// does nothing.
	/// </summary>
	void BackCallback()
	{
		switch(GameManager.instance.currentMenu){
				case GameManager.MenuState.CourseAwareness:
				case GameManager.MenuState.CourseAttention:
				case GameManager.MenuState.CourseSynchronicity:
				case GameManager.MenuState.CourseIntention:
				case GameManager.MenuState.CourseAdaptability:
					GameManager.instance.BackToFreestyleFromCourse();
				break;
				case GameManager.MenuState.MyQScores:
				case GameManager.MenuState.QLeaderboards:
					GameManager.instance.BackToMenuFromMyQScores();
				break;
				case GameManager.MenuState.CompetitionLeaderboard:
				case GameManager.MenuState.CompetitionCourse:
					GameManager.instance.BackToMenuFromCompetition();
				break;
		}
	}

	/// <summary>
	/// Coroutine that waits half a second of scaled time and then activates the logout button.
	/// </summary>
	IEnumerator WaitToEnableLogout()
	{
		yield return new WaitForSeconds(.5f);
		ButtonLogout.gameObject.SetActive(true);
	}

	/// <summary>
	/// Shows the leaderboard button, label and question mark, then shows exactly one of the lock
	/// and unlocked score icons, based on currentGame.
	/// </summary>
	public void DoLeaderboardCheck(){
		ButtonLeaderboard.gameObject.SetActive (true);
		LeaderboardLabel.gameObject.SetActive (true);
		LeaderboardQuestionMark.gameObject.SetActive (true);
		if (GameManager.instance.LeaderboardsUnlocked (GameManager.instance.currentGame)) {
			LeaderboardScoreLock.gameObject.SetActive(false);
			LeaderboardScoreUnlocked.gameObject.SetActive(true);
		}
		else{
			LeaderboardScoreLock.gameObject.SetActive(true);
			LeaderboardScoreUnlocked.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Below progress 5 it shows the bar segments; at 5 or more it hides the bar and shows the
	/// score as text. For example, progress 3 turns on BarOne through BarThree and turns off
	/// BarFour. Because this branch only runs below 5, BarFour's == 4 test has the same effect as
	/// &gt;= 4.
	/// </summary>
	public void DoProgressBar(THINQGameID game){
		ProgressBar.gameObject.SetActive (true);
		ButtonQScore.gameObject.SetActive (true);
		if (GameManager.instance.GetQScoreProgress (game) < 5) {
			BarOne.gameObject.SetActive(GameManager.instance.GetQScoreProgress(game) >= 1);
			BarTwo.gameObject.SetActive(GameManager.instance.GetQScoreProgress(game) >= 2);
			BarThree.gameObject.SetActive(GameManager.instance.GetQScoreProgress(game) >= 3);
			BarFour.gameObject.SetActive(GameManager.instance.GetQScoreProgress(game) == 4);
		}
		else {
			ProgressBar.gameObject.SetActive(false);
			// N2 formats with two decimals and group separators in the current culture. Under
			// en-US, for example, 1234.5 becomes "1,234.50".
			QScoreText.SetUnlocalizedText(GameManager.instance.GetQScore(game).ToString("N2"));
			QScoreText.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// The right edge of the label text, in the label's parent space, is the bounds xMax plus the
	/// label's local x. The lock parent moves to that x and keeps its y. The two-argument Vector3
	/// constructor sets z to 0.
	/// </summary>
	void RepositionLeaderboardLock (){
		float labelWidth = LeaderboardLabel.CalculateTextBounds (LeaderboardLabel.text).xMax + LeaderboardLabel.transform.localPosition.x;
		LeaderboardLockParent.transform.localPosition = new Vector3(labelWidth, LeaderboardLockParent.transform.localPosition.y);
	}

	/// <summary>
	/// Places the question mark to the left of the label's left text edge by two thirds of its
	/// width, and places the lock parent just inside the right edge (0.1 units). For example,
	/// bounds xMin -2 with label x 1 gives -1, and a width of 0.6 puts the mark at -1.4.
	/// </summary>
	void RepositionQHandicapStuff () {
		var labelWidthMin = QHandicapLabel.CalculateTextBounds (QHandicapLabel.text).xMin + QHandicapLabel.transform.localPosition.x;
		var labelWidthMax = QHandicapLabel.CalculateTextBounds (QHandicapLabel.text).xMax + QHandicapLabel.transform.localPosition.x;
		QHandicapQuestionMark.transform.localPosition = new Vector3( labelWidthMin - QHandicapQuestionMark.width/1.5f, QHandicapQuestionMark.transform.localPosition.y );
		QHandicapLockParent.transform.localPosition = new Vector3( labelWidthMax - .1f, QHandicapLockParent.transform.localPosition.y);
	}

	/// <summary>
	/// Same placement as RepositionQHandicapStuff, applied to the Q handicap leaderboard label, its
	/// question mark and its parent.
	/// </summary>
	void RepositionQHandicapLeaderboardStuff () {
		var labelWidthMin = QHandicapLeaderboardLabel.CalculateTextBounds (QHandicapLeaderboardLabel.text).xMin + QHandicapLeaderboardLabel.transform.localPosition.x;
		var labelWidthMax = QHandicapLeaderboardLabel.CalculateTextBounds (QHandicapLeaderboardLabel.text).xMax + QHandicapLeaderboardLabel.transform.localPosition.x;
		QHandicapLeaderboardQuestionMark.transform.localPosition = new Vector3( labelWidthMin - QHandicapLeaderboardQuestionMark.width/1.5f, QHandicapLeaderboardQuestionMark.transform.localPosition.y );
		QHandicapLeaderboardParent.transform.localPosition = new Vector3( labelWidthMax - .1f, QHandicapLeaderboardParent.transform.localPosition.y);
	}

	/// <summary>
	/// Offsets the question mark by its full width from the label's left text edge, not by two
	/// thirds of it as the Q handicap helpers do.
	/// </summary>
	void RepositionQScoreQuestionMark(){
		var labelWidthMin = QScoreLabel.CalculateTextBounds (QScoreLabel.text).xMin + QScoreLabel.transform.localPosition.x;
		QScoreQuestionMark.transform.localPosition = new Vector3 (labelWidthMin - QScoreQuestionMark.width, QScoreQuestionMark.transform.localPosition.y);
	}

	/// <summary>
	/// Called through GameManager.onMenuChange with the menu being entered. Each branch sets
	/// visibility explicitly, so the result does not depend on the previous layout, except for
	/// objects that a branch leaves untouched.
	/// </summary>
	void DoMenuChange (GameManager.MenuState nextMenu)
	{
		// Course menus show a title, the back button, Q score progress and the leaderboard status
		// for that game. Every Q handicap and per-game leaderboard icon is hidden.
		if (nextMenu == GameManager.MenuState.CourseAdaptability || 
            nextMenu == GameManager.MenuState.CourseAttention || 
            nextMenu == GameManager.MenuState.CourseAwareness || 
            nextMenu == GameManager.MenuState.CourseIntention || 
            nextMenu == GameManager.MenuState.CourseSynchronicity) {
			MenuLabel.gameObject.SetActive (true);
			ButtonBack.gameObject.SetActive (true);
			ButtonLogout.gameObject.SetActive (false);
			QScoreLabel.gameObject.SetActive(true);
			QScoreQuestionMark.gameObject.SetActive(true);
			BottomBlackBacker.gameObject.SetActive(true);
			
			QHandicapLabel.gameObject.SetActive(false);
			QHandicapLockAttention.gameObject.SetActive(false);
			QHandicapLockAwareness.gameObject.SetActive(false);
			QHandicapLockIntention.gameObject.SetActive(false);
			QHandicapLockSynchronicity.gameObject.SetActive(false);
			QHandicapLockAdaptability.gameObject.SetActive(false);
			QHandicapUnlockAttention.gameObject.SetActive(false);
			QHandicapUnlockAwareness.gameObject.SetActive(false);
			QHandicapUnlockIntention.gameObject.SetActive(false);
			QHandicapUnlockSynchronicity.gameObject.SetActive(false);
			QHandicapUnlockAdaptability.gameObject.SetActive(false);
			QHandicapText.gameObject.SetActive(false);

			ButtonQHandicap.gameObject.SetActive(false);
			QHandicapQuestionMark.gameObject.SetActive(false);
			ButtonQHandicapLeaderboard.gameObject.SetActive(false);
			QHandicapLeaderboardLabel.gameObject.SetActive(false);
			QHandicapLeaderboardQuestionMark.gameObject.SetActive(false);

			LeaderboardLockAttention.gameObject.SetActive (false);
			LeaderboardLockAwareness.gameObject.SetActive (false);
			LeaderboardLockIntention.gameObject.SetActive (false);
			LeaderboardLockSynchronicity.gameObject.SetActive (false);
			LeaderboardLockAdaptability.gameObject.SetActive (false);
			LeaderboardUnlockAttention.gameObject.SetActive (false);
			LeaderboardUnlockAwareness.gameObject.SetActive (false);
			LeaderboardUnlockIntention.gameObject.SetActive (false);
			LeaderboardUnlockSynchronicity.gameObject.SetActive (false);
			LeaderboardUnlockAdaptability.gameObject.SetActive (false);
			LanguageBar.gameObject.SetActive(false);

			// Both popup checks use GameManager.currentGame, not nextMenu, and so does
			// DoLeaderboardCheck below.
			GameManager.instance.QScoreUnlockedPopup(GameManager.instance.currentGame);
			GameManager.instance.LeaderboardsUnlockedPopup(GameManager.instance.currentGame);
			// Repositions against LeaderboardLabel and QScoreLabel, whose text this method never
			// changes, so running this before the title is set is fine.
			RepositionLeaderboardLock();
			RepositionQScoreQuestionMark();
			// Sets the title and fills the progress display for the game that matches the course.
			switch (nextMenu) {
			case GameManager.MenuState.CourseAwareness:
				MenuLabel.SetText (textAwareness);
				DoProgressBar(THINQGameID.Awareness);
				DoLeaderboardCheck();
				break;
			case GameManager.MenuState.CourseAttention:
				MenuLabel.SetText (textAttention);
				DoProgressBar(THINQGameID.Attention);
				DoLeaderboardCheck();
				break;
			case GameManager.MenuState.CourseSynchronicity:
				MenuLabel.SetText (textSynchronicity);
				DoProgressBar(THINQGameID.Synchronicity);
				DoLeaderboardCheck();
				break;
			case GameManager.MenuState.CourseIntention:
				MenuLabel.SetText (textIntention);
				DoProgressBar(THINQGameID.Intention);
				DoLeaderboardCheck();
				break;
			case GameManager.MenuState.CourseAdaptability:
				MenuLabel.SetText (textAdaptability);
				DoProgressBar(THINQGameID.Adaptability);
				DoLeaderboardCheck();
				break;
			}
		}
		else if(nextMenu == GameManager.MenuState.MyQScores) {
			MenuLabel.gameObject.SetActive (true);
			ButtonBack.gameObject.SetActive (true);
			ButtonLogout.gameObject.SetActive (false);
			// Clears the score text instead of deactivating it, so a score from a course screen
			// will not reappear later.
			QScoreText.SetUnlocalizedText(string.Empty);
			QScoreLabel.gameObject.SetActive(false);
			ProgressBar.gameObject.SetActive(false);
			ButtonQScore.gameObject.SetActive(false);
			QScoreQuestionMark.gameObject.SetActive(false);
			LeaderboardScoreUnlocked.gameObject.SetActive(false);
			LeaderboardLabel.gameObject.SetActive(false);
			LeaderboardScoreLock.gameObject.SetActive(false);
			ButtonLeaderboard.gameObject.SetActive(false);
			LeaderboardQuestionMark.gameObject.SetActive(false);
			LanguageBar.gameObject.SetActive(false);
			
			BottomBlackBacker.gameObject.SetActive(true);
			MenuLabel.SetText (textMyQScores);

			ButtonQHandicap.gameObject.SetActive(true);
			
			// When the Q handicap is locked, only the text is hidden; QHandicapLabel keeps its
			// previous active state.
			if (GameManager.instance.QHandicapUnlocked) {
				QHandicapLabel.gameObject.SetActive(true);
				QHandicapText.SetUnlocalizedText(GameManager.instance.GetQHandicapString());
				QHandicapText.gameObject.SetActive(true);
			}
			else {
				QHandicapText.gameObject.SetActive(false);
			}
		}			
		else if(	nextMenu == GameManager.MenuState.QLeaderboards || 
				nextMenu == GameManager.MenuState.CompetitionLeaderboard || 
			nextMenu == GameManager.MenuState.CompetitionCourse) {

			// Only the title and the bottom backer differ between these three menus:
			// CompetitionCourse keeps the backer, and the two leaderboard menus hide it.
			if (nextMenu == GameManager.MenuState.CompetitionCourse) {
				MenuLabel.SetText (textCompetition);
				BottomBlackBacker.gameObject.SetActive(true);
			}
			else if(nextMenu == GameManager.MenuState.CompetitionLeaderboard) {
				MenuLabel.SetText (textCompetitionLeaderboard);
				BottomBlackBacker.gameObject.SetActive(false);
			}
			else if(nextMenu == GameManager.MenuState.QLeaderboards) {
				MenuLabel.SetText (textQLeaderboards);
				BottomBlackBacker.gameObject.SetActive(false);
			}

			// The shared part of the leaderboard and competition layout hides every score, Q
			// handicap, leaderboard and language bar item, and shows the title and the back
			// button.
			MenuLabel.gameObject.SetActive (true);
			ButtonBack.gameObject.SetActive (true);
			ButtonLogout.gameObject.SetActive (false);
			QScoreText.SetUnlocalizedText(string.Empty);
			QScoreLabel.gameObject.SetActive(false);
			ProgressBar.gameObject.SetActive(false);
			ButtonQScore.gameObject.SetActive(false);
			QScoreQuestionMark.gameObject.SetActive(false);
			
			QHandicapLabel.gameObject.SetActive(false);
			QHandicapLockAttention.gameObject.SetActive(false);
			QHandicapLockAwareness.gameObject.SetActive(false);
			QHandicapLockIntention.gameObject.SetActive(false);
			QHandicapLockSynchronicity.gameObject.SetActive(false);
			QHandicapLockAdaptability.gameObject.SetActive(false);
			QHandicapUnlockAttention.gameObject.SetActive(false);
			QHandicapUnlockAwareness.gameObject.SetActive(false);
			QHandicapUnlockIntention.gameObject.SetActive(false);
			QHandicapUnlockSynchronicity.gameObject.SetActive(false);
			QHandicapUnlockAdaptability.gameObject.SetActive(false);
			QHandicapText.gameObject.SetActive(false);
			ButtonQHandicap.gameObject.SetActive(false);
			QHandicapQuestionMark.gameObject.SetActive(false);
			ButtonQHandicapLeaderboard.gameObject.SetActive(false);
			QHandicapLeaderboardLabel.gameObject.SetActive(false);
			QHandicapLeaderboardQuestionMark.gameObject.SetActive(false);

			LeaderboardLockAttention.gameObject.SetActive (false);
			LeaderboardLockAwareness.gameObject.SetActive (false);
			LeaderboardLockIntention.gameObject.SetActive (false);
			LeaderboardLockSynchronicity.gameObject.SetActive (false);
			LeaderboardLockAdaptability.gameObject.SetActive (false);
			LeaderboardUnlockAttention.gameObject.SetActive (false);
			LeaderboardUnlockAwareness.gameObject.SetActive (false);
			LeaderboardUnlockIntention.gameObject.SetActive (false);
			LeaderboardUnlockSynchronicity.gameObject.SetActive (false);
			LeaderboardUnlockAdaptability.gameObject.SetActive (false);
			LeaderboardScoreUnlocked.gameObject.SetActive(false);
			LeaderboardLabel.gameObject.SetActive(false);
			LeaderboardScoreLock.gameObject.SetActive(false);
			ButtonLeaderboard.gameObject.SetActive(false);
			LeaderboardQuestionMark.gameObject.SetActive(false);
			LanguageBar.gameObject.SetActive(false);
		}
		else {
			// Any other menu gets the home layout: language bar, logout, no title, and the Q
			// handicap and leaderboard summaries with a lock state per game.
			LanguageBar.gameObject.SetActive(true);

			BottomBlackBacker.gameObject.SetActive(true);

			GameManager.instance.QHandicapUnlockedPopup();
			ButtonBack.gameObject.SetActive (false);
			ButtonLogout.gameObject.SetActive (true);
			MenuLabel.gameObject.SetActive (false);
			QScoreText.SetUnlocalizedText(string.Empty);
			QScoreLabel.gameObject.SetActive(false);
			ProgressBar.gameObject.SetActive(false);
			ButtonQScore.gameObject.SetActive(false);
			QScoreQuestionMark.gameObject.SetActive(false);
			LeaderboardScoreUnlocked.gameObject.SetActive(false);
			LeaderboardLabel.gameObject.SetActive(false);
			LeaderboardScoreLock.gameObject.SetActive(false);
			ButtonLeaderboard.gameObject.SetActive(false);
			LeaderboardQuestionMark.gameObject.SetActive(false);

			QHandicapLabel.gameObject.SetActive(true);
			ButtonQHandicap.gameObject.SetActive(true);
			QHandicapQuestionMark.gameObject.SetActive(true);
			QHandicapLeaderboardLabel.gameObject.SetActive(true);
			ButtonQHandicapLeaderboard.gameObject.SetActive(true);
			QHandicapLeaderboardQuestionMark.gameObject.SetActive(true);
			
			// A per-game Q handicap icon unlocks at Q score progress 5 or more, the same threshold
			// used by InfoQScore and DoProgressBar.
			if (GameManager.instance.GetQScoreProgress (THINQGameID.Awareness) >= 5) {
				QHandicapLockAwareness.gameObject.SetActive(false);
				QHandicapUnlockAwareness.gameObject.SetActive(true);
			}
			else {
				QHandicapLockAwareness.gameObject.SetActive(true);
				QHandicapUnlockAwareness.gameObject.SetActive(false);
			}
			if (GameManager.instance.GetQScoreProgress (THINQGameID.Attention) >= 5) {
				QHandicapLockAttention.gameObject.SetActive(false);
				QHandicapUnlockAttention.gameObject.SetActive(true);
			}
			else {
				QHandicapLockAttention.gameObject.SetActive(true);
				QHandicapUnlockAttention.gameObject.SetActive(false);
			}
			if (GameManager.instance.GetQScoreProgress (THINQGameID.Intention) >= 5) {
				QHandicapLockIntention.gameObject.SetActive(false);
				QHandicapUnlockIntention.gameObject.SetActive(true);
			}
			else {
				QHandicapLockIntention.gameObject.SetActive(true);
				QHandicapUnlockIntention.gameObject.SetActive(false);
			}
			if (GameManager.instance.GetQScoreProgress (THINQGameID.Synchronicity) >= 5) {
				QHandicapLockSynchronicity.gameObject.SetActive(false);
				QHandicapUnlockSynchronicity.gameObject.SetActive(true);
			}	
			else {
				QHandicapLockSynchronicity.gameObject.SetActive(true);
				QHandicapUnlockSynchronicity.gameObject.SetActive(false);
			}
			if (GameManager.instance.GetQScoreProgress (THINQGameID.Adaptability) >= 5) {
				QHandicapLockAdaptability.gameObject.SetActive(false);
				QHandicapUnlockAdaptability.gameObject.SetActive(true);
			}
			else {
				QHandicapLockAdaptability.gameObject.SetActive(true);
				QHandicapUnlockAdaptability.gameObject.SetActive(false);
			}

			// A per-game leaderboard icon unlocks only when progress is above 8. At 8 it stays
			// locked, and at 9 it unlocks.
			if (GameManager.instance.GetLeaderboardProgress (THINQGameID.Attention) > 8) {
				LeaderboardLockAttention.gameObject.SetActive (false);
				LeaderboardUnlockAttention.gameObject.SetActive (true);
			}
			else {
				LeaderboardLockAttention.gameObject.SetActive (true);
				LeaderboardUnlockAttention.gameObject.SetActive (false);
			}
			if (GameManager.instance.GetLeaderboardProgress (THINQGameID.Awareness) > 8) {
				LeaderboardLockAwareness.gameObject.SetActive (false);
				LeaderboardUnlockAwareness.gameObject.SetActive (true);
			}
			else {
				LeaderboardLockAwareness.gameObject.SetActive (true);
				LeaderboardUnlockAwareness.gameObject.SetActive (false);
			}
			if (GameManager.instance.GetLeaderboardProgress (THINQGameID.Intention) > 8) {
				LeaderboardLockIntention.gameObject.SetActive (false);
				LeaderboardUnlockIntention.gameObject.SetActive (true);
			}
			else {
				LeaderboardLockIntention.gameObject.SetActive (true);
				LeaderboardUnlockIntention.gameObject.SetActive (false);
			}
			if (GameManager.instance.GetLeaderboardProgress (THINQGameID.Synchronicity) > 8) {
				LeaderboardLockSynchronicity.gameObject.SetActive (false);
				LeaderboardUnlockSynchronicity.gameObject.SetActive (true);
			}
			else {
				LeaderboardLockSynchronicity.gameObject.SetActive (true);
				LeaderboardUnlockSynchronicity.gameObject.SetActive (false);
			}
			if (GameManager.instance.GetLeaderboardProgress (THINQGameID.Adaptability) > 8) {
				LeaderboardLockAdaptability.gameObject.SetActive (false);
				LeaderboardUnlockAdaptability.gameObject.SetActive (true);
			}
			else {
				LeaderboardLockAdaptability.gameObject.SetActive (true);
				LeaderboardUnlockAdaptability.gameObject.SetActive (false);
			}

			// When the Q handicap is unlocked, all ten per-game icons set above are hidden again
			// and the handicap text is shown instead. The lock checks therefore only show while
			// the handicap is locked.
			if(!GameManager.instance.QHandicapUnlocked) {
				QHandicapText.gameObject.SetActive(false);
			}
			else {
				QHandicapLockAttention.gameObject.SetActive(false);
				QHandicapLockAwareness.gameObject.SetActive(false);
				QHandicapLockIntention.gameObject.SetActive(false);
				QHandicapLockSynchronicity.gameObject.SetActive(false);
				QHandicapLockAdaptability.gameObject.SetActive(false);
				QHandicapUnlockAttention.gameObject.SetActive(false);
				QHandicapUnlockAwareness.gameObject.SetActive(false);
				QHandicapUnlockIntention.gameObject.SetActive(false);
				QHandicapUnlockSynchronicity.gameObject.SetActive(false);
				QHandicapUnlockAdaptability.gameObject.SetActive(false);
				QHandicapText.SetUnlocalizedText(GameManager.instance.GetQHandicapString());
				QHandicapText.gameObject.SetActive(true);

				ButtonQHandicap.gameObject.SetActive(true);
			}

			// Repositions once the label texts and icons are settled, so the question marks and
			// lock parents follow the current text bounds.
			RepositionQHandicapStuff();
			RepositionQHandicapLeaderboardStuff();
		}
	}
}
