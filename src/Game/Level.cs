/*
 * Loads one level's tile layout, object placements and enemy queue from a packed data stream, then
 * runs that level each frame. Each frame it updates, draws and answers collision queries from
 * entities, and releases queued enemies and burgers from doors on a self-rescheduling timer. A
 * level ends through the screen's CompleteLevel when the tracked last enemy is removed and no
 * other non-burger enemy remains, or when the enemy queue starts with a zero entry and no counted
 * enemies are left. VersusLevel extends LevelState with an active player and a shared countdown,
 * GameTimer counts that countdown down and draws it, and PlayerStats holds each player's lives,
 * score and per-level flags.
 */
namespace Game {
	
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;

	using System;
	using System.Collections.Generic;
	using System.IO;

	using App.Screens;
	
	
	internal class Level {
		
		/// <summary>
		/// Screen offset of the playfield. DrawLevel fills the sky from here, and KickAllEnemies
		/// adds it to enemy centres to place floating scores in screen coordinates.
		/// </summary>
		public static readonly Vector2 RenderPos = new Vector2(62, 13);
		
		/// <summary>
		/// Grid size in tiles. The layout block read in LoadLevel holds two Width*Height planes,
		/// 18*13 = 234 bytes each, so 468 bytes in all.
		/// </summary>
		public static readonly int Width = 18;
		
		public static readonly int Height = 13;

		/// <summary>
		/// Level numbers above this load the data for level 13 and get one extra enemy code 2 per
		/// level beyond it. For example, level 15 appends two code-2 entries to the queue.
		/// </summary>
		public const int MaxLevel = 13;

		/// <summary>
		/// Sentinel distance for a missing or dead hero in GetNearestPlayer. Every branch there
		/// checks for it, so it is never returned as a real distance.
		/// </summary>
		private const int nullDistance = 999999;

		/// <summary>
		/// Terminates the object and enemy sections. When followed by the level number, it also
		/// marks the start of that level's record.
		/// </summary>
		private const byte data_end = 255;

		/// <summary>
		/// Object records whose third byte is below 5 are floors, 5 to 99 are hero or bell spawn
		/// points, and 100 and above are positioned burgers.
		/// </summary>
		private const byte data_floor_end = 5;

		private const byte data_burger_start = 100;

		/// <summary>
		/// For spawn records, (code - 5) % 4 gives the two flags and (code - 5) / 4 gives the
		/// SpawnKind. Example: code 14 gives 9 % 4 = 1, so only the second flag is set, and 9 / 4 =
		/// 2, so BellDark.
		/// </summary>
		private const byte data_shift_mod = 4;
		
		/// <summary>
		/// Background and foreground tiles. They are drawn in list order, so later entries cover
		/// earlier ones.
		/// </summary>
		private List<Tile> tiles;
		
		/// <summary>
		/// Enemies and burgers. Floors are only here during LoadLevel and are moved to floors at
		/// its end.
		/// </summary>
		private List<GameObject> entities;
		
		private List<Floor> floors;
		
		/// <summary>
		/// Doors above the midline release enemies and burgers. Doors below it are returned by
		/// FindReadySpawner and are linked to the upper doors during loading.
		/// </summary>
		private List<Door> spawners;
		
		private Hero player1;
		
		private Hero player2;
		
		private Bell bell;
		
		private Ghost ghost;
		
		/// <summary>
		/// Queue of enemy codes consumed from the front by SpawnNext: 1, 2 and 3 pick Strongman,
		/// Robot and Clown. A 0 at the front stops the spawn timer and lets UpdateLevel complete
		/// the level once no counted enemies remain.
		/// </summary>
		private List<byte> enemyData;
		
		/// <summary>
		/// Queue of burgers to release: true means a big Burger, false a SmallBurger. It is filled
		/// through QueueBurger.
		/// </summary>
		private List<bool> burgerData;
		
		/// <summary>
		/// Replaced by SpawnNext every time it fires, so each interval is chosen afresh.
		/// </summary>
		private Timer enemySpawn;
		
		/// <summary>
		/// Set to the enemy spawned when the queue empties. UpdateLevel hands this role to another
		/// remaining enemy when it is removed.
		/// </summary>
		private Enemy lastEnemy;
		
		/// <summary>
		/// Starts at -1, so the first SpawnNext call raises it to 0, and 0 % 5 == 0 makes that
		/// first call an enemy slot.
		/// </summary>
		private int spawnCounter;
		
		/// <summary>
		/// Guards the one-time speed-up in UpdateLevel so AccelerateWalk is applied only once per
		/// level.
		/// </summary>
		private bool madeLastEnemyFaster;
		
		private bool completed;
		
		public bool Completed() {
            return this.completed;
        }
		
		private void SetCompleted(bool value) {
            this.completed = value;
        }
		
