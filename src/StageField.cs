/*
 * Builds the stage board and handles touch input, highlighting and fog of war on it. Setup reads
 * the current stage and the master tile map, then fills the tiles, roads and units collections and
 * creates their objects under fieldLayer and iconLayer. HighlightMovableArea and
 * HighlightTargetableArea mark tiles as selectable and set selectionMode. A touch then goes
 * through OnTileTouch and SelectTile, which raise UnitMoved, MoveSelectionRequired or
 * AbilityCasted. FinishMoveSelection or CancelMoveSelection ends a choice between several units.
 * Most methods test the revealed-tile set in _tiledMapInstance, and MoveUnit animates a move after
 * any reveal animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BB2.FogOfWar;
using Holoville.HOTween;
using ThriftMasterData;
using System;
using BridaFen.Common;

public class StageField : MonoBehaviour
{
    /// <summary>
    /// Decides what SelectTile does with a touched tile. HighlightMovableArea sets Move and
    /// HighlightTargetableArea sets StageAbility. An ability touch or FinishMoveSelection puts it
    /// back to None.
    /// </summary>
    public enum SelectionMode
    {
        None,
        Move,
        StageAbility
    }

    /// <summary>
    /// Values are fixed from 1 to 5. HighlightTargetableArea switches on them.
    /// </summary>
    public enum AbilityTargetType
    {
        SelfTile = 1,
        OpposingTile = 2,
        AdjacentEmptyTile = 3,
        AllSelfTile = 4,
        AllOpposingTile = 5,
    }

    public enum HighlightType
    {
        None,
        Player,
        Enemy
    }

    public enum LayerPriority
    {
        Ground = 1,
        Grid = 2,
        Prop = 3,
        Unit = 4,
        Effect = 5
    }

    /// <summary>
    /// Used by KeyToPos. A column index at or above GridCountX marks a cell shifted by half a cell,
    /// and GridSpaceScale shrinks the whole layout.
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
    /// <summary>
    /// Keyed by the stage unit Id. SetupUnitData adds only units that are neither dead nor hidden;
    /// AddUnit does no such filtering.
    /// </summary>
    Dictionary<int, UnitData> units = new Dictionary<int, UnitData>();
    /// <summary>
    /// Holds one entry per connected tile pair, with the lower tile id as StartTile (see
    /// SetupRoadData).
    /// </summary>
    List<RoadData> roads = new List<RoadData>();

    public GameObject tilePrefab;
    public GameObject roadPrefab;
    public GameObject unitIconPrefab;
    public GameObject tilePropPrefab;

    public CanvasGroup fieldCanvasGroup;

    /// <summary>
    /// Duration in seconds of the tween in MoveUnit.
    /// </summary>
    public float unitMoveTime = 0.5f;

    /// <summary>
    /// Created in SetupFogOfWarVisibleStageAreas. IsVisible on it decides which tiles, roads and
    /// enemy highlights are shown.
    /// </summary>
    BB2.FogOfWar.TiledMapInstance _tiledMapInstance;
    public FogOfWar2D fogOfWar;

    /// <summary>
    /// Arguments are unit id, previous tile id and new tile id. It is invoked without a null check,
    /// so a subscriber must exist before any move is selected.
    /// </summary>
    public event Action<int, int, int> UnitMoved;
    /// <summary>
    /// Raised when more than one unit can reach the touched tile. It also has no null check.
    /// </summary>
    public event Action<GamerCurrentStage.GamerStageUnit[]> MoveSelectionRequired;
    /// <summary>
    /// Carries the touched tile id. It is skipped when nobody subscribes.
    /// </summary>
    public event Action<int> AbilityCasted;

    /// <summary>
    /// Master tile map rows for the current stage. SetupTileMapData fills it, and each row is one
    /// tile.
    /// </summary>
    List<TileMap> tileMaps;
    Dictionary<int, TileData> tiles;
    public Dictionary<int, TileData> Tiles {
        get { return tiles; }
    }

    public Dictionary<int, UnitData> Units {
        get { return units; }
    }

    SelectionMode selectionMode = SelectionMode.None;
    /// <summary>
    /// Destination tile kept while the choice raised by MoveSelectionRequired is pending. 0 means
    /// no tile is kept.
    /// </summary>
    int selectedTileId = 0;
    /// <summary>
    /// Only the first assignment takes effect. Later values are ignored, so OnEventExecuted is
    /// never subscribed twice.
    /// </summary>
    public StageEventHandler StageEventHandler {
        set {
            if (this.stageEventHandler == null) {
                this.stageEventHandler = value;
                this.stageEventHandler.EventExecuted +=
                    this.OnEventExecuted;
            }
        }
    }

    private StageEventHandler stageEventHandler;

    private bool _isEnabled = false;

    /// <summary>
    /// Also toggles blocksRaycasts, so a disabled field does not catch pointer raycasts.
    /// </summary>
    public bool IsEnabled {
        get {
            return this._isEnabled;
        }
        set {
            this._isEnabled = value;
            this.fieldCanvasGroup.blocksRaycasts = this._isEnabled;
        }
    }

    /// <summary>
    /// 盤面をタッチ可能か
    /// </summary>
    public bool IsTouchable
    {
        // The stageEventHandler checks run only after IsEnabled passes, so the handler must be
        // assigned before the field is enabled.
        get
        {
            if (!IsEnabled)
            {
                return false;
            }

            if (this.stageEventHandler.IsPlayingTileEffect)
            {
                return false;
            }

            if (stageEventHandler.IsExecuting)
            {
                return false;
            }

            if (LoadingPopupManager.IsLoading)
            {
                return false;
            }

            // Any modal item at the top of the MVP stack blocks board input.
            var topItem = BridaFen.MVP.Singleton<BridaFen.MVP.MVPStack>.Instance.Peek();
            if (topItem != null && topItem.IsModal)
            {
                return false;
            }

            if (BridaFen.MVP.Singleton<BridaFen.MVP.MVPStack>.Instance.IsLoading)
            {
                return false;
            }

            GamerCurrentStage gamerCurrentStage = SuperNovaModelManager.Instance.Get<GamerCurrentStage>();
            if (gamerCurrentStage.IsInResult)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Only StartPlayerTurn is handled. It turns the field back on for the player's next choice.
    /// </summary>
    public void OnEventExecuted(StageEvent.EventType eventType)
    {
        switch (eventType)
        {
            case StageEvent.EventType.StartPlayerTurn:
                IsEnabled = true;
                break;
        }
    }

    void OnTileTouch(int tileId)
    {
        // The field is disabled once SelectTile reports a finished single-unit move. Otherwise
        // IsEnabled keeps its value.
        IsEnabled &= !SelectTile(tileId);
    }

    /// <summary>
    /// Returns true only when a move to the tile is committed here. Multi-unit choices, ability
    /// casts and non-selectable tiles return false.
    /// </summary>
    bool SelectTile(int tileId)
    {
        var moveFinished = false;
        var tileData = tiles[tileId];
        if (tileData.IsSelectable)
        {
            switch (selectionMode)
            {
                case SelectionMode.Move:
                    // The else branch reads MovableUnits[0], so a selectable tile in Move mode
                    // needs at least one movable unit. HighlightMovableArea ensures this by adding
                    // the unit whenever it makes a tile selectable.
                    if (tileData.MovableUnits.Count > 1)
                    {
                        selectedTileId = tileData.TileId;
                        List<GamerCurrentStage.GamerStageUnit> units = new List<GamerCurrentStage.GamerStageUnit>();
                        foreach (UnitData movableUnit in tileData.MovableUnits)
                        {
                            units.Add(movableUnit.Data);
                        }
                        MoveSelectionRequired(units.ToArray());
                    }
                    else
                    {
                        var unitData = tileData.MovableUnits[0];
                        var prevTileId = unitData.Data.TileId;
                        // Only the unit's data TileId changes here. The icon stays on its old tile
                        // until MoveUnit runs.
                        unitData.Data.TileId = tileData.TileId;
                        UnitMoved(unitData.Data.Id, prevTileId, tileData.TileId);
                        // Marks the destination as revealed. This matters only in EXPLORATION
                        // visibility.
                        AddTileToCurrentRevealedDictionary(tileData.TileId);
                        ResetHighlight();
                        moveFinished = true;
                    }
                    break;
                case SelectionMode.StageAbility:
                    // The mode is cleared before the event fires. If AbilityCasted has no
                    // subscriber, the highlights stay, but touches no longer do anything.
                    selectionMode = SelectionMode.None;
                    if (AbilityCasted != null)
                    {
                        AbilityCasted(tileData.TileId);
                        ResetHighlight();
                    }
                    break;
            }
        }
        return moveFinished;
    }

    /// <summary>
    /// Keeps the current highlights and returns to Move mode, so the player can touch a destination
    /// again.
    /// </summary>
    public void CancelMoveSelection()
    {
        selectedTileId = 0;
        selectionMode = SelectionMode.Move;
    }

    /// <summary>
    /// The unitId must be a key in units. Unlike the single-unit path in SelectTile, this neither
    /// resets highlights nor changes IsEnabled.
    /// </summary>
    public void FinishMoveSelection(int unitId)
    {
        var unitData = units[unitId];
        var prevTileId = unitData.Data.TileId;
        unitData.Data.TileId = selectedTileId;
        UnitMoved(unitId, prevTileId, selectedTileId);
        AddTileToCurrentRevealedDictionary(selectedTileId);
        selectedTileId = 0;
        selectionMode = SelectionMode.None;
    }

    /// <summary>
    /// Converts the tile's grid key into a world point through fieldLayer. It then marks the tile
    /// revealed in both the tile set and the fog overlay.
    /// </summary>
    void AddTileToCurrentRevealedDictionary(int tileId)
    {
        StageInfo stageInfo = SuperNovaModelManager.Instance.Get<GamerCurrentStage>().GetStageInfo();
        if (stageInfo.MapVisibilityEnumType != Const.MapVisibilityType.EXPLORATION)
            return;

        Vector3 pos = KeyToPos(tiles[tileId].Pos);
        pos = fieldLayer.transform.TransformPoint(pos);
        _tiledMapInstance.UpdateRevealedTileMapPosition(new int[]{tileId});
        fogOfWar.UpdateRevealedPosition(tileId, pos, 1.0f, RevealedStatus.Visible);
    }

    /// <summary>
    /// Order matters. Tiles need tileMaps, and roads index tiles. PlaceProps reads the tile objects
    /// made by PlaceTiles. ResetHighlight needs both road and tile objects.
    /// </summary>
    public void Setup()
    {
        SetupFogOfWar();
        SetupTileMapData();
        SetupFogOfWarVisibleStageAreas();
        SetupTileData();
        SetupRoadData();
        SetupUnitData();
        PlaceRoads();
        PlaceTiles();
        PlaceProps();
        PlaceUnits();
        ResetHighlight();
    }
        
    /// <summary>
    /// PinGoのindex番号から座標を算出する
    /// </summary>
    public static Vector2 KeyToPos(string key)
    {
        // The key's second character is the column digit and the first is the row letter. Example
        // "B7": col 6, row 1. Col ≥ 5, so addX 1.375, addY 0.925 and col 1. Then x = -2.75 + 1.375
        // = -1.375 and y = 8 × 1.85 − 0.925 = 13.875, which scale to (-1.03125, 10.40625).
        int col = key[1] - 0x31; // '1':0x31
        int row = key[0] - 0x41; // 'A':0x41
        float addX = 0;
        float addY = 0;
        if (col >= GridCountX)
        {
            addX = GridWidth / 2.0f;
            addY = GridHeight / 2.0f;
            col -= GridCountX;
        }
        // Column 2 sits at x = 0, so "A3" maps to x 0 and y 9 × 1.85 × 0.75 = 12.4875.
        var x = (col - 2) * GridWidth + addX;
        var y = ((GridCountY - row) * GridHeight) - addY;

        return new Vector2(x * GridSpaceScale, y * GridSpaceScale);
    }

    void SetupFogOfWar()
    {
        StageInfo stageInfo = SuperNovaModelManager.Instance.Get<GamerCurrentStage>().GetStageInfo();
        // With ALL visibility the fog object is deactivated. RevealEnemyIfHidden then returns at
        // once.
        if (stageInfo.MapVisibilityEnumType == Const.MapVisibilityType.ALL)
        {
            fogOfWar.gameObject.SetActive(false);
        }
        else
        {
            fogOfWar.gameObject.SetActive(true);
            fogOfWar.Type = FogOfWarType.ShowOnly;
            fogOfWar.SetCameraVisibilityType();
        }
    }

    void SetupFogOfWarVisibleStageAreas()
    {
        var gamerCurrentStage = SuperNovaModelManager.Instance.Get<GamerCurrentStage>();
        var stageInfo = gamerCurrentStage.GetStageInfo();
        _tiledMapInstance = new TiledMapInstance();
        // Visited tiles are copied into a new set. Outside EXPLORATION, or when nothing was
        // visited, the revealed set starts empty.
        _tiledMapInstance.CurrentRevealedTiles = gamerCurrentStage.VisitedTiles == null ? null : new HashSet<int>(gamerCurrentStage.VisitedTiles);
        if (_tiledMapInstance.CurrentRevealedTiles == null ||
            stageInfo.MapVisibilityEnumType != Const.MapVisibilityType.EXPLORATION)
            _tiledMapInstance.CurrentRevealedTiles = new HashSet<int>();
    }

    void SetupTileMapData()
    {
        GamerCurrentStage gamerCurrentStage = SuperNovaModelManager.Instance.Get<GamerCurrentStage>();
        MasterData masterData = SuperNovaModelManager.Instance.Get<MasterData>();
        tileMaps = new List<TileMap>();
        var tileMapMasters = masterData.TileMap;
        foreach (var tileMap in tileMapMasters)
        {
            // Rows that share the stage's TileMapId make up the board.
            if (tileMap.TileMapId == masterData.Stage[gamerCurrentStage.StageId].TileMapId)
            {
                tileMaps.Add(tileMap);
            }
        }
    }

    void SetupTileData()
    {
        tiles = new Dictionary<int, TileData>();
        foreach (var tileMap in tileMaps)
        {
            var tile = new TileData(tileMap.TileId, tileMap.AreaPos, tileMap.AreaType);
            // If a TileId repeats, the later row overwrites the earlier tile.
            tiles[tileMap.TileId] = tile;
        }
    }

    void SetupRoadData()
    {
        foreach (var tileMap in tileMaps)
        {
            var relatedTileIds = new [] {
                tileMap.RelatedTileId1,
                tileMap.RelatedTileId2,
                tileMap.RelatedTileId3,
                tileMap.RelatedTileId4,
                tileMap.RelatedTileId5,
                tileMap.RelatedTileId6
            };

            foreach (var tileId in relatedTileIds)
            {
                if (tileId <= tileMap.TileId) // 未指定タイルは 0 で、不等式は重複判断の判断を含む
                    continue;
                
                // Example: tile 3 lists 5 and tile 5 lists 3, so only tile 3's row adds road 3–5.
                // A related id missing from tiles makes the indexer throw KeyNotFoundException.
                roads.Add(new RoadData(tiles[tileMap.TileId], tiles[tileId]));
            }
        }
    }

    void SetupUnitData()
    {
        var gamerCurrentStage = SuperNovaModelManager.Instance.Get<GamerCurrentStage>();
        foreach (var unitKvp in gamerCurrentStage.Units)
        {
            var unitData = unitKvp.Value;
            // Units already registered are skipped, so RefreshUnits keeps existing icons and adds
            // only new units.
            if (units.ContainsKey(unitData.Id))
            {
                continue;
            }
            if (unitData.IsDead || unitData.Hidden) continue;
            var unitStatus = new UnitData(unitData);
            units[unitData.Id] = unitStatus;
        }
    }

    void PlaceTiles()
    {
        foreach (var tileKvp in tiles)
        {
            TileData tileData = tileKvp.Value;
            var point = KeyToPos(tileData.Pos);
            var tileObject = Instantiate(tilePrefab);
            tileObject.name = string.Format("Tile_{0}", tileData.Pos);
            tileObject.transform.SetParent(fieldLayer.transform);
            // Tiles sit at local z −2. Props are later placed at world z −3.
            tileObject.transform.localPosition = new Vector3(point.x, point.y, -2);
            tiles[tileKvp.Key].GameObject = tileObject;
            var stageTile = tileObject.GetComponent<StageTile>();
            // Every tile touch goes to OnTileTouch with the tile's id.
            stageTile.onClick = OnTileTouch;

            // Only tiles already in the revealed set start visible.
            if (_tiledMapInstance.IsVisible(stageTile.TileId))
                stageTile.SetUpVisibilityType(RevealedStatus.Visible, true);
        }
    }

    void PlaceRoads()
    {
        for (var i = 0; i < roads.Count; i++)
        {
            var roadObject = Instantiate(roadPrefab);
            roadObject.transform.parent = fieldLayer.transform;
            roadObject.transform.localPosition = Vector3.zero;
            var roadData = roads[i];
            StageRoad stageRoad = roadObject.GetComponent<StageRoad>();
            stageRoad.SetRoadData(roadData);
            roadData.GameObject = roadObject;

            // A road is shown only when both of its end tiles are revealed.
            if (_tiledMapInstance.IsVisible(roadData.StartTile.TileId) && _tiledMapInstance.IsVisible(roadData.EndTile.TileId))
                stageRoad.SetUpVisibilityType(RevealedStatus.Visible, true);
        }
    }

    /// <summary>
    /// 資源場を配置
    /// </summary>
    public void PlaceProps()
    {
        var stageInfo = SuperNovaModelManager.Instance.Get<GamerCurrentStage>().GetStageInfo();
        foreach (var tileKvp in tiles)
        {
            TileData tileData = tileKvp.Value;
            // 城は処理なし
            if (tileData.AreaType > 2)
            {
                continue;
            }

            //タイル生成
            var propObject = Instantiate(tilePropPrefab);
            TileProp tileProp = propObject.GetComponentInChildren<TileProp>();
            // AreaType values that pass the check above are cast straight to TileProp.PropType.
            tileProp.Type = (TileProp.PropType)tileData.AreaType;
            tileProp.SetHighlightType(stageInfo);

            var tile = tileData.GameObject;
            propObject.transform.parent = fieldLayer.transform;
            // Uses the tile's world position, so PlaceTiles must have run first.
            var currentPosition = tile.transform.position;
            propObject.transform.position = new Vector3(currentPosition.x, currentPosition.y, -3);
            // HandleRevealEnemyCastleTile relies on this reference. A null value there counts as
            // not a castle.
            tileData.TilePropReference = tileProp;
        }
    }

    void PlaceUnits()
    {
        var stageInfo = SuperNovaModelManager.Instance.Get<GamerCurrentStage>().GetStageInfo();
        foreach (var unitKvp in units)
        {
            var unitData = unitKvp.Value;
            // An icon is created once per unit. Later calls from RefreshUnits reuse it but still
            // place the unit on its tile again.
            if (unitData.GameObject == null)
            {
                var unitObject = Instantiate(unitIconPrefab);
                unitObject.transform.parent = iconLayer.transform;
                unitData.GameObject = unitObject;
                unitData.SetHightLight(stageInfo);
            }
            TileData tileData;
            if (tiles.TryGetValue(unitData.Data.TileId, out tileData))
            {
                tileData.SetUnit(unitData);
            }
            else
            {
                // A unit whose TileId is not on the board only logs a warning here. ResetHighlight
                // indexes tiles directly instead.
                Log.Warning("Could not find tile id " + unitData.Data.TileId);
            }
        }
    }

    /// <summary>
    /// On a shared tile, only the last unit in tileData.Units shows a status list, made of the
    /// units on its own team. Example: tile [A player, B enemy, C player] gives C [A, C], while A
    /// and B get empty lists.
    /// </summary>
    public void UpdateUnitIcons()
    {
        foreach (var unitKvp in units)
        {
            var unitData = unitKvp.Value;
            TileData tileData;
            if (!tiles.TryGetValue(unitData.Data.TileId, out tileData)) continue;
            // Units whose tile is not on the board are skipped.
            StageUnitIcon stageUnitIcon = unitData.GameObject.GetComponent<StageUnitIcon>();
            var statuses = new List<GamerCurrentStage.GamerStageUnit>();
            if (tileData.Units.Count > 1)
            {
                if (tileData.Units[tileData.Units.Count - 1] == unitData)
                {
                    for(var i = 0; i < tileData.Units.Count; i++)
                    {
                        if (unitData.Data.Team == tileData.Units[i].Data.Team)
                        {
                            statuses.Add(tileData.Units[i].Data);
                        }
                    }
                }
            }
            else
            {
                statuses.Add(unitData.Data);
            }
            stageUnitIcon.UpdateStatus(statuses);
        }
    }

    /// <summary>
    /// Any reveal runs first. The unit then leaves prevTile, icons refresh, the icon tweens to the
    /// next tile's unit position, and only then does it join nextTile.
    /// </summary>
    public IEnumerator MoveUnit(int unitId, int prevTileId, int nextTileId)
    {
        UnitData unit = units[unitId];
        TileData prevTile = tiles[prevTileId];
        TileData nextTile = tiles[nextTileId];

        yield return StartCoroutine(RevealEnemyIfHidden(unit, prevTile, nextTile));

        prevTile.RemoveUnit(unit);
        UpdateUnitIcons();
        var parms = new TweenParms();
        parms.Prop("position", nextTile.GetUnitPosition());
        parms.Ease(EaseType.EaseOutCubic);
        // Tweens the transform's world "position" property with an ease-out cubic curve over
        // unitMoveTime.
        Tweener tweener = HOTween.To(unit.GameObject.transform, unitMoveTime, parms);
        yield return StartCoroutine(tweener.WaitForCompletion());

        nextTile.SetUnit(unit);
        UpdateUnitIcons();
    }

    IEnumerator RevealEnemyIfHidden(UnitData owner, TileData prevTile, TileData nextTile)
    {
        if (!fogOfWar.gameObject.activeSelf)
            yield break; // FogOfWar が無効なら常に見えている

        // 何も無い敵拠点タイルに移動した場合は、敵拠点タイルを表示する
        HandleRevealEnemyCastleTile(owner, nextTile);

        // 敵の表示・マス目表示を Reveal する
        if (nextTile.Units == null || nextTile.Units.Count == 0)
            yield break;
        // Finds the first unit on the destination from another team. Same-team units alone cause
        // no reveal.
        var enemy = nextTile.Units.Find(w => w.Data.Team != owner.Data.Team);
        var hasEnemyUnits = enemy != null;
        if (!hasEnemyUnits)
            yield break;

        var ownerStageIcon = owner.GameObject.GetComponent<StageUnitIcon>();
        var enemyStageIcon = enemy.GameObject.GetComponent<StageUnitIcon>();
        // A hidden mover is revealed at its origin. Otherwise a hidden enemy reveals every unit on
        // the destination. If both are already visible, no animation plays, but the tiles and road
        // are still marked visible.
        if (!ownerStageIcon.IsVisible)
        {
            yield return StartCoroutine(prevTile.GameObject.GetComponent<StageTile>().PlayEnemyRevealAnim());
            yield return StartCoroutine(owner.GameObject.GetComponent<StageUnitIcon>().RevealCoroutine());
        }
        else if (!enemyStageIcon.IsVisible)
        {
            yield return StartCoroutine(nextTile.GameObject.GetComponent<StageTile>().PlayEnemyRevealAnim());
            foreach (var unit in nextTile.Units)
                yield return StartCoroutine(unit.GameObject.GetComponent<StageUnitIcon>().RevealCoroutine());
        }

        prevTile.GameObject.GetComponent<StageTile>().SetUpVisibilityType(RevealedStatus.Visible, true);
        nextTile.GameObject.GetComponent<StageTile>().SetUpVisibilityType(RevealedStatus.Visible, true);

        // RoadData を探して表示する
        HighlightRoadBetweenTiles(prevTile.TileId, nextTile.TileId);
        // Pauses one second after any reveal, which delays the move tween in MoveUnit.
        yield return new WaitForSeconds(1f);
    }
    
    /// <summary>
    /// Matches the road in either direction. With no road between the tiles, nothing changes.
    /// </summary>
    void HighlightRoadBetweenTiles(int prevTileId, int nextTileId)
    {
        var road = roads.Find(w => (w.StartTile.TileId == prevTileId && w.EndTile.TileId == nextTileId) ||
                                   (w.StartTile.TileId == nextTileId && w.EndTile.TileId == prevTileId));
        var roadStage = road == null ? null : road.GameObject.GetComponent<StageRoad>();
        if (roadStage != null)
            roadStage.SetUpVisibilityType(RevealedStatus.Visible, true);
    }

    void HandleRevealEnemyCastleTile(UnitData owner, TileData nextTile)
    {
        // 何も無い敵拠点タイルに移動した場合は、敵拠点タイルを表示する。
        bool nextTileIsEnemyCastle =
            nextTile.TilePropReference != null && // Null は城ではない扱いでいいはず
            nextTile.IsEnemyCastle((Const.Team)owner.Data.Team);

        if (nextTileIsEnemyCastle)
            nextTile.GameObject.GetComponent<StageTile>().SetUpVisibilityType(RevealedStatus.Visible, true);
    }

    /// <summary>
    /// Matches on the tile Pos string, not on the tile id.
    /// </summary>
    public List<RoadData> GetConnectedRoads(string pos)
    {
        var targetRoads = new List<RoadData>();
        foreach (var road in roads)
        {
            if (road.StartTile.Pos == pos || road.EndTile.Pos == pos)
            {
                targetRoads.Add(road);
            }
        }
        return targetRoads;
    }

    /// <summary>
    /// Runs three passes. Roads go first, then tiles, which lose selection and movable units. The
    /// unit pass comes last and must follow the tile pass, because it re-highlights occupied tiles.
    /// </summary>
    public void ResetHighlight()
    {
        StageInfo stageInfo = SuperNovaModelManager.Instance.Get<GamerCurrentStage>().GetStageInfo();

        // road をリセット
        foreach (var road in roads)
        {
            StageRoad stageRoad = road.GameObject.GetComponent<StageRoad>();
            bool visible = false;

            if (_tiledMapInstance.IsVisible(road.StartTile.TileId) && _tiledMapInstance.IsVisible(road.EndTile.TileId))
            {
                visible = true;
                stageRoad.SetUpVisibilityType(RevealedStatus.Visible, true);
            }

            // visible tells the road whether to return to its normal look or stay hidden.
            stageRoad.UnsetHighlight(visible);
        }

        // tile をリセット
        foreach (var tileKvp in tiles)
        {
            var tileData = tileKvp.Value;
            tileData.SetSelectable(false);
            if (_tiledMapInstance.IsVisible(tileData.TileId))
            {
                tileData.GameObject.GetComponent<StageTile>().SetUpVisibilityType(RevealedStatus.Visible, true);
                tileData.GameObject.GetComponent<StageTile>().SetAsNormal();
            }
            else
            {
                tileData.GameObject.GetComponent<StageTile>().UnsetHighlight(normalHighlightColor);
            }
            tileData.ResetMovableUnits();
        }

        // ユニットのハイライトをリセット
        foreach (var unitKvp in units)
        {
            UnitData unitData = unitKvp.Value;
            if (unitData.Data.TileId == 0) continue; // 未配置の場合は、処理をスキップする
            // Throws KeyNotFoundException if a placed unit's TileId is not on the board.
            TileData tileData = tiles[unitData.Data.TileId];

            Const.Team team = (Const.Team)unitData.Data.Team;
            // Player-occupied tiles are always highlighted, whatever their fog state.
            if (team == Const.Team.Player)
            {
                tileData.GameObject.GetComponent<StageTile>().SetHighlight(playerHighlightColor);
            }
            else
            {
                // 表示オプションが敵ユニットを表示しない場合はハイライトを行わない
                var showEnemyUnit = false;
                // ALL visibility, or an enemy highlight type of ALL or UNITS, shows enemies.
                // Otherwise enemies are shown only on revealed tiles. Even when shown, the enemy
                // color applies only on revealed tiles; other tiles get SetAsNormal.
                if (stageInfo.MapVisibilityEnumType == Const.MapVisibilityType.ALL)
                {
                    showEnemyUnit = true;
                }
                else
                {
                    Const.MapVisibilityHighlightType enemyHighlight = stageInfo.EnemyMapVisibilityHighlightEnumType;
                    switch (enemyHighlight)
                    {
                        case Const.MapVisibilityHighlightType.ALL:
                        case Const.MapVisibilityHighlightType.UNITS:
                            showEnemyUnit = true;
                            break;
                        default:
                            if (_tiledMapInstance.IsVisible(tileData.TileId))
                            {
                                showEnemyUnit = true;
                            }
                            break;
                    }
                }
                
                if (showEnemyUnit)
                {
                    if (_tiledMapInstance.IsVisible(tileData.TileId))
                    {
                        tileData.GameObject.GetComponent<StageTile>().SetHighlight(enemyHighlightColor);
                    }
                    else
                    {
                        tileData.GameObject.GetComponent<StageTile>().SetAsNormal();
                    }
                }
                else
                {
                    tileData.GameObject.GetComponent<StageTile>().UnsetHighlight(normalHighlightColor);
                }
            }
        }
    }

    /// <summary>
    /// Each living, placed player unit highlights its roads and marks every neighbour selectable
    /// with itself as a mover. A tile reached by two units gets both, which later triggers
    /// MoveSelectionRequired.
    /// </summary>
    public void HighlightMovableArea()
    {
        ResetHighlight();

        foreach (var unitKvp in units)
        {
            UnitData unitData = unitKvp.Value;
            if (unitData.Data.IsDead) continue;
            if (unitData.Data.TileId == 0) continue;
            TileData tileData = tiles[unitData.Data.TileId];
            if (unitData.Data.Team != (int)Const.Team.Player) continue;

            var connectedRoads = GetConnectedRoads(tileData.Pos);
            foreach (var road in connectedRoads)
            {
                road.GameObject.GetComponent<StageRoad>().SetHighlight(playerHighlightColor, tileData);
            }

            var connectedTiles = GetConnectedTiles(tileData);
            foreach (var connectedTile in connectedTiles)
            {
                connectedTile.SetSelectable(true);
                connectedTile.AddMovableUnit(unitData);
            }
        }
        selectionMode = SelectionMode.Move;
    }

    /// <summary>
    /// Returns one neighbour per road touching originTile's Pos. A tile reached by several roads
    /// would appear more than once.
    /// </summary>
    List<TileData> GetConnectedTiles(TileData originTile)
    {
        var tiles = new List<TileData>();
        var connectedRoads = GetConnectedRoads(originTile.Pos);
        foreach (var road in connectedRoads)
        {
            var connectedTile = GetConnectedTile(originTile, road);
            tiles.Add(connectedTile);
        }
        return tiles;
    }

    /// <summary>
    /// Returns the road's other end. It is null only when both ends are originTile.
    /// </summary>
    TileData GetConnectedTile(TileData originTile, RoadData road)
    {
        if (originTile != road.StartTile)
        {
            return road.StartTile;
        }
        return originTile == road.EndTile ? null : road.EndTile;
    }

    /// <summary>
    /// Units with TileId 0 count as unplaced and are left out.
    /// </summary>
    List<UnitData> GetUnits(Const.Team team)
    {
        List<UnitData> targetUnits = new List<UnitData>();
        foreach (var unitKvp in units)
        {
            var unit = unitKvp.Value;
            if (unit.Data.Team == (int)team && unit.Data.TileId != 0)
            {
                targetUnits.Add(unit);
            }
        }
        return targetUnits;
    }

    /// <summary>
    /// Returns the first unit found on the tile, in dictionary order, or null when the tile is
    /// empty.
    /// </summary>
    public UnitData GetTileUnit(TileData tile)
    {
        foreach(var unitKvp in units)
        {
            if (unitKvp.Value.Data.TileId == tile.TileId)
            {
                return unitKvp.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Every type clears earlier highlights and ends in StageAbility mode. AdjacentEmptyTile marks
    /// the empty neighbours of enemy-occupied tiles.
    /// </summary>
    public void HighlightTargetableArea(AbilityTargetType targetType)
    {
        ResetHighlight();

        switch (targetType)
        {
            case AbilityTargetType.SelfTile:
                {
                    var targetUnits = GetUnits(Const.Team.Player);
                    foreach (var unit in targetUnits)
                    {
                        tiles[unit.Data.TileId].SetSelectable(true);
                    }
                    break;
                }

            case AbilityTargetType.OpposingTile:
                {
                    var targetUnits = GetUnits(Const.Team.Enemy);
                    foreach (var unit in targetUnits)
                    {
                        tiles[unit.Data.TileId].SetSelectable(true);
                    }
                    break;
                }

            case AbilityTargetType.AdjacentEmptyTile:
                {
                    var targetUnits = GetUnits(Const.Team.Enemy);
                    foreach (var unit in targetUnits)
                    {
                        var tile = tiles[unit.Data.TileId];
                        var connectedTiles = GetConnectedTiles(tile);
                        foreach (var connectedTile in connectedTiles)
                        {
                            if (GetTileUnit(connectedTile) == null)
                            {
                                connectedTile.SetSelectable(true);
                            }

                        }
                    }
                    break;
                }
        }
        selectionMode = SelectionMode.StageAbility;
    }

    /// <summary>
    /// ステージにユニットを追加する
    /// </summary>
    /// <param name="unitId">ユニットＩＤ</param>
    public void AddUnit(int unitId)
    {
        // 既に配置済みのユニットならなにもしない
        if (units.ContainsKey(unitId))
        {
            return;
        }

        GamerCurrentStage gamerCurrentStage = SuperNovaModelManager.Instance.Get<GamerCurrentStage>();

        // GamerCurrentStage.Units is keyed by the id as a string. Unlike SetupUnitData, dead or
        // hidden units are not filtered out.
        GamerCurrentStage.GamerStageUnit unitData = gamerCurrentStage.Units[unitId.ToString()];

        UnitData unitStatus = new UnitData(unitData);

        units[unitData.Id] = unitStatus;

        GameObject unitObject = Instantiate(unitIconPrefab);
        // Passing false keeps local values unchanged on parenting. PlaceUnits assigns parent
        // directly instead, which keeps world values.
        unitObject.transform.SetParent(iconLayer.transform, false);
        unitStatus.GameObject = unitObject;

        // 配置先のタイルにユニットを置く
        tiles[unitStatus.Data.TileId].SetUnit(unitStatus);
    }

    /// <summary>
    /// ステージからユニットを削除
    /// </summary>
    /// <param name="unitId">ユニットＩＤ</param>
    public void RemoveUnit(int unitId)
    {
        // An unknown id is ignored, so repeated removal has no effect.
        if (!units.ContainsKey(unitId))
        {
            return;
        }

        UnitData removeUnitData = units[unitId];
        // The unit's entry leaves units and its tile immediately. Unity destroys the icon object
        // at the end of the frame.
        Destroy( removeUnitData.GameObject ); // ユニットを削除する
        units.Remove(unitId); // 配置リストから外す

        tiles[removeUnitData.Data.TileId].RemoveUnit( removeUnitData );
    }

    /// <summary>
    /// Adds and places units that are new since the last setup and refreshes every icon. Units
    /// already registered are not removed here.
    /// </summary>
    public void RefreshUnits()
    {
        SetupUnitData();

        PlaceUnits();
        UpdateUnitIcons();
    }

    public IEnumerator AppearUnit(int unitId)
    {
        // AddUnit runs after this delay. If the unit is already on the board, AddUnit returns
        // early and only its icon is activated.
        yield return new WaitForSeconds(0.5f);

        AddUnit(unitId);
        UnitData unit = units[unitId];
        unit.GameObject.SetActive(true);
        
        StageUnitIcon icon = unit.GameObject.GetComponent<StageUnitIcon>();
        if (fogOfWar.isActiveAndEnabled)
        {
            // Shows the icon only if its tile is in the revealed set while the fog object is
            // active.
            icon.fogOfWarVisibilityChecker.SetContainerState(_tiledMapInstance.IsVisible(unit.Data.TileId));
        }
    }

    /// <summary>
    /// Removes the unit at once. The coroutine form lets callers yield on it like AppearUnit.
    /// </summary>
    public IEnumerator DisappearUnit(int unitId)
    {
        RemoveUnit(unitId);
        yield break;
    }

    void Update()
    {
        if (fieldCanvasGroup != null)
        {
            // Input interactivity is re-evaluated every frame from IsTouchable. Raycast blocking
            // follows IsEnabled separately.
            fieldCanvasGroup.interactable = IsTouchable;
        }
    }
}
