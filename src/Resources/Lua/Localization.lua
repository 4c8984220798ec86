-- The game's text catalog. CatalogManager.loadCatalog runs "all" first and then the function
-- named after the language (e.g. "English"); each writes its entries into CatalogManager.Self.
-- A key with no entry reads as the key itself.

-- Entries that are the same in every language.
function all()
	local catalog = CatalogManager.Self
	catalog["KA-POW"] = "KA-POW!"
	catalog["KA-BLAM"] = "KA-BLAM!"
end

function English()
	local catalog = CatalogManager.Self
	-- menus
	catalog["MENU_START"] = "Start"
	-- bonuses shown when a level is scored
	catalog["LEVEL_COMPLETED"] = "Level completed"
	catalog["GOAL_IN_ONE"] = "Goal in one!"
	catalog["TWO_SHOTS"] = "Two shots"
	catalog["THREE_SHOTS"] = "Three shots"
	catalog["FOUR_SHOTS"] = "Four shots"
	catalog["STARS_COLLECTED"] = "Stars collected"
	catalog["TIME_BONUS"] = "Time bonus"
	catalog["GOOD_SHOT"] = "Good shot"
	catalog["NICE_SHOT"] = "Nice shot"
	catalog["EXCELLENT_SHOT"] = "Excellent shot"
	catalog["BRILLIANT_SHOT"] = "Brilliant shot"
	catalog["SO_CLOSE"] = "So close!"
	catalog["LONG_DISTANCE"] = "Long distance"
	catalog["HIGH_SPEED"] = "High speed"
	catalog["GROUND_TRAVEL"] = "Ground travel"
	catalog["AIR_TIME"] = "Air time"
	catalog["SPIKE_TRAVEL"] = "Spike travel"
	catalog["GREAT_TIMING"] = "Great timing"
	catalog["CLOSE_CALL"] = "Close call"
	catalog["THAT_WAS_CLOSE"] = "That was close!"
	catalog["NICE_DODGE"] = "Nice dodge"
	catalog["GRAVITATIONAL_BONUS"] = "Gravitational bonus"
	catalog["TRANSFORM"] = "Transform"
	catalog["MULTI_TRANSFORM"] = "Multi transform"
	catalog["LUCKY"] = "Lucky!"
	catalog["WIND_RIDER"] = "Wind rider"
	catalog["ALLRIGHT"] = "All right!"
	catalog["EXTRA_BONUS"] = "Extra bonus"
	-- the shared post: {0} in IM_PLAYING is the device model; in GAME_FINISHED {0} is the sum of
	-- the levels' high scores and {1} the sum of their stars
	catalog["IM_PLAYING"] = "I'm playing on my {0}!"
	catalog["GAME_FINISHED"] = "I finished the game with a score of {0} and {1} stars!"
end