		/// <summary>
		/// LoadLevel must run first because it creates the heroes and bell that the following lines
		/// use. Heroes whose stats are already dead are taken out of play.
		/// </summary>
		public Level(LevelState state) {
            this.tiles = new List<Tile>();
            this.entities = new List<GameObject>();
            this.spawners = new List<Door>();
            this.floors = new List<Floor>();
            this.enemyData = new List<byte>();
            this.burgerData = new List<bool>();
            this.LoadLevel(state);
            if (state.GetPlayer(PlayerIndex.One).IsDead()) {
                this.player1.TakeOutOfPlay();
            }
            if (state.GetPlayer(PlayerIndex.Two).IsDead()) {
                this.player2.TakeOutOfPlay();
            }
            this.bell?.MeasureRope(this, state.RoundsLeft);
            // First spawn delay is FPS * (n / 10) for a random n from the given range. For
            // example, n = 20 waits FPS * 2 timer ticks.
            this.enemySpawn = new Timer((Program.FPS * (RandomSource.NextIntInRange(15, 32) / 10f)), new Action(SpawnNext));
            this.spawnCounter = -1;
            // With a single queued enemy there is no later point at which the last one should
            // speed up, so the speed-up is marked as already done.
            if (this.enemyData.Count == 1) {
                this.madeLastEnemyFaster = true;
            }
        }
		
		/// <summary>
		/// Each call reschedules itself with a delay of FPS or FPS * 1.32 ticks. Every fifth call
		/// (counter 0, 5, 10...) tries to release an enemy, as long as fewer than 4 non-burger
		/// enemies exist; otherwise it releases the front burger. The random pickNext decides which
		/// upper door is used: when it is false the first upper door is skipped and the next one is
		/// used. With only one upper door, that call releases nothing.
		/// </summary>
		private void SpawnNext() {
            this.enemySpawn = new Timer((Program.FPS + (RandomSource.NextBool() ? (Program.FPS * 0.32f) : 0f)), new Action(SpawnNext));
            // A front entry of 0 halts further spawning, but this call still runs to the end.
            if ((this.enemyData.Count > 0) && (this.enemyData[0] == 0)) {
                this.enemySpawn.Stop();
            }
            this.spawnCounter = (this.spawnCounter + 1);
            bool pickNext = RandomSource.NextBool();
            // When 4 or more enemies are already out, an enemy slot falls through to the burger
            // branch below instead of being lost.
            if (((this.spawnCounter % 5) == 0) && (this.enemyData.Count > 0)) {
                int enemyCount = 0;
                foreach (GameObject entity in this.entities) {
                    if ((entity is Enemy) && !(entity is Burger)) {
                        enemyCount = (enemyCount + 1);
                    }
                }
                if (enemyCount < 4) {
                    foreach (Door door in this.spawners) {
                        if (door.IsAboveMidline()) {
                            if (!pickNext) {
                                pickNext = true;
                            }
                            else {
                                switch (this.enemyData[0]) {
                                    case 1:
                                        this.entities.Add(new Strongman(door.TileColumn(), door.TileRow(), door.Facing()));
                                        break;
                                    case 2:
                                        this.entities.Add(new Robot(door.TileColumn(), door.TileRow(), door.Facing()));
                                        break;
                                    case 3:
                                        this.entities.Add(new Clown(door.TileColumn(), door.TileRow(), door.Facing()));
                                        break;
                                }
                                // The front code is consumed whether or not it matched a case.
                                // Once the queue is empty, the entity just added becomes the
                                // tracked last enemy.
                                this.enemyData.RemoveAt(0);
                                if (this.enemyData.Count == 0) {
                                    this.lastEnemy = ((Enemy)(this.entities[(this.entities.Count - 1)]));
                                }
                                return;
                            }
                        }
                    }
                    // In an enemy slot, returns even if no door was used, so no burger is released
                    // on this call.
                    return;
                }
            }
            if (this.burgerData.Count > 0) {
                foreach (Door door in this.spawners) {
                    if (door.IsAboveMidline()) {
                        if (!pickNext) {
                            pickNext = true;
                        }
                        else {
                            if (this.burgerData[0]) {
                                this.entities.Add(new Burger(door.TileColumn(), door.TileRow(), door.Facing(), "Burger"));
                            }
                            else {
                                this.entities.Add(new SmallBurger(door.TileColumn(), door.TileRow(), door.Facing()));
                            }
                            this.burgerData.RemoveAt(0);
                            // A burger released at counter values 3 or 4 (mod 5) pushes the next
                            // enemy slot back. For example, counter 8 becomes 6, so the slot at 10
                            // needs four more calls instead of two.
                            if (((this.spawnCounter % 5) > 2)) {
                                this.spawnCounter = (this.spawnCounter - 2);
                            }
                            return;
                        }
                    }
                }
            }
        }
		
		public void QueueBurger(bool big) {
            this.burgerData.Add(big);
        }
		
		/// <summary>
		/// Picks the closer live hero. An exact tie between two live heroes is broken by a coin
		/// flip, and null is returned when neither hero is present and alive. If only one is live,
		/// the other's sentinel distance makes the live one win the first or second test.
		/// </summary>
		public Hero GetNearestPlayer(Vector2 position) {
            float distance1 = (this.player1 == null || player1.IsDead) ? nullDistance : Vector2.Distance(player1.Center, position);
            float distance2 = (this.player2 == null || player2.IsDead) ? nullDistance : Vector2.Distance(player2.Center, position);
            if ((distance1 != nullDistance) && (distance1 < distance2)) {
                return this.player1;
            }
            else if ((distance2 != nullDistance) && (distance2 < distance1)) {
                return this.player2;
            }
            else if ((distance1 != nullDistance) && (distance2 != nullDistance)) {
                if (!RandomSource.NextBool()) {
                    return this.player2;
                }
                else {
                    return this.player1;
                }
            }
            else {
                return null;
            }
        }
		
