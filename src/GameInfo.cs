/*
 * Declares an empty plain class with only a parameterless constructor.
 */
using UnityEngine;

public class GameInfo 
{

    public GameInfo()
	{
		
	}
}
