-- Master data that DataMap loads (asset LineDozerZ_DB_01 of bundle DB).
-- DataMap reads every table named in IndexClient.Data; in each table the ID column is the row key,
-- INTEGER columns are read as numbers and TEXT columns as strings. Columns that end in a language
-- name (Eng, Jp, Th, Ta) are the texts for that language.

CREATE TABLE IndexClient (ID INTEGER PRIMARY KEY, Data TEXT NOT NULL);
INSERT INTO IndexClient (ID, Data) VALUES
(1, 'GameInfo'), (2, 'Localization'), (3, 'Exp'), (4, 'LevelUpReward'), (5, 'TipText'),
(6, 'StateUnlock'), (7, 'UnlockMessage'), (8, 'CollectText'), (9, 'ThemeInfo'), (10, 'SpecialStageInfo'),
(11, 'StampPrice'), (12, 'CapsuleRate'), (13, 'Collection_Reward'), (14, 'MedalList'), (15, 'StageInterrupt'),
(16, 'ChainChipReward'), (17, 'ChainComboFever'), (18, 'SpinRate'), (19, 'SpinBetRate'), (20, 'JackpotPrice'),
(21, 'ServiceFullPopup'), (22, 'ServiceParcialPopup'), (23, 'SlotItemText'), (24, 'ItemPrice'), (25, 'ItemFunction'),
(26, 'CoinPrice'), (27, 'RubyPrice'), (28, 'RubySalePrice'), (29, 'NoBillingCoupon'), (30, 'RareItemInfo'),
(31, 'RareItemText'), (32, 'BrownSpecialRareItemInfo'), (33, 'SallySpecialRareItemInfo'), (34, 'SallySpecialLevelInfo'), (35, 'SallySpecialBoss'),
(36, 'SallyWantedInfo'), (37, 'SallyGiftExchange'), (38, 'StoryInfo'), (39, 'DailyMissionInfo'), (40, 'DailyMissionReward'),
(41, 'MissionText'), (42, 'LineCharacterInfo'), (43, 'LineCharacterText'), (44, 'GachaInfo'), (45, 'GachaTicket'),
(46, 'GachaTextItem'), (47, 'GachaDigitalRewardInfo'), (48, 'GachaExceptionText'), (49, 'GotchaDescription'), (50, 'InviteQuestReward'),
(51, 'ReinstateReward'), (52, 'ComebackReward'), (53, 'TutorialReward'), (54, 'TutorialPopup'), (55, 'TimeLineShare'),
(56, 'FrameInfo'), (57, 'HowToGetCoin'), (58, 'WinSallyKind'), (59, 'UrlLink');

-- ID = DataMap.GAME_INFO_TYPE value (and the other rows the scripts read by number).
CREATE TABLE GameInfo (ID INTEGER PRIMARY KEY, Value INTEGER NOT NULL);
INSERT INTO GameInfo (ID, Value) VALUES
(1, 0),      -- TRIAL_FREE_COIN_TIMING: out of coin at or below this many coins
(2, 3),      -- TRIAL_FREE_COIN_COUNT
(3, 10),     -- COIN_RECHARGE_COUNT: coins a friend sends
(4, 3600),   -- FRIEND_SEND_REQUEST_TIME: seconds before coins can be sent again
(5, 60),     -- COIN_LIMIT_COUNT
(6, 20),     -- COIN_TRAFFIC_LIGHT_ON_TIME: tenths of a second
(7, 50),     -- DOZER_PULL_SPEED: hundredths
(8, 5),      -- DOZER_STOP_TIME: tenths of a second
(9, 20),     -- ROULETTE_SPIN_TIME
(10, 5),     -- ROULETTE_TIMELAG: reel stop delay, tenths of a second
(11, 15),    -- ROULETTE_STOP_TIME: wait after a losing spin, tenths of a second
(12, 100),   -- FRIEND_INVITE_REWARD: coins and chips for an invited friend
(14, 10),    -- COIN_TRAFFIC_LIGHT_ON_TIME_REST
(15, 3),     -- JACKPOT_TENSION_1
(16, 6),     -- JACKPOT_TENSION_2
(17, 5),     -- SLOT_BIG_CHANGE_COUNT
(18, 5),     -- SLOT_LONG_CHANGE_COUNT
(19, 10),    -- SPIN_BET_COST_1
(20, 30),    -- SPIN_BET_COST_2
(21, 0),     -- COIN_ICON_EMPTY
(22, 20),    -- COIN_ICON_LITTLE
(23, 0),     -- BEAN_ICON_EMPTY
(24, 20),    -- BEAN_ICON_LITTLE
(25, 2),     -- STAMP_SELL_COST: sell price = buy price / this
(26, 30),    -- FREE_MAX_COUNT
(27, 300),   -- FRER_CHARGE_TIME
(28, 3),     -- FREE_CHARGE_COIN
(29, 4),     -- SPIN_ROTATE_COUNT (the wheels read it as their turn time)
(30, 4),     -- SPIN_ROTATE_TIME (the wheels read it as their turn count)
(31, 10),    -- JACKPOT_TYPING_DROP
(32, 3),     -- CHAINCOMBO_OPEN_LEVEL
(33, 5),     -- JACKPOT_OPEN_LEVEL
(34, 1000),  -- LAST_JACKPOT_1GRADE
(35, 500),   -- LAST_JACKPOT_2GRADE
(36, 100),   -- LAST_JACKPOT_3GRADE
(37, 10),    -- PUSHPUSH_COIN_COUNT
(42, 100),   -- bonus coins added to a 777 jackpot
(43, 3),     -- most jackpot cheer-ups a friend can ignore
(45, 5),     -- seconds a rare item button waits
(47, 60),    -- RARE_CHECK_START_TIME: seconds
(48, 6),     -- WEEKLY_LANKING_TERM: hour of the daily reset
(49, 5),     -- JACKPOT_ONE_MORE_RUBY
(50, 50),    -- EVENT_MOON_BONUS_COIN
(51, 3),     -- JACKPOT_ONE_MORE_RUBY_SALE
(52, 7),     -- SLEEPER_CHECK_TIME: days
(53, 25),    -- SLEEPER_COMEBACK_WAITING_TIME: hours
(54, 5),     -- SLOT_CHIP_CHANGE_COUNT
(55, 1),     -- DEFINE_1
(56, 15),    -- SLOT_BIG_CHANGE_SIZE: tenths
(57, 15),    -- SLOT_LONG_CHANGE_SIZE: tenths
(58, 100),   -- InviteRegIncentive_Coin: coins shown for inviting a friend
(59, 10);    -- InviteRegIncentive_Chip: chips shown for inviting a friend

