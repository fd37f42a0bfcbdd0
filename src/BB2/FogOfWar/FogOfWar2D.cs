/*
 * Builds a fog-of-war tile grid over a plane and passes reveal and visibility queries to it. On
 * Awake it reads the plane's width and length from the CreatePlaneScript on the fog transform,
 * creates a MapInstance, initializes its zones and fills its boundary positions. It then sets the
 * fog camera's clear mode from Type. UpdateRevealedPosition and IsVisible delegate to MapInstance.
 * OnDrawGizmos builds the map if it is missing, draws the grid lines, and outlines each tile that
 * is Visible or Revealed.
 */
using UnityEngine;
using Color = UnityEngine.Color;
using Ray = UnityEngine.Ray;
using RaycastHit = UnityEngine.RaycastHit;
using Time = UnityEngine.Time;
using Physics = UnityEngine.Physics;
using Debug = UnityEngine.Debug;

namespace BB2.FogOfWar
{
    public class FogOfWar2D : MonoBehaviour
    {
        [SerializeField]
        private Transform              _fogOfWarTransform;
        [SerializeField]
        private Camera                 _fogOfWarCamera;
        public  FogOfWarType           Type;
        public  int                    HorizontalTiles;
        public  int                    VerticalTiles;
        [SerializeField]                               
        private float                  _mapRotation;
        private float                  _realWidth;
        private float                  _realHeight;
        public  MapInstance            MapInstance;

        /// <summary>
        /// The context menu entry lets the grid be rebuilt from the inspector. Zones must exist
        /// before any query or gizmo reads MapInstance.
        /// </summary>
        [ContextMenu("ReCreate Map")]
        private void Awake()
        {
            CreateZoneControl();
            SetCameraVisibilityType();
        }

        public void SetCameraVisibilityType()
        {
            // ShowOnly clears the colour buffer every frame, so only what is drawn this frame
            // shows. Persistant clears depth only, so earlier drawn content stays. Any other Type
            // leaves clearFlags as it was.
            if (Type == FogOfWarType.ShowOnly) _fogOfWarCamera.clearFlags = CameraClearFlags.SolidColor;
            else if (Type == FogOfWarType.Persistant) _fogOfWarCamera.clearFlags = CameraClearFlags.Depth;
        }
        private void CreateZoneControl()
        {
            var createPlaneScript = _fogOfWarTransform.gameObject.GetComponent<CreatePlaneScript>();
            
            _realWidth    =  createPlaneScript.width;
            _realHeight   =  createPlaneScript.length;
            MapInstance       =  new MapInstance();
            MapInstance.MapTransform = _fogOfWarTransform;
            // Counts are one more than the tile counts, as the grid has one more edge than tiles
            // on each axis. For example, 4 horizontal tiles give 5.
            MapInstance.InitializeZones(HorizontalTiles + 1, VerticalTiles + 1);


            // With width 10 and 4 tiles, tileWidth is 2.5. A tile count of zero divides by zero
            // here.
            var tileWidth  = _realWidth  / HorizontalTiles;
            var tileLength = _realHeight / VerticalTiles;
            
            // Starting at minus half the size centres the grid on the plane's local origin. A
            // width of 10 starts at -5.
            var xPosStart = -_realWidth * 0.5f;
            var yPosStart = -_realHeight * 0.5f;


            MapInstance.InitializePositions(tileWidth,tileLength, xPosStart, yPosStart);


        }

        public void UpdateRevealedPosition(int entityId, Vector3 lastPosition, float radius, RevealedStatus revealType)
        {
            MapInstance.UpdateRevealedPosition(entityId, lastPosition, radius, revealType);
        }

        public bool IsVisible(Vector3 position, float radius)
        {
            return MapInstance.IsVisible(position, radius);
        }

        void OnDrawGizmos()
        {
            if (MapInstance == null) Awake();

            Vector3 rotation = Vector3.forward * _mapRotation;
            Gizmos.color = Color.green;
            // Grid
            Vector3 origin             = transform.position;
            // The corners come from the first stored positions plus the full plane size. The lines
            // below span exactly the plane.
            Vector3 bottomLeft         = origin + (Vector3.right * MapInstance._xPositions[0]) + (Vector3.up * MapInstance._yPositions[0]);
            Vector3 bottomRight        = bottomLeft + (Vector3.right * _realWidth);
            Vector3 topRight           = bottomRight + (Vector3.up * _realHeight);
            Vector3 topLeft            = topRight + (Vector3.left * _realWidth);

            foreach (float currentX in MapInstance._xPositions) // Vertical Lines
            {   
                // Each vertical line runs between the top and bottom edges at one x position. Both
                // ends are rotated about the object's position using the rotation vector built
                // from _mapRotation.
                Vector3 verticalBottom = new Vector3(origin.x + currentX, topLeft.y, 0f);
                Vector3 verticalTop    = new Vector3(origin.x + currentX, bottomLeft.y, 0f);                                                                       
                verticalBottom    = verticalBottom.RotatePointAroundPivot(origin, rotation);
                verticalTop       = verticalTop.RotatePointAroundPivot(origin, rotation);                
                Gizmos.DrawLine(verticalBottom, verticalTop);
            }                                                                                

            foreach (float currentY in MapInstance._yPositions) // Horizontal Lines
            {
                Vector3 horizontalLeft  = new Vector3(bottomLeft.x, origin.y + currentY, 0f);
                Vector3 horizontalRight = new Vector3(bottomRight.x, origin.y + currentY, 0f);
                horizontalLeft          = horizontalLeft.RotatePointAroundPivot(origin, rotation);
                horizontalRight         = horizontalRight.RotatePointAroundPivot(origin, rotation);
                Gizmos.DrawLine(horizontalLeft, horizontalRight); 
            }

            // These are half of one tile's size. Each cube is centred half a tile past its
            // lower-left edge and scaled to a full tile. With a tile width of 2.5, a cube sits at
            // x + 1.25 and is 2.5 wide.
            float halfWidth  = _realWidth / HorizontalTiles * 0.5f;
            float halfHeight = _realHeight / VerticalTiles * 0.5f;
            for (int x = 0; x < MapInstance._xPositions.Length; x++)
            {
                for (int y = 0; y < MapInstance._yPositions.Length; y++)
                {
                    Vector3 cubePos = new Vector3(MapInstance._xPositions[x] + halfWidth, MapInstance._yPositions[y] + halfHeight, 0f);
                    Vector3 cubeScale = ((Vector3.right * halfWidth) * 2f) + ((Vector3.up * halfHeight) * 2f);
                    RevealedStatus currentStatus = MapInstance.GetRevealedStatusForTile(x, y);
                    if (currentStatus == RevealedStatus.Visible || currentStatus == RevealedStatus.Revealed)
                    {
                        // Tile centres are in the fog transform's local space and are converted to
                        // world space here. Visible tiles draw blue and Revealed tiles grey. Tiles
                        // with any other status are not drawn.
                        Vector3 fogOfWarWorldPos = _fogOfWarTransform.TransformPoint(cubePos);
                        Gizmos.color = (currentStatus == RevealedStatus.Visible) ? Color.blue : Color.grey;
                        Gizmos.DrawWireCube(fogOfWarWorldPos, cubeScale);                      
                    }
                }
            }       
           
        }
    }
}
