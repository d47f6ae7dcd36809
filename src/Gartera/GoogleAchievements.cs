/*
 * Maps named achievement sequences, configured in the Inspector, to Play Games achievements and
 * unlocks those whose threshold a given value has reached. Awake builds a name-to-index lookup.
 * UpdateAchievements then finds the sequence by name and checks each of its entries against the
 * value.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;

namespace Gartera
{
	/// <summary>
	/// One achievement and the value needed to unlock it.
	/// </summary>
	[Serializable]
	public class GoogleAchievement
	{
		public string	id;
		public int		target;
	}
	
	[Serializable]
	public class GoogleAchievementSequence
	{
		public string				name;
		public GoogleAchievement[]	achievements;
	}
	
	public class GoogleAchievements : MonoBehaviour
	{
		/// <summary>
		/// Lookup from sequence name to its index in the array. Awake fills it, so it must run
		/// before any UpdateAchievements call. A duplicate name makes Add throw.
		/// </summary>
		[SerializeField] private GoogleAchievementSequence[]	_achievements;
	
		Dictionary<string,int>	_name2ach = new Dictionary<string,int>();
	
		//================================================================================
		// MonoBehaviour override.
		//================================================================================
		void Awake()
		{
			for( int i = 0; i < _achievements.Length; ++i )
			{
				_name2ach.Add( _achievements[i].name, i );
			}
		}
	
		public void UpdateAchievements( string name,int target )
		{
			Debug.Log ("UpdateAchievements");
			GoogleAchievementSequence	seq = GetSequence( name );
			foreach( GoogleAchievement achiev in seq.achievements )
			{
				// An unknown name makes the dictionary lookup in GetSequence throw before this
				// loop runs.
				CheckAchievement( achiev, target );
			}
		}
			
		void CheckAchievement( GoogleAchievement achiev , int target)
		{
			// A threshold equal to the value still unlocks. With value 10 and targets 5, 10 and
			// 20, the first two are reported.
			if (achiev.target > target) {
				return;
			}
			// 100 marks the achievement as fully complete. The callback ignores the result.
			Social.ReportProgress (achiev.id, 100.0f,
				(bool success) => {
				});
		}
		
		GoogleAchievementSequence GetSequence( string name )
		{
			return _achievements[_name2ach[name]];
		}
	}
}
