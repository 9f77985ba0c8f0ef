-- Core schema and seed rows. DB runs every *.sql file of this folder in name order, inside one transaction,
-- when it builds the working database on first open.

CREATE TABLE GlobalSettings (
	nActiveCareer INTEGER NOT NULL DEFAULT 0,
	nSMSRewardValue_Remote INTEGER NOT NULL DEFAULT 0,
	nSMSRewardMax_Remote INTEGER NOT NULL DEFAULT 0,
	nVibrationActive INTEGER NOT NULL DEFAULT 1
);
INSERT INTO GlobalSettings (nActiveCareer, nSMSRewardValue_Remote, nSMSRewardMax_Remote, nVibrationActive) VALUES (0, 500, 5, 1);

CREATE TABLE ACCOUNTS (
	nAccountID INTEGER PRIMARY KEY,
	nCash INTEGER NOT NULL DEFAULT 0
);
INSERT INTO ACCOUNTS (nAccountID, nCash) VALUES (0, 5000);

CREATE TABLE Careers (
	nCareerID INTEGER PRIMARY KEY,
	nTeamID INTEGER NOT NULL DEFAULT -1,
	nCareerLevel INTEGER NOT NULL DEFAULT 1,
	nStatus INTEGER NOT NULL DEFAULT 0,
	nLevelAdvanceAnimationShown INTEGER NOT NULL DEFAULT 0,
	sUpgrades TEXT
);

-- nTeamType 0 is a career's own team, any other value an opponent.
CREATE TABLE Teams (
	nTeamID INTEGER PRIMARY KEY,
	nCareerID INTEGER NOT NULL DEFAULT 0,
	nTeamType INTEGER NOT NULL DEFAULT 0,
	sTeamName TEXT NOT NULL DEFAULT '',
	nUniform INTEGER NOT NULL DEFAULT 1,
	nWins INTEGER NOT NULL DEFAULT 0,
	nGamesPlayed INTEGER NOT NULL DEFAULT 0,
	nPointsTotal INTEGER NOT NULL DEFAULT 0,
	nYardTotal INTEGER NOT NULL DEFAULT 0,
	nTDTotal INTEGER NOT NULL DEFAULT 0
);

-- Players and FreeAgents share the player record (PlayerAttributes): nPosition 1 QB, 2-4 receivers, 5-7 DBs, 8 LB;
-- nStatus 1 active roster, 2 bench, 3 for sale; ratings 0-100, the P columns their potential.
CREATE TABLE Players (
	nPlayerID INTEGER PRIMARY KEY,
	nCareerID INTEGER NOT NULL DEFAULT 0,
	nTeamID INTEGER NOT NULL DEFAULT 0,
	nFreeAgentID INTEGER NOT NULL DEFAULT 0,
	nPlayerStatsID INTEGER NOT NULL DEFAULT 0,
	nOverall INTEGER NOT NULL DEFAULT 0,
	sUpgrades TEXT,
	sFirstName TEXT NOT NULL DEFAULT '', sLastName TEXT NOT NULL DEFAULT '', sBiography TEXT NOT NULL DEFAULT '',
	nPosition INTEGER NOT NULL DEFAULT 0, nNumber INTEGER NOT NULL DEFAULT 0, nBodyType INTEGER NOT NULL DEFAULT 0,
	nCost INTEGER NOT NULL DEFAULT 0, nStatus INTEGER NOT NULL DEFAULT 0,
	nMinAvailForSale INTEGER NOT NULL DEFAULT 0, nMaxAvailForSale INTEGER NOT NULL DEFAULT 0,
	nSpeed INTEGER NOT NULL DEFAULT 0, nSpeedP INTEGER NOT NULL DEFAULT 0,
	nAcceleration INTEGER NOT NULL DEFAULT 0, nAccelerationP INTEGER NOT NULL DEFAULT 0,
	nAgility INTEGER NOT NULL DEFAULT 0, nAgilityP INTEGER NOT NULL DEFAULT 0,
	nStrength INTEGER NOT NULL DEFAULT 0, nStrengthP INTEGER NOT NULL DEFAULT 0,
	nJump INTEGER NOT NULL DEFAULT 0, nJumpP INTEGER NOT NULL DEFAULT 0,
	nAwareness INTEGER NOT NULL DEFAULT 0, nAwarenessP INTEGER NOT NULL DEFAULT 0,
	nCatch INTEGER NOT NULL DEFAULT 0, nCatchP INTEGER NOT NULL DEFAULT 0,
	nThrowPower INTEGER NOT NULL DEFAULT 0, nThrowPowerP INTEGER NOT NULL DEFAULT 0,
	nTackle INTEGER NOT NULL DEFAULT 0, nTackleP INTEGER NOT NULL DEFAULT 0,
	nBlock INTEGER NOT NULL DEFAULT 0, nBlockP INTEGER NOT NULL DEFAULT 0,
	nEvade INTEGER NOT NULL DEFAULT 0, nEvadeP INTEGER NOT NULL DEFAULT 0
);