		/// <summary>
		/// Fills first and then second with up to two floors overlapping area, in floor-list order,
		/// then considers the bell for any slot still open. Slots with no match keep their incoming
		/// values. Once two floors are found, the bell is not checked.
		/// </summary>
		public void FindSupports(Rectangle area, ref Entity first, ref Entity second) {
            bool isFirst = true;
            foreach (Floor floor in this.floors) {
                if (floor.CollidesWith(null, area)) {
                    if (isFirst) {
                        first = floor;
                    }
                    else {
                        second = floor;
                        return;
                    }
                    isFirst = false;
                }
            }
            if ((this.bell != null) && this.bell.CollidesWith(null, area)) {
                if (isFirst) {
                    first = this.bell;
                }
                else {
                    second = this.bell;
                }
            }
        }
		
		/// <summary>
		/// True if any floor or the bell overlaps area at all. HasFloorBelow instead tests only the
		/// bottom pixel row.
		/// </summary>
		public bool IsOnFloor(Rectangle area) {
            foreach (Floor floor in this.floors) {
                if (floor.CollidesWith(null, area)) {
                    return true;
                }
            }
            if ((this.bell != null) && this.bell.CollidesWith(null, area)) {
                return true;
            }
            return false;
        }
		
		public bool HasFloorBelow(Rectangle area) {
            foreach (Floor floor in this.floors) {
                // Probe is the last pixel row of area. For example, Y = 40 and Height = 16 gives a
                // one-pixel-high rectangle at Y = 55.
                if (floor.CollidesWith(null, new Rectangle(area.X, (area.Y + area.Height) - 1, area.Width, 1))) {
                    return true;
                }
            }
            if ((this.bell != null) && this.bell.CollidesWith(null, new Rectangle(area.X, (area.Y + area.Height) - 1, area.Width, 1))) {
                return true;
            }
            return false;
        }
		
		public bool PlayersTouching() {
            // Requires the collision test to succeed from both heroes' sides, not just one.
            return (((this.player2 != null) && this.player1.CollidesWith(null, player2.Bounds)) && this.player2.CollidesWith(null, player1.Bounds));
        }
		
		/// <summary>
		/// False when the two centres have the same X, or when the hero passed in is neither
		/// player1 nor player2.
		/// </summary>
		public bool IsAheadOfOther(Hero hero) {
            return ((hero == this.player1) && (player1.Center.X > player2.Center.X)) || ((hero == this.player2) && (player2.Center.X > player1.Center.X));
        }
		
		/// <summary>
		/// Returns the first enemy in entity order, other than the one passed in, that overlaps it;
		/// defeated enemies are included.
		/// </summary>
		public Enemy FindOverlappingEnemy(Enemy enemy) {
            foreach (GameObject entity in this.entities) {
                Enemy other = entity as Enemy;
                if ((((other != null) && (enemy != other)) && other.CollidesWith(null, enemy.Bounds))) {
                    return other;
                }
            }
            return null;
        }
		
		/// <summary>
		/// Every overlapping enemy, defeated or not, is bumped, and the points each HandleBump
		/// returns are summed.
		/// </summary>
		public int BumpEnemiesInArea(GameplayScreen screen, Rectangle area, int position, PlayerIndex player) {
            int total = 0;
            foreach (GameObject entity in this.entities) {
                Enemy enemy = entity as Enemy;
                if ((enemy != null) && enemy.CollidesWith(null, area)) {
                    total = (total + enemy.HandleBump(screen, player, position));
                }
            }
            return total;
        }
		
		/// <summary>
		/// Kicks overlapping enemies in list order, pushing left when the enemy starts left of
		/// area.X and right otherwise. The first enemy whose kick scores is killed, and the loop
		/// stops there. Points from a Burger come back negated, so 500 becomes -500. The result is
		/// null when no kick scored.
		/// </summary>
		public int? KickEnemyAt(Rectangle area, PlayerIndex player) {
            foreach (GameObject entity in this.entities) {
                Enemy enemy = entity as Enemy;
                if ((enemy != null) && enemy.CollidesWith(null, area)) {
                    // Enemies whose kick returns 0 or less stay alive, and the search moves on to
                    // the next overlapping enemy.
                    int points = enemy.HandleKick(((MovingEntity.Direction)(((enemy.Bounds.X < area.X) ? -1 : 1))), player, true);
                    if ((points > 0)) {
                        enemy.Kill(player);
                        return (points * ((enemy is Burger) ? -1 : 1));
                    }
                }
            }
            return null;
        }
		
		public Enemy FindLiveEnemy(Rectangle area) {
            foreach (GameObject entity in this.entities) {
                Enemy enemy = entity as Enemy;
                if ((((enemy != null) && !enemy.IsDefeated) && enemy.CollidesWith(null, area))) {
                    return enemy;
                }
            }
            return null;
        }
		
		public int? GetGhostX(Rectangle area) {
            if (this.ghost.CollidesWith(null, area)) {
                return ((int)(this.ghost.Center.X));
            }
            return null;
        }
		
