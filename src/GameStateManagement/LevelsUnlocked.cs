/*
 * Holds per-level progress as XML-serializable entries. AddOrAdjustLevelValue merges a result into
 * a level's entry and, if the next level has none, appends one and counts it in UnlockedLvls. Star
 * totals read the same list, and UnlockAll drives that method for levels 0 to 50.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace GameStateManagement
{
	public class LevelIntAndStars
	{
		[XmlAttribute( AttributeName="Level" )]
		public int Level;
		
		[XmlAttribute( AttributeName="Stars" )]
		public int Stars;
		
		[XmlAttribute( AttributeName="Shots" )]
		public int Shots;
		
		[XmlAttribute( AttributeName="Score" )]
		public int Highscore;
	}
	
	public class LevelsUnlocked 
	{
		[XmlAttribute( AttributeName="UnlockedLvls" )]
		public int UnlockedLvls;
		
		[XmlAttribute( AttributeName="HighestLevel" )]
		public int HighestPlayedLevel;
		
		[XmlAttribute( AttributeName="transactionIdentifier" )]
		public string transactionIdentifier;
		
		[XmlIgnore()]
		int TotalStars;
		
		public List<LevelIntAndStars> StarsCollectedOnLevel = new List<LevelIntAndStars>();
		
		public LevelsUnlocked ()
		{
			TotalStars = 150;
		}
		
		public int TotalStarsCollected()
		{
			int total = 0;
			
			// Next-level entries start with -1 stars, so only positive counts are summed.
			foreach (LevelIntAndStars l in StarsCollectedOnLevel)
				if (l.Stars > 0) total += l.Stars;
			

			return total;
		}
		
		public bool CollectedAllStars()
		{
			// Needs an exact match with the TotalStars set in the constructor.
			if (TotalStarsCollected () == TotalStars)
				return true;
			
			else
				return false;
		}
		
		/// <summary>
		/// Example: level 2 stored with 1 star and 8 shots, then a call with (2, 3, 5, 900) raises
		/// stars to 3, shots to 5 and score to 900, and returns true. Appending level 3 never
		/// affects the result.
		/// </summary>
		public bool AddOrAdjustLevelValue(int level, int stars, int shots, int highscore)
		{
			bool changedValue = false;
			bool foundNextLevel = false;
			
			for (int i = 0; i < StarsCollectedOnLevel.Count; i++)
			{
				LevelIntAndStars lis = StarsCollectedOnLevel[i];
				if (lis.Level == level) 
				{
					if (stars > lis.Stars)
					{
						lis.Stars = stars;
						changedValue = true;
					}
					// A shot count of -1 marks an entry with no recorded attempt, so any count
					// replaces it.
					if (shots < lis.Shots || lis.Shots == -1)
					{
						lis.Shots = shots;
						changedValue = true;
					}
					if (highscore > lis.Highscore)
					{
						lis.Highscore = highscore;
						changedValue = true;
					}
				}
				
				if (lis.Level == level + 1)
				{
					foundNextLevel = true;
				}
			}
			
			if (!foundNextLevel)
			{
				LevelIntAndStars lis = new LevelIntAndStars();
				lis.Level		= level + 1;
				lis.Stars		= -1;
				lis.Shots	 	= -1;
				
				UnlockedLvls ++;
				StarsCollectedOnLevel.Add (lis);
			}
			return changedValue;
		}
		
		public bool TryGetValue(int level, out int stars, out int shots, out int highscore)
		{
			if (level < StarsCollectedOnLevel.Count) {
				stars		= StarsCollectedOnLevel[level].Stars;
				shots 		= StarsCollectedOnLevel[level].Shots;
				highscore 	= StarsCollectedOnLevel[level].Highscore;
				return true;
			}
			
			stars 		= 0;
			shots 		= -1;
			highscore 	= 0;
			return false;
		}

		public void UnlockAll()
		{
			for(int i = 0; i <= 50; ++i)
				AddOrAdjustLevelValue(i, 3, -1, 0);
		}
	};
}
