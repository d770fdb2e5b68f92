CREATE TABLE Player (UID TEXT PRIMARY KEY, Name TEXT, KO INTEGER, Win INTEGER, Lose INTEGER, Draw INTEGER, Locked INTEGER, Price INTEGER, Exp INTEGER, Nation TEXT, Bucks INTEGER, Coins INTEGER);
CREATE TABLE Boxer (UID TEXT PRIMARY KEY, Name TEXT, KO INTEGER, Win INTEGER, Lose INTEGER, Draw INTEGER, Locked INTEGER, Price INTEGER);
CREATE TABLE Career (UID TEXT PRIMARY KEY, Name TEXT, Boxers TEXT, Competitor TEXT, MatchState TEXT, Finals TEXT, State INTEGER);
CREATE TABLE Nations (UID TEXT PRIMARY KEY, Name TEXT, Continent TEXT);
CREATE TABLE Scene (UID TEXT PRIMARY KEY, Name TEXT, Locked INTEGER);

INSERT INTO Player VALUES ('-1', '', 0, 0, 0, 0, 0, 0, 0, '1', 100, 500);
INSERT INTO Boxer VALUES
 ('1', 'Rocco', 0, 0, 0, 0, 0, 0), ('2', 'Diego', 0, 0, 0, 0, 0, 0), ('3', 'Ivan', 0, 0, 0, 0, 0, 0),
 ('4', 'Kofi', 0, 0, 0, 0, 0, 0), ('5', 'Hiro', 0, 0, 0, 0, 0, 0), ('6', 'Sam', 0, 0, 0, 0, 0, 0),
 ('7', 'Marco', 0, 0, 0, 0, 0, 0), ('8', 'Abel', 0, 0, 0, 0, 0, 0), ('9', 'Yuri', 0, 0, 0, 0, 0, 0),
 ('10', 'Tomas', 0, 0, 0, 0, 0, 0), ('11', 'Emeka', 0, 0, 0, 0, 0, 0), ('12', 'Chen', 0, 0, 0, 0, 0, 0),
 ('13', 'Bruno', 0, 0, 0, 0, 1, 50), ('14', 'Titan', 0, 0, 0, 0, 1, 500);
INSERT INTO Career VALUES
 ('1', 'Rookie League', '1,2,3,4,5,6,7', '', '', '', 0),
 ('2', 'Pro League', '8,9,10,11,12,13,14', '', '', '', 1);
INSERT INTO Nations VALUES
 ('1', 'USA', 'America'), ('3', 'Ghana', 'Africa'), ('5', 'Japan', 'Asia');
INSERT INTO Scene VALUES ('1', 'Gym Ring', 0), ('2', 'Arena', 0), ('3', 'Stadium', 1);