-- ID = MessageStr.LocalizationId value or the number a script passes. {0}, {1}, ... are filled
-- by the script that shows the text.
CREATE TABLE Localization (ID INTEGER PRIMARY KEY, Eng TEXT NOT NULL, Jp TEXT, Th TEXT, Ta TEXT);
INSERT INTO Localization (ID, Eng, Jp, Th, Ta) VALUES
(17, 'Ruby', 'ルビー', 'ทับทิม', '紅寶石'),
(18, 'Chip', 'チップ', 'ชิป', '籌碼'),
(19, 'Coin', 'コイン', 'เหรียญ', '金幣'),
(111, 'Gacha can be played only with the Japanese setting.', 'ガチャは日本語の設定でのみ遊べます。', NULL, NULL),
(112, 'Gacha can be played with the Japanese setting.', '日本語の設定でガチャが遊べます。', NULL, NULL),
(136, 'Not enough rubies. Go to the ruby shop?', 'ルビーが足りません。ルビーショップへ行きますか？', 'ทับทิมไม่พอ ไปร้านทับทิมไหม', '紅寶石不足。要前往紅寶石商店嗎？'),
(137, 'Not enough chips.', 'チップが足りません。', 'ชิปไม่พอ', '籌碼不足。'),
(267, 'Lv', 'レベル', 'เลเวล', '等級'),
(274, 'No messages.', 'メッセージはありません。', 'ไม่มีข้อความ', '沒有訊息。'),
(292, 'Version {0}', 'バージョン {0}', 'เวอร์ชัน {0}', '版本 {0}'),
(300, 'Bonus', 'ボーナス', 'โบนัส', '獎勵'),
(301, 'Jackpot', 'ジャックポット', 'แจ็คพอต', '大獎');
INSERT INTO Localization (ID, Eng) VALUES
(9, ' Next: set {1} of {0} is open.'),
(11, 'Complete the set again after the wait to get the reward again.'),
(33, 'Drop a coin'),
(34, 'Push coins off the edge'),
(35, 'Use an item'),
(69, 'Mission complete! Here is your reward.'),
(70, 'The reward drops onto the plate.'),
(71, 'You used {0} coins this week. Reward: {1} x{2}'),
(72, 'Use {0} more coins for the next reward.'),
(73, 'This friend is asleep. Send a greeting!'),
(74, 'This friend is awake again!'),
(75, 'Welcome back! Here is {0} x{1}.'),
(76, 'Come back tomorrow for {0} x{1}.'),
(77, 'Let us play the coin dozer together!'),
(78, 'A friend woke you up with a gift.'),
(79, 'Welcome back again!'),
(80, 'Welcome back to the game.'),
(82, 'Choose one reward.'),
(83, 'Welcome'),
(84, 'Welcome gift: {0} x{1}'),
(85, 'Invite friends and get rewards.'),
(86, 'Come back tomorrow for more.'),
(87, 'Invitation'),
(88, 'Your friend joined the game.'),
(100, 'You received {0} coins and {1} chips.'),
(101, 'You received {0} coins, {1} chips and {2}.'),
(102, 'Next mission in {0}h {1}m'),
(103, 'Daily mission'),
(104, 'Prize'),
(105, 'Gacha ticket'),
(106, 'Spin the slot'),
(107, 'Pick a chance card'),
(108, 'Collect a capsule'),
(109, 'Spin the wheel'),
(113, 'Let us learn how to play.'),
(114, 'A new mission starts tomorrow at 6:00.'),
(115, 'Gacha can be played for {0}.'),
(116, 'Use the wall'),
(117, 'Use the long push'),
(118, 'Use the choice'),
(119, 'Use the big basket'),
(124, 'Today Sally is {0}!'),
(128, 'Sally battle reward'),
(129, 'You got the Sally battle reward.'),
(131, 'Buy rubies?'),
(132, 'Buy {0} coins for {1}?{2}'),
(133, 'Buy this item?{0}'),
(134, 'Coins bought.'),
(135, 'Item bought.'),
(138, 'Buy stamp {0} for {1} chips?{2}'),
(139, 'This stamp is already filled.'),
(141, 'Stamp sold.'),
(142, 'Coins sent! Your friend gets {0} coins.'),
(143, 'Coin request sent.{0}Ask again tomorrow.'),
(145, 'You received {0} coins.'),
(146, 'Friend request accepted.{0}'),
(147, 'Sent you {0} coins.'),
(148, 'Asks you for {0} coins.'),
(153, 'Out of coins. Go to the coin shop?'),
(154, 'Press back again to quit.'),
(159, 'Set a nickname first.'),
(160, 'You invited {0} friends!'),
(162, 'Shared on your timeline.'),
(163, 'Do not show for {0} days'),
(164, 'Free coins'),
(165, 'Free chips'),
(166, 'Free rubies'),
(167, 'Item gift'),
(168, 'You received {0} chips.'),
(169, 'You received {0} rubies.'),
(170, 'You received {0} coins.'),
(171, 'You received {0} x{1}.'),
(173, 'This sale can be used only once.'),
(184, 'The stamp was sold.'),
(185, 'Line messages are on.'),
(186, 'Line messages are off.'),
(187, 'Your friend hit the jackpot!'),
(188, 'Cheer up! You may skip {0} times.'),
(189, 'Jackpots won: {0}'),
(190, 'Win jackpots to open this stage.'),
(192, 'Complete set {1} of {0} to unlock.'),
(193, 'Coins from friends: {0}'),
(194, 'Drop coins into the slot to win more.'),
(195, 'Free coins refill over time.'),
(196, 'Buy coins in the coin shop.'),
(197, 'Complete set {0} to unlock.'),
(199, 'Clear missions every day to get rewards.'),
(202, 'Open {0} to unlock.'),
(203, 'Today''s character mission'),
(207, 'You got part {1} of {0}!'),
(208, 'You got {0}!'),
(209, 'You can play gacha {0} times. ({1})'),
(210, 'You can play gacha {0} times with tickets. ({1})'),
(239, 'Gate bonus!'),
(240, 'Locked. {0}'),
(241, 'Opens at level {0}.'),
(242, 'Opens with {0} chips.'),
(243, 'Opens after {0} jackpots.'),
(244, 'Opens at chain combo {0}.'),
(245, 'Not enough storage space.'),
(246, 'Coupon'),
(247, 'Expires in {0} days.'),
(248, '{0} days {1} hours left'),
(249, 'You got a gacha ticket.'),
(250, 'Accept all messages?'),
(251, 'All messages accepted.'),
(252, 'Invite rewards are not available now.'),
(253, 'Gift for new players'),
(254, 'Welcome back gift'),
(255, 'Gift: {0}'),
(256, 'This friend is resting.'),
(259, 'Get it from the message box.'),
(262, 'Gacha prize'),
(263, 'Gacha digital prize'),
(264, '{0} x{1} is on its way.'),
(265, 'Go to the gacha now?'),
(266, '{0} is complete!'),
(273, 'Only the latest 100 messages are kept.'),
(275, 'Invite this friend and get a reward.'),
(276, 'This friend was invited.'),
(277, 'Play with {1} now!{0}'),
(278, '{0} is open!{1}Let us play.'),
(279, 'Capsule opened!{0}A stamp of {1}.'),
(293, 'Invited {0}/{1}'),
(294, 'Invite {0} friends'),
(295, 'No friends to invite.'),
(297, 'Level up reward!'),
(298, 'Open {0}?'),
(299, 'Jackpot!'),
(302, 'Best reward'),
(303, 'Total'),
(304, 'This week'),
(305, '{0} won the jackpot!{1}'),
(306, 'Send a cheer!'),
(307, 'No coin requests.'),
(308, 'Playing the coin dozer!'),
(309, 'Come and play.'),
(310, 'Coming soon.'),
(314, 'Share the jackpot with your friends.'),
(332, 'Sell stamps you do not need for chips.'),
(333, 'Max level {0}'),
(334, 'No winners yet.'),
(335, 'No more winners.'),
(337, 'Change the look of {0}.'),
(338, 'A new theme for {0} is coming soon.'),
(341, 'Set {0}: {1}'),
(342, 'Collect the stamps of each stage.'),
(355, 'Tap the arrows to turn the pages.'),
(356, 'Hello!'),
(361, 'Every jackpot letter can drop.'),
(367, 'Mission of {0}'),
(368, 'Daily mission with {0}'),
(370, '{0} {1}: {2} prizes left ({3} min ago)'),
(371, 'A digital prize is sent to your message box.'),
(372, '{0}/{1}({2}) {3:00}:{4:00} - {5}/{6}({7}) {8:00}:{9:00}'),
(399, 'Invitations today: {0}/{1}'),
(400, 'You can invite {0} friends a day.'),
(401, 'You can invite up to {0} friends.'),
(405, '{0}/{1}({2}) {3:00}:{4:00} - {5}/{6}({7}) {8:00}:{9:00}'),
(406, 'The reward goes to your message box.'),
(411, 'Mission bonus'),
(412, 'Bonus x{0}'),
(413, 'x{0}'),
(414, 'Clear the missions during the event for extra rewards.'),
(417, 'Anniversary'),
(418, 'Thank you for playing! Here is a gift.'),
(421, 'Detective Sally'),
(422, 'Your detective reward arrived.'),
(431, 'Album {0} is open!'),
(432, 'Collect the capsules of the album.'),
(433, 'Capsules drop on every stage.'),
(434, 'The album has a time limit.'),
(435, 'Rubies can skip a capsule.'),
(436, 'You can give up and choose again.'),
(437, 'Complete the album for a reward.'),
(438, 'Each part gives a reward too.'),
(439, 'Good luck!'),
(440, 'Start album {0}?'),
(441, 'Give up album {0}?'),
(442, 'Try album {0} again?'),
(443, 'The capsule drops on stage {0}.'),
(444, 'Collect all the capsules!'),
(445, 'Extend the time limit?'),
(446, 'The time limit was extended.'),
(447, 'Story album'),
(448, 'Leave the stage to open the album?'),
(452, 'Every album is complete.'),
(460, 'Album complete'),
(461, 'Your album reward arrived.'),
(463, 'Album locked'),
(474, 'Gift exchange'),
(482, 'Use the magnet'),
(485, 'Clear it to get the reward.'),
(500, 'Contest'),
(501, 'You ranked number {0} in the contest!'),
(519, 'Three minutes left!'),
(520, 'Time is up!'),
(538, 'Ends in {0}'),
(539, 'You got {0} x{1}!'),
(540, 'Special gacha'),
(541, 'Boss reward'),
(545, 'Defeat the monsters and the boss!'),
(601, 'Collection reward'),
(602, 'Complete the set to get'),
(603, '{2} found! You got {0} x{1}. Find more!'),
(604, 'You got {0} x{1}.'),
(605, 'Find {1} of {0}.'),
(606, 'Contest {0} is coming'),
(607, 'You joined the contest.'),
(608, 'You joined the coin contest.'),
(609, 'The contest ranks the biggest jackpot of the week.'),
(610, 'Next contest: {0}/{1}'),
(611, 'I agree to the contest rules.'),
(612, 'Anniversary reward received.'),
(613, 'Reward received.'),
(614, 'Other gifts'),
(615, 'This is the last choice.'),
-- texts that other tables point at
(1001, 'Story capsule!'),
(1002, 'Jackpot jewel!{0}Collect the letters.'),
(1003, 'Chip change!{0}Coins turn into chips.'),
(1004, 'Level up bonus coins!'),
(1005, 'Daily mission complete!'),
(1006, 'Coin shower!'),
(1007, 'Shake!'),
(1008, 'Chip reward!'),
(1009, 'Capsule reward!'),
(1010, 'Board clear bonus!'),
(1011, 'Sally event!'),
(1012, 'Coin reward bonus'),
(1013, 'Spin chip bonus'),
(1014, 'Clear board bonus'),
(1021, 'Set reward: {0}% more coins.{1}'),
(1022, 'Set complete! {0}% more coins.{1}'),
(1023, 'Complete the set with {0}: every {1} hours get {2} x{3}.'),
(1024, 'Set complete with {0}! Every {1} hours get {2} x{3}.'),
(1031, 'Wall'),
(1032, 'Long push'),
(1033, 'Choice'),
(1034, 'Big basket'),
(1035, 'Slot fever'),
(1036, 'Magnet basket'),
(1037, 'Wall push'),
(1038, 'Magnet choice'),
(1039, 'Laser gun'),
(1040, 'Cancel skill'),
(1041, 'A wall keeps coins on the plate.{0}'),
(1042, 'The pusher pushes further.{0}'),
(1043, 'Choose where coins drop.{0}'),
(1044, 'A big basket catches coins.{0}'),
(1045, 'Fills the slot gauge for {0} seconds.'),
(1046, 'A magnet basket for {0} seconds.'),
(1047, 'Wall and push for {0} seconds.'),
(1048, 'Magnet choice for {0} seconds.'),
(1049, 'Shoots the monsters for {0} seconds.'),
(1050, 'Stops a boss skill for {0} seconds.'),
(1051, 'Wall of James'),
(1052, 'The wall lasts {0} seconds.'),
(1061, 'Coin gacha'),
(1062, 'Premium gacha'),
(1063, 'Ticket gacha'),
(1064, 'Normal'),
(1065, 'Premium'),
(1066, 'Goods'),
(1067, 'Digital'),
(1071, 'This gacha cannot be used now.'),
(1072, 'This gacha has ended.'),
(1073, 'Please try again later.'),
(1074, 'Not enough tickets.'),
(1075, 'Not enough chips.'),
(1076, 'No more plays today.'),
(1081, 'Every slot prize is 100 times bigger.'),
(1082, 'Jackpot letters rain down.'),
(1083, 'Thunder shakes the plate and drops coins.'),
(1085, 'Thunder shakes the plate and drops coins.'),
(1086, 'The wall gets stronger.'),
(1087, 'Freezes the monsters.'),
(1088, 'Coins hit harder.'),
(1091, 'Win {0} slot lines.'),
(1092, '{0}/{1} slot lines'),
(1093, 'Spin the slot {0} times.'),
(1094, '{0}/{1} slot spins'),
(1095, 'Use {0} coins.'),
(1096, '{0}/{1} coins'),
(1097, 'Get {0} chips.'),
(1098, '{0}/{1} chips'),
(1101, 'Reward: coins'),
(1102, 'Reward: rubies'),
(1103, 'Reward: chips'),
(1104, 'Reward: a chip box'),
(1105, 'Reward: walls'),
(1106, 'Reward: big baskets'),
(1107, 'Reward: a gold bar'),
(1111, 'World tour'),
(1112, 'Museum'),
(1113, 'Christmas'),
(1114, 'Travel the world with Brown.'),
(1115, 'A night at the museum.'),
(1116, 'Christmas in the town.'),
(1121, 'Starter frame ({0} - {1})'),
(1122, 'Event frame ({0} - {1})'),
(1123, 'Anniversary frame ({0} - {1})'),
(1131, 'Heart'),
(1132, 'Mochi'),
(1133, 'Star'),
(1134, 'Watermelon'),
(1141, 'Magnifier'),
(1142, 'Christmas bell'),
(1151, 'Brown special'),
(1152, 'Sally special'),
(1153, 'Win big on the slot of Brown.'),
(1154, 'Fight monsters with Sally.');