		/// <summary>
		/// Only doors below the midline can be returned here; upper doors are the ones SpawnNext
		/// releases from.
		/// </summary>
		public Door FindReadySpawner(Rectangle area) {
            foreach (Door door in this.spawners) {
                if ((!door.IsAboveMidline() && door.CollidesWith(null, area))) {
                    return door;
                }
            }
            return null;
        }
		
		/// <summary>
		/// Credits the points to the versus active player; to player One in single-player or when
		/// Two is dead; to Two when One is dead. When both players are alive it uses
		/// PlayerIndex.Four. Each score floats half a tile above the enemy's centre.
		/// </summary>
		public void KickAllEnemies(GameplayScreen screen) {
            PlayerIndex player = PlayerIndex.Four;
            VersusLevel versus = screen.Session as VersusLevel;
            if (versus != null) {
                player = versus.ActivePlayer();
            }
            else if ((!screen.Session.IsTwoPlayer || screen.Session.GetPlayer(PlayerIndex.Two).IsDead())) {
                player = PlayerIndex.One;
            }
            else if (screen.Session.GetPlayer(PlayerIndex.One).IsDead()) {
                player = PlayerIndex.Two;
            }
            foreach (GameObject entity in this.entities) {
                Enemy enemy = entity as Enemy;
                if ((enemy != null)) {
                    screen.AwardPoints(new FloatingScore(enemy.HandleKick(MovingEntity.Direction.Left, player, false), (RenderPos + enemy.Center + new Vector2(0, (-Tile.Size / 2))), 1), player);
                }
            }
        }
		
		public void BumpAllEnemies(GameplayScreen screen) {
            foreach (GameObject entity in this.entities) {
                Enemy enemy = entity as Enemy;
                if ((enemy != null)) {
                    // Passes an X half a tile left of each enemy's centre as the bump position,
                    // and credits no player with PlayerIndex.Four.
                    enemy.HandleBump(screen, PlayerIndex.Four, ((int)(enemy.Center.X) - Tile.Size / 2));
                }
            }
        }
		
		public int GetBellRemaining() {
            // -1 tells callers the level has no bell.
            return (this.bell?.Strikes ?? -1);
        }
		
		public void CompleteLevel() {
            this.SetCompleted(true);
            this.ghost.Disappear();
            this.player1?.Win();
            this.player2?.Win();
        }
		
		/// <summary>
		/// Decoded from spawn-record codes as (code - 5) / 4. Values 0 and 1 place heroes, and 2
		/// and 3 place the bell, with the dark flag set for 2.
		/// </summary>
		private enum SpawnKind {
			
			Player1 = 0,
			
			Player2 = 1,
			
			BellDark = 2,
			
			BellNotDark = 3,
		}

		/// <summary>
		/// Runs in a fixed order each frame: floors; then entities, with removal and tracking of
		/// the last enemy; then the one-time speed-up and the zero-queue completion check; then
		/// ghost and heroes; and finally the spawn timer. Because the timer ticks last, anything it
		/// spawns is first updated on the next frame.
		/// </summary>
		public void UpdateLevel(GameplayScreen screen) {
            foreach (Floor floor in this.floors) {
                floor.Update(screen);
            }
            int enemyCount = 0;
            // Indexed loop so removed entities can be dropped in place. The index-- revisits the
            // slot that the next entity shifts into.
            for (int index = 0; (index < this.entities.Count); index = (index + 1)) {
                this.entities[index].Update(screen);
                // When the tracked last enemy is removed, the role passes to the final other
                // non-burger enemy in list order. If none exists, the level is complete.
                if ((this.entities[index].IsRemoved && (this.entities[index] == this.lastEnemy))) {
                    this.lastEnemy = null;
                    foreach (GameObject entity in this.entities) {
                        Enemy enemy = (entity as Enemy);
                        if ((((enemy != null) && !(entity is Burger)) && (entity != this.entities[index]))) {
                            this.lastEnemy = enemy;
                        }
                    }
                    if ((this.lastEnemy == null)) {
                        screen.CompleteLevel();
                    }
                }
                if (this.entities[index].IsRemoved) {
                    this.entities.RemoveAt((index--));
                }
                else if (this.entities[index] is Enemy) {
                    // Counted enemies are all non-burger enemies plus PositionedBurger entities.
                    // Burgers released from doors are not counted.
                    if ((!(this.entities[index] is Burger) || (this.entities[index] is PositionedBurger))) {
                        enemyCount = (enemyCount + 1);
                    }
                }
            }
            // Triggers once, when exactly one counted enemy remains and nothing is queued; every
            // non-burger enemy then walks faster.
            if ((!this.madeLastEnemyFaster && (enemyCount == 1) && (this.enemyData.Count == 0))) {
                this.madeLastEnemyFaster = true;
                foreach (GameObject entity in this.entities) {
                    Enemy enemy = (entity as Enemy);
                    if (((enemy != null) && !(entity is Burger))) {
                        enemy.AccelerateWalk();
                    }
                }
            }
            if (((enemyCount == 0) && (this.enemyData.Count > 0) && (this.enemyData[0] == 0))) {
                screen.CompleteLevel();
            }
            this.ghost.Update(screen);
            this.player1?.Update(screen);
            this.player2?.Update(screen);
            this.enemySpawn.Tick();
        }
		