-- nCareerID 0 rows are offered in every career; nRefillReason is the slot a generated agent refills.
CREATE TABLE FreeAgents (
	nFreeAgentID INTEGER PRIMARY KEY,
	nCareerID INTEGER NOT NULL DEFAULT 0,
	nRefillReason INTEGER NOT NULL DEFAULT 0,
	nOverall INTEGER NOT NULL DEFAULT 0,
	sFirstName TEXT NOT NULL DEFAULT '', sLastName TEXT NOT NULL DEFAULT '', sBiography TEXT NOT NULL DEFAULT '',
	nPosition INTEGER NOT NULL DEFAULT 0, nNumber INTEGER NOT NULL DEFAULT 0, nBodyType INTEGER NOT NULL DEFAULT 0,
	nCost INTEGER NOT NULL DEFAULT 0, nStatus INTEGER NOT NULL DEFAULT 0,
	nMinAvailForSale INTEGER NOT NULL DEFAULT 0, nMaxAvailForSale INTEGER NOT NULL DEFAULT 0,
	nSpeed INTEGER NOT NULL DEFAULT 0, nSpeedP INTEGER NOT NULL DEFAULT 0,
	nAcceleration INTEGER NOT NULL DEFAULT 0, nAccelerationP INTEGER NOT NULL DEFAULT 0,
	nAgility INTEGER NOT NULL DEFAULT 0, nAgilityP INTEGER NOT NULL DEFAULT 0,
	nStrength INTEGER NOT NULL DEFAULT 0, nStrengthP INTEGER NOT NULL DEFAULT 0,
	nJump INTEGER NOT NULL DEFAULT 0, nJumpP INTEGER NOT NULL DEFAULT 0,
	nAwareness INTEGER NOT NULL DEFAULT 0, nAwarenessP INTEGER NOT NULL DEFAULT 0,
	nCatch INTEGER NOT NULL DEFAULT 0, nCatchP INTEGER NOT NULL DEFAULT 0,
	nThrowPower INTEGER NOT NULL DEFAULT 0, nThrowPowerP INTEGER NOT NULL DEFAULT 0,
	nTackle INTEGER NOT NULL DEFAULT 0, nTackleP INTEGER NOT NULL DEFAULT 0,
	nBlock INTEGER NOT NULL DEFAULT 0, nBlockP INTEGER NOT NULL DEFAULT 0,
	nEvade INTEGER NOT NULL DEFAULT 0, nEvadeP INTEGER NOT NULL DEFAULT 0
);
-- The two featured free agents of the main menu (their prices come from RCPrefs at launch).
INSERT INTO FreeAgents (nFreeAgentID, sFirstName, sLastName, sBiography, nPosition, nNumber, nBodyType, nCost, nStatus,
	nMinAvailForSale, nMaxAvailForSale, nOverall, nSpeed, nSpeedP, nAcceleration, nAccelerationP, nAgility, nAgilityP,
	nStrength, nStrengthP, nJump, nJumpP, nAwareness, nAwarenessP, nCatch, nCatchP, nThrowPower, nThrowPowerP,
	nTackle, nTackleP, nBlock, nBlockP, nEvade, nEvadeP) VALUES
	(1, 'Cole', 'Kramer', 'Featured quarterback|Strong arm, quick feet', 1, 7, 1, 40000, 3, 1, 16, 9,
		88, 92, 86, 90, 84, 90, 80, 86, 78, 84, 90, 95, 70, 76, 94, 98, 40, 45, 60, 66, 82, 88),
	(2, 'Dante', 'Bishop', 'Featured receiver|Wins every jump ball', 2, 88, 2, 40000, 3, 1, 16, 9,
		90, 94, 88, 92, 86, 92, 88, 92, 92, 96, 86, 90, 94, 98, 40, 45, 40, 45, 60, 66, 86, 90);