-- ID = level. NeedExp: exp from the level before to this one; TotalExp: exp at which this level
-- starts. One coin gives one exp. The row count is the top level.
CREATE TABLE Exp (ID INTEGER PRIMARY KEY, NeedExp INTEGER NOT NULL, TotalExp INTEGER NOT NULL);
INSERT INTO Exp (ID, NeedExp, TotalExp) VALUES
(1, 0, 0), (2, 10, 10), (3, 20, 30), (4, 30, 60), (5, 40, 100),
(6, 50, 150), (7, 60, 210), (8, 70, 280), (9, 80, 360), (10, 90, 450),
(11, 100, 550), (12, 110, 660), (13, 120, 780), (14, 130, 910), (15, 140, 1050),
(16, 150, 1200), (17, 160, 1360), (18, 170, 1530), (19, 180, 1710), (20, 190, 1900);

-- ID = level reached. Reward_Coin is paid in chips; Add_Reward1/2 are item ids (EItemNum) with
-- their counts.
CREATE TABLE LevelUpReward (ID INTEGER PRIMARY KEY, Reward_Coin INTEGER NOT NULL, Reward_Ruby INTEGER NOT NULL,
  Add_Reward1 INTEGER NOT NULL, Count1 INTEGER NOT NULL, Add_Reward2 INTEGER NOT NULL, Count2 INTEGER NOT NULL);
INSERT INTO LevelUpReward (ID, Reward_Coin, Reward_Ruby, Add_Reward1, Count1, Add_Reward2, Count2) VALUES
(1, 0, 0, 0, 0, 0, 0), (2, 4, 0, 10004, 1, 0, 0), (3, 6, 0, 10015, 1, 0, 0), (4, 8, 0, 10004, 1, 10018, 1),
(5, 10, 1, 0, 0, 0, 0), (6, 12, 0, 0, 0, 0, 0), (7, 14, 0, 0, 0, 0, 0), (8, 16, 0, 0, 0, 0, 0),
(9, 18, 0, 0, 0, 0, 0), (10, 20, 1, 0, 0, 0, 0), (11, 22, 0, 0, 0, 0, 0), (12, 24, 0, 0, 0, 0, 0),
(13, 26, 0, 0, 0, 0, 0), (14, 28, 0, 0, 0, 0, 0), (15, 30, 1, 0, 0, 0, 0), (16, 32, 0, 0, 0, 0, 0),
(17, 34, 0, 0, 0, 0, 0), (18, 36, 0, 0, 0, 0, 0), (19, 38, 0, 0, 0, 0, 0), (20, 40, 1, 0, 0, 0, 0);

-- Loading tips; {0} is a line break. The last row is the event tip.
CREATE TABLE TipText (ID INTEGER PRIMARY KEY, Text_Eng TEXT NOT NULL, Text_Jp TEXT, Text_Th TEXT, Text_Ta TEXT);
INSERT INTO TipText (ID, Text_Eng) VALUES
(1, 'Drop coins when the pusher moves back.{0}They land further in.'),
(2, 'Line up three symbols on the slot{0}for a prize.'),
(3, 'Collect the jackpot letters{0}to win the jackpot.'),
(4, 'Use a wall to keep coins{0}on the plate.'),
(5, 'Event stages are open now!{0}Do not miss them.');

-- ID = stage (SolreVel.GameID). Stage repeats the id; the other numbers are what opens the stage
-- (0 = not needed). State_ is the locked gate text: {0} character name, {1} line break.
CREATE TABLE StateUnlock (ID INTEGER PRIMARY KEY, Stage INTEGER NOT NULL, Level INTEGER NOT NULL,
  Invite INTEGER NOT NULL, ChainCombo INTEGER NOT NULL, Collection INTEGER NOT NULL, TotalJackpot INTEGER NOT NULL,
  Chip INTEGER NOT NULL, Ruby INTEGER NOT NULL, State_Eng TEXT NOT NULL, State_Jp TEXT, State_Th TEXT, State_Ta TEXT);
INSERT INTO StateUnlock (ID, Stage, Level, Invite, ChainCombo, Collection, TotalJackpot, Chip, Ruby, State_Eng) VALUES
(1, 1, 0, 0, 0, 0, 0, 0, 0, '{0} is open.'),
(2, 2, 5, 0, 0, 0, 0, 0, 0, '{0} opens at level 5.{1}Keep playing!'),
(3, 3, 0, 0, 0, 0, 0, 100, 0, '{0} opens with 100 chips.{1}Keep playing!'),
(4, 4, 0, 50, 30, 0, 0, 0, 0, '{0} opens with 50 invites{1}or a chain combo of 30.'),
(5, 5, 0, 0, 0, 0, 10, 0, 0, '{0} opens after 10 jackpots.{1}Keep playing!'),
(6, 6, 15, 0, 0, 0, 0, 0, 30, '{0} opens at level 15{1}or with 30 rubies.');

-- Unlock popup text per stage and number of open conditions: {0} character name, {1} amount.
CREATE TABLE UnlockMessage (ID INTEGER PRIMARY KEY, GameID INTEGER NOT NULL, TypeNum INTEGER NOT NULL,
  Text_Eng TEXT NOT NULL, Text_Jp TEXT, Text_Th TEXT, Text_Ta TEXT);
INSERT INTO UnlockMessage (ID, GameID, TypeNum, Text_Eng) VALUES
(1, 4, 1, 'Open {0} with your invited friends ({1}).'),
(2, 4, 2, 'Open {0} with a chain combo of {1}.'),
(3, 5, 1, 'Open {0} after {1} jackpots.');

-- Name = GameID name + two-digit set number. CharNameEng also names the LINE character
-- (LineCharacterType) of the stage.
CREATE TABLE CollectText (ID INTEGER PRIMARY KEY, Name TEXT NOT NULL, TitleEng TEXT NOT NULL, TitleJp TEXT, TitleTh TEXT, TitleTa TEXT,
  CharNameEng TEXT NOT NULL, CharNameJp TEXT, CharNameTh TEXT, CharNameTa TEXT);
INSERT INTO CollectText (ID, Name, TitleEng, CharNameEng, CharNameJp) VALUES
(1, 'Brown01', 'Brown at home', 'BROWN', 'ブラウン'),
(2, 'Brown02', 'Brown on holiday', 'BROWN', 'ブラウン'),
(3, 'Moon01', 'Moon at work', 'MOON', 'ムーン'),
(4, 'Cony01', 'Cony in the garden', 'CONY', 'コニー'),
(5, 'James01', 'James on stage', 'JAMES', 'ジェームズ'),
(6, 'Jessica01', 'Jessica in the city', 'JESSICA', 'ジェシカ'),
(7, 'Leonard01', 'Leonard in the forest', 'LEONARD', 'レナード'),
(8, 'Edward01', 'Edward at school', 'EDWARD', 'エドワード'),
(9, 'BrownSpecial01', 'Brown special', 'BROWN', 'ブラウン'),
(10, 'SallySpecial01', 'Sally special', 'SALLY', 'サリー');

-- Stage themes: Name = GameID name + two-digit theme number; Get: {0} character name.
CREATE TABLE ThemeInfo (ID INTEGER PRIMARY KEY, Name TEXT NOT NULL, TitleEng TEXT NOT NULL, TitleJp TEXT, TitleTh TEXT, TitleTa TEXT,
  GetEng TEXT NOT NULL, GetJp TEXT, GetTh TEXT, GetTa TEXT);
INSERT INTO ThemeInfo (ID, Name, TitleEng, GetEng) VALUES
(1, 'Brown01', 'Classic', 'The first theme of {0}.'),
(2, 'Brown02', 'Holiday', 'Complete the second set of {0}.'),
(3, 'Moon01', 'Office', 'The first theme of {0}.'),
(4, 'Cony01', 'Garden', 'The first theme of {0}.');

-- Special stage gates: Name = GameID name; the ids point into Localization.
CREATE TABLE SpecialStageInfo (ID INTEGER PRIMARY KEY, Name TEXT NOT NULL, GateTitleLocalizeId INTEGER NOT NULL,
  GateDescriptionLocalizeId INTEGER NOT NULL);
INSERT INTO SpecialStageInfo (ID, Name, GateTitleLocalizeId, GateDescriptionLocalizeId) VALUES
(1, 'BrownSpecial', 1151, 1153),
(2, 'SallySpecial', 1152, 1154);

-- Collection stamps. Stamp_ID = set index * 1000 + GameID * 100 + stamp number. Price is in chips;
-- the three flags say how the stamp can be got (1 = yes). Story: {0} is a line break.
CREATE TABLE StampPrice (ID INTEGER PRIMARY KEY, Stamp_ID INTEGER NOT NULL, Price INTEGER NOT NULL,
  Chip_Buy_Possibility INTEGER NOT NULL, Chance_Get_Possibility INTEGER NOT NULL, Capsule_Get_Possibility INTEGER NOT NULL,
  TitleEng TEXT NOT NULL, StoryEng TEXT NOT NULL, TitleJp TEXT, StoryJp TEXT, TitleTh TEXT, StoryTh TEXT, TitleTa TEXT, StoryTa TEXT);
