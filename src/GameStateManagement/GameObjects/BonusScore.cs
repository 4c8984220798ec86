/*
 * Holds one awarded bonus as a kind plus a point value and turns the kind into display text.
 * BonusString uses the kind to pick a key in CatalogManager.Self. One kind returns a fixed string
 * instead, and a default branch covers the rest.
 */
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using GameStateManagement.Animations;

using System.Xml.Serialization;


namespace GameStateManagement.GameObjects
{
    #region Structures

    public class BonusScore
    {
        /// <summary>
        /// Values run from 0 in declaration order, so inserting a member renumbers every later one.
        /// Anything that stores or compares these as ints depends on that order.
        /// </summary>
        public enum TypeOfBonus
        {
        	ExtraBonus = 0,
            StarCollected,
            GoalInOne,
            Albatross,
            Eagle,
            Birdie,
            LevelCompleted,
            TimeBonus,
            GoodShot,
            NiceShot,
            ExcellentShot,
            BrilliantShot,
            OhSoClose,
            GoodTiming,
            HardHit,
            SpeedTraveller,
            AirTraveller,
            FanOfFans,
            GravitationalLover,
            FarTraveller,
            BlockBreaker,
            LaserAvoider,
            SpikeDodger,
            SpikeMatJumper,
            Transformer,
        	MultiTransformer,
           	Suction,
            FanHater,
            DoorOpener,
            GroundTraveller,
            SpikeMatTraveller
        };

		/// <summary>
		/// Every kind except ExtraBonus has its own case; ExtraBonus and any out-of-range cast
		/// value fall to the default EXTRA_BONUS text. The keys do not follow the member names:
		/// Albatross, Eagle and Birdie map to TWO_SHOTS, THREE_SHOTS and FOUR_SHOTS, and
		/// SpikeDodger maps to THAT_WAS_CLOSE. To find a key, search by the case, not the name.
		/// </summary>
		public string BonusString()
		{
			switch(Bonus)
			{
				case TypeOfBonus.LevelCompleted:
					return CatalogManager.Self["LEVEL_COMPLETED"];
            	case TypeOfBonus.GoalInOne:
					return CatalogManager.Self["GOAL_IN_ONE"];
            	case TypeOfBonus.Albatross:
					return CatalogManager.Self["TWO_SHOTS"];
            	case TypeOfBonus.Eagle:
					return CatalogManager.Self["THREE_SHOTS"];
            	case TypeOfBonus.Birdie:
					return CatalogManager.Self["FOUR_SHOTS"];
            	case TypeOfBonus.StarCollected:
					return CatalogManager.Self["STARS_COLLECTED"];
            	case TypeOfBonus.TimeBonus:
					return CatalogManager.Self["TIME_BONUS"];
            	case TypeOfBonus.GoodShot:
					return CatalogManager.Self["GOOD_SHOT"];
            	case TypeOfBonus.NiceShot:
					return CatalogManager.Self["NICE_SHOT"];
            	case TypeOfBonus.ExcellentShot:
					return CatalogManager.Self["EXCELLENT_SHOT"];
            	case TypeOfBonus.BrilliantShot:
					return CatalogManager.Self["BRILLIANT_SHOT"];
            	case TypeOfBonus.OhSoClose:
					return CatalogManager.Self["SO_CLOSE"];
            	case TypeOfBonus.FarTraveller:
					return CatalogManager.Self["LONG_DISTANCE"];
            	case TypeOfBonus.SpeedTraveller:
					return CatalogManager.Self["HIGH_SPEED"];
            	case TypeOfBonus.GroundTraveller:
					return CatalogManager.Self["GROUND_TRAVEL"];
            	case TypeOfBonus.AirTraveller:
					return CatalogManager.Self["AIR_TIME"];
				case TypeOfBonus.SpikeMatTraveller:
					return CatalogManager.Self["SPIKE_TRAVEL"];
            	case TypeOfBonus.GoodTiming:
					return CatalogManager.Self["GREAT_TIMING"];
            	case TypeOfBonus.HardHit:
					// HardHit skips the catalog and returns this literal, so its text is the same
					// in every language.
					return "OFF";
            	case TypeOfBonus.BlockBreaker:
					return CatalogManager.Self["KA-POW"];
            	case TypeOfBonus.LaserAvoider:
					return CatalogManager.Self["CLOSE_CALL"];
            	case TypeOfBonus.SpikeDodger:
					return CatalogManager.Self["THAT_WAS_CLOSE"];
            	case TypeOfBonus.SpikeMatJumper:
					return CatalogManager.Self["NICE_DODGE"];
            	case TypeOfBonus.GravitationalLover:
					return CatalogManager.Self["GRAVITATIONAL_BONUS"];
            	case TypeOfBonus.Transformer:
					return CatalogManager.Self["TRANSFORM"];
            	case TypeOfBonus.MultiTransformer:
					return CatalogManager.Self["MULTI_TRANSFORM"];
            	case TypeOfBonus.Suction:
					return CatalogManager.Self["LUCKY"];
            	case TypeOfBonus.FanOfFans:
					return CatalogManager.Self["WIND_RIDER"];
            	case TypeOfBonus.FanHater:
					return CatalogManager.Self["KA-BLAM"];
            	case TypeOfBonus.DoorOpener:
					return CatalogManager.Self["ALLRIGHT"];
            	default:
					return CatalogManager.Self["EXTRA_BONUS"];
			}
		}

        // PROPERTIES //
        public TypeOfBonus Bonus;
        /// <summary>
        /// Points for this bonus. Bonus and Score are public fields, so callers can change either
        /// one after construction.
        /// </summary>
        public int Score;

        /// <summary>
        /// Stores the pair as given, with no range check, so zero or negative scores are kept.
        /// </summary>
        public BonusScore(TypeOfBonus bonus, int score)
        {
            Bonus = bonus;
            Score = score;
        }
    }

    #endregion
}