CREATE TABLE PlayerStats (
	nPlayerStatsID INTEGER PRIMARY KEY,
	nGamesPlayed INTEGER NOT NULL DEFAULT 0,
	nCompletions INTEGER NOT NULL DEFAULT 0,
	nAttempts INTEGER NOT NULL DEFAULT 0,
	nInterceptions INTEGER NOT NULL DEFAULT 0,
	rPassingYards REAL NOT NULL DEFAULT 0,
	nPassingTDs INTEGER NOT NULL DEFAULT 0,
	nReceptions INTEGER NOT NULL DEFAULT 0,
	rReceivingYards REAL NOT NULL DEFAULT 0,
	nReceivingTDs INTEGER NOT NULL DEFAULT 0,
	rLongestReception REAL NOT NULL DEFAULT 0,
	rYardsAfterCatch REAL NOT NULL DEFAULT 0,
	nRushingAttempts INTEGER NOT NULL DEFAULT 0,
	rLongestRush REAL NOT NULL DEFAULT 0,
	rRushingYards REAL NOT NULL DEFAULT 0,
	nRushingTDs INTEGER NOT NULL DEFAULT 0
);

-- Plays 1-11 are short, 13-23 medium, 25-35 long. Start positions are relative to the ball.
CREATE TABLE PlayDefinitions (
	nPlayID INTEGER PRIMARY KEY,
	sPlayName TEXT NOT NULL,
	nXRoute INTEGER NOT NULL, nYRoute INTEGER NOT NULL, nZRoute INTEGER NOT NULL,
	nXStartPos_X REAL NOT NULL, nXStartPos_Z REAL NOT NULL,
	nYStartPos_X REAL NOT NULL, nYStartPos_Z REAL NOT NULL,
	nZStartPos_X REAL NOT NULL, nZStartPos_Z REAL NOT NULL,
	nPlayCost INTEGER NOT NULL DEFAULT 0
);
WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 35)
INSERT INTO PlayDefinitions
	SELECT i, CASE (i - 1) / 12 WHEN 0 THEN 'Short ' WHEN 1 THEN 'Medium ' ELSE 'Long ' END || ((i - 1) % 12 + 1),
		i, (i + 3) % 35 + 1, (i + 7) % 35 + 1,
		-12 + (i % 3), 0, -4 - (i % 2), 1, 12 - (i % 3), 0,
		500 * ((i - 1) / 12 + 1)
	FROM n;

-- nPlayStatus 0 locked, 2 unlocked; nCareerID 0 is the shared playbook.
CREATE TABLE Playbook (
	nPlayID INTEGER NOT NULL,
	nCareerID INTEGER NOT NULL DEFAULT 0,
	nPlayStatus INTEGER NOT NULL DEFAULT 0
);
INSERT INTO Playbook (nPlayID, nPlayStatus)
	SELECT nPlayID, CASE WHEN nPlayID IN (1, 2, 13, 14, 25) THEN 2 ELSE 0 END FROM PlayDefinitions;

-- One row per tournament level (the Games' nDifficulty).
CREATE TABLE Difficulty (
	nDifficultyID INTEGER PRIMARY KEY,
	nScoreToBeat INTEGER NOT NULL,
	nStartFieldPos INTEGER NOT NULL,
	nGameLength INTEGER NOT NULL,
	nTackleModifier REAL NOT NULL,
	nBreakTackleModifier REAL NOT NULL,
	nChaseModifier REAL NOT NULL,
	nPassRushDelay REAL NOT NULL,
	nDefenderCatchHeight REAL NOT NULL,
	nDefenderDropMultiplier REAL NOT NULL
);
WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 16)
INSERT INTO Difficulty SELECT i, 6 + 3 * (i - 1), -40, 60, 0.8 + 0.03 * i, 0.8 + 0.03 * i, 0.8 + 0.03 * i,
	4.0 - 0.1 * i, 0.8 + 0.03 * i, 0.8 + 0.03 * i FROM n;

-- Prizes per tournament level and round (1-3).
CREATE TABLE Bonuses (
	nBonusID INTEGER PRIMARY KEY,
	nLevel INTEGER NOT NULL,
	nRound INTEGER NOT NULL,
	nWinBonus INTEGER NOT NULL,
	nLossBonus INTEGER NOT NULL,
	nQBRatingBonus INTEGER NOT NULL
);
WITH RECURSIVE n(i) AS (SELECT 0 UNION ALL SELECT i + 1 FROM n WHERE i < 47)
INSERT INTO Bonuses (nLevel, nRound, nWinBonus, nLossBonus, nQBRatingBonus)
	SELECT i / 3 + 1, i % 3 + 1, 250 * (i / 3 + 1) * (i % 3 + 1), 50 * (i / 3 + 1), 10 * (i / 3 + 1) FROM n;