INSERT INTO StampPrice (ID, Stamp_ID, Price, Chip_Buy_Possibility, Chance_Get_Possibility, Capsule_Get_Possibility, TitleEng, StoryEng) VALUES
(1, 101, 100, 1, 1, 0, 'Brown 1-1', 'Brown at breakfast.'), (2, 102, 100, 1, 1, 0, 'Brown 1-2', 'Brown in the park.'), (3, 103, 100, 1, 1, 0, 'Brown 1-3', 'Brown at the beach.'),
(4, 104, 100, 1, 1, 0, 'Brown 1-4', 'Brown on the bus.'), (5, 105, 200, 1, 1, 1, 'Brown 1-5', 'Brown in the rain.'), (6, 106, 200, 1, 1, 0, 'Brown 1-6', 'Brown at the cafe.'),
(7, 107, 200, 1, 1, 0, 'Brown 1-7', 'Brown at night.'), (8, 108, 400, 1, 1, 0, 'Brown 1-8', 'Brown on a trip.'), (9, 109, 400, 1, 1, 1, 'Brown 1-9', 'Brown with friends.'),
(10, 201, 100, 1, 1, 0, 'Moon 1-1', 'Moon at breakfast.'), (11, 202, 100, 1, 1, 0, 'Moon 1-2', 'Moon in the park.'), (12, 203, 100, 1, 1, 0, 'Moon 1-3', 'Moon at the beach.'),
(13, 204, 100, 1, 1, 0, 'Moon 1-4', 'Moon on the bus.'), (14, 205, 200, 1, 1, 1, 'Moon 1-5', 'Moon in the rain.'), (15, 206, 200, 1, 1, 0, 'Moon 1-6', 'Moon at the cafe.'),
(16, 207, 200, 1, 1, 0, 'Moon 1-7', 'Moon at night.'), (17, 208, 400, 1, 1, 0, 'Moon 1-8', 'Moon on a trip.'), (18, 209, 400, 1, 1, 1, 'Moon 1-9', 'Moon with friends.'),
(19, 301, 100, 1, 1, 0, 'Cony 1-1', 'Cony at breakfast.'), (20, 302, 100, 1, 1, 0, 'Cony 1-2', 'Cony in the park.'), (21, 303, 100, 1, 1, 0, 'Cony 1-3', 'Cony at the beach.'),
(22, 304, 100, 1, 1, 0, 'Cony 1-4', 'Cony on the bus.'), (23, 305, 200, 1, 1, 1, 'Cony 1-5', 'Cony in the rain.'), (24, 306, 200, 1, 1, 0, 'Cony 1-6', 'Cony at the cafe.'),
(25, 307, 200, 1, 1, 0, 'Cony 1-7', 'Cony at night.'), (26, 308, 400, 1, 1, 0, 'Cony 1-8', 'Cony on a trip.'), (27, 309, 400, 1, 1, 1, 'Cony 1-9', 'Cony with friends.'),
(28, 401, 100, 1, 1, 0, 'James 1-1', 'James at breakfast.'), (29, 402, 100, 1, 1, 0, 'James 1-2', 'James in the park.'), (30, 403, 100, 1, 1, 0, 'James 1-3', 'James at the beach.'),
(31, 404, 100, 1, 1, 0, 'James 1-4', 'James on the bus.'), (32, 405, 200, 1, 1, 1, 'James 1-5', 'James in the rain.'), (33, 406, 200, 1, 1, 0, 'James 1-6', 'James at the cafe.'),
(34, 407, 200, 1, 1, 0, 'James 1-7', 'James at night.'), (35, 408, 400, 1, 1, 0, 'James 1-8', 'James on a trip.'), (36, 409, 400, 1, 1, 1, 'James 1-9', 'James with friends.'),
(37, 501, 100, 1, 1, 0, 'Jessica 1-1', 'Jessica at breakfast.'), (38, 502, 100, 1, 1, 0, 'Jessica 1-2', 'Jessica in the park.'), (39, 503, 100, 1, 1, 0, 'Jessica 1-3', 'Jessica at the beach.'),
(40, 504, 100, 1, 1, 0, 'Jessica 1-4', 'Jessica on the bus.'), (41, 505, 200, 1, 1, 1, 'Jessica 1-5', 'Jessica in the rain.'), (42, 506, 200, 1, 1, 0, 'Jessica 1-6', 'Jessica at the cafe.'),
(43, 507, 200, 1, 1, 0, 'Jessica 1-7', 'Jessica at night.'), (44, 508, 400, 1, 1, 0, 'Jessica 1-8', 'Jessica on a trip.'), (45, 509, 400, 1, 1, 1, 'Jessica 1-9', 'Jessica with friends.'),
(46, 601, 100, 1, 1, 0, 'Leonard 1-1', 'Leonard at breakfast.'), (47, 602, 100, 1, 1, 0, 'Leonard 1-2', 'Leonard in the park.'), (48, 603, 100, 1, 1, 0, 'Leonard 1-3', 'Leonard at the beach.'),
(49, 604, 100, 1, 1, 0, 'Leonard 1-4', 'Leonard on the bus.'), (50, 605, 200, 1, 1, 1, 'Leonard 1-5', 'Leonard in the rain.'), (51, 606, 200, 1, 1, 0, 'Leonard 1-6', 'Leonard at the cafe.'),
(52, 607, 200, 1, 1, 0, 'Leonard 1-7', 'Leonard at night.'), (53, 608, 400, 1, 1, 0, 'Leonard 1-8', 'Leonard on a trip.'), (54, 609, 400, 1, 1, 1, 'Leonard 1-9', 'Leonard with friends.'),
(55, 1101, 100, 1, 1, 0, 'Brown 2-1', 'Brown in the rain.'), (56, 1102, 100, 1, 1, 0, 'Brown 2-2', 'Brown at the cafe.'), (57, 1103, 100, 1, 1, 0, 'Brown 2-3', 'Brown at night.'),
(58, 1104, 100, 1, 1, 0, 'Brown 2-4', 'Brown on a trip.'), (59, 1105, 200, 1, 1, 1, 'Brown 2-5', 'Brown with friends.'), (60, 1106, 200, 1, 1, 0, 'Brown 2-6', 'Brown at breakfast.'),
(61, 1107, 200, 1, 1, 0, 'Brown 2-7', 'Brown in the park.'), (62, 1108, 400, 1, 1, 0, 'Brown 2-8', 'Brown at the beach.'), (63, 1109, 400, 1, 1, 1, 'Brown 2-9', 'Brown on the bus.');

-- Stamps that drop in capsules: Character_ID = GameID, Grade names the ribbon and grade sprites.
CREATE TABLE CapsuleRate (ID INTEGER PRIMARY KEY, Special_Stamp_ID INTEGER NOT NULL, Character_ID INTEGER NOT NULL, Grade TEXT NOT NULL);
INSERT INTO CapsuleRate (ID, Special_Stamp_ID, Character_ID, Grade) VALUES
(1, 105, 1, 'A'), (2, 109, 1, 'S'), (3, 205, 2, 'A'), (4, 209, 2, 'S'), (5, 305, 3, 'A'), (6, 309, 3, 'S'),
(7, 405, 4, 'A'), (8, 409, 4, 'S'), (9, 505, 5, 'A'), (10, 509, 5, 'S'), (11, 605, 6, 'A'), (12, 609, 6, 'S'),
(13, 1105, 1, 'A'), (14, 1109, 1, 'S');

-- Set rewards. Collection_Group = set index * 10 + GameID, so the first set of each stage sits in
-- the row of its GameID. Reward: the first set's bonus (percent, or coins sent for Leonard);
-- Reward2_*: the second set's repeat reward every Reward2_Time hours. The comment ids point into
-- Localization.
CREATE TABLE Collection_Reward (ID INTEGER PRIMARY KEY, Collection_Group INTEGER NOT NULL, Reward INTEGER NOT NULL,
  Reward2_Time INTEGER NOT NULL, Reward2_Item INTEGER NOT NULL, Reward2_Value INTEGER NOT NULL,
  RewardCommentId INTEGER NOT NULL, CompleteCommentId INTEGER NOT NULL);
INSERT INTO Collection_Reward (ID, Collection_Group, Reward, Reward2_Time, Reward2_Item, Reward2_Value, RewardCommentId, CompleteCommentId) VALUES
(1, 1, 10, 0, 0, 0, 1021, 1022), (2, 2, 10, 0, 0, 0, 1021, 1022), (3, 3, 10, 0, 0, 0, 1021, 1022),
(4, 4, 5, 0, 0, 0, 1021, 1022), (5, 5, 10, 0, 0, 0, 1021, 1022), (6, 6, 30, 0, 0, 0, 1021, 1022),
(7, 11, 0, 24, 10003, 300, 1023, 1024);

-- ID = SolreVel.CoinType. GetCoin: what the coin pays (rows 16 and 17 also hold the Big and Long
-- coin multipliers, read by CoinState). Rows 1-10 are the medals: OpenLevel is the player level
-- that adds the medal, OpenStage the stage whose best medal it is, SpecialMedal_Rate the percent
-- chance a dropped coin becomes it. PointLabelName is the sprite of the reward label.
CREATE TABLE MedalList (ID INTEGER PRIMARY KEY, OpenLevel INTEGER NOT NULL, OpenStage INTEGER NOT NULL,
  GetCoin INTEGER NOT NULL, SpecialMedal_Rate INTEGER NOT NULL, PointLabelName TEXT NOT NULL);
INSERT INTO MedalList (ID, OpenLevel, OpenStage, GetCoin, SpecialMedal_Rate, PointLabelName) VALUES
(1, 1, 0, 1, 0, 'O_Coin_1'), (2, 1, 0, 2, 10, 'O_Coin_2'), (3, 2, 1, 3, 8, 'O_Coin_3'),
(4, 4, 2, 4, 6, 'O_Coin_4'), (5, 6, 3, 5, 5, 'O_Coin_5'), (6, 8, 4, 6, 4, 'O_Coin_6'),
(7, 10, 5, 7, 3, 'O_Coin_7'), (8, 12, 6, 8, 2, 'O_Coin_8'), (9, 15, 0, 9, 2, 'O_Coin_9'),
(10, 18, 0, 10, 1, 'O_Coin_10'), (11, 0, 0, 50, 0, 'O_Coin_LevelupBig'), (12, 0, 0, 0, 0, 'O_Coin_Capsule'),
(13, 0, 0, 0, 0, 'O_Coin_SpinJewely'), (14, 0, 0, 10, 0, 'O_Coin_ChipBox'), (15, 0, 0, 0, 0, 'O_Coin_Magnet'),
(16, 0, 0, 2, 0, 'O_Coin_StoryAlbum'), (17, 0, 0, 3, 0, 'O_Coin_Long'), (18, 0, 0, 1, 0, 'O_Coin_Chip'),
(19, 0, 0, 0, 0, 'O_Coin_JackpotJuwel'), (20, 0, 0, 100, 0, 'O_Coin_ChipBox100'), (21, 0, 0, 0, 0, 'O_Coin_Ticket_20052'),
(22, 0, 0, 100, 0, 'O_Coin_GoldBar100'), (23, 0, 0, 0, 0, 'O_Coin_Item_BigBasket'), (24, 0, 0, 0, 0, 'O_Coin_Item_Choice'),
(25, 0, 0, 0, 0, 'O_Coin_Item_LongPush'), (26, 0, 0, 0, 0, 'O_Coin_Item_Wall'), (27, 0, 0, 2, 0, 'O_Coin_Ruby2'),
(28, 0, 0, 1, 0, 'O_Coin_Ruby1'), (30, 0, 0, 1, 0, 'O_Coin_SallyWanted'), (31, 0, 0, 1, 0, 'O_Coin_SallyGiftExchangeItem');

