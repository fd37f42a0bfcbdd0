/*
 * Builds the stage board from master data and handles presses on it. Setup runs a fixed chain: the
 * current stage's tile map rows become tiles, their links become roads, living visible stage units
 * join, prefabs are placed, and tiles that player units can reach are marked. Update turns a
 * single press on a tile collider into SelectTile. In Move mode that call moves one unit's data
 * and raises UnitMoved, or raises MoveSelectionRequired when several units could move there; in
 * StageAbility mode it raises AbilityCasted. Input is ignored while popups are open or the linked
 * StageEventHandler is executing, and after a move until StartPlayerTurn arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BridaFen.Supernova.Client;
using Holoville.HOTween;
using ThriftMasterData;
using UnityEngine;

namespace StageScene
{

    /// <summary>
    /// Links two tiles once; SetupRoadData always makes StartTile the tile with the lower id, and
    /// PlaceRoads fills GameObject.
    /// </summary>
    public class RoadData
    {
        public readonly TileData StartTile;
        public readonly TileData EndTile;
        public GameObject GameObject;

        public RoadData(TileData startTile, TileData endTile)
        {
            StartTile = startTile;
            EndTile = endTile;
        }
    }

    public class StageField : MonoBehaviour
    {

        /// <summary>
        /// Arguments are unit id, previous tile id and new tile id; it fires after the unit's data
        /// already points at the new tile, and no icon is moved here.
        /// </summary>
        public event Action<int, int, int> UnitMoved;
        /// <summary>
        /// Carries every unit that can reach the pressed tile; FinishMoveSelection or
        /// CancelMoveSelection then resolves the pending choice.
        /// </summary>
        public event Action<GamerCurrentStage.GamerStageUnit[]> MoveSelectionRequired;
        /// <summary>
        /// Carries the id of the tile pressed while in StageAbility mode.
        /// </summary>
        public event Action<int> AbilityCasted;

        public enum AbilityTargetType
        {
            SelfTile = 1,  // 1:自分の配置にあるタイル
            OpposingTile = 2,  // 2:敵対オブジェクトが配置されたタイル
            AdjacentEmptyTile = 3,  // 3:隣接したオブジェクトがいないタイル
            AllSelfTile = 4,  // 4:自分が配置されたすべてのタイル
            AllOpposingTile = 5,  // 5:敵対オブジェクトが配置されたすべてのタイル
        }

        /// <summary>
        /// Columns per row of tile keys; KeyToPos treats column digits above this as a second,
        /// half-offset set.
        /// </summary>
        public const int GridCountX = 5;
        public const int GridCountY = 9;
        public const float GridWidth = 2.75f;
        public const float GridHeight = 1.85f;
        public const float GridSpaceScale = 0.75f;

        public GameObject fieldLayer;
        public GameObject iconLayer;
        public Color normalHighlightColor;
        public Color playerHighlightColor;
        public Color enemyHighlightColor;
        public GameObject tilePrefab;
        public GameObject roadPrefab;
        public GameObject unitIconPrefab;
        public GameObject tilePropPrefab;
        public Camera touchCamera;

        /// <summary>
        /// Seconds the MoveUnit tween takes.
        /// </summary>
        public float unitMoveTime = 0.5f;

        public Dictionary<int, TileData> Tiles {
            get {
                return tiles;
            }
        }
        public Dictionary<int, UnitData> Units {
            get {
                return units;
            }
        }

        /// <summary>
        /// Only the first handler is stored and subscribed; later assignments are ignored, so the
        /// field never listens to two handlers.
        /// </summary>
        public StageEventHandler StageEventHandler {
            set {
                if (stageEventHandler == null) {
                    stageEventHandler = value;
                    stageEventHandler.EventExecuted += OnEventExecuted;
                }
            }
        }
        /// <summary>
        /// Gates tile presses: StartPlayerTurn sets it, and a completed single-unit move clears it.
        /// </summary>
        public bool IsEnabled { get; set; }

        public void OnEventExecuted(StageEvent.EventType eventType) {
            switch (eventType) {
                case StageEvent.EventType.StartPlayerTurn:
                    IsEnabled = true;
                break;
            }
        }

        private List<ThriftMasterData.TileMap> tileMaps;
        private Dictionary<int, TileData> tiles;
        /// <summary>
        /// Keyed by unit id; filled by SetupUnitData and AddUnit, and entries leave only through
        /// RemoveUnit.
        /// </summary>
        private Dictionary<int, UnitData> units = new Dictionary<int, UnitData>();
        private List<RoadData> roads = new List<RoadData>();
        /// <summary>
        /// Stays true from a blocked frame or a handled press until the first frame with no new
        /// press, so a press landing just as blocking ends is not acted on.
        /// </summary>
        private bool isMouseDown;
        private SelectionMode selectionMode;
        /// <summary>
        /// Tile waiting for FinishMoveSelection; 0 means none.
        /// </summary>
        private int selectedTileId;
        private StageEventHandler stageEventHandler;

        private void Update()
        {
            if (BridaFen.SceneTransitionManager.PopupManager.PopupCount > 0
                || stageEventHandler.IsExecuting) {
                isMouseDown = true;
                return;
            }
            var inputVector = GetInputPosition();
            // GetInputPosition is null on every frame without a new press, and that is where the
            // press latch is released.
            if (inputVector == null)
            {
                isMouseDown = false;
                return;
            }
            // Only a completed move disables the board; an ability cast or a multi-unit choice
            // leaves IsEnabled set.
            if (IsEnabled && !isMouseDown && ProcessInput(inputVector.Value))
            {
                IsEnabled = false;
                isMouseDown = true;
            }
        }

        private bool ProcessInput(Vector2 inputPosition)
        {
            // Converts the press from screen space through touchCamera and hits the 2D collider
            // under it; a miss returns false and changes nothing.
            var collider = Physics2D.OverlapPoint(ScreenToWorld(inputPosition));
            if (collider == null)
            {
                return false;
            }
			// A tutorial finger attached under the hit object is told about the press before the
			// tile is selected.
			Transform temp = collider.gameObject.transform.FindChild("3DTutorialFinger");
			if(temp != null){
				temp.gameObject.GetComponent<TutorialFingerController>().OnClick();
			}
			
            // Relies on the hit object carrying a StageTile whose TileId is a key of tiles.
            var tile = collider.gameObject.GetComponent<StageTile>();
            return SelectTile(tile.TileId);
        }

        private Vector2? GetInputPosition()
        {
            // Mouse clicks win over touches, and a touch counts only when exactly one finger is
            // down and it has just begun.
            if (Input.GetMouseButtonDown(0))
            {
                return Input.mousePosition;
            }
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    return Input.GetTouch(0).position;
                }
            }
            return null;
        }

        private Vector2 ScreenToWorld(Vector2 position)
        {
            // Z is dropped because the overlap test is 2D.
            var world = touchCamera.ScreenToWorldPoint(new Vector3(position.x, position.y, 0));
            return new Vector2(world.x, world.y);
        }

        private bool SelectTile(int tileId)
        {
            var didAction = false;
            var tile = tiles[tileId];
            // Tiles that HighlightMovableArea or HighlightTargetableArea did not mark are ignored
            // whatever the mode.
            if (tile.IsSelectable)
            {
                switch (selectionMode)
                {
                    case SelectionMode.Move:
                        // Several units can reach this tile, so the tile is remembered and the
                        // choice is handed out; didAction stays false and the mode stays Move.
                        if (tile.MovableUnits.Count > 1)
                        {
                            selectedTileId = tile.TileId;
                            var units = new List<GamerCurrentStage.GamerStageUnit>();
                            foreach (var unit in tile.MovableUnits)
                            {
                                units.Add(unit.Data);
                            }
                            MoveSelectionRequired(units.ToArray());
                        }
                        else
                        {
                            // With a single candidate its data moves at once, UnitMoved reports
                            // the old and new tile, and highlights return to the team tint.
                            var unitData = tile.MovableUnits[0];
                            var prevTileId = unitData.Data.TileId;
                            unitData.Data.TileId = tile.TileId;
                            UnitMoved(unitData.Data.Id, prevTileId, tile.TileId);
                            ResetHighlight();
                            didAction = true;
                        }
                        break;
                    case SelectionMode.StageAbility:
                        // The mode drops to None before casting, so a second press cannot cast
                        // again; highlights reset only when there is a listener.
                        selectionMode = SelectionMode.None;
                        if (AbilityCasted != null) {
                            AbilityCasted(tile.TileId);
                            ResetHighlight();
                        }
						break;
                }
            }
            return didAction;
        }

        public void CancelMoveSelection()
        {
            // Keeps Move mode and the current highlights, so the player can press another
            // reachable tile.
            selectedTileId = 0;
            selectionMode = SelectionMode.Move;
        }

        public void FinishMoveSelection(int unitId)
        {
            // Applies the pending choice to the selectedTileId stored by the earlier press, then
            // leaves selection mode; highlights stay as they were.
            var unitData = units[unitId];
            var prevTileId = unitData.Data.TileId;
            unitData.Data.TileId = selectedTileId;
            UnitMoved(unitId, prevTileId, selectedTileId);
            selectedTileId = 0;
            selectionMode = SelectionMode.None;
        }

        public void Setup() {
            // Order matters: tiles must exist before roads and units link to them, tile
            // GameObjects before props and highlights read them, and road GameObjects before
            // ResetHighlight touches them.
            SetupTileMapData();
            SetupTileData();
            SetupRoadData();
            SetupUnitData();
            PlaceRoads();
            PlaceTiles();
            PlaceProps();
            PlaceUnits();
            HighlightMovableArea();
        }

        static public Vector2 KeyToPos(string key)
        {
            // Keys are a row letter then a column digit: "C3" gives xCoord 2 and yCoord 2, so
            // centerX is 0 and centerY is (9-2)*1.85 = 12.95, scaled to (0, 9.7125).
            var xCoord = key[1] - '1';
            var yCoord = key[0] - 'A';
            var xOffset = 0f;
            var yOffset = 0f;

            // XCoordが6以上であれば君の配置がずれて見えるのでソレに対応するためにオフセットを入れる
            if (xCoord >= GridCountX) {
                // 半グリッドずらす
                xOffset = GridWidth / 2;
                
                // 縦にも半グリッドずらす
                yOffset = GridHeight / 2;

                // 左に寄る
                xCoord -= GridCountX;
            }

            // 2 は中央の列を原点にするため
            var centerX = (xCoord - 2f) * GridWidth + xOffset;
            // Later letters sit lower. For "A6", xCoord 5 becomes 0 with offsets, so centerX =
            // (0-2)*2.75+1.375 = -4.125 and centerY = 9*1.85-0.925 = 15.725, giving (-3.09375,
            // 11.79375) after scaling.
            var centerY = (GridCountY - yCoord) * GridHeight - yOffset;
            return new Vector2(centerX * GridSpaceScale, centerY * GridSpaceScale);
        }

        private void SetupTileMapData()
        {
            // Keeps only the master TileMap rows whose TileMapId equals the current stage id, in
            // list order.
            var stage = ModelManager.Instance.Get<GamerCurrentStage>();
            var masterData = ModelManager.Instance.Get<MasterData>();
            tileMaps = new List<ThriftMasterData.TileMap>();
            var tileMapList = masterData.TileMap;
			for(int i=0;i<tileMapList.Count;i++){
				ThriftMasterData.TileMap tileMap = tileMapList[i];
                if (tileMap.TileMapId != stage.StageId)
                {
                    continue;
                }
                tileMaps.Add(tileMap);
            }
        }

        private void SetupTileData()
        {
            tiles = new Dictionary<int, TileData>();
            foreach (var tileMap in tileMaps)
            {
                // Tiles are keyed by TileId, and a repeated id keeps the last row.
                var tile = new TileData(tileMap.TileId, tileMap.AreaPos, tileMap.AreaType);
                tiles[tileMap.TileId] = tile;
            }
        }

        private void SetupRoadData()
        {
            for (var i = 0; i < tileMaps.Count; i++)
            {
                var tileMap = tileMaps[i];
                var relatedTileIds = new int[] {
                    tileMap.RelatedTileId1,
                    tileMap.RelatedTileId2,
                    tileMap.RelatedTileId3,
                    tileMap.RelatedTileId4
                };
                foreach (var relatedTileId in relatedTileIds)
                {
                    // A link is created only from the lower id, so a pair listed on both tiles
                    // gives one road; related ids at or below the tile's own, such as 0 when tile
                    // ids are positive, add nothing.
                    if (relatedTileId <= tileMap.TileId)
                    {
                        continue;
                    }
                    roads.Add(new RoadData(tiles[tileMap.TileId], tiles[relatedTileId]));
                }
            }
        }

        private void SetupUnitData()
        {
            var stage = ModelManager.Instance.Get<GamerCurrentStage>();
            foreach (var pair in stage.Units)
            {
                var stageUnit = pair.Value;
                // Units already known are skipped, so RefreshUnits can rerun this and pick up only
                // new ones; dead and hidden units are not added, but existing entries are not
                // removed here.
                if(units.ContainsKey(stageUnit.Id))
                {
                    continue;
                }
                if (stageUnit.IsDead || stageUnit.Hidden)
                {
                    continue;
                }
                var unitData = new UnitData(stageUnit);
                units[stageUnit.Id] = unitData;
            }
        }

        private void PlaceTiles()
        {
            foreach (var pair in tiles)
            {
                var tileData = pair.Value;
                // Tiles sit at z -2 under fieldLayer and are named after their key; their
                // GameObject is stored on the TileData for later lookups.
                var keyPos = KeyToPos(tileData.Pos);
                var tile = Instantiate(tilePrefab) as GameObject;
                tile.name = string.Format("Tile_{0}", tileData.Pos);
                tile.transform.parent = fieldLayer.transform;
                tile.transform.localPosition = new Vector3(keyPos.x, keyPos.y, -2f);
                tiles[pair.Key].GameObject = tile;
            }
        }

        private void PlaceRoads()
        {
            for (var i = 0; i < roads.Count; i++)
            {
                var road = Instantiate(roadPrefab) as GameObject;
                road.transform.parent = fieldLayer.transform;
                // Roads stay at the layer origin, and StageRoad.SetRoadData places the line
                // endpoints from the tile keys.
                road.transform.localPosition = Vector3.zero;
                var roadData = roads[i];
                road.GetComponent<StageRoad>().SetRoadData(roadData);
                roadData.GameObject = road;
            }
        }

        public void PlaceProps() {
            foreach (var pair in tiles)
            {
                var tileData = pair.Value;
                // Only area types of 2 or less get a prop, whose PropType is the area type cast
                // directly; it is placed at the tile's world position at z -3.
                if (tileData.AreaType > 2) {
                    continue;
                }
                var prop = Instantiate(tilePropPrefab) as GameObject;
                var propController = prop.GetComponentInChildren<TileProp>();
                propController.Type = (TileProp.PropType)tileData.AreaType;
                var tile = tileData.GameObject;
                prop.transform.parent = fieldLayer.transform;
                var tilePos = tile.transform.position;
                prop.transform.position =
                    new Vector3(tilePos.x, tilePos.y, -3f);
            }
        }

        private void PlaceUnits()
        {
            foreach (var pair in units)
            {
                var unitData = pair.Value;
                // An icon is made only once per unit, so reruns from RefreshUnits reuse it;
                // SetUnit then attaches the unit to its tile.
                if (unitData.GameObject == null)
                {
                    var unit = Instantiate(unitIconPrefab) as GameObject;
                    unit.transform.parent = iconLayer.transform;
                    unitData.GameObject = unit;
                }
                TileData tileData;
                if (tiles.TryGetValue(unitData.Data.TileId, out tileData))
                {
                    tileData.SetUnit(unitData);
                }
                else
                {
                    Debug.LogWarning("Could not find tile id " + unitData.Data.TileId);
                }
            }
        }

        public void UpdateUnitIcons()
        {
            foreach (var pair in units)
            {
                var unitData = pair.Value;
                TileData tile;
                // Units whose tile id has no tile keep their icon unchanged.
                if (!tiles.TryGetValue(unitData.Data.TileId, out tile))
                {
                    continue;
                }
                var icon = unitData.GameObject.GetComponent<StageUnitIcon>();
                var units = new List<GamerCurrentStage.GamerStageUnit>();
                // On a shared tile only the last unit listed gets a status list, holding the units
                // of its own team, and the others get an empty one. For example, units [A team 1,
                // B team 2, C team 1] give C the list [A, C], and A and B get nothing.
                if (tile.Units.Count > 1) {
                    if (tile.Units[tile.Units.Count - 1] == unitData) {
                        for (var i = 0; i < tile.Units.Count; i++) {
                            if (unitData.Data.Team == tile.Units[i].Data.Team) {
                                units.Add(tile.Units[i].Data);
                            }
                        }
                    }
                }
                else {
                    units.Add(unitData.Data);
                }
                icon.UpdateStatus(units);
            }
        }

        public IEnumerator MoveUnit(int unitId, int prevTileId, int nextTileId)
        {
            var unit = units[unitId];
            var prevTile = tiles[prevTileId];
            var nextTile = tiles[nextTileId];
            // The unit leaves its old tile before the tween, so while it moves the icons are
            // refreshed as if it stands on neither tile.
            prevTile.RemoveUnit(unit);
            UpdateUnitIcons();

            var parms = new TweenParms();
            parms.Prop("position", nextTile.GetUnitPosition());
            parms.Ease(EaseType.EaseOutCubic);
            var tweener = HOTween.To(unit.GameObject.transform, unitMoveTime, parms);

            // Only after the tween completes is the unit attached to its new tile and the icons
            // refreshed again.
            yield return StartCoroutine(tweener.WaitForCompletion());
            nextTile.SetUnit(unit);
            UpdateUnitIcons();
        }

        public List<RoadData> GetConnectedRoads(string pos)
        {
            var resultList = new List<RoadData>();
            foreach (var road in roads)
            {
                // Matches by position key with a linear scan over all roads.
                if (road.StartTile.Pos == pos || road.EndTile.Pos == pos)
                {
                    resultList.Add(road);
                }
            }
            return resultList;
        }

        public void ResetHighlight()
        {
            // Every road and tile loses its highlight and selectable state, then each placed
            // unit's tile is tinted by team. Any team other than Player gets the enemy color, and
            // on a tile holding several units the last one visited sets the color.
            foreach (var road in roads)
            {
                road.GameObject.GetComponent<StageRoad>().UnsetHighlight(normalHighlightColor);
            }
            foreach (var pair in tiles)
            {
                var tile = pair.Value;
                tile.GameObject.GetComponent<StageTile>().UnsetHighlight(normalHighlightColor);
                tile.SetSelectable(false);
                tile.ResetMovableUnits();
            }
            foreach (var pair in units)
            {
                var unit = pair.Value;
                // Units with TileId 0 are treated as off the board, both here and in GetUnits and
                // HighlightMovableArea.
                if (unit.Data.TileId == 0)
                {
                    continue;
                }
                var tile = tiles[unit.Data.TileId];
                var team = (Const.Team)unit.Data.Team;
                if (team == Const.Team.Player)
                {
                    tile.GameObject.GetComponent<StageTile>().SetHighlight(playerHighlightColor);
                }
                else
                {
                    tile.GameObject.GetComponent<StageTile>().SetHighlight(enemyHighlightColor);
                }
            }
        }

        public void HighlightMovableArea()
        {
            ResetHighlight();
            foreach (var pair in units)
            {
                var unit = pair.Value;
                // Only living, placed units of team 1 count. Each marks its neighbours selectable
                // and records itself as able to move there, so a tile reached by two units gets
                // two movable units and triggers the choice in SelectTile.
                if (unit.Data.IsDead || unit.Data.TileId == 0)
                {
                    continue;
                }
                var tile = tiles[unit.Data.TileId];
                if (unit.Data.Team != 1)
                {
                    continue;
                }
                var connectedRoads = GetConnectedRoads(tile.Pos);
                foreach (var road in connectedRoads)
                {
                    // The road highlight animates outward from the unit's tile.
                    road.GameObject.GetComponent<StageRoad>().
                        SetHighlight(playerHighlightColor, tile);
                }
                var connectedTiles = GetConnectedTiles(tile);
                foreach (var connectedTile in connectedTiles)
                {
                    connectedTile.SetSelectable(true);
                    connectedTile.AddMovableUnit(unit);
                }
            }
            // Leaves the board in Move mode so the next press on a marked tile moves a unit.
            selectionMode = SelectionMode.Move;
        }

        private List<TileData> GetConnectedTiles(TileData originTile)
        {
            // Gives one entry per connected road, in road order.
            var resultList = new List<TileData>();
            var connectedRoads = GetConnectedRoads(originTile.Pos);
            foreach (var road in connectedRoads)
            {
                var tile = GetConnectedTile(originTile, road);
                resultList.Add(tile);
            }
            return resultList;
        }

        private TileData GetConnectedTile(TileData originTile, RoadData road)
        {
            // Returns the end that is not the origin; null only when both ends are the origin.
            if (originTile != road.StartTile)
            {
                return road.StartTile;
            }
            if (originTile != road.EndTile)
            {
                return road.EndTile;
            }
            return null;
        }

        private List<UnitData> GetUnits(Const.Team team)
        {
            var list = new List<UnitData>();
            foreach (var pair in units)
            {
                var unit = pair.Value;
                // Collects placed units of the given team, dead ones included.
                if (unit.Data.Team == (int)team && unit.Data.TileId != 0)
                {
                    list.Add(unit);
                }
            }
            return list;
        }

		/// <summary>
		/// Returns the first unit found on the tile, dead or alive, or null when none stands there.
		/// </summary>
		public UnitData GetTileUnit(TileData tile){
			foreach(var unitPair in units){
				if(unitPair.Value.Data.TileId == tile.TileId)
					return unitPair.Value;
			}
			return null;

		}

		public enum HighlightType{
			None,Player,Enemy,
		}

		public enum LayerPriority{
			Ground = 1,Grid,Prop,Unit,Effect,
		}

		public enum SelectionMode{
			None,Move,StageAbility,
		}

        /// <summary>
        /// Resets highlights, marks the tiles a stage ability may target and switches to
        /// StageAbility mode, so the next press on a marked tile raises AbilityCasted. SelfTile and
        /// OpposingTile mark tiles under player or enemy units; AdjacentEmptyTile marks unoccupied
        /// neighbours of enemy units.
        /// </summary>
        public void HighlightTargetableArea(AbilityTargetType targetType)
        {            
            ResetHighlight();
            List<UnitData> untiList;
            switch (targetType)
            {
                case AbilityTargetType.SelfTile:
                    untiList = GetUnits(Const.Team.Player);
                    foreach (var unit in untiList)
                    {
                        tiles[unit.Data.TileId].SetSelectable(true);
                    }
                    break;
                case AbilityTargetType.OpposingTile:
                    untiList = GetUnits(Const.Team.Enemy);
                    foreach (var unit in untiList)
                    {
                        tiles[unit.Data.TileId].SetSelectable(true);
                    }
                    break;
                case AbilityTargetType.AdjacentEmptyTile:
                    untiList = GetUnits(Const.Team.Enemy);
                    foreach (var unit in untiList)
                    {
                        var tile = tiles[unit.Data.TileId];
                        List<TileData> tileList = GetConnectedTiles(tile);
                        foreach (var connectedTile in tileList) {
                            // A neighbour counts as empty only when GetTileUnit finds no unit on
                            // it, dead or alive.
                            if(GetTileUnit(connectedTile) == null)
                                connectedTile.SetSelectable(true);
                        }
                    }
                    break;
            }
            selectionMode = SelectionMode.StageAbility;
        }

		// 指定したタイルにユニットを設置する
        public void AddUnit(int unitId, int tileId) {
            // An id already on the board makes this a no-op, which lets Prepare and AppearUnit
            // both call it.
            if (units.ContainsKey(unitId)) {
                return;
            }
            
            var stage = ModelManager.Instance.Get<GamerCurrentStage>();
            // The stage model keys units by the id as a string, and the new icon goes on the tile
            // named by the unit's own data.
            var stageUnit = stage.Units[unitId.ToString()];
            var unitData = new UnitData(stageUnit);
            units[stageUnit.Id] = unitData;
            
            var unit = Instantiate(unitIconPrefab) as GameObject;
            unit.transform.parent = iconLayer.transform;
            unitData.GameObject = unit;
            tiles[unitData.Data.TileId].SetUnit(unitData);
        }

        public void RemoveUnit(int unitId, int tileId) {
            // Unknown ids are ignored; otherwise the icon is destroyed and the unit leaves both
            // the dictionary and its tile.
            if (!units.ContainsKey(unitId)) {
                return;
            }
            var unitData = units[unitId];
            Destroy(unitData.GameObject);
            units.Remove(unitId);
            tiles[unitData.Data.TileId].RemoveUnit(unitData);
        }

        public void RefreshUnits() {
            // Picks up units added to the stage model, creates their icons and refreshes every
            // status.
            SetupUnitData();
            PlaceUnits();
            UpdateUnitIcons();
        }

        public IEnumerator AppearUnit(int unitId, int tileId) {
            // Waits half a second, adds the unit if needed and activates its icon.
            yield return new WaitForSeconds(0.5f);
            AddUnit(unitId, tileId);
            var unit = units[unitId];
            unit.GameObject.SetActive(true);
        }

        public IEnumerator DisappearUnit(int unitId, int tileId) {
            // Removes the unit at once; yield break only makes this usable as a coroutine.
            RemoveUnit(unitId, tileId);
            yield break;
        }

    }

}
