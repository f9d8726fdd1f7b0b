/*
 * Holds references to pooled sound entries, split into plain PoolSoundEntry sounds and
 * PoolSoundLocalizedEntry voice lines, as one serializable JSON data object. The instance property
 * asks JsonManager for it on first access and caches it in _instance, so every caller shares the
 * same object and its field values.
 */
using System;
using UnityEngine;

[Serializable]
[JsonDataWrapper]
public class GlobalPoolSoundData : GlobalCommonPoolSoundData
{
	/// <summary>
	/// Stays null until the first successful fetch; because the getter checks for null, a missing
	/// object means a new JsonManager call on every access.
	/// </summary>
	private static GlobalPoolSoundData _instance = null;

	public static GlobalPoolSoundData instance
	{
		get
		{
			if (_instance == null)
			{
				// The explicit cast passes null through but throws InvalidCastException if
				// JsonManager returns an object of another type.
				_instance = (GlobalPoolSoundData)JsonManager.GetJsonData(typeof(GlobalPoolSoundData));
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// From here through Zap_Arc_Short each field requires a PoolSoundEntry; fields within the
	/// group are kept in alphabetical order.
	/// </summary>
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Airplane_Flyover;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Ambulance_Pass;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Birds_Exotic;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Birds_Wing_Flaps;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Blip;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Camera_Shutter;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Car_Alarms;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Chipmunk_Chatter;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Cicadas_Chirps;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Club_Swooshes_Cartoon;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Crickets_Two_Chirping;

	/// <summary>
	/// The Crowd_ fields are separate references, one per reaction, so code that wants a particular
	/// reaction names that field directly.
	/// </summary>
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Crowd_Agh;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Crowd_Applause_Short;
	
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Crowd_Applause_Sparse;
	
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Crowd_Cheer;
	
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Crowd_Large_Applause_Long;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Crowd_Large_Applause_Short;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Crowd_Not_Bad;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Crowd_Oh_No;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Crowd_One_Clapper;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Crowd_Oohh;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Crowd_Ugh;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Crowd_Ugh_Ooh_Ow;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Crowd_Um_OK;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Five_Iron_Male;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Fly_Buzzing;

	/// <summary>
	/// Numbered variants such as Fore_Female_1 to Fore_Female_3 are separate fields, not an array,
	/// so choosing among them has to name each one.
	/// </summary>
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Fore_Female_1;
	
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Fore_Female_2;
	
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Fore_Female_3;
	
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Fore_Male_Bored;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Fore_Male_Yell_1;
	
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Fore_Male_Yell_2;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Golf_Cart_Away;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Golf_Cart_Electric;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Golf_Cart_Jetsons;

	/// <summary>
	/// The Golfball_ fields cover the ball hitting trees or water and sinking, each with its own
	/// entry.
	/// </summary>
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Golfball_Hit_Tree_1;
	
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Golfball_Hit_Tree_2;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Golfball_Hit_Water;
	
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Golfball_Sink_1;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Golfball_Sink_2;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Goose_Flyover;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Heartbeat;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Heckling_Crowd;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Running_Footsteps;

	/// <summary>
	/// The Shot_ fields hold one reference per kind of shot, except irons, which use the array
	/// below.
	/// </summary>
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Shot_Chip_1;
	
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Shot_Chip_2;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Shot_Drive_Long;
	
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Shot_Drive_Short;

	/// <summary>
	/// The only array field in this class: its length comes from the data rather than the code, so
	/// code that indexes into it has to allow for any length, including zero.
	/// </summary>
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef[] Shot_Iron_Array;

	/// <summary>
	/// Putting has two entries, one for the stroke and one for the ball dropping in.
	/// </summary>
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Shot_Putt;
	
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Shot_Putt_Sink;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Shot_Shank;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Sparkler_Sizzle;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Thunder_Crack_Rumble;

	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Water_Emerge;

	/// <summary>
	/// The three Zap_Arc_ fields differ only by length and each needs its own entry.
	/// </summary>
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Zap_Arc_Long;
	
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Zap_Arc_Medium;
	
	[RequireType(typeof(PoolSoundEntry))]
	public ManagedEntryRef Zap_Arc_Short;

	/// <summary>
	/// From here to the end each field requires a PoolSoundLocalizedEntry instead of a
	/// PoolSoundEntry; this group is also kept in alphabetical order.
	/// </summary>
	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Anchor_Super_Shots;

	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Cant_Keep_Up;

	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Cmon;

	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Commit;
	
	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Conservative_Smart;

	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Dont_Abandon;

	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Dont_Lose_Intention;

	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Early_Pace_Yourself;

	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Early_Plenty_Left;

	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Easy_Street;

	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Go_For_It;

	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Going_For_It_Huh;

	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Great_Shot_Anchor_It;

	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Middle_Of_The_Green;
	
	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Middle_Roader;

	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Not_A_Chance;

	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Not_Much_Room;

	/// <summary>
	/// OK and Okay_Okay are distinct fields with distinct entries.
	/// </summary>
	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef OK;

	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Okay_Okay;

	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Pars_Are_Good;
	
	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Play_Safe;
	
	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Playing_It_Safe_Huh;
	
	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Really_Going_Again;
	
	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Remember_Last_Time;
	
	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Rolling_Again;
	
	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Shake_It_Off;
	
	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Stay_In_The_Present;

	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Store_It;

	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Trash_It;

	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Way_To_Be_Aggressive;

	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef You_Sure;
	
	/// <summary>
	/// Last field of the localized group; new voice lines go in this group with the
	/// PoolSoundLocalizedEntry requirement, and new plain sounds go in the first group.
	/// </summary>
	[RequireType(typeof(PoolSoundLocalizedEntry))]
	public ManagedEntryRef Youre_Confident;
}