		/// <summary>
		/// Painter's order: sky fill, tiles, two sky bands, bell, undefeated entities, doors,
		/// floors, then defeated enemies drawn over the floors, ghost, and heroes last.
		/// </summary>
		public void DrawLevel(SpriteBatch batch) {
            Primitives.DrawLineScaled(batch, RenderPos, (new Vector2(Width, Height) * Tile.Size), Palette.Sky, 0f);
            foreach (Tile tile in this.tiles) {
                tile.Draw(batch);
            }
            Primitives.DrawLineScaled(batch, new Vector2(RenderPos.X, 0f), new Vector2((Width * Tile.Size), 13f), Palette.SkyLight, 0f);
            Primitives.DrawLineScaled(batch, new Vector2(RenderPos.X, 12f), new Vector2((Width * Tile.Size), 2f), Palette.SkyDark, 0f);
            this.bell?.Draw(batch);
            foreach (GameObject entity in this.entities) {
                Enemy enemy = (entity as Enemy);
                if ((enemy == null || !enemy.IsDefeated)) {
                    entity.Draw(batch);
                }
            }
            foreach (Door door in this.spawners) {
                door.Draw(batch);
            }
            foreach (Floor floor in this.floors) {
                floor.Draw(batch);
            }
            foreach (GameObject entity in this.entities) {
                Enemy enemy = (entity as Enemy);
                if ((enemy != null) && enemy.IsDefeated) {
                    entity.Draw(batch);
                }
            }
            this.ghost.Draw(batch);
            this.player1?.Draw(batch);
            this.player2?.Draw(batch);
        }
		