-- Stage obstacles, in the order Moon, Cony, James, Jessica, Leonard: Stage = their GameID, Time1
-- and Time2 the obstacle timers in seconds, Reward the coins for clearing one.
CREATE TABLE StageInterrupt (ID INTEGER PRIMARY KEY, Stage INTEGER NOT NULL, Time1 INTEGER NOT NULL, Time2 INTEGER NOT NULL, Reward INTEGER NOT NULL);
INSERT INTO StageInterrupt (ID, Stage, Time1, Time2, Reward) VALUES
(1, 2, 10, 0, 50), (2, 3, 10, 0, 50), (3, 4, 15, 0, 80), (4, 5, 10, 5, 80), (5, 6, 12, 0, 100);

-- Chain combo track: at ChainChip coins in a row the reward Value is given (coins, chips on every
-- tenth, and the board clear at 50).
CREATE TABLE ChainChipReward (ID INTEGER PRIMARY KEY, ChainChip INTEGER NOT NULL, Value INTEGER NOT NULL);
INSERT INTO ChainChipReward (ID, ChainChip, Value) VALUES
(1, 5, 20), (2, 10, 3), (3, 15, 30), (4, 20, 5), (5, 25, 40), (6, 30, 8), (7, 40, 10), (8, 50, 1);

-- Chain combo fever rewards: RewardID = ChainComboFeverRewardId name, the coin dropped and the
-- ShowerType it drops with.
CREATE TABLE ChainComboFever (ID INTEGER PRIMARY KEY, RewardID TEXT NOT NULL, CoinType TEXT NOT NULL, ShowerType TEXT NOT NULL);
INSERT INTO ChainComboFever (ID, RewardID, CoinType, ShowerType) VALUES
(1, 'RANDOM_LETTER', 'O_Coin_JackpotLetter', 'JackpotCoin'),
(2, 'COIN_SHOWER', 'O_Coin_1', 'CoinOnPlate'),
(3, 'CHIP_SHOWER', 'O_Coin_Chip', 'ChipOnPlate'),
(4, 'RUBY', 'O_Coin_Ruby2', 'Ruby2OnPlate');

-- Spin wheel segments (ID = the number of SPIN_n): Degree of the wheel (360 in all), State the
-- amount, Type the SpinRewardType (1 coin shower, 2 chips).
CREATE TABLE SpinRate (ID INTEGER PRIMARY KEY, Degree INTEGER NOT NULL, State INTEGER NOT NULL, Type INTEGER NOT NULL);
INSERT INTO SpinRate (ID, Degree, State, Type) VALUES
(1, 40, 10, 1), (2, 40, 1, 2), (3, 40, 20, 1), (4, 40, 2, 2), (5, 40, 30, 1),
(6, 40, 3, 2), (7, 40, 50, 1), (8, 40, 5, 2), (9, 40, 100, 1);

-- Bet wheel segments (ID = the number of SPIN_BET_n): Degree (360 in all), State the multiplier
-- in tenths.
CREATE TABLE SpinBetRate (ID INTEGER PRIMARY KEY, Degree INTEGER NOT NULL, State INTEGER NOT NULL);
INSERT INTO SpinBetRate (ID, Degree, State) VALUES
(1, 36, 10), (2, 36, 12), (3, 36, 15), (4, 36, 20), (5, 36, 10),
(6, 36, 12), (7, 36, 15), (8, 36, 20), (9, 36, 30), (10, 36, 50);

-- Coins won for a jackpot letter, by upper-case letter name.
CREATE TABLE JackpotPrice (ID INTEGER PRIMARY KEY, Jackpot TEXT NOT NULL, Price INTEGER NOT NULL);
INSERT INTO JackpotPrice (ID, Jackpot, Price) VALUES
(1, 'L', 100), (2, 'I', 100), (3, 'N', 100), (4, 'E', 100), (5, 'J', 200), (6, 'A', 200),
(7, 'C', 200), (8, 'K', 200), (9, 'P', 300), (10, 'O', 300), (11, 'T', 300), (12, 'CROWN', 1000);

-- Full-screen popups: ContentsType = GPBaseFullPopup.FullContentsType; {0} is a line break.
CREATE TABLE ServiceFullPopup (ID INTEGER PRIMARY KEY, ContentsType INTEGER NOT NULL,
  ContentsEng TEXT NOT NULL, ContentsJp TEXT, ContentsTh TEXT, ContentsTa TEXT);
INSERT INTO ServiceFullPopup (ID, ContentsType, ContentsEng) VALUES
(1, 11, 'Oh my coin! Here are some coins.{0}Keep pushing!'),
(2, 22, 'Moon blocks the plate!{0}Push him off in time.'),
(3, 23, 'Cony blocks the plate!{0}Push her off in time.'),
(4, 24, 'James blocks the plate!{0}Push him off in time.'),
(5, 25, 'Jessica blocks the plate!{0}Push her off in time.'),
(6, 26, 'Jessica is back!{0}Push her off again.'),
(7, 27, 'Leonard blocks the plate!{0}Push him off in time.');

-- Small popups: ContentsType = GPBaseParcialPopup.ParcialContentsType; rows 101-103 are the chain
-- combo reward texts (MessageStr.ParcialPopupTextType). CommentID points into Localization.
CREATE TABLE ServiceParcialPopup (ID INTEGER PRIMARY KEY, ContentsType INTEGER NOT NULL, CommentID INTEGER NOT NULL);
INSERT INTO ServiceParcialPopup (ID, ContentsType, CommentID) VALUES
(1, 13, 1001), (2, 14, 1002), (3, 15, 1003), (4, 30, 1004), (5, 40, 1005), (6, 50, 1006),
(7, 51, 1007), (8, 52, 1008), (9, 53, 1009), (10, 54, 1010), (11, 60, 1011),
(101, 0, 1012), (102, 0, 1013), (103, 0, 1014);

-- Slot symbol help.
CREATE TABLE SlotItemText (ID INTEGER PRIMARY KEY, SpriteName TEXT NOT NULL, Eng TEXT NOT NULL, Jp TEXT, Th TEXT, Ta TEXT);
INSERT INTO SlotItemText (ID, SpriteName, Eng) VALUES
(1, 'slot_item_box', 'Box: coins drop onto the plate.'),
(2, 'slot_item_capsule', 'Capsule: a stamp capsule drops.'),
(3, 'slot_item_jewel', 'Jewel: spin the wheel.'),
(4, 'slot_item_big', 'Big: coins on the plate grow big.'),
(5, 'slot_item_long', 'Long: coins on the plate grow long.');

-- Shop items, found by Item (SolreVel.ItemType name). PaidItemId is the item id (EItemNum);
-- PriceType/Price/ProductId is the upper buy button, PriceType2/Price2/ProductId2 the lower one
-- (empty for items with one button). Title/Desc ids point into Localization; JamesReward is
-- "title id,text id" shown once the James set is complete, or n/a.
CREATE TABLE ItemPrice (ID INTEGER PRIMARY KEY, Item TEXT NOT NULL, PaidItemId INTEGER NOT NULL, ItemName TEXT NOT NULL,
  TitleLocalizeId INTEGER NOT NULL, DescLocalizeId INTEGER NOT NULL, JamesReward TEXT NOT NULL,
  PriceType TEXT NOT NULL, Price INTEGER NOT NULL, ProductId TEXT NOT NULL,
  PriceType2 TEXT NOT NULL, Price2 INTEGER NOT NULL, ProductId2 TEXT NOT NULL);
INSERT INTO ItemPrice (ID, Item, PaidItemId, ItemName, TitleLocalizeId, DescLocalizeId, JamesReward, PriceType, Price, ProductId, PriceType2, Price2, ProductId2) VALUES
(1, 'Wall', 10004, 'Wall', 1031, 1041, '1051,1052', 'Ruby', 3, 'item_wall_ruby', 'Chip', 30, 'item_wall_chip'),
(2, 'LongPush', 10015, 'Long push', 1032, 1042, 'n/a', 'Ruby', 3, 'item_longpush_ruby', 'Chip', 30, 'item_longpush_chip'),
(3, 'Choice', 10017, 'Choice', 1033, 1043, 'n/a', 'Ruby', 5, 'item_choice_ruby', 'Chip', 50, 'item_choice_chip'),
(4, 'BigBasket', 10018, 'Big basket', 1034, 1044, 'n/a', 'Ruby', 5, 'item_bigbasket_ruby', 'Chip', 50, 'item_bigbasket_chip'),
(5, 'SlotGaugeFever', 13001, 'Slot fever', 1035, 1045, 'n/a', 'Ruby', 5, 'item_slotgaugefever_ruby', '', 0, ''),
(6, 'MagnetBigBasket', 13002, 'Magnet basket', 1036, 1046, 'n/a', 'Ruby', 5, 'item_magnetbigbasket_ruby', '', 0, ''),
(7, 'WallPush', 13003, 'Wall push', 1037, 1047, 'n/a', 'Ruby', 5, 'item_wallpush_ruby', '', 0, ''),
(8, 'MagnetChoice', 13004, 'Magnet choice', 1038, 1048, 'n/a', 'Ruby', 5, 'item_magnetchoice_ruby', '', 0, ''),
(9, 'LazerGun', 13005, 'Laser gun', 1039, 1049, 'n/a', 'Ruby', 5, 'item_lazergun_ruby', '', 0, ''),
(10, 'CancelSkill', 13006, 'Cancel skill', 1040, 1050, 'n/a', 'Ruby', 5, 'item_cancelskill_ruby', '', 0, '');

-- ID = SolreVel.ItemType. Function: seconds the item works and waits before the next use.
CREATE TABLE ItemFunction (ID INTEGER PRIMARY KEY, Item TEXT NOT NULL, Function INTEGER NOT NULL, PaidItemId INTEGER NOT NULL);
INSERT INTO ItemFunction (ID, Item, Function, PaidItemId) VALUES
(1, 'Wall', 30, 10004), (2, 'LongPush', 30, 10015), (3, 'Choice', 10, 10017), (4, 'BigBasket', 30, 10018),
(5, 'SlotGaugeFever', 30, 13001), (6, 'MagnetBigBasket', 30, 13002), (7, 'WallPush', 20, 13003),
(8, 'MagnetChoice', 10, 13004), (9, 'LazerGun', 20, 13005), (10, 'CancelSkill', 15, 13006);

