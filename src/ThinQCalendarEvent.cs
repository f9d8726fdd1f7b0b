/*
 * Records one calendar event for a player: which event it is, its score and its date. The
 * lower-case properties present the same data as a formatted date string, an int id and a score,
 * converting on every access instead of keeping copies.
 */
using System;
using UnityEngine;
using MiniJSON;

[Serializable]
public class ThinQCalendarEvent
{
    public THINQCalendarEventID CalendarEventID;
    public float CalendarEventScore;
    public DateTime CalendarEventDate;
    public int playerID;

    public string EventDateString
	{
		get
		{
			// Month and day without leading zeros, such as 3/7.
			return CalendarEventDate.ToString("M/d");
		}
	}

    public string eventDate
    {
        get
        {
            return CalendarEventDate.ToString(ThinQUtility.MySQLDateFormatString);
        }

        set
        {
            // ParseExact throws a FormatException when the string does not match the format, and a
            // null provider means the current culture is used.
            CalendarEventDate = DateTime.ParseExact(value, ThinQUtility.MySQLDateFormatString, null);
        }
    }

    public int eventID
    {
        get
        {
            return (int)CalendarEventID;
        }

        set
        {
            // Any int converts without error, including values that name no defined event.
            CalendarEventID = (THINQCalendarEventID)value;
        }
    }

    public float eventScore
    {
        get
        {
            return CalendarEventScore;
        }

        set
        {
            CalendarEventScore = value;
        }
    }

}