		private void LoadLevel(LevelState state) {
            int levelNumber = state.Level;
            // Clamps the level to MaxLevel, the same as taking the minimum of the two.
            while (levelNumber > MaxLevel) {
                levelNumber -= 1;
            }
            BinaryReader reader = new BinaryReader(ContentLoader.OpenStream("Levels.dat"));
            // Reads one byte per pass. Only when it equals data_end is a second byte read and
            // compared with the level number, so the loop stops right after an end marker followed
            // by that number, such as 255 then 3 for level 3. A stream without the record throws
            // EndOfStreamException.
            while ((reader.ReadByte() != data_end) || (reader.ReadByte() != levelNumber)) {
            }
            // The background plane comes first, then the foreground plane, each row-major.
            byte[] layout = new byte[(Width * Height * 2)];
            for (int index = 0; (index < (Width * Height * 2)); index = (index + 1)) {
                layout[index] = reader.ReadByte();
            }
            // Object section: (column, row, code) triples, ending at data_end.
            List<byte> objectData = new List<byte>();
            byte value = 0;
            while (value != data_end) {
                value = reader.ReadByte();
                if (value != data_end) {
                    objectData.Add(value);
                }
            }
            value = 0;
            while (value != data_end) {
                value = reader.ReadByte();
                if (value != data_end) {
                    this.enemyData.Add(value);
                }
            }
            reader.Close();
            // Only levels above MaxLevel add entries. For level MaxLevel or below the bound is
            // zero or negative, so the loop body never runs.
            for (int extra = 0; (extra < (state.Level - MaxLevel)); extra = (extra + 1)) {
                this.enemyData.Add(2);
            }
            // Indexed by layout value - 1, where 0 means an empty cell. A leading underscore is
            // stripped from the tile name and adds a Tracks tile in the same cell. Names starting
            // with "_Lights" get false as the last Tile argument; all others get true.
            string[] backNames = new string[47] {
                    "Bridge",
                    "BridgeLeft",
                    "BridgeLeftEdge",
                    "BridgeLeftRight",
                    "BridgeLRLeftEdge",
                    "BridgeLRRightEdge",
                    "BridgeRight",
                    "BridgeRightEdge",
                    "Tracks",
                    "TracksBottom",
                    "TracksFenceShed",
                    "TracksFence",
                    "TracksFenceBottom",
                    "TracksHalfLeft",
                    "TracksHalfLeftFull",
                    "TracksHalfRight",
                    "TracksHalfRightFull",
                    "TracksLowLeft",
                    "TracksLowLeftFull",
                    "TracksLowRight",
                    "TracksLowRightFull",
                    "TracksTop",
                    "TracksTopFull",
                    "TracksHalfLeftCorner",
                    "TracksHalfRightCorner",
                    "Wheel",
                    "House1",
                    "_House2",
                    "_House3",
                    "_House4",
                    "_House5",
                    "_House6",
                    "_House7",
                    "_House8",
                    "_House9",
                    "_House10",
                    "_LightsOffLeft",
                    "_LightsOffRight",
                    "Sky",
                    "Moon",
                    "Stars1",
                    "Stars2",
                    "Stars3",
                    "Stars4",
                    "_Stars5",
                    "_Stars6",
                    "_Stars7"};
            // Each Sky tile is taken back out of the list, and only the last one found is re-added
            // at the end, so it is drawn after all other background tiles.
            Tile sky = null;
            for (int row = 0; (row < Height); row = (row + 1)) {
                for (int column = 0; (column < Width); column = (column + 1)) {
                    value = layout[((row * Width) 
                                + column)];
                    if ((value > 0)) {
                        this.tiles.Add(new Tile(column, row, backNames[(value - 1)].Replace("_", ""), !backNames[(value - 1)].StartsWith("_Lights")));
                        if (backNames[(value - 1)].StartsWith("_")) {
                            this.tiles.Add(new Tile(column, row, "Tracks", true));
                        }
                        if ((backNames[(value - 1)] == "Sky")) {
                            sky = this.tiles[(this.tiles.Count - 1)];
                            this.tiles.Remove(sky);
                        }
                    }
                }
            }
            if ((sky != null)) {
                this.tiles.Add(sky);
            }
            // Indexed by foreground value - 1. Entries containing "Mouth" also create a door.
            string[] frontNames = new string[89] {
                    "Fence1",
                    "Fence2",
                    "Fence3",
                    "Fence4",
                    "FenceCornerLeft",
                    "FenceCornerRight",
                    "FenceDoor",
                    "FenceFlower1",
                    "FenceFlower2",
                    "FenceFlower3",
                    "FenceGhost",
                    "FenceHoleBig",
                    "FenceHoleLarge",
                    "FenceHoleSmall",
                    "FencePoster",
                    "FenceTop1",
                    "FenceTop2",
                    "FenceTop3",
                    "FenceTop4",
                    "FenceWindow1",
                    "FenceWindow2",
                    "FenceWindow3",
                    "KartLeft",
                    "KartLeftFloor",
                    "KartLeftFront",
                    "KartRight",
                    "KartRightFloor",
                    "KartRightFront",
                    "KartRightFrontFloor",
                    "LightsOff",
                    "LightsOffLeft",
                    "LightsOffRight",
                    "LightsOn",
                    "LightsOnLeft",
                    "LightsOnLeftPole",
                    "LightsOnRight",
                    "Rope1",
                    "Rope2",
                    "Rope3",
                    "RopeLeft1",
                    "RopeLeft2",
                    "RopeLeft3",
                    "RopeRight1",
                    "RopeRight2",
                    "RopeRight3",
                    "Booth/Candy",
                    "Booth/Carousel",
                    "Booth/CarouselHalf",
                    "Booth/Fortune",
                    "Booth/Horror",
                    "Booth/Hotdog",
                    "Booth/Magic",
                    "Booth/Small",
                    "Booth/Speaker1",
                    "Booth/Speaker2",
                    "Booth/TallBlue",
                    "Booth/TallGreen",
                    "Booth/Ticket10",
                    "Booth/Ticket25",
                    "Booth/Ticket35",
                    "Booth/Ticket65",
                    "Booth/Ticket75",
                    "Booth/TicketSmall65",
                    "Booth/TicketSmall75",
                    "Booth/Toilet",
                    "Booth/Wack",
                    "Booth/WideBlue",
                    "Booth/WidePink",
                    "Shed/Barrel",
                    "Shed/Door",
                    "Shed/DoorTall",
                    "Shed/Poster1",
                    "Shed/Poster2",
                    "Shed/PosterTall",
                    "Shed/Wall1",
                    "Shed/Wall2",
                    "Shed/Wall3",
                    "Shed/Wall4",
                    "Shed/Wall5",
                    "Shed/WallTall",
                    "Shed/Window1",
                    "Shed/Window2",
                    "Shed/Window3",
                    "Shed/Window4",
                    "Shed/WindowTall",
                    "Booth/MouthLeft",
                    "Booth/MouthRight",
                    "Booth/MouthLeft",
                    "Booth/MouthRight"};
            for (int row = 0; (row < Height); row = (row + 1)) {
                for (int column = 0; (column < Width); column = (column + 1)) {
                    value = layout[(((Width * Height) 
                                + (row * Width)) 
                                + column)];
                    if ((value > 0)) {
                        // A mouth cell copies the three foreground values from the row above,
                        // starting at its own column, into its own row. It then creates a door two
                        // rows up, facing left when the name contains "Left", and finally adds the
                        // mouth tile itself.
                        if (frontNames[(value - 1)].Contains("Mouth")) {
                            for (int offset = 0; (offset < 3); offset = (offset + 1)) {
                                byte above = layout[(((Width * Height) 
                                            + ((row - 1) * Width)) 
                                            + (column + offset))];
                                if ((above > 0)) {
                                    this.tiles.Add(new Tile((column + offset), row, frontNames[(above - 1)], false));
                                }
                            }
                            Door door = new Door(column, (row - 2), frontNames[(value - 1)].Contains("Left"));
                            this.spawners.Add(door);
                        }
                        this.tiles.Add(new Tile(column, row, frontNames[(value - 1)], false));
                    }
                }
            }
            // Each door below the midline is linked to every door above it, in spawner order.
            for (int index = 0; (index < this.spawners.Count); index = (index + 1)) {
                if (!this.spawners[index].IsAboveMidline()) {
                    for (int other = 0; (other < this.spawners.Count); other = (other + 1)) {
                        if (this.spawners[other].IsAboveMidline()) {
                            this.spawners[index].LinkPartner(this.spawners[other]);
                        }
                    }
                }
            }
            // A floor record at column 1 to 16 is an end piece unless the previous record sits one
            // column to its left with code below 4 and the next record sits one column to its
            // right with code below 4. For example, floors at columns 4, 5 and 6 leave 5 as a
            // middle piece and 4 and 6 as ends.
            for (int entry = 0; (entry < objectData.Count); entry = (entry + 3)) {
                if ((objectData[(entry + 2)] < data_floor_end)) {
                    bool isEnd = true;
                    if ((objectData[entry] > 0) 
                                && (objectData[entry] < (Width - 1))) {
                        if (((((((entry > 0) 
                                    && (objectData[(entry - 3)] == (objectData[entry] - 1))) 
                                    && (objectData[(entry - 1)] < 4)) 
                                    && ((entry + 3) < objectData.Count)) 
                                    && (objectData[(entry + 3)] == (objectData[entry] + 1))) 
                                    && (objectData[(entry + 5)] < 4))) {
                            isEnd = false;
                        }
                    }
                    else {
                        isEnd = false;
                    }
                    this.entities.Add(new Floor(objectData[entry], objectData[(entry + 1)], ((Floor.FloorStyle)(objectData[(entry + 2)])), isEnd));
                    // Edge columns 0 and Width - 1 are never ends. They get an extra, non-end
                    // floor just outside the grid, at column -1 or Width.
                    if ((objectData[entry] == 0)) {
                        this.entities.Add(new Floor((objectData[entry] - 1), objectData[(entry + 1)], ((Floor.FloorStyle)(objectData[(entry + 2)])), false));
                    }
                    else if ((objectData[entry] == (Width - 1))) {
                        this.entities.Add(new Floor((objectData[entry] + 1), objectData[(entry + 1)], ((Floor.FloorStyle)(objectData[(entry + 2)])), false));
                    }
                }
                else if ((objectData[(entry + 2)] < data_burger_start)) {
                    int shift = ((objectData[(entry + 2)] - data_floor_end) 
                                % data_shift_mod);
                    bool firstFlag = shift == 2 || shift == 3;
                    bool secondFlag = shift == 1 || shift == 3;
                    SpawnKind kind = ((SpawnKind)(((objectData[(entry + 2)] - data_floor_end) 
                                    / data_shift_mod)));
                    // In versus, only the active player's hero is built, and it always goes into
                    // player1, even when it is a PlayerTwo. Otherwise player 1 is always built and
                    // player 2 only in two-player sessions.
                    if ((((int)(kind)) < 2)) {
                        VersusLevel versus = state as VersusLevel;
                        if (versus != null) {
                            if ((((int)(kind)) == 0) 
                                && (versus.ActivePlayer() == PlayerIndex.One)) {
                                this.player1 = new PlayerOne(objectData[entry], objectData[(entry + 1)], firstFlag, secondFlag, state.GetPlayer((PlayerIndex)kind).IsScooby());
                            }
                            else if (((kind == SpawnKind.Player2) 
                                        && (versus.ActivePlayer() == PlayerIndex.Two))) {
                                this.player1 = new PlayerTwo(objectData[entry], objectData[(entry + 1)], firstFlag, secondFlag, state.GetPlayer((PlayerIndex)kind).IsScooby());
                            }
                        }
                        else if (((((int)(kind)) == 0) 
                                    || state.IsTwoPlayer)) {
                            if ((((int)(kind)) == 0)) {
                                this.player1 = new PlayerOne(objectData[entry], objectData[(entry + 1)], firstFlag, secondFlag, state.GetPlayer((PlayerIndex)kind).IsScooby());
                            }
                            else {
                                this.player2 = new PlayerTwo(objectData[entry], objectData[(entry + 1)], firstFlag, secondFlag, state.GetPlayer((PlayerIndex)kind).IsScooby());
                            }
                        }
                    }
                    else {
                        this.bell = new Bell(objectData[entry], objectData[(entry + 1)], firstFlag, secondFlag, (kind == SpawnKind.BellDark));
                    }
                }
                else {
                    // Codes from 100 upward are cast directly to BurgerPlacement.
                    this.entities.Add(new PositionedBurger(objectData[entry], objectData[(entry + 1)], ((PositionedBurger.BurgerPlacement)(objectData[(entry + 2)]))));
                }
            }
            // Floors are moved out of entities so they are updated and drawn by their own loops
            // and skipped by every enemy scan.
            foreach (GameObject entity in this.entities) {
                Floor floor = entity as Floor;
                if ((floor != null)) {
                    this.floors.Add(floor);
                }
            }
            foreach (Floor floor in this.floors) {
                this.entities.Remove(floor);
            }
            this.ghost = new Ghost();
        }
	}
}
namespace Game {
    using Microsoft.Xna.Framework;
    using System;
    using System.IO;