-- Coin shop: Price in chips or rubies (PriceType), Coin bought, OriginCoin before a bonus,
-- Benefit in percent.
CREATE TABLE CoinPrice (ID INTEGER PRIMARY KEY, SpriteName TEXT NOT NULL, PriceType TEXT NOT NULL, Price INTEGER NOT NULL,
  Coin INTEGER NOT NULL, OriginCoin INTEGER NOT NULL, Benefit INTEGER NOT NULL, productId TEXT NOT NULL);
INSERT INTO CoinPrice (ID, SpriteName, PriceType, Price, Coin, OriginCoin, Benefit, productId) VALUES
(1, 'icon_coin_01', 'Chip', 10, 100, 100, 0, 'coin_100'),
(2, 'icon_coin_02', 'Chip', 30, 330, 300, 10, 'coin_300'),
(3, 'icon_coin_03', 'Ruby', 5, 600, 500, 20, 'coin_500'),
(4, 'icon_coin_04', 'Ruby', 10, 1300, 1000, 30, 'coin_1000');

-- Ruby shop (store products): JPY in yen, USD in cents.
CREATE TABLE RubyPrice (ID INTEGER PRIMARY KEY, JPY INTEGER NOT NULL, USD INTEGER NOT NULL, Ruby INTEGER NOT NULL,
  OriginRuby INTEGER NOT NULL, Benefit INTEGER NOT NULL, ProductId TEXT NOT NULL);
INSERT INTO RubyPrice (ID, JPY, USD, Ruby, OriginRuby, Benefit, ProductId) VALUES
(1, 120, 99, 1, 1, 0, 'ruby_01'),
(2, 360, 299, 3, 3, 0, 'ruby_03'),
(3, 600, 499, 6, 5, 20, 'ruby_06'),
(4, 1200, 999, 13, 10, 30, 'ruby_13'),
(5, 3000, 2499, 35, 25, 40, 'ruby_35');

-- Ruby sale offers: JPY in yen, USD in cents.
CREATE TABLE RubySalePrice (ID INTEGER PRIMARY KEY, JPY INTEGER NOT NULL, USD INTEGER NOT NULL, Ruby INTEGER NOT NULL, ProductId TEXT NOT NULL);
INSERT INTO RubySalePrice (ID, JPY, USD, Ruby, ProductId) VALUES
(1, 240, 199, 5, 'ruby_sale_05'),
(2, 480, 399, 12, 'ruby_sale_12');

-- Coupons: coupon item 11000 + n uses rows 2n+1 (normal) and 2n+2 (premium). Prices of the first
-- two kinds are store prices (Jp in yen, Eng in cents); the third to fifth kinds are priced in rubies.
CREATE TABLE NoBillingCoupon (ID INTEGER PRIMARY KEY, Ruby INTEGER NOT NULL, ItemAmount01 INTEGER NOT NULL,
  ItemAmount02 INTEGER NOT NULL, ItemAmount03 INTEGER NOT NULL, Price_Jp INTEGER NOT NULL, Price_Eng INTEGER NOT NULL,
  SalePrice_Jp INTEGER NOT NULL, SalePrice_Eng INTEGER NOT NULL, ProductId TEXT NOT NULL);
INSERT INTO NoBillingCoupon (ID, Ruby, ItemAmount01, ItemAmount02, ItemAmount03, Price_Jp, Price_Eng, SalePrice_Jp, SalePrice_Eng, ProductId) VALUES
(1, 10, 1, 1, 1, 480, 399, 240, 199, 'coupon_1_normal'),
(2, 30, 3, 3, 3, 1200, 999, 600, 499, 'coupon_1_premium'),
(3, 20, 2, 0, 0, 480, 399, 240, 199, 'coupon_2_normal'),
(4, 60, 5, 0, 0, 1200, 999, 600, 499, 'coupon_2_premium'),
(5, 0, 2, 2, 2, 30, 30, 15, 15, 'coupon_3_normal'),
(6, 0, 5, 5, 5, 60, 60, 30, 30, 'coupon_3_premium'),
(7, 0, 3, 3, 3, 36, 36, 18, 18, 'coupon_4_normal'),
(8, 0, 7, 7, 7, 72, 72, 36, 36, 'coupon_4_premium'),
(9, 0, 4, 4, 4, 40, 40, 20, 20, 'coupon_5_normal'),
(10, 0, 10, 10, 10, 80, 80, 40, 40, 'coupon_5_premium');

-- Rare items of the normal stages (ID = GPBaseRareItemManager.RareItemType): Price in rubies,
-- CoinShower coins, Wall seconds, Longpush in percent, Shake strength, FirstRate and SecondRate the
-- chance in percent of the random rare button (out of and during a normal-item time; 100 in all).
CREATE TABLE RareItemInfo (ID INTEGER PRIMARY KEY, Price INTEGER NOT NULL, CoinShower INTEGER NOT NULL,
  Wall INTEGER NOT NULL, Longpush INTEGER NOT NULL, Shake INTEGER NOT NULL, FirstRate INTEGER NOT NULL,
  SecondRate INTEGER NOT NULL);
INSERT INTO RareItemInfo (ID, Price, CoinShower, Wall, Longpush, Shake, FirstRate, SecondRate) VALUES
(1, 5, 100, 0, 0, 0, 40, 25), (2, 10, 30, 15, 150, 0, 30, 25), (3, 5, 30, 0, 0, 3, 20, 25), (4, 10, 5, 0, 0, 0, 10, 25);

-- Rare item popup text: {0} is the price.
CREATE TABLE RareItemText (ID INTEGER PRIMARY KEY, Text_Eng TEXT NOT NULL, Text_Jp TEXT, Text_Th TEXT, Text_Ta TEXT);
INSERT INTO RareItemText (ID, Text_Eng) VALUES
(1, 'A shower of 100 coins for {0} rubies.'),
(2, 'Wall, long push and coins for {0} rubies.'),
(3, 'Thunder shake and coins for {0} rubies.'),
(4, 'A shower of jackpot letters for {0} rubies.');

-- Rare items of the Brown special stage (ID = BrownSpecialRareItemController.RareItemType):
-- Probability in percent (100 in all), FunctionValue: slot multiplier, letters, coins.
CREATE TABLE BrownSpecialRareItemInfo (ID INTEGER PRIMARY KEY, Probability INTEGER NOT NULL, FunctionValue INTEGER NOT NULL,
  Price INTEGER NOT NULL, ProductID TEXT NOT NULL, DescLocalizeID INTEGER NOT NULL);
INSERT INTO BrownSpecialRareItemInfo (ID, Probability, FunctionValue, Price, ProductID, DescLocalizeID) VALUES
(1, 30, 100, 10, 'brown_rare_slot100', 1081),
(2, 30, 5, 10, 'brown_rare_jackpotshower', 1082),
(3, 40, 30, 5, 'brown_rare_thundershake', 1083);

-- Rare items of the Sally special stage (ID = SallySpecialRareItemController.RareItemType):
-- Probability of rows 1 and 3 picks between the two items of normal and boss mode (percent);
-- FunctionValue: coins, wall seconds, freeze seconds, power-up seconds.
CREATE TABLE SallySpecialRareItemInfo (ID INTEGER PRIMARY KEY, Probability INTEGER NOT NULL, FunctionValue INTEGER NOT NULL,
  Price INTEGER NOT NULL, ProductID TEXT NOT NULL, DescLocalizeID INTEGER NOT NULL);
INSERT INTO SallySpecialRareItemInfo (ID, Probability, FunctionValue, Price, ProductID, DescLocalizeID) VALUES
(1, 50, 30, 5, 'sally_rare_thundershake', 1085),
(2, 50, 10, 5, 'sally_rare_wallpower', 1086),
(3, 50, 5, 5, 'sally_rare_freezing', 1087),
(4, 50, 10, 5, 'sally_rare_powerup', 1088);

-- Sally special stage levels 1-8 (column StageN). Rows: 1 percent of monsters with a buff coin,
-- 2-8 weights of the buff coins named in Type, 9 percent of Sally monsters, 10-13 weights of the
-- debuffs named in Type, 14 monsters to defeat, 15 monster hp, 16 boss hp.
CREATE TABLE SallySpecialLevelInfo (ID INTEGER PRIMARY KEY, Type TEXT NOT NULL, Stage1 INTEGER NOT NULL, Stage2 INTEGER NOT NULL,
  Stage3 INTEGER NOT NULL, Stage4 INTEGER NOT NULL, Stage5 INTEGER NOT NULL, Stage6 INTEGER NOT NULL, Stage7 INTEGER NOT NULL, Stage8 INTEGER NOT NULL);
INSERT INTO SallySpecialLevelInfo (ID, Type, Stage1, Stage2, Stage3, Stage4, Stage5, Stage6, Stage7, Stage8) VALUES
(1, 'BuffMonsterRegenRate', 30, 32, 34, 36, 38, 40, 42, 45),
(2, 'O_Coin_LongCoin', 20, 20, 20, 20, 20, 20, 20, 20),
(3, 'O_Coin_BigCoin', 20, 20, 20, 20, 20, 20, 20, 20),
(4, 'O_Coin_CoinShower25', 15, 15, 15, 15, 15, 15, 15, 15),
(5, 'O_Coin_CoinShower50', 0, 5, 5, 5, 10, 10, 10, 10),
(6, 'O_Coin_SpeedPush', 15, 15, 15, 15, 15, 15, 15, 15),
(7, 'O_Coin_Shake', 15, 15, 15, 15, 15, 15, 15, 15),
(8, 'O_Coin_Burst', 10, 10, 10, 10, 10, 10, 10, 10),
(9, 'SallyMonsterRegenRate', 10, 10, 12, 12, 14, 14, 16, 16),
(10, 'Guard', 25, 25, 25, 25, 25, 25, 25, 25),
(11, 'RailX2', 25, 25, 25, 25, 25, 25, 25, 25),
(12, 'Healing', 25, 25, 25, 25, 25, 25, 25, 25),
(13, 'Jump', 25, 25, 25, 25, 25, 25, 25, 25),
(14, 'KillCount', 10, 12, 14, 16, 18, 20, 22, 25),
(15, 'MonsterHp', 1, 1, 2, 2, 3, 3, 4, 4),
(16, 'BossHp', 10, 15, 20, 25, 30, 35, 40, 50);