-- Colours are "r,g,b,a" text. Four uniforms per pack, packs 0-10; uniform 1 is the black starting uniform.
CREATE TABLE Uniforms (
	nUniformID INTEGER PRIMARY KEY,
	nColorID INTEGER NOT NULL,
	sUniformName TEXT NOT NULL,
	nStatus INTEGER NOT NULL DEFAULT 1,
	nHelmetID INTEGER NOT NULL DEFAULT 1,
	nIsLight INTEGER NOT NULL DEFAULT 0,
	nPackID INTEGER NOT NULL,
	sNumberColor TEXT NOT NULL, sNameColor TEXT NOT NULL,
	sBaseUpperColor TEXT NOT NULL, sBaseLowerColor TEXT NOT NULL,
	sTrimUpperColor TEXT NOT NULL, sTrimLowerColor TEXT NOT NULL,
	sHelmetBaseColor TEXT NOT NULL, sHelmetTrimColor TEXT NOT NULL, sChestColor TEXT NOT NULL,
	nLinkBaseColors INTEGER NOT NULL DEFAULT 1, nLinkTrimColors INTEGER NOT NULL DEFAULT 1,
	nChestInput INTEGER NOT NULL DEFAULT 0, nHelmetBaseInput INTEGER NOT NULL DEFAULT 0, nHelmetTrimInput INTEGER NOT NULL DEFAULT 0
);
WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 44),
	palette(k, c) AS (VALUES (0, '0,0,0,1'), (1, '1,1,1,1'), (2, '0.8,0,0,1'), (3, '0,0.2,0.8,1'),
		(4, '0,0.5,0.1,1'), (5, '1,0.8,0,1'), (6, '1,0.45,0,1'), (7, '0.4,0,0.6,1'))
INSERT INTO Uniforms (nUniformID, nColorID, sUniformName, nIsLight, nPackID, sNumberColor, sNameColor,
	sBaseUpperColor, sBaseLowerColor, sTrimUpperColor, sTrimLowerColor, sHelmetBaseColor, sHelmetTrimColor, sChestColor)
	SELECT i, base.k, 'Uniform ' || i, base.k IN (1, 5), (i - 1) / 4, trim.c, trim.c, base.c, base.c, trim.c, trim.c,
		base.c, trim.c, base.c
	FROM n JOIN palette base ON base.k = (i - 1) % 8 JOIN palette trim ON trim.k = (i + (i - 1) / 8) % 8;

CREATE TABLE GameTips (
	nGameTipID INTEGER PRIMARY KEY,
	sGameTip TEXT NOT NULL
);
INSERT INTO GameTips (sGameTip) VALUES
	('Lead your receivers with the pass'),
	('Swipe farther for a longer throw'),
	('Throw before the pass rush reaches you*nWatch the rush clock'),
	('Upgrade your players between games'),
	('Use turbo after the catch to break away');

