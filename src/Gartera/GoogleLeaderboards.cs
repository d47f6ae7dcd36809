/*
 * Sends scores to Play Games leaderboards that are chosen by a name set up in the Inspector. Awake
 * indexes the configured entries by name, and UpdateLeaderboard resolves the name to its id before
 * reporting.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using GooglePlayGames;

namespace Gartera
{
	[Serializable]
	public class GoogleLeaderboard
	{
		public string	name;
		public string	id;
	}
	
	public class GoogleLeaderboards : MonoBehaviour
	{
		[SerializeField] private GoogleLeaderboard[]	_leaderboards;
	
		/// <summary>
		/// Filled in Awake. A duplicate name throws there, and an unknown name throws in GetLeader.
		/// </summary>
		Dictionary<string,int>	_name2leader = new Dictionary<string,int>();
	
		//================================================================================
		// MonoBehaviour override.
		//================================================================================
		void Awake()
		{
			for( int i = 0; i < _leaderboards.Length; ++i )
			{
				_name2leader.Add( _leaderboards[i].name, i );
			}
		}
	
		public void UpdateLeaderboard( string name ,int target)
		{
			// The value is posted as the score. The success flag is ignored.
			Social.ReportScore(target, GetLeader( name ).id,
				(bool success) => {
				});
		}
		GoogleLeaderboard GetLeader( string name )
		{
			return _leaderboards[_name2leader[name]];
		}
	}
}