    /// <summary>
    /// Active player and countdown for a versus session. The active player starts as
    /// PlayerIndex.One, the enum's default, until ResetGame sets it to Two.
    /// </summary>
    public class VersusLevel : LevelState {
        private PlayerIndex activePlayer;
        private GameTimer timer;

        public PlayerIndex ActivePlayer() {
            return this.activePlayer;
        }

        private void SetActivePlayer(PlayerIndex value) {
            this.activePlayer = value;
        }

        public GameTimer Timer() {
            return this.timer;
        }

        private void SetTimer(GameTimer value) {
            this.timer = value;
        }

        /// <summary>
        /// The game is over when the active player has no lives left; both clauses test Lives at or
        /// below zero.
        /// </summary>
        public override bool IsGameOver => ((this.ActivePlayer() == PlayerIndex.One)
                        && (this.GetPlayer(PlayerIndex.One).Lives <= 0)) || ((this.ActivePlayer() == PlayerIndex.Two)
                        && !(this.GetPlayer(PlayerIndex.Two).Lives > 0));

        public string ResultText() {
            // Compares total scores. For example, 1200 against 900 gives "Player 1 won", and equal
            // scores give the draw text.
            if ((this.GetPlayer(PlayerIndex.One).Score != this.GetPlayer(PlayerIndex.Two).Score)) return (("Player " + (((this.GetPlayer(PlayerIndex.One).Score > this.GetPlayer(PlayerIndex.Two).Score) ? 1 : 2).ToString())) + " won");
            return "It\'s a draw";
        }

