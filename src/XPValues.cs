/// <summary>
/// Experience points. Every game earns individualGame; the modes add a bonus that grows with the
/// games finished in them today: in daily training the 2nd to 5th game earn DailyTraining1 to 4,
/// in address weakness the 1st to 3rd game earn AddressWeakness1 to 3.
/// </summary>
public static class XPValues
{
	public const int individualGame			= 10;

	private const int dailyTraining1		= 10;
	private const int dailyTraining2		= 20;
	private const int dailyTraining3		= 30;
	private const int dailyTraining4		= 40;

	private const int addressWeakness1		= 20;
	private const int addressWeakness2		= 30;
	private const int addressWeakness3		= 50;

	// --- The bonus a whole day of each mode earns (shown by ScreenCongratulations)
	public const int dailyTrainingTotal		= dailyTraining1 + dailyTraining2 + dailyTraining3 + dailyTraining4;
	public const int addressWeaknessTotal	= addressWeakness1 + addressWeakness2 + addressWeakness3;

	/// <summary>
	/// finishedCount counts the game just played: 1 after the first game of the day.
	/// </summary>
	public static ExperienceEvent GetModeExperienceEvent( GameMode mode, int finishedCount )
	{
		if( mode == GameMode.Training )
		{
			switch( finishedCount )
			{
			case 2: return ExperienceEvent.DailyTraining1;
			case 3: return ExperienceEvent.DailyTraining2;
			case 4: return ExperienceEvent.DailyTraining3;
			case 5: return ExperienceEvent.DailyTraining4;
			}
		}
		else if( mode == GameMode.AddressWeakness )
		{
			switch( finishedCount )
			{
			case 1: return ExperienceEvent.AddressWeakness1;
			case 2: return ExperienceEvent.AddressWeakness2;
			case 3: return ExperienceEvent.AddressWeakness3;
			}
		}
		return ExperienceEvent.None;
	}

	public static int GetModeExperience( GameMode mode, int finishedCount )
	{
		return GetXP( GetModeExperienceEvent( mode, finishedCount ) );
	}

	public static int GetXP( ExperienceEvent theEvent )
	{
		switch( theEvent )
		{
		case ExperienceEvent.PlayedAGame:		return individualGame;
		case ExperienceEvent.DailyTraining1:	return dailyTraining1;
		case ExperienceEvent.DailyTraining2:	return dailyTraining2;
		case ExperienceEvent.DailyTraining3:	return dailyTraining3;
		case ExperienceEvent.DailyTraining4:	return dailyTraining4;
		case ExperienceEvent.AddressWeakness1:	return addressWeakness1;
		case ExperienceEvent.AddressWeakness2:	return addressWeakness2;
		case ExperienceEvent.AddressWeakness3:	return addressWeakness3;
		}
		return 0;
	}
}
