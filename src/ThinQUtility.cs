using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared helpers for scores, dates, game ids and tiled textures.
/// </summary>
public static class ThinQUtility
{
	/// <summary>
	/// The format of the dates the server sends and of the "timestamp" posted to it, e.g.
	/// "2015-04-29 00:00:00".
	/// </summary>
	public const string MySQLDateFormatString = "yyyy-MM-dd HH:mm:ss";

	/// <summary>
	/// Turns a 0..1 fraction into the 0..100 score the trophy thresholds use: 0.72 gives 72. A
	/// fraction above 1 gives a score above 100.
	/// </summary>
	public static float PercentageToScore( float percentage )
	{
		return percentage * 100.0f;
	}

	/// <summary>
	/// Only the calendar day counts, so any time of today is true and DateTime.MinValue is false.
	/// </summary>
	public static bool DateIsToday( DateTime date )
	{
		return date.Date == DateTime.Now.Date;
	}

	/// <summary>
	/// The game whose name matches, ignoring case ("Awareness" or "awareness"); any other text
	/// gives Invalid.
	/// </summary>
	public static THINQGameID GetGameIDFromName( string gameName )
	{
		for( int i = (int)THINQGameID.Meta; i <= (int)THINQGameID.Adaptability; ++i )
		{
			if( string.Equals( ((THINQGameID)i).ToString(), gameName, StringComparison.OrdinalIgnoreCase ) )
			{
				return (THINQGameID)i;
			}
		}
		return THINQGameID.Invalid;
	}

	/// <summary>
	/// The standard course of each game; Meta and Invalid have none and give an empty string.
	/// </summary>
	public static string GetCourseIDFromGameID( THINQGameID gameID )
	{
		switch( gameID )
		{
		case THINQGameID.Attention:		return "AT1";
		case THINQGameID.Awareness:		return "AW1";
		case THINQGameID.Synchronicity:	return "SY1";
		case THINQGameID.Intention:		return "IN1";
		case THINQGameID.Adaptability:	return "AD1";
		}
		return string.Empty;
	}

	/// <summary>
	/// One of the pro tips of the game's GameMetaData entry, picked at random; nullRef when the
	/// game has no entry or no tips.
	/// </summary>
	public static ManagedEntryRef GetRandomProtip( THINQGameID gameID )
	{
		Dictionary<int, GameMetaDataEntry> entries = JsonManager.GetManagedEntries<GameMetaDataEntry>();
		if( entries != null )
		{
			foreach( GameMetaDataEntry entry in entries.Values )
			{
				if( entry.gameId == gameID && entry.proTips != null && entry.proTips.Length > 0 )
				{
					return entry.proTips[ UnityEngine.Random.Range( 0, entry.proTips.Length ) ];
				}
			}
		}
		return ManagedEntryRef.nullRef;
	}

	public static float RoundToSevenDecimals( float value )
	{
		return (float)Math.Round( (double)value, 7 );
	}

	/// <summary>
	/// Shows one cell of a texture sheet of tileWidth by tileHeight cells on a flat mesh. Cells
	/// count from 1, left to right and then top to bottom: cell 10 of an 8-by-4 sheet is the second
	/// cell of the second row. Each vertex gets the UV of its place in the mesh's extent, so calling
	/// it again with another cell simply moves to that cell.
	/// </summary>
	public static void SetPlaneUVFromTiledTexture( int cell, int tileWidth, int tileHeight, MeshFilter meshFilter )
	{
		Mesh mesh = meshFilter.mesh;
		Vector3[] vertices = mesh.vertices;
		if( vertices == null || vertices.Length == 0 )
		{
			return;
		}

		int column = ( cell - 1 ) % tileWidth;
		int row = ( cell - 1 ) / tileWidth;
		float cellWidth = 1.0f / tileWidth;
		float cellHeight = 1.0f / tileHeight;
		float uMin = column * cellWidth;
		float vMin = 1.0f - ( row + 1 ) * cellHeight;

		// A Unity plane lies in x and z, a quad in x and y: the second axis is the wider of the two.
		float minX = vertices[ 0 ].x, maxX = minX, minY = vertices[ 0 ].y, maxY = minY, minZ = vertices[ 0 ].z, maxZ = minZ;
		foreach( Vector3 v in vertices )
		{
			minX = Mathf.Min( minX, v.x );	maxX = Mathf.Max( maxX, v.x );
			minY = Mathf.Min( minY, v.y );	maxY = Mathf.Max( maxY, v.y );
			minZ = Mathf.Min( minZ, v.z );	maxZ = Mathf.Max( maxZ, v.z );
		}
		bool useZ = ( maxZ - minZ ) > ( maxY - minY );
		float width = Mathf.Max( maxX - minX, 0.0001f );
		float height = Mathf.Max( useZ ? maxZ - minZ : maxY - minY, 0.0001f );

		Vector2[] uv = new Vector2[ vertices.Length ];
		for( int i = 0; i < vertices.Length; ++i )
		{
			float x = ( vertices[ i ].x - minX ) / width;
			float y = ( useZ ? vertices[ i ].z - minZ : vertices[ i ].y - minY ) / height;
			uv[ i ] = new Vector2( uMin + x * cellWidth, vMin + y * cellHeight );
		}
		mesh.uv = uv;
	}

	/// <summary>
	/// Sample standard deviation (divided by n - 1) by Welford's running method; fewer than two
	/// values give 0. Example: {1, 2, 3, 4} gives about 1.291.
	/// </summary>
	public static float WelfordSampleStandardDeviation( float[] values )
	{
		int count = 0;
		double mean = 0.0;
		double sumOfSquares = 0.0;

		foreach( float value in values )
		{
			count++;
			double delta = value - mean;
			mean += delta / count;
			sumOfSquares += delta * ( value - mean );
		}

		if( count < 2 )
		{
			return 0.0f;
		}
		return (float)Math.Sqrt( sumOfSquares / ( count - 1 ) );
	}
}