        public VersusLevel(bool scooby) : 
                base(1, scooby, false) {
            this.SetTimer(new GameTimer());
        }

        /// <summary>
        /// Restarts the countdown and sends play back to level 1 with player Two active.
        /// </summary>
        public void ResetGame() {
            this.SetActivePlayer(PlayerIndex.Two);
            this.Timer().Reset();
            this.Level = 1;
        }

        /// <summary>
        /// Only the active player can have a perfect level; the other player always gets false.
        /// </summary>
        public override bool HasPerfectLevel(PlayerIndex player) {
            return ((this.ActivePlayer() == player)
                        && base.HasPerfectLevel(player));
        }
    }
}
namespace Game {
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using System.Runtime.CompilerServices;

	public class GameTimer
	{
		/// <summary>
		/// Starting count. Tick takes one off each time the clock fires, which is every Program.FPS
		/// ticks of the clock.
		/// </summary>
		private const int StartTime = 180;

		private Timer clock;

		private int time;

		public bool IsTimeUp() {
			return time <= 0;
		}

		private string TimeText() {
			// Formats the count as minutes and seconds: 180 shows "3:00" and 75 shows "1:15". Zero
			// or below shows "Time Up".
			if (!IsTimeUp()) { return time / 60 + ":" + (time % 60).ToString("00"); }
			return "Time Up";
		}

		public GameTimer()
		{
			// The clock must exist before Reset, because Reset restarts it.
			this.clock = new Timer(Program.FPS, new Action(Tick));
			this.Reset();
		}

		public void Tick()
		{
			this.time--;
		}

		public void Reset()
		{
			this.time = StartTime;
			this.clock.Restart();
		}

		/// <summary>
		/// Once the count reaches zero the clock is stopped and no longer ticked, so the count does
		/// not keep falling.
		/// </summary>
		public void Update()
		{
			if (this.IsTimeUp())
			{
				this.clock.Stop();
				return;
			}
			this.clock.Tick();
		}

		public void Draw(SpriteBatch batch)
		{
			// Draws the text top-centred, 9 pixels left of the window centre and 16 pixels down.
			TextRenderer.DrawWrappedText(batch, FontSet.FontSize.Big, this.TimeText(), new Vector2(WindowManager.Center - 9, 16f), Alignment.TopCenter, null, null, null, null, null, 0);
		}
	}
}
namespace Game {
    using Microsoft.Xna.Framework;
    using System;

    public class PlayerStats {
        public int Lives;
        public int Score;
        public int LevelScore;
        private bool isScooby;
        private bool isDead;
        private bool isLifeLost;
        public bool DidEarnMoreThisLevel;

        public bool IsScooby() {
            return isScooby;
        }

        private void SetScooby(bool value) {
            isScooby = value;
        }

        public bool IsDead() {
            return isDead;
        }

        private void SetDead(bool value) {
            isDead = value;
        }

        public bool IsLifeLost() {
            return isLifeLost;
        }

        private void SetLifeLost(bool value) {
            isLifeLost = value;
        }

        public PlayerStats(bool scooby) {
            SetScooby(scooby);
        }

        /// <summary>
        /// Clears the per-level score and flags; Lives and Score are kept.
        /// </summary>
        public void ResetLevelScore() {
            LevelScore = 0;
            SetLifeLost(false);
            DidEarnMoreThisLevel = false;
        }

        public void AddScore(int points, bool allowExtraLife) {
            // Grants a life when the score crosses a multiple of ExtraLifeScoreTarget. If the
            // target were 20000, going from 19900 to 20100 adds a life. Crossing several multiples
            // in one call still adds only one life.
            if (allowExtraLife && ((Score / LevelState.ExtraLifeScoreTarget) != ((Score + points) / LevelState.ExtraLifeScoreTarget))) Lives++;
            Score += points;
            LevelScore += points;
        }

        /// <summary>
        /// Takes a life while any remain. Losing a life at 0 marks the player dead, so Lives 1
        /// becomes 0 with the player still alive, and the next loss marks them dead. allLives sets
        /// Lives to -1 first, which forces the dead branch.
        /// </summary>
        public void LoseLife(bool allLives = false) {
            if (allLives) { Lives = -1; }
            SetLifeLost(true);
            if (Lives > 0)
                Lives--;
            else
                SetDead(true);
        }
    }
}