-- Sally special bosses per level: FSM is the boss state sequence, Guard/HealingRatio percent
-- chances of a skill, HealingPower hp healed, and the reward coins dropped when it is defeated.
CREATE TABLE SallySpecialBoss (ID INTEGER PRIMARY KEY, FSM TEXT NOT NULL, GuardRatio INTEGER NOT NULL, HealingRatio INTEGER NOT NULL,
  HealingPower INTEGER NOT NULL, RewardCoinType TEXT NOT NULL, RewardCoinAmount INTEGER NOT NULL);
INSERT INTO SallySpecialBoss (ID, FSM, GuardRatio, HealingRatio, HealingPower, RewardCoinType, RewardCoinAmount) VALUES
(1, 'Idle,Left,Right,Skill', 20, 10, 1, 'O_Coin_1', 30),
(2, 'Idle,Left,Right,Skill', 25, 10, 1, 'O_Coin_Chip', 5),
(3, 'Idle,Left,Jump,Right,Skill', 30, 15, 2, 'O_Coin_1', 40),
(4, 'Idle,Left,Jump,Right,Skill', 30, 15, 2, 'O_Coin_Chip', 8),
(5, 'Idle,Jump,Left,Right,Skill,Jump', 35, 15, 2, 'O_Coin_1', 50),
(6, 'Idle,Jump,Left,Right,Skill,Jump', 35, 20, 3, 'O_Coin_Chip', 10),
(7, 'Idle,Skill,Left,Jump,Right,Skill', 40, 20, 3, 'O_Coin_1', 60),
(8, 'Idle,Skill,Left,Jump,Right,Skill', 40, 25, 4, 'O_Coin_Chip', 15);

-- Items Detective Sally looks for (ItemID = item id; 50020 is EItemNum.DetectiveSallyXmas);
-- CommentID points into Localization.
CREATE TABLE SallyWantedInfo (ID INTEGER PRIMARY KEY, ItemID INTEGER NOT NULL, CommentID INTEGER NOT NULL);
INSERT INTO SallyWantedInfo (ID, ItemID, CommentID) VALUES
(1, 50020, 1142), (2, 50021, 1141);

-- Gift exchange: ItemID = SallyGiftExchangeService.DropItemType, the gift name and the three lucky
-- box amounts.
CREATE TABLE SallyGiftExchange (ID INTEGER PRIMARY KEY, ItemID INTEGER NOT NULL, NameLocalizationID INTEGER NOT NULL,
  LuckyAmount01 INTEGER NOT NULL, LuckyAmount02 INTEGER NOT NULL, LuckyAmount03 INTEGER NOT NULL);
INSERT INTO SallyGiftExchange (ID, ItemID, NameLocalizationID, LuckyAmount01, LuckyAmount02, LuckyAmount03) VALUES
(1, 80001, 1131, 100, 5, 1), (2, 80002, 1132, 200, 10, 2), (3, 80003, 1133, 300, 15, 3), (4, 80004, 1134, 500, 20, 5);

-- Story albums (ID = StoryAlbumType): title and description ids in Localization.
CREATE TABLE StoryInfo (ID INTEGER PRIMARY KEY, TitleID INTEGER NOT NULL, DescriptionID INTEGER NOT NULL);
INSERT INTO StoryInfo (ID, TitleID, DescriptionID) VALUES
(1, 1111, 1114), (2, 1112, 1115), (3, 1113, 1116);

-- Daily missions: MissionType = DailyMissionService.MissionType name, the goal texts in
-- Localization, and per character (LineCharacterType, first letter upper case) the mission id
-- the server sends.
CREATE TABLE DailyMissionInfo (ID INTEGER PRIMARY KEY, MissionType TEXT NOT NULL, DetailTextID INTEGER NOT NULL, SimpleTextID INTEGER NOT NULL,
  Brown_MissionID INTEGER NOT NULL, Moon_MissionID INTEGER NOT NULL, Cony_MissionID INTEGER NOT NULL, James_MissionID INTEGER NOT NULL,
  Jessica_MissionID INTEGER NOT NULL, Leonard_MissionID INTEGER NOT NULL, Edward_MissionID INTEGER NOT NULL);
INSERT INTO DailyMissionInfo (ID, MissionType, DetailTextID, SimpleTextID, Brown_MissionID, Moon_MissionID, Cony_MissionID, James_MissionID, Jessica_MissionID, Leonard_MissionID, Edward_MissionID) VALUES
(1, 'SlotSuccess', 1091, 1092, 101, 201, 301, 401, 501, 601, 801),
(2, 'SlotRoll', 1093, 1094, 102, 202, 302, 402, 502, 602, 802),
(3, 'UseCoin', 1095, 1096, 103, 203, 303, 403, 503, 603, 803),
(4, 'GetChip', 1097, 1098, 104, 204, 304, 404, 504, 604, 804);

-- Daily mission rewards, ID = LineCharacterType value of the mission character. RewardEnumID is
-- the LineDailyMissionRewardId name, RewardID the reward sprite suffix, then the coin and the
-- ShowerType it drops with, the reward text and the difficulty stars.
CREATE TABLE DailyMissionReward (ID INTEGER PRIMARY KEY, RewardEnumID TEXT NOT NULL, RewardID TEXT NOT NULL, CoinType TEXT NOT NULL,
  ShowerType TEXT NOT NULL, RewardGetTextId INTEGER NOT NULL, Difficulty INTEGER NOT NULL);
INSERT INTO DailyMissionReward (ID, RewardEnumID, RewardID, CoinType, ShowerType, RewardGetTextId, Difficulty) VALUES
(1, 'COIN', 'coin', 'O_Coin_1', 'CoinOnPlate', 1101, 1),
(2, 'RUBY', 'ruby', 'O_Coin_Ruby2', 'Ruby2OnPlate', 1102, 3),
(3, 'CHIP_BOX', 'chipbox', 'O_Coin_ChipBox100', 'ChipBox100OnPlate', 1104, 3),
(4, 'GOLD_BAR', 'goldbar', 'O_Coin_GoldBar100', 'GoldBar100OnPlate', 1107, 3),
(5, 'ITEM_BIG_BASKET', 'bigbasket', 'O_Coin_Item_BigBasket', 'ItemBigBasketOnPlate', 1106, 2),
(6, 'ITEM_WALL', 'wall', 'O_Coin_Item_Wall', 'ItemWallOnPlate', 1105, 2),
(7, 'CHIP', 'chip', 'O_Coin_Chip', 'ChipOnPlate', 1103, 2);

-- Quest texts by quest config id: {0} done, {1} goal.
CREATE TABLE MissionText (ID INTEGER PRIMARY KEY, Config INTEGER NOT NULL, CommentEng TEXT NOT NULL);
INSERT INTO MissionText (ID, Config, CommentEng) VALUES
(1, 101, 'Drop coins {0}/{1}'),
(2, 102, 'Win the slot {0}/{1}'),
(3, 103, 'Collect chips {0}/{1}');

-- LINE characters (ID = LineCharacterType value): star level and greeting.
CREATE TABLE LineCharacterInfo (ID INTEGER PRIMARY KEY, Level INTEGER NOT NULL);
INSERT INTO LineCharacterInfo (ID, Level) VALUES
(1, 3), (2, 2), (3, 1), (4, 1), (5, 1), (6, 1), (7, 2);

CREATE TABLE LineCharacterText (ID INTEGER PRIMARY KEY, Set_Eng TEXT NOT NULL, Set_Jp TEXT, Set_Th TEXT, Set_Ta TEXT);
INSERT INTO LineCharacterText (ID, Set_Eng) VALUES
(1, 'Let us push some coins today!'), (2, 'Work hard, play harder.'), (3, 'Watch me on stage!'),
(4, 'Time for class.'), (5, 'The forest is calling.'), (6, 'Shall we go shopping?'), (7, 'I love the coin shower!');

-- Gacha machines (ID = machine id): title, grade and kind texts in Localization; GachaGrade is the
-- GachaGrade name.
CREATE TABLE GachaInfo (ID INTEGER PRIMARY KEY, GachaTextTitle INTEGER NOT NULL, GachaTextGrade INTEGER NOT NULL,
  GachaTextType INTEGER NOT NULL, GachaGrade TEXT NOT NULL);
INSERT INTO GachaInfo (ID, GachaTextTitle, GachaTextGrade, GachaTextType, GachaGrade) VALUES
(1, 1061, 1064, 1066, 'Normal'), (2, 1062, 1065, 1066, 'Premium'), (3, 1063, 1064, 1067, 'Normal');

-- Gacha tickets: TicketID (item id), HowToGet (GachaTicketHowToGet name), Amount = coins dropped
-- per ticket, HookingCount = coins after which the gacha is suggested.
CREATE TABLE GachaTicket (ID INTEGER PRIMARY KEY, TicketID INTEGER NOT NULL, HowToGet TEXT NOT NULL,
  Amount INTEGER NOT NULL, HookingCount INTEGER NOT NULL);
INSERT INTO GachaTicket (ID, TicketID, HowToGet, Amount, HookingCount) VALUES
(1, 20052, 'ObtainCoin', 100, 80),
(2, 20053, 'Present', 0, 0);

-- Gacha prizes: ItemKey = machine id + two-digit prize number; Image21 marks a digital prize.
-- Names written "Name(Variant)" show the variant as a subtitle.
CREATE TABLE GachaTextItem (ID INTEGER PRIMARY KEY, ItemKey TEXT NOT NULL, ImageName TEXT NOT NULL, PartsCount INTEGER NOT NULL,
  Eng TEXT NOT NULL, Jp TEXT, Th TEXT, Ta TEXT);
INSERT INTO GachaTextItem (ID, ItemKey, ImageName, PartsCount, Eng) VALUES
(1, '101', 'Image01', 3, 'Brown plush(Large)'),
(2, '102', 'Image02', 2, 'Cony mug(Pink)'),
(3, '103', 'Image21', 1, 'Chip pack'),
(4, '201', 'Image03', 4, 'Brown figure(Gold)'),
(5, '202', 'Image21', 1, 'Ruby pack'),
(6, '301', 'Image04', 2, 'Moon towel(Blue)');

-- Digital gacha prizes by prize number: the reward sprite number and the amount.
CREATE TABLE GachaDigitalRewardInfo (ID INTEGER PRIMARY KEY, ItemID TEXT NOT NULL, DigitalRewardID INTEGER NOT NULL, Count INTEGER NOT NULL);
INSERT INTO GachaDigitalRewardInfo (ID, ItemID, DigitalRewardID, Count) VALUES
(1, 'Item3', 1, 50), (2, 'Item2', 2, 5);

