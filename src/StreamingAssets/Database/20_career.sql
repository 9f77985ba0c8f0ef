-- Career data: tournament levels, scripted career events and milestones that each career copies, coach lines
-- after a game, and the energy gate.

-- One tournament per level; opponents are generated between nMinTeamLevel and nMaxTeamLevel, games are played
-- at nDifficulty (Difficulty row).
CREATE TABLE TourneyLevels (
	nLevel INTEGER PRIMARY KEY,
	sName TEXT NOT NULL,
	nDifficulty INTEGER NOT NULL,
	nMinTeamLevel INTEGER NOT NULL,
	nMaxTeamLevel INTEGER NOT NULL
);
INSERT INTO TourneyLevels (nLevel, sName, nDifficulty, nMinTeamLevel, nMaxTeamLevel) VALUES
	(1, 'Sandlot', 1, 1, 2), (2, 'Pee Wee', 2, 1, 2), (3, 'Junior Varsity', 3, 2, 3), (4, 'Varsity', 4, 2, 3),
	(5, 'State Finals', 5, 3, 4), (6, 'College Walk-On', 6, 3, 4), (7, 'Division III', 7, 4, 5),
	(8, 'Division II', 8, 4, 5), (9, 'Division I', 9, 5, 6), (10, 'Bowl Game', 10, 5, 6),
	(11, 'Semi-Pro', 11, 6, 7), (12, 'Minor League', 12, 6, 7), (13, 'Practice Squad', 13, 7, 8),
	(14, 'Pro Rookie', 14, 7, 8), (15, 'Pro Veteran', 15, 8, 9), (16, 'Championship', 16, 9, 10);

-- nEventType follows Career.EventTypes (1 Coach); an event is due once the career reaches nLevel.
CREATE TABLE ScriptedEvents (
	nScriptedEventID INTEGER PRIMARY KEY,
	nEventType INTEGER NOT NULL,
	nLevel INTEGER NOT NULL,
	sHeader TEXT NOT NULL,
	sBody TEXT NOT NULL
);
INSERT INTO ScriptedEvents (nEventType, nLevel, sHeader, sBody) VALUES
	(1, 1, 'Welcome, rookie', 'This is your team now. Win the Sandlot bracket and we move up.'),
	(1, 2, 'Level 2', 'Pee Wee ball. The kids hit harder than you think.'),
	(1, 3, 'Level 3', 'Junior Varsity. Spread the ball to all three receivers.'),
	(1, 4, 'Level 4', 'Varsity. Upgrade your players between games.'),
	(1, 5, 'Level 5', 'State Finals. The whole town is watching.'),
	(1, 6, 'Level 6', 'College scouts noticed you. Do not waste it.'),
	(1, 7, 'Level 7', 'Division III. Faster defenders, tighter windows.'),
	(1, 8, 'Level 8', 'Division II. Lead your receivers with the pass.'),
	(1, 9, 'Level 9', 'Division I. Time to sign a real free agent.'),
	(1, 10, 'Level 10', 'A bowl game. Keep your head.'),
	(1, 11, 'Level 11', 'Semi-Pro. These guys get paid to hit you.'),
	(1, 12, 'Level 12', 'Minor League. One step from the show.'),
	(1, 13, 'Level 13', 'Practice Squad. Earn your spot every snap.'),
	(1, 14, 'Level 14', 'Pro Rookie. Nobody cares where you came from.'),
	(1, 15, 'Level 15', 'Pro Veteran. Read the coverage before the snap.'),
	(1, 16, 'Level 16', 'The Championship. Everything we built leads here.');

ALTER TABLE CareerEvents ADD COLUMN nEventType INTEGER NOT NULL DEFAULT 0;
ALTER TABLE CareerEvents ADD COLUMN nLevel INTEGER NOT NULL DEFAULT 0;
ALTER TABLE CareerEvents ADD COLUMN sHeader TEXT NOT NULL DEFAULT '';
ALTER TABLE CareerEvents ADD COLUMN sBody TEXT NOT NULL DEFAULT '';
ALTER TABLE CareerEvents ADD COLUMN nShown INTEGER NOT NULL DEFAULT 0;

-- nMilestoneType follows CareerPath.MilestoneTypes.
CREATE TABLE ScriptedMilestones (
	nScriptedMilestoneID INTEGER PRIMARY KEY,
	nMilestoneType INTEGER NOT NULL,
	nLevel INTEGER NOT NULL,
	sName TEXT NOT NULL
);
INSERT INTO ScriptedMilestones (nMilestoneType, nLevel, sName) VALUES
	(5, 1, 'Start a career'), (1, 1, 'Meet the coach'), (3, 2, 'Sign a free agent'), (1, 16, 'Win the Championship');

ALTER TABLE Milestones ADD COLUMN nMilestoneType INTEGER NOT NULL DEFAULT 0;
ALTER TABLE Milestones ADD COLUMN nLevel INTEGER NOT NULL DEFAULT 0;
ALTER TABLE Milestones ADD COLUMN sName TEXT NOT NULL DEFAULT '';
ALTER TABLE Milestones ADD COLUMN nComplete INTEGER NOT NULL DEFAULT 0;

-- What the coach says after a game (nWin 1 a win, 0 a loss).
CREATE TABLE CoachLines (
	nCoachLineID INTEGER PRIMARY KEY,
	nWin INTEGER NOT NULL,
	sHeader TEXT NOT NULL,
	sBody TEXT NOT NULL
);
INSERT INTO CoachLines (nWin, sHeader, sBody) VALUES
	(1, 'Nice win', 'That is how we draw it up.'),
	(1, 'Good game', 'Enjoy it tonight. Tomorrow we get back to work.'),
	(1, 'On to the next one', 'Keep spreading the ball around like that.'),
	(0, 'Tough loss', 'Shake it off. Upgrade your guys and try again.'),
	(0, 'Not good enough', 'Throw before the rush gets there.'),
	(0, 'We will be back', 'Study the film and lead your receivers.');

-- The energy gate: one row. A game uses a charge; one comes back every nRefillSeconds after nLastRefill
-- (Unix seconds). nUnlimited is the unlimited-energy purchase.
CREATE TABLE Energy (
	nEnergyID INTEGER PRIMARY KEY,
	nCharges INTEGER NOT NULL,
	nMaxCharges INTEGER NOT NULL,
	nRefillSeconds INTEGER NOT NULL,
	nLastRefill INTEGER NOT NULL DEFAULT 0,
	nUnlimited INTEGER NOT NULL DEFAULT 0
);
INSERT INTO Energy (nEnergyID, nCharges, nMaxCharges, nRefillSeconds) VALUES (1, 5, 5, 1200);