-- nGameType 1 tournament, 2 tutorial; nGameStatus 1 the game being launched;
-- nGameWinner 0 unplayed, 1 Team1, 2 Team2; nTourneyBracketSlot 0-3 round 1, 4-5 round 2, 6 final.
CREATE TABLE Games (
	nGameID INTEGER PRIMARY KEY,
	nCareerID INTEGER NOT NULL DEFAULT 0,
	nGameType INTEGER NOT NULL DEFAULT 0,
	nGameStatus INTEGER NOT NULL DEFAULT 0,
	nGameWinner INTEGER NOT NULL DEFAULT 0,
	nDifficulty INTEGER NOT NULL DEFAULT 1,
	nTeam1 INTEGER NOT NULL DEFAULT 0,
	nTeam2 INTEGER NOT NULL DEFAULT 0,
	nTeam1Score INTEGER NOT NULL DEFAULT 0,
	nTeam2Score INTEGER NOT NULL DEFAULT 0,
	nTourneyID INTEGER NOT NULL DEFAULT 0,
	nTourneyBracketSlot INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE Tourneys (
	nTourneyID INTEGER PRIMARY KEY,
	nCareerID INTEGER NOT NULL DEFAULT 0,
	nTourneyLevel INTEGER NOT NULL DEFAULT 1,
	nTourneyStatus INTEGER NOT NULL DEFAULT 0,
	nTimesWon INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE Milestones (
	nMilestoneID INTEGER PRIMARY KEY,
	nCareerID INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE CareerEvents (
	nCareerEventID INTEGER PRIMARY KEY,
	nCareerID INTEGER NOT NULL DEFAULT 0
);

-- nClass follows UpgradesController.UpgradeClass; a *Mod is the most its rating rises; nTime in seconds.
CREATE TABLE UpgradeTypes (
	nID INTEGER PRIMARY KEY,
	nTier INTEGER NOT NULL DEFAULT 1,
	nClass INTEGER NOT NULL,
	nCost INTEGER NOT NULL DEFAULT 0,
	sName TEXT NOT NULL,
	sDescription TEXT NOT NULL DEFAULT '',
	nSpeedMod INTEGER NOT NULL DEFAULT 0, nAccelerationMod INTEGER NOT NULL DEFAULT 0,
	nAgilityMod INTEGER NOT NULL DEFAULT 0, nStrengthMod INTEGER NOT NULL DEFAULT 0,
	nJumpMod INTEGER NOT NULL DEFAULT 0, nAwarenessMod INTEGER NOT NULL DEFAULT 0,
	nCatchMod INTEGER NOT NULL DEFAULT 0, nThrowPowerMod INTEGER NOT NULL DEFAULT 0,
	nTackleMod INTEGER NOT NULL DEFAULT 0, nBlockMod INTEGER NOT NULL DEFAULT 0, nEvadeMod INTEGER NOT NULL DEFAULT 0,
	nTime INTEGER NOT NULL,
	nReward INTEGER NOT NULL DEFAULT 0
);
INSERT INTO UpgradeTypes (nID, nClass, nCost, sName, sDescription, nSpeedMod, nStrengthMod, nCatchMod, nThrowPowerMod,
	nAccelerationMod, nAgilityMod, nAwarenessMod, nTackleMod, nJumpMod, nTime, nReward) VALUES
	(1, 1, 500, 'Speed', 'Faster on every route', 5, 0, 0, 0, 0, 0, 0, 0, 0, 60, 0),
	(2, 2, 500, 'Strength', 'Breaks more tackles', 0, 5, 0, 0, 0, 0, 0, 0, 0, 60, 0),
	(3, 3, 500, 'Catch', 'Surer hands', 0, 0, 5, 0, 0, 0, 0, 0, 0, 60, 0),
	(4, 4, 500, 'Throw', 'A stronger arm', 0, 0, 0, 5, 0, 0, 0, 0, 0, 60, 0),
	(5, 5, 2000, 'Game Changer', 'Better at everything that counts', 3, 3, 3, 3, 0, 0, 0, 0, 0, 180, 0),
	(6, 6, 250, 'Sprint Training', '', 2, 0, 0, 0, 0, 0, 0, 0, 0, 30, 0),
	(7, 7, 250, 'Burst Training', '', 0, 0, 0, 0, 2, 0, 0, 0, 0, 30, 0),
	(8, 8, 250, 'Agility Training', '', 0, 0, 0, 0, 0, 2, 0, 0, 0, 30, 0),
	(9, 9, 250, 'Film Study', '', 0, 0, 0, 0, 0, 0, 2, 0, 0, 30, 0),
	(10, 10, 250, 'Tackle Training', '', 0, 0, 0, 0, 0, 0, 0, 2, 0, 30, 0),
	(11, 11, 250, 'Jump Training', '', 0, 0, 0, 0, 0, 0, 0, 0, 2, 30, 0),
	(12, 12, 1000, 'New Play', 'Unlocks a play', 0, 0, 0, 0, 0, 0, 0, 0, 0, 120, 1);

-- A running upgrade (nPlayer 0 for a play upgrade).
CREATE TABLE Upgrades (
	nTypeID INTEGER NOT NULL,
	nCareerID INTEGER NOT NULL,
	nPlayer INTEGER NOT NULL,
	nActive INTEGER NOT NULL DEFAULT 1,
	fElapsedTime REAL NOT NULL DEFAULT 0,
	sTimestamp TEXT
);

CREATE TABLE UpgradesRewards (
	nID INTEGER PRIMARY KEY,
	sType TEXT NOT NULL,
	nRewardRef INTEGER NOT NULL
);
INSERT INTO UpgradesRewards (nID, sType, nRewardRef) VALUES (1, 'PLAY', 3);

CREATE TABLE SMSMessagesSent (
	nSMSMessageID INTEGER PRIMARY KEY,
	sSMSNumber TEXT NOT NULL
);