-- Gacha error popups: ExceptionType = GotchaExceptionPopup.GachaExceptionType name.
CREATE TABLE GachaExceptionText (ID INTEGER PRIMARY KEY, ExceptionType TEXT NOT NULL, ExceptionTextID INTEGER NOT NULL);
INSERT INTO GachaExceptionText (ID, ExceptionType, ExceptionTextID) VALUES
(1, 'CanNotUse', 1071), (2, 'Expire', 1072), (3, 'Abusing', 1073),
(4, 'NotEnoughTicket', 1074), (5, 'NotEnoughChip', 1075), (6, 'OverPlay', 1076);

-- Gacha rules per GachaType name: Index numbers the lines, Text_ fills {0} with text_0.
CREATE TABLE GotchaDescription (ID INTEGER PRIMARY KEY, PayType TEXT NOT NULL, "Index" INTEGER NOT NULL, text_0 TEXT NOT NULL,
  Text_Eng TEXT NOT NULL, Text_Jp TEXT, Text_Th TEXT, Text_Ta TEXT);
INSERT INTO GotchaDescription (ID, PayType, "Index", text_0, Text_Eng) VALUES
(1, 'GachaNormal', 1, '3', 'Play up to {0} times a day.'),
(2, 'GachaNormal', 2, '', 'Prizes are sent by mail.'),
(3, 'CHIP_GACHA', 1, '100', 'One play costs {0} chips.'),
(4, 'CHIP_GACHA', 2, '', 'Digital prizes go to the message box.'),
(5, 'TICKET_GACHA', 1, '100', 'Get a ticket for every {0} coins dropped.'),
(6, 'TICKET_GACHA', 2, '', 'Tickets end with the event.');

-- Invite milestones (InviteQuestType A-E): friends to invite and the reward item and amount.
CREATE TABLE InviteQuestReward (ID INTEGER PRIMARY KEY, Invite INTEGER NOT NULL, RewardID INTEGER NOT NULL, RewardValue INTEGER NOT NULL);
INSERT INTO InviteQuestReward (ID, Invite, RewardID, RewardValue) VALUES
(1, 1, 10003, 500), (2, 5, 10002, 50), (3, 10, 10000, 5), (4, 30, 10002, 100), (5, 50, 10000, 30);

-- Wake-up rewards: first and second greeting.
CREATE TABLE ReinstateReward (ID INTEGER PRIMARY KEY, RewardID INTEGER NOT NULL, RewardValue INTEGER NOT NULL);
INSERT INTO ReinstateReward (ID, RewardID, RewardValue) VALUES
(1, 10003, 100), (2, 10002, 10);

-- Comeback rewards to choose from: 1 rubies, 2 chips, 3 coins.
CREATE TABLE ComebackReward (ID INTEGER PRIMARY KEY, RewardValue INTEGER NOT NULL);
INSERT INTO ComebackReward (ID, RewardValue) VALUES
(1, 10), (2, 30), (3, 500);

-- Coins for each quest tutorial step (ID = QuestTypeTutorialRewardId).
CREATE TABLE TutorialReward (ID INTEGER PRIMARY KEY, Amount INTEGER NOT NULL);
INSERT INTO TutorialReward (ID, Amount) VALUES
(1, 10), (2, 10), (3, 20), (4, 20), (5, 30), (6, 30), (7, 40),
(8, 40), (9, 50), (10, 50), (11, 60), (12, 60), (13, 80), (14, 100);

-- Help pages, shown for the player's level; pages of one level have consecutive ids.
CREATE TABLE TutorialPopup (ID INTEGER PRIMARY KEY, Level INTEGER NOT NULL, IllustName TEXT NOT NULL,
  Text_Eng TEXT NOT NULL, Text_Jp TEXT, Text_Th TEXT, Text_Ta TEXT);
INSERT INTO TutorialPopup (ID, Level, IllustName, Text_Eng) VALUES
(1, 1, 'tutorial_01', 'Drop coins from the top.'),
(2, 1, 'tutorial_02', 'Push coins off the front edge to win them.'),
(3, 1, 'tutorial_03', 'Coins that fall off the sides are lost.'),
(4, 5, 'tutorial_04', 'Jackpot letters drop from level 5.');

-- Timeline posts: Type = OCSendTimeLineShare.TimeLineType name, the post template, the picture
-- ({0} = icon name) and the text.
CREATE TABLE TimeLineShare (ID INTEGER PRIMARY KEY, Type TEXT NOT NULL, TemplateId INTEGER NOT NULL, ThumbnailUrl TEXT NOT NULL,
  Obj_Eng TEXT NOT NULL, Obj_Jp TEXT, Obj_Th TEXT, Obj_Ta TEXT);
INSERT INTO TimeLineShare (ID, Type, TemplateId, ThumbnailUrl, Obj_Eng) VALUES
(1, 'Jackpot', 101, 'timeline_jackpot{0}.png', 'won a jackpot of {0} coins!'),
(2, 'LevelUp', 102, 'timeline_levelup{0}.png', 'reached level {0}!'),
(3, 'Collection', 103, 'timeline_collection{0}.png', 'completed the stamp set of {0}!'),
(4, 'GameOpen', 104, 'timeline_gameopen{0}.png', 'opened the stage of {0}!'),
(5, 'LineCharacterMission', 105, 'timeline_mission{0}.png', 'cleared the mission of {0}!'),
(6, 'Gacha', 106, 'timeline_gacha{0}.png', 'won {2} from the {0} {1}!'),
(7, 'Weekly', 107, 'timeline_weekly{0}.png', 'used {0} coins this week and got {1} x{2}!'),
(8, 'StoryAlbum', 108, 'timeline_storyalbum{0}.png', 'completed the album {0}!'),
(9, 'BrownSoloJackpot', 109, 'timeline_brownjackpot{0}.png', 'won a Brown jackpot of {0} coins!'),
(10, 'BrownContestGold', 110, 'timeline_contest_gold{0}.png', 'won gold in the contest!'),
(11, 'BrownContestSilver', 111, 'timeline_contest_silver{0}.png', 'won silver in the contest!'),
(12, 'BrownContestBronze', 112, 'timeline_contest_bronze{0}.png', 'won bronze in the contest!'),
(13, 'Default', 113, 'timeline_default{0}.png', 'is playing the coin dozer!');

-- Profile frames: ItemID = frame id, CommentID = the locked text ({0} and {1} are the dates it
-- can be got).
CREATE TABLE FrameInfo (ID INTEGER PRIMARY KEY, ItemID INTEGER NOT NULL, CommentID INTEGER NOT NULL);
INSERT INTO FrameInfo (ID, ItemID, CommentID) VALUES
(1, 10101, 1121), (2, 10102, 1122), (3, 10103, 1123);

-- Lines of the how-to-get-coins popup.
CREATE TABLE HowToGetCoin (ID INTEGER PRIMARY KEY, Eng TEXT NOT NULL, Jp TEXT, Th TEXT, Ta TEXT);
INSERT INTO HowToGetCoin (ID, Eng) VALUES
(1, 'Ask your friends for coins.'),
(2, 'Wait for the free coins to refill.'),
(3, 'Buy coins in the coin shop.');

-- Kinds of Sally in the Sally battle event.
CREATE TABLE WinSallyKind (ID INTEGER PRIMARY KEY, Eng TEXT NOT NULL, Jp TEXT, Th TEXT, Ta TEXT);
INSERT INTO WinSallyKind (ID, Eng) VALUES
(1, 'Sally'), (2, 'Ninja Sally'), (3, 'Chef Sally');

-- Web pages (ID = MessageStr.UrlLinkText).
CREATE TABLE UrlLink (ID INTEGER PRIMARY KEY, Url_Eng TEXT NOT NULL, Url_Jp TEXT, Url_Th TEXT, Url_Ta TEXT);
INSERT INTO UrlLink (ID, Url_Eng) VALUES
(1, 'https://help.example/notice'), (2, 'https://help.example/help'), (3, 'https://help.example/contact'),
(4, 'https://help.example/special'), (5, 'https://help.example/sticker'), (6, 'https://help.example/jackpot');

-- The English text stands for the other languages where no translation is given.
UPDATE Localization SET Jp = coalesce(Jp, Eng), Th = coalesce(Th, Eng), Ta = coalesce(Ta, Eng);
UPDATE TipText SET Text_Jp = Text_Eng, Text_Th = Text_Eng, Text_Ta = Text_Eng;
UPDATE StateUnlock SET State_Jp = State_Eng, State_Th = State_Eng, State_Ta = State_Eng;
UPDATE UnlockMessage SET Text_Jp = Text_Eng, Text_Th = Text_Eng, Text_Ta = Text_Eng;
UPDATE CollectText SET TitleJp = TitleEng, TitleTh = TitleEng, TitleTa = TitleEng, CharNameTh = CharNameEng, CharNameTa = CharNameEng;
UPDATE ThemeInfo SET TitleJp = TitleEng, TitleTh = TitleEng, TitleTa = TitleEng, GetJp = GetEng, GetTh = GetEng, GetTa = GetEng;
UPDATE StampPrice SET TitleJp = TitleEng, TitleTh = TitleEng, TitleTa = TitleEng, StoryJp = StoryEng, StoryTh = StoryEng, StoryTa = StoryEng;
UPDATE ServiceFullPopup SET ContentsJp = ContentsEng, ContentsTh = ContentsEng, ContentsTa = ContentsEng;
UPDATE SlotItemText SET Jp = Eng, Th = Eng, Ta = Eng;
UPDATE RareItemText SET Text_Jp = Text_Eng, Text_Th = Text_Eng, Text_Ta = Text_Eng;
UPDATE LineCharacterText SET Set_Jp = Set_Eng, Set_Th = Set_Eng, Set_Ta = Set_Eng;
UPDATE GachaTextItem SET Jp = Eng, Th = Eng, Ta = Eng;
UPDATE GotchaDescription SET Text_Jp = Text_Eng, Text_Th = Text_Eng, Text_Ta = Text_Eng;
UPDATE TutorialPopup SET Text_Jp = Text_Eng, Text_Th = Text_Eng, Text_Ta = Text_Eng;
UPDATE TimeLineShare SET Obj_Jp = Obj_Eng, Obj_Th = Obj_Eng, Obj_Ta = Obj_Eng;
UPDATE HowToGetCoin SET Jp = Eng, Th = Eng, Ta = Eng;
UPDATE WinSallyKind SET Jp = Eng, Th = Eng, Ta = Eng;
UPDATE UrlLink SET Url_Jp = Url_Eng, Url_Th = Url_Eng, Url_Ta = Url_Eng;
